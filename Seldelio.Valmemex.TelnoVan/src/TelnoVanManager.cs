#region Using

using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

using Seldelio.Valmemex.Framework;
using C3Mgr2HostControl;



#endregion

namespace Seldelio.Valmemex.TelnoVan {
    /// <summary>
    /// Device-manager plug-in that answers framework requests in Request() and keeps one docked
    /// TelnoVanDocumentForm per open device, tracked in c3Helper.OpenDocForms.
    /// </summary>
    public class TelnoVanManager: Seldelio.Valmemex.Framework.Plugin  {

        #region Attributes

        private string bmpFolderPath;
        private C3MgrHelper c3Helper;
        private static string TEXT_TelnoVanManagerPluginInit {
            get {
                return "COMPAX3 device family plugin initialised";
                }
            }

        #endregion



        public TelnoVanManager() {
            base.Id = 35001;            
            PluginType = PluginType.DeviceProvider;            
        }

        public override void Create(PluginContainer PluginContainer, Seldelio.Valmemex.Framework.IMessenger messenger) {
            base.Create(PluginContainer, messenger);            
            // base.DataPath is valid now !
            Debug.WriteLine("#DEV# TelnoVan Initialize " + base.DataPath.ToString() + " V" + this.GetType().Assembly.GetName().Version.ToString());
            Debug.WriteLine("      UserPath " + base.UserPath.ToString());

            // initialize helper class
            c3Helper = new C3MgrHelper(base.DataPath.ToString());

            // Pictures are looked up under DataPath, which is valid only after base.Create has
            // run.
            bmpFolderPath = base.DataPath.ToString() + @"\Pictures";
            // If the database does not open, the plug-in name and the container references on the
            // helper are never set, and later calls to the helper run without them.
            if (c3Helper.OpenDatabase()) {
                PluginManager.Log(c3Helper.DbGetEventStr(1));
                // historic initialization
                c3Helper.PAT_PluginContainer = PluginContainer;
                c3Helper.PatC3ManagerPlugin = this;
                base.Name = c3Helper.DbGetConstStr(2);
                } 
            }

        public override void Initialise(IMessenger messenger) {
            base.Initialise(messenger);
            }

        public override bool Finalise() {
            Debug.WriteLine("#DEV# Finalize");
            // Open forms are closed before base.Finalise so each one still gets its save and
            // unregister step while the container is still there.
            c3Helper.DOCFORM_CloseAllOpenForms();

            return base.Finalise();
            }

        public override void Close() {
            base.Close();
            Debug.WriteLine("#DEV# Close");
            }

        public override void SetLanguage(string languageIsoName) {
            base.SetLanguage(languageIsoName);
            // The helper gets the new language before the forms refresh, so each form rebuilds its
            // text in that language.
            c3Helper.MdbLanguageIsoName = languageIsoName;

            // Only forms still listed in OpenDocForms are updated; forms removed during closing
            // keep their old text.
            foreach (TelnoVanDocumentForm form in c3Helper.OpenDocForms) {
                form.GUI_SetNewLanguage();
                }
            }

        #region Handle Request Implementations

        private void NewDeviceDocumentForm(FrameworkEventArgs args) {
            // is done by the OPEN function: attention the new form has to be explicitly new for OpenDeviceDocument
            DOCFORM_OpenDeviceDocumentForm(true, args.Payload as Device);
            args.Result = Result.Success;
        }

        private void OpenDeviceDocumentForm(FrameworkEventArgs args) {
            // Any form number (the form's index in OpenDocForms) is reported as Success; a negative
            // number gives Failed.
            if (DOCFORM_OpenDeviceDocumentForm(false, args.Payload as Device) >= 0) {
                args.Result = Result.Success;
                } 
            else {
                args.Result = Result.Failed;
                }
            }

