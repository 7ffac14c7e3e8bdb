/*
 * Hosts an external configuration program for one device inside a document form and keeps the
 * device's communication settings, device type and project file in step with it. When the form is
 * first shown, C3MGR_StartInstance finds and launches the program with the form disabled; a
 * one-second timer then embeds it and calls FinishStartingProgramInstance, which re-enables the
 * form. The C3MGR2 panel's communication properties act as the shared cache.
 * LoadDeviceConfiguration fills them from the device settings file, the dialog and
 * COMM_SetKomParams push them to the running instance, C3MGR_GetComParams reads them back, and
 * SaveDeviceConfiguration writes them out again. The C3Helper property must be set before the form
 * is loaded or shown, since almost every step goes through that helper, and defining DEBUG keeps
 * each Debug.WriteLine call in this file compiled in whatever the build configuration.
 */
#define DEBUG
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using Seldelio.Valmemex.TelnoVan.Properties;
using Seldelio.Valmemex.Framework;

namespace Seldelio.Valmemex.TelnoVan
{
    public partial class TelnoVanDocumentForm : DocumentForm
    {
        /// <summary>
        /// Timer mode that StartTimer stores in systimer.Tag. StatusTimerEvent acts only on ticks
        /// that carry this value, so any other mode leaves the timer stopped after a single tick.
        /// </summary>
        private const int STATE_InstanceStartedPhase1 = 10;
        /// <summary>
        /// Passed as an error-text id to C3mgrSetErrorText when the executable that was found fails
        /// the version check, so that text appears in red in the status bar.
        /// </summary>
        private const int STATE_ForceClose = 100;

        /// <summary>
        /// Handed to the host through the DeviceMenuItems override. It is built from both the File
        /// and the Options drop-down items, so it includes menuComParams and menuFilePrint1 but not
        /// menuFilePrint2.
        /// </summary>
        private ToolStripItemCollection deviceMenuItems;
        private int docFormNo;
        private bool hasOpenComPort;
        /// <summary>
        /// Together with updownloadIsActive, this flag decides in EnableDisableForm whether the
        /// whole form is disabled. The property setters only store the value, so callers must call
        /// EnableDisableForm afterwards for a change to take effect.
        /// </summary>
        private bool wizardIsActive;
        private bool updownloadIsActive;
        
        
        private TelnoVanManager PAT_C3Manager;
        private C3MgrHelper c3Helper;
        /// <summary>
        /// Holds the device type string. LoadDeviceConfiguration reads it from the device settings
        /// file, C3MGR_GetSelectedDeviceType overwrites it in place through a ref argument, and
        /// PROJECT_GetDeviceTypeStr returns it.
        /// </summary>
        private string c3DeviceType;
        // mode bits for timer
        private bool C3Mgr2_Instance_Started1 = false;
        /// <summary>
        /// Set only by FinishStartingProgramInstance. Once it is true, the next timer tick hides
        /// the counter label and leaves the timer off.
        /// </summary>
        private bool C3Mgr2_Instance_Started2 = false;
        /// <summary>
        /// Counts the startup timer ticks seen so far; embedding happens on the tick that raises it
        /// to 2.
        /// </summary>
        private int C3Mgr2_Instance_Counter = 0;

        /// <summary>
        /// Set to true once the instance has started. SaveConfig clears it after a successful save,
        /// and it is also cleared when the instance closes by itself.
        /// </summary>
        bool modified = false;
        
        public TelnoVanDocumentForm()
        {
            // Must run first, because the collection below and EnableDisableForm use the controls
            // created by the designer.
            InitializeComponent();
            
            // The collection is owned by C3FileToolStrip, the same strip that FileToolStrip
            // returns.
            this.deviceMenuItems = new ToolStripItemCollection(
                this.C3FileToolStrip,
                new ToolStripItem[] {
                    this.menuFileImport,
                    this.menuFileOpenTemplate,
                    this.menuFileSeparator1,
                    this.menuFileExport,
                    this.menuFileSeparator2,
                    this.menuFileLinkFwp,
                    this.menuFileLinkFwp2,
                    this.menuFileSeparator3,
                    this.menuComParams,
                    this.menuFileSeparator4,
                    this.menuFilePrint1
                }
          );

            hasOpenComPort = false;
            wizardIsActive = false;
            updownloadIsActive = false;
            // With both flags just cleared, this leaves the form enabled and takes the status
            // branch for Errorid.Nothing.
            EnableDisableForm();
        }
       

        #region Properties
        
        public int DocFormNo
        {
            get { return this.docFormNo; }
            set { this.docFormNo = value; }
        }
        
      
        public Boolean COMM_HasOpenComPort
        {
            get { return hasOpenComPort; }
            set { hasOpenComPort= value; }
        }

        
        public Boolean C3MGR_WizardIsActive
        {
            get { return wizardIsActive; }
            set { wizardIsActive = value; }
        }

  
        public Boolean C3MGR_UpDownloadIsActive
        {
            get { return updownloadIsActive; }
            set { updownloadIsActive = value; }
        }

       
        public TelnoVanManager C3ManagerPlugin
        {
            set { this.PAT_C3Manager = value; }
        }

       
        public bool Modified
        {
            get { return modified; }
            set { modified = value; }
        }

       
        public C3Mgr2HostControl.C3Mgr2HostPanel C3MgrInstance
        {
            get { return C3MGR2; }
        }
        #endregion Properties
        
        #region Device menus
        public override ToolStripItemCollection DeviceMenuItems
        {
            get { return this.deviceMenuItems; }
        }
        #endregion Device menus
        
        #region File toolstrip
        public override ToolStrip FileToolStrip
        {
            get { return this.C3FileToolStrip; }
        }
        #endregion File toolstrip

         #region  Communication 
 
       
        /// <summary>
        /// CommMode 3 is treated as TCP throughout this file. COMM_SetKomParams uses mode 2 to
        /// switch on the modem, and every other value takes the plain serial path.
        /// </summary>
        public bool COMM_UseTCPConnection
        {
            get { return (this.C3MGR2.CommMode == 3); }
        }

