namespace Seldelio.Valmemex.TelnoVan {
    partial class C3KomDlg {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C3KomDlg));
            this.panel2 = new System.Windows.Forms.Panel();
            this.txtTimeout = new System.Windows.Forms.TextBox();
            this.lblTimeout = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.txtTcpPort = new System.Windows.Forms.TextBox();
            this.lblTcpPort = new System.Windows.Forms.Label();
            this.lblText3 = new System.Windows.Forms.Label();
            this.lblText2 = new System.Windows.Forms.Label();
            this.lblText1 = new System.Windows.Forms.Label();
            this.lblKOM = new System.Windows.Forms.Label();
            this.txtIP = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnModemCfg = new System.Windows.Forms.Button();
            this.lblTCP = new System.Windows.Forms.Label();
            this.ckbUseGateway = new System.Windows.Forms.CheckBox();
            this.lblGateway = new System.Windows.Forms.Label();
            this.lblADR = new System.Windows.Forms.Label();
            this.txtADR = new System.Windows.Forms.TextBox();
            this.lblCOMx = new System.Windows.Forms.Label();
            this.cbxCOMx = new System.Windows.Forms.ComboBox();
            this.cbxKomMode = new System.Windows.Forms.ComboBox();
            this.btnC3NetScan = new System.Windows.Forms.Button();
            this.btnDeviceManager = new System.Windows.Forms.Button();
            this.systimer = new System.Windows.Forms.Timer(this.components);
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.txtTimeout);
            this.panel2.Controls.Add(this.lblTimeout);
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Controls.Add(this.txtTcpPort);
            this.panel2.Controls.Add(this.lblTcpPort);
            this.panel2.Controls.Add(this.lblText3);
            this.panel2.Controls.Add(this.lblText2);
            this.panel2.Controls.Add(this.lblText1);
            this.panel2.Controls.Add(this.lblKOM);
            this.panel2.Controls.Add(this.txtIP);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Controls.Add(this.btnModemCfg);
            this.panel2.Controls.Add(this.lblTCP);
            this.panel2.Controls.Add(this.ckbUseGateway);
            this.panel2.Controls.Add(this.lblGateway);
            this.panel2.Controls.Add(this.lblADR);
            this.panel2.Controls.Add(this.txtADR);
            this.panel2.Controls.Add(this.lblCOMx);
            this.panel2.Controls.Add(this.cbxCOMx);
            this.panel2.Controls.Add(this.cbxKomMode);
            this.panel2.Controls.Add(this.btnC3NetScan);
            this.panel2.Controls.Add(this.btnDeviceManager);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(761, 582);
            this.panel2.TabIndex = 1;
            // 
            // txtTimeout
            // 
            this.txtTimeout.Location = new System.Drawing.Point(491, 372);
            this.txtTimeout.Name = "txtTimeout";
            this.txtTimeout.Size = new System.Drawing.Size(237, 20);
            this.txtTimeout.TabIndex = 22;
            // 
            // lblTimeout
            // 
            this.lblTimeout.Location = new System.Drawing.Point(207, 372);
            this.lblTimeout.Name = "lblTimeout";
            this.lblTimeout.Size = new System.Drawing.Size(278, 20);
            this.lblTimeout.TabIndex = 21;
            this.lblTimeout.Text = "timeout";
            this.lblTimeout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnCancel
            // 
            this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.Location = new System.Drawing.Point(491, 523);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(237, 47);
            this.btnCancel.TabIndex = 20;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.White;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox1.Image = global::Seldelio.Valmemex.TelnoVan.Properties.Resources.KOM;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(172, 582);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 19;
            this.pictureBox1.TabStop = false;
            // 
            // txtTcpPort
            // 
            this.txtTcpPort.Location = new System.Drawing.Point(644, 227);
            this.txtTcpPort.Name = "txtTcpPort";
            this.txtTcpPort.Size = new System.Drawing.Size(84, 20);
            this.txtTcpPort.TabIndex = 18;
            // 
            // lblTcpPort
            // 
            this.lblTcpPort.Location = new System.Drawing.Point(207, 226);
            this.lblTcpPort.Name = "lblTcpPort";
            this.lblTcpPort.Size = new System.Drawing.Size(278, 20);
            this.lblTcpPort.TabIndex = 17;
            this.lblTcpPort.Text = "TCP Port";
            this.lblTcpPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblText3
            // 
            this.lblText3.Location = new System.Drawing.Point(186, 55);
            this.lblText3.Name = "lblText3";
            this.lblText3.Size = new System.Drawing.Size(563, 23);
            this.lblText3.TabIndex = 16;
            this.lblText3.Text = "-1-";
            this.lblText3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblText2
            // 
            this.lblText2.Location = new System.Drawing.Point(186, 32);
            this.lblText2.Name = "lblText2";
            this.lblText2.Size = new System.Drawing.Size(563, 23);
            this.lblText2.TabIndex = 15;
            this.lblText2.Text = "-1-";
            this.lblText2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblText1
            // 
            this.lblText1.Location = new System.Drawing.Point(186, 9);
            this.lblText1.Name = "lblText1";
            this.lblText1.Size = new System.Drawing.Size(563, 23);
            this.lblText1.TabIndex = 14;
            this.lblText1.Text = "-1-";
            this.lblText1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblKOM
            // 
            this.lblKOM.Location = new System.Drawing.Point(207, 109);
            this.lblKOM.Name = "lblKOM";
            this.lblKOM.Size = new System.Drawing.Size(278, 21);
            this.lblKOM.TabIndex = 13;
            this.lblKOM.Text = "Kom";
            this.lblKOM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtIP
            // 
            this.txtIP.Location = new System.Drawing.Point(491, 191);
            this.txtIP.Name = "txtIP";
            this.txtIP.Size = new System.Drawing.Size(237, 20);
            this.txtIP.TabIndex = 12;
            this.txtIP.TextChanged += new System.EventHandler(this.txtIP_TextChanged);
            // 
            // btnOK
            // 
            this.btnOK.Image = global::Seldelio.Valmemex.TelnoVan.Properties.Resources.button_ok;
            this.btnOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOK.Location = new System.Drawing.Point(210, 523);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(256, 47);
            this.btnOK.TabIndex = 11;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnModemCfg
            // 
            this.btnModemCfg.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnModemCfg.Location = new System.Drawing.Point(491, 401);
            this.btnModemCfg.Name = "btnModemCfg";
            this.btnModemCfg.Size = new System.Drawing.Size(237, 65);
            this.btnModemCfg.TabIndex = 10;
            this.btnModemCfg.UseVisualStyleBackColor = true;
            this.btnModemCfg.Click += new System.EventHandler(this.btnModemCfg_Click);
            // 
            // lblTCP
            // 
            this.lblTCP.Location = new System.Drawing.Point(207, 190);
            this.lblTCP.Name = "lblTCP";
            this.lblTCP.Size = new System.Drawing.Size(278, 20);
            this.lblTCP.TabIndex = 9;
            this.lblTCP.Text = "TCP IP ";
            this.lblTCP.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ckbUseGateway
            // 
            this.ckbUseGateway.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.ckbUseGateway.Location = new System.Drawing.Point(491, 336);
            this.ckbUseGateway.Name = "ckbUseGateway";
            this.ckbUseGateway.Size = new System.Drawing.Size(237, 20);
            this.ckbUseGateway.TabIndex = 7;
            this.ckbUseGateway.Text = "Gateway";
            this.ckbUseGateway.UseVisualStyleBackColor = true;
            this.ckbUseGateway.CheckedChanged += new System.EventHandler(this.ckbUseGateway_CheckedChanged);
            // 
            // lblGateway
            // 
            this.lblGateway.Location = new System.Drawing.Point(207, 336);
            this.lblGateway.Name = "lblGateway";
            this.lblGateway.Size = new System.Drawing.Size(278, 20);
            this.lblGateway.TabIndex = 6;
            this.lblGateway.Text = "gateway";
            this.lblGateway.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblADR
            // 
            this.lblADR.Location = new System.Drawing.Point(207, 299);
            this.lblADR.Name = "lblADR";
            this.lblADR.Size = new System.Drawing.Size(278, 20);
            this.lblADR.TabIndex = 6;
            this.lblADR.Text = "adr";
            this.lblADR.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtADR
            // 
            this.txtADR.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtADR.Location = new System.Drawing.Point(667, 300);
            this.txtADR.MaxLength = 3;
            this.txtADR.Name = "txtADR";
            this.txtADR.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtADR.Size = new System.Drawing.Size(61, 20);
            this.txtADR.TabIndex = 5;
            // 
            // lblCOMx
            // 
            this.lblCOMx.Location = new System.Drawing.Point(207, 156);
            this.lblCOMx.Name = "lblCOMx";
            this.lblCOMx.Size = new System.Drawing.Size(278, 21);
            this.lblCOMx.TabIndex = 4;
            this.lblCOMx.Text = "com";
            this.lblCOMx.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxCOMx
            // 
            this.cbxCOMx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCOMx.FormattingEnabled = true;
            this.cbxCOMx.Location = new System.Drawing.Point(491, 156);
            this.cbxCOMx.Name = "cbxCOMx";
            this.cbxCOMx.Size = new System.Drawing.Size(237, 21);
            this.cbxCOMx.Sorted = true;
            this.cbxCOMx.TabIndex = 3;
            this.cbxCOMx.SelectedIndexChanged += new System.EventHandler(this.cbxCOMx_SelectedIndexChanged);
            // 
            // cbxKomMode
            // 
            this.cbxKomMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxKomMode.FormattingEnabled = true;
            this.cbxKomMode.Location = new System.Drawing.Point(491, 109);
            this.cbxKomMode.Name = "cbxKomMode";
            this.cbxKomMode.Size = new System.Drawing.Size(237, 21);
            this.cbxKomMode.TabIndex = 1;
            this.cbxKomMode.SelectedIndexChanged += new System.EventHandler(this.cbxKomMode_SelectedIndexChanged);
            // 
            // btnC3NetScan
            // 
            this.btnC3NetScan.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnC3NetScan.Location = new System.Drawing.Point(491, 253);
            this.btnC3NetScan.Name = "btnC3NetScan";
            this.btnC3NetScan.Size = new System.Drawing.Size(237, 35);
            this.btnC3NetScan.TabIndex = 11;
            this.btnC3NetScan.UseVisualStyleBackColor = true;
            this.btnC3NetScan.Visible = false;
            this.btnC3NetScan.Click += new System.EventHandler(this.btnC3NetScan_Click);
            // 
            // btnDeviceManager
            // 
            this.btnDeviceManager.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDeviceManager.Location = new System.Drawing.Point(491, 476);
            this.btnDeviceManager.Name = "btnDeviceManager";
            this.btnDeviceManager.Size = new System.Drawing.Size(237, 35);
            this.btnDeviceManager.TabIndex = 11;
            this.btnDeviceManager.UseVisualStyleBackColor = true;
            this.btnDeviceManager.Click += new System.EventHandler(this.btnDeviceManager_Click);
            // 
            // systimer
            // 
            this.systimer.Interval = 1000;
            this.systimer.Tick += new System.EventHandler(this.systimer_Tick);
            // 
            // C3KomDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(761, 582);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "C3KomDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "C3KomDlg";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.C3KomDlg_FormClosing);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.Panel panel2;
        public System.Windows.Forms.Label lblCOMx;
        public System.Windows.Forms.ComboBox cbxCOMx;
        public System.Windows.Forms.Label lblADR;
        public System.Windows.Forms.TextBox txtADR;
        public System.Windows.Forms.Label lblTCP;
        public System.Windows.Forms.CheckBox ckbUseGateway;
        public System.Windows.Forms.Label lblGateway;
        public System.Windows.Forms.Button btnModemCfg;
        public System.Windows.Forms.Button btnOK;
        public System.Windows.Forms.ComboBox cbxKomMode;
        public System.Windows.Forms.Label lblKOM;
        public System.Windows.Forms.Label lblText3;
        public System.Windows.Forms.Label lblText2;
        public System.Windows.Forms.Label lblText1;
        public System.Windows.Forms.TextBox txtTcpPort;
        public System.Windows.Forms.Label lblTcpPort;
        public System.Windows.Forms.Button btnDeviceManager;
        private System.Windows.Forms.PictureBox pictureBox1;
        public System.Windows.Forms.Button btnC3NetScan;
        private System.Windows.Forms.Timer systimer;
        public System.Windows.Forms.Button btnCancel;
        public System.Windows.Forms.Label lblTimeout;
        public System.Windows.Forms.TextBox txtIP;
        public System.Windows.Forms.TextBox txtTimeout;
    }
}
