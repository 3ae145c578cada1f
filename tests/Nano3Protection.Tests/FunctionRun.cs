using DD.FM;
using Nano3ProtectionExample;
using ParametersManager.Architecture;
using System;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace Nano3Protection.Tests
{
    /// <summary>
    /// Runs the change password function wired as the example host wires it, and drives its windows as a user would.
    /// </summary>
    internal sealed class FunctionRun : IDisposable
    {
        /// <summary>
        /// The expected texts come from the function's own resources, so the tests follow any
        /// change to the wording.
        /// </summary>
        private static readonly ResourceManager Resources = new ResourceManager(
            "Nano3ProtectionChangePassword.Properties.Resources", typeof(Nano3ProtectionManager).Assembly);
        private readonly Task<bool> result;
        private Form dialog;

        public FunctionRun(ushort pin, bool refuseWrites = false)
        {
            // The password is written before RefuseWrites is set; otherwise a refusing device
            // would also refuse this first write.
            this.Device.WriteParameter(Nano3ProtectionManager.PASSWORD_PARAMETER_ID, pin);
            this.Device.RefuseWrites = refuseWrites;
            Nano3ProtectionChangePassword function = Program.CreateFunction(this.Device);
            // Execute blocks until its dialog boxes and messages are closed, so it runs on a
            // worker task while this thread drives the windows.
            this.result = Task.Run(() => function.Execute());
        }

        public ParametersManagerBrick Device { get; } = new ParametersManagerBrick();

        public object Pin
        {
            get { return this.Device.ReadParameter(Nano3ProtectionManager.PASSWORD_PARAMETER_ID); }
        }

        public static string Text(string resourceName)
        {
            return Resources.GetString(resourceName);
        }

        /// <summary>
        /// The dialog box shown now, once the one before has gone.
        /// </summary>
        public DeferredCloseDialogBox Dialog()
        {
            // Skipping the previous form avoids returning the dialog box that is still closing
            // when a new one with the same name opens.
            this.dialog = WaitFor(form => form.Name == "ChangeDialogBox" && form != this.dialog);
            return (DeferredCloseDialogBox)this.dialog;
        }

        public string TextOf(string controlName)
        {
            return this.dialog.Controls[controlName].Text;
        }

        public void Fill(string current, string newPin, string again)
        {
            Control.ControlCollection controls = this.Dialog().Controls;
            // The controls belong to the dialog box's thread. Invoke sets them there and waits
            // until they are set.
            this.dialog.Invoke((Action)(() =>
            {
                controls["currentPasswordTextBox"].Text = current;
                controls["newPasswordTextBox"].Text = newPin;
                controls["newPasswordAgaintextBox"].Text = again;
            }));
        }

        /// <summary>
        /// Act on the dialog box's thread, without waiting: OK waits there until the function lets it close.
        /// </summary>
        public void Press(Action<DeferredCloseDialogBox> action)
        {
            // Invoke would hang here: after OK, the dialog box's thread waits in the hand-over
            // until the function lets it close.
            this.dialog.BeginInvoke(action, this.dialog);
        }

        /// <summary>
        /// Text of the message box shown now, which is then closed.
        /// </summary>
        public string CloseMessage()
        {
            Form box = WaitFor(form => form.GetType().Name == "MessageBoxForm");
            // This reads a private field of the message box form by name. It works only where
            // MessageBox shows a managed form with that field.
            string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            box.BeginInvoke((Action)box.Close);
            return text;
        }

        /// <summary>
        /// Type into a box as the keyboard does: each key down, then the character that it makes.
        /// </summary>
        public static void Type(Control box, string keys)
        {
            // Callers run this on the box's own thread, because WndProc handles the message at
            // once, without a message loop.
            MethodInfo windowProcedure = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (char key in keys)
            {
                // 0x0100 is WM_KEYDOWN and 0x0102 is WM_CHAR. For digits, upper-case letters and
                // '\r', char.ToUpper gives the virtual-key code: '\r' is 13, the Return key.
                windowProcedure.Invoke(box, new object[] { Message.Create(box.Handle, 0x0100, (IntPtr)char.ToUpper(key), IntPtr.Zero) });
                windowProcedure.Invoke(box, new object[] { Message.Create(box.Handle, 0x0102, (IntPtr)key, IntPtr.Zero) });
            }
        }

        public bool Result()
        {
            // After 10 seconds the test fails instead of hanging on a function that never ended.
            Assert.True(this.result.Wait(TimeSpan.FromSeconds(10)), "the function did not end");
            return this.result.Result;
        }

        /// <summary>
        /// A test that failed midway leaves windows open: close them until the function has ended.
        /// </summary>
        public void Dispose()
        {
            // At most 50 turns of 200 ms, about 10 seconds. A form that reopens after a failure is
            // closed on a later turn.
            for (int turn = 0; turn < 50 && !this.result.IsCompleted; turn++)
            {
                foreach (Form form in OpenForms())
                {
                    form.BeginInvoke((Action)form.Close);
                }
                Thread.Sleep(200);
            }
        }

        private static Form WaitFor(Func<Form, bool> wanted)
        {
            // At most 100 turns of 100 ms, about 10 seconds.
            for (int turn = 0; turn < 100; turn++)
            {
                // The form must have a handle and be visible, so that Invoke and BeginInvoke on it
                // work.
                Form found = OpenForms().FirstOrDefault(form => wanted(form) && form.IsHandleCreated && form.Visible);
                if (found != null)
                {
                    return found;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("the window did not open");
        }

        private static Form[] OpenForms()
        {
            try
            {
                // The list can change while another thread opens or closes a form, and enumerating
                // it then throws. An empty result just makes the caller try again on its next
                // turn.
                return Application.OpenForms.Cast<Form>().ToArray();
            }
            catch (InvalidOperationException)
            {
                return new Form[0];
            }
        }
    }
}