        // we activate an available device document (by handle directly)
        // or we create a new device document (letting the framework handle the docking handle)
        public int DOCFORM_OpenDeviceDocumentForm(bool newform, Device device) {

             // ensure properly defined project path: Find the device with that ID - save DevID with project path in the registry / windows user identity 
             c3Helper.PROJECT_SetProjectPath(device);


             // The new-form path never looks for an existing form for this device and never calls
             // LoadConfig, so each call adds another form to OpenDocForms.
             if (newform) {
                TelnoVanDocumentForm tmpC3DocumentForm = new TelnoVanDocumentForm();
                Debug.WriteLine("#DEV# NewDeviceDocumentForm " + device.Name+" ["+ device.Id.ToString()+"]");
                // Text and TabText both start as the device name; DeviceNameChanged later compares
                // Text against the name to decide whether to rename.
                tmpC3DocumentForm.TabText = tmpC3DocumentForm.Text = device.Name;                
                tmpC3DocumentForm.Device = device;
                tmpC3DocumentForm.Plugin = this;                
                // Subscribe to form events
                tmpC3DocumentForm.FormClosing += new FormClosingEventHandler(form_FormClosing);
                tmpC3DocumentForm.C3Helper = c3Helper;
                // The notification handler is attached before the form is registered, so messages
                // from the hosted instance reach C3MGR2_WmNotification from the start.
                tmpC3DocumentForm.C3MgrInstance.C3MGR2_WmNotify += new C3Mgr2HostPanel.WmNotifyHandler(C3MGR2_WmNotification);
                tmpC3DocumentForm.C3MgrInstance.C3MGR2_InstanceLaunched+=new C3Mgr2HostPanel.NotifyLaunchingC3MgrFinishedHandler(tmpC3DocumentForm.FinishStartingProgramInstance);
                PluginContainer.RegisterDockContent(tmpC3DocumentForm, WeifenLuo.WinFormsUI.Docking.DockState.Document, true);
                // The value returned by Add becomes DocFormNo, and that is what this method
                // returns; ExportDevice and ImportDevice treat a negative number as failure.
                tmpC3DocumentForm.DocFormNo = c3Helper.OpenDocForms.Add(tmpC3DocumentForm);

                // trigger a refresh of the project part in the storage path
                c3Helper.PROJECT_SaveDeviceInformation(device);               
                return tmpC3DocumentForm.DocFormNo;
                }
            else {
                TelnoVanDocumentForm tmpDeviceDocForm = c3Helper.DOCFORM_FindDeviceDocument(device);                
                Debug.WriteLine("#DEV# OpenDeviceDocumentForm "+ device.Name + " [" + device.Id.ToString() + "]");
                // Did not find an open handle for this device (Id)
                if (tmpDeviceDocForm == null) {
                    // So create and populate new document
                    tmpDeviceDocForm = new TelnoVanDocumentForm();
                    tmpDeviceDocForm.TabText = tmpDeviceDocForm.Text = device.Name;                    
                    tmpDeviceDocForm.Device = device;
                    tmpDeviceDocForm.Plugin = this;                
                    // Subscribe to form events
                    tmpDeviceDocForm.FormClosing += new FormClosingEventHandler(form_FormClosing);
                    tmpDeviceDocForm.C3Helper = c3Helper;
                    tmpDeviceDocForm.C3MgrInstance.C3MGR2_WmNotify += new C3Mgr2HostPanel.WmNotifyHandler(C3MGR2_WmNotification);                   
                    tmpDeviceDocForm.C3MgrInstance.C3MGR2_InstanceLaunched+=new C3Mgr2HostPanel.NotifyLaunchingC3MgrFinishedHandler(tmpDeviceDocForm.FinishStartingProgramInstance);
                    // LoadConfig runs before the form is registered and listed, so the docked
                    // window shows up with its configuration already loaded.
                    tmpDeviceDocForm.LoadConfig();
                    PluginContainer.RegisterDockContent(tmpDeviceDocForm, WeifenLuo.WinFormsUI.Docking.DockState.Document, true);
                    tmpDeviceDocForm.DocFormNo = c3Helper.OpenDocForms.Add(tmpDeviceDocForm);
                    return tmpDeviceDocForm.DocFormNo;
                    }
                else {
                    // A form that is already open is only brought to the front, and its existing
                    // number is returned without registering it again.
                    tmpDeviceDocForm.Activate();
                    return tmpDeviceDocForm.DocFormNo;
                    }
                }
            } 