        /// <summary>
        /// Reports whether the configured serial port can be used right now. With TCP there is no
        /// port to test, so it returns true at once.
        /// </summary>
        public bool COMM_Check_ComPort()
        {
            string comName;
            bool exists;
            if (this.COMM_UseTCPConnection)
            {
                return true;
            }

            // Builds the OS port name from the cached number, e.g. port 4 gives "COM4", which
            // matches the form of the names SerialPort.GetPortNames returns.
            comName = string.Format("COM{0}", this.COMM_GetComPortNo);
            exists = false;
            foreach (string s in SerialPort.GetPortNames())
            {
                if (s == comName.ToString())
                {
                    exists = true;
                    break;
                }
            }
            if (exists == false)
            {
                return exists;
            }
            
            // A port that exists may still be held by another program, so it is opened and closed
            // once. Any exception, such as access being denied, counts as unavailable.
            try
            {
                SerialPort port = new SerialPort(comName);
                port.Open();
                port.Close();
            }
            catch
            {
                return false;
            }
            
            return true;
        }
        #endregion Communication

        #region Configuration
        /// <summary>
        /// Fills the panel's communication properties, plus the device's type and communication
        /// text, from the device settings file. Only the branch for the stored mode is read, so
        /// with mode 3 ComPortNo keeps its earlier value, and otherwise TcpIpAdr and TcpPort keep
        /// theirs. Missing keys fall back to mode 1, address "?", port 44822, COM port 0, RS485
        /// address 0 and gateway 0.
        /// </summary>
        private void LoadDeviceConfiguration()
        {
            string file = c3Helper.C3MGR_DeviceSettingsPath(this.Device);
            string section = this.c3Helper.StrCOM; // [COM]

            this.C3MGR2.CommMode = this.c3Helper.WIN32_API_IniRdInt(section, this.c3Helper.StrKomMode, 1, file);
            if (this.C3MGR2.CommMode == 3)
            {
                this.C3MGR2.TcpIpAdr = this.c3Helper.WIN32_API_IniRdStr(section, this.c3Helper.StrIpAdr, "?", file);
                // 44822 is the default parameter here
                this.C3MGR2.TcpPort = this.c3Helper.WIN32_API_IniRdInt(section, this.c3Helper.StrTcpPort, 44822, file);
            }
            else
            {
                this.C3MGR2.ComPortNo = this.c3Helper.WIN32_API_IniRdInt(section, this.c3Helper.StrCOMPORTNO, 0, file);
            }
            this.C3MGR2.ComRs485Adress = this.c3Helper.WIN32_API_IniRdInt(section, this.c3Helper.StrRS485ADR, 0, file);
            this.C3MGR2.ComUsegateway = this.c3Helper.WIN32_API_IniRdInt(section, this.c3Helper.StrGATEWAY, 0, file);

            this.c3DeviceType = this.c3Helper.WIN32_API_IniRdStr(this.c3Helper.StrDevice, this.c3Helper.StrDEVICETYPE, "", file); // [DEVICE]
            this.Device.DeviceTypeInfo = this.c3DeviceType;

            this.Device.CommunicationInfo = this.c3Helper.COMM_GetKomStr(this.Device);

            Debug.WriteLine("#DEVFORM# LoadDeviceConfiguration " 
                + this.c3DeviceType + " " + this.Device.CommunicationInfo);
        }

        /// <summary>
        /// Optionally saves the project, then writes the device's identity and communication
        /// settings to the settings file under the same keys LoadDeviceConfiguration reads. A
        /// failed project save shows message 299 and makes the result false, but the settings below
        /// are still written.
        /// </summary>
        private bool SaveDeviceConfiguration(Boolean saveC3MgrProject)
        {
            bool saved = true;
            string section = c3Helper.StrDevice;
            string file = c3Helper.C3MGR_DeviceSettingsPath(this.Device);

            if (saveC3MgrProject)
            {
                // The type is taken from the running instance and written before the project save,
                // so the settings file records it even if that save fails.
                string deviceType = this.C3MGR2.IPC_PRJ_GetC3DeviceTypeStr();
                this.c3Helper.WIN32_API_IniWrStr(section, this.c3Helper.StrDEVICETYPE, deviceType, file);
                this.Device.DeviceTypeInfo = deviceType;

                Debug.WriteLine("#DEVFORM# Save C3Mgr2 project " + deviceType);
                
                if (!this.C3MGR2.IPC_PRJ_SaveAsProject(c3Helper.C3MGR_ProjectPath(this.Device)))
                {
                    Debug.WriteLine("#DEVFORM# ERROR saving C3Mgr2 project " + deviceType);
                    
                    c3Helper.ERROR_ShowMessageBox(2, 299);
                    saved = false;
                }
                else
                {
                }
            }

            // store device type path in general device config file
            this.c3Helper.WIN32_API_IniWrStr(section, "Name", this.Device.Name.ToString(), file);
            this.c3Helper.WIN32_API_IniWrStr(section, "DeviceId", this.Device.Id.ToString(), file);
            this.c3Helper.WIN32_API_IniWrStr(section, "GroupId", this.Device.GroupId.ToString(), file);

            section = this.c3Helper.StrCOM; // [COM]
            this.c3Helper.WIN32_API_IniWrStr(section, this.c3Helper.StrKomMode, this.C3MGR2.CommMode.ToString(), file);
            // Same branch as in the loader: only the keys for the current mode are written, and
            // keys left in the file from the other mode stay as they were.
            if (this.C3MGR2.CommMode == 3)
            {
                this.c3Helper.WIN32_API_IniWrStr(section, this.c3Helper.StrIpAdr, this.C3MGR2.TcpIpAdr, file);
                this.c3Helper.WIN32_API_IniWrStr(section, this.c3Helper.StrTcpPort, this.C3MGR2.TcpPort.ToString(), file);
            }
            else
            {
                this.c3Helper.WIN32_API_IniWrStr(section, this.c3Helper.StrCOMPORTNO, this.C3MGR2.ComPortNo.ToString(), file);
            }
            this.c3Helper.WIN32_API_IniWrStr(section, this.c3Helper.StrRS485ADR, this.C3MGR2.ComRs485Adress.ToString(), file);
            this.c3Helper.WIN32_API_IniWrStr(section, this.c3Helper.StrGATEWAY, this.C3MGR2.ComUsegateway.ToString(), file);

            // The communication text is rebuilt through the device-based overload after the file
            // has been written.
            this.Device.CommunicationInfo = this.COMM_GetKomStr();

            Debug.WriteLine("#DEVFORM# SaveDeviceConfiguration");
            return saved;
        }

