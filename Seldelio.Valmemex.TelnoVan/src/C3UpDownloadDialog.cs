/*
 * Runs configuration downloads, configuration uploads, device scans and firmware-package downloads
 * over a list of devices, showing one row per device, an options tree and a log. Control moves
 * through a one-shot timer: SetStateMachine stores the next StateMachine value and arms timer1,
 * and each tick disarms it and lets STATE_MACHINE offer the state to the ACTION_ handlers in a
 * fixed order until one claims it. Long operations are only started here. Their results come back
 * through ACTION_NotifyMessageReceived, whose NOTIFY_ handlers colour the device row, write the
 * log and arm the next state. The handlers share ActiveDeviceSelector, ActiveDevice, ActiveC3Form,
 * UlDlError and RequestCancel, which describe the row being worked on. DeviceList, C3HelperClass
 * and UpDownload_Mode must be set before the form loads, because Load builds the whole dialog from
 * them.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Collections.Generic;
using Seldelio.Valmemex.Framework;

namespace Seldelio.Valmemex.TelnoVan
{
	public partial class C3UpDownloadDialog : Form
	{
		#region ENUM
		/// <summary>
		/// Selects what a run does. MODE_IsDownload, MODE_IsUpload and MODE_Is_FWPDownload split
		/// these values into three families, and GroupUploadModeNew differs from the other uploads
		/// by starting with a device scan instead of the given list.
		/// </summary>
		public enum UpDownloadMode
		{
			ProjectDownloadMode = 0,
			GroupDownloadMode = 1,
			DeviceDownloadMode,
			GroupUploadModeNew,
			GroupUploadMode,
			DeviceUploadMode,
			DeviceUploadModeNew,
			ProjectUploadMode,
			DeviceFirmwareDownloadMode,
			GroupFirmwareDownloadMode,
			ProjectFirmwareDownloadMode
		}

		/// <summary>
		/// Current step of the dialog. States without a handler in STATE_MACHINE, such as
		/// DialogInitialized, GroupDeviceIdentificationNecessary or WaitLoadingC3MgrInstance, are
		/// resting points; if the timer fires while one of them is set, STATE_MACHINE only logs its
		/// undefined-state error.
		/// </summary>
		public enum StateMachine : int
		{
			DialogInitializing = 0,
			DialogInitialized,
			WaitLoadingC3MgrInstance,

			//Downloadstates
			DownloadStarted,
			DownloadProceeding,
			DownloadCancelled,
			DownloadError,
			DownloadFinished,

			//Uploadstates
			UploadStarted,
			UploadProceeding,
			UploadFinished,
			UploadCancelled,
			UploadError,

			GroupDeviceIdentificationNecessary,
			GroupDeviceIdentificationStarted,
			GroupDeviceIdentificationFinished,

			GroupDeviceUploadStarted,
			GroupDeviceUploadProceeding,
			GroupDeviceUploadFinished,

			FwpDl_Started,
			FwpDl_CfgUlStarted,
			FwpDl_CfgUlFinished,
			FwpDl_FwpDlStarted,
			FwpDl_FwpDlFinished,
			FwpDl_CfgDlStarted,
			FwpDl_CfgDlFinished,
			FwpDl_Finished
		}
		#endregion ENUM

		#region MEMBER
		#region ACCESSORS
		public UpDownloadMode UpDownload_Mode {
			get { return updownloadMode; }
			set { updownloadMode = value; }
		}

		/// <summary>
		/// Devices to work on; every element is cast to Device. InitializeMain reads element 0, so
		/// the list must hold at least one device before the form loads.
		/// </summary>
		public System.Collections.IList DeviceList {
			get { return deviceList; }
			set { deviceList = value; }
		}

		public Result PAT_DlgResult {
			get { return patresult; }
			set {patresult = value;}
		}

		/// <summary>
		/// Write-only. InitializeMain and nearly every later step call through this helper, so it
		/// must be set before Load.
		/// </summary>
		public C3MgrHelper C3HelperClass {
			set {c3Helper = value;}
		}

		/// <summary>
		/// True from ACTION_ProgressbarInit until ACTION__Finished, meaning while a run is in
		/// progress.
		/// </summary>
		public bool UpDnloadActive
		{
			get {return this.updnloadActive;}
			set {this.updnloadActive = value;}
		}
		#endregion ACCESSORS

		#region STATEMACHINE_VARS
		/// <summary>
		/// Row index of the list selection, or -1 after the selection is cleared. The context-menu
		/// actions write into this row, and so does the library replace in
		/// ACTION_FwpDl_FwpDlStarted.
		/// </summary>
		int SelectedIndex = 0;
		/// <summary>
		/// Tag of the selected row. It is null when nothing is selected or when the row carries no
		/// Device, as scanned rows do.
		/// </summary>
		private Device SelectedDevice = null;
		/// <summary>
		/// Device of the row currently being processed. Every log line that names a device reads
		/// it, so it must be set before those lines run.
		/// </summary>
		private Device ActiveDevice = null;
		/// <summary>
		/// Document form of ActiveDevice. The upload, download and firmware commands are sent
		/// through its C3MgrInstance.
		/// </summary>
		private TelnoVanDocumentForm ActiveC3Form = null;

		/// <summary>
		/// Written by StartTimer, by initialization and directly by the identification steps. The
		/// ACTION_ handlers compare against it to decide which one runs.
		/// </summary>
		private StateMachine stateMachine;
		private UpDownloadMode updownloadMode;
		private IList deviceList;
		private Result patresult;
		private C3MgrHelper c3Helper;

		/// <summary>
		/// Row index of the device in progress. Each GetNextDevice walk resumes at this value plus
		/// one, and the NOTIFY_ handlers colour this row.
		/// </summary>
		int ActiveDeviceSelector;
		/// <summary>
		/// Bit mask for the configuration download: 1 is configuration, 2 is IEC61131, 4 is cam
		/// table, and 7 is all three.
		/// </summary>
		int DownloadMode;
		/// <summary>
		/// Error flag for the current device. It is cleared when a row is taken up and set by a
		/// communication error notice, an upload error notice or a failed port check;
		/// Break_On_ULDLError reads it.
		/// </summary>
		bool UlDlError;

		/// <summary>
		/// Number of devices found by the last scan. A count of 0 sends the dialog back to
		/// GroupDeviceIdentificationNecessary.
		/// </summary>
		int C3FoundDevices;
		string GroupName;
		bool updnloadActive;
		/// <summary>
		/// Set by the cancel button during a run. It is only checked at the points between devices
		/// or between firmware steps, and ACTION__Finished clears it.
		/// </summary>
		bool RequestCancel;
		#endregion STATEMACHINE_VARS

		#region DOWNLOAD_OPTIONS
		/// <summary>
		/// Option ids. A tree label is looked up as 11000 plus the id, so optionsBreakOnError 203
		/// shows text 11203, and the id is kept in the node's Tag.
		/// </summary>
		const int 
			optionsCompleteDownload = 100,
			optionsDownloadConfiguration = 101,
			optionsDownloadIEC61131 = 102,
			optionsDownloadCAMtable = 103,
            optionsUploadCompleteConfigurationBefore = 104,
            optionsDownloadCompleteConfigurationAfter = 105,

			optionsSilentDownload = 201,
			optionsAskCommSettings = 202,
			optionsBreakOnError = 203;


		/// <summary>
		/// Nodes of the options tree. A node not built for the current mode keeps its last value
		/// (null at start), so code that reads .Checked must only run in modes that create that
		/// node.
		/// </summary>
		TreeNode
			nodeCompleteDownload = null,
			nodeConfigurationDownload = null,
			nodeIEC61131Download = null ,
			nodeCamDownload = null,
            nodeSilentDownload = null,
			nodeAskComSettings = null,
			nodeBreakOnError = null,

            nodeUploadCompleteConfigurationBefore = null,
            nodeDownloadCompleteConfigurationAfter = null;
        #endregion DOWNLOAD_OPTIONS

		#region DEVICE_GROUP
		/// <summary>
		/// Communication settings for a scanned group. ACTION_GroupDeviceIdentificationStarted
		/// replaces them with the values the user edits, and they then serve as the template for
		/// each scanned device's parameters.
		/// </summary>
		C3MGR_Settings MasterC3Mgr2_Settings;
		/// <summary>
		/// Distinct group ids in sorted order, built only when the list holds more than one device.
		/// </summary>
		List<int> GroupIDs;
		/// <summary>
		/// One key per device, computed as group id times 10000 plus device id. The keys are sorted
		/// so that a project list comes out ordered by group and then by device id, and
		/// GetDeviceWith turns a key back into its device.
		/// </summary>
		List<int> GroupDeviceIDs;
		/// <summary>
		/// Holds 0 for a single device, otherwise the number of distinct groups; several devices in
		/// one group give 1. The three MODE_Is properties below classify the run by this value.
		/// </summary>
		int CountGroups;

		/// <summary>
		/// Scope is decided by the group count, not by UpDownload_Mode: one device is device scope,
		/// several devices in one group are group scope, and several groups are project scope.
		/// InitializeMain picks the window title from these.
		/// </summary>
		bool MODE_IsDeviceDownload {
			get {return this.CountGroups == 0;}
		}
		bool MODE_IsGroupDownload {
			get {return this.CountGroups == 1;}
		}
		bool MODE_IsProjectDownload {
			get {return this.CountGroups > 1;}
		}

		/// <summary>
		/// Checks the requested operation, independent of how many groups the list spans.
		/// </summary>
		bool MODE_IsDownload() {
			if (UpDownloadMode.DeviceDownloadMode == this.updownloadMode) return true;
			else if (UpDownloadMode.GroupDownloadMode == this.updownloadMode) return true;
			else if (this.updownloadMode == UpDownloadMode.ProjectDownloadMode) return true;
			else return false;
		}
		bool MODE_IsUpload() {
			if (UpDownloadMode.DeviceUploadMode == this.updownloadMode) return true;
			else if (UpDownloadMode.DeviceUploadModeNew == this.updownloadMode) return true;
			else if (UpDownloadMode.GroupUploadMode == this.updownloadMode) return true;
			else if (UpDownloadMode.GroupUploadModeNew == this.updownloadMode) return true;
			else if (UpDownloadMode.ProjectUploadMode == this.updownloadMode) return true;
			else return false;
		}

		bool MODE_Is_FWPDownload() {
			if (UpDownloadMode.DeviceFirmwareDownloadMode == this.updownloadMode) return true;
			else if (UpDownloadMode.GroupFirmwareDownloadMode == this.updownloadMode) return true;
			else if (UpDownloadMode.ProjectFirmwareDownloadMode == this.updownloadMode) return true;
			else return false;
		}

		#endregion DEVICE_GROUP
		/// <summary>
		/// Id and text of the most recent GUI-string and error-string lookups, stored by
		/// DB_GetGUIstr and DB_GetERRstr.
		/// </summary>
		string last_GUIstr;
		int last_GUIid;
		string last_ERRORstr;
		int last_ERRORid;
		#endregion MEMBER

		#region CONSTRUCTOR

		/// <summary>
		/// Only builds the controls and a default settings object; everything that depends on the
		/// device list waits for Load.
		/// </summary>
		public C3UpDownloadDialog()
		{
			InitializeComponent();
			this.MasterC3Mgr2_Settings = new C3MGR_Settings();
		}
		#endregion CONSTRUCTOR

		#region LOAD_CLOSE_EVENT

		/// <summary>
		/// Load runs after the caller has set DeviceList, C3HelperClass and UpDownload_Mode, all of
		/// which InitializeMain needs.
		/// </summary>
		private void C3UpDownloadDialog_Load(object sender, EventArgs e)
		{
			this.InitializeMain();
		}

		#endregion LOAD_EVENTS

		#region INIT
		/// <summary>
		/// Fills the menu texts from the GUI string table. The four firmware entries stay hidden,
		/// as the designer leaves them, unless the run is a firmware-package download.
		/// </summary>
		private void InitializeContextMenu()
		{
			contextMenuChangeComParams.Text = DB_GetGUIstr(10000);	//Kommunikationsparameter ändern
			contextMenuHint.Text= DB_GetGUIstr(2000);				//Klicken Sie zum Ändern der Kommunikationsparamter...

			if (MODE_Is_FWPDownload())
			{//FWP
				contextMenuSelectFwp1.Text = DB_GetGUIstr(114);		//Select Firmware package to be imported
				contextMenuSelectFwp1.Visible = true;
				contextMenuSelectFwp2.Text = DB_GetGUIstr(115);		//Replace firmware from library
				contextMenuSelectFwp2.Visible = true;
				cmFWP3.Text = DB_GetGUIstr(122);		//Select Firmware package to be imported for group
				cmFWP3.Visible = true;
				cmFWP4.Text = DB_GetGUIstr(123);				//Replace firmware from library for group
				cmFWP4.Visible = true;
			}
			contextMenuSelectAll.Text = DB_GetGUIstr(118);
			contextMenuDeSelectAll.Text = DB_GetGUIstr(119);
			cmenGroupComMode.Text = DB_GetGUIstr(121);			//Ändere Kommunikationsparameter aller Geräte
		}

		/// <summary>
		/// Prepares communication for ActiveDevice before a transfer. When there is no ask option
		/// or it is checked, the document form's parameter dialog opens, titled with the given text
		/// and the device name; otherwise the stored parameters are applied without asking. The
		/// chosen parameters are then shown in column 2 of the active row, the port is awaited, and
		/// the result is logged.
		/// </summary>
		private void GUI_AskComSettings(int guistrid)
		{
			if ((this.nodeAskComSettings == null) || (this.nodeAskComSettings.Checked)) {
				//eigene Dlg-Klasse aufrufen, damit es vor der Projektdownloadklasse 
				//kommt und man von der Kommunikation auf die Parameter schließen kann
				this.ActiveC3Form.DLG__EditKomParams(DB_GetGUIstr(guistrid) + " " + ActiveDevice.Name, 0);
			} else {
				this.ActiveC3Form.COMM_SetKomParams();
			}
			this.DeviceListView.Items[ActiveDeviceSelector].SubItems[2].Text = this.ActiveC3Form.COMM_GetKomStr();
			// Shows a wait text while the helper waits for the port (argument 5), then clears the
			// status line.
			ACTION_WaitForFreeComPort();
			LOG_AddText(DB_GetGUIstr(guistrid) + " " + ActiveDevice.Name + "  <" + this.ActiveC3Form.COMM_GetKomStr() + ">");
		}


		/// <summary>
		/// Builds the dialog for the mode: title, device rows, options tree and context menu, then
		/// the initial state. DEVICE_BuildList runs before OPTIONS_BuildTree because the
		/// break-on-error option is offered only when the list already has two rows.
		/// </summary>
		void InitializeMain()
		{
			stateMachine = StateMachine.DialogInitializing;
			this.updnloadActive = false;
			this.patresult = Result.Success;
			this.patresult = Result.Canceled;
			this.logview.Columns.Add("");
			// Single column, as wide as the log tab.
			this.logview.Columns[0].Width = tabDownloadLog.Width - 2;
			
			// Must come before the scope checks below, which read CountGroups.
			this.CountGroups = GROUPS_CalcCount();
			// Throws if DeviceList is empty. The first device supplies the group name and group id
			// for the title.
			Device ad = (Device)deviceList[0];
			GroupName = ad.GroupName.ToString();
			string titlestr;
			string groupstr = GroupName;

			// A download title follows the scope: a single device adds its name, and a project
			// shows the device count instead of the group.
			if (MODE_IsDownload()) {
				if (MODE_IsDeviceDownload) {
					groupstr = groupstr + " " + ad.Name;
					this.Text = String.Format("{0}: {1} <{2}>", DB_GetGUIstr(10400), groupstr, ad.GroupId); 
				}
				if (MODE_IsGroupDownload) {
					this.Text = String.Format("{0}: {1} <{2}>", DB_GetGUIstr(10400), groupstr, ad.GroupId); 

				}
				if (MODE_IsProjectDownload) {
					this.Text = String.Format("{0} - {1} {2}", DB_GetGUIstr(10402), this.DeviceList.Count, "Compax3");
				}
				titlestr = DB_GetGUIstr(10410) + " " + groupstr;	//"Prüfe Zuordnung der Geräte ";
				STATUS_SetYellowText(titlestr, true, false);
				DEVICE_BuildList();
				OPTIONS_BuildTree();
				InitializeContextMenu();

				ACTION__StartBtnSetText(11020);		//Start Download
				ACTION__CancelBtnSetText(11029);
			}

			if (MODE_IsUpload()) {
				if (this.UpDownload_Mode == UpDownloadMode.DeviceUploadMode) {
					groupstr = groupstr + " " + ad.Name;
					this.Text = DB_GetGUIstr(10420) + ": " + groupstr;	//Upload
				}
				if (this.UpDownload_Mode == UpDownloadMode.DeviceUploadModeNew) {
					this.Text = DB_GetGUIstr(10420) + ": " + groupstr;	//Upload
				}
				titlestr = DB_GetGUIstr(10410) + " " + groupstr;	//"Prüfe Zuordnung der Geräte ";
				STATUS_SetYellowText(titlestr, true, false);
				// GroupUploadModeNew leaves the device rows untouched, because its rows come from
				// the scan that the Start button begins.
				if (this.UpDownload_Mode != UpDownloadMode.GroupUploadModeNew) {
					DEVICE_BuildList();
					OPTIONS_BuildTree();
					InitializeContextMenu();
				} else {
					OPTIONS_BuildTree();
					InitializeContextMenu();
				}
				ACTION__StartBtnSetText(11021);		//Start Upload
				ACTION__CancelBtnSetText(11029);
			}

			// A firmware download reuses the download scope rules for its title.
			if (MODE_Is_FWPDownload()) {
				if (MODE_IsGroupDownload) {
					this.Text = String.Format("{0}: {1} <{2}>", DB_GetGUIstr(11400), groupstr, ad.GroupId); 
				} else {
					if (MODE_IsDeviceDownload) {
						groupstr = groupstr + " " + ad.Name;
						this.Text = String.Format("{0}: {1} <{2}>", DB_GetGUIstr(11400), groupstr, ad.GroupId); 
					} else {
						this.Text = String.Format("{0} - {1} {2}", DB_GetGUIstr(11400), this.DeviceList.Count, "Compax3");
					}
				}
				STATUS_SetYellowText(10410, true, false);
				DEVICE_BuildList();
				OPTIONS_BuildTree();
				InitializeContextMenu();

				ACTION__StartBtnSetText(11401);
				ACTION__CancelBtnSetText(11029);
			}

			tabDownloadDetails.Text = DB_GetGUIstr(11010);
			tabDownloadLog.Text = DB_GetGUIstr(11011);


			RequestCancel = false;
			STATUS_EmptyText();
			LOG_AddTextAndEmptyLine(10411);

			// GroupUploadModeNew overrides the title and Start text and waits in
			// GroupDeviceIdentificationNecessary, so the first Start press begins a scan. Every
			// other mode waits in DialogInitialized.
			if (this.UpDownload_Mode == UpDownloadMode.GroupUploadModeNew) {
				this.Text = DB_GetGUIstr(10421) + ": " + groupstr;	//Upload
				ACTION__StartBtnSetText(11022);		//Suchen	
				this.stateMachine = StateMachine.GroupDeviceIdentificationNecessary;
			} else
				stateMachine = StateMachine.DialogInitialized;
		}

		/// <summary>
		/// Returns the group count and, for more than one device, fills GroupIDs and
		/// GroupDeviceIDs. Example: devices (group 2, id 5), (group 1, id 7) and (group 2, id 3)
		/// give GroupIDs [1, 2], keys [10007, 20003, 20005] and a result of 2, which is a project
		/// run.
		/// </summary>
		int GROUPS_CalcCount() {
			// With a single device both lists stay unset; DEVICE_BuildList reads them only when
			// the count exceeds 1.
			if (deviceList.Count == 1) {
				return 0;
			} else {
				GroupIDs = new List<int>();
				GroupDeviceIDs = new List<int>();
				foreach (Device device in deviceList) {
					if (GroupIdisNew(device.GroupId, GroupIDs)) {
						GroupIDs.Add(device.GroupId);
					}
					// A key stays unique and decodes back correctly only while device ids stay
					// between 0 and 9999.
					GroupDeviceIDs.Add((device.GroupId * 10000) + device.Id);
				}
				GroupIDs.Sort();
				GroupDeviceIDs.Sort();
				return GroupIDs.Count;
			}
		}

		/// <summary>
		/// Linear search; returns true when newid is not yet in the list.
		/// </summary>
		private bool GroupIdisNew(int newid, List<int> thelist) {
			foreach (int id in thelist)	{
				if (id == newid) return false;
			}
			return true;
		}

		void ACTION__CancelBtnSetText(int guiidstr) {
			btnBREAK.Text = DB_GetGUIstr(guiidstr);
		}
		void ACTION__StartBtnSetText(int guiidstr) {
			btnSTART.Text = DB_GetGUIstr(guiidstr);
		}

		#endregion INIT

		#region STATE_MACHINE
		/// <summary>
		/// Arms the next state. It returns false and keeps the current state when the timer is
		/// already armed.
		/// </summary>
		public bool SetStateMachine(int interval, StateMachine newstatus)
		{
			return StartTimer(interval, newstatus);
		}

		public bool SetStateMachine(StateMachine newstatus)
		{
			return StartTimer(1, newstatus);
		}

		/// <summary>
		/// The requested state is stored and runs on the next timer tick, not inside the caller, so
		/// the calling handler finishes its own work first.
		/// </summary>
		public bool StartTimer(int interval, StateMachine newstatus)
		{
			// Refuses while a tick is pending, so a second request made before the tick is dropped
			// silently instead of replacing the first.
			if (timer1.Enabled) return false;
			
			this.stateMachine = newstatus;
			timer1.Interval = interval;
			// The value of the assignment, which is true here.
			return timer1.Enabled = true;
		}
		#endregion

		#region OPTIONS_TREE
		/// <summary>
		/// True only when the break option exists, is checked, and the current device has UlDlError
		/// set. Callers then end the run instead of moving on to the next device.
		/// </summary>
		bool Break_On_ULDLError {
			get {
				if (this.nodeBreakOnError == null) return false;
				else if (this.nodeBreakOnError.Checked) {
					return UlDlError;
				} else return false;
			}
		}

		/// <summary>
		/// With fewer than two rows the option is not created, and Break_On_ULDLError then reads
		/// false.
		/// </summary>
		void OPTIONS_AddRootItem_BreakOnError(bool optionchecked) {
			if (this.DeviceListView.Items.Count < 2) {
				this.nodeBreakOnError = null;
			} else 
				this.nodeBreakOnError = OPTIONS_AddRootItem(optionsBreakOnError, optionchecked);
		}

		/// <summary>
		/// Adds a top-level option labelled with string 11000 plus optionid and tags the node with
		/// the id.
		/// </summary>
		TreeNode OPTIONS_AddRootItem(int optionid, bool optionchecked) {
			TreeNode node;
			node = treeOptions.Nodes.Add(DB_GetGUIstr(11000 + optionid));
			node.Checked = optionchecked;
			node.Tag = optionid;
			return node;
		}

		/// <summary>
		/// Child options always start checked.
		/// </summary>
		TreeNode OPTIONS_AddItem(TreeNode node, int optionid) {
			TreeNode childnode;
			childnode = node.Nodes.Add(DB_GetGUIstr(11000 + optionid));
			childnode.Checked = true;
			childnode.Tag = optionid;
			return childnode;
		}

		/// <summary>
		/// Rebuilds the tree for the mode. The three configuration-download modes get the same
		/// nodes and differ only in the default of break-on-error, which is on for a group. The
		/// firmware download offers upload-before, download-after and ask-for-communication, all
		/// checked. Uploads offer only asking and break-on-error.
		/// </summary>
		void OPTIONS_BuildTree() {
			treeOptions.Nodes.Clear();
			// Only this node is reset here; the others keep their earlier value when the branch
			// for the mode does not create them.
			nodeAskComSettings = null;

			if (this.UpDownload_Mode == C3UpDownloadDialog.UpDownloadMode.GroupDownloadMode) {
				nodeCompleteDownload = OPTIONS_AddRootItem(optionsCompleteDownload, true);
				nodeConfigurationDownload = OPTIONS_AddItem(nodeCompleteDownload, optionsDownloadConfiguration);
				nodeIEC61131Download = OPTIONS_AddItem(nodeCompleteDownload, optionsDownloadIEC61131);
				nodeCamDownload = OPTIONS_AddItem(nodeCompleteDownload, optionsDownloadCAMtable);
				nodeSilentDownload = OPTIONS_AddRootItem(optionsSilentDownload, false);
				nodeAskComSettings = OPTIONS_AddRootItem(optionsAskCommSettings, false);
				OPTIONS_AddRootItem_BreakOnError(true);
				treeOptions.ExpandAll();
			} else
			if (this.UpDownload_Mode == C3UpDownloadDialog.UpDownloadMode.DeviceDownloadMode) {
				nodeCompleteDownload = OPTIONS_AddRootItem(optionsCompleteDownload, true);
				nodeConfigurationDownload = OPTIONS_AddItem(nodeCompleteDownload, optionsDownloadConfiguration);
				nodeIEC61131Download = OPTIONS_AddItem(nodeCompleteDownload, optionsDownloadIEC61131);
				nodeCamDownload = OPTIONS_AddItem(nodeCompleteDownload, optionsDownloadCAMtable);
				nodeSilentDownload = OPTIONS_AddRootItem(optionsSilentDownload, false);
				nodeAskComSettings = OPTIONS_AddRootItem(optionsAskCommSettings, false);
				OPTIONS_AddRootItem_BreakOnError(false);
				treeOptions.ExpandAll();
			} else 
			if (this.UpDownload_Mode == C3UpDownloadDialog.UpDownloadMode.ProjectDownloadMode) {
				nodeCompleteDownload = OPTIONS_AddRootItem(optionsCompleteDownload, true);
				nodeConfigurationDownload = OPTIONS_AddItem(nodeCompleteDownload, optionsDownloadConfiguration);
				nodeIEC61131Download = OPTIONS_AddItem(nodeCompleteDownload, optionsDownloadIEC61131);
				nodeCamDownload = OPTIONS_AddItem(nodeCompleteDownload, optionsDownloadCAMtable);
				nodeSilentDownload = OPTIONS_AddRootItem(optionsSilentDownload, false);
				nodeAskComSettings = OPTIONS_AddRootItem(optionsAskCommSettings, false);
				OPTIONS_AddRootItem_BreakOnError(false);
				treeOptions.ExpandAll();
            } else if (MODE_Is_FWPDownload()) {
                nodeUploadCompleteConfigurationBefore = OPTIONS_AddRootItem(optionsUploadCompleteConfigurationBefore, true);
                nodeDownloadCompleteConfigurationAfter = OPTIONS_AddRootItem(optionsDownloadCompleteConfigurationAfter, true);
                nodeAskComSettings = OPTIONS_AddRootItem(optionsAskCommSettings, true);
                OPTIONS_AddRootItem_BreakOnError(false);
                treeOptions.ExpandAll();
			} else if (MODE_IsUpload()) {
				// Asking starts unchecked for GroupUploadModeNew and checked for the other upload
				// modes.
				nodeAskComSettings = OPTIONS_AddRootItem(optionsAskCommSettings, (this.UpDownload_Mode != C3UpDownloadDialog.UpDownloadMode.GroupUploadModeNew));
				OPTIONS_AddRootItem_BreakOnError(false);
				treeOptions.ExpandAll();
			}

		}

		/// <summary>
		/// Check setter that tolerates null, since some nodes are not created in every mode.
		/// </summary>
		void SetTreeNode(TreeNode node, bool set) {
			if (node == null) return;
			node.Checked = set;
		}

		/// <summary>
		/// Keeps the download options consistent, but only in DialogInitialized, so the checks set
		/// while building the tree in DialogInitializing are ignored. Setting a node from here
		/// raises AfterCheck again; the branches tolerate this because a child set to checked, or a
		/// root set to unchecked, matches no branch.
		/// </summary>
		private void treeOptions_AfterCheck(object sender, TreeViewEventArgs e)
		{
      if (stateMachine == StateMachine.DialogInitialized) {
        Debug.WriteLine(e.Node.Text);
        // Checking Complete checks its three children, and Silent and Ask exclude each other.
        if (e.Node.Checked) {
          if (e.Node == nodeCompleteDownload) {
            SetTreeNode(nodeCamDownload, true);
            SetTreeNode(nodeConfigurationDownload, true);
            SetTreeNode(nodeIEC61131Download, true);
          } else if (e.Node == nodeSilentDownload) {
            SetTreeNode(nodeAskComSettings, false);
          } else if (e.Node == nodeAskComSettings) {
            SetTreeNode(nodeSilentDownload, false);
          }
        } else {
          // Unchecking a child clears Complete. Unchecking Complete itself leaves the children
          // alone, so with all three still checked DownloadMode still comes out as 1 + 2 + 4 = 7.
          if ((e.Node == nodeConfigurationDownload) || (e.Node == nodeIEC61131Download) || (e.Node == nodeCamDownload)) {
            SetTreeNode(nodeCompleteDownload, false);
          }
        }
      }
    }
		#endregion

		#region DEVICE_LIST
		/// <summary>
		/// Column header text comes from the GUI string table.
		/// </summary>
		private void DEVICE_AddColumn(int dbGuiStrId, int width)
		{
			ColumnHeader ch = DeviceListView.Columns.Add(DB_GetGUIstr(dbGuiStrId));
			ch.Width = width;
		}

		/// <summary>
		/// Adds a row for one identified device from a semicolon-separated record. Column 1 takes
		/// field 0, column 2 field 3, and column 4 field 2; column 2 also carries rs485adr in its
		/// Tag, which ACTION_GetNextDeviceToUploadGroup uses as the device address. The row Tag
		/// stays null, so the upload creates a Device for the row later.
		/// </summary>
		void DEVICE_AddDevice(string deviceinfo, int comportno, int rs485adr)
		{
			Debug.WriteLine(deviceinfo);
			string[] fieldvalues = deviceinfo.Split(';');
			ListViewItem newitem = DeviceListView.Items.Add(c3Helper.DbGetConstStr(1));
			newitem.Tag = null;
			newitem.Checked = true;
			newitem.SubItems.Add(fieldvalues[0]);
			ListViewItem.ListViewSubItem rs485adritem = newitem.SubItems.Add(fieldvalues[3]);
			rs485adritem.Tag = rs485adr;
			newitem.SubItems.Add(string.Empty);
			newitem.SubItems.Add(fieldvalues[2]);

		}

		/// <summary>
		/// Adds a row for a project device, with the Device in its Tag. Column 4 shows the firmware
		/// package name in firmware mode, otherwise the group name and id.
		/// </summary>
		void DEVICE_AddDevice(Device device)
		{
			ListViewItem newitem = DeviceListView.Items.Add(device.Name + " <" + device.Id.ToString() + ">");
			newitem.Checked = true;
			newitem.Tag = device;
			newitem.SubItems.Add(c3Helper.PROJECT_GetDeviceTypeStr(device));
            newitem.SubItems.Add(c3Helper.COMM_GetKomStr(device));
			newitem.SubItems.Add(string.Empty);
			if (MODE_Is_FWPDownload()) {
				newitem.SubItems.Add(c3Helper.PROJECT_GetFwpStr(device));
			} else {
			newitem.SubItems.Add(string.Format("{0} <{1}>", device.GroupName, device.GroupId)); 
			}


		}
		/// <summary>
		/// Clears rows and columns and adds five columns: 0 device, 1 type, 2 communication, 3
		/// status, 4 group or package. Code elsewhere addresses sub-items by these indexes.
		/// </summary>
		void DEVICE_BuildList_Init()
		{
			this.DeviceListView.Columns.Clear();
			this.DeviceListView.Items.Clear();

			DEVICE_AddColumn(11060, 350);								//Device
			DEVICE_AddColumn(11001, 150);								//Type
			DEVICE_AddColumn(11002, 100);								//Communication
			DEVICE_AddColumn(11003, 200);								//Status

			int gid = 11061; //"Group"
			if (MODE_Is_FWPDownload())
				gid = 11005;

			DEVICE_AddColumn(gid, 200);


		}

		/// <summary>
		/// Decodes a GroupDeviceIDs key: 20003 gives group 2 and device 3. Returns null when no
		/// listed device matches.
		/// </summary>
		Device GetDeviceWith(int groupdeviceid) {
			int groupid = groupdeviceid / 10000;
			int deviceid = groupdeviceid - (groupid * 10000);

			foreach (Device device in deviceList) {
				if (device.GroupId == groupid) {
					if (device.Id == deviceid) {
						return device;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// For a project the rows follow the sorted keys and are therefore grouped by group id;
		/// otherwise they keep the order of DeviceList.
		/// </summary>
		void DEVICE_BuildList()
		{

			DEVICE_BuildList_Init();


			//If project, add by group
			if (this.CountGroups > 1) {
				foreach (int groupdeviceid in GroupDeviceIDs) {
					Device device = GetDeviceWith(groupdeviceid);
					if (device != null) {
						DEVICE_AddDevice(device);
					}

				}
			} else {
				foreach (Device device in this.DeviceList) {
					DEVICE_AddDevice(device);

				}
			}
		}

		/// <summary>
		/// Rebuilds the rows from a serial identification. It reads the identification measurements
		/// starting at DdxIdentOk from the document of ActiveDevice, one per bus address, and adds
		/// a row for each value that contains C3. Returns the row count; when no document form is
		/// found the list stays empty.
		/// </summary>
		int DEVICE_BuildList_IdentifiedDevices()
		{
			DEVICE_BuildList_Init();
			//start identification with devices from first document window
			TelnoVanDocumentForm form = c3Helper.DOCFORM_FindDeviceDocument(ActiveDevice);
			if (form != null) {
				int i;
				int msrid;
				string IdentString = string.Empty;
				// The bound is inclusive, so addresses 0 to 250 are read, 251 values in all, and a
				// row's address is the loop index.
				for (i = 0; i <= 250; i++) {
					msrid = (int)Compax3Msrs.DdxIdentOk + i;
					if (form.C3MgrInstance.IPC_RdCFGMsrValue(msrid, ref IdentString, string.Empty)) {
						if (IdentString.Contains("C3")) {
							// Appends the communication string for address i and the address
							// itself, so the record carries these two fields after the ones read
							// from the device.
							IdentString = IdentString + ";" + form.COMM_GetKomStr(i) + ";" +i.ToString();
							DEVICE_AddDevice(IdentString, form.COMM_GetComPortNo, i);
						}
					}
				}

				// The first found row is bound to the device the scan ran through, so it is
				// uploaded into that existing device rather than into a newly created one.
				if (DeviceListView.Items.Count > 0) {
					DeviceListView.Items[0].Tag = this.ActiveDevice;
				}

			}
			return DeviceListView.Items.Count;
		}
		#endregion DEVICE_LIST

		#region STATE_MACHINE_ACTION
		private void ACTION_WaitForFreeComPort() {
			STATUS_SetYellowText(11031);	//bitte warten
			c3Helper.COMM_WaitForFreeComPort(5);
			STATUS_EmptyText();
		}
		/// <summary>
		/// Marks an unchecked row as skipped: the status shows string dbguistrid and the log shows
		/// the next id, for example 11040 and 11041, and the row turns light yellow.
		/// </summary>
		private void ACTION_DeviceActionSkipped(int dbguistrid) {
			DEVICE_SetStatusText(ActiveDeviceSelector, dbguistrid);
			LOG_AddDeviceTextAndEmptyLine(dbguistrid + 1);

			//mark device as skipped
			DeviceListView.Items[ActiveDeviceSelector].BackColor = Color.LightYellow;
		}

		/// <summary>
		/// Raises Maximum first, so a value beyond it, such as a PROGRESS notice's parameter, does
		/// not make the progress bar throw.
		/// </summary>
		private void ACTION_ProgressbarSetValue(int value)
		{
			if (value > ProgressBar.Maximum)
				ProgressBar.Maximum = value;
			ProgressBar.Value = value;
		}

		/// <summary>
		/// Starts the visible part of a run: progress over the device count, the log tab (index 1)
		/// shown, the run flag set, and the form half transparent and no longer top-most.
		/// </summary>
		private void ACTION_ProgressbarInit()
		{
			ProgressBar.Visible = true;
			ProgressBar.Minimum = 0;
			ProgressBar.Maximum = deviceList.Count;
			ProgressBar.Style = ProgressBarStyle.Continuous;
			tabControl.SelectedIndex = 1;
			updnloadActive = true;
			this.Opacity = 0.5;
			this.TopMost = false;
		}

		/// <summary>
		/// Common end of every run: hides the progress, restores opacity and top-most, shows and
		/// logs the final text, and sets the cancel button text to 11028.
		/// </summary>
		private void ACTION__Finished(int statusguistrid)
		{
			ProgressBar.Visible = false;
			// A run is over: Start may run it again (or close), and a cancel request is served.
			btnSTART.Enabled = true;
			RequestCancel = false;
			updnloadActive = false;
			this.Opacity = 1.0;
			this.TopMost = true;

			STATUS_SetText(statusguistrid, this.BackColor);
			LOG_AddTextAndEmptyLine(statusguistrid);
			ACTION__CancelBtnSetText(11028);
			// Any exception is swallowed here, including the one raised when ActiveC3Form is still
			// null because no device was processed.
			try {
				this.ActiveC3Form.C3MgrInstance.IPC_GUI_RefreshOverviewGrid();
			} catch {
			}

		}

		/// <summary>
		/// Count of checked rows.
		/// </summary>
		int GetSelectedDevices {
			get {
				int count = 0;
				foreach (ListViewItem lvi in this.DeviceListView.Items) {
					if (lvi.Checked)
						count++;
				}
				return count;
			}
		}

		/// <summary>
		/// The package file is chosen once. The first checked device that has a Device imports it
		/// into the project, and the remaining devices only get the file name written to their
		/// settings. If an import fails, the next device tries again. A package chosen from the
		/// library (mode 1, a bare file name) is there already, so every device is only linked.
		/// </summary>
		private void ACTION_ImportFWPforDevices(int mode)
		{

			//Silent Mode: create Project Path, Check Library
			int selectedcount = GetSelectedDevices;
			// A package from the library needs no import, so every device is only linked;
			// otherwise the flag stays false until the first successful import.
			bool fwpisimported = (mode == 1);
			if (selectedcount > 0) {
				//update projectpath
				if (this.SelectedDevice != null) {
					// The project path is set from the selected row, or else from the first row's
					// Device, before the package file is chosen.
					c3Helper.PROJECT_SetProjectPath(SelectedDevice);
				} else {
					c3Helper.PROJECT_SetProjectPath((Device)this.DeviceListView.Items[0].Tag);
				}

				//update firmware package
				string FWPpath = c3Helper.FWP_GetSelectedFwp(mode,"selected devices");

				// An empty path leaves every row unchanged.
				if (FWPpath == "") return;

				string newfwp = Path.GetFileName(FWPpath);
				//update devices, import fwp
				foreach (ListViewItem lvitem in this.DeviceListView.Items) {
					if (lvitem.Checked) {
						Device thedevice = (Device)lvitem.Tag;
						// Rows without a Device, such as scanned rows, are skipped.
						if (thedevice == null) {
							continue;
						}
						if (!fwpisimported) {
							//update projectpath
							c3Helper.PROJECT_SetProjectPath(thedevice);

							//import new FWP
							if (c3Helper.IMPORT_ImportFirmwarePackage(thedevice, FWPpath)) {
								fwpisimported = true;
							}
						} else {
							//update devices
							c3Helper.WIN32_API_IniWrStr(c3Helper.StrDevice, c3Helper.StrFWP, newfwp, thedevice);
						}
						// The package column shows the file name even when the import for this
						// particular device failed.
						lvitem.SubItems[4].Text = newfwp;
					}
				}

			}
		}

		/// <summary>
		/// Imports or links a package for the selected row only, passing mode 0 or 1 on to the
		/// helper, and refreshes its package column when the helper reports success.
		/// ACTION_FwpDl_FwpDlStarted reuses this method by pointing SelectedDevice and
		/// SelectedIndex at the active row.
		/// </summary>
		private void ACTION_ImportFirmwarePackage(int mode)
		{
			if (this.SelectedDevice == null) return;
			c3Helper.PROJECT_SetProjectPath(this.SelectedDevice);
			if (c3Helper.IMPORT_ImportFirmwarePackage(mode, this.SelectedDevice)) {
				this.DeviceListView.Items[SelectedIndex].SubItems[4].Text = c3Helper.PROJECT_GetFwpStr(this.SelectedDevice);
			}

		}


		/// <summary>
		/// Opens the document form of ActiveDevice and looks it up with a wait value of 5000. The
		/// state is left at WaitLoadingC3MgrInstance and stays there until a notice or a later step
		/// sets another, so the cancel button during that time only requests a cancel.
		/// </summary>
		TelnoVanDocumentForm ACTION_StartNewC3Mgr2Instance(Device device, int guiStrId)
		{
			STATUS_SetYellowText(guiStrId, true, false);
			c3Helper.PatC3ManagerPlugin.DOCFORM_OpenDeviceDocumentForm(false, ActiveDevice);
			stateMachine = StateMachine.WaitLoadingC3MgrInstance;
			ActiveC3Form = c3Helper.DOCFORM_FindDeviceDocument(ActiveDevice, 5000);
			STATUS_EmptyText();
			return ActiveC3Form;
		}

		#region UPLOAD_FWP into DEVICES
		/// <summary>
		/// First firmware step: shows progress and takes up the first checked row, or finishes the
		/// run when none is checked.
		/// </summary>
		private bool ACTION_FwpDl_Started()
		{
			if (StateMachine.FwpDl_Started != this.stateMachine) return false;
			else {
				ACTION_ProgressbarInit();
				if (ACTION_GetNextDeviceToFwpDownload(-1)) {
					return true;
				} else {
					this.SetStateMachine(StateMachine.FwpDl_Finished);
					return true;
				}
			}
		}

		/// <summary>
		/// Walks the rows from startid + 1, marking unchecked rows as skipped. A good checked row
		/// starts the configuration upload, or jumps straight to FwpDl_CfgUlFinished when that
		/// option is off, and returns true. A failing row is passed over, or ends the walk with
		/// false when break-on-error is on; false also means the end of the list.
		/// </summary>
		private bool ACTION_GetNextDeviceToFwpDownload(int startid) {
			int devindex = startid + 1;
			Debug.WriteLine("## ACTION GetNextDeviceToFwpDownload " + devindex.ToString());
			for (int i = devindex; i < this.DeviceListView.Items.Count; i++) {
				ActiveDeviceSelector = i;
				this.UlDlError = false;
				this.ActiveDevice = (Device)this.DeviceListView.Items[ActiveDeviceSelector].Tag;
				ACTION_ProgressbarSetValue(ActiveDeviceSelector);
				if (this.DeviceListView.Items[ActiveDeviceSelector].Checked) {
					this.ActiveC3Form = c3Helper.DOCFORM_FindDeviceDocument(ActiveDevice);

					//if not existant, create new C3 Msr instance
					if (this.ActiveC3Form == null) {
						this.ActiveC3Form = ACTION_StartNewC3Mgr2Instance(ActiveDevice, 11032);
					}

					GUI_AskComSettings(10410);
					// Firmware downloads are refused over TCP and after a failing COM port check;
					// both cases mark the row with an error and set UlDlError.
					if (this.ActiveC3Form.COMM_UseTCPConnection) {
						UlDlError = true;
						DEVICE_SetStatusErrorText(ActiveDeviceSelector, 2002);
					}
					if (!this.ActiveC3Form.COMM_Check_ComPort()) {
						UlDlError = true;
						DEVICE_SetStatusErrorText(ActiveDeviceSelector, 2003);
					}

					if (this.UlDlError == false) {

					  // The upload's CONFIG_UPLOAD_OK notice leads through NOTIFY_UploadFinished
					  // to FwpDl_CfgUlFinished, the same state the else branch arms.
					  if (nodeUploadCompleteConfigurationBefore.Checked) {
						this.ActiveC3Form.C3MgrInstance.IPC_ONLINE_DoUploadCompleteConfiguration(0, ActiveDevice.Name, ActiveDevice.Id);
					  } else {
						SetStateMachine(StateMachine.FwpDl_CfgUlFinished);
					  }

					  return true;

					} else {
						if (Break_On_ULDLError == true)
							return false;
					}

				} else {
					ACTION_DeviceActionSkipped(11040);//"...übersprungen"
				}
			}
			return false;
		}
		private bool ACTION_FwpDl_CfgUlStarted()
		{
			if (StateMachine.FwpDl_CfgUlStarted != this.stateMachine) return false;
			else {
			  this.ActiveC3Form.C3MgrInstance.IPC_ONLINE_DoUploadCompleteConfiguration(0, ActiveDevice.Name, ActiveDevice.Id);
				return true;
			}
		}
		/// <summary>
		/// After the configuration upload, a pending cancel ends the run here, before any firmware
		/// is sent.
		/// </summary>
		private bool ACTION_FwpDl_CfgUlFinished()
		{
			if (StateMachine.FwpDl_CfgUlFinished != this.stateMachine) return false;
			if (RequestCancel) {
				this.SetStateMachine(StateMachine.FwpDl_Finished);
			} else {
				this.SetStateMachine(StateMachine.FwpDl_FwpDlStarted);
			}
			return true;
		}
		/// <summary>
		/// Sends the firmware package. Its result notice enters NOTIFY_FwpDownloadFinished.
		/// </summary>
		private bool ACTION_FwpDl_FwpDlStarted()
		{
			if (StateMachine.FwpDl_FwpDlStarted != this.stateMachine) return false;
			else {

				// A device with no package file in the project first gets one from the library.
				// SelectedDevice and SelectedIndex then point at the active row until the list
				// selection changes again.
				if (!c3Helper.PROJECT_CheckExistingFwpPath(this.ActiveDevice)) {
					this.SelectedDevice = this.ActiveDevice;
					this.SelectedIndex = ActiveDeviceSelector;
					ACTION_ImportFirmwarePackage(1);  //Replace form Library
				}
				System.Threading.Thread.Sleep(1000);
				ActiveC3Form.C3MgrInstance.IPC_ONLINE_DoDownloadFirmwarePackage(0, ActiveDevice.Name, ActiveDevice.Id, 	c3Helper.PROJECT_GetFwpPathStr(ActiveDevice));
				return true;
			}
		}
		/// <summary>
		/// After the firmware, a pending cancel ends the run before the configuration is written
		/// back.
		/// </summary>
		private bool ACTION_FwpDl_FwpDlFinished()
		{
			if (StateMachine.FwpDl_FwpDlFinished != this.stateMachine) return false;
			if (RequestCancel) {
				this.SetStateMachine(StateMachine.FwpDl_Finished);
			} else {
				this.SetStateMachine(StateMachine.FwpDl_CfgDlStarted);
			}
			return true;
		}
		/// <summary>
		/// Writes the full configuration back (mask 7) when that option is checked; its
		/// CONFIG_DOWNLOAD_OK notice goes to NOTIFY_DownloadFinished, which starts the next device
		/// itself. With the option off, the state moves on directly.
		/// </summary>
		private bool ACTION_FwpDl_CfgDlStarted()
		{
			if (StateMachine.FwpDl_CfgDlStarted != this.stateMachine) return false;
			else {

                if (nodeDownloadCompleteConfigurationAfter.Checked) {
                  Debug.WriteLine("START CompleteDownload <" + DownloadMode.ToString() + "> " + ActiveDevice.Name.ToString());
                  ActiveC3Form.C3MgrInstance.IPC_ONLINE_DoDownloadCompleteConfiguration(7, ActiveDevice.Name, ActiveDevice.Id);
                } else {
                  this.SetStateMachine(StateMachine.FwpDl_CfgDlFinished);
                }

                return true;
            }
		}
		/// <summary>
		/// Moves to the next checked device after the active row, or finishes when none is left.
		/// This is also the target after a firmware result code other than 0.
		/// </summary>
		private bool ACTION_FwpDl_CfgDlFinished()
		{
			if (StateMachine.FwpDl_CfgDlFinished != this.stateMachine) return false;
			if (ACTION_GetNextDeviceToFwpDownload(ActiveDeviceSelector)) return true;
			this.SetStateMachine(StateMachine.FwpDl_Finished);
			return true;
		}

		/// <summary>
		/// Changes the Start text as well; in firmware mode outside DialogInitialized,
		/// btnSTART_Click closes the dialog.
		/// </summary>
		private bool ACTION_FwpDl_Finished()
		{
			if (StateMachine.FwpDl_Finished != this.stateMachine) return false;
			ACTION__Finished(11499);	//Abgeschlossen
			ACTION__StartBtnSetText(11028);
			return true;
		}

		#endregion UPLOAD_FWP into DEVICES

		#region DOWNLOAD_DEVICES 
		/// <summary>
		/// Starts a configuration download run at the first checked row; DownloadFinished follows
		/// when no row is checked.
		/// </summary>
		private bool ACTION_DownloadStarted()
		{
			if (StateMachine.DownloadStarted != this.stateMachine) return false;
			else {
				ACTION_ProgressbarInit();
				if (ACTION_GetNextDeviceToDownload(-1)) {
					return true;
				} else {
					this.SetStateMachine(StateMachine.DownloadFinished);
					return true;
				}
			}
		}

		/// <summary>
		/// Entered after each device's CONFIG_DOWNLOAD_OK. It checks for a cancel, then takes up
		/// the next checked row.
		/// </summary>
		private bool ACTION_DownloadProceeding()
		{
			if (StateMachine.DownloadProceeding != this.stateMachine) return false;
			if (RequestCancel) {
				this.SetStateMachine(StateMachine.DownloadFinished);
				return true;
			}
			if (ACTION_GetNextDeviceToDownload(ActiveDeviceSelector)) {
				return true;
			} else {
				this.SetStateMachine(StateMachine.DownloadFinished);
				return true;
			}
		}

		private bool ACTION_DownloadFinished()
		{
			if (StateMachine.DownloadFinished != this.stateMachine) return  false;
			ACTION__Finished(10529);
			return true;
		}

		/// <summary>
		/// Skips unchecked rows. For the first checked row it finds or opens the document form,
		/// settles communication, sends the download command and returns true; false means no
		/// checked row is left. Failures are not checked here; they arrive later as notices.
		/// </summary>
		private bool ACTION_GetNextDeviceToDownload(int startid) {
			int devindex = startid + 1;
			Debug.WriteLine("## ACTION GetNextDeviceToDownload " + devindex.ToString());
			for (int i = devindex; i < this.DeviceListView.Items.Count; i++) {
				ActiveDeviceSelector = i;
				this.UlDlError = false;
				this.ActiveDevice = (Device)this.DeviceListView.Items[ActiveDeviceSelector].Tag;
				ACTION_ProgressbarSetValue(ActiveDeviceSelector);
				if (this.DeviceListView.Items[ActiveDeviceSelector].Checked) {
					this.ActiveC3Form = c3Helper.DOCFORM_FindDeviceDocument(ActiveDevice);

					//if not existant, create new C3 Msr instance
					if (this.ActiveC3Form == null) {
						this.ActiveC3Form = ACTION_StartNewC3Mgr2Instance(ActiveDevice, 11030);
					}

					GUI_AskComSettings(10500);	//Downloadparameter

					// The mask is built from the options: Configuration and CAM checked with
					// Complete off give 1 + 4 = 5, and Complete gives 7 whatever the children
					// show.
					if (this.nodeCompleteDownload.Checked) {
						DownloadMode = 7;
					} else {
						DownloadMode = 0;
						if (this.nodeConfigurationDownload.Checked) DownloadMode++;
						if (this.nodeIEC61131Download.Checked) DownloadMode += 2;
						if (this.nodeCamDownload.Checked) DownloadMode += 4;

					}
					Debug.WriteLine("START CompleteDownload <" + DownloadMode.ToString() + "> " + ActiveDevice.Name.ToString());
					this.ActiveC3Form.C3MgrInstance.IPC_ONLINE_DoDownloadCompleteConfiguration(DownloadMode, ActiveDevice.Name, ActiveDevice.Id);
					STATUS_SetText(DB_GetGUIstr(10520) + " [" + ActiveDevice.GroupName.ToString() + "].[" + ActiveDevice.Name.ToString() + "]", Color.Yellow);
					return true;
				} else
				{
					ACTION_DeviceActionSkipped(11040);//"...übersprungen"
				}
			}
			return false;
		}
		#endregion

		#region UPLOAD_DEVICES 
		/// <summary>
		/// Same walk as the download, but sends the complete configuration upload with argument 0;
		/// CONFIG_UPLOAD_OK or CONFIG_UPLOAD_ERROR continues the run.
		/// </summary>
		private bool ACTION_GetNextDeviceToUpload(int startid) {
			int devindex = startid + 1;
			Debug.WriteLine("## ACTION GetNextDeviceToUpload " + devindex.ToString());
			for (int i = devindex; i < this.DeviceListView.Items.Count; i++) {
				ActiveDeviceSelector = i;
				this.UlDlError = false;
				this.ActiveDevice = (Device)this.DeviceListView.Items[ActiveDeviceSelector].Tag;
				ACTION_ProgressbarSetValue(ActiveDeviceSelector);
				if (this.DeviceListView.Items[ActiveDeviceSelector].Checked) {
					this.ActiveC3Form = c3Helper.DOCFORM_FindDeviceDocument(ActiveDevice);

					//if not existant, create new C3 Msr instance
					if (this.ActiveC3Form == null) {
						this.ActiveC3Form = ACTION_StartNewC3Mgr2Instance(ActiveDevice, 11033);
					}

					GUI_AskComSettings(10530);	//Uploadparameter
					STATUS_SetText(DB_GetGUIstr(10530) + " [" + ActiveDevice.GroupName.ToString() + "].[" + ActiveDevice.Name.ToString() + "]", Color.LightGreen);

					Debug.WriteLine("START CompleteUpload <" + DownloadMode.ToString() + "> " + ActiveDevice.Name.ToString());
					this.ActiveC3Form.C3MgrInstance.IPC_ONLINE_DoUploadCompleteConfiguration(0, ActiveDevice.Name, ActiveDevice.Id);

					return true;
				} else
				{
					ACTION_DeviceActionSkipped(11050);//"...übersprungen"
				}
			}
			return false;
		}

		/// <summary>
		/// Upload walk over scanned rows. A checked row without a Device first gets a new Device
		/// from the plugin, stored in its Tag, so a later walk finds the row bound.
		/// </summary>
		private bool ACTION_GetNextDeviceToUploadGroup(int startid) {
			int devindex = startid + 1;

			Debug.WriteLine("## ACTION GetNextDeviceToUploadGroup " + devindex.ToString());
			for (int i = devindex; i < this.DeviceListView.Items.Count; i++) {
				ActiveDeviceSelector = i;
				this.UlDlError = false;

				//scan - create new devices
				if (this.DeviceListView.Items[ActiveDeviceSelector].Checked && this.DeviceListView.Items[ActiveDeviceSelector].Tag == null) {
					FrameworkEventArgs frameWorkEvent = this.c3Helper.PatC3ManagerPlugin.CreateNewDevice();
					this.DeviceListView.Items[ActiveDeviceSelector].Tag = (Device)frameWorkEvent.Payload;
				}

				this.ActiveDevice = (Device)this.DeviceListView.Items[ActiveDeviceSelector].Tag;
				ACTION_ProgressbarSetValue(ActiveDeviceSelector);
				if (this.DeviceListView.Items[ActiveDeviceSelector].Checked) {
					this.ActiveC3Form = c3Helper.DOCFORM_FindDeviceDocument(ActiveDevice);

					//if not existant, create new C3 Msr instance
					if (this.ActiveC3Form == null) {
						this.ActiveC3Form = ACTION_StartNewC3Mgr2Instance(ActiveDevice, 11033);
					}
					//refresh komparams after communication scan
					if (DeviceListView.Items[ActiveDeviceSelector].SubItems[2].Tag != null) {
						// Rows from either scan carry a Tag on the communication column; Ethernet
						// rows hold 0 there and their IP in column 1's Tag, so the non-null test
						// passes for them too.
						if (MasterC3Mgr2_Settings.KOM_IsEthernetTCPMode) {
							C3MGR_Settings newTcpSettings = MasterC3Mgr2_Settings;
							newTcpSettings.TCP_IpAdr = (string)DeviceListView.Items[ActiveDeviceSelector].SubItems[1].Tag;
							this.ActiveC3Form.COMM_SetKomParams(newTcpSettings);
						} else {
							// The row's bus address goes into the shared master settings only for
							// this call and is then restored, so later rows still start from the
							// master address.
							int rs485adr_tmp = MasterC3Mgr2_Settings.KomDeviceAdr;
							MasterC3Mgr2_Settings.KomDeviceAdr = (int)DeviceListView.Items[ActiveDeviceSelector].SubItems[2].Tag;
							this.ActiveC3Form.COMM_SetKomParams(MasterC3Mgr2_Settings);
							MasterC3Mgr2_Settings.KomDeviceAdr = rs485adr_tmp;
						}

					}

					GUI_AskComSettings(10530);	//Uploadparameter
					STATUS_SetText(DB_GetGUIstr(10530) + " [" + ActiveDevice.GroupName.ToString() + "].[" + ActiveDevice.Name.ToString() + "]", Color.LightGreen);

					Debug.WriteLine("START CompleteUpload <" + DownloadMode.ToString() + "> " + ActiveDevice.Name.ToString());
					this.ActiveC3Form.C3MgrInstance.IPC_ONLINE_DoUploadCompleteConfiguration(0, ActiveDevice.Name, ActiveDevice.Id);

					return true;
				} else
				{
					ACTION_DeviceActionSkipped(11050);//"...übersprungen"
				}
			}
			return false;
		}

		/// <summary>
		/// Starts a plain upload run. With no checked rows, UploadFinished follows after an
		/// interval of 500.
		/// </summary>
		private bool ACTION_UploadStarted()
		{
			if (StateMachine.UploadStarted != this.stateMachine) return false;
			else {
				ACTION_ProgressbarInit();
				if (ACTION_GetNextDeviceToUpload(-1)) {
					return true;
				} else {
					this.SetStateMachine(500, StateMachine.UploadFinished);
					return true;
				}
			}
		}

		/// <summary>
		/// Entered after each device's CONFIG_UPLOAD_OK. A cancel or the end of the list arms
		/// UploadFinished with an interval of 500 instead of 1.
		/// </summary>
		private bool ACTION_UploadProceeding()
		{
			if (StateMachine.UploadProceeding != this.stateMachine) return false;
			if (RequestCancel) {
				this.SetStateMachine(500, StateMachine.UploadFinished);
				return true;
			}

			if (ACTION_GetNextDeviceToUpload(ActiveDeviceSelector)) {
				return true;
			} else {
				this.SetStateMachine(500, StateMachine.UploadFinished);
				return true;
			}
		}

		private bool ACTION_UploadFinished()
		{
			if (StateMachine.UploadFinished != this.stateMachine) return false;
			ACTION__Finished(10539);//"Upload abgeschlossen."
			return true;
		}
		#endregion UPLOAD_DEVICES

		#region UPLOAD_ALLGROUPSDEVICES 
		/// <summary>
		/// First step of a scanned group upload. It opens the document form of the first listed
		/// device and lets the user edit the master communication settings. Ethernet settings run a
		/// broadcast scan at once; serial settings start an identification ping over the bus, whose
		/// GROUP_DEVICE_IDENT_FINISHED notice later arms GroupDeviceIdentificationFinished. The
		/// ping count and timeout come from system constants, with 250 and 450 passed as defaults.
		/// </summary>
		private bool ACTION_GroupDeviceIdentificationStarted()
		{
			if (StateMachine.GroupDeviceIdentificationStarted != this.stateMachine) return false;

			//Choose Device
			ActiveDevice = DeviceList[0] as Device;
			C3FoundDevices = 0;
			int numPings = c3Helper.DbGetSystemConstInt(1001, 250);	//EXPERT/Identification/Identification/NumIdentificationPING	1..250
			int pingTimeOutms = c3Helper.DbGetSystemConstInt(1000, 450);	//EXPERT/Identification/Identification/IdentificationPINGTimeout	100..999


			//check komparams by user
			STATUS_SetYellowText(11032);		//11032	"...verbinde ..."
			//start new C3 Mgr instance
			c3Helper.PatC3ManagerPlugin.DOCFORM_OpenDeviceDocumentForm(false, ActiveDevice);
			// Parked here while the form loads; the identification state is restored only after
			// the settings dialog is accepted.
			stateMachine = StateMachine.WaitLoadingC3MgrInstance;
			//wait for activation/find instance
			TelnoVanDocumentForm form = c3Helper.DOCFORM_FindDeviceDocument(ActiveDevice, 5000);

			MasterC3Mgr2_Settings = new C3MGR_Settings();
			// The dialog fills MasterC3Mgr2_Settings by reference. A false result closes this
			// dialog, and the step still reports itself handled.
			if (!form.DLG__EditKomParams(DB_GetGUIstr(11303), 1, ref this.MasterC3Mgr2_Settings)) {
				Close();
				return true;
			} else {
				this.stateMachine = StateMachine.GroupDeviceIdentificationStarted;
				STATUS_EmptyText();
				STATUS_SetYellowText(11300);		//11300 "...suche angeschlossene Geräte ..."

				if (MasterC3Mgr2_Settings.KOM_IsEthernetTCPMode) {  //no msr base for identification
					ACTION_DoEthernetBroadcastScan();
				} else {
					#region IDENTIFICATION IN SERIAL MODE
					ProgressBar.Visible = true;
					ProgressBar.Minimum = 0;
					ProgressBar.Maximum = numPings;
					ProgressBar.Style = ProgressBarStyle.Continuous;
					// Progress runs from 0 to the ping count, and PROGRESS notices move it.
					form.C3MgrInstance.IPC_ONLINE_DoDeviceGroupIdentification(0, numPings, pingTimeOutms);
					#endregion IDENTIFICATION IN SERIAL MODE
				}
				return true;
			}

		}

		/// <summary>
		/// Ethernet scan, done synchronously. It sends an identity request and adds one row per
		/// answer: name, order code with the IP in its Tag, IP with 0 in its Tag, and serial number
		/// in column 4. The first row is then bound to ActiveDevice and the state is set directly,
		/// without the timer. With no answers the dialog returns to
		/// GroupDeviceIdentificationNecessary, so Start can scan again.
		/// </summary>
		private bool ACTION_DoEthernetBroadcastScan() {
			PH_Netscan helpClass = new PH_Netscan();
			// SYSCONST NetScanTargetAdr, when the database has it, replaces the broadcast address.
			IPAddress target;
			if (IPAddress.TryParse(c3Helper.DBGetSystemConstStr((int)SystemConstID.NetScanTargetAdr), out target))
				helpClass.TargetAddress = target;
			C3FoundDevices = helpClass.DDX_SendIdentityRequest();	//netscan

			DEVICE_BuildList_Init();
			ListViewItem newitem;
			for (int i = 0; i < C3FoundDevices; i++) {
				newitem = DeviceListView.Items.Add(helpClass.FoundDevices[i].Devicename);
				newitem.Tag = null;
				newitem.Checked = true;
				ListViewItem.ListViewSubItem subitem1 = newitem.SubItems.Add(helpClass.FoundDevices[i].OrderCode);
				subitem1.Tag = helpClass.FoundDevices[i].IP;
				ListViewItem.ListViewSubItem subitem2 = newitem.SubItems.Add(helpClass.FoundDevices[i].IP);
				subitem2.Tag = 0;
				newitem.SubItems.Add(string.Empty);
				newitem.SubItems.Add(helpClass.FoundDevices[i].SerialNo);
			}

			if (C3FoundDevices > 0) {
				if (DeviceListView.Items.Count > 0) {
					DeviceListView.Items[0].Tag = this.ActiveDevice;
				}
				STATUS_SetText(11301);
				ACTION__StartBtnSetText(11023);
				// Set directly, so ACTION_GroupDeviceIdentificationFinished does not run and these
				// rows are not replaced; the next Start begins the upload.
				stateMachine = StateMachine.GroupDeviceIdentificationFinished;
			} else {
				STATUS_SetText(11304, this.BackColor);	//keine Geräte gefunden
				stateMachine = StateMachine.GroupDeviceIdentificationNecessary;
			}
			btnSTART.Enabled = true;
			return (this.DeviceListView.Items.Count > 0);
		}

		/// <summary>
		/// Serial identification result: rebuilds the rows from the identification measurements
		/// when the notice reported devices, otherwise returns to
		/// GroupDeviceIdentificationNecessary. On success the state stays
		/// GroupDeviceIdentificationFinished, so the next Start begins the upload.
		/// </summary>
		private bool ACTION_GroupDeviceIdentificationFinished()
		{
			if (StateMachine.GroupDeviceIdentificationFinished != this.stateMachine) return false;
			
			ProgressBar.Visible = false;

			if (C3FoundDevices > 0)	{
				STATUS_SetText(11301);
				DEVICE_BuildList_IdentifiedDevices();
				ACTION__StartBtnSetText(11023);	//Upload starten
			} else {
				STATUS_SetText(11304, this.BackColor);	//keine Geräte gefunden
				stateMachine = StateMachine.GroupDeviceIdentificationNecessary;
			}
			btnSTART.Enabled = true;
			return true;
		}


		/// <summary>
		/// Starts the upload over the scanned rows; with none checked it finishes at once.
		/// </summary>
		private bool ACTION_GroupDeviceUploadStarted()
		{
			if (StateMachine.GroupDeviceUploadStarted != this.stateMachine) return false;
			ACTION_ProgressbarInit();
			if (ACTION_GetNextDeviceToUploadGroup(-1)) return true;
			SetStateMachine(StateMachine.GroupDeviceUploadFinished);
			return true;
		}

		/// <summary>
		/// Continues after each CONFIG_UPLOAD_OK or a non-breaking upload error. A cancel or the
		/// end of the list finishes the run.
		/// </summary>
		private bool ACTION_GroupDeviceUploadProceeding()
		{
			if (StateMachine.GroupDeviceUploadProceeding != this.stateMachine) return false;
			if (RequestCancel == false) {
				if (ACTION_GetNextDeviceToUploadGroup(ActiveDeviceSelector)) return true;
			}
			this.SetStateMachine(StateMachine.GroupDeviceUploadFinished);
			return true;
		}

		/// <summary>
		/// As at the end of a firmware run, the next Start press in this state closes the dialog.
		/// </summary>
		private bool ACTION_GroupDeviceUploadFinished()
		{
			if (StateMachine.GroupDeviceUploadFinished != this.stateMachine) return false;
			ACTION__Finished(10539);		//"Upload abgeschlossen."
			ACTION__StartBtnSetText(11028);
			return true;
		}
		#endregion UPLOAD_ALLGROUPSDEVICES 
		#endregion STATE_MACHINE_ACTIONS

		#region STATUS
		private void DEVICE_SetStatusText(int deviceno, string statusstr, Color col)
		{
			DeviceListView.Items[deviceno].SubItems[3].Text = statusstr;
			DeviceListView.Items[deviceno].BackColor = col;
		}

		/// <summary>
		/// The overload taking a string id always colours the row yellow.
		/// </summary>
		private void DEVICE_SetStatusText(int deviceno, int guistrid)	
		{
			DeviceListView.Items[deviceno].SubItems[3].Text = DB_GetGUIstr(guistrid);
			DeviceListView.Items[deviceno].BackColor = Color.Yellow;
		}

		/// <summary>
		/// Logs the error with the device name, writes it to the status column of deviceno and
		/// colours the active row.
		/// </summary>
		private void DEVICE_SetStatusErrorText(int deviceno, int errorstrid)	//"Failure"
		{
			LOG_AddDeviceErrorText(errorstrid);
			DeviceListView.Items[deviceno].SubItems[3].Text = DB_GetERRstr(errorstrid);
			DeviceListView.Items[ActiveDeviceSelector].BackColor = Color.OrangeRed;
		}
		
		private void DEVICE_SetStatusErrorText(int deviceno, string errtxt)	//"Failure"
		{
			LOG_AddDeviceErrorText(errtxt);
			DeviceListView.Items[deviceno].SubItems[3].Text = errtxt;
			DeviceListView.Items[ActiveDeviceSelector].BackColor = Color.OrangeRed;
		}
		#endregion STATE_MACHINE_STATUS
		
		#region TIMER_EVENT
		/// <summary>
		/// Each tick runs exactly one state step.
		/// </summary>
		private void timer1_Tick(object sender, EventArgs e)
		{
			// Disarmed before the step runs so the step can arm the next state, since StartTimer
			// refuses while the timer is enabled.
			timer1.Enabled = false;
			STATE_MACHINE();
		}
		#endregion TIMER_EVENT

		#region LOG_MESSAGES
		private void LOG_AddEmptyLine()
		{
			logview.Items.Add(string.Empty);
			LOG_ShowLatestEntry();
		}

		private void LOG_ShowLatestEntry() {
			// Scrolls to the last entry; called after a blank line is added.
			logview.Items[logview.Items.Count - 1].EnsureVisible();
		}


		private void LOG_AddTextAndEmptyLine(int guistrid)
		{
			LOG_AddText(guistrid);
			LOG_AddEmptyLine();
		}

		private void LOG_AddTextAndEmptyLine(string showString)
		{
			LOG_AddText(showString);
			LOG_AddEmptyLine();
		}
		
		private void LOG_AddText(string logtext)
		{
			logview.Items.Add(logtext);
		}

		private void LOG_AddText(int guistrid)
		{
			logview.Items.Add(DB_GetGUIstr(guistrid));
		}

		private void LOG_AddErrorText(string errorstr)
		{
			ListViewItem lvitem = logview.Items.Add(errorstr);
			lvitem.BackColor = Color.Red;
			LOG_AddEmptyLine();
		}

		private void LOG_AddErrorText(int errorstrid)
		{
			ListViewItem lvitem = logview.Items.Add(DB_GetERRstr(errorstrid));
			lvitem.BackColor = Color.Red;
			LOG_AddEmptyLine();
		}

		/// <summary>
		/// Takes the error id as given. Callers add 1000 to a notified code, so code 5 becomes
		/// 1005.
		/// </summary>
		private void LOG_AddDeviceErrorText(int errorstrid)
		{
			ListViewItem lvitem = logview.Items.Add(DB_GetERRstr(errorstrid) + " " + ActiveDevice.Name);
			lvitem.BackColor = Color.Red;
			LOG_AddEmptyLine();
		}

		private void LOG_AddDeviceErrorText(string errtxt)
		{
			ListViewItem lvitem = logview.Items.Add(errtxt + " " + ActiveDevice.Name);
			lvitem.BackColor = Color.Red;
			LOG_AddEmptyLine();
		}

		/// <summary>
		/// Looks up a STATUS notice code in the error string table and logs it in yellow, with no
		/// blank line after it.
		/// </summary>
		private void LOG_AddDeviceStatusText(int errorstrid)
		{
			ListViewItem lvitem = logview.Items.Add(DB_GetERRstr(errorstrid) + " " + ActiveDevice.Name);
			lvitem.BackColor = Color.Yellow;
		}

		/// <summary>
		/// Falls back to the plain text while no device is active yet.
		/// </summary>
		private void LOG_AddDeviceText(int guistrid)
		{
			if (ActiveDevice == null) {
				logview.Items.Add(DB_GetGUIstr(guistrid));
			} else
			logview.Items.Add(DB_GetGUIstr(guistrid) + " " + ActiveDevice.Name);
		}

		private void LOG_AddDeviceTextAndEmptyLine(int guistrid)
		{
			LOG_AddDeviceText(guistrid);
			LOG_AddEmptyLine();
		}
		private void LOG_AddDeviceText(int deviceno, int guistrid)
		{
			LOG_AddText(DB_GetGUIstr(guistrid) + " " + ActiveDevice.Name);
		}
		#endregion
		
		#region CONTROL_EVENT
		/// <summary>
		/// In a resting or finished state the button closes the dialog. During a run it only
		/// requests a cancel, which takes effect at the next checkpoint between devices or firmware
		/// steps; WaitLoadingC3MgrInstance counts as running.
		/// </summary>
		private void btnBREAK_Click(object sender, EventArgs e)
		{
			if ((this.stateMachine == StateMachine.DialogInitialized) || 
				(this.stateMachine == StateMachine.DownloadFinished) ||
				(this.stateMachine == StateMachine.GroupDeviceIdentificationNecessary) || 
				(this.stateMachine == StateMachine.GroupDeviceIdentificationFinished) ||
				(this.stateMachine == StateMachine.GroupDeviceUploadFinished) ||
				(this.stateMachine == StateMachine.FwpDl_Finished) ||
				(this.stateMachine == StateMachine.UploadFinished)) {

				this.Close();
			} else {
				LOG_AddText(11019);//"...Abbruch angefordert..."
				RequestCancel = true;
			}
		}
		#endregion CONTROL_EVENT

		#region FORM_CLOSE
		private void C3UpDownloadDialog_FormClosing(object sender, FormClosingEventArgs e)
		{ 
		}

		/// <summary>
		/// Clears the status label of each device's open document form and unregisters the dialog
		/// from the helper.
		/// </summary>
		private void C3UpDownloadDialog_FormClosed(object sender, FormClosedEventArgs e)
		{
			foreach (Device device in DeviceList) {
				TelnoVanDocumentForm doc = c3Helper.DOCFORM_FindDeviceDocument(device);
				if (doc != null) {
					doc.GUI_ShowLabelStatusText((int)Errorid.Nothing, false);
				}
				this.Refresh();
			}
			c3Helper.dlgUpDownloadDialog = null;
		}
		#endregion

		#region STATUS_AREA
		/// <summary>
		/// Shows the text on the status bar in the highlight colour and, on request, logs it,
		/// optionally followed by a blank line.
		/// </summary>
		private void STATUS_SetYellowText(string showString, bool showInLogList, bool addEmptyLine)
		{
			STATUS_SetYellowText(showString);
			if (showInLogList) {
				if (addEmptyLine) {
					LOG_AddTextAndEmptyLine(showString);
				} else {
					LOG_AddText(showString);
				}
			}
				
		}
		private void STATUS_SetYellowText(int guiStrId, bool showInLogList, bool addEmptyLine)
		{
			STATUS_SetYellowText(DB_GetGUIstr(guiStrId), showInLogList, addEmptyLine);
		}

		private void STATUS_SetYellowText(int guistrid)
		{
			STATUS_SetYellowText(DB_GetGUIstr(guistrid));
		}
		private void STATUS_SetYellowText(string text)
		{
			lblStatus.BackColor = Color.FromArgb(255, 185, 29);
			lblStatus.Text = text;
		}
		private void STATUS_SetText(int guistrid, Color color)
		{
			STATUS_SetText(DB_GetGUIstr(guistrid), color);
		}

		private void STATUS_SetText(string text, Color color)
		{
			lblStatus.BackColor = color;
			lblStatus.Text = text;
		}
		private void STATUS_EmptyText()
		{
			STATUS_SetText(string.Empty);
		}
		/// <summary>
		/// Resets the status bar to the form colour.
		/// </summary>
		private void STATUS_SetText(string text)
		{
			lblStatus.BackColor = this.BackColor;
			lblStatus.Text = text;
		}

		private void STATUS_SetText(int guistrid)
		{
			STATUS_SetText(DB_GetGUIstr(guistrid));
		}

	#endregion

    private void btnSTART_Click(object sender, EventArgs e) {
      // Disabled first to block a second start. It is enabled again here only when no branch
      // matched and the mode is not firmware. Otherwise the scan or identification steps, or the
      // end of a run, enable it again.
      btnSTART.Enabled = false;
      if (MODE_IsDownload()) {
        if ((StateMachine.DialogInitialized == this.stateMachine) || (StateMachine.DownloadFinished == this.stateMachine)) {
          SetStateMachine(StateMachine.DownloadStarted);
          return;
        }
      }

      if (MODE_IsUpload()) {
        if ((StateMachine.DialogInitialized == this.stateMachine) || (StateMachine.UploadFinished == this.stateMachine)) {
          SetStateMachine(StateMachine.UploadStarted);
          return;
        } else if (StateMachine.GroupDeviceIdentificationNecessary == this.stateMachine) {
          this.SetStateMachine(StateMachine.GroupDeviceIdentificationStarted);
          return;
        } else if (StateMachine.GroupDeviceIdentificationFinished == this.stateMachine) {
          SetStateMachine(StateMachine.GroupDeviceUploadStarted);
          return;
        } else if (StateMachine.GroupDeviceUploadFinished == this.stateMachine) {
          this.Close();
          return;
        }
      }

      // In firmware mode the first press starts the run, and any later press closes the dialog.
      if (MODE_Is_FWPDownload()) {
        if (StateMachine.DialogInitialized == this.stateMachine) {
          SetStateMachine(StateMachine.FwpDl_Started);
        } else this.Close();
      } else
        btnSTART.Enabled = true;
    }

    /// <summary>
    /// Tracks the single selection; with MultiSelect off, at most one row is selected.
    /// </summary>
    private void DeviceListView_SelectedIndexChanged(object sender, EventArgs e) {
      int selcount = DeviceListView.SelectedItems.Count;
      if (selcount > 0) {
        SelectedIndex = DeviceListView.SelectedIndices[0];
        SelectedDevice = (Device)DeviceListView.SelectedItems[0].Tag;
        if (SelectedDevice != null) {
          Debug.WriteLine(SelectedDevice.Name);
        }
      } else {
        SelectedDevice = null;
        SelectedIndex = -1;
      }

    }

    /// <summary>
    /// Edits the communication of the selected device through its open document form or, when none
    /// is open, through the helper, then shows the new string in column 2.
    /// </summary>
    private void contextMenuChangeComParams_Click(object sender, EventArgs e) {
      if (SelectedDevice == null) return;
      TelnoVanDocumentForm doc = c3Helper.DOCFORM_FindDeviceDocument(SelectedDevice);
      string komstr;
      if (doc != null) {
        doc.DLG__EditKomParams(string.Empty, 0);
        komstr = doc.COMM_GetKomStr();
      } else {
        c3Helper.DLG_EditKomParams(SelectedDevice, string.Empty, 0);
        komstr = c3Helper.COMM_GetKomStr(SelectedDevice);
      }
        this.DeviceListView.Items[SelectedIndex].SubItems[2].Text = komstr;

    }

    /// <summary>
    /// Group package actions: mode 0 selects a file to import, and mode 1 takes a package from the
    /// library.
    /// </summary>
    private void cmFWP3_Click(object sender, EventArgs e) {
      ACTION_ImportFWPforDevices(0);
    }

    private void cmFWP4_Click(object sender, EventArgs e) {
      ACTION_ImportFWPforDevices(1);

    }

    /// <summary>
    /// Single-device package actions with the same two modes, acting on the selected row only.
    /// </summary>
    private void contextMenuSelectFwp1_Click(object sender, EventArgs e) {
      ACTION_ImportFirmwarePackage(0);
    }

    private void contextMenuSelectFwp2_Click(object sender, EventArgs e) {
      ACTION_ImportFirmwarePackage(1);
    }

    private void contextMenuSelectAll_Click(object sender, EventArgs e) {
      foreach (ListViewItem lvi in DeviceListView.Items)
        lvi.Checked = true;
    }

    private void contextMenuDeSelectAll_Click(object sender, EventArgs e) {
      foreach (ListViewItem lvi in DeviceListView.Items)
        lvi.Checked = false;
    }

    /// <summary>
    /// Entry point for notices from a device's manager instance. Each known notice id is handled,
    /// and every id, known or not, is answered with true. Notices are matched by id alone; deviceid
    /// is used only to locate the settings file for the download date.
    /// </summary>
    public bool ACTION_NotifyMessageReceived(int deviceid, int notifyid, int param) {
      #region Download finished
      if (notifyid == (int)NOTIFY_MASTE.CONFIG_DOWNLOAD_OK) {
        NOTIFY_DownloadFinished(deviceid, param);
        return true;
      }
      #endregion

      #region Upload error
      if (notifyid == (int)NOTIFY_MASTE.CONFIG_UPLOAD_ERROR) {
        NOTIFY_UploadError(param);
        return true;
      }
      #endregion Upload error

      #region Upload finished
      if (notifyid == (int)NOTIFY_MASTE.CONFIG_UPLOAD_OK) {
        NOTIFY_UploadFinished(param);
        return true;
      }
      #endregion

      #region Communication error
      if (notifyid == (int)NOTIFY_MASTE.COMM_ERROR) {
        // Only flags the current device. When CONFIG_DOWNLOAD_OK arrives, the row then turns red.
        LOG_AddDeviceErrorText(1000 + param);
        UlDlError = true;
        return true;
      }
      #endregion

      #region Autostatus
      if (notifyid == (int)NOTIFY_MASTE.STATUS) {
        LOG_AddDeviceStatusText(param);
        return true;
      }
      #endregion Autostatus

      #region Progress
      if (notifyid == (int)NOTIFY_MASTE.PROGRESS) {
        ACTION_ProgressbarSetValue(param);
        return true;
      }
      #endregion

      #region Group Device Identification
      // Stores the serial scan count for ACTION_GroupDeviceIdentificationFinished.
      if (notifyid == (int)NOTIFY_MASTE.GROUP_DEVICE_IDENT_FINISHED) {
        C3FoundDevices = param;
        SetStateMachine(StateMachine.GroupDeviceIdentificationFinished);
        return true;
      }
      #endregion DDX Group Device Identification

      #region Finished
      if (notifyid == (int)NOTIFY_MASTE.FINISHED) {
        NOTIFY_UpOrDownloadFinished();
        return true;
      }
      #endregion Finished

      #region Download started
      if (notifyid == (int)NOTIFY_MASTE.CONFIG_DOWNLOAD_STARTED) {
        NOTIFY_ConfigurationDownloadStarted();
        return true;
      }
      #endregion Download started

      #region Upload started
      if (notifyid == (int)NOTIFY_MASTE.CONFIG_UPLOAD_STARTED) {
        NOTIFY_ConfigurationUploadStarted();
        return true;
      }
      #endregion Upload started

      #region Firmware download started
      if (notifyid == (int)NOTIFY_MASTE.FW_PACKAGE_DL_STARTED) {
        STATUS_SetYellowText(11402);		//FWP-Download started
        LOG_AddDeviceText(11402);
        return true;
      }
      #endregion Firmware download started

      #region Firmware download error
      if (notifyid == (int)NOTIFY_MASTE.FW_PACKAGE_DL_ERROR) {
        // This notice changes no state. NOTIFY_FwpDownloadFinished handles codes 0 and 1001 when
        // they come with FW_PACKAGE_DL_OK.
        if (param != 0 && param != 1001) {
          LOG_AddDeviceErrorText(1000 + param);
        }

        return true;
      }
      #endregion Firmware download error

      #region Firmware download finished
      if (notifyid == (int)NOTIFY_MASTE.FW_PACKAGE_DL_OK) {
        NOTIFY_FwpDownloadFinished(param);
        return true;
      }
      #endregion Firmware download finished
      return true;

    }

    /// <summary>
    /// Handles CONFIG_UPLOAD_OK. In firmware mode it only logs and continues the firmware sequence.
    /// Otherwise a parameter below 1 marks the row failed, while a positive one prepends a dated
    /// description line with the communication string and marks the row green; the device loop of
    /// the plain or scanned upload then continues.
    /// </summary>
    private void NOTIFY_UploadFinished(int param) {

      if (MODE_Is_FWPDownload()) {
        LOG_AddDeviceTextAndEmptyLine(10532);	//config upload finished
        SetStateMachine(StateMachine.FwpDl_CfgUlFinished);
      } else {
        if (param < 1) {
          DeviceListView.Items[this.ActiveDeviceSelector].SubItems[3].Text = DB_GetGUIstr(20011);
          DeviceListView.Items[ActiveDeviceSelector].BackColor = Color.Red;
        } else {
          //add new description entry
          ActiveDevice.Description = DB_GetGUIstr(10102) + "  " + DateTime.Now.ToString() + " [" + c3Helper.COMM_GetKomStr(ActiveDevice) + "]" +
            "\r\n" + ActiveDevice.Description;

          //add devicetypestr after project update

          string devicetypestr = ActiveC3Form.C3MgrInstance.IPC_PRJ_GetC3DeviceTypeStr();
          // A type string of 10 characters or fewer keeps the previous DeviceTypeInfo, which
          // column 1 and the log show either way.
          if (devicetypestr.Length > 10)
            ActiveDevice.DeviceTypeInfo = devicetypestr;
          DeviceListView.Items[this.ActiveDeviceSelector].SubItems[1].Text = ActiveDevice.DeviceTypeInfo;

          DeviceListView.Items[this.ActiveDeviceSelector].SubItems[3].Text = DB_GetGUIstr(20010);
          DeviceListView.Items[ActiveDeviceSelector].BackColor = Color.LightGreen;
        }
        LOG_AddText(ActiveDevice.DeviceTypeInfo);
        LOG_AddDeviceTextAndEmptyLine(10532);	//config upload finished
        StateMachine ns = StateMachine.UploadProceeding;
        if (UpDownloadMode.GroupUploadModeNew == this.updownloadMode) {
          ns = StateMachine.GroupDeviceUploadProceeding;
        }
        SetStateMachine(ns);
      }

    }

    /// <summary>
    /// Handles CONFIG_DOWNLOAD_OK: stores param as LASTDLDATE in the device's settings file,
    /// colours the row by UlDlError and moves on. In firmware mode it starts the next device
    /// directly instead of going through FwpDl_CfgDlFinished.
    /// </summary>
    private void NOTIFY_DownloadFinished(int deviceid, int param) {
      LOG_AddDeviceTextAndEmptyLine(10501);
      c3Helper.WIN32_API_IniWrStr(c3Helper.StrCONFIG, "LASTDLDATE", param.ToString(), c3Helper.C3MGR_DeviceSettingsPath(deviceid));

      if (UlDlError) {
        DeviceListView.Items[ActiveDeviceSelector].SubItems[3].Text = DB_GetGUIstr(20001);
        DeviceListView.Items[ActiveDeviceSelector].BackColor = Color.Red;
      } else {
        DeviceListView.Items[ActiveDeviceSelector].SubItems[3].Text = DB_GetGUIstr(20000);
        DeviceListView.Items[ActiveDeviceSelector].BackColor = Color.LightGreen;
      }

      // With break-on-error a failed device ends the run; without it, even a red row moves on to
      // the next device.
      if (Break_On_ULDLError) {
        SetStateMachine(MODE_Is_FWPDownload() ? StateMachine.FwpDl_Finished : StateMachine.DownloadFinished);
      } else {
        if (MODE_Is_FWPDownload()) {
          if (ACTION_GetNextDeviceToFwpDownload(ActiveDeviceSelector))
            return;
          SetStateMachine(StateMachine.FwpDl_Finished);
        } else {
          SetStateMachine(StateMachine.DownloadProceeding);
        }
      }
    }

    /// <summary>
    /// Handles CONFIG_UPLOAD_ERROR. A plain upload stops at the first error. The firmware sequence
    /// carries on to FwpDl_CfgUlFinished and still sends the firmware. The scanned group upload
    /// finishes only with break-on-error and otherwise continues with the next row.
    /// </summary>
    private void NOTIFY_UploadError(int param) {
      LOG_AddDeviceErrorText(1000 + param);
      UlDlError = true;
      DeviceListView.Items[ActiveDeviceSelector].SubItems[3].Text = DB_GetERRstr(1);
      DeviceListView.Items[ActiveDeviceSelector].BackColor = Color.Red;
      StateMachine nstatus = StateMachine.UploadFinished;
      if (MODE_Is_FWPDownload()) {
        nstatus = StateMachine.FwpDl_CfgUlFinished;
      }

      if (UpDownloadMode.GroupUploadModeNew == this.updownloadMode) {
        if (Break_On_ULDLError) {
          nstatus = StateMachine.GroupDeviceUploadFinished;
        } else {
          nstatus = StateMachine.GroupDeviceUploadProceeding;
        }
      }
      SetStateMachine(nstatus);
    }

    private void NOTIFY_ConfigurationUploadStarted() {
      if (MODE_Is_FWPDownload()) {
        STATUS_SetYellowText(11024);		//config upload started
        LOG_AddDeviceText(11024);	//Upload gestartet...
      } else
        STATUS_SetYellowText(11024);		//Upload gestartet...
    }

    private void NOTIFY_UpOrDownloadFinished() {
      if (UpDownloadMode.DeviceUploadMode == this.updownloadMode) {
        if (!this.UlDlError)
          return;
      }
    }

    private void NOTIFY_ConfigurationDownloadStarted() {
      if (MODE_Is_FWPDownload()) {
        LOG_AddDeviceText(10500);	//Download gestartet...
      }
    }

    /// <summary>
    /// Handles FW_PACKAGE_DL_OK by its code. Code 0 is success and goes on to writing the
    /// configuration back. Code 1001 logs three notes, marks the row yellow and skips writing back.
    /// Any other code marks the row red and also skips writing back.
    /// </summary>
    private void NOTIFY_FwpDownloadFinished(int param) {
      StateMachine newstate = StateMachine.FwpDl_FwpDlFinished;
      if (param == 0) { //FWP_DL_OK
        LOG_AddDeviceText(11404);	//config download finished 
        DEVICE_SetStatusText(ActiveDeviceSelector, DB_GetGUIstr(20020), Color.LightGreen);
      } else {
        if (param == 1001) {  //1001 - MASTE - old version (transfer remarks)
          LOG_AddDeviceText(11404);
          LOG_AddDeviceText(11420);
          LOG_AddDeviceText(11421);
          DEVICE_SetStatusText(ActiveDeviceSelector, DB_GetGUIstr(20022), Color.Yellow);
          newstate = StateMachine.FwpDl_CfgDlFinished;

        } else {
          LOG_AddDeviceText(11405);
          newstate = StateMachine.FwpDl_CfgDlFinished;
          DEVICE_SetStatusText(ActiveDeviceSelector, DB_GetGUIstr(20021), Color.OrangeRed);
        }

      }

      LOG_AddEmptyLine();
      SetStateMachine(newstate);
    }

    /// <summary>
    /// Item actions need a selected row; the hint shows instead when none is selected.
    /// </summary>
    private void cmList_Opened(object sender, EventArgs e) {
      bool hit = DeviceListView.SelectedItems.Count > 0;
      this.contextMenuChangeComParams.Enabled = hit;
      this.contextMenuSelectFwp1.Enabled = hit;
      this.contextMenuSelectFwp2.Enabled = hit;
      // Select all and deselect all are hidden for lists of fewer than two rows, and this handler
      // never shows them again.
      if (DeviceListView.Items.Count < 2) {
        this.contextMenuSelectAll.Visible = false;
        this.contextMenuDeSelectAll.Visible = false;
      }
      this.contextMenuHint.Visible = !hit;
    }

    /// <summary>
    /// Applies one communication choice to all devices and rebuilds the rows to show it. The form
    /// stops being top-most while the choice dialog is open.
    /// </summary>
    private void cmenGroupComMode_Click(object sender, EventArgs e) {
      frmC3_Comm frmcomm = new frmC3_Comm();
      this.TopMost = false;
      if (frmcomm.ShowDialog() == DialogResult.OK) {
        Seldelio.Valmemex.Framework.FrameworkForm.COM_SelectC3Communication(this.DeviceList, frmcomm.COMM_GetSelectedMode(), frmcomm.COMM_GetSelectedComX(), frmcomm.TCP_PresetIpStr, frmcomm.TCP_ValidIpStr);
        this.DEVICE_BuildList();
      }
      frmcomm.Dispose();
      this.TopMost = true;

    }
    #region STATE_MACHINE
    /// <summary>
    /// decides the next state
    /// </summary>
    private void STATE_MACHINE() {
      // Handlers are tried in this order, and each ignores every state but its own, so at most one
      // does work per tick. A state without a handler falls through to the error line.
      if (ACTION_DownloadStarted())
        return;
      if (ACTION_DownloadProceeding())
        return;
      if (ACTION_DownloadFinished())
        return;
      if (ACTION_UploadStarted())  //Start
        return;
      if (ACTION_UploadProceeding())//device loop
        return;
      if (ACTION_UploadFinished())//end
        return;
      if (ACTION_GroupDeviceIdentificationStarted())
        return;
      if (ACTION_GroupDeviceIdentificationFinished())
        return;
      if (ACTION_GroupDeviceUploadStarted()) //Start
        return;
      if (ACTION_GroupDeviceUploadProceeding())//device loop
        return;
      if (ACTION_GroupDeviceUploadFinished())//end
        return;

      if (ACTION_FwpDl_Started()) return;
      if (ACTION_FwpDl_CfgUlFinished()) return;
      if (ACTION_FwpDl_FwpDlStarted()) return;
      if (ACTION_FwpDl_FwpDlFinished()) return;
      if (ACTION_FwpDl_CfgDlStarted()) return;
      if (ACTION_FwpDl_CfgDlFinished()) return;
      if (ACTION_FwpDl_Finished()) return;

      // Reached for a state with no handler, such as DialogInitialized or
      // WaitLoadingC3MgrInstance.
      LOG_AddErrorText("STATE MACHINE ERROR: undefined state");
    }
    #endregion

    /// <summary>
    /// Looks the text up through the helper and keeps the id and the result in last_GUIid and
    /// last_GUIstr.
    /// </summary>
    string DB_GetGUIstr(int guistrid) {
      if (guistrid == 11420) {
        Debug.WriteLine("--");
      }
      this.last_GUIid = guistrid;
      this.last_GUIstr = c3Helper.DbGetGuiStr(guistrid);
      return last_GUIstr;
    }
    string DB_GetERRstr(int errorstrid) {
      last_ERRORid = errorstrid;
      last_ERRORstr = c3Helper.DbGetErrorStr(errorstrid);
      return last_ERRORstr;
    }
  }
}