        #region C3Manager Implementation

        // Plugin WIKI Help for this manager is db accessible via the WIKI item number from the form       
        public override void ShowHelp() {
            c3Helper.ExeStartC3Helper(HelpParam.HelpWiki);          
            }

        
        private void SaveDeviceDocumentForm(FrameworkEventArgs args) {
            Debug.WriteLine("#DEV# SaveDeviceDocumentForm");
            // search open doc forms ...
            Device device = args.Payload as Device;
            TelnoVanDocumentForm tmpDocForm = c3Helper.DOCFORM_FindDeviceDocument(device);

            // Failed is the default; only a form that is found and saves without problems turns it
            // into Success.
            args.Result = Result.Failed;
            if (tmpDocForm != null) {
                if (tmpDocForm.SaveConfig()) {
                    args.Result = Result.Success;
                    }
                }
            }


        // TelnoVanDocumentForm recieve Close.DeviceDocumentForm Request from VALMEMEX-Framework by FrameworkEvent
        private void CloseDeviceDocumentForm(FrameworkEventArgs args) {
            Device device = args.Payload as Device;
            Debug.WriteLine("#DEV# CloseDeviceDocumentForm " + device.Name);
            TelnoVanDocumentForm tmpDocForm = c3Helper.DOCFORM_FindDeviceDocument(device);

            // If the form is still open, close it and terminate the c3 Manager
            if (tmpDocForm != null) {                
                // We will ask the DocForm if it is possible to close - the SaveConfig() will query for un-saved programs
                if (tmpDocForm.CloseIfPossible()) {
                    args.Result = Result.Success;                                     
                    }                
                else {
                    // Canceled tells the framework the form refused to close; a device with no
                    // open form counts as closed and gets Success.
                    args.Result = Result.Canceled;
                    }
                }
            else {
                args.Result = Result.Success;
                }
            }

        // TelnoVanDocumentForm Closing Event handler
        void form_FormClosing(object sender, FormClosingEventArgs e) {
            TelnoVanDocumentForm tmpC3DocumentForm = sender as TelnoVanDocumentForm;
            // A disabled form refuses to close, so SaveConfig, removal from OpenDocForms and
            // unregistering are all skipped and the form stays listed until a later close gets
            // through.
            if (tmpC3DocumentForm.Enabled == false) {
                e.Cancel = true; // it will re-closed again !
                } 
            else {
                Debug.WriteLine("#DEV# FormClosing");
                // The save runs before the form leaves OpenDocForms and the dock container; its
                // result is not checked, so the close goes ahead even if saving fails.
                tmpC3DocumentForm.SaveConfig();

                // unlist from linked list
                c3Helper.OpenDocForms.Remove(tmpC3DocumentForm);
                PluginContainer.UnRegisterDockContent(tmpC3DocumentForm);
                }
            }
        private void DiscardDeviceDocumentForm(FrameworkEventArgs args) {
            // search open doc forms ...
            Debug.WriteLine("#DEV# DiscardDeviceDocumentForm");
            // Discard always answers Canceled and leaves any open form untouched.
            args.Result = Result.Canceled;
            }

        private void GetDeviceTypes(FrameworkEventArgs args) {
            ArrayList tmpDeviceTypes = new ArrayList();
            string tmpDescription = c3Helper.DbGetConstStr(1);
            // Exactly one type, Id 1, is offered, so GetDeviceType succeeds only for 1.
            tmpDeviceTypes.Add(new DeviceType(1, tmpDescription, DeviceCategory.ServoDrive, this));
            args.Payload = tmpDeviceTypes;
            args.Result = Result.Success;
            }

