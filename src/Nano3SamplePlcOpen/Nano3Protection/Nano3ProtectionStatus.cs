using System;

namespace Nano3Protection
{
    /// <summary>
    /// Status of the Nano3 protection password in the device.
    /// </summary>
    public static class Nano3ProtectionStatus
    {
        /// <summary>
        /// Password read from the device while none is set; no 4-digit password equals it
        /// </summary>
        public const UInt16 PASSWORD_NOT_SET = UInt16.MaxValue;
    }
}
