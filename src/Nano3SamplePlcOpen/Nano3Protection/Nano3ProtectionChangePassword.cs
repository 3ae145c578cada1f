/*
 * Runs a device password change: ExecuteFunction suspends parameter synchronization, then loops
 * showing a dialog on a worker thread and waiting on the shared ModalParam for the user's choice.
 * On OK it checks the entered current password against the device, checks the new password and its
 * confirmation, and writes the new password. A failed check sets a bit in errorMask, and the
 * dialog is shown again with that mask and the last entries. ChangeDialogBox decodes those bits
 * into error labels and packs its three text fields into its result array. The loop ends on a
 * successful write or on cancel, and then synchronization is restored.
 */
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using DD.FM;
using DD.FM.Architecture;
using DD.STS;
using DD.SysDev.Architecture;
using DD.SysDev.Device;
using global::Nano3ProtectionChangePassword.Properties;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.DialogBox;
using Nano3FactorySettings;
using Nano3SystemServices.Common;
using ParametersManager.Architecture;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace Nano3Protection
{
    /// <summary>
    /// Class, that implements the Nano3 Protection change password function.
    /// </summary>
    public class Nano3ProtectionChangePassword  : FunctionService
    {
        /// <summary>
        /// IDs of the service and of the function model
        /// </summary>
        public const string _FunctionModelId = "ChangePasswordService";
        public const string _ServiceId = "ChangePasswordService";

        // Members to access device
        private readonly IDeviceBrick                    deviceBrick;
        private readonly IParametersManagerPort          parameterManager;
        /// <summary>
        /// Bit flags from the ChangeDialogBox constants. The loop writes it, and ShowDialogBox
        /// reads it on the dialog thread before the next display.
        /// </summary>
        private int errorMask;
        private readonly FunctionsManagerBrick           functionManager;
        private readonly Nano3ProtectionManager          nano3ProtectionManager;
        /// <summary>
        /// The current, new and confirmation entries from the last pass, passed back to the dialog
        /// when it is displayed again.
        /// </summary>
        private string currentPassword = "";
        private string newPassword = "";
        private string newPasswordAgain = "";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serviceOwner">Device providing the service</param>
        public Nano3ProtectionChangePassword(IArchitectureElement serviceOwner)
            : base(_FunctionModelId, _ServiceId, serviceOwner)
        {
            // Initialize architecture members
            this.deviceBrick = (IDeviceBrick) serviceOwner;
            this.parameterManager = deviceBrick.ParametersManager;
            // Looks up the functions manager by a fixed element path; ShowDialogBox displays the
            // dialog through it.
            this.functionManager = deviceBrick.Kernel.ElementsProvider.GetElement<FunctionsManagerBrick>("ATV12#FunctionModule#FunctionModule.DD.UserFunctions");

            // The cast to the concrete DeviceBrick throws InvalidCastException if the owner only
            // implements IDeviceBrick.
            this.nano3ProtectionManager = new Nano3ProtectionManager((DeviceBrick)deviceBrick);
        }

        /// <summary>
        /// Execute the function.
        /// </summary>
        /// <returns> false if an error occurs </returns>
        protected override bool ExecuteFunction()
        {
            // Loop exit flag: set true by a successful password write or by cancel, and also
            // returned to the caller.
            bool result = false;
            bool validated;
            this.errorMask = 0;

            // Parameter synchronization stays suspended for the whole dialog loop and is restored
            // only after the loop ends.
            this.nano3ProtectionManager.SuspendParameterSynchro();
            // One ModalParam is shared by every pass and by both threads: Result and Param carry
            // the user's answer, BeforeClosing signals it, and CloseDialogBox releases the dialog.
            DeferredCloseDialogBox.ModalParam userParam
                = new DeferredCloseDialogBox.ModalParam(ChangeDialogBox.ModalResult.mrOk);
            do
            {
                
                // A new thread is started each pass, and it is joined before the next pass begins.
                Thread thread = new Thread(ShowDialogBox);
                thread.Start(userParam);

                // Blocks until the dialog is about to close, so Result and Param hold the user's
                // choice.
                userParam.BeforeClosing.WaitOne();

                // A null Result or any value other than mrOk is handled as cancel.
                if (userParam.Result != null
                    && ((ChangeDialogBox.ModalResult)userParam.Result
                        == ChangeDialogBox.ModalResult.mrOk))
                {
                    this.errorMask = 0;
                    object[] userParams = (object[])userParam.Param;
                    this.currentPassword = (string) userParams[1];
                    this.newPassword = (string)userParams[2];
                    this.newPasswordAgain = (string)userParams[3];
                    // The format check comes first so that Convert.ToUInt16 below only sees input
                    // that passed validation.
                    validated = Nano3ProtectionUtilities.IsValidPassword(currentPassword);


                    if (validated)
                    {
                        UInt16 currentPasswordUInt = Convert.ToUInt16(currentPassword);
                        // Read the password in the device
                        UInt16 passwordInDevice = this.nano3ProtectionManager.ReadPassword();
                        // If the device reports no password, the typed current password is written
                        // first and read back, so the comparison below uses what the device
                        // actually stored.
                        if (passwordInDevice == Nano3ProtectionStatus.PASSWORD_NOT_SET)
                        {
                            //Set password for the first time
                            this.nano3ProtectionManager.WritePassword(currentPassword);
                            passwordInDevice = this.nano3ProtectionManager.ReadPassword();
                        }
                        // The comparison is numeric, so "0012" converts to 12 and matches a stored
                        // 12.
                        if (passwordInDevice == currentPasswordUInt)
                        {
                            // The confirmation is compared as text before the new password's
                            // format is checked.
                            if (newPassword == newPasswordAgain)
                            {
                                validated = Nano3ProtectionUtilities.IsValidPassword(newPassword);
                                if (validated)
                                {
                                      // A true return ends the loop. A false return shows the
                                      // message below and repeats the dialog with an empty error
                                      // mask.
                                      result = this.nano3ProtectionManager.WritePassword(newPassword);
                                    if (result == true)
                                    {
                                        MsgConf msgConf = new MsgConf(MsgIco.MSG_ICO_INF, MsgStyle.MSG_STYLE_MODAL_APP,
                                            MsgBt.MSG_BT_OK, Resources.TITLE_DIALOG_BOX);
                                        List<string> lstInfo = new List<string>()
                                              {
                                                  Resources.PROTECTION_PASSWORD_CHANGE_SUCCESSFULL
                                              };
                                        CommonMessageBox.ShowModal(msgConf, lstInfo, kernel);
                                    }
                                    else
                                    {
                                        MsgConf msgConf = new MsgConf(MsgIco.MSG_ICO_INF, MsgStyle.MSG_STYLE_MODAL_APP,
                                            MsgBt.MSG_BT_OK, Resources.TITLE_DIALOG_BOX);
                                        List<string> lstInfo = new List<string>()
                                              {
                                                  Resources.PROTECTION_PASSWORD_DELETION_FAILED
                                              };
                                        CommonMessageBox.ShowModal(msgConf, lstInfo, kernel);
                                    }
                                }
                                else // new password format incorrect
                                {
                                    // The checks are nested, so each pass sets at most one of the
                                    // four bits.
                                    this.errorMask |= ChangeDialogBox.CONFIRMATION_PASSWORD_FORMAT_INCORRECT;
                                }
                            }
                            else //Confirmation password different
                            {
                                this.errorMask |= ChangeDialogBox.CONFIRMATION_PASSWORD_INCORRECT;
                            }
                        }
                        else // previous password incorrect
                        {
                            this.errorMask |= ChangeDialogBox.PREVIOUS_PASSWORD_INCORRECT;
                        }

                    }
                    else // previous password format incorrect
                    {
                        this.errorMask |= ChangeDialogBox.PREVIOUS_PASSWORD_FORMAT_INCORRECT;
                    }

                }
                else // cancel
                {
                    // Cancel also ends the loop and returns true, even though no password was
                    // written.
                    result = true;
                }

                
                // Close the dialog box and wait for its thread to terminate
                userParam.CloseDialogBox.Set();
                thread.Join();
            } while (!result); // Do
            
            this.nano3ProtectionManager.RestoreParameterSynchro();
            return result;
        }

        /// <summary>
        /// Thread entry point. The param is the shared ModalParam, and the fields it reads were set
        /// before Thread.Start.
        /// </summary>
        private void ShowDialogBox(Object param)
        {
            this.functionManager.DisplayComplexDialogBox("ChangePasswordServiceId", this.errorMask, this.currentPassword, this.newPassword, this.newPasswordAgain, param);
        }
    }

    /// <summary>
    /// Password dialog. It shows error text decoded from the mask at index 1 of its result array,
    /// and on validation it stores mrOk and the three entries into indices 0 and 2 to 4 of that
    /// array.
    /// </summary>
    internal class ChangeDialogBox : DeferredCloseDialogBox
    {
        /// <summary>
        /// Dialog outcome codes. ExecuteFunction only distinguishes mrOk from everything else.
        /// </summary>
        public enum ModalResult
        {
            mrCancel = 0,
            mrOk     = 1,
            mrError  = 2,
            mrNone   = 3
        }

        /// <summary>
        /// Index of the error mask in the Result array, read by BuildLayout.
        /// </summary>
        const int ARG_ERROR_INDEX = 1;
        /// <summary>
        /// Distinct powers of two, so the values can be combined with OR and tested with AND. For
        /// example, 1 | 8 = 9 flags both the previous password and the confirmation.
        /// </summary>
        public const int PREVIOUS_PASSWORD_INCORRECT = 1;
        public const int PREVIOUS_PASSWORD_FORMAT_INCORRECT = 2;
        public const int CONFIRMATION_PASSWORD_FORMAT_INCORRECT = 4;
        public const int CONFIRMATION_PASSWORD_INCORRECT = 8;

        private Nano3ProtectionUtilities.NumericTextBox currentPasswordTextBox;
        private System.Windows.Forms.Label  passwordFormatTextBox;
        private System.Windows.Forms.Label newPasswordAgainLabel;
        private System.Windows.Forms.Label newPasswordlabel;
        private System.Windows.Forms.Label currentPasswordlabel;
        private Nano3ProtectionUtilities.NumericTextBox newPasswordTextBox;
        private Nano3ProtectionUtilities.NumericTextBox newPasswordAgaintextBox;
        private System.Windows.Forms.Label newPasswordError;
        private System.Windows.Forms.Label previousPasswordError;
        private System.Windows.Forms.Label changePasswordExplanationTextBox;
        /// <summary>
        /// Copy of the error mask taken from Result in BuildLayout.
        /// </summary>
        private int error;
       
        /// <summary>
        /// Gives the command bar and its OK, Cancel and Help buttons tab indices 3 to 6 and puts
        /// focus on OK.
        /// </summary>
        public ChangeDialogBox() : base()
        {
            InitializeComponent();
            Title = Resources.TITLE_DIALOG_BOX;

            // Define the tabulation order
            this.CommandBar.TabIndex = 3;
            this.CommandBar.buttonOK.TabIndex = 4;
            this.CommandBar.buttonCancel.TabIndex = 5;
            this.CommandBar.buttonHelp.TabIndex = 6;
            this.CommandBar.buttonOK.Focus();
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangeDialogBox));
            this.currentPasswordTextBox = new Nano3ProtectionUtilities.NumericTextBox();
            this.changePasswordExplanationTextBox = new System.Windows.Forms.Label();
            this.passwordFormatTextBox = new System.Windows.Forms.Label();
            this.newPasswordAgainLabel = new System.Windows.Forms.Label();
            this.newPasswordlabel = new System.Windows.Forms.Label();
            this.currentPasswordlabel = new System.Windows.Forms.Label();
            this.newPasswordTextBox = new Nano3ProtectionUtilities.NumericTextBox();
            this.newPasswordAgaintextBox = new Nano3ProtectionUtilities.NumericTextBox();
            this.newPasswordError = new System.Windows.Forms.Label();
            this.previousPasswordError = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // currentPasswordTextBox
            // 
            resources.ApplyResources(this.currentPasswordTextBox, "currentPasswordTextBox");
            this.currentPasswordTextBox.Name = "currentPasswordTextBox";
            this.currentPasswordTextBox.UseSystemPasswordChar = true;
            this.currentPasswordTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.currentPasswordTextBox_KeyDown);
            // 
            // changePasswordExplanationTextBox
            // 
            resources.ApplyResources(this.changePasswordExplanationTextBox, "changePasswordExplanationTextBox");
            this.changePasswordExplanationTextBox.Name = "changePasswordExplanationTextBox";
            // 
            // passwordFormatTextBox
            // 
            resources.ApplyResources(this.passwordFormatTextBox, "passwordFormatTextBox");
            this.passwordFormatTextBox.Name = "passwordFormatTextBox";
            // 
            // newPasswordAgainLabel
            // 
            resources.ApplyResources(this.newPasswordAgainLabel, "newPasswordAgainLabel");
            this.newPasswordAgainLabel.Name = "newPasswordAgainLabel";
            // 
            // newPasswordlabel
            // 
            resources.ApplyResources(this.newPasswordlabel, "newPasswordlabel");
            this.newPasswordlabel.Name = "newPasswordlabel";
            // 
            // currentPasswordlabel
            // 
            resources.ApplyResources(this.currentPasswordlabel, "currentPasswordlabel");
            this.currentPasswordlabel.Name = "currentPasswordlabel";
            // 
            // newPasswordTextBox
            // 
            resources.ApplyResources(this.newPasswordTextBox, "newPasswordTextBox");
            this.newPasswordTextBox.Name = "newPasswordTextBox";
            this.newPasswordTextBox.UseSystemPasswordChar = true;
            this.newPasswordTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.newPasswordTextBox_KeyDown);
            // 
            // newPasswordAgaintextBox
            // 
            resources.ApplyResources(this.newPasswordAgaintextBox, "newPasswordAgaintextBox");
            this.newPasswordAgaintextBox.Name = "newPasswordAgaintextBox";
            this.newPasswordAgaintextBox.UseSystemPasswordChar = true;
            this.newPasswordAgaintextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.newPasswordAgaintextBox_KeyDown);
            // 
            // newPasswordError
            // 
            this.newPasswordError.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.newPasswordError, "newPasswordError");
            this.newPasswordError.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.newPasswordError.Name = "newPasswordError";
            // 
            // previousPasswordError
            // 
            this.previousPasswordError.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.previousPasswordError, "previousPasswordError");
            this.previousPasswordError.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.previousPasswordError.Name = "previousPasswordError";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.previousPasswordError);
            this.Controls.Add(this.newPasswordError);
            this.Controls.Add(this.newPasswordAgainLabel);
            this.Controls.Add(this.newPasswordlabel);
            this.Controls.Add(this.currentPasswordlabel);
            this.Controls.Add(this.newPasswordTextBox);
            this.Controls.Add(this.newPasswordAgaintextBox);
            this.Controls.Add(this.passwordFormatTextBox);
            this.Controls.Add(this.changePasswordExplanationTextBox);
            this.Controls.Add(this.currentPasswordTextBox);
            this.Name = "ChangeDialogBox";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.Controls.SetChildIndex(this.currentPasswordTextBox, 0);
            this.Controls.SetChildIndex(this.changePasswordExplanationTextBox, 0);
            this.Controls.SetChildIndex(this.passwordFormatTextBox, 0);
            this.Controls.SetChildIndex(this.newPasswordAgaintextBox, 0);
            this.Controls.SetChildIndex(this.newPasswordTextBox, 0);
            this.Controls.SetChildIndex(this.currentPasswordlabel, 0);
            this.Controls.SetChildIndex(this.newPasswordlabel, 0);
            this.Controls.SetChildIndex(this.newPasswordAgainLabel, 0);
            this.Controls.SetChildIndex(this.newPasswordError, 0);
            this.Controls.SetChildIndex(this.previousPasswordError, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

            this.CommandBar.DialogBoxStyle = DialogBoxStyle.ConfirmCancel;
        }

        /// <summary>
        /// Requires Result to be an object array of at least five elements; otherwise the cast or
        /// the index throws. Returning true accepts the dialog.
        /// </summary>
        protected override bool ValidateDialog()
        {
            ((object[])this.Result)[0] = ChangeDialogBox.ModalResult.mrOk;
            ((object[])this.Result)[2] = this.currentPasswordTextBox.Text;
            ((object[])this.Result)[3] = this.newPasswordTextBox.Text;
            ((object[])this.Result)[4] = this.newPasswordAgaintextBox.Text;

            return true;
        }
        /// <summary>
        /// Clears the dialog, then sets at most one message per label. The "different" bit outranks
        /// the "format" bit, so with error 3 only the previous-password mismatch text is shown.
        /// </summary>
        void ShowError()
        {
            this.CleanDialogBox();
            if ((error & PREVIOUS_PASSWORD_INCORRECT) == PREVIOUS_PASSWORD_INCORRECT)
            {
                this.previousPasswordError.Text = Resources.tapedPswDiffError;
            }
            else if ((error & PREVIOUS_PASSWORD_FORMAT_INCORRECT) == PREVIOUS_PASSWORD_FORMAT_INCORRECT)
            {
                this.previousPasswordError.Text = Resources.currentPswFormatError;
            }

            if ((error & ChangeDialogBox.CONFIRMATION_PASSWORD_INCORRECT) == CONFIRMATION_PASSWORD_INCORRECT)
            {
                this.newPasswordError.Text = Resources.newPswDiffError;
            }
            else if ((error & CONFIRMATION_PASSWORD_FORMAT_INCORRECT) == CONFIRMATION_PASSWORD_FORMAT_INCORRECT)
            {
                this.newPasswordError.Text = Resources.newPswFormatError;
            }
        }

        /// <summary>
        /// Empties all three inputs as well as the error labels, so after any error the user must
        /// retype every entry.
        /// </summary>
        private void CleanDialogBox()
        {
            this.currentPasswordTextBox.Text = string.Empty;
            this.newPasswordTextBox.Text = string.Empty;
            this.newPasswordAgaintextBox.Text = string.Empty;
            this.newPasswordError.Text = string.Empty;
            this.previousPasswordError.Text = string.Empty;
        }

        /// <summary>
        /// The order matters: clean first, then read the mask, then show it. Otherwise ShowError's
        /// own clean would wipe nothing new, and stale text could remain. Result[1] must hold a
        /// boxed int.
        /// </summary>
        public override void BuildLayout(string context)
        {            
            base.BuildLayout(context);
            this.CleanDialogBox();
            this.error = (int) ((object[]) this.Result)[ARG_ERROR_INDEX];
            this.ShowError();
        }

        /// <summary>
        /// Element 4 of the user data, when it is a ModalParam, becomes this dialog's modalParam.
        /// Fewer than five elements leaves it unchanged.
        /// </summary>
        public override void SetUserData(params object[] userData)
        {            
            base.SetUserData(userData);
            Cursor = Cursors.Default;
            if(userData != null && userData.Length > 4)
            {
                if (userData[4] is DeferredCloseDialogBox.ModalParam)
                {
                    this.modalParam = (DeferredCloseDialogBox.ModalParam)userData[4];
                }
            }
        }

        /// <summary>
        /// Return acts like the OK button. KeyData must equal Keys.Return exactly, so Shift+Return
        /// or Ctrl+Return does not trigger it.
        /// </summary>
        private void currentPasswordTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Detect return key to validate the change password
            if (e.KeyData == Keys.Return)
            {
                this.OnButtonClicked(sender, (int)DD.FunctionModel.WidgetPack.ButtonValue.BT_OK);
            }

        }

        /// <summary>
        /// Same Return-as-OK handling for the new password field.
        /// </summary>
        private void newPasswordTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Detect return key to validate the change password
            if (e.KeyData == Keys.Return)
            {
                this.OnButtonClicked(sender, (int)DD.FunctionModel.WidgetPack.ButtonValue.BT_OK);
            }
        }

        /// <summary>
        /// Same Return-as-OK handling for the confirmation field.
        /// </summary>
        private void newPasswordAgaintextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Detect return key to validate the change password
            if (e.KeyData == Keys.Return)
            {
                this.OnButtonClicked(sender, (int)DD.FunctionModel.WidgetPack.ButtonValue.BT_OK);
            }
        }
    }
}