        // One Device Type i.e. COMPAX3
        private void GetDeviceType(FrameworkEventArgs args) {
            // Payload has to be a boxed int here, otherwise the cast throws; it is read before
            // GetDeviceTypes, which replaces Payload with the list.
            int requiredDeviceType = (int) args.Payload;
            GetDeviceTypes(args);
            if (args.Result == Result.Success) {
                ArrayList deviceTypes = args.Payload as ArrayList;
                foreach (DeviceType deviceType in deviceTypes) {
                    if (deviceType.Id == requiredDeviceType) {
                        args.Payload = deviceType;
                        args.Result = Result.Success;
                        return;
                        }
                    }
                }
            // When no type matches, the result is Failed and Payload still holds the list of types,
            // not a single type.
            args.Result = Result.Failed;
            return;
            }

        private void DeviceNameChanged(FrameworkEventArgs args) {
        // not specific to TelnoVan Plugin !
            Debug.WriteLine("#DEV# DeviceNameChanged");
            Device device = args.Payload as Device;

            TelnoVanDocumentForm tmpDocForm = c3Helper.DOCFORM_FindDeviceDocument(device);
            if (tmpDocForm != null) {
                // The rename happens only when the tab text differs from the device name, so the
                // IPC call to the running instance is skipped when nothing has changed.
                if (tmpDocForm.Text != device.Name) {
                    // item 1) the VALMEMEX GUI representation
                    tmpDocForm.Text = device.Name;
                    tmpDocForm.TabText = device.Name; // Framework stuff
                    // item 2) the active OGC3 instance
                    tmpDocForm.C3MgrInstance.IPC_PRJ_SetDeviceName(device.Name, device.Id);                    
                    }
                args.Result = Result.Success;
                }
            else {
                // No open form for the device gives Canceled rather than Failed.
                args.Result = Result.Canceled;
                }
            }

        // Adds the device download items (configuration, firmware) to the menu; each item carries the menu's "Tag"
        private void PopulateDeviceDownloadMenu(FrameworkEventArgs args) {
            Debug.WriteLine("#DEV# PopulateDeviceDownloadMenu");
            ToolStripDropDownItem tmpMenu = args.Payload as ToolStripDropDownItem;

            ToolStripMenuItem tmpDownloadCfg = new ToolStripMenuItem();
            tmpDownloadCfg.Name = tmpDownloadCfg.Text = c3Helper.DbGetGuiStr(10601);
            // Each sub-item copies the parent menu's Tag; the click handlers expect an ICollection
            // of devices there, and new ArrayList(null) throws ArgumentNullException if the Tag is
            // not one.
            tmpDownloadCfg.Tag = tmpMenu.Tag;
            tmpDownloadCfg.Click += new EventHandler(downloadDeviceConfiguration_Click);
            tmpMenu.DropDownItems.Add(tmpDownloadCfg);

            
            ToolStripMenuItem tmpDownloadFW = new ToolStripMenuItem();
            tmpDownloadFW.Name = tmpDownloadFW.Text = c3Helper.DbGetGuiStr(10602);
            tmpDownloadFW.Tag = tmpMenu.Tag;
            tmpDownloadFW.Click += new EventHandler(downloadDeviceFirmware_Click);
            tmpMenu.DropDownItems.Add(tmpDownloadFW);
            }

        // Gets a C3 device from a menu's tag and downloads its configuration to the drive
        private void downloadDeviceConfiguration_Click(object sender, EventArgs e) {
            Debug.WriteLine("#DEV# DownloadDeviceConfiguration");
            ToolStripMenuItem tmpDownloadCfg = sender as ToolStripMenuItem;
            // A Tag that is not an ICollection turns into null here and makes the ArrayList
            // constructor below throw.
            ICollection tmpDevices = tmpDownloadCfg.Tag as ICollection;
            c3Helper.DLG_UpDownload(new ArrayList(tmpDevices), C3UpDownloadDialog.UpDownloadMode.DeviceDownloadMode);
            Debug.WriteLine("#DEV# DownloadDeviceConfiguration Finished");
            }