        #endregion Configuration
       
        #region Form Status

        /// <summary>
        /// Disables the whole form while a wizard or an upload/download is running. In either of
        /// those cases the GUI status shows the Doing_Wizard text; otherwise the status is cleared.
        /// </summary>
        public void EnableDisableForm()
        {
            this.Enabled = !this.C3MGR_WizardIsActive && !this.C3MGR_UpDownloadIsActive;
            if (this.Enabled)
            {
                GUI_SetGuiStatus((int)Errorid.Nothing);
            }
            else
            {
                GUI_SetGuiStatus((int)Errorid.Doing_Wizard);
            }
        }

        /// <summary>
        /// Tries to close the form.
        /// If status of form is enabled it will be closed otherwise the
        /// close operation will be rejected
        /// </summary>
        /// <returns>true if the form was closed</returns>
        public bool CloseIfPossible()
        {
            if (this.Enabled == true)
            {
                this.Close();
                return true;
            }
            else
            {
                Debug.WriteLine("#DEVFORM# Close rejected (Maybe wizard active)");
                this.c3Helper.ERROR_ShowMessageBox(1, 1401, this.Device.Name);
                return false;
            }
        }

        /// <summary>
        /// Ids below 1 clear the label and restore the form's background. Any other id is looked up
        /// in the GUI string table and shown on yellow.
        /// </summary>
        public void GUI_SetGuiStatus(int guistrid)
        {
            if (guistrid < 1)
            {
                this.lblGuiStatus.Text = string.Empty;
                this.lblGuiStatus.BackColor = this.BackColor;
            }
            else
            {
                this.lblGuiStatus.Text = this.c3Helper.DbGetGuiStr(guistrid);
                this.lblGuiStatus.BackColor = Color.Yellow;
            }
        }
        #endregion Form Status
        
        #region Load/Save
        
        public void LoadConfig()
        {
            Debug.WriteLine("#DEVFORM# LOAD");
            LoadDeviceConfiguration();
        }

        /// <summary>
        /// IsSaved comes from SaveDeviceConfiguration with the project save turned on, and modified
        /// stays true only when that save failed, so a failed save leaves the document dirty.
        /// </summary>
        public bool SaveConfig()
        {
            Debug.WriteLine("#DEVFORM# SAVE " + this.Device.Id.ToString());
            this.IsSaved = SaveDeviceConfiguration(true);
            this.modified = (this.IsSaved == false);
            return this.IsSaved;
        }

        public void CloseConfig()
        {
            Debug.WriteLine("#DEVFORM# CLOSE " + this.Device.Id.ToString());
        }

        #endregion Load/Save
       
        #region C3Mgr

        public C3MgrHelper C3Helper
        {
            set { c3Helper = value; }
        }

        /// <summary>
        /// Resolves an error-text id to its string and shows it through the string overload below.
        /// </summary>
        private void C3mgrSetErrorText(int errortextid)
        {
            C3mgrSetErrorText(c3Helper.DbGetErrorStr(errortextid));
        }
        /// <summary>
        /// Logs the text and traces it, then shows it in red in the status bar. Refresh repaints at
        /// once, so the message appears even while the caller keeps the UI thread busy.
        /// </summary>
        private void C3mgrSetErrorText(string errortext)
        {
            PluginManager.Log(errortext);
            Debug.WriteLine(errortext);
            this.lblStatus.Text = errortext;
            this.lblStatus.BackColor = Color.Red;
            this.Refresh();
        }

        /// <summary>
        /// Shows the text and sets Enabled to the opposite of disableform, so passing false
        /// re-enables the form.
        /// </summary>
        public void GUI_ShowLabelStatusText(int textid, bool disableform)
        {
            GUI_ShowLabelStatusText(textid);
            this.Enabled = !disableform;
        }

        /// <summary>
        /// For Errorid.Nothing, only the text is cleared and the background keeps its current
        /// colour. Any other id is looked up in the event string table and shown on yellow with an
        /// immediate repaint.
        /// </summary>
        public void GUI_ShowLabelStatusText(int textid)
        {
            if (textid == (int)Errorid.Nothing)
            {
                this.lblStatus.Text = string.Empty;
            }
            else
            {
               string s = c3Helper.DbGetEventStr(textid);
               Debug.WriteLine(s);
               this.lblStatus.Text = s;
               this.lblStatus.BackColor = Color.Yellow;
               this.Refresh();
            }
        }

