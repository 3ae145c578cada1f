using System.Linq;
using System.Windows.Forms;

namespace Nano3Protection
{
    /// <summary>
    /// Utilities of the Nano3 protection password.
    /// </summary>
    public static class Nano3ProtectionUtilities
    {
        /// <summary>
        /// Check the password format: exactly 4 digits in the range [0, 9].
        /// </summary>
        public static bool IsValidPassword(string password)
        {
            // A null password throws. "" and "123" give false, and so do "12345" and "12a4".
            return password.Length == 4 && password.All(IsDigit);
        }

        private static bool IsDigit(char character)
        {
            // Only ASCII '0' to '9'. Other Unicode digits are refused here, and also at key entry.
            return character >= '0' && character <= '9';
        }

        /// <summary>
        /// Text box that lets only digits and editing keys in.
        /// </summary>
        public class NumericTextBox : TextBox
        {
            /// <summary>
            /// Refuse any typed character but digits and editing keys.
            /// </summary>
            protected override void OnKeyPress(KeyPressEventArgs e)
            {
                // Control characters such as backspace and Return pass, so editing and Return
                // still reach the dialog box.
                e.Handled = !IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar);
                base.OnKeyPress(e);
            }
        }
    }
}