        // Gets a C3 device from a menu's tag and downloads its firmware to the drive
        private void downloadDeviceFirmware_Click(object sender, EventArgs e) {
            Debug.WriteLine("#DEV# DownloadDeviceFirmware");
            ToolStripMenuItem tmpDownloadFW = sender as ToolStripMenuItem;
            ICollection tmpDevices = tmpDownloadFW.Tag as ICollection;            
            c3Helper.DLG_UpDownload(new ArrayList(tmpDevices), C3UpDownloadDialog.UpDownloadMode.DeviceFirmwareDownloadMode);
            Debug.WriteLine("#DEV# DownloadDeviceFirmware Finished");
            }

        // sort device array for C3 ports by gpio number
        private ArrayList SortDevice(ICollection devices) {
            ArrayList tmpDeviceArr = new ArrayList(devices);
            ArrayList tmpDeviceSortArr = new ArrayList();            
            return tmpDeviceSortArr;
            }


        // the group download procedure (for group members) is opening the up/download dialog
        // attention: the dialog is modal here - the call returns when it is closed
        private void DownloadGroup(FrameworkEventArgs args) {
            Debug.WriteLine("#DEV# DownloadGroup");
            ICollection devices = args.Payload as ICollection;
            // we will call the dialog's action routine here: the dialog shows the results in its log
            c3Helper.DLG_UpDownload(new ArrayList(devices), C3UpDownloadDialog.UpDownloadMode.GroupDownloadMode);
            Debug.WriteLine("#DEV# DownloadGroup finished");
            args.Result = Result.Success;
            }

        // emulate invocation of our device manager as the standard NewDevice Wizard's start engine
        public FrameworkEventArgs CreateNewDevice() {
            // The device type is built the same way as in GetDeviceTypes, Id 1 with the same
            // description, so the wizard gets the type this plug-in lists.
            string tmpDescription = c3Helper.DbGetConstStr(1);
            Object newtype = new DeviceType(1, tmpDescription, DeviceCategory.ServoDrive, this);
            
            FrameworkEventArgs args = new FrameworkEventArgs(Command.CreateDevice, newtype);
            PluginContainer.Request(this, args);
            // The command and its result are logged for every call, including failed or cancelled
            // ones.
            PluginManager.Log(Name + ": Message '" + args.Command.ToString() + "' returned:" + args.Result.ToString());
            return args;
            }

        // inplace invoke of the standard NewDevice wizard for "upload" functions
        private void UploadGroup(FrameworkEventArgs args) {
        Debug.WriteLine("#DEV# UploadGroup");
            ICollection devices = args.Payload as ICollection;
            // A null or non-collection Payload makes this constructor throw ArgumentNullException.
            ArrayList tmpDevices = new ArrayList(devices);
            if (c3Helper.DLG_UpDownload(tmpDevices, C3UpDownloadDialog.UpDownloadMode.GroupUploadMode)) {
            // Since we cannot map objects - we close the dialog - but what about functionality for users - if the uploaded project was a new project...
            } else {
            }
        // Canceled is returned whatever the dialog reports.
        args.Result = Result.Canceled;
        }
        private void UploadGroupNew(FrameworkEventArgs args) {
            Debug.WriteLine("#DEV# UploadGroupNew");
            FrameworkEventArgs evargs = CreateNewDevice();

            // The upload dialog opens only when the NewDevice request succeeds; either way the
            // framework gets Canceled.
            if (evargs.Result == Result.Success) {
                // Add the new device to the arraylist for sorting and upload
                Device newdevice = evargs.Payload as Device;
                ArrayList tmpDevices = new ArrayList();
                tmpDevices.Add(newdevice); 
                if (c3Helper.DLG_UpDownload(tmpDevices, C3UpDownloadDialog.UpDownloadMode.GroupUploadModeNew)) {

                    }
                }
            args.Result = Result.Canceled;
            }

