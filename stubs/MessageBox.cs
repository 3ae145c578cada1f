// Stand-in for the host's message box service (DD.STS): shows a real modal message box.
using ArchitectureLayer.Architecture;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DD.STS
{
    /// <summary>
    /// Icon of a message box
    /// </summary>
    public enum MsgIco
    {
        MSG_ICO_INF = (int)MessageBoxIcon.Information
    }

    /// <summary>
    /// Modality of a message box
    /// </summary>
    public enum MsgStyle
    {
        MSG_STYLE_MODAL_APP
    }

    /// <summary>
    /// Buttons of a message box
    /// </summary>
    public enum MsgBt
    {
        MSG_BT_OK = (int)MessageBoxButtons.OK
    }

    /// <summary>
    /// Configuration of a message box.
    /// </summary>
    public class MsgConf
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MsgConf(MsgIco icon, MsgStyle style, MsgBt button, string title)
        {
            this.Icon = icon;
            this.Button = button;
            this.Title = title;
        }

        /// <summary>
        /// Icon of the message box
        /// </summary>
        public MsgIco Icon { get; }

        /// <summary>
        /// Buttons of the message box
        /// </summary>
        public MsgBt Button { get; }

        /// <summary>
        /// Title of the message box
        /// </summary>
        public string Title { get; }
    }

    /// <summary>
    /// Message boxes of the host.
    /// </summary>
    public static class CommonMessageBox
    {
        /// <summary>
        /// Show the lines in a modal message box, and return when it is closed.
        /// </summary>
        public static void ShowModal(MsgConf msgConf, List<string> lines, Kernel kernel)
        {
            MessageBox.Show(string.Join(Environment.NewLine, lines), msgConf.Title,
                (MessageBoxButtons)msgConf.Button, (MessageBoxIcon)msgConf.Icon);
        }
    }
}