        /// <summary>
        /// Finds and launches the external program for this device. It returns true once the launch
        /// succeeds, leaving the form disabled until the timer finishes the start. On any failure
        /// the status bar shows an error and the method returns false.
        /// </summary>
        bool C3MGR_StartInstance()
        {
            GUI_SetLanguageStrings();
            GUI_ShowLabelStatusText(2);

            Debug.WriteLine("#DEVFORM#  StartInstance " + DocFormNo.ToString() + " -> " + Device.Name.ToString());

            // The first candidate is C3MGR2.EXE in the parent of the startup folder; e.g. a
            // startup folder ...\bin gives ...\C3MGR2.EXE.
            string exepath = System.IO.Path.Combine(
                Directory.GetParent(Application.StartupPath).ToString(),
                "C3MGR2.EXE"
            );

            if (!File.Exists(exepath))
            {
                // If that file is missing, the registry lookup may replace exepath through the ref
                // argument. The File.Exists test below decides the outcome either way.
                if (C3MGR2.WIN32_API_TraceRegistryForC3MgrPath(ref exepath))
                {
                }
            }
            
            if (File.Exists(exepath))
            {
                // On a version mismatch the method returns before Enabled is touched, so the form
                // keeps its current state.
                if (C3MGR2.WIN32_API_FileVersionIsWrong(exepath))
                {
                    C3mgrSetErrorText(STATE_ForceClose);
                    return false;
                }
                // The device id and project path are put on the panel before the launch, and the
                // form is disabled so that no menu can be used while the instance is starting.
                this.c3Helper.C3MGR_ExePath = exepath;
                this.C3MGR2.DeviceID = this.Device.Id;
                this.C3MGR2.ProjectPath = c3Helper.C3MGR_ProjectPath(this.Device);
                Enabled = false;
                
                if (C3MGR2.C3MGR2_StartInstance(exepath, c3Helper.MdbLanguageIsoName))
                {
                    return true;
                }
                else
                {
                    Enabled = true;
                    // When the launch fails, the not-found text is shown with the tried path
                    // appended to it.
                    C3mgrSetErrorText(c3Helper.DbGetErrorStr((int)Errorid.TheC3managerFileIsNotFound) + exepath); 
                    return false;
                }
            }
            else
            {
                C3mgrSetErrorText((int)Errorid.TheC3managerFileIsNotFound); 
                Enabled = true;
                return false;
            }
        }
            
        /// <summary>
        /// Retrieve value of the C3 Manager timeout setting
        /// </summary>
        public uint C3MGR_GetTimeoutValue()
        {
            // Reads TimeOut from the SYSTEM section of the instance's ini file, defaulting to
            // 1000, and casts the result to uint.
            return (uint)this.C3MGR2.Compax3IniRdInt("SYSTEM", "TimeOut", 1000);
        }
        /// <summary>
        /// Set value of the C3 Manager timeout setting
        /// </summary>
        public void C3MGR_SetTimeoutValue(uint newvalue)
        {
            this.C3MGR2.Compax3IniWrStr("SYSTEM", "TimeOut", newvalue.ToString());
        }
        /// <summary>
        /// Queries the running instance for each communication value and copies each result back
        /// into the panel properties, so afterwards the cache matches the instance. If a query
        /// fails, the port number and device address become 0, the TCP port becomes 0, and the IP
        /// address is updated only when its query succeeds. Numeric answers go through Int32.Parse,
        /// which throws on non-numeric text.
        /// </summary>
        public C3MGR_Settings C3MGR_GetComParams()
        {
            Debug.WriteLine("#DEVFORM#  retrieving communication settings");
            C3MGR_Settings cs = new C3MGR_Settings(C3MGR_GetTimeoutValue());
            cs.KomComPortNo = 0;
            string buffer = "1";
            if (C3MGR2.IPC_GetSystemInfo((int)IPC_GetSystemInfoID.IPC_GetComportNo, ref buffer))
            {
                cs.KomComPortNo = Int32.Parse(buffer);
            }
            this.C3MGR2.ComPortNo = cs.KomComPortNo;

            buffer = "0";
            cs.KomDeviceAdr = 0;
            if (this.C3MGR2.IPC_GetSystemInfo((int)IPC_GetSystemInfoID.IPC_GetC3DeviceNo, ref buffer))
            {
                cs.KomDeviceAdr = Int32.Parse(buffer);
            }
            this.C3MGR2.ComRs485Adress = cs.KomDeviceAdr;
            
            cs.CommMode = this.C3MGR2.IPC_GetSystemInfo((int)IPC_GetSystemInfoID.IPC_GetCommMode);
            this.C3MGR2.CommMode = cs.CommMode;

            // Called for its side effect of refreshing the c3DeviceType field from the instance.
            C3MGR_GetSelectedDeviceType();

            buffer = c3Helper.DBGetSystemConstStr((int)SystemConstID.DefaultIpAdr);

            if (this.C3MGR2.IPC_GetSystemInfo((int)IPC_GetSystemInfoID.IPC_GetC3IpAdr, ref buffer))
            {
                cs.TCP_IpAdr = buffer;
                this.C3MGR2.TcpIpAdr = buffer;
            }

            cs.TCP_Port = 0;
            buffer = "0";
            if (this.C3MGR2.IPC_GetSystemInfo((int)IPC_GetSystemInfoID.IPC_GetTcpPort, ref buffer))
            {
                cs.TCP_Port = Int32.Parse(buffer);
            }
            this.C3MGR2.TcpPort = cs.TCP_Port;

            return cs;
        }
        #endregion C3Mgr
        #region C3Mgr Timer

        /// <summary>
        /// Second half of the start sequence, run from the timer after embedding. It fills the
        /// status labels, tells the instance the device name, id and common project path, then
        /// marks the start as complete and re-enables the form.
        /// </summary>
        public void FinishStartingProgramInstance()
        {
            Debug.WriteLine("#DEVFORM#  Finishing starting instance..");
            this.lblC3MgrVersion.Text = this.C3MGR2.ProgramVersion;
            GUI_ShowCommSettings(this.Device);
            GUIShowFwpSettings();
            this.C3MGR2.IPC_PRJ_SetDeviceName(this.Device.Name, this.Device.Id);
            this.C3MGR2.IPC_WrCFGStrValue((int)CfgStrID.IPC_CFGSTR_ProjectPath, c3Helper.EME_CommonProjectPath());
            this.C3MGR2.C3MGR2_SetCompax3IniPath();
            GUI_ShowLabelStatusText((int)Errorid.Nothing);

            // Setting this flag before re-enabling the form makes the next timer tick hide the
            // counter and leave the timer off.
            C3Mgr2_Instance_Started2 = true;
            this.Enabled = true;
        }

