// Other assemblies of the product, imported by Nano3Protection but none of their members used: declared empty,
// and compiled into the plug-in, since an empty namespace is not seen in a referenced assembly.
namespace Nano3FactorySettings
{
}

namespace Nano3SystemServices.Common
{
}
