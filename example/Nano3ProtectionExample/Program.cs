// Start of Nano3Protection: does the host's part with the stand-ins of stubs/, then runs the change password function.
using ArchitectureLayer.Architecture;
using DD.FM.Architecture;
using DD.SysDev.Device;
using Nano3Protection;
using ParametersManager.Architecture;
using System;

namespace Nano3ProtectionExample
{
    /// <summary>
    /// Example host of the Nano3 Protection change password function.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Run the function on a device that holds no password yet, and print what it returned.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            ParametersManagerBrick parametersManager = new ParametersManagerBrick();
            // The device starts at Nano3ProtectionStatus.PASSWORD_NOT_SET, as a device that holds
            // no password yet.
            parametersManager.WriteParameter(Nano3ProtectionManager.PASSWORD_PARAMETER_ID, Nano3ProtectionStatus.PASSWORD_NOT_SET);
            // Execute returns only when the function has ended, so the printed value is its final
            // true or false.
            Console.WriteLine("Nano3ProtectionChangePassword returned " + CreateFunction(parametersManager).Execute());
        }

        /// <summary>
        /// Create the function as the host does, for the device with these parameters.
        /// </summary>
        public static Nano3Protection.Nano3ProtectionChangePassword CreateFunction(ParametersManagerBrick parametersManager)
        {
            Kernel kernel = new Kernel();
            FunctionsManagerBrick functionsManager = new FunctionsManagerBrick();
            // Only the type name is stored here; the class is looked up by that name when the
            // dialog box is shown, so a wrong name fails then, not here.
            functionsManager.RegisterDialogBox("ChangePasswordServiceId", "Nano3Protection.ChangeDialogBox");
            // Registered in the same kernel that the device brick hands to the function.
            kernel.ElementsProvider.Register("ATV12#FunctionModule#FunctionModule.DD.UserFunctions", functionsManager);
            return new Nano3Protection.Nano3ProtectionChangePassword(new DeviceBrick(kernel, parametersManager));
        }
    }
}