        /// <summary>
        /// The mode travels in Tag because StatusTimerEvent reads it back with an int cast, so Tag
        /// must hold a boxed int whenever the timer runs.
        /// </summary>
        void StartTimer(int interval, int mode)
        {
            systimer.Tag = mode;
            systimer.Interval = interval;
            systimer.Enabled = true;
        }

        void StatusTimerEvent(Object sender, EventArgs e)
        {
            // The timer is stopped on entry and restarted only on the waiting path, so each tick
            // is fully handled before the next one can arrive.
            this.systimer.Enabled = false;
            if ((int)this.systimer.Tag == STATE_InstanceStartedPhase1)
            {
                if (C3Mgr2_Instance_Started2)
                {
                    this.lblSysTimer.Visible = false;
                }
                else
                {
                    // Trace with the 1000 ms interval: tick 1 sets the counter to 1 and blinks.
                    // Tick 2 sets it to 2, embeds the instance, finishes the start and restarts
                    // the timer. Tick 3 sees Started2, hides the label and leaves the timer off.
                    this.C3Mgr2_Instance_Counter++;
                    this.lblSysTimer.Text = this.C3Mgr2_Instance_Counter.ToString();
                    // Toggles between yellow and the normal control colour on each tick while the
                    // start is still pending.
                    if (this.lblSysTimer.BackColor == Color.Yellow)
                    {
                        this.lblSysTimer.BackColor = System.Drawing.SystemColors.Control;
                    }
                    else
                    {
                        this.lblSysTimer.BackColor = Color.Yellow;
                    }

                    // if 2 seconds passed, embed the instance and finish starting
                    if (this.C3Mgr2_Instance_Counter > 1)
                    {
                        this.C3MGR2.C3MGR2_EmbedToForm();
                        this.FinishStartingProgramInstance();
                    }
                    // Restarted even after finishing, so that one more tick runs and hides the
                    // label.
                    this.systimer.Enabled = true;
                }
            }
        }
        #endregion C3Mgr Timer
       
        #region C3Mgr Dialogs

       
       
        /// <summary>
        /// Refreshes the cached port number from the instance when the query succeeds, then formats
        /// it through the helper. If the query fails, the old cached number is used.
        /// </summary>
        string C3MGR_GetSelectedComPort()
        {
            string buffer = "1";
            if (this.C3MGR2.IPC_GetSystemInfo((int)IPC_GetSystemInfoID.IPC_GetComportNo, ref buffer))
            {
                this.C3MGR2.ComPortNo = Int32.Parse(buffer);
            }
 
            return c3Helper.COMM_GetCOMxStr(this.C3MGR2.ComPortNo);
        }

        /// <summary>
        /// Reads the selected type straight into c3DeviceType. If the read fails, the error is only
        /// traced and whatever the call left in the field is returned.
        /// </summary>
        string C3MGR_GetSelectedDeviceType()
        {
            if (!this.C3MGR2.IPC_RdCFGStrValue((int)CfgStrID.IPC_GetSelectedDeviceType, ref c3DeviceType, ""))
            {
                Debug.WriteLine("#DEVFORM#  ERROR C3Mgr->GetSelectedDeviceType");
            }
            return c3DeviceType.ToString();
        }

        /// <summary>
        /// Builds the communication text from the cached panel values, but uses the RS485 address
        /// supplied by the caller instead of the stored one.
        /// </summary>
        public string COMM_GetKomStr(int RS485adr)
        {
            return c3Helper.COMM_GetKomStr(this.C3MGR2.ComPortNo, RS485adr, this.C3MGR2.ComUsegateway, this.C3MGR2.CommMode, this.C3MGR2.TcpIpAdr);
        }

        public string COMM_GetKomStr()
        {
            return c3Helper.COMM_GetKomStr(this.Device);
        }

        public string PROJECT_GetDeviceTypeStr()
        {
            return c3DeviceType;
        }

        /// <summary>
        /// Relabels this form's menus first, then passes the helper's language name on to the
        /// running instance.
        /// </summary>
        public void GUI_SetNewLanguage()
        {
           this.GUI_SetLanguageStrings();
           this.C3MGR2.IPC_GUI_SetLanguage(c3Helper.MdbLanguageIsoName);
        }


        #endregion C3Mgr Dialogs
        
      
      
        #region InstanceEvents
        public override void UpdateUI()
        {
        }

        #endregion InstanceEvents

        #region Event Handler
        /// <summary>
        /// Starting the instance here rather than in Load means the form is already on screen, with
        /// its status text visible, while the launch runs.
        /// </summary>
        private void TelnoVanDocumentForm_Shown(object sender, EventArgs e)
        {
           
            C3Mgr2_Instance_Started1 = C3MGR_StartInstance();

            if (C3Mgr2_Instance_Started1)
            {
                modified = true; // force update if already compax3 project exists
                // Only a successful launch starts the timer. After a failure, the form stays as
                // C3MGR_StartInstance left it.
                StartTimer(1000, STATE_InstanceStartedPhase1);
            }
        }

       
        
       
       
        private void menuToolsC3SysInfo_Click(object sender, EventArgs e)
        {
            c3Helper.ExeStartC3SysInfo(0);
        }

        private void menuToolsC3ProfileViewer_Click(object sender, EventArgs e)
        {
            c3Helper.ExeStartC3ProfileViewer();
        }

        private void menuToolsC3Helper_Click(object sender, EventArgs e)
        {
            c3Helper.ExeStartC3Helper(0);
        }

        private void GUI_ShowCommSettings(Device device)
        {
            this.lblComStatus.Text = c3Helper.COMM_GetKomStr(device);
        }

        /// <summary>
        /// Shows the linked firmware package name if its file exists in the firmware folder.
        /// Otherwise the link key in the device settings is cleared and the label is emptied, so a
        /// package whose file is gone no longer stays linked.
        /// </summary>
        private void GUIShowFwpSettings()
        {
            string filename = c3Helper.PROJECT_GetFwpFilenameStr(this.Device);
            string path = c3Helper.EME_FirmwarePath(filename);
            if (File.Exists(path))
            {
                this.lblFWPStatus.Text = filename;
            }
            else
            {
                c3Helper.WIN32_API_IniWrStr(c3Helper.StrDevice, c3Helper.StrFWP, "", this.Device);
                this.lblFWPStatus.Text = "";
            }
        }

