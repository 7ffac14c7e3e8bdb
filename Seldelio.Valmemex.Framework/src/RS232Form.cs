/*
 * Dialog that edits serial-port settings: port name, baud rate, data bits, stop bits and parity.
 * Each public property maps to one control and turns that control's contents into a typed value,
 * with a fallback when the content is unusable. The constructor fills the lists with the machine's
 * ports, common baud rates, and the stop-bit and parity values offered, then applies localized
 * texts. OK closes the dialog only when the port name is not empty and the baud rate is above 0.
 * Cancel closes it through the button's DialogResult and CancelButton.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO.Ports;
using System.Windows.Forms;

namespace Seldelio.Valmemex.Framework
{
    /// <summary>
    /// The serial transport's settings dialog, opened by RS232.Configure: port, baud rate, data
    /// bits, stop bits and parity.
    /// </summary>
    public class RS232Form : System.Windows.Forms.Form, IUpdateable
    {
        #region Text

        /// <summary>
        /// Each text has an ID for PluginManager and an English fallback, which the designer code
        /// also uses as the first text.
        /// </summary>
        private const int TEXT_UI_RS232FormName_ID = 700;
        private const string TEXT_UI_RS232FormName = "Serial port";
        private const int TEXT_UI_PortName_ID = 701;
        private const string TEXT_UI_PortName = "Port";
        private const int TEXT_UI_BaudRate_ID = 702;
        private const string TEXT_UI_BaudRate = "Baud rate";
        private const int TEXT_UI_DataBits_ID = 703;
        private const string TEXT_UI_DataBits = "Data bits";
        private const int TEXT_UI_StopBits_ID = 704;
        private const string TEXT_UI_StopBits = "Stop bits";
        private const int TEXT_UI_Parity_ID = 705;
        private const string TEXT_UI_Parity = "Parity";
        private const int TEXT_UI_ButtonOK_ID = 801;
        private const string TEXT_UI_ButtonOK = "OK";
        private const int TEXT_UI_ButtonCancel_ID = 802;
        private const string TEXT_UI_ButtonCancel = "Cancel";
        /// <summary>
        /// This ID is read through GetMSGText, unlike the UI text IDs above, which go through
        /// GetUIText.
        /// </summary>
        private const int TEXT_MSG_InvalidSettings_ID = 700;
        private const string TEXT_MSG_InvalidSettings = "Enter a port name and a baud rate above 0.";

        #endregion Text

        #region Fields

        private System.Windows.Forms.Label labelPortName;
        private System.Windows.Forms.Label labelBaudRate;
        private System.Windows.Forms.Label labelDataBits;
        private System.Windows.Forms.Label labelStopBits;
        private System.Windows.Forms.Label labelParity;
        /// <summary>
        /// The port and baud rate boxes keep the default editable style, so free text is allowed;
        /// stop bits and parity are DropDownList and accept only listed items.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxPortName;
        private System.Windows.Forms.ComboBox comboBoxBaudRate;
        /// <summary>
        /// The designer limits this control to 5 through 8 and starts it at 8.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDownDataBits;
        private System.Windows.Forms.ComboBox comboBoxStopBits;
        private System.Windows.Forms.ComboBox comboBoxParity;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion Fields

        #region Constructor

        public RS232Form()
        {
            InitializeComponent();

            // The ports this machine has; any other name can still be typed in.
            try
            {
                // If port enumeration throws, the list stays empty and the dialog still opens.
                comboBoxPortName.Items.AddRange(SerialPort.GetPortNames());
            }
            catch
            {
            }
            // The baud rates are added as strings because BaudRate parses the box's Text, not a
            // selected item.
            comboBoxBaudRate.Items.AddRange(new object[] {"1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200"});
            // StopBits.None is left out, since SerialPort refuses it.
            comboBoxStopBits.Items.AddRange(new object[] {StopBits.One, StopBits.OnePointFive, StopBits.Two});
            // The enum values themselves are the items, so the StopBits and Parity getters can
            // cast SelectedItem directly.
            comboBoxParity.Items.AddRange(new object[] {Parity.None, Parity.Odd, Parity.Even, Parity.Mark, Parity.Space});
            // The DropDownList boxes start with a selection; the getters fall back to these same
            // values when nothing is selected.
            comboBoxStopBits.SelectedItem = StopBits.One;
            comboBoxParity.SelectedItem = Parity.None;

            // Runs after InitializeComponent has set the English fallbacks and replaces them with
            // localized texts.
            UpdateUILocal();
        }

        #endregion Constructor

        #region Properties

        public string PortName
        {
            // The value is trimmed, so " COM3 " becomes "COM3", and a box holding only spaces
            // counts as empty in the OK check.
            get {return comboBoxPortName.Text.Trim();}
            set {comboBoxPortName.Text = value;}
        }

        /// <summary>
        /// 0 while the box holds no number above 0.
        /// </summary>
        public int BaudRate
        {
            get
            {
                int baudRate;
                // Trim comes first because NumberStyles.None allows digits only, with no spaces or
                // sign. "9600" gives 9600, while "-9600", "9,600" or a number beyond int range
                // fail and return 0.
                if (int.TryParse(comboBoxBaudRate.Text.Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out baudRate))
                    return baudRate;
                return 0;
            }
            // The invariant culture writes plain digits that the getter can parse back.
            set {comboBoxBaudRate.Text = value.ToString(CultureInfo.InvariantCulture);}
        }

        /// <summary>
        /// 5 to 8; other values are clipped.
        /// </summary>
        public int DataBits
        {
            get {return (int)numericUpDownDataBits.Value;}
            // The value is clamped into the control's range, so 7 stays 7, 4 becomes 5 and 9
            // becomes 8. NumericUpDown would throw for an out-of-range Value.
            set {numericUpDownDataBits.Value = Math.Max(numericUpDownDataBits.Minimum, Math.Min(numericUpDownDataBits.Maximum, value));}
        }

        public StopBits StopBits
        {
            // Returns StopBits.One when nothing is selected.
            get {return (comboBoxStopBits.SelectedItem is StopBits) ? (StopBits)comboBoxStopBits.SelectedItem : StopBits.One;}
            set {comboBoxStopBits.SelectedItem = value;}
        }

        public Parity Parity
        {
            // Returns Parity.None when nothing is selected.
            get {return (comboBoxParity.SelectedItem is Parity) ? (Parity)comboBoxParity.SelectedItem : Parity.None;}
            set {comboBoxParity.SelectedItem = value;}
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The dialog only closes with OK when the port name and the baud rate are usable.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The checks go through the properties, so a port name of only spaces or a baud rate
            // such as "abc" fails here.
            if (PortName.Length == 0 || BaudRate <= 0)
            {
                // Returning without setting DialogResult keeps the modal dialog open so the user
                // can correct the input.
                MessageBox.Show(PluginManager.GetMSGText(TEXT_MSG_InvalidSettings_ID, TEXT_MSG_InvalidSettings), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Setting DialogResult on a modal form closes it and makes ShowDialog return OK.
            this.DialogResult = DialogResult.OK;
        }

        private void UpdateUILocal()
        {
            this.Text = PluginManager.GetUIText(TEXT_UI_RS232FormName_ID, TEXT_UI_RS232FormName);
            labelPortName.Text = PluginManager.GetUIText(TEXT_UI_PortName_ID, TEXT_UI_PortName);
            labelBaudRate.Text = PluginManager.GetUIText(TEXT_UI_BaudRate_ID, TEXT_UI_BaudRate);
            labelDataBits.Text = PluginManager.GetUIText(TEXT_UI_DataBits_ID, TEXT_UI_DataBits);
            labelStopBits.Text = PluginManager.GetUIText(TEXT_UI_StopBits_ID, TEXT_UI_StopBits);
            labelParity.Text = PluginManager.GetUIText(TEXT_UI_Parity_ID, TEXT_UI_Parity);
            buttonOK.Text = PluginManager.GetUIText(TEXT_UI_ButtonOK_ID, TEXT_UI_ButtonOK);
            buttonCancel.Text = PluginManager.GetUIText(TEXT_UI_ButtonCancel_ID, TEXT_UI_ButtonCancel);
        }

        /// <summary>
        /// IUpdateable implementation
        /// </summary>
        public void UpdateUI()
        {
            // A language switch repeats the constructor's text setup; the settings already entered
            // are left as they are.
            UpdateUILocal();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The designer's components are released only on an explicit Dispose; the base class
            // then disposes the child controls.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion Methods

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelPortName = new System.Windows.Forms.Label();
            this.labelBaudRate = new System.Windows.Forms.Label();
            this.labelDataBits = new System.Windows.Forms.Label();
            this.labelStopBits = new System.Windows.Forms.Label();
            this.labelParity = new System.Windows.Forms.Label();
            this.comboBoxPortName = new System.Windows.Forms.ComboBox();
            this.comboBoxBaudRate = new System.Windows.Forms.ComboBox();
            this.numericUpDownDataBits = new System.Windows.Forms.NumericUpDown();
            this.comboBoxStopBits = new System.Windows.Forms.ComboBox();
            this.comboBoxParity = new System.Windows.Forms.ComboBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDataBits)).BeginInit();
            this.SuspendLayout();
            // 
            // labelPortName
            // 
            this.labelPortName.AutoSize = true;
            this.labelPortName.Location = new System.Drawing.Point(12, 15);
            this.labelPortName.Name = "labelPortName";
            this.labelPortName.Size = new System.Drawing.Size(26, 13);
            this.labelPortName.TabIndex = 0;
            this.labelPortName.Text = TEXT_UI_PortName;
            // 
            // labelBaudRate
            // 
            this.labelBaudRate.AutoSize = true;
            this.labelBaudRate.Location = new System.Drawing.Point(12, 42);
            this.labelBaudRate.Name = "labelBaudRate";
            this.labelBaudRate.Size = new System.Drawing.Size(53, 13);
            this.labelBaudRate.TabIndex = 2;
            this.labelBaudRate.Text = TEXT_UI_BaudRate;
            // 
            // labelDataBits
            // 
            this.labelDataBits.AutoSize = true;
            this.labelDataBits.Location = new System.Drawing.Point(12, 69);
            this.labelDataBits.Name = "labelDataBits";
            this.labelDataBits.Size = new System.Drawing.Size(49, 13);
            this.labelDataBits.TabIndex = 4;
            this.labelDataBits.Text = TEXT_UI_DataBits;
            // 
            // labelStopBits
            // 
            this.labelStopBits.AutoSize = true;
            this.labelStopBits.Location = new System.Drawing.Point(12, 96);
            this.labelStopBits.Name = "labelStopBits";
            this.labelStopBits.Size = new System.Drawing.Size(48, 13);
            this.labelStopBits.TabIndex = 6;
            this.labelStopBits.Text = TEXT_UI_StopBits;
            // 
            // labelParity
            // 
            this.labelParity.AutoSize = true;
            this.labelParity.Location = new System.Drawing.Point(12, 123);
            this.labelParity.Name = "labelParity";
            this.labelParity.Size = new System.Drawing.Size(33, 13);
            this.labelParity.TabIndex = 8;
            this.labelParity.Text = TEXT_UI_Parity;
            // 
            // comboBoxPortName
            // 
            this.comboBoxPortName.Location = new System.Drawing.Point(100, 12);
            this.comboBoxPortName.Name = "comboBoxPortName";
            this.comboBoxPortName.Size = new System.Drawing.Size(150, 21);
            this.comboBoxPortName.TabIndex = 1;
            // 
            // comboBoxBaudRate
            // 
            this.comboBoxBaudRate.Location = new System.Drawing.Point(100, 39);
            this.comboBoxBaudRate.Name = "comboBoxBaudRate";
            this.comboBoxBaudRate.Size = new System.Drawing.Size(150, 21);
            this.comboBoxBaudRate.TabIndex = 3;
            // 
            // numericUpDownDataBits
            // 
            this.numericUpDownDataBits.Location = new System.Drawing.Point(100, 67);
            this.numericUpDownDataBits.Maximum = new decimal(new int[] {8, 0, 0, 0});
            this.numericUpDownDataBits.Minimum = new decimal(new int[] {5, 0, 0, 0});
            this.numericUpDownDataBits.Name = "numericUpDownDataBits";
            this.numericUpDownDataBits.Size = new System.Drawing.Size(150, 20);
            this.numericUpDownDataBits.TabIndex = 5;
            this.numericUpDownDataBits.Value = new decimal(new int[] {8, 0, 0, 0});
            // 
            // comboBoxStopBits
            // 
            this.comboBoxStopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStopBits.Location = new System.Drawing.Point(100, 93);
            this.comboBoxStopBits.Name = "comboBoxStopBits";
            this.comboBoxStopBits.Size = new System.Drawing.Size(150, 21);
            this.comboBoxStopBits.TabIndex = 7;
            // 
            // comboBoxParity
            // 
            this.comboBoxParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxParity.Location = new System.Drawing.Point(100, 120);
            this.comboBoxParity.Name = "comboBoxParity";
            this.comboBoxParity.Size = new System.Drawing.Size(150, 21);
            this.comboBoxParity.TabIndex = 9;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(94, 155);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 10;
            this.buttonOK.Text = TEXT_UI_ButtonOK;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(175, 155);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 11;
            this.buttonCancel.Text = TEXT_UI_ButtonCancel;
            // 
            // RS232Form
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(264, 190);
            this.Controls.Add(this.labelPortName);
            this.Controls.Add(this.comboBoxPortName);
            this.Controls.Add(this.labelBaudRate);
            this.Controls.Add(this.comboBoxBaudRate);
            this.Controls.Add(this.labelDataBits);
            this.Controls.Add(this.numericUpDownDataBits);
            this.Controls.Add(this.labelStopBits);
            this.Controls.Add(this.comboBoxStopBits);
            this.Controls.Add(this.labelParity);
            this.Controls.Add(this.comboBoxParity);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RS232Form";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = TEXT_UI_RS232FormName;
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDataBits)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
