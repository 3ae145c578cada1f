// Stand-in for the host's GUI library interfaces and widget pack: only the members that Nano3Protection names.
namespace GUILibraryInterfaces.DialogBox
{
    /// <summary>
    /// Buttons shown in the command bar of a dialog box
    /// </summary>
    public enum DialogBoxStyle
    {
        ConfirmCancel
    }
}

namespace GUILibraryInterfaces.Common.PropertyModel
{
    /// <summary>
    /// Operation that binds a widget property to a model attribute
    /// </summary>
    public enum OperationValue
    {
        None
    }

    /// <summary>
    /// Binding of a widget property to a model attribute.
    /// </summary>
    public class PropertySetting
    {
        /// <summary>
        /// Name of the bound attribute
        /// </summary>
        public string AttributeName { get; set; }

        /// <summary>
        /// Type of the bound attribute
        /// </summary>
        public string AttributeType { get; set; }

        /// <summary>
        /// Operation of the binding
        /// </summary>
        public OperationValue Operation { get; set; }
    }
}

namespace DD.FunctionModel.WidgetPack
{
    /// <summary>
    /// Buttons of a dialog box's command bar
    /// </summary>
    public enum ButtonValue
    {
        BT_OK
    }
}
