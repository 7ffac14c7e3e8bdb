namespace Seldelio.Valmemex.Framework
{
    partial class frmC3_Comm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmC3_Comm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.gbxComm = new System.Windows.Forms.GroupBox();
            this.edtComx = new System.Windows.Forms.MaskedTextBox();
            this.chkChange3ByteIP = new System.Windows.Forms.CheckBox();
            this.chkPreSelectComPort = new System.Windows.Forms.CheckBox();
            this.chkUseNewCom = new System.Windows.Forms.CheckBox();
            this.cbxComX = new System.Windows.Forms.ComboBox();
            this.rbTCP = new System.Windows.Forms.RadioButton();
            this.rbCOM = new System.Windows.Forms.RadioButton();
            this.lblHint = new System.Windows.Forms.Label();
            this.edtIP3 = new System.Windows.Forms.TextBox();
            this.gbxComm.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Enabled = false;
            this.buttonOK.Location = new System.Drawing.Point(287, 294);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 7;
            this.buttonOK.Text = TEXT_UI_ButtonOK;
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(390, 294);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = TEXT_UI_ButtonCancel;
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // gbxComm
            // 
            this.gbxComm.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxComm.Controls.Add(this.edtIP3);
            this.gbxComm.Controls.Add(this.edtComx);
            this.gbxComm.Controls.Add(this.chkChange3ByteIP);
            this.gbxComm.Controls.Add(this.chkPreSelectComPort);
            this.gbxComm.Controls.Add(this.chkUseNewCom);
            this.gbxComm.Controls.Add(this.cbxComX);
            this.gbxComm.Controls.Add(this.rbTCP);
            this.gbxComm.Controls.Add(this.rbCOM);
            this.gbxComm.Location = new System.Drawing.Point(3, 38);
            this.gbxComm.Name = "gbxComm";
            this.gbxComm.Size = new System.Drawing.Size(476, 236);
            this.gbxComm.TabIndex = 8;
            this.gbxComm.TabStop = false;
            this.gbxComm.Text = "Change all C3 devices to";
            // 
            // edtComx
            // 
            this.edtComx.Location = new System.Drawing.Point(305, 92);
            this.edtComx.Mask = "00";
            this.edtComx.Name = "edtComx";
            this.edtComx.Size = new System.Drawing.Size(32, 20);
            this.edtComx.TabIndex = 4;
            this.edtComx.TextChanged += new System.EventHandler(this.edtComx_TextChanged);
            // 
            // chkChange3ByteIP
            // 
            this.chkChange3ByteIP.AutoSize = true;
            this.chkChange3ByteIP.Location = new System.Drawing.Point(52, 172);
            this.chkChange3ByteIP.Name = "chkChange3ByteIP";
            this.chkChange3ByteIP.Size = new System.Drawing.Size(135, 17);
            this.chkChange3ByteIP.TabIndex = 3;
            this.chkChange3ByteIP.Text = "change 3 bytes of iP to";
            this.chkChange3ByteIP.UseVisualStyleBackColor = true;
            this.chkChange3ByteIP.Visible = false;
            this.chkChange3ByteIP.CheckedChanged += new System.EventHandler(this.chkChange3ByteIP_CheckedChanged);
            // 
            // chkPreSelectComPort
            // 
            this.chkPreSelectComPort.AutoSize = true;
            this.chkPreSelectComPort.Location = new System.Drawing.Point(52, 88);
            this.chkPreSelectComPort.Name = "chkPreSelectComPort";
            this.chkPreSelectComPort.Size = new System.Drawing.Size(138, 17);
            this.chkPreSelectComPort.TabIndex = 3;
            this.chkPreSelectComPort.Text = "or preselect COM  port  ";
            this.chkPreSelectComPort.UseVisualStyleBackColor = true;
            this.chkPreSelectComPort.Visible = false;
            this.chkPreSelectComPort.CheckedChanged += new System.EventHandler(this.chkPreSelectComPort_CheckedChanged);
            // 
            // chkUseNewCom
            // 
            this.chkUseNewCom.AutoSize = true;
            this.chkUseNewCom.Location = new System.Drawing.Point(52, 56);
            this.chkUseNewCom.Name = "chkUseNewCom";
            this.chkUseNewCom.Size = new System.Drawing.Size(86, 17);
            this.chkUseNewCom.TabIndex = 2;
            this.chkUseNewCom.Text = "Set all C3 to ";
            this.chkUseNewCom.UseVisualStyleBackColor = true;
            this.chkUseNewCom.Visible = false;
            this.chkUseNewCom.CheckedChanged += new System.EventHandler(this.chkUseNewCom_CheckedChanged);
            // 
            // cbxComX
            // 
            this.cbxComX.FormattingEnabled = true;
            this.cbxComX.Location = new System.Drawing.Point(305, 56);
            this.cbxComX.Name = "cbxComX";
            this.cbxComX.Size = new System.Drawing.Size(157, 21);
            this.cbxComX.TabIndex = 1;
            this.cbxComX.SelectedIndexChanged += new System.EventHandler(this.cbxComX_SelectedIndexChanged);
            // 
            // rbTCP
            // 
            this.rbTCP.AutoSize = true;
            this.rbTCP.Location = new System.Drawing.Point(32, 141);
            this.rbTCP.Name = "rbTCP";
            this.rbTCP.Size = new System.Drawing.Size(120, 17);
            this.rbTCP.TabIndex = 0;
            this.rbTCP.TabStop = true;
            this.rbTCP.Text = "TCP communication";
            this.rbTCP.UseVisualStyleBackColor = true;
            this.rbTCP.CheckedChanged += new System.EventHandler(this.rbTCP_CheckedChanged);
            // 
            // rbCOM
            // 
            this.rbCOM.AutoSize = true;
            this.rbCOM.Location = new System.Drawing.Point(32, 33);
            this.rbCOM.Name = "rbCOM";
            this.rbCOM.Size = new System.Drawing.Size(182, 17);
            this.rbCOM.TabIndex = 0;
            this.rbCOM.TabStop = true;
            this.rbCOM.Text = "RS232/485 serial communication";
            this.rbCOM.UseVisualStyleBackColor = true;
            this.rbCOM.CheckedChanged += new System.EventHandler(this.rbCOM_CheckedChanged);
            // 
            // lblHint
            // 
            this.lblHint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHint.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.lblHint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHint.Location = new System.Drawing.Point(0, 0);
            this.lblHint.Name = "lblHint";
            this.lblHint.Size = new System.Drawing.Size(479, 28);
            this.lblHint.TabIndex = 9;
            this.lblHint.Text = "Warning: This function will only work correctly when all devices are closed !";
            // 
            // edtIP3
            // 
            this.edtIP3.Location = new System.Drawing.Point(305, 173);
            this.edtIP3.Name = "edtIP3";
            this.edtIP3.Size = new System.Drawing.Size(91, 20);
            this.edtIP3.TabIndex = 6;
            this.edtIP3.Text = "192.168.10";
            this.edtIP3.TextChanged += new System.EventHandler(this.edtIP3_TextChanged);
            // 
            // frmC3_Comm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(479, 328);
            this.Controls.Add(this.lblHint);
            this.Controls.Add(this.gbxComm);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmC3_Comm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "C3 Communication select";
            this.gbxComm.ResumeLayout(false);
            this.gbxComm.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox gbxComm;
        private System.Windows.Forms.RadioButton rbTCP;
        private System.Windows.Forms.RadioButton rbCOM;
        private System.Windows.Forms.Label lblHint;
        private System.Windows.Forms.ComboBox cbxComX;
        private System.Windows.Forms.CheckBox chkUseNewCom;
        private System.Windows.Forms.CheckBox chkPreSelectComPort;
        private System.Windows.Forms.MaskedTextBox edtComx;
        private System.Windows.Forms.CheckBox chkChange3ByteIP;
        private System.Windows.Forms.TextBox edtIP3;
    }
}
