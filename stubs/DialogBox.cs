// Stand-in for the host's functions manager and its deferred-close dialog boxes: only the members that
// Nano3Protection calls, written from its callers. A dialog box hands its result over through its ModalParam,
// then waits until the function lets it close.
using DD.FM;
using DD.FunctionModel.WidgetPack;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.DialogBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace DD.FM.Architecture
{
    /// <summary>
    /// Functions manager of the host, which shows the dialog boxes registered by the plug-ins.
    /// </summary>
    public class FunctionsManagerBrick
    {
        private readonly Dictionary<string, string> dialogBoxTypes = new Dictionary<string, string>();

        /// <summary>
        /// Register the dialog box class, by its type name, under a dialog box id.
        /// </summary>
        public void RegisterDialogBox(string dialogBoxId, string typeName)
        {
            this.dialogBoxTypes[dialogBoxId] = typeName;
        }

        /// <summary>
        /// Show the dialog box registered under the id modally, and return when it is closed.
        /// </summary>
        public void DisplayComplexDialogBox(string dialogBoxId, params object[] userData)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies()
                .Select(assembly => assembly.GetType(this.dialogBoxTypes[dialogBoxId]))
                .First(found => found != null);
            using (DeferredCloseDialogBox dialogBox = (DeferredCloseDialogBox)Activator.CreateInstance(type, true))
            {
                dialogBox.SetUserData(userData);
                dialogBox.BuildLayout(dialogBoxId);
                dialogBox.ShowDialog();
            }
        }
    }
}

namespace DD.FM
{
    /// <summary>
    /// Dialog box that hands its result over and closes only when the function lets it.
    /// </summary>
    public class DeferredCloseDialogBox : Form
    {
        /// <summary>
        /// Hand-over with the function
        /// </summary>
        protected ModalParam modalParam;
        private bool handedOver;

        /// <summary>
        /// Constructor
        /// </summary>
        public DeferredCloseDialogBox()
        {
            this.CommandBar.buttonOK.Click += (sender, e) => this.OnButtonClicked(sender, (int)ButtonValue.BT_OK);
            this.CommandBar.buttonCancel.Click += (sender, e) => this.Close();
            this.Controls.Add(this.CommandBar);
        }

        /// <summary>
        /// [0] the modal result, [i + 1] the user data [i]
        /// </summary>
        public object Result { get; private set; }

        /// <summary>
        /// Caption of the dialog box
        /// </summary>
        public string Title
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        /// <summary>
        /// Buttons of the dialog box
        /// </summary>
        public CommandBar CommandBar { get; } = new CommandBar();

        /// <summary>
        /// Bindings of the dialog box's properties
        /// </summary>
        public PropertySetting PSBackColor { get; } = new PropertySetting();

        /// <summary>
        /// Bindings of the dialog box's properties
        /// </summary>
        public PropertySetting PSVisible { get; } = new PropertySetting();

        /// <summary>
        /// Bindings of the dialog box's properties
        /// </summary>
        public PropertySetting PSWidgetIdentifer { get; } = new PropertySetting();

        /// <summary>
        /// Keep the user data in the Result, after the modal result.
        /// </summary>
        public virtual void SetUserData(params object[] userData)
        {
            object[] result = new object[userData.Length + 1];
            userData.CopyTo(result, 1);
            this.Result = result;
        }

        /// <summary>
        /// Lay the dialog box out for a context.
        /// </summary>
        public virtual void BuildLayout(string context)
        {
        }

        /// <summary>
        /// Check what was typed and write it into the Result.
        /// </summary>
        /// <returns> true if the dialog box may close </returns>
        protected virtual bool ValidateDialog()
        {
            return true;
        }

        /// <summary>
        /// A button of the command bar was clicked.
        /// </summary>
        protected void OnButtonClicked(object sender, int buttonValue)
        {
            if (buttonValue == (int)ButtonValue.BT_OK && this.ValidateDialog())
            {
                this.HandOver(((object[])this.Result)[0]);
                this.Close();
            }
        }

        /// <summary>
        /// Closed without OK: hand over a cancel.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!this.handedOver)
            {
                this.HandOver(null);
            }
            base.OnFormClosing(e);
        }

        private void HandOver(object modalResult)
        {
            this.handedOver = true;
            this.modalParam.Result = modalResult;
            this.modalParam.Param = ((object[])this.Result).Skip(1).ToArray();
            this.modalParam.BeforeClosing.Set();
            this.modalParam.CloseDialogBox.WaitOne();
        }

        /// <summary>
        /// Hand-over between a dialog box and the function that waits for it.
        /// </summary>
        public class ModalParam
        {
            /// <summary>
            /// Constructor
            /// </summary>
            public ModalParam(object result)
            {
                this.Result = result;
            }

            /// <summary>
            /// Modal result; null when cancelled
            /// </summary>
            public object Result { get; set; }

            /// <summary>
            /// The dialog box's Result after the modal result
            /// </summary>
            public object Param { get; set; }

            /// <summary>
            /// Set by the dialog box when its result is handed over
            /// </summary>
            public AutoResetEvent BeforeClosing { get; } = new AutoResetEvent(false);

            /// <summary>
            /// Set by the function to let the dialog box close
            /// </summary>
            public AutoResetEvent CloseDialogBox { get; } = new AutoResetEvent(false);
        }
    }

    /// <summary>
    /// Buttons at the bottom of a dialog box.
    /// </summary>
    public class CommandBar : FlowLayoutPanel
    {
        /// <summary>
        /// Buttons of the bar
        /// </summary>
        public readonly Button buttonOK = new Button() { Text = "OK" };
        public readonly Button buttonCancel = new Button() { Text = "Cancel" };
        public readonly Button buttonHelp = new Button() { Text = "Help" };

        /// <summary>
        /// Constructor
        /// </summary>
        public CommandBar()
        {
            this.Dock = DockStyle.Bottom;
            this.FlowDirection = FlowDirection.RightToLeft;
            this.Height = 35;
            this.Controls.AddRange(new Control[] { this.buttonHelp, this.buttonCancel, this.buttonOK });
        }

        /// <summary>
        /// Buttons shown: Help is hidden for ConfirmCancel
        /// </summary>
        public DialogBoxStyle DialogBoxStyle
        {
            set { this.buttonHelp.Visible = value != DialogBoxStyle.ConfirmCancel; }
        }
    }
}
