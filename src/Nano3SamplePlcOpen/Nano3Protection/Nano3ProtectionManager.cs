using DD.SysDev.Device;
using ParametersManager.Architecture;
using System;

namespace Nano3Protection
{
    /// <summary>
    /// Class, that reads and writes the Nano3 protection password in the device.
    /// </summary>
    public class Nano3ProtectionManager
    {
        /// <summary>
        /// ID of the device parameter holding the protection password
        /// </summary>
        public const string PASSWORD_PARAMETER_ID = "ProtectionPassword";

        private readonly IParametersManagerPort parametersManager;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceBrick">Device holding the password</param>
        public Nano3ProtectionManager(DeviceBrick deviceBrick)
        {
            // The parameters port is taken once, here; a later change of the brick's port is not
            // seen.
            this.parametersManager = deviceBrick.ParametersManager;
        }

        /// <summary>
        /// Suspend the synchronisation of the parameters with the device.
        /// </summary>
        public void SuspendParameterSynchro()
        {
            // The tests find synchronisation suspended while the dialog box is open, and restored
            // after a successful change or a cancel.
            this.parametersManager.SuspendSynchronisation();
        }

        /// <summary>
        /// Restore the synchronisation of the parameters with the device.
        /// </summary>
        public void RestoreParameterSynchro()
        {
            this.parametersManager.RestoreSynchronisation();
        }

        /// <summary>
        /// Read the password in the device.
        /// </summary>
        /// <returns> the password, or Nano3ProtectionStatus.PASSWORD_NOT_SET </returns>
        public UInt16 ReadPassword()
        {
            // Convert.ToUInt16 gives 0 for a null value and throws if the stored value is out of
            // the UInt16 range or not convertible.
            return Convert.ToUInt16(this.parametersManager.ReadParameter(PASSWORD_PARAMETER_ID));
        }

        /// <summary>
        /// Write the password in the device.
        /// </summary>
        /// <returns> false if the device refused it </returns>
        public bool WritePassword(string password)
        {
            // Convert.ToUInt16 throws on text that is not a number or is above 65535. A 4-digit
            // password is at most 9999, so it never equals PASSWORD_NOT_SET (65535).
            return this.parametersManager.WriteParameter(PASSWORD_PARAMETER_ID, Convert.ToUInt16(password));
        }
    }
}
