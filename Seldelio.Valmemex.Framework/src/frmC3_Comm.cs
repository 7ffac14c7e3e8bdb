using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
#if COMPORTS
using SerialPort = Seldelio.Valmemex.TelnoVan.SerialPort;
#endif

namespace Seldelio.Valmemex.Framework
{
    public partial class frmC3_Comm : Form
    {
#region UI_String_ID

        private const int TEXT_UI_OptionForm_ID = 800;
        private const string TEXT_UI_OptionForm = "Options";

        private const int TEXT_UI_ButtonOK_ID = 801;
        private const string TEXT_UI_ButtonOK = "OK";
        private const int TEXT_UI_ButtonCancel_ID = 802;
        private const string TEXT_UI_ButtonCancel = "Cancel";

        private const int TEXT_UI_LabelLanguage_ID = 803;
        private const string TEXT_UI_LabelLanguage = "Language:";
        private const int TEXT_UI_LabelRecentFiles_ID = 804;
        private const string TEXT_UI_LabelRecentFiles = "Recently used file list:";
        private const int TEXT_UI_LabelEntries_ID = 805;
        private const string TEXT_UI_LabelEntries = "entries";

        private string validIPstr;

#endregion UI_String_ID

        public frmC3_Comm()
        {
            InitializeComponent();
            UpdateUILocal();

            // The port list is read once, when the dialog is built; ports attached later do not
            // appear until the dialog is created again.
            string[] ports = SerialPort.GetPortNames();
            cbxComX.Visible = false;
            cbxComX.Items.Clear();

            foreach (string s in ports)
                cbxComX.Items.Add(s);

            edtComx.Visible = false;
            // Overrides the designer's default text, so the field starts as 192.168.100 and is
            // only checked once it is edited or the checkbox changes.
            edtIP3.Text = "192.168.100";
        }

        /// <summary>
        /// Mode codes: 1 for serial, 3 for TCP, 0 when neither button is checked.
        /// </summary>
        public int COMM_GetSelectedMode()
        {
            if (rbCOM.Checked) return 1;
            if (rbTCP.Checked) return 3;

            return 0;
        }

        public int COMM_GetSelectedComX()
        {
            int comx = 0;
            string cs = "0";
            // 0 means no new port was requested; callers treat it as "leave ports as they are".
            if (chkUseNewCom.Checked == false) return (comx);

            if (chkPreSelectComPort.Checked)
            {
                cs = edtComx.Text;
            } else if(cbxComX.SelectedIndex >= 0) { 
                // Drops the first three characters of the port name, so "COM12" gives "12".
                cs = cbxComX.Items[cbxComX.SelectedIndex].ToString().Substring(3);
            }

            try
            {
                // Any text that does not parse, such as a partly filled mask, yields 0, which
                // keeps OK disabled.
                comx = int.Parse(cs);
            }
            catch
            {
                comx = 0;
            }

            return (comx);
        }
        
        public Boolean COMM_UseNewSelComm
        {
            get { return chkUseNewCom.Checked;  }
        }

        /// <summary>
        /// Holds the result of the last IsValidIP_3Byte call and is empty if that check failed.
        /// </summary>
        public string TCP_ValidIpStr
        {
            get { return validIPstr; }
        }

        public Boolean TCP_PresetIpStr
        {
            get { return chkChange3ByteIP.Checked; }
        }

        private void UpdateUILocal()
        {
            Text = PluginManager.GetUIText(900, "C3 Communication select");
            buttonOK.Text = PluginManager.GetUIText(TEXT_UI_ButtonOK_ID, TEXT_UI_ButtonOK);
            buttonCancel.Text = PluginManager.GetUIText(TEXT_UI_ButtonCancel_ID, TEXT_UI_ButtonCancel);

            gbxComm.Text = PluginManager.GetUIText(901, "Change all C3 devices to");

            rbCOM.Text = PluginManager.GetUIText(902, "RS232/485 serial communication");
            rbTCP.Text = PluginManager.GetUIText(903, "TCP communication");

            chkPreSelectComPort.Text = PluginManager.GetUIText(906, "or preselect port to COMx");
            edtComx.Text = "COM?";

            // {0} is the line break, so the warning title and the message land on separate lines.
            lblHint.Text = string.Format("{1}: {0}{2}", Environment.NewLine,
                PluginManager.GetUIText(904, "Warning"), 
                PluginManager.GetUIText(905, "This function will only work correctly when all devices are closed."));

            chkUseNewCom.Text = PluginManager.GetUIText(907, "Set all C3 to");
            chkChange3ByteIP.Text = PluginManager.GetUIText(908, "change first 3 bytes of ip to");
        }

