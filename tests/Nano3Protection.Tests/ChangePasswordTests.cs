using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Nano3Protection.Tests
{
    public class ChangePasswordTests
    {
        /// <summary>
        /// These must match the control names in the dialog box, including the "Againtext"
        /// spelling.
        /// </summary>
        private static readonly string[] Boxes = { "currentPasswordTextBox", "newPasswordTextBox", "newPasswordAgaintextBox" };

        /// <summary>
        /// With PASSWORD_NOT_SET, "1234" typed as the current password is still accepted and the
        /// new one is written.
        /// </summary>
        [Theory]
        [InlineData((ushort)1234)]
        [InlineData(Nano3ProtectionStatus.PASSWORD_NOT_SET)]
        public void ChangeWritesTheNewPinEvenTheFirstOne(ushort pin)
        {
            using (FunctionRun run = new FunctionRun(pin))
            {
                run.Fill("1234", "5678", "5678");
                // Synchronisation is suspended while the dialog box waits for input.
                Assert.False(run.Device.Synchronised);
                run.Press(dialog => dialog.CommandBar.buttonOK.PerformClick());
                // The success message must be closed before the function can return.
                Assert.Equal(FunctionRun.Text("PROTECTION_PASSWORD_CHANGE_SUCCESSFULL"), run.CloseMessage());
                Assert.True(run.Result());
                Assert.Equal((ushort)5678, run.Pin);
                Assert.True(run.Device.Synchronised);
            }
        }

        /// <summary>
        /// Each wrong input shows its own error text on its error line, and all three boxes are
        /// emptied.
        /// </summary>
        [Theory]
        [InlineData("", "5678", "5678", "previousPasswordError", "currentPswFormatError")]
        [InlineData("4321", "5678", "5678", "previousPasswordError", "tapedPswDiffError")]
        [InlineData("1234", "5678", "8765", "newPasswordError", "newPswDiffError")]
        [InlineData("1234", "567", "567", "newPasswordError", "newPswFormatError")]
        public void WrongInputReopensTheDialogEmptiedWithTheError(string current, string newPin, string again, string errorLine, string error)
        {
            using (FunctionRun run = new FunctionRun(1234))
            {
                run.Fill(current, newPin, again);
                run.Press(dialog => dialog.CommandBar.buttonOK.PerformClick());
                // The dialog box shown again is a new form, so wait for it before reading it.
                run.Dialog();
                Assert.Equal(FunctionRun.Text(error), run.TextOf(errorLine));
                Assert.All(Boxes, box => Assert.Empty(run.TextOf(box)));
                // Cancelling after an error still ends with true and leaves the stored password
                // unchanged.
                run.Press(dialog => dialog.CommandBar.buttonCancel.PerformClick());
                Assert.True(run.Result());
                Assert.Equal((ushort)1234, run.Pin);
            }
        }

        /// <summary>
        /// A cancel is not an error: the result is true, nothing is written, and synchronisation is
        /// restored.
        /// </summary>
        [Fact]
        public void CancelEndsWithoutWriting()
        {
            using (FunctionRun run = new FunctionRun(1234))
            {
                run.Fill("1234", "5678", "5678");
                run.Press(dialog => dialog.CommandBar.buttonCancel.PerformClick());
                Assert.True(run.Result());
                Assert.Equal((ushort)1234, run.Pin);
                Assert.True(run.Device.Synchronised);
            }
        }

        /// <summary>
        /// A refused write shows the PROTECTION_PASSWORD_DELETION_FAILED text and then a new dialog
        /// box. Closing that box ends the function with true and the old password.
        /// </summary>
        [Fact]
        public void RefusedWriteShowsTheFailureAndTheDialogAgain()
        {
            using (FunctionRun run = new FunctionRun(1234, refuseWrites: true))
            {
                run.Fill("1234", "5678", "5678");
                run.Press(dialog => dialog.CommandBar.buttonOK.PerformClick());
                Assert.Equal(FunctionRun.Text("PROTECTION_PASSWORD_DELETION_FAILED"), run.CloseMessage());
                run.Dialog();
                run.Press(dialog => dialog.Close());
                Assert.True(run.Result());
                Assert.Equal((ushort)1234, run.Pin);
            }
        }

        /// <summary>
        /// Return typed in any of the three boxes accepts the dialog box as OK does.
        /// </summary>
        [Theory]
        [InlineData("currentPasswordTextBox")]
        [InlineData("newPasswordTextBox")]
        [InlineData("newPasswordAgaintextBox")]
        public void ReturnInABoxDoesWhatOkDoes(string box)
        {
            using (FunctionRun run = new FunctionRun(1234))
            {
                run.Fill("1234", "5678", "5678");
                run.Press(dialog => FunctionRun.Type(dialog.Controls[box], "\r"));
                Assert.Equal(FunctionRun.Text("PROTECTION_PASSWORD_CHANGE_SUCCESSFULL"), run.CloseMessage());
                Assert.True(run.Result());
            }
        }

        /// <summary>
        /// Typing "1a2" leaves "12". Every label except the error lines has text, and no control
        /// overlaps another or lies outside the client area.
        /// </summary>
        [Fact]
        public void BoxesTakeDigitsOnlyHiddenAndEverythingIsLaidOut()
        {
            using (FunctionRun run = new FunctionRun(1234))
            {
                Form dialog = run.Dialog();
                dialog.Invoke((MethodInvoker)(() => FunctionRun.Type(dialog.Controls[Boxes[0]], "1a2")));
                Assert.Equal("12", run.TextOf(Boxes[0]));
                Assert.All(Boxes, box => Assert.True(((TextBox)dialog.Controls[box]).UseSystemPasswordChar));
                Control[] controls = dialog.Controls.Cast<Control>().ToArray();
                Assert.All(controls.OfType<Label>().Where(label => !label.Name.EndsWith("Error")), label => Assert.NotEmpty(label.Text));
                foreach (Control control in controls)
                {
                    Assert.True(dialog.ClientRectangle.Contains(control.Bounds), control.Name + " is outside the dialog");
                    Assert.DoesNotContain(controls, other => other != control && other.Bounds.IntersectsWith(control.Bounds));
                }
                run.Press(shown => shown.Close());
                Assert.True(run.Result());
            }
        }
    }

    /// <summary>
    /// The format rule only: it has no link to the stored password.
    /// </summary>
    public class PasswordRulesTests
    {
        [Theory]
        [InlineData("1234", true)]
        [InlineData("123", false)]
        [InlineData("12345", false)]
        [InlineData("12a4", false)]
        [InlineData("", false)]
        public void PasswordIsExactlyFourDigits(string password, bool valid)
        {
            Assert.Equal(valid, Nano3ProtectionUtilities.IsValidPassword(password));
        }
    }
}
