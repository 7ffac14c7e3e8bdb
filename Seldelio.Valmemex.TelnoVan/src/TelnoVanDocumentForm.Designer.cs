namespace Seldelio.Valmemex.TelnoVan
{
    partial class TelnoVanDocumentForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TelnoVanDocumentForm));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblSysTimer = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblComStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblC3MgrVersion = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblFWPStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblGuiStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.C3FileToolStrip = new System.Windows.Forms.ToolStrip();
            this.menFile = new System.Windows.Forms.ToolStripDropDownButton();
            this.menuFileImport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileOpenTemplate = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuFileExport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuFileLinkFwp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileLinkFwp2 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuFilePrint1 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFilePrint2 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuOptions = new System.Windows.Forms.ToolStripDropDownButton();
            this.menuComParams = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menShowC3MgrVersion = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnline = new System.Windows.Forms.ToolStripDropDownButton();
            this.menuOnlineC3M = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnlineStartC3MOptimizeScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTools = new System.Windows.Forms.ToolStripDropDownButton();
            this.menuToolsC3MotorManager = new System.Windows.Forms.ToolStripMenuItem();
            this.menuToolsC3HydraulicsManager = new System.Windows.Forms.ToolStripMenuItem();
            this.menuToolsC3ProfileViewer = new System.Windows.Forms.ToolStripMenuItem();
            this.menuToolsC3SysInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.menuToolsC3Helper = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDEBUG = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuDebugFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDebugFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadKonfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uLGeräteidentifikationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startCenterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openComPortToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripComboBox1 = new System.Windows.Forms.ToolStripComboBox();
            this.showComSettingsDialogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAdministration = new System.Windows.Forms.ToolStripDropDownButton();
            this.menuFirmwarePackageManaging = new System.Windows.Forms.ToolStripMenuItem();
            this.menuIEC61131ProjectsManaging = new System.Windows.Forms.ToolStripMenuItem();
            this.btnWizard = new System.Windows.Forms.ToolStripButton();
            this.btnOptimization = new System.Windows.Forms.ToolStripButton();
            this.menuHelp = new System.Windows.Forms.ToolStripDropDownButton();
            this.menuC3MgrStarthelp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelpHelper = new System.Windows.Forms.ToolStripMenuItem();
            this.menuC3KnowledgeBase = new System.Windows.Forms.ToolStripMenuItem();
            this.systimer = new System.Windows.Forms.Timer(this.components);
            this.C3MGR2 = new C3Mgr2HostControl.C3Mgr2HostPanel();
            this.c3NetScanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1.SuspendLayout();
            this.C3FileToolStrip.SuspendLayout();
            this.C3MGR2.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblSysTimer,
            this.lblComStatus,
            this.lblC3MgrVersion,
            this.lblStatus,
            this.lblFWPStatus,
            this.lblGuiStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 351);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(539, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lblSysTimer
            // 
            this.lblSysTimer.Name = "lblSysTimer";
            this.lblSysTimer.Size = new System.Drawing.Size(12, 17);
            this.lblSysTimer.Text = "*";
            // 
            // lblComStatus
            // 
            this.lblComStatus.Name = "lblComStatus";
            this.lblComStatus.Size = new System.Drawing.Size(17, 17);
            this.lblComStatus.Text = "--";
            this.lblComStatus.Click += new System.EventHandler(this.lblComStatus_Click);
            // 
            // lblC3MgrVersion
            // 
            this.lblC3MgrVersion.Name = "lblC3MgrVersion";
            this.lblC3MgrVersion.Size = new System.Drawing.Size(0, 17);
            this.lblC3MgrVersion.Visible = false;
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(0, 17);
            // 
            // lblFWPStatus
            // 
            this.lblFWPStatus.Name = "lblFWPStatus";
            this.lblFWPStatus.Size = new System.Drawing.Size(0, 17);
            this.lblFWPStatus.ToolTipText = "HALLO";
            // 
            // lblGuiStatus
            // 
            this.lblGuiStatus.Name = "lblGuiStatus";
            this.lblGuiStatus.Size = new System.Drawing.Size(17, 17);
            this.lblGuiStatus.Text = "--";
            // 
            // C3FileToolStrip
            // 
            this.C3FileToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menFile,
            this.menuOptions,
            this.menuOnline,
            this.menuTools,
            this.menuDEBUG,
            this.menuAdministration,
            this.btnWizard,
            this.btnOptimization,
            this.menuHelp});
            this.C3FileToolStrip.Location = new System.Drawing.Point(0, 0);
            this.C3FileToolStrip.Name = "C3FileToolStrip";
            this.C3FileToolStrip.Size = new System.Drawing.Size(539, 25);
            this.C3FileToolStrip.TabIndex = 3;
            this.C3FileToolStrip.Text = "toolStrip1";
            // 
            // menFile
            // 
            this.menFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFileImport,
            this.menuFileOpenTemplate,
            this.menuFileSeparator1,
            this.menuFileExport,
            this.menuFileSeparator2,
            this.menuFileLinkFwp,
            this.menuFileLinkFwp2,
            this.menuFileSeparator3,
            this.menuFilePrint1,
            this.menuFilePrint2,
            this.menuFileSeparator4});
            this.menFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.menFile.Name = "menFile";
            this.menFile.Size = new System.Drawing.Size(38, 22);
            this.menFile.Text = "File";
            this.menFile.Visible = false;
            // 
            // menuFileImport
            // 
            this.menuFileImport.Name = "menuFileImport";
            this.menuFileImport.Size = new System.Drawing.Size(122, 22);
            this.menuFileImport.Text = "Import..";
            this.menuFileImport.Click += new System.EventHandler(this.menuFileImport_Click);
            // 
            // menuFileOpenTemplate
            // 
            this.menuFileOpenTemplate.Name = "menuFileOpenTemplate";
            this.menuFileOpenTemplate.Size = new System.Drawing.Size(122, 22);
            this.menuFileOpenTemplate.Text = "Import2..";
            this.menuFileOpenTemplate.Click += new System.EventHandler(this.menuFileOpenTemplate_Click);
            // 
            // menuFileSeparator1
            // 
            this.menuFileSeparator1.Name = "menuFileSeparator1";
            this.menuFileSeparator1.Size = new System.Drawing.Size(119, 6);
            // 
            // menuFileExport
            // 
            this.menuFileExport.Name = "menuFileExport";
            this.menuFileExport.Size = new System.Drawing.Size(122, 22);
            this.menuFileExport.Text = "Export..";
            this.menuFileExport.Click += new System.EventHandler(this.menuFileExport_Click);
            // 
            // menuFileSeparator2
            // 
            this.menuFileSeparator2.Name = "menuFileSeparator2";
            this.menuFileSeparator2.Size = new System.Drawing.Size(119, 6);
            // 
            // menuFileLinkFwp
            // 
            this.menuFileLinkFwp.Name = "menuFileLinkFwp";
            this.menuFileLinkFwp.Size = new System.Drawing.Size(122, 22);
            this.menuFileLinkFwp.Text = "fwp";
            this.menuFileLinkFwp.Click += new System.EventHandler(this.menuFileLinkFwp_Click);
            // 
            // menuFileLinkFwp2
            // 
            this.menuFileLinkFwp2.Name = "menuFileLinkFwp2";
            this.menuFileLinkFwp2.Size = new System.Drawing.Size(122, 22);
            this.menuFileLinkFwp2.Text = "fwp2";
            this.menuFileLinkFwp2.Click += new System.EventHandler(this.menuFileLinkFwp2_Click);
            // 
            // menuFileSeparator3
            // 
            this.menuFileSeparator3.Name = "menuFileSeparator3";
            this.menuFileSeparator3.Size = new System.Drawing.Size(119, 6);
            // 
            // menuFilePrint1
            // 
            this.menuFilePrint1.Name = "menuFilePrint1";
            this.menuFilePrint1.Size = new System.Drawing.Size(122, 22);
            this.menuFilePrint1.Text = "print";
            this.menuFilePrint1.Click += new System.EventHandler(this.menuFilePrint1_Click);
            // 
            // menuFilePrint2
            // 
            this.menuFilePrint2.Name = "menuFilePrint2";
            this.menuFilePrint2.Size = new System.Drawing.Size(122, 22);
            this.menuFilePrint2.Text = "print2";
            this.menuFilePrint2.Click += new System.EventHandler(this.menuFilePrint2_Click);
            // 
            // menuFileSeparator4
            // 
            this.menuFileSeparator4.Name = "menuFileSeparator4";
            this.menuFileSeparator4.Size = new System.Drawing.Size(119, 6);
            // 
            // menuOptions
            // 
            this.menuOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.menuOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuComParams,
            this.toolStripSeparator1,
            this.menShowC3MgrVersion});
            this.menuOptions.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.menuOptions.Name = "menuOptions";
            this.menuOptions.Size = new System.Drawing.Size(62, 22);
            this.menuOptions.Text = "Options";
            this.menuOptions.Visible = false;
            // 
            // menuComParams
            // 
            this.menuComParams.Name = "menuComParams";
            this.menuComParams.Size = new System.Drawing.Size(203, 22);
            this.menuComParams.Text = "Communication params";
            this.menuComParams.Click += new System.EventHandler(this.menuComParams_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(200, 6);
            // 
            // menShowC3MgrVersion
            // 
            this.menShowC3MgrVersion.CheckOnClick = true;
            this.menShowC3MgrVersion.Name = "menShowC3MgrVersion";
            this.menShowC3MgrVersion.Size = new System.Drawing.Size(203, 22);
            this.menShowC3MgrVersion.Text = "c3version";
            this.menShowC3MgrVersion.Click += new System.EventHandler(this.menShowC3MgrVersion_Click);
            // 
            // menuOnline
            // 
            this.menuOnline.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.menuOnline.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuOnlineC3M});
            this.menuOnline.Image = ((System.Drawing.Image)(resources.GetObject("menuOnline.Image")));
            this.menuOnline.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.menuOnline.Name = "menuOnline";
            this.menuOnline.Size = new System.Drawing.Size(55, 22);
            this.menuOnline.Text = "Online";
            this.menuOnline.Visible = false;
            // 
            // menuOnlineC3M
            // 
            this.menuOnlineC3M.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuOnlineStartC3MOptimizeScreen});
            this.menuOnlineC3M.Name = "menuOnlineC3M";
            this.menuOnlineC3M.Size = new System.Drawing.Size(99, 22);
            this.menuOnlineC3M.Text = "C3M";
            // 
            // menuOnlineStartC3MOptimizeScreen
            // 
            this.menuOnlineStartC3MOptimizeScreen.Name = "menuOnlineStartC3MOptimizeScreen";
            this.menuOnlineStartC3MOptimizeScreen.Size = new System.Drawing.Size(111, 22);
            this.menuOnlineStartC3MOptimizeScreen.Text = "Optdlg";
            this.menuOnlineStartC3MOptimizeScreen.Click += new System.EventHandler(this.menuOnlineStartC3MOptimizeScreen_Click);
            // 
            // menuTools
            // 
            this.menuTools.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.menuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuToolsC3MotorManager,
            this.menuToolsC3HydraulicsManager,
            this.menuToolsC3ProfileViewer,
            this.menuToolsC3SysInfo,
            this.menuToolsC3Helper,
            this.c3NetScanToolStripMenuItem});
            this.menuTools.Image = ((System.Drawing.Image)(resources.GetObject("menuTools.Image")));
            this.menuTools.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.menuTools.Name = "menuTools";
            this.menuTools.Size = new System.Drawing.Size(48, 22);
            this.menuTools.Text = "Tools";
            // 
            // menuToolsC3MotorManager
            // 
            this.menuToolsC3MotorManager.Name = "menuToolsC3MotorManager";
            this.menuToolsC3MotorManager.Size = new System.Drawing.Size(194, 22);
            this.menuToolsC3MotorManager.Text = "C3 Motormanager";
            this.menuToolsC3MotorManager.Click += new System.EventHandler(this.menuToolsC3MotorManager_Click);
            // 
            // menuToolsC3HydraulicsManager
            // 
            this.menuToolsC3HydraulicsManager.Name = "menuToolsC3HydraulicsManager";
            this.menuToolsC3HydraulicsManager.Size = new System.Drawing.Size(194, 22);
            this.menuToolsC3HydraulicsManager.Text = "C3 Hydraulicsmanager";
            this.menuToolsC3HydraulicsManager.Click += new System.EventHandler(this.menuToolsC3HydraulicsManager_Click);
            // 
            // menuToolsC3ProfileViewer
            // 
            this.menuToolsC3ProfileViewer.Name = "menuToolsC3ProfileViewer";
            this.menuToolsC3ProfileViewer.Size = new System.Drawing.Size(194, 22);
            this.menuToolsC3ProfileViewer.Text = "C3 ProfileViewer";
            this.menuToolsC3ProfileViewer.Click += new System.EventHandler(this.menuToolsC3ProfileViewer_Click);
            // 
            // menuToolsC3SysInfo
            // 
            this.menuToolsC3SysInfo.Name = "menuToolsC3SysInfo";
            this.menuToolsC3SysInfo.Size = new System.Drawing.Size(194, 22);
            this.menuToolsC3SysInfo.Text = "C3 SysInfo";
            this.menuToolsC3SysInfo.Click += new System.EventHandler(this.menuToolsC3SysInfo_Click);
            // 
            // menuToolsC3Helper
            // 
            this.menuToolsC3Helper.Name = "menuToolsC3Helper";
            this.menuToolsC3Helper.Size = new System.Drawing.Size(194, 22);
            this.menuToolsC3Helper.Text = "C3 Helper";
            this.menuToolsC3Helper.Click += new System.EventHandler(this.menuToolsC3Helper_Click);
            // 
            // menuDEBUG
            // 
            this.menuDEBUG.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.menuDEBUG.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2,
            this.menuDebugFile,
            this.downloadKonfigurationToolStripMenuItem,
            this.uLGeräteidentifikationToolStripMenuItem,
            this.startCenterToolStripMenuItem,
            this.openComPortToolStripMenuItem,
            this.toolStripComboBox1,
            this.showComSettingsDialogToolStripMenuItem});
            this.menuDEBUG.Image = ((System.Drawing.Image)(resources.GetObject("menuDEBUG.Image")));
            this.menuDEBUG.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.menuDEBUG.Name = "menuDEBUG";
            this.menuDEBUG.Size = new System.Drawing.Size(55, 22);
            this.menuDEBUG.Text = "Debug";
            this.menuDEBUG.Visible = false;
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(211, 6);
            // 
            // menuDebugFile
            // 
            this.menuDebugFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuDebugFileSave});
            this.menuDebugFile.Name = "menuDebugFile";
            this.menuDebugFile.Size = new System.Drawing.Size(214, 22);
            this.menuDebugFile.Text = "File";
            // 
            // menuDebugFileSave
            // 
            this.menuDebugFileSave.Name = "menuDebugFileSave";
            this.menuDebugFileSave.Size = new System.Drawing.Size(98, 22);
            this.menuDebugFileSave.Text = "Save";
            this.menuDebugFileSave.Click += new System.EventHandler(this.menuDebugFileSave_Click);
            // 
            // downloadKonfigurationToolStripMenuItem
            // 
            this.downloadKonfigurationToolStripMenuItem.Name = "downloadKonfigurationToolStripMenuItem";
            this.downloadKonfigurationToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.downloadKonfigurationToolStripMenuItem.Text = "DL Konfiguration";
            this.downloadKonfigurationToolStripMenuItem.Click += new System.EventHandler(this.downloadKonfigurationToolStripMenuItem_Click);
            // 
            // uLGeräteidentifikationToolStripMenuItem
            // 
            this.uLGeräteidentifikationToolStripMenuItem.Name = "uLGeräteidentifikationToolStripMenuItem";
            this.uLGeräteidentifikationToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.uLGeräteidentifikationToolStripMenuItem.Text = "UL Geräteidentifikation";
            this.uLGeräteidentifikationToolStripMenuItem.Click += new System.EventHandler(this.uLGeräteidentifikationToolStripMenuItem_Click);
            // 
            // startCenterToolStripMenuItem
            // 
            this.startCenterToolStripMenuItem.Name = "startCenterToolStripMenuItem";
            this.startCenterToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.startCenterToolStripMenuItem.Text = "StartCenter";
            this.startCenterToolStripMenuItem.Click += new System.EventHandler(this.startCenterToolStripMenuItem_Click);
            // 
            // openComPortToolStripMenuItem
            // 
            this.openComPortToolStripMenuItem.Name = "openComPortToolStripMenuItem";
            this.openComPortToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.openComPortToolStripMenuItem.Text = "Open ComPort";
            this.openComPortToolStripMenuItem.Click += new System.EventHandler(this.openComPortToolStripMenuItem_Click);
            // 
            // toolStripComboBox1
            // 
            this.toolStripComboBox1.Name = "toolStripComboBox1";
            this.toolStripComboBox1.Size = new System.Drawing.Size(121, 23);
            this.toolStripComboBox1.Text = "Close ComPort";
            this.toolStripComboBox1.Click += new System.EventHandler(this.toolStripComboBox1_Click);
            // 
            // showComSettingsDialogToolStripMenuItem
            // 
            this.showComSettingsDialogToolStripMenuItem.Name = "showComSettingsDialogToolStripMenuItem";
            this.showComSettingsDialogToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.showComSettingsDialogToolStripMenuItem.Text = "Show Com Settings Dialog";
            this.showComSettingsDialogToolStripMenuItem.Click += new System.EventHandler(this.showComSettingsDialogToolStripMenuItem_Click);
            // 
            // menuAdministration
            // 
            this.menuAdministration.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.menuAdministration.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFirmwarePackageManaging,
            this.menuIEC61131ProjectsManaging});
            this.menuAdministration.Image = ((System.Drawing.Image)(resources.GetObject("menuAdministration.Image")));
            this.menuAdministration.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.menuAdministration.Name = "menuAdministration";
            this.menuAdministration.Size = new System.Drawing.Size(99, 22);
            this.menuAdministration.Text = "Administration";
            // 
            // menuFirmwarePackageManaging
            // 
            this.menuFirmwarePackageManaging.Name = "menuFirmwarePackageManaging";
            this.menuFirmwarePackageManaging.Size = new System.Drawing.Size(177, 22);
            this.menuFirmwarePackageManaging.Text = "Firmware-Packages";
            this.menuFirmwarePackageManaging.Click += new System.EventHandler(this.menuFirmwarePackageManaging_Click);
            // 
            // menuIEC61131ProjectsManaging
            // 
            this.menuIEC61131ProjectsManaging.Name = "menuIEC61131ProjectsManaging";
            this.menuIEC61131ProjectsManaging.Size = new System.Drawing.Size(177, 22);
            this.menuIEC61131ProjectsManaging.Text = "IEC61131-Projects";
            this.menuIEC61131ProjectsManaging.Click += new System.EventHandler(this.menuIEC61131ProjectsManaging_Click);
            // 
            // btnWizard
            // 
            this.btnWizard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnWizard.Image = global::Seldelio.Valmemex.TelnoVan.Properties.Resources.wizard;
            this.btnWizard.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnWizard.Name = "btnWizard";
            this.btnWizard.Size = new System.Drawing.Size(23, 22);
            this.btnWizard.Text = "toolStripButton1";
            this.btnWizard.Click += new System.EventHandler(this.btnWizard_Click);
            // 
            // btnOptimization
            // 
            this.btnOptimization.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnOptimization.Image = global::Seldelio.Valmemex.TelnoVan.Properties.Resources.Scope;
            this.btnOptimization.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnOptimization.Name = "btnOptimization";
            this.btnOptimization.Size = new System.Drawing.Size(23, 22);
            this.btnOptimization.ToolTipText = "Start Optimization";
            this.btnOptimization.Click += new System.EventHandler(this.btnOptimization_Click);
            // 
            // menuHelp
            // 
            this.menuHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuC3MgrStarthelp,
            this.menuHelpHelper,
            this.menuC3KnowledgeBase});
            this.menuHelp.Image = ((System.Drawing.Image)(resources.GetObject("menuHelp.Image")));
            this.menuHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.menuHelp.Name = "menuHelp";
            this.menuHelp.Size = new System.Drawing.Size(45, 22);
            this.menuHelp.Text = "&Help";
            // 
            // menuC3MgrStarthelp
            // 
            this.menuC3MgrStarthelp.Name = "menuC3MgrStarthelp";
            this.menuC3MgrStarthelp.Size = new System.Drawing.Size(107, 22);
            this.menuC3MgrStarthelp.Text = "help";
            this.menuC3MgrStarthelp.Click += new System.EventHandler(this.menuC3MgrStarthelp_Click);
            // 
            // menuHelpHelper
            // 
            this.menuHelpHelper.Name = "menuHelpHelper";
            this.menuHelpHelper.Size = new System.Drawing.Size(107, 22);
            this.menuHelpHelper.Text = "helper";
            this.menuHelpHelper.Click += new System.EventHandler(this.menuHelpHelper_Click);
            // 
            // menuC3KnowledgeBase
            // 
            this.menuC3KnowledgeBase.Name = "menuC3KnowledgeBase";
            this.menuC3KnowledgeBase.Size = new System.Drawing.Size(107, 22);
            this.menuC3KnowledgeBase.Text = "c3kb";
            this.menuC3KnowledgeBase.Click += new System.EventHandler(this.menuC3KnowledgeBase_Click);
            // 
            // systimer
            // 
            this.systimer.Tick += new System.EventHandler(this.StatusTimerEvent);
            // 
            // C3MGR2
            // 
            this.C3MGR2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.C3MGR2.CommMode = 1;
            this.C3MGR2.ComPortNo = 1;
            this.C3MGR2.ComRs485Adress = 0;
            this.C3MGR2.ComUsegateway = 0;
            this.C3MGR2.ComUseModem = 0;
            this.C3MGR2.DeviceID = 0;
            this.C3MGR2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.C3MGR2.ExecutePath = "";
            this.C3MGR2.Location = new System.Drawing.Point(0, 25);
            this.C3MGR2.Name = "C3MGR2";
            this.C3MGR2.ProgramVersion = "";
            this.C3MGR2.ProjectPath = "";
            this.C3MGR2.Size = new System.Drawing.Size(539, 326);
            this.C3MGR2.SplitterDistance = 178;
            this.C3MGR2.TabIndex = 6;
            this.C3MGR2.TcpIpAdr = null;
            this.C3MGR2.TcpPort = 44822;
            // 
            // c3NetScanToolStripMenuItem
            // 
            this.c3NetScanToolStripMenuItem.Name = "c3NetScanToolStripMenuItem";
            this.c3NetScanToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.c3NetScanToolStripMenuItem.Text = "C3 NetScan";
            this.c3NetScanToolStripMenuItem.Click += new System.EventHandler(this.c3NetScanToolStripMenuItem_Click);
            // 
            // TelnoVanDocumentForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(539, 373);
            this.Controls.Add(this.C3MGR2);
            this.Controls.Add(this.C3FileToolStrip);
            this.Controls.Add(this.statusStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TelnoVanDocumentForm";
            this.TabText = "Compax3 Device Plugin";
            this.Text = "Compax3 Device Plugin";
            this.Load += new System.EventHandler(this.TelnoVanDocumentForm_Load);
            this.Shown += new System.EventHandler(this.TelnoVanDocumentForm_Shown);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.C3FileToolStrip.ResumeLayout(false);
            this.C3FileToolStrip.PerformLayout();
            this.C3MGR2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStrip C3FileToolStrip;
        private System.Windows.Forms.ToolStripDropDownButton menFile;
        private System.Windows.Forms.ToolStripStatusLabel lblC3MgrVersion;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
        private System.Windows.Forms.ToolStripMenuItem menuFileImport;
        private System.Windows.Forms.ToolStripMenuItem menuFileExport;
        private System.Windows.Forms.ToolStripDropDownButton menuOptions;
        private System.Windows.Forms.ToolStripMenuItem menuComParams;
        private System.Windows.Forms.ToolStripDropDownButton menuTools;
        private System.Windows.Forms.ToolStripMenuItem menuToolsC3MotorManager;
        private System.Windows.Forms.ToolStripMenuItem menuToolsC3HydraulicsManager;
        private System.Windows.Forms.ToolStripMenuItem menuToolsC3ProfileViewer;
        private System.Windows.Forms.ToolStripMenuItem menuToolsC3SysInfo;
        private System.Windows.Forms.ToolStripMenuItem menuToolsC3Helper;
        private System.Windows.Forms.ToolStripDropDownButton menuDEBUG;
        private System.Windows.Forms.ToolStripDropDownButton menuHelp;
        private System.Windows.Forms.ToolStripDropDownButton menuAdministration;
        private C3Mgr2HostControl.C3Mgr2HostPanel C3MGR2;
        private System.Windows.Forms.ToolStripStatusLabel lblComStatus;
        private System.Windows.Forms.ToolStripMenuItem menuC3MgrStarthelp;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem menShowC3MgrVersion;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem downloadKonfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem uLGeräteidentifikationToolStripMenuItem;
        private System.Windows.Forms.Timer systimer;
        private System.Windows.Forms.ToolStripMenuItem menuFileOpenTemplate;
        private System.Windows.Forms.ToolStripSeparator menuFileSeparator1;
        private System.Windows.Forms.ToolStripDropDownButton menuOnline;
        private System.Windows.Forms.ToolStripMenuItem menuOnlineC3M;
        private System.Windows.Forms.ToolStripMenuItem menuOnlineStartC3MOptimizeScreen;
        private System.Windows.Forms.ToolStripMenuItem startCenterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuDebugFile;
        private System.Windows.Forms.ToolStripMenuItem menuDebugFileSave;
        private System.Windows.Forms.ToolStripSeparator menuFileSeparator2;
        private System.Windows.Forms.ToolStripMenuItem openComPortToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuFileLinkFwp;
        private System.Windows.Forms.ToolStripMenuItem menuFileLinkFwp2;
        private System.Windows.Forms.ToolStripSeparator menuFileSeparator3;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBox1;
        private System.Windows.Forms.ToolStripMenuItem showComSettingsDialogToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuHelpHelper;
        private System.Windows.Forms.ToolStripMenuItem menuFilePrint1;
        private System.Windows.Forms.ToolStripMenuItem menuFilePrint2;
        private System.Windows.Forms.ToolStripSeparator menuFileSeparator4;
        private System.Windows.Forms.ToolStripStatusLabel lblFWPStatus;
        private System.Windows.Forms.ToolStripStatusLabel lblGuiStatus;
        private System.Windows.Forms.ToolStripMenuItem menuC3KnowledgeBase;
        private System.Windows.Forms.ToolStripMenuItem menuFirmwarePackageManaging;
        private System.Windows.Forms.ToolStripMenuItem menuIEC61131ProjectsManaging;
        private System.Windows.Forms.ToolStripButton btnOptimization;
        private System.Windows.Forms.ToolStripButton btnWizard;
        private System.Windows.Forms.ToolStripStatusLabel lblSysTimer;
        private System.Windows.Forms.ToolStripMenuItem c3NetScanToolStripMenuItem;


    }
}