        private void rbCOM_CheckedChanged(object sender, EventArgs e)
        {
            cbxComX.Visible = true;
            chkUseNewCom.Visible = true;
            edtComx.Visible = true;
            chkPreSelectComPort.Visible = true;
            edtIP3.Visible = false;
            chkChange3ByteIP.Visible = false;

            btnOK_Enabled_if_ComSelected();
        }

        private void rbTCP_CheckedChanged(object sender, EventArgs e)
        {
            // Only a first setting; the call below decides the final OK state.
            buttonOK.Enabled = rbTCP.Checked;
            edtIP3.Visible   = rbTCP.Checked;
            chkChange3ByteIP.Visible = rbTCP.Checked;
            cbxComX.Visible = false;
            chkUseNewCom.Visible = false;
            edtComx.Visible = false;
            chkPreSelectComPort.Visible = false;

            btnOK_Enabled_if_TcpSelected();
        }


        private void btnOK_Enabled_if_ComSelected()
        {
            chkPreSelectComPort.Enabled = chkUseNewCom.Checked;

            if (chkUseNewCom.Checked)
            {
                chkPreSelectComPort.Enabled = true;

                if (chkPreSelectComPort.Checked)
                {
                    edtComx.Enabled = true;
                    cbxComX.Enabled = false;
                }
                else
                {
                    edtComx.Enabled = false;
                    cbxComX.Enabled = true;
                }

                // A port change can be confirmed only with a port number above 0.
                if (COMM_GetSelectedComX() > 0)
                {
                    buttonOK.Enabled = true;
                }
                else
                {
                    buttonOK.Enabled = false;
                }
            }
            else
            {
                chkPreSelectComPort.Enabled = false;
                edtComx.Enabled = false;
                cbxComX.Enabled = false;
                // Without a port change there is nothing to check, so OK is always allowed.
                buttonOK.Enabled = true;
            }
        }

        private void btnOK_Enabled_if_TcpSelected()
        {
            // Green marks an address prefix that passes the check, yellow one that fails, and OK
            // follows that result.
            if (chkChange3ByteIP.Checked)
            {
                edtIP3.Enabled = true;
                if (IsValidIP_3Byte(edtIP3.Text))
                {
                    edtIP3.BackColor = Color.LightGreen;
                    buttonOK.Enabled = true;
                }
                else
                {
                    edtIP3.BackColor = Color.Yellow;
                    buttonOK.Enabled = false;
                }
            }
            else
            {
                edtIP3.Enabled = false;
                buttonOK.Enabled = true;
            }
        }

        private void cbxComX_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnOK_Enabled_if_ComSelected();
        }

        private void chkUseNewCom_CheckedChanged(object sender, EventArgs e)
        {
            btnOK_Enabled_if_ComSelected();
        }

        private void chkPreSelectComPort_CheckedChanged(object sender, EventArgs e)
        {
            btnOK_Enabled_if_ComSelected();
        }

        private void edtComx_TextChanged(object sender, EventArgs e)
        {
            btnOK_Enabled_if_ComSelected();
        }

        public bool IsValidIP_3Byte(string ipadr)
        {
            bool retv = false;
            string[] parts = ipadr.Split('.');
            // Cleared first so a failed check never leaves an earlier valid prefix behind.
            validIPstr = "";

            if (parts.Length < 3) return retv;

            try
            {
                int a = int.Parse(parts[0]);
                int b = int.Parse(parts[1]);
                int c = int.Parse(parts[2]);

                // The first part must be 1 to 255; the other two may be 0 to 255.
                if (a < 1) return false;
                if (a >255) return false;
                if (b < 0) return false;
                if (b>255) return false;
                if (c < 0) return false;
                if (c>255) return false;

                validIPstr = String.Format("{1}{0}{2}{0}{3}{0}000", '.', a, b, c);
                retv = true;
            }
            catch
            {
                ;
            }

            return (retv);
        }

        private void edtIP3_TextChanged(object sender, EventArgs e)
        {
            btnOK_Enabled_if_TcpSelected();
        }

        private void chkChange3ByteIP_CheckedChanged(object sender, EventArgs e)
        {
            btnOK_Enabled_if_TcpSelected();
        }
    }
}
