// Stand-in for the host program's architecture layer (kernel, registered elements, function services),
// which is not to be had: only the members that Nano3Protection calls, written from its callers.
using ArchitectureLayer.Architecture;
using System.Collections.Generic;

namespace ArchitectureLayer.Architecture
{
    /// <summary>
    /// Element of the host's architecture, living in a kernel.
    /// </summary>
    public interface IArchitectureElement
    {
        /// <summary>
        /// Kernel of the host
        /// </summary>
        Kernel Kernel { get; }
    }

    /// <summary>
    /// Kernel of the host, giving access to the elements that the host registered.
    /// </summary>
    public class Kernel
    {
        /// <summary>
        /// Elements registered in the kernel
        /// </summary>
        public ElementsProvider ElementsProvider { get; } = new ElementsProvider();
    }

    /// <summary>
    /// Elements that the host registered, under their ids.
    /// </summary>
    public class ElementsProvider
    {
        private readonly Dictionary<string, object> elements = new Dictionary<string, object>();

        /// <summary>
        /// Register an element under an id.
        /// </summary>
        public void Register(string id, object element)
        {
            this.elements[id] = element;
        }

        /// <summary>
        /// Element registered under an id.
        /// </summary>
        public T GetElement<T>(string id)
        {
            return (T)this.elements[id];
        }
    }
}

namespace ArchitectureLayer.Services
{
    /// <summary>
    /// Function that a device provides and that the host runs.
    /// </summary>
    public abstract class FunctionService
    {
        /// <summary>
        /// Kernel of the service owner
        /// </summary>
        protected readonly Kernel kernel;

        /// <summary>
        /// Constructor
        /// </summary>
        protected FunctionService(string functionModelId, string serviceId, IArchitectureElement serviceOwner)
        {
            this.kernel = serviceOwner.Kernel;
        }

        /// <summary>
        /// Run the function, as the host does.
        /// </summary>
        /// <returns> false if an error occurs </returns>
        public bool Execute()
        {
            return this.ExecuteFunction();
        }

        /// <summary>
        /// Execute the function.
        /// </summary>
        protected abstract bool ExecuteFunction();
    }
}