        /// <summary>
        /// Every menu text and tooltip comes from the helper's GUI string table. That is why this
        /// runs before the launch and again on each language change.
        /// </summary>
        private void GUI_SetLanguageStrings()
        {
            this.menFile.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_Device);
           
            this.menuDebugFileSave.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_SaveFile);
            this.menuFileImport.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_Import);
            this.menuFileOpenTemplate.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_OpenTemplate);
            this.menuFileExport.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_Export);
            this.menuFileLinkFwp.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_FirmwareLink);
            this.menuFileLinkFwp2.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_FirmwareLibraryLink);

            this.menuOptions.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_Options);
            this.menuComParams.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_CommunicationParams);

            this.menuTools.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_Tools);
           
            this.menuToolsC3MotorManager.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_MotorManager);
            this.menuToolsC3HydraulicsManager.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_HydraulicsManager);
            this.menuToolsC3ProfileViewer.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_ProfileViewer);
            this.menuToolsC3SysInfo.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_Sysinfo);
            this.menuToolsC3Helper.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_Helper);

            this.menuDEBUG.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_Debug);
            this.menuHelp.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_Help);

            this.menuOnline.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_Online);
           
            this.menShowC3MgrVersion.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_ShowC3MgrVersion);
            this.menuC3MgrStarthelp.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_StartC3MgrHelp);
            this.menuHelpHelper.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_Helper);
            this.menuFilePrint1.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_C3Survey);
            this.menuFilePrint2.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_PrintPreview);
           
            this.lblComStatus.ToolTipText = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_ComParams);
            this.menuC3KnowledgeBase.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_Knowledgebase);
            this.menuAdministration.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_Administration);
            this.menuFirmwarePackageManaging.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_ManageFwp);
            this.menuIEC61131ProjectsManaging.Text = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_ManageIEC);
            this.btnOptimization.ToolTipText = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_PageOptimize);
            this.btnWizard.ToolTipText = this.c3Helper.DbGetGuiStr((int)GuiStrID.C3MGR_GuiStr_CompleteWizard);

        }
      
        private void menuComParams_Click(object sender, EventArgs e)
        {
            DLG__EditKomParams(string.Empty, 0);
        }

        /// <summary>
        /// Convenience overload that passes in a fresh settings object, which the caller never gets
        /// to see.
        /// </summary>
        public Boolean DLG__EditKomParams(string text, int mode)
        {
            C3MGR_Settings cs_set = new C3MGR_Settings();
            return DLG__EditKomParams(text, mode, ref cs_set);
        }

        /// <summary>
        /// Seeds cs from the panel cache and the instance timeout, lets the helper's dialog edit
        /// it, and applies the result only on OK. Because cs is passed by ref, the caller sees the
        /// values as the dialog left them.
        /// </summary>
        public Boolean DLG__EditKomParams(string text, int mode, ref C3MGR_Settings cs)
        {
            cs.CommMode = this.C3MGR2.CommMode;
            cs.KomTimeOut = C3MGR_GetTimeoutValue();
            cs.KomComPortNo = this.C3MGR2.ComPortNo;
            cs.KomDeviceAdr = this.C3MGR2.ComRs485Adress;
            cs.KomUseGateWay = this.C3MGR2.ComUsegateway;
            cs.TCP_IpAdr = this.C3MGR2.TcpIpAdr;
            cs.TCP_Port = this.C3MGR2.TcpPort;
            
            DialogResult result = c3Helper.DLG_EditKomParams(this.Device, ref cs, text, string.Empty, mode);
            if (result == DialogResult.OK)
            {
                COMM_SetKomParams(cs);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Pulls the current settings from the instance rather than pushing them, then saves them
        /// to the project and refreshes the communication label.
        /// </summary>
        public void COMM_NotifyComPortChanges()
        {
            c3Helper.PROJECT_SaveKomParams(this.Device, C3MGR_GetComParams());
            GUI_ShowCommSettings(this.Device);
        }

        /// <summary>
        /// Copies the edited values into the panel cache and writes the timeout to the instance's
        /// ini file. The modem flag is reset to 0 and set to 1 only for mode 2, so switching away
        /// from mode 2 turns the modem off.
        /// </summary>
        public void COMM_SetKomParams(C3MGR_Settings cs)
        {
            this.C3MGR2.ComPortNo = cs.KomComPortNo;
            this.C3MGR2.ComRs485Adress = cs.KomDeviceAdr;
            this.C3MGR2.ComUsegateway = cs.KomUseGateWay;
            this.C3MGR2.CommMode = cs.CommMode;
            this.C3MGR2.TcpIpAdr = cs.TCP_IpAdr;
            this.C3MGR2.ComUseModem = 0;
            this.C3MGR2.TcpPort = cs.TCP_Port;
            C3MGR_SetTimeoutValue(cs.KomTimeOut);
            if (this.C3MGR2.CommMode == 2)
            {
                this.C3MGR2.ComUseModem = 1;
            }
            this.COMM_SetKomParams();
        }

        /// <summary>
        /// Pushes the cached settings to the instance: mode 3 uses the TCP call, and any other mode
        /// sets the serial port and the modem flag. The values are then read back and saved, so the
        /// project stores what the instance reports rather than what was requested.
        /// </summary>
        public void COMM_SetKomParams()
        {
            if (this.C3MGR2.CommMode == 3)
            {
                Debug.WriteLine("IPC Set C3MGR TCP");
                this.C3MGR2.IPC_COM_UseTcpConnection(this.C3MGR2.TcpIpAdr, this.C3MGR2.TcpPort, this.C3MGR2.ComRs485Adress, this.C3MGR2.ComUsegateway);
            }
            else
            {
                
                Debug.WriteLine("IPC Set C3MGR COM");
                this.C3MGR2.IPC_COM_SetComPort(this.C3MGR2.ComPortNo, this.C3MGR2.ComRs485Adress, this.C3MGR2.ComUsegateway);
                this.C3MGR2.IPC_COM_UseModemConnection(this.C3MGR2.ComUseModem > 0);
            }
            c3Helper.PROJECT_SaveKomParams(this.Device, this.C3MGR_GetComParams());
            GUI_ShowCommSettings(this.Device);
        }

        /// <summary>
        /// retrieve cached communications port information
        /// </summary>
        public int COMM_GetComPortNo
        {
            // Returns the cached number without asking the instance. C3MGR_GetComParams and
            // C3MGR_GetSelectedComPort are what refresh it.
            get
            {
                return this.C3MGR2.ComPortNo;
            }
        }
        public int COMM_GetComRS485Adr()
        {
            return this.C3MGR2.ComRs485Adress;
        }

        public string[] COMM_GetValidComPorts()
        {
            return this.C3MGR2.IPC_COM_GetValidComports();
        }

        /// <summary>
        /// returns true if current ComPort is no longer available
        /// </summary>
        public bool COMM_ComPortIsNotAvailable
        {
            // Compares against the port names the instance reports, formatted with a space, e.g.
            // "COM 4" for port 4, and an empty list counts as unavailable. This differs from
            // COMM_Check_ComPort, which asks the OS instead.
            get
            {
                if (this.C3MGR2.CommMode == 3)
                    return false; // we are using TCP -> no need to manage ComPort -> everything is okay

                string[] comPorts = COMM_GetValidComPorts();
                string currentComPort = string.Format("COM {0}", this.C3MGR2.ComPortNo);
                foreach (string s in comPorts)
                {
                    if (currentComPort == s)
                    {
                        return false; // currently used port is okay
                    }
                }

                return true; // currently used port is no longer available
            }
        }

        #endregion Event Handler

        private void TelnoVanDocumentForm_Load(object sender, EventArgs e)
        {
            Debug.WriteLine("#DEVFORM# Form Load");
        }
        private void menuFileImport_Click(object sender, EventArgs e)
        {
            C3MGR_ImportConfiguration(0);
        }

        /// <summary>
        /// Lets the user pick a project file and loads it into the instance, returning false if the
        /// dialog is cancelled. The start folder is kept under FILE/IMPORT in the live-data ini
        /// file and defaults to ".".
        /// </summary>
        public Boolean C3MGR_ImportConfiguration(int mode)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = this.c3Helper.WIN32_API_IniRdStr("FILE", "IMPORT", ".", c3Helper.LiveDataPath);
            dialog.Title = c3Helper.DbGetGuiStr(10100);
            dialog.Filter = c3Helper.DbGetConstStr(1000);
            dialog.FilterIndex = 1;
            dialog.Multiselect = false;
            dialog.RestoreDirectory = false; // force to use dialog.InitialDirectory

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // load new project
                this.C3MGR2.IPC_PRJ_ResetModifiedFlag();
                this.C3MGR2.IPC_PRJ_LoadProject(dialog.FileName);

                // The file's folder is stored and read back as the next InitialDirectory.
                this.c3Helper.WIN32_API_IniWrStr("FILE", "IMPORT", Path.GetDirectoryName(dialog.FileName), c3Helper.LiveDataPath);

                // Puts a new line in front of the existing description, holding the import text,
                // the current time, the file path and the old device name in brackets. The name is
                // replaced only afterwards, so the brackets keep the old name; importing a file
                // named Axis1.ext, for example, renames the device to Axis1.
                this.Device.Description = c3Helper.DbGetGuiStr(10101) + "  " + DateTime.Now.ToString() + "  " + dialog.FileName + " [" + Device.Name + "]" + Environment.NewLine + this.Device.Description;
                this.Device.Name = System.IO.Path.GetFileNameWithoutExtension(dialog.FileName);
                
                // Read after the load, so the device type reflects the imported project.
                this.Device.DeviceTypeInfo = this.C3MGR2.IPC_PRJ_GetC3DeviceTypeStr();
               
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Saves the current project under a name the user chooses. If the target is not writable,
        /// a message is shown and the name is logged, but the method still returns true, since true
        /// means only that the dialog was confirmed.
        /// </summary>
        public Boolean C3MGR_ExportConfiguration(int mode)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.InitialDirectory = this.c3Helper.WIN32_API_IniRdStr("FILE", "EXPORT", ".", c3Helper.LiveDataPath);
            dialog.Title = c3Helper.DbGetGuiStr(10150);
            dialog.Filter = c3Helper.DbGetConstStr(1000);
            dialog.FilterIndex = 1;
            dialog.RestoreDirectory = false; // force to use dialog.InitialDirectory

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string filename = dialog.FileName;
                if (c3Helper.FILE_FilePathIsWritable(filename))
                {
                    this.C3MGR2.IPC_PRJ_SaveAsProject(filename);
                    // The folder is remembered only when the path passed the writability check.
                    this.c3Helper.WIN32_API_IniWrStr("FILE", "EXPORT", Path.GetDirectoryName(filename), c3Helper.LiveDataPath);
                }
                else
                {
                    c3Helper.ERROR_ShowMessageBox(2, 201);
                    PluginManager.Log(c3Helper.DbGetErrorStr(201));
                    PluginManager.Log(filename);
                }
                return true;
            }
            else
                return false;
        }

        private void TelnoVanDocumentForm_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {

        }

        /// <summary>
        /// With CheckOnClick set, Checked already holds the new state when Click fires, so the
        /// version label follows the menu's tick mark.
        /// </summary>
        private void menShowC3MgrVersion_Click(object sender, EventArgs e)
        {
            this.lblC3MgrVersion.Visible = this.menShowC3MgrVersion.Checked;
        }

        private void downloadKonfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.C3MGR2.IPC_ONLINE_DoDownloadCompleteConfiguration(7, this.Device.Name, this.Device.Id))
            {
            }
        }

        private void uLGeräteidentifikationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.C3MGR2.IPC_ONLINE_DoDeviceIdentification())
            {
            }
        }

       

        private void lblComStatus_Click(object sender, EventArgs e)
        {
            DLG__EditKomParams(string.Empty, 0);
        }

        /// <summary>
        /// this method is used in case of user closed C3Mgr from inside the program
        /// </summary>
        public void ERROR_C3MgrInstanceWasKilledOrClosed()
        {
            // Clears the unsaved state before closing, because the instance that held the project
            // is gone.
            this.modified = false;
            this.IsSaved = true;
            this.Close();
        }

        private void menuFileExport_Click(object sender, EventArgs e)
        {
            C3MGR_ExportConfiguration(0);
        }

        
        /// <summary>
        /// A value of 1 shows the communication label in green; any other value restores the form's
        /// background.
        /// </summary>
        public void EVENT_COMPORT_STATUS(int open)
        {
            if (open == 1)
            {
                this.lblComStatus.BackColor = Color.LightGreen;
            }
            else
            {
                this.lblComStatus.BackColor = this.BackColor;
            }

        }

        private void menuToolsC3MotorManager_Click(object sender, EventArgs e)
        {
            // Hands the helper the instance's process id and language id, along with 0.
            c3Helper.ExeStartC3MotorManager(C3MGR2.C3MGR2_GetProcessID(), C3MGR2.C3MGR2_GetLanguageID(), 0);
        }

        private void menuToolsC3HydraulicsManager_Click(object sender, EventArgs e)
        {
            c3Helper.ExeStartC3HydraulicsManager(C3MGR2.C3MGR2_GetProcessID(), C3MGR2.C3MGR2_GetLanguageID(), 0);
        }

        private void menuOnlineStartC3MOptimizeScreen_Click(object sender, EventArgs e)
        {
            c3Helper.C3M_OpenOptimizeScreen(this.Device);
        }

        private void startCenterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.C3MGR2.IPC_ONLINE_DoStartCenter(0);
        }

        private void menuDebugFileSave_Click(object sender, EventArgs e)
        {
            C3MGR2.IPC_PRJ_SaveProject();
        }

        private void openComPortToolStripMenuItem_Click(object sender, EventArgs e)
        {
            C3MgrInstance.IPC_COM_OpenComPort();
        }

        private void menuFileLinkFwp_Click(object sender, EventArgs e)
        {
            // Mode 0 imports and links a package and mode 1 links one from the library, matching the
            // two menu texts. The label is refreshed afterwards in both cases.
            c3Helper.IMPORT_ImportFirmwarePackage(0, this.Device);
            this.GUIShowFwpSettings();
        }
        private void menuFileLinkFwp2_Click(object sender, EventArgs e)
        {
            c3Helper.IMPORT_ImportFirmwarePackage(1, this.Device);
            this.GUIShowFwpSettings();
        }

        private void toolStripComboBox1_Click(object sender, EventArgs e)
        {
            
            // This drop-down box, labelled Close ComPort, closes the instance's port each time it
            // is clicked.
            C3MgrInstance.IPC_COM_CloseComPort();
            

        }

        private void showComSettingsDialogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            C3MgrInstance.IPC_COM_ShowComSettingsDialog();
        }

        private void menuC3MgrStarthelp_Click(object sender, EventArgs e)
        {
            C3MgrInstance.IPC_CHM_StartHelpFile();
        }

        private void menuHelpHelper_Click(object sender, EventArgs e)
        {
            c3Helper.ExeStartC3Helper(0);
        }

        private void menuFilePrint1_Click(object sender, EventArgs e)
        {
            C3MGR2.IPC_PRINT_OVERVIEW();
        }

        private void c3NetScanToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The helper's C3NetScan field is passed by ref, so the call can store a value into
            // it.
            c3Helper.ExeStartProcess(c3Helper.GetC3NetScanPath(), "", ref c3Helper.C3NetScan);
        }

        private void menuFilePrint2_Click(object sender, EventArgs e)
        {
            C3MGR2.IPC_PRINT_PREVIEW();
        }

        private void menuC3KnowledgeBase_Click(object sender, EventArgs e)
        {
            // The address comes from the system constant table, keyed by Errorid.C3_KNOWLEDGEBASE.
            string address = c3Helper.DBGetSystemConstStr((int)Errorid.C3_KNOWLEDGEBASE);
            // Mono cannot start an address itself; the desktop's opener hands it to the browser.
            if (Type.GetType("Mono.Runtime") != null)
                Process.Start("xdg-open", address);
            else
                Process.Start(address);
        }

        private void menuFirmwarePackageManaging_Click(object sender, EventArgs e)
        {
            // The label is refreshed afterwards because managing packages may remove the linked
            // file, in which case GUIShowFwpSettings unlinks it.
            c3Helper.MANAGE_FWP_FILES(this.Device);
            this.GUIShowFwpSettings();
        }

        private void menuIEC61131ProjectsManaging_Click(object sender, EventArgs e)
        {
            c3Helper.MANAGE_IEC_PROJECTS(this.Device);
        }

        private void btnOptimization_Click(object sender, EventArgs e)
        {
            // The form stays disabled, with the optimization status shown, until the call returns;
            // both are then reset.
            this.Enabled = false;
            GUI_SetGuiStatus((int)Errorid.Doing_Optimization);
            this.C3MGR2.IPC_GUI_StartOptimization();
            GUI_SetGuiStatus((int)Errorid.Nothing);
            this.Enabled = true;
        }

        private void btnWizard_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            this.C3MGR2.IPC_PRJ_StartCompleteWizard();
            this.Enabled = true;
        }

        private void menuFileOpenTemplate_Click(object sender, EventArgs e)
        {
            // The form is disabled only while the template call runs.
            this.Enabled = false;
            this.C3MGR2.IPC_PRJ_OpenTemplate();
            this.Enabled = true;
        }
    }

   
}
