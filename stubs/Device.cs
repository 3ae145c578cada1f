// Stand-in for the host's device bricks and the device's parameters manager: the device is not to be had,
// so its parameters are held in memory. Only the members that Nano3Protection calls, written from its callers.
using ArchitectureLayer.Architecture;
using DD.SysDev.Architecture;
using ParametersManager.Architecture;
using System.Collections.Generic;

namespace ParametersManager.Architecture
{
    /// <summary>
    /// Access to the parameters of a device.
    /// </summary>
    public interface IParametersManagerPort
    {
        /// <summary>
        /// Value of a parameter of the device.
        /// </summary>
        object ReadParameter(string parameterId);

        /// <summary>
        /// Write a parameter to the device.
        /// </summary>
        /// <returns> false if the device refused it </returns>
        bool WriteParameter(string parameterId, object value);

        /// <summary>
        /// Suspend the synchronisation of the parameters with the device.
        /// </summary>
        void SuspendSynchronisation();

        /// <summary>
        /// Restore the synchronisation of the parameters with the device.
        /// </summary>
        void RestoreSynchronisation();
    }

    /// <summary>
    /// Parameters of the device, held in memory.
    /// </summary>
    public class ParametersManagerBrick : IParametersManagerPort
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>
        /// True when the device refuses every write; only a test sets it.
        /// </summary>
        public bool RefuseWrites { get; set; }

        /// <summary>
        /// True while the parameters are synchronised with the device
        /// </summary>
        public bool Synchronised { get; private set; } = true;

        /// <summary>
        /// Value of a parameter of the device.
        /// </summary>
        public object ReadParameter(string parameterId)
        {
            return this.parameters[parameterId];
        }

        /// <summary>
        /// Write a parameter to the device.
        /// </summary>
        public bool WriteParameter(string parameterId, object value)
        {
            if (!this.RefuseWrites)
            {
                this.parameters[parameterId] = value;
            }
            return !this.RefuseWrites;
        }

        /// <summary>
        /// Suspend the synchronisation of the parameters with the device.
        /// </summary>
        public void SuspendSynchronisation()
        {
            this.Synchronised = false;
        }

        /// <summary>
        /// Restore the synchronisation of the parameters with the device.
        /// </summary>
        public void RestoreSynchronisation()
        {
            this.Synchronised = true;
        }
    }
}

namespace DD.SysDev.Architecture
{
    /// <summary>
    /// Device in the host's architecture.
    /// </summary>
    public interface IDeviceBrick : IArchitectureElement
    {
        /// <summary>
        /// Parameters of the device
        /// </summary>
        IParametersManagerPort ParametersManager { get; }
    }
}

namespace DD.SysDev.Device
{
    /// <summary>
    /// Device in the host's architecture.
    /// </summary>
    public class DeviceBrick : IDeviceBrick
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DeviceBrick(Kernel kernel, IParametersManagerPort parametersManager)
        {
            this.Kernel = kernel;
            this.ParametersManager = parametersManager;
        }

        /// <summary>
        /// Kernel of the host
        /// </summary>
        public Kernel Kernel { get; }

        /// <summary>
        /// Parameters of the device
        /// </summary>
        public IParametersManagerPort ParametersManager { get; }
    }
}