        // inplace invoke of the standard NewDevice wizard for "upload" functions
        private void UploadDevice(FrameworkEventArgs args) {
            Debug.WriteLine("#DEV# UploadDevice");
            Device device = args.Payload as Device;
            ArrayList tmpDevices = new ArrayList();
            tmpDevices.Add(device);
            if (c3Helper.DLG_UpDownload(tmpDevices, C3UpDownloadDialog.UpDownloadMode.DeviceUploadMode)) {
                }
            else {
                }
            // Success is returned whatever the dialog reports.
            args.Result = Result.Success;
            }

        private void UploadDeviceNew(FrameworkEventArgs args) {
            Debug.WriteLine("#DEV# UploadDeviceNew");
            Device device = args.Payload as Device;
            ArrayList tmpDevices = new ArrayList();
            tmpDevices.Add(device);
            if (c3Helper.DLG_UpDownload(tmpDevices, C3UpDownloadDialog.UpDownloadMode.DeviceUploadMode)) {
                }
            else {
                }
            args.Result = Result.Success;
            }

        // export from the LIVE project to the INACTIVE project
        private void ExportDevice(FrameworkEventArgs args) {
            // integrated project workflow requires the device
            Debug.WriteLine("#DEV# ExportDevice");
            // Failed stays the result unless the form is found and the export returns true.
            args.Result = Result.Failed;
            Device device = args.Payload as Device;
            // Opening first makes sure a form exists for the device; the open routine returns only
            // a number, so the form is looked up again afterwards.
            if (DOCFORM_OpenDeviceDocumentForm(false, device) < 0) {
                }
            else {
                TelnoVanDocumentForm tmpDocForm = c3Helper.DOCFORM_FindDeviceDocument(device, 5000);
                if (tmpDocForm != null) {                    
                    if (tmpDocForm.C3MGR_ExportConfiguration(0)) {
                        args.Result = Result.Success;
                        }
                    }
                }
            }

        // import from the INACTIVE project to the LIVE project        
        private void ImportDevice(FrameworkEventArgs args) {
            // integrated project workflow requires the device
            Debug.WriteLine("#DEV# ImportDeviceNew");
            // Failed stays the result unless the form is found and the import returns true.
            args.Result = Result.Failed;
            Device device = args.Payload as Device;
            if (DOCFORM_OpenDeviceDocumentForm(false, device) < 0) {
                }
            else {
                TelnoVanDocumentForm tmpDocForm = c3Helper.DOCFORM_FindDeviceDocument(device, 5000);
                if (tmpDocForm != null) {                    
                    if (tmpDocForm.C3MGR_ImportConfiguration(0)) {
                        args.Result = Result.Success;
                        }
                    }
                }
            }

        private void GetDevicePicture(FrameworkEventArgs args) {
            Debug.WriteLine("#DEV# GetDevicePicture");
            args.Result = Result.Failed;
            Device device = args.Payload as Device;
            string tmpDevTypeStr = c3Helper.PROJECT_GetDeviceTypeStr(device);

            if (args.Command == Command.GetDeviceSmallBitmapImage) {
                // For a small picture, a type string longer than 3 characters maps to its first 3
                // characters plus ".JPG", so a 5-character type string gives "<first 3>.JPG" under
                // DEVICES.
                if (tmpDevTypeStr.Length>3) {
                    args.Payload = bmpFolderPath + @"\DEVICES\" + tmpDevTypeStr.Substring(0, 3).ToString() + ".JPG";
                    }
                //Specific
                if (!File.Exists(args.Payload.ToString())) {
                    //Generic group
                    args.Payload = bmpFolderPath + @"\DEVICES\C3Family.jpg";
                    }
                // Success is given only if a file exists on disk; the large picture below is
                // reported as Success without checking the file.
                if (File.Exists(args.Payload.ToString())) {
                    args.Result = Result.Success;
                    }
                }
            else if (args.Command == Command.GetDeviceLargeJPEGImage) {
                args.Payload = bmpFolderPath + @"\DEVICES\C3.jpg";
                args.Result = Result.Success;
                }
            }

