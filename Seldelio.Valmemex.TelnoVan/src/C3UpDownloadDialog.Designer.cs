namespace Seldelio.Valmemex.TelnoVan
{
	partial class C3UpDownloadDialog
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
			""}, -1, System.Drawing.Color.Empty, System.Drawing.Color.FromArgb(255, 255, 128), null);
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C3UpDownloadDialog));
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.panel3 = new System.Windows.Forms.Panel();
			this.DeviceListView = new System.Windows.Forms.ListView();
			this.cmList = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.contextMenuHint = new System.Windows.Forms.ToolStripTextBox();
			this.contextMenuChangeComParams = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuSelectFwp1 = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuSelectFwp2 = new System.Windows.Forms.ToolStripMenuItem();
			this.cmFWP3 = new System.Windows.Forms.ToolStripMenuItem();
			this.cmFWP4 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.contextMenuSelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuDeSelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.cmenGroupComMode = new System.Windows.Forms.ToolStripMenuItem();
			this.panel2 = new System.Windows.Forms.Panel();
			this.lblStatus = new System.Windows.Forms.Label();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabDownloadDetails = new System.Windows.Forms.TabPage();
			this.treeOptions = new System.Windows.Forms.TreeView();
			this.tabDownloadLog = new System.Windows.Forms.TabPage();
			this.logview = new System.Windows.Forms.ListView();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnBREAK = new System.Windows.Forms.Button();
			this.btnSTART = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.ProgressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.panel3.SuspendLayout();
			this.cmList.SuspendLayout();
			this.panel2.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.tabDownloadDetails.SuspendLayout();
			this.tabDownloadLog.SuspendLayout();
			this.panel1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer1.Panel1.Controls.Add(this.panel3);
			this.splitContainer1.Panel1.Controls.Add(this.panel2);
			this.splitContainer1.Panel1MinSize = 100;
			this.splitContainer1.Panel2.Controls.Add(this.tabControl);
			this.splitContainer1.Panel2.Controls.Add(this.panel1);
			this.splitContainer1.Panel2MinSize = 100;
			this.splitContainer1.Size = new System.Drawing.Size(1018, 574);
			this.splitContainer1.SplitterDistance = 335;
			this.splitContainer1.TabIndex = 0;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.DeviceListView);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(0, 28);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(1018, 307);
			this.panel3.TabIndex = 3;
			// 
			// DeviceListView
			// 
			this.DeviceListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.DeviceListView.CheckBoxes = true;
			this.DeviceListView.ContextMenuStrip = this.cmList;
			this.DeviceListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.DeviceListView.FullRowSelect = true;
			this.DeviceListView.HideSelection = false;
			listViewItem1.StateImageIndex = 0;
			this.DeviceListView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
			listViewItem1});
			this.DeviceListView.Location = new System.Drawing.Point(0, 0);
			this.DeviceListView.Margin = new System.Windows.Forms.Padding(0);
			this.DeviceListView.MultiSelect = false;
			this.DeviceListView.Name = "DeviceListView";
			this.DeviceListView.Size = new System.Drawing.Size(1018, 307);
			this.DeviceListView.TabIndex = 1;
			this.DeviceListView.UseCompatibleStateImageBehavior = false;
			this.DeviceListView.View = System.Windows.Forms.View.Details;
			this.DeviceListView.SelectedIndexChanged += new System.EventHandler(this.DeviceListView_SelectedIndexChanged);
			// 
			// cmList
			// 
			this.cmList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.contextMenuHint,
			this.contextMenuChangeComParams,
			this.contextMenuSelectFwp1,
			this.contextMenuSelectFwp2,
			this.cmFWP3,
			this.cmFWP4,
			this.toolStripSeparator1,
			this.contextMenuSelectAll,
			this.contextMenuDeSelectAll,
			this.toolStripSeparator2,
			this.cmenGroupComMode});
			this.cmList.Name = "contextMenuStrip1";
			this.cmList.Size = new System.Drawing.Size(361, 210);
			this.cmList.Opened += new System.EventHandler(this.cmList_Opened);
			// 
			// contextMenuHint
			// 
			this.contextMenuHint.BackColor = System.Drawing.Color.Yellow;
			this.contextMenuHint.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.contextMenuHint.Name = "contextMenuHint";
			this.contextMenuHint.ReadOnly = true;
			this.contextMenuHint.Size = new System.Drawing.Size(300, 16);
			this.contextMenuHint.Text = "--";
			// 
			// contextMenuChangeComParams
			// 
			this.contextMenuChangeComParams.Name = "contextMenuChangeComParams";
			this.contextMenuChangeComParams.Size = new System.Drawing.Size(360, 22);
			this.contextMenuChangeComParams.Text = "change";
			this.contextMenuChangeComParams.Click += new System.EventHandler(this.contextMenuChangeComParams_Click);
			// 
			// contextMenuSelectFwp1
			// 
			this.contextMenuSelectFwp1.Name = "contextMenuSelectFwp1";
			this.contextMenuSelectFwp1.Size = new System.Drawing.Size(360, 22);
			this.contextMenuSelectFwp1.Text = "fwp1";
			this.contextMenuSelectFwp1.Visible = false;
			this.contextMenuSelectFwp1.Click += new System.EventHandler(this.contextMenuSelectFwp1_Click);
			// 
			// contextMenuSelectFwp2
			// 
			this.contextMenuSelectFwp2.Name = "contextMenuSelectFwp2";
			this.contextMenuSelectFwp2.Size = new System.Drawing.Size(360, 22);
			this.contextMenuSelectFwp2.Text = "fwp2";
			this.contextMenuSelectFwp2.Visible = false;
			this.contextMenuSelectFwp2.Click += new System.EventHandler(this.contextMenuSelectFwp2_Click);
			// 
			// cmFWP3
			// 
			this.cmFWP3.Name = "cmFWP3";
			this.cmFWP3.Size = new System.Drawing.Size(360, 22);
			this.cmFWP3.Text = "fwp3";
			this.cmFWP3.Visible = false;
			this.cmFWP3.Click += new System.EventHandler(this.cmFWP3_Click);
			// 
			// cmFWP4
			// 
			this.cmFWP4.Name = "cmFWP4";
			this.cmFWP4.Size = new System.Drawing.Size(360, 22);
			this.cmFWP4.Text = "fwp4";
			this.cmFWP4.Visible = false;
			this.cmFWP4.Click += new System.EventHandler(this.cmFWP4_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(357, 6);
			// 
			// contextMenuSelectAll
			// 
			this.contextMenuSelectAll.Name = "contextMenuSelectAll";
			this.contextMenuSelectAll.Size = new System.Drawing.Size(360, 22);
			this.contextMenuSelectAll.Text = "selectAll";
			this.contextMenuSelectAll.Click += new System.EventHandler(this.contextMenuSelectAll_Click);
			// 
			// contextMenuDeSelectAll
			// 
			this.contextMenuDeSelectAll.Name = "contextMenuDeSelectAll";
			this.contextMenuDeSelectAll.Size = new System.Drawing.Size(360, 22);
			this.contextMenuDeSelectAll.Text = "deselectAll";
			this.contextMenuDeSelectAll.Click += new System.EventHandler(this.contextMenuDeSelectAll_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(357, 6);
			// 
			// cmenGroupComMode
			// 
			this.cmenGroupComMode.Image = global::Seldelio.Valmemex.TelnoVan.Properties.Resources.Cpx3MV;
			this.cmenGroupComMode.Name = "cmenGroupComMode";
			this.cmenGroupComMode.Size = new System.Drawing.Size(360, 22);
			this.cmenGroupComMode.Text = "changeAll";
			this.cmenGroupComMode.Click += new System.EventHandler(this.cmenGroupComMode_Click);
			// 
			// panel2
			// 
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel2.Controls.Add(this.lblStatus);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(1018, 28);
			this.panel2.TabIndex = 2;
			// 
			// lblStatus
			// 
			this.lblStatus.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblStatus.Location = new System.Drawing.Point(0, 0);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(1014, 24);
			this.lblStatus.TabIndex = 0;
			this.lblStatus.Text = "--";
			this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tabControl
			// 
			this.tabControl.Alignment = System.Windows.Forms.TabAlignment.Bottom;
			this.tabControl.Controls.Add(this.tabDownloadDetails);
			this.tabControl.Controls.Add(this.tabDownloadLog);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(1018, 194);
			this.tabControl.TabIndex = 1;
			// 
			// tabDownloadDetails
			// 
			this.tabDownloadDetails.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.tabDownloadDetails.Controls.Add(this.treeOptions);
			this.tabDownloadDetails.Location = new System.Drawing.Point(4, 4);
			this.tabDownloadDetails.Name = "tabDownloadDetails";
			this.tabDownloadDetails.Padding = new System.Windows.Forms.Padding(3);
			this.tabDownloadDetails.Size = new System.Drawing.Size(1010, 168);
			this.tabDownloadDetails.TabIndex = 0;
			this.tabDownloadDetails.Text = "DownloadDetails";
			// 
			// treeOptions
			// 
			this.treeOptions.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.treeOptions.CheckBoxes = true;
			this.treeOptions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeOptions.Location = new System.Drawing.Point(3, 3);
			this.treeOptions.Name = "treeOptions";
			this.treeOptions.ShowLines = false;
			this.treeOptions.Size = new System.Drawing.Size(1004, 162);
			this.treeOptions.TabIndex = 0;
			this.treeOptions.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeOptions_AfterCheck);
			// 
			// tabDownloadLog
			// 
			this.tabDownloadLog.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.tabDownloadLog.Controls.Add(this.logview);
			this.tabDownloadLog.Location = new System.Drawing.Point(4, 4);
			this.tabDownloadLog.Name = "tabDownloadLog";
			this.tabDownloadLog.Padding = new System.Windows.Forms.Padding(3);
			this.tabDownloadLog.Size = new System.Drawing.Size(1010, 168);
			this.tabDownloadLog.TabIndex = 1;
			this.tabDownloadLog.Text = "Download Log";
			// 
			// logview
			// 
			this.logview.Dock = System.Windows.Forms.DockStyle.Fill;
			this.logview.Location = new System.Drawing.Point(3, 3);
			this.logview.Name = "logview";
			this.logview.Size = new System.Drawing.Size(1004, 162);
			this.logview.TabIndex = 0;
			this.logview.UseCompatibleStateImageBehavior = false;
			this.logview.View = System.Windows.Forms.View.Details;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnBREAK);
			this.panel1.Controls.Add(this.btnSTART);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 194);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(1018, 41);
			this.panel1.TabIndex = 0;
			// 
			// btnBREAK
			// 
			this.btnBREAK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnBREAK.Location = new System.Drawing.Point(872, 5);
			this.btnBREAK.Name = "btnBREAK";
			this.btnBREAK.Size = new System.Drawing.Size(136, 31);
			this.btnBREAK.TabIndex = 0;
			this.btnBREAK.Text = "Cancel";
			this.btnBREAK.UseVisualStyleBackColor = true;
			this.btnBREAK.Click += new System.EventHandler(this.btnBREAK_Click);
			// 
			// btnSTART
			// 
			this.btnSTART.Location = new System.Drawing.Point(10, 5);
			this.btnSTART.Name = "btnSTART";
			this.btnSTART.Size = new System.Drawing.Size(386, 31);
			this.btnSTART.TabIndex = 0;
			this.btnSTART.Text = "Start";
			this.btnSTART.UseVisualStyleBackColor = true;
			this.btnSTART.Click += new System.EventHandler(this.btnSTART_Click);
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.ProgressBar});
			this.statusStrip1.Location = new System.Drawing.Point(0, 574);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(1018, 22);
			this.statusStrip1.TabIndex = 2;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// ProgressBar
			// 
			this.ProgressBar.Name = "ProgressBar";
			this.ProgressBar.Size = new System.Drawing.Size(100, 16);
			this.ProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.ProgressBar.Visible = false;
			// 
			// C3UpDownloadDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1018, 596);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.statusStrip1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "C3UpDownloadDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "C3UpDownloadDialog";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.C3UpDownloadDialog_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.C3UpDownloadDialog_FormClosed);
			this.Load += new System.EventHandler(this.C3UpDownloadDialog_Load);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.cmList.ResumeLayout(false);
			this.cmList.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.tabDownloadDetails.ResumeLayout(false);
			this.tabDownloadLog.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.ListView DeviceListView;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabDownloadDetails;
		private System.Windows.Forms.TabPage tabDownloadLog;
		private System.Windows.Forms.Button btnBREAK;
		private System.Windows.Forms.Button btnSTART;
		private System.Windows.Forms.ListView logview;
		private System.Windows.Forms.TreeView treeOptions;
		private System.Windows.Forms.ContextMenuStrip cmList;
		private System.Windows.Forms.ToolStripMenuItem contextMenuChangeComParams;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripProgressBar ProgressBar;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.ToolStripMenuItem contextMenuSelectFwp1;
		private System.Windows.Forms.ToolStripMenuItem contextMenuSelectFwp2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem contextMenuSelectAll;
		private System.Windows.Forms.ToolStripMenuItem contextMenuDeSelectAll;
		private System.Windows.Forms.ToolStripTextBox contextMenuHint;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem cmenGroupComMode;
		private System.Windows.Forms.ToolStripMenuItem cmFWP3;
		private System.Windows.Forms.ToolStripMenuItem cmFWP4;
	}
}