        private void C3MGR2_WmNotification(object source, C3Mgr2HostPanel.WmNotifyArgs e) {           
             // IntPtr.ToInt32 throws OverflowException in a 64-bit process when WParam or LParam
             // does not fit in an int.
             c3Helper.WM_NOTIFY_InterpretC3MGrNotifyMessage(e.HostPanelID, e.MsgFromC3Mgr.WParam.ToInt32(), e.MsgFromC3Mgr.LParam.ToInt32());
            }

        #endregion

        #endregion

        #region Framework Overrides

        // This method receives all FrameworkEventArgs.Command.??? - WindowEvents and hands the requests over to the related DeviceDocForm or to the Framework
        public override void Request(object sender, System.EventArgs e) {
            
            // Event arguments of any other type are ignored, and no Result is set.
            FrameworkEventArgs args = e as FrameworkEventArgs;
            if (args == null) {
                return;
                }

            switch (args.Command) {
                case Command.NewDevice: {
                    NewDeviceDocumentForm(args);
                    break;
                    }
                // This is a concrete implementation of Framework ManageOpenDevice message pair 
                case Command.OpenDevice: {
                    OpenDeviceDocumentForm(args);
                    break;
                    }
                case Command.SaveDevice: {
                    SaveDeviceDocumentForm(args);
                    break;
                    }
                case Command.CloseDevice: {
                    CloseDeviceDocumentForm(args);
                    break;
                    }
                case Command.DiscardDevice: {
                    DiscardDeviceDocumentForm(args);
                    break;
                    }
                case Command.GetDeviceTypes: {
                    GetDeviceTypes(args);
                    break;
                    }
                case Command.GetDeviceType: {
                    GetDeviceType(args);
                    break;
                    }
                case Command.DeviceNameChanged: {
                    DeviceNameChanged(args);
                    break;
                    }
                case Command.PopulateDeviceDownloadMenu: {
                    PopulateDeviceDownloadMenu(args);
                    break;
                    }
                case Command.UploadGroup: {
                    UploadGroup(args);
                    break;
                    }
                case Command.UploadGroupNew: {
                    UploadGroupNew(args);
                    break;
                    }
                case Command.UploadDevice: {
                    UploadDevice(args);
                    break;
                    }
                case Command.UploadDeviceNew: {
                    UploadDeviceNew(args);
                    break;
                    }
                case Command.ExportDevice: {
                    ExportDevice(args);
                    break;
                    }
                case Command.ImportDevice: {
                    ImportDevice(args);
                    break;
                    }
                case Command.GetDeviceSmallBitmapImage: {
                    GetDevicePicture(args);
                    break;
                    }
                case Command.GetDeviceLargeJPEGImage: {
                    GetDevicePicture(args);
                    break;
                    }
                default: 
                    Debug.WriteLine("#DEV# Request command: "+args.Command.ToString());
                    // Unknown or Unsupported event from the Framework
                    args.Result = Result.Canceled;
                    break;
                }
            }

        #endregion
        }

    /// <summary>
    /// Helper class for timer events
    /// </summary>
    public class TimerTag {
        /// <summary>
        /// Holds a device ID and a function ID, both fixed when it is created, for use as a timer's
        /// tag.
        /// </summary>
        private int deviceID;
        private int functionID;

        public TimerTag(int deviceid, int functionid) {
            deviceID = deviceid;
            functionID = functionid;
            }

        #region Properties
        public int DeviceID {
            get {
                return deviceID;
                }
            }

        public int FunctionID {
            get {
                return functionID;
                }
            }
        #endregion
        }

}//namespace
