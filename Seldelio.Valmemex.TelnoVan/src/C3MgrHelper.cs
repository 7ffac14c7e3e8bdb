/*
 * Connects the plugin's document forms to four kinds of backing store: an OLE DB database of
 * localized strings and system constants, per-device DeviceSettings.INI files plus a shared
 * livedata.ini, the project's common EME folders, and companion programs started from the
 * manager's bin folder. Numeric notifications from running manager instances go through
 * WM_NOTIFY_InterpretC3MGrNotifyMessage, which either hands them to an open up/download dialog or
 * dispatches them by id range to the matching document form; some actions are deferred through a
 * WinForms timer. Every lookup by device or device id searches the shared openDocForms list, so
 * only devices with an open form are found. The DBGet methods expect an already open connection,
 * while DoSQLCmd opens and closes it itself. EME paths only become meaningful after
 * PROJECT_SetProjectPath has stored a project root.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;

using Seldelio.Valmemex.Framework;

namespace Seldelio.Valmemex.TelnoVan
{
    /// <summary>
    /// Only the datapath constructor creates the database connection and resolves the manager
    /// executable; after the parameterless one mdbCon stays null, so every database-backed method,
    /// including the program path lookups, throws a NullReferenceException.
    /// </summary>
    public class C3MgrHelper 
    {

        /// <summary>
        /// Win32 INI file API: WritePrivateProfileString returns nonzero on success, and
        /// GetPrivateProfileString copies at most size minus one characters into result and returns
        /// how many it copied.
        /// </summary>
        [DllImport("kernel32", SetLastError = true)]
        static extern int WritePrivateProfileString(String section, String key, String value, String fileName);

        [DllImport("kernel32", SetLastError = true)]
        static extern int GetPrivateProfileString(String section, String key, String defaultValue, StringBuilder result, int size, String fileName);

        // ############ Databse related variables ###################################################


        private string                 mdbFilePath;
        private string                 mdbConnectionStr;
        /// <summary>
        /// Column name DBGetStr reads the text from; ResetInterface sets it to "EN", and DBGetStr
        /// falls back to the "EN" column whenever the chosen column is empty for a row.
        /// </summary>
        private string                 mdbLanguageIsoName;
        /// <summary>
        /// Points at livedata.ini beside the database file; the INI overloads that take neither a
        /// device nor a file path read and write here, for example the remembered import folders.
        /// </summary>
        private string                 liveDataPath;
        /// <summary>
        /// Created by ResetInterface and only read and iterated in this class; entries arrive
        /// through the OpenDocForms getter, which hands out this same list.
        /// </summary>
        private ArrayList              openDocForms;
        /// <summary>
        /// Tracks only calls made through OpenDatabase and CloseDatabase; it is not updated if the
        /// connection is opened or closed in some other way.
        /// </summary>
        private bool                   mdbIsOpen          = false;
        private OleDbConnection        mdbCon             = null;

        // ############ maximum length of all windows settings keys in inifiles  #####################

        private int                    maxSize            = 250;

        //################ Path Management ################################################################

        private string                 c3mgrExePath;
        /// <summary>
        /// Both this and c3mgrDbPath are derived each time C3MGR_ExePath is set; GetProgramPath
        /// resolves companion programs inside this bin folder.
        /// </summary>
        private string                 c3mgrBinPath;
        private string                 c3mgrDbPath;
        /// <summary>
        /// Project root stored by PROJECT_SetProjectPath; until then it is null, which makes
        /// EME_CommonProjectPath return an empty string.
        /// </summary>
        private string                 valmemexProjectPath;

        //################ Path Management ################################################################

        private System.Diagnostics.Process C3SysInfo            = null;
        private System.Diagnostics.Process C3Helper             = null;
        private System.Diagnostics.Process C3ProfileViewer      = null;
        private System.Diagnostics.Process C3MotorManager       = null;
        private System.Diagnostics.Process C3HydraulicsManager  = null;
        public  System.Diagnostics.Process C3NetScan            = null;

        /// <summary>
        /// do not use anywhere, since this is a HACK for PP  
        /// </summary>
        private Device                 theDevice                = null;

        /// <summary>
        /// Used to notify VALMEMEX framework of an user action from a C3 Plugin, 
        /// like "Edit Komm params" etc
        /// </summary>
        private TelnoVanManager         patC3ManagerPlugin       = null;

        private PluginContainer        pluginContainer          = null;

        /// <summary>
        /// Used to notify VALMEMEX framework of an user action from a C3 Plugin, 
        /// like "Edit Komm params" etc
        /// </summary>
        public TelnoVanManager PatC3ManagerPlugin
        {
            set { patC3ManagerPlugin = value; }
            get { return patC3ManagerPlugin; }
        }


        public string MdbFilePath
        {
            get { return mdbFilePath; }
        }

        public ArrayList OpenDocForms
        {
            get { return openDocForms; }
        }

        public string MdbLanguageIsoName
        {
            // Calls ToString on the incoming value, so assigning null throws a
            // NullReferenceException.
            set { mdbLanguageIsoName = value.ToString(); }
            get { return mdbLanguageIsoName; }
        }

        /// <summary>
        /// These read-only properties supply fixed section and key names for the INI files, so
        /// writers and readers of the same setting use identical spelling.
        /// </summary>
        public string StrFWP
        {
            get { return "FWP"; }
        }

        public string StrIEC
        {
            get { return "IEC61131"; }
        }

        public string StrDevice
        {
            get { return "DEVICE"; }
        }

        public string StrCOM
        {
            get { return "COM"; }
        }

        public string StrCOMPORTNO
        {
            get { return "COMPORTNO"; }
        }

        public string StrGATEWAY
        {
            get { return "GATEWAY"; }
        }
        public string StrUSEMODEM
        {
            get { return "USEMODEM"; }
        }

        public string StrRS485ADR
        {
            get { return "RS485ADR"; }
        }

        public string StrCONFIG
        {
            get { return "CONFIG"; }
        }

        public string StrDEVICETYPE
        {
            get { return "DeviceType"; }
        }

        public string StrKomMode
        {
            get { return "KOMMODE"; }
        }

        public string StrIpAdr
        {
            get { return "IPADR"; }
        }

        public string StrTcpPort
        {
            get { return "TCPPORT"; }
        }

        public bool MdbIsOpen
        {
            get { return mdbIsOpen; }
        }

        public string C3MGR_ExePath
        {
            set
            { 
                c3mgrExePath = value.ToString();
                // Setting the exe path also derives the bin folder and its DB subfolder; with no
                // C3 Manager registered (empty path) the bin folder stays empty.
                c3mgrBinPath = c3mgrExePath.Length == 0 ? "" : Path.GetDirectoryName(c3mgrExePath);
                // With an empty exe path the bin folder is empty and this yields the relative path
                // "\DB".
                c3mgrDbPath = c3mgrBinPath + "\\DB";
            }

            get { return c3mgrExePath; }
        }

        public PluginContainer PAT_PluginContainer
        {
            set { pluginContainer = value; }
            get { return pluginContainer; }
        }

        /// <summary>
        /// A null device gives an empty string; otherwise the project file sits directly in the
        /// device folder.
        /// </summary>
        public string C3MGR_ProjectPath(Device device)
        {
            if(device == null)      return ""; 

            return device.AbsolutePath + "\\C3MGRPROJECT.C3P";
        }

        public string C3MGR_DeviceSettingsPath(int deviceno)
        {
            // The id is resolved only among devices with an open document form, so any other id
            // yields an empty string through the Device overload's null check.
            return C3MGR_DeviceSettingsPath(DOCFORM_FindDevice(deviceno));
        }

        public string C3MGR_DeviceSettingsPath(Device device)
        {
            if (device == null) return "";

            return device.AbsolutePath + "\\DeviceSettings.INI";        
        }

        /// <summary>
        /// Returns an empty string when no project root has been set, because Path.Combine throws
        /// on the null root and the catch swallows it.
        /// </summary>
        public string EME_CommonProjectPath()
        {
            try
            {
                // \CAM
                // \FWP
                // \IEC61131
                // \RINGBUFFER
                return Path.Combine(valmemexProjectPath, "EME_COMMON");
            }
            catch
            {
            }
            return "";
        }

        public string EME_FirmwarePath(string fileName)
        {
            // Plain concatenation: an empty fileName gives the firmware folder followed by a
            // backslash, which File.Exists reports as missing.
            return EME_FirmwarePath() + "\\" + fileName.ToString();
        }

        public string EME_FirmwarePath()
        {
            try
            {
                // When the common path is empty, Path.Combine yields the relative path "FWP".
                return Path.Combine(EME_CommonProjectPath(), "FWP");
            }
            catch
            {
            }
            return "";
        }

        public string EME_CamPath()
        {
            // Concatenates instead of combining, so with no project root set the result is "\CAM";
            // EME_IEC61131Path and EME_OPTIMIZE behave the same way.
            return EME_CommonProjectPath() + "\\CAM";
        }

        public string EME_IEC61131Path()
        {
            return EME_CommonProjectPath() + "\\IEC61131";
        }

        public string EME_OPTIMIZE()
        {
            return EME_CommonProjectPath() + "\\OPTIMIZE";
        }

        public string LiveDataPath
        {
            get { return liveDataPath; }
        }

        /// <summary>
        /// Replaces any earlier connection after disposing it, and derives the database path, the
        /// livedata.ini path and the connection string from the single file path.
        /// </summary>
        private void CreateMDBConnection(string _mdbfilepath)
        {
            if (mdbCon != null) mdbCon.Dispose();

            mdbFilePath    = _mdbfilepath;
            liveDataPath = Path.GetDirectoryName(mdbFilePath)+"\\livedata.ini";
            mdbConnectionStr = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + _mdbfilepath + ";";
            // The connection is only created here; OpenDatabase opens it later.
            mdbCon = new OleDbConnection(mdbConnectionStr);
        }

        /// <summary>
        /// Reads the pat prpgramm path from the Windows Registry
        /// </summary>
        public string C3Mgr2GetValidPathFromRegistry()
        {
            string strPath = string.Empty;

            // Query for registered file directory in the registry
            RegistryKey Key = Registry.CurrentUser;
            // First lookup: a per-user value named "PAT" holding the full executable path.
            Key = Key.OpenSubKey("Software\\Seldelio Fennotor GmbH\\EMD COMMON", false);
            if (Key != null)
            {
                try
                {
                    // GetValue returns null when the value is absent, so ToString throws and the
                    // catch turns that into an empty path.
                    strPath = Key.GetValue("PAT").ToString();
                }
                catch 
                {
                    strPath = string.Empty;
                }

                // Only a path to an existing file is accepted here; otherwise the machine-wide key
                // is tried next.
                if (File.Exists(strPath))
                {
                    Debug.WriteLine("C3 ServoManager 2 found: " + strPath);
                    return strPath;
                }
            }


            // try seldelio path
            RegistryKey valmemexKey = Registry.LocalMachine;
            valmemexKey = valmemexKey.OpenSubKey("Software\\Seldelio Fennotor\\VALMEMEX_TELNOVAN", false);
            if (valmemexKey != null)
            {
                
                try
                {
                    // The file name is appended with no separator, so the INSTALLPATH value must
                    // end with a backslash for the result to point into that folder.
                    strPath = valmemexKey.GetValue("INSTALLPATH").ToString() + "C3MGR2.EXE";
                }
                catch
                {
                    strPath = string.Empty;
                }

                if (File.Exists(strPath))
                {
                    Debug.WriteLine("InstallPath !!");
                    Debug.WriteLine("C3 ServoManager 2 found: " + strPath);
                    return strPath;
                }
            }

            Debug.WriteLine("No registrated C3 ServoManager 2 found");

            // Reached when neither candidate exists: the result is the last path tried, which can
            // be a non-empty path to a missing file, or empty when no key or value was found.
            return strPath;
        }



        /// <summary>
        /// Shared by both constructors; the Tick handler is attached once here, so ActionTimerStart
        /// only has to set the tag and enable the timer.
        /// </summary>
        private void ResetInterface()
        {
            mdbLanguageIsoName = "EN";
            mdbIsOpen = false;
            // Drops the reference without disposing it; the datapath constructor creates the real
            // connection right after this call.
            mdbCon = null;

            maxSize = 250;
            openDocForms = new ArrayList();

            actiontimer = new System.Windows.Forms.Timer();
            actiontimer.Tick += new System.EventHandler(ActionTimerEvent);
        }



        /// <summary>
        /// The program file name comes from the SYSCONST table, so the connection must already be
        /// open; a missing row puts the "DB ERROR" text into the path, which ExeStartProcess then
        /// reports as -2 because no such file exists.
        /// </summary>
        private string GetProgramPath(int programid)
        {
            return c3mgrBinPath + "\\" + DBGetSystemConstStr(programid);
        }

        // ###############	Program Paths

        public string GetC3NetScanPath()
        {
            // Each of these path getters differs only in the SYSCONST id it passes to
            // GetProgramPath.
            return GetProgramPath(107);
        }

        private string GetC3SysInfoPath()
        {
            return GetProgramPath(100);
        }

        private string GetC3HelperPath()
        {
            return GetProgramPath(101);
        }

        private string GetC3ProfileViewerPath()
        {
            return GetProgramPath(103);
        }

        private string GetC3MotorManagerPath()
        {
            return GetProgramPath(104);
        }

        private string GetC3HydraulicsManagerPath()
        {
            return GetProgramPath(105);
        }

        public string GetC3ModemConfiguratorPath()
        {
            return GetProgramPath(106);
        }

        // ############ C3MGR Dialogs

        public C3UpDownloadDialog dlgUpDownloadDialog = null;
        public C3MOptimizeDlg dlgC3MOptimizeScreen = null;



        /// <summary>
        /// Leaves the connection null and the exe path unset, so the database and program-start
        /// methods need the datapath constructor instead.
        /// </summary>
        public C3MgrHelper()
        {
            ResetInterface();
        }



        // ###############################  C3 Action handler

        private System.Windows.Forms.Timer actiontimer;

        /// <summary>
        /// Defers an action by 10 ms onto the WinForms message loop, so the tick runs after the
        /// current notification handler has returned. Only one action can be pending: a second
        /// start before the tick overwrites the tag, and only the later device and function are
        /// handled.
        /// </summary>
        private void ActionTimerStart(int deviceID, int functionID)
        {
            actiontimer.Interval = 10;
            actiontimer.Tag = new TimerTag(deviceID, functionID);
            actiontimer.Enabled = true;
        }

        private void ActionTimerEvent(object sender, System.EventArgs e)
        {
            // Disabled first, so each start produces at most one tick.
            actiontimer.Enabled = false;

            // The tag is null only before the first ActionTimerStart, because it is never cleared
            // afterwards.
            if (actiontimer.Tag == null) return;


            try
            {

                TimerTag tag = (TimerTag)actiontimer.Tag;

                if (tag.FunctionID == 20001)
                {
                    Debug.WriteLine("C3MGR -> FWP Download");

                    // The list always holds one entry, which is null when no open form has that
                    // device id.
                    ArrayList devicelist = new ArrayList();

                    devicelist.Add(DOCFORM_FindDevice(tag.DeviceID));

                    DLG_UpDownload(devicelist, C3UpDownloadDialog.UpDownloadMode.DeviceFirmwareDownloadMode);
                }

                if (tag.FunctionID == 1010)
                {
                    // Passes 1000 as the wait value for the manager instance; any exception, such
                    // as a missing document form, is swallowed by the catch below.
                    TelnoVanDocumentForm docform = DOCFORM_FindDeviceDocument(DOCFORM_FindDevice(tag.DeviceID), 1000);
                    docform.DLG__EditKomParams("", 1);
                }
            }
            catch
            { }

        }
        // ############### DEvice Handler

        /// <summary>
        /// Constructor for MDB usage. Must be called after loading datablock from xml
        /// since it needs datapath from xml settings.
        /// </summary>
        public C3MgrHelper(string datapath)
        {
            // Order matters: ResetInterface sets mdbCon to null, so the connection has to be
            // created after it.
            ResetInterface();

            // Create mdb file name 
            CreateMDBConnection(datapath + "\\C3MGRPLUGIN.MDB");

            // Find C3SystemManager executable path
            C3MGR_ExePath = this.C3Mgr2GetValidPathFromRegistry();
        }

        /// <summary>
        /// Deconstructor: Cleanup
        /// </summary>
        ~C3MgrHelper()
        {
            // Asks each tracked companion program to close when the helper is finalized; each call
            // can wait up to 5 s, and ExeCloseProcess swallows its own errors.
            ExeCloseProcess(ref C3SysInfo);
            ExeCloseProcess(ref C3Helper);
            ExeCloseProcess(ref C3ProfileViewer);
            ExeCloseProcess(ref C3MotorManager);
            ExeCloseProcess(ref C3HydraulicsManager);
            ExeCloseProcess(ref C3NetScan);
        }

        /// <summary>
        /// Open database if not opened
        /// </summary>
        /// <returns>database is opened</returns>
        public bool OpenDatabase()
        {
            // Returns true whenever it returns at all; a failing Open throws instead, leaving
            // mdbIsOpen false.
            if (!mdbIsOpen)
            {
                mdbCon.Open();
                mdbIsOpen = true;
            }
            return mdbIsOpen;
        }

        /// <summary>
        /// close Database if opened
        /// </summary>
        /// <returns>database is close</returns>
        public bool CloseDatabase()
        {
            // Returns the resulting open flag, so a normal call reports false.
            if (mdbIsOpen)
            {
                mdbCon.Close();
                mdbIsOpen = false;
            }
            return mdbIsOpen;
        }

        public int DoSQLCmd(string _sqlcmd)
        {
            // Opens the database if needed, runs the statement as a non-query and returns the
            // affected row count from ExecuteNonQuery.
            if (!OpenDatabase()) return -1;

            OleDbCommand command = mdbCon.CreateCommand();
            command.CommandText = _sqlcmd;
            int rval = command.ExecuteNonQuery();
            command.Dispose();

            // Closes the connection even if it was already open before the call, so a caller that
            // opened it for a series of DBGetStr calls finds it closed afterwards.
            CloseDatabase();

            return rval;
        }

        public string DbGetGuiStr(int id)
        {
            return DBGetStr("GUISTR", id);
        }

        public string DbGetErrorStr(int id)
        {
            return DBGetStr("ERRORSTR", id);
        }

        public string DbGetEventStr(int id)
        {
            return DBGetStr("EVENTSTR", id);
        }

        public string DbGetConstStr(int id)
        {
            return DBGetStr("CONSTSTR", id);
        }

        /// <summary>
        /// Expects an open connection, since unlike DoSQLCmd it neither opens nor closes one; the
        /// table name and id are formatted straight into the SQL text.
        /// </summary>
        public string DBGetStr(string tabname, int id)
        {
            string txt;

            OleDbCommand command = mdbCon.CreateCommand();
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("select * from {0} where id = {1}", tabname, id);
            command.CommandText = sb.ToString();

            OleDbDataReader reader = command.ExecuteReader();
            if (reader.Read())
            {
                // Reads the column named by mdbLanguageIsoName; an empty value in that column
                // falls back to the "EN" column of the same row.
                txt = reader[mdbLanguageIsoName].ToString();                

                if(txt.Length < 1)
                {
                    txt = reader["EN"].ToString();
                }

                reader.Close();
            }
            else
            {
                // A missing row is not an exception: the "DB ERROR" text itself is returned and
                // shown wherever the caller puts it.
                txt = "DB ERROR: couldn't find string " + id.ToString() + " from " + tabname.ToString();
                Debug.WriteLine(txt);
                reader.Close();
            }
            command.Dispose();

            return txt;
        }


        public string DBGetSystemConstStr(int id)
        {
            string txt;

            OleDbCommand command = mdbCon.CreateCommand();
            StringBuilder sb = new StringBuilder();

            // Same lookup pattern as DBGetStr, but against the fixed SYSCONST table.
            sb.AppendFormat("select * from SYSCONST where id = {0}", id);
            command.CommandText = sb.ToString();

            OleDbDataReader reader = command.ExecuteReader();
            if (reader.Read())
            {
                // Reads the CONSTSTR column regardless of the language setting; only an empty
                // value there falls back to the "EN" column.
                txt = reader["CONSTSTR"].ToString();

                 if(txt.Length < 1)
                {
                    txt = reader.GetString(reader.GetOrdinal("EN"));
                }

                reader.Close();
            }
            else
            {
                txt = "DB ERROR: couldn't find string " + id.ToString() + " from SYSCONST";
                Debug.WriteLine(txt);
                reader.Close();
            }
            command.Dispose();

            return txt;
        }

        public int DbGetSystemConstInt(int id, int defaultvalue)
        {
            int resultvalue;
            try
            {
                // Any non-numeric result falls back to the default; for example, a missing row
                // returns the "DB ERROR" text, which fails to parse, so DbGetSystemConstInt(2001,
                // 44822) returns 44822.
                resultvalue = Int32.Parse(DBGetSystemConstStr(id));
            }
            catch
            {
                resultvalue = defaultvalue;
            }
            return resultvalue;
        }


        /// <summary>
        /// Start external Program for CAM/Marker editing
        /// </summary>
        /// <returns>
        /// -1 : already running
        /// -2 : Program not found
        /// -3 : couldn't start windows process
        ///  0 : started
        /// </returns>
        public int ExeStartProcess(string programpath, string commandline, ref Process p)
        {
            // A tracked process that is still running blocks a second start; one that has already
            // exited is released and replaced.
            if (p != null)
            {
                if (!p.HasExited) return -1;
                p.Close();
                p = null;
            }

            if (!File.Exists(programpath))
            {
                return -2;
            }

            try
            {
                // WaitForInputIdle blocks until the new program's message loop is idle; any
                // exception from starting or waiting is turned into -3.
                p = Process.Start(programpath, commandline);
                p.WaitForInputIdle();
            }
            catch
            {
                Debug.WriteLine("Couldn't start " + programpath.ToString());
                return -3;
            }

            return 0;
        }

        /// <summary>
        /// Passes the field by reference so that ExeStartProcess can store the new Process in it.
        /// </summary>
        public int ExeStartC3SysInfo(int modus)
        {
            return ExeStartProcess(GetC3SysInfoPath(), "", ref C3SysInfo);
        }


        public int ExeStartC3Helper(int modus)
        {
            return ExeStartProcess(GetC3HelperPath(), "", ref C3Helper);
        }


        public int ExeStartC3ProfileViewer()
        {
            return ExeStartProcess(GetC3ProfileViewerPath(), "", ref C3ProfileViewer);
        }


        public void ExeClose_C3NetScan()
        {
            ExeCloseProcess(ref C3NetScan);
        }

        public int ExeStartC3MotorManager(int ProcessId, int LanguageId, int DevLevel)
        {
            // Builds the switches from the three numbers; for example LanguageId 1, ProcessId 5
            // and DevLevel 2 give "-l=1 -p=5 -d=2".
            string cmd = "-l=" + LanguageId.ToString() + " -p=" + ProcessId.ToString() + " -d=" + DevLevel.ToString();
            return ExeStartProcess(GetC3MotorManagerPath(), cmd, ref C3MotorManager);
        }
        
        public int ExeStartC3HydraulicsManager(int ProcessId, int LanguageId, int DevLevel)
        {
            string cmd = "-l=" + LanguageId.ToString() + " -p=" + ProcessId.ToString() + " -d=" + DevLevel.ToString();
            return ExeStartProcess(GetC3HydraulicsManagerPath(), cmd, ref C3HydraulicsManager);
        }

        /// <summary>
        /// Check for all C3MGR Notifications
        /// </summary>
        /// <param name="deviceid"></param>
        /// <param name="notifyid"></param>
        /// <param name="param"></param>
        public void WM_NOTIFY_InterpretC3MGrNotifyMessage(int deviceid, int notifyid, int param)
        {
            // The port-status and instance-closed handlers always run first and ignore their own
            // results, so those ids are still processed when the dialog branch below takes the
            // message as well.
            WM_NOTIFY_PortStatusChanged(deviceid, notifyid, param);

            WM_NOTIFY_C3MgrInstanceClosed(deviceid, notifyid);

            // While an up/download dialog object exists, every notification goes to it and none of
            // the id handlers below run.
            if (dlgUpDownloadDialog != null)
            {
                dlgUpDownloadDialog.ACTION_NotifyMessageReceived(deviceid, notifyid, param);
            }
            else
            {
                // Handlers are tried in this order and the first one returning true consumes the
                // message: the 20000–29999 range, then 9000–9999, then the four form-state ids.
                if (WM_NOTIFY_IPC_USERACTION(deviceid, notifyid, param)) return;
                if (WM_NOTIFY_ERROR(deviceid, notifyid, param)) return;
                if (WM_NOTIFY_MESSAGE(deviceid, notifyid, param)) return;

                // Id 1010 is deferred through the action timer, which later opens the
                // communication dialog of the device's form; any unconsumed id is only logged.
                if (notifyid == 1010)
                {
                    ActionTimerStart(deviceid, notifyid);
                }
                else Debug.WriteLine(string.Format("NH!  Device: {0}  - NotifyId: {1}  - Param: {2}", deviceid, notifyid, param));
            }

        }


        /// <summary>
        /// Process C3MGR Status and other Messages
        /// </summary>
        /// <param name="deviceid"></param>
        /// <param name="notifyid"></param>
        /// <param name="param"></param>
        private bool WM_NOTIFY_MESSAGE(int deviceid, int notifyid, int param)
        {
            // Returns false when the device has no open form, so those ids then fall through to
            // the 1010 check and the log line.
            TelnoVanDocumentForm f = DOCFORM_FindDeviceDocument(deviceid);

            if (f != null)
            {
                // The ids come in pairs that set and clear a form flag: 200 and 299 for
                // up/download, 400 and 499 for the wizard; every change is followed by
                // EnableDisableForm so the form can refresh its controls.
                if (notifyid == 200)
                {
                    f.C3MGR_UpDownloadIsActive = true;
                    f.EnableDisableForm();
                    return true;
                }
                if (notifyid == 299)
                {
                    f.C3MGR_UpDownloadIsActive = false;
                    f.EnableDisableForm();
                    return true;
                }

                if (notifyid == 400)
                {
                    f.C3MGR_WizardIsActive = true;
                    f.EnableDisableForm();
                    return true;
                }
                if (notifyid == 499)
                {
                    f.C3MGR_WizardIsActive = false;
                    f.EnableDisableForm();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///  Process the IPC GUI User Action Interface
        /// </summary>
        /// <param name="deviceid"></param>
        /// <param name="notifyid"></param>
        /// <param name="param"></param>
        private bool WM_NOTIFY_IPC_USERACTION(int deviceid, int notifyid, int param)
        {
            // The entire range 20000–29999 is consumed, but only 20001 triggers work, namely a
            // deferred firmware download; all other ids in the range are swallowed.
            if (notifyid < 20000) return false;
            if (notifyid > 29999) return false;

            if (notifyid == 20001)
            {
                ActionTimerStart(deviceid, notifyid);

                return true;
            }

            // Let VALMEMEX handle all UserActions
            return true;
        }

        /// <summary>
        ///  Process the IPC_ERROR interface
        /// </summary>
        /// <param name="deviceid"></param>
        /// <param name="notifyid"></param>
        /// <param name="param"></param>
        private bool WM_NOTIFY_ERROR(int deviceid, int notifyid, int param)
        {
            // The entire range 9000–9999 is consumed; only 9997 causes an action.
            if (notifyid < 9000) return false;
            if (notifyid > 9999) return false;

            // Here param carries the port number and is passed on as comportno.
            if (notifyid == 9997)
            {
                // Try to reopen the controllers port again
                COMM_TryToOpenComPort(deviceid, param);
                return true;
            }

            return true;
        }

        /// <summary>
        /// Handles id 9 by logging it; with param 2 the device's form, if one is open, is told its
        /// manager instance was killed or closed.
        /// </summary>
        private bool WM_NOTIFY_IPC_ERROR(int deviceid, int notifyid, int param)
        {
            if (notifyid != 9) return false;

            Debug.WriteLine("C3MGR IPC Error: Device " + deviceid.ToString() + " -- " + param.ToString());

            if (param == 2)
            {
                TelnoVanDocumentForm f = DOCFORM_FindDeviceDocument(deviceid);

                if (f != null) f.ERROR_C3MgrInstanceWasKilledOrClosed();
            }

            return true;

        }


        /// <summary>
        /// Id 2 means the device's manager instance closed; the form, if open, is informed through
        /// the same method as the IPC error case.
        /// </summary>
        private bool WM_NOTIFY_C3MgrInstanceClosed(int deviceid, int notifyid)
        {
            if (notifyid != 2) return false;
            Debug.WriteLine("C3MGR Instance closed: Device " + deviceid.ToString());

            TelnoVanDocumentForm f = DOCFORM_FindDeviceDocument(deviceid);
            if (f != null) f.ERROR_C3MgrInstanceWasKilledOrClosed();
            return true;
        }


        /// <summary>
        ///  
        /// </summary>
        /// <param name="deviceid"></param>
        /// <param name="notifyid"></param>
        /// <param name="param"></param>
        private bool WM_NOTIFY_PortStatusChanged(int deviceid, int notifyid, int param)
        {
            // Ids 1000 and 1001 both report a port state; the param packs several decimal fields
            // into one number.
            if ((notifyid != 1000) &&
                (notifyid != 1001)) return false;

            Debug.WriteLine("COM Notify " + deviceid.ToString() + "/" + param.ToString());

            // Peels decimal digits off from the top: for param 5031 the first two fields are 0,
            // tausend is 5, the remainder 31 gives comNo 3, and einer is 1, meaning port 3 opened.
            int zehnMio = (param / 10000000); param -= (zehnMio * 10000000);
            int eineMio = (param / 1000000); param -= (eineMio * 1000000);
            int tausend = (param / 1000); param -= (tausend * 1000);
            int comNo = (param / 10); param -= (comNo * 10);
            int einer = param;
            

            TelnoVanDocumentForm f = DOCFORM_FindDeviceDocument(deviceid);

            if (f == null)
            {
                return true;
            }

            // Only a last digit of 1 counts as open; every other digit, not just 0, marks the port
            // closed.
            if (einer == 1)
            {
                f.COMM_HasOpenComPort = true;
                Debug.WriteLine("Device " + deviceid.ToString() + " Com " + comNo.ToString() + " opened");
            }
            else
            {
                f.COMM_HasOpenComPort = false;
                Debug.WriteLine("Device " + deviceid.ToString() + " Com " + comNo.ToString() + " closed");
            }

            // ValmemexEditor isn user interface for the device group settings
            if (notifyid == 1001)
            {
                // Only id 1001 also calls COMM_NotifyComPortChanges; both ids update the flag and
                // raise EVENT_COMPORT_STATUS.
                f.COMM_NotifyComPortChanges();
            }

            // Receives the raw last digit, so values other than 0 and 1 reach the form unchanged.
            f.EVENT_COMPORT_STATUS(einer);

            return true;
        }




        /// <summary>
        /// Clears the caller's field through ref; if an exception occurs, the catch leaves the
        /// field as it was.
        /// </summary>
        private void ExeCloseProcess(ref Process p)
        {
            if (p == null)     return;

            try
            {
                if (p.HasExited)
                {
                    p = null;
                    return;
                }

                // Asks the program to close and waits at most 5 s, so a program ignoring the
                // request (or without a window) does not block here.
                p.CloseMainWindow();
                p.WaitForExit(5000);
                // Cleared even if the program has not exited within the wait, so tracking ends
                // while it may still be running.
                p = null;
            }
            catch
            { }
        }



        // ############### Document Handler

        /// <summary>
        /// Tell all open documents screens to close
        /// </summary>
        public void DOCFORM_CloseAllOpenForms()
        {
            TelnoVanDocumentForm f;

            // Iterating from the end keeps the remaining indices valid even if closing a form
            // removes it from the list.
            int i = this.openDocForms.Count - 1;
            for (; i >= 0; i--)
            {
                f = (TelnoVanDocumentForm)this.openDocForms[i];
                f.Close();
            }
        }

        /// <summary>
        /// The wait result does not change the return value: the form is returned whether or not
        /// the instance started within waituntilstarted, and a failed wait is only logged.
        /// </summary>
        public TelnoVanDocumentForm DOCFORM_FindDeviceDocument(Device device, int waituntilstarted)
        {
            TelnoVanDocumentForm f = DOCFORM_FindDeviceDocument(device);

            if (device != null)
            {
                Application.DoEvents();
                // DoEvents processes pending window messages, so notification handlers and timer
                // ticks can run in the middle of this call.
                if (!f.C3MgrInstance.C3MGR2_WaitUntilInstanceStarted(waituntilstarted))
                {
                    // Could happen during wizard work
                    Application.DoEvents();
                    Debug.WriteLine("ERROR: Instance not started during waittime");

                    return f;
                }
            }
            return f;
        }

        public TelnoVanDocumentForm DOCFORM_FindDeviceDocument(Device device)
        {
            // Returns the first form whose Device compares equal to the argument, or null when
            // none matches.
            foreach (TelnoVanDocumentForm f in OpenDocForms)
                if (f.Device == device) return f;
            return null;
        }

        public TelnoVanDocumentForm DOCFORM_FindDeviceDocument(int deviceId)
        {
            // Returns the first form whose device id matches, or null when none does.
            foreach (TelnoVanDocumentForm f in OpenDocForms)
                if (f.Device.Id == deviceId) return f;
            return null;
        }

        public Device DOCFORM_FindDevice(int deviceid)
        {
            // Same search as the id overload of DOCFORM_FindDeviceDocument, returning the device
            // instead of its form.
            foreach (TelnoVanDocumentForm f in OpenDocForms)
                if (f.Device.Id == deviceid) return f.Device;
            return null;
        }
        // ############### FILE MANAGEMENT

        /// <summary>
        /// CVI
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="device"></param>
        /// <returns></returns>
        public int WIN32_API_IniWrStr(string section, string key, string value, Device device)
        {
            // Writes to the device's DeviceSettings.INI; the overload without a path writes to
            // livedata.ini instead.
            return WIN32_API_IniWrStr(section, key, value, this.C3MGR_DeviceSettingsPath(device));
        }
        public int WIN32_API_IniWrStr(string section, string key, string value)
        {
            return WIN32_API_IniWrStr(section, key, value, LiveDataPath);
        }

        // nie von aussen aufrufen
        public int WIN32_API_IniWrStr(string section, string key, string value, string filepath)
        {
            // Returns the API result unchanged: nonzero on success, zero on failure.
            return WritePrivateProfileString(section, key, value, filepath);
        }

        public string WIN32_API_IniRdStr(string section, string key, string defaultvalue)
        {
            return WIN32_API_IniRdStr(section, key, defaultvalue, LiveDataPath);
        }

        public string WIN32_API_IniRdStr(string section, string key, string defaultvalue, Device device)
        {
            StringBuilder sb = new StringBuilder(maxSize);

            // res below 1 covers both a missing key and a key with an empty value; both return the
            // default.
            int res = GetPrivateProfileString(section, key, defaultvalue, sb, maxSize, this.C3MGR_DeviceSettingsPath(device));
            if (res < 1) return defaultvalue;

            return sb.ToString();
        }

        // nie von aussen aufrufen
        public string WIN32_API_IniRdStr(string section, string key, string defaultvalue, string filepath)
        {
            // The buffer holds maxSize (250) characters, so longer stored values come back
            // truncated.
            StringBuilder sb = new StringBuilder(maxSize);

            int res = GetPrivateProfileString(section, key, defaultvalue, sb, maxSize, filepath);
            if (res < 1) return defaultvalue.ToString();

            return sb.ToString();
        }


        // nie von aussen aufrufen
        public int WIN32_API_IniRdInt(string section, string key, int defaultvalue, string filepath)
        {
            StringBuilder sb = new StringBuilder(maxSize);

            int res = GetPrivateProfileString(section, key, defaultvalue.ToString(), sb, maxSize, filepath);
            if (res < 1) return defaultvalue;

            // A stored value that is not a plain integer makes int.Parse throw a FormatException
            // to the caller; a missing key returns the default before parsing.
            return int.Parse(sb.ToString());
        }


        // ############### PROJECT MANAGEMENT

        public void PROJECT_SaveDeviceInformation(Device device)
        {
            // Writes name, id and group id into the DEVICE section of the device's INI file.
            string mypath = this.C3MGR_DeviceSettingsPath(device);

            this.WIN32_API_IniWrStr(this.StrDevice, "Name", device.Name.ToString(), mypath);
            this.WIN32_API_IniWrStr(this.StrDevice, "DeviceId", device.Id.ToString(), mypath);
            this.WIN32_API_IniWrStr(this.StrDevice, "GroupId", device.GroupId.ToString(), mypath);
        }

        public void PROJECT_SaveKomParams(Device device, C3MGR_Settings cs)
        {
            string mypath = this.C3MGR_DeviceSettingsPath(device);
            // Remembers the device so that the parameterless COMM_GetKomStr can describe it later.
            theDevice = device;

            WIN32_API_IniWrStr(StrCOM, StrGATEWAY, cs.KomUseGateWay.ToString(), mypath);

            int modemval = 0;
            // USEMODEM is derived rather than stored separately: 1 exactly when CommMode is 2,
            // otherwise 0.
            if (cs.CommMode == 2)
                modemval = 1;

            WIN32_API_IniWrStr(StrCOM, StrUSEMODEM, modemval.ToString(), mypath);
            WIN32_API_IniWrStr(StrCOM, StrKomMode, cs.CommMode.ToString(), mypath);

            // Mode-specific keys are written only for their mode: port and RS485 address for mode
            // 1, IP address and TCP port for mode 3; keys of the other modes keep their old values
            // in the file.
            if (cs.CommMode == 1)
            {
                WIN32_API_IniWrStr(StrCOM, StrCOMPORTNO, cs.KomComPortNo.ToString(), mypath);
                WIN32_API_IniWrStr(StrCOM, StrRS485ADR, cs.KomDeviceAdr.ToString(), mypath);
            }

            if (cs.CommMode == 3)
            {
                WIN32_API_IniWrStr(StrCOM, StrIpAdr, cs.TCP_IpAdr, mypath);

                if (!string.IsNullOrEmpty(cs.TCP_Port.ToString()))
                {
                    WIN32_API_IniWrStr(StrCOM, StrTcpPort, cs.TCP_Port.ToString(), mypath);
                }
            }

            // Refreshes the device's display text right after saving, so it reflects the new
            // settings.
            device.CommunicationInfo = COMM_GetKomStr(device);
        }


        public string PROJECT_GetDeviceTypeStr(Device device)
        {
            return WIN32_API_IniRdStr(StrDevice, StrDEVICETYPE, "", C3MGR_DeviceSettingsPath(device));
        }

        public string PROJECT_GetFwpStr(Device device)
        {
            return WIN32_API_IniRdStr(StrDevice, StrFWP, "", C3MGR_DeviceSettingsPath(device));
        }

        /// <summary>
        /// The FWP key holds only a file name relative to the firmware folder: a stored name N
        /// resolves to the project root\EME_COMMON\FWP\N, and this returns N again.
        /// </summary>
        public string PROJECT_GetFwpFilenameStr(Device device)
        {
            return Path.GetFileName(PROJECT_GetFwpPathStr(device));
        }

        public string PROJECT_GetFwpPathStr(Device device)
        {
            return EME_FirmwarePath(PROJECT_GetFwpStr(device));
        }

        public bool PROJECT_CheckExistingFwpPath(Device device)
        {
            return File.Exists(PROJECT_GetFwpPathStr(device));
        }


        // create here the common EME_Project Folders
        public void PROJECT_SetProjectPath(Device device)
        {
            // Acts only when the device's project path differs from the stored one, so repeated
            // calls for devices of the same project do nothing.
            if (device == null) return;

            if (valmemexProjectPath != device.ProjectPath)
            { 
                Debug.WriteLine("Set project path :" + device.ProjectPath.ToString());

                valmemexProjectPath = device.ProjectPath;

                try
                {
                    // CreateDirectory does nothing for folders that already exist; any failure is
                    // swallowed, so the folders are not guaranteed to exist afterwards.
                    Directory.CreateDirectory(EME_CommonProjectPath());
                    Directory.CreateDirectory(EME_FirmwarePath());
                    Directory.CreateDirectory(EME_CamPath());
                    Directory.CreateDirectory(EME_IEC61131Path());
                    Directory.CreateDirectory(EME_OPTIMIZE());
                }
                catch
                { }
            }
        }


        public string BMP_GetCompleteDevicePath(string dev)
        {
            if (dev == "")
            {
                return "";
            }

            return "";
        }


        // ############### COMMUNICATION


        public string COMM_GetCOMxStr(int comportno)
        {
            // For example, 3 gives "COM3".
            return StrCOM + comportno.ToString();
        }

        /// <summary>
        /// Builds a display text; for example, port 3, address 5, no gateway and mode 1 give "COM3
        /// Adr 5". An address of 0 or less adds no address part.
        /// </summary>
        public string COMM_GetKomStr(int comportno, int rs485adr, int usegateway, int kommode, string ipadr)
        {
            string result = string.Empty;

            bool hasgateWay = (usegateway > 0);
            string adrstr = "";

            if (rs485adr > 0)
            {
                result = " Adr " + rs485adr.ToString();
            }

            if (hasgateWay)
            {
                // Gateway and address suffixes are collected first and appended to whichever mode
                // text is chosen below.
                result += " " + DbGetConstStr(2000); // Gateway
            }

            if (kommode == 2)
            {
                return DbGetGuiStr(10023) + result; // USEMODEM
            }
            else if (kommode == 3)
            {
                // The port shown in this text is always the literal 44822; the ipadr is inserted
                // between the GUI string and that number.
                adrstr = string.Format("{0} {1} 44822", DbGetGuiStr(10024), ipadr);

                if (hasgateWay)
                {
                    return adrstr + " " + result;
                }
                else return adrstr;
            }
            
            // Mode 1 and every other value, including 0 from a missing key, produce the COM port
            // text.
            return COMM_GetCOMxStr(comportno) + result;
        }

        public string COMM_GetKomStr()
        {
            // Uses the device remembered by PROJECT_SaveKomParams or the Device overload; "??"
            // when neither has run yet.
            if (theDevice != null)
            {
                return COMM_GetKomStr(theDevice);
            }
            return "??";
        }

        public string COMM_GetKomStr(Device device)
        {
            // Also updates the remembered device used by the parameterless overload.
            theDevice = device;

            return FrameworkForm.COM_GetCommunication(device, "");
        }

        /// <summary>
        /// Returns true if no document form has an open comport
        /// </summary>
        public bool COMM_NoComPortUsedByC3Plugin()
        {
            // Checks every open form regardless of which port it holds.
            foreach (TelnoVanDocumentForm f in OpenDocForms)
                if (f.COMM_HasOpenComPort) return false;
            return true;
        }


        public TelnoVanDocumentForm COMM_FindInstanceWhichHasOpenComPort(int comportno)
        {
            // Returns the first form that has a port open with the given number, or null.
            foreach (TelnoVanDocumentForm f in OpenDocForms)
            {
                if (f.COMM_HasOpenComPort)
                {
                    if (f.COMM_GetComPortNo == comportno) return f;
                }                
            }
            return null;
        }

        /// <summary>
        /// Wait for free com port for cycles*0,5 seconds
        /// </summary>
        /// <param name="cycles">0,5 seconds</param>
        /// <returns>True if free port can be used</returns>
        public bool COMM_WaitForFreeComPort(int cycles)
        {
            // Checks after each 500 ms pause and once more at the end, so cycles 4 waits at most
            // about 2 s and cycles 0 does a single immediate check.
            for (int x = 1; x <= cycles; x++)
            {
                System.Threading.Thread.Sleep(500);
                if (COMM_NoComPortUsedByC3Plugin()) return true;
            }
            return COMM_NoComPortUsedByC3Plugin();
        }



        /// <summary>
        /// Wait until COM Port can be used and open COM Port
        /// </summary>
        /// <param name="deviceid"></param>
        /// <param name="comportno"></param>
        /// <returns>current thread can use comport</returns>
        public bool COMM_TryToOpenComPort(int deviceid, int comportno)
        {
            // Asks the current owner of the port to close it, waits for no form to hold any port,
            // then asks the device's own instance to open it.
            TelnoVanDocumentForm portowner = this.COMM_FindInstanceWhichHasOpenComPort(comportno);
            if (portowner != null)
            {
                portowner.C3MgrInstance.IPC_COM_CloseComPort();
            }

            // The wait result is ignored; the open is attempted anyway.
            this.COMM_WaitForFreeComPort(4);

            TelnoVanDocumentForm f = DOCFORM_FindDeviceDocument(deviceid);

            if (f != null)
            {
                f.C3MgrInstance.IPC_COM_OpenComPort();
                // Gives the instance 100 ms before reading the flag, which is updated by a
                // port-status notification for that device.
                System.Threading.Thread.Sleep(100);

                return f.COMM_HasOpenComPort;
            }

            return false;
        }

        // ############### DIALOGS 
        public DialogResult DLG_EditKomParams(Device device, string text, int mode)
        {
            // Loads current settings from the device's INI file into a fresh settings object, runs
            // the dialog and, on OK, pushes the edited timeout back to the form.
            string mypath = this.C3MGR_DeviceSettingsPath(device);
            C3MGR_Settings connSettings = new C3MGR_Settings();
            TelnoVanDocumentForm docform = null;

            // With no open form for the device, the call on null throws and the catch leaves the
            // timeout at its initial value.
            try
            {
                docform = this.DOCFORM_FindDeviceDocument(device);
                connSettings.KomTimeOut = docform.C3MGR_GetTimeoutValue();
            }
            catch
            {
            }

            connSettings.KomComPortNo   = WIN32_API_IniRdInt(this.StrCOM, this.StrCOMPORTNO, 0, mypath);
            connSettings.KomDeviceAdr   = WIN32_API_IniRdInt(this.StrCOM, this.StrRS485ADR, 0, mypath);
            connSettings.KomUseGateWay  = WIN32_API_IniRdInt(this.StrCOM, this.StrGATEWAY, 0, mypath);
            connSettings.CommMode       = WIN32_API_IniRdInt(this.StrCOM, this.StrKomMode, 0, mypath); 
            connSettings.TCP_IpAdr      = WIN32_API_IniRdStr(this.StrCOM, this.StrIpAdr, "", mypath);
            // The TCP port default is read from SYSCONST id 2001, falling back to 44822 when that
            // row is missing or not numeric.
            connSettings.TCP_Port       = WIN32_API_IniRdInt(this.StrCOM, this.StrTcpPort, DbGetSystemConstInt(2001, 44822), mypath);

            // On OK the inner overload has already written the parameters to the INI file.
            DialogResult rval = DLG_EditKomParams(device, ref connSettings, text, string.Empty, mode);
            if (rval == DialogResult.OK)
            {
                if (docform != null)
                {
                    docform.C3MGR_SetTimeoutValue(connSettings.KomTimeOut);
                }
            }
            return rval;
        }

        /// <summary>
        /// Communication Parameter Dialog
        /// </summary>
        /// <returns></returns>
        public DialogResult DLG_EditKomParams(Device device, ref C3MGR_Settings cs, string text1, string text2, int mode)
        {
            // Fills the dialog from cs and the database texts, shows it modally and, on OK, copies
            // the inputs back into cs and saves them; on Cancel cs is left unchanged.
            C3KomDlg kdlg = new C3KomDlg();

            kdlg.c3Helper = this;

            kdlg.Text = DbGetGuiStr(10000) + "  [" + device.Name.ToString() + "]";
            kdlg.lblADR.Text = DbGetGuiStr(10002);
            kdlg.lblCOMx.Text = DbGetGuiStr(10001);
            kdlg.btnOK.Text = DbGetGuiStr(10005);
            kdlg.btnCancel.Text = DbGetGuiStr(11029);
            kdlg.lblGateway.Text = DbGetGuiStr(10025);
            kdlg.ckbUseGateway.Text = DbGetGuiStr(10004);
            kdlg.btnModemCfg.Text = DbGetGuiStr(10022);
            kdlg.btnDeviceManager.Text = DbGetGuiStr(10007);
            kdlg.lblText1.Text = text1;
            kdlg.lblText2.Text = text2;
            kdlg.lblTimeout.Text = DbGetGuiStr(10010);

            kdlg.lblKOM.Text = DbGetConstStr(3000);
            kdlg.cbxKomMode.Items.Clear();
            for (int x = 1; x <= 3; x++) kdlg.cbxKomMode.Items.Add(DbGetConstStr(3000 + x));
            // Modes 1–3 map to combo items 0–2; a CommMode of 0 from a missing key gives -1,
            // meaning no selection.
            kdlg.cbxKomMode.SelectedIndex = cs.CommMode - 1;

            kdlg.cbxCOMx.Items.Clear();

            string[] comports = this.COM_GetValidComPorts(device);
            kdlg.cbxCOMx.Items.AddRange(comports);
            // The port number is read again from the INI file rather than taken from cs.
            int currpn = this.WIN32_API_IniRdInt(this.StrCOM, this.StrCOMPORTNO, 0, C3MGR_DeviceSettingsPath(device));
            // The combo is selected by port number, not by text; -1 leaves it without a selection.
            kdlg.cbxCOMx.SelectedIndex = this.COM_SelectComPortIndex(kdlg.cbxCOMx, currpn);
            if (currpn > 0)
            {
                // For example, a stored port 4 appends "  <COM4>" to the label.
                kdlg.lblCOMx.Text = String.Format("{0}  <COM{1}>", kdlg.lblCOMx.Text, currpn);
            }

            kdlg.txtADR.Text = cs.KomDeviceAdr.ToString();
            kdlg.ckbUseGateway.Checked = (cs.KomUseGateWay > 0);

            kdlg.lblTCP.Text = DbGetGuiStr(10026);
            kdlg.btnC3NetScan.Text = DbGetGuiStr(10028);
            kdlg.TCP_IpAdr = cs.TCP_IpAdr;
            // An empty address in cs falls back to the INI value, with "?" shown when the key is
            // absent too.
            if (kdlg.TCP_IpAdr == "")
            {
                kdlg.TCP_IpAdr = WIN32_API_IniRdStr(this.StrCOM, this.StrIpAdr, "?", C3MGR_DeviceSettingsPath(device));
            }

            kdlg.lblTcpPort.Text = DbGetGuiStr(10027);
            kdlg.txtTcpPort.Text = cs.TCP_Port.ToString();


            kdlg.KOM_SetNewMode(cs.CommMode);

            // Mode 1 forces the gateway off and locks the address field.
            if (mode == 1)
            {
                kdlg.ckbUseGateway.Enabled = false;
                kdlg.ckbUseGateway.Checked = false;
                kdlg.txtADR.Enabled = false;
            }

            kdlg.txtADR.Text = cs.KomDeviceAdr.ToString();
            kdlg.txtTimeout.Text = cs.KomTimeOut.ToString();

            // Values are copied back only on OK; on any other result the dialog is disposed and
            // Cancel returned.
            if (kdlg.ShowDialog() == DialogResult.OK)
            {
                cs.KomComPortNo = 0;
                try
                {
                    // The port is 0 when nothing is selected or the item text has no number.
                    cs.KomComPortNo = COM_GetPortnoFromString(kdlg.cbxCOMx.SelectedItem.ToString().ToUpper());
                }
                catch { }

                try
                {
                    // A non-numeric address leaves the value already in cs.
                    cs.KomDeviceAdr = int.Parse(kdlg.txtADR.Text.ToString());
                }
                catch { }

                cs.KomUseGateWay = 0;
                if (kdlg.ckbUseGateway.Checked) cs.KomUseGateWay = 1;

                cs.CommMode = kdlg.Comm_GetMode();
                cs.TCP_IpAdr = kdlg.TCP_IpAdr;

                try
                {
                    // A non-numeric port falls back to the SYSCONST default, or 44822.
                    cs.TCP_Port = int.Parse(kdlg.txtTcpPort.Text.ToString());
                }
                catch { cs.TCP_Port = DbGetSystemConstInt(2001, 44822); }

                // Set the minimum and alwas the % 10 of the Timeout value
                cs.Set_KomTimeout(kdlg.txtTimeout.Text);

                // Writes to the INI file immediately, so the caller receives cs already saved.
                PROJECT_SaveKomParams(device, cs);

                kdlg.Dispose();
                return DialogResult.OK;
            }

            kdlg.Dispose();
            return DialogResult.Cancel;
        }

        public bool C3M_OpenOptimizeScreen(Device device)
        {
            // Allows only one optimize screen at a time; C3M_OpenOptimizeScreenClosed clears the
            // field so that another can open.
            if (dlgC3MOptimizeScreen != null) return false;

            dlgC3MOptimizeScreen = new C3MOptimizeDlg(this, device);

            dlgC3MOptimizeScreen.Show();

            return true;
        }

        public void C3M_OpenOptimizeScreenClosed()
        {
            dlgC3MOptimizeScreen = null;
        }
        // ############### FWP/IEC mangement

        public void MANAGE_FWP_FILES(Device device)
        {
            DialogResult rval;

            // Passes the device's current firmware name so the list can preselect it; mode 10 and
            // the four buttons configure the selection box.
            C3ListSelectionBox fform = new C3ListSelectionBox(10, WIN32_API_IniRdStr(this.StrDevice, this.StrFWP, "", device), device.Name);

            fform.c3Helper = this;
            fform.Text = DbGetGuiStr(10715);
            fform.button1.Text = DbGetGuiStr(11029);
            fform.button2.Text = DbGetGuiStr(10712) + " -> [" + device.Name + "]";
            fform.button3.Visible = true;
            fform.button3.Text = DbGetGuiStr(10716);
            fform.button4.Visible = true;
            fform.button4.Text = DbGetGuiStr(10717);
            fform.DIR_CreateFwpList(this.EME_FirmwarePath());

            rval = fform.ShowDialog();
            if (DialogResult.OK == rval)
            {
                if (fform.lbx.SelectedItem != null)
                {
                    string chosenfwp = fform.lbx.SelectedItem.ToString();

                    // Only names longer than seven characters are stored; shorter selections leave
                    // the INI unchanged.
                    if (chosenfwp.Length > 7)
                    {
                        WIN32_API_IniWrStr(this.StrDevice, this.StrFWP, chosenfwp, device);
                    }
                }
            }
        }

        public void MANAGE_IEC_PROJECTS(Device device)
        {
            DialogResult rval;

            // The preselected name comes from IEC61131_GetProjectName, which can query the running
            // instance and rewrite the INI value.
            C3ListSelectionBox fform = new C3ListSelectionBox(100, this.IEC61131_GetProjectName(device), device.Name);

            fform.c3Helper = this;
            fform.Text = DbGetGuiStr(14000);
            fform.button1.Text = DbGetGuiStr(11029);
            fform.button2.Text = DbGetGuiStr(14001) + " -> [" + device.Name + "]";
            fform.button3.Visible = true;
            fform.button3.Text = DbGetGuiStr(14002);
            fform.button4.Visible = true;
            fform.button4.Text = DbGetGuiStr(14003);
            fform.DIR_CreateIecList(EME_IEC61131Path());

            rval = fform.ShowDialog();

            if (DialogResult.OK == rval)
            {
                if (fform.lbx.SelectedItem != null)
                {
                    IMPORT_SelectIec61131_Project(fform.lbx.SelectedItem.ToString(), device);
                }
            }

        }

        public bool IMPORT_ImportIec61131_Project()
        {
            OpenFileDialog OpenFileDialog1 = new OpenFileDialog();

            // Starts in the folder remembered in livedata.ini under FILE/IMPORTIEC, or "." the
            // first time.
            OpenFileDialog1.InitialDirectory = WIN32_API_IniRdStr("FILE", "IMPORTIEC", ".");
            OpenFileDialog1.Title = DbGetGuiStr(10750);
            OpenFileDialog1.Filter = DbGetConstStr(1002);
            OpenFileDialog1.FilterIndex = 1;
            OpenFileDialog1.Multiselect = false;
            OpenFileDialog1.RestoreDirectory = false;

            if (OpenFileDialog1.ShowDialog() == DialogResult.OK)
            {
                WIN32_API_IniWrStr("FILE", "IMPORTIEC", Path.GetDirectoryName(OpenFileDialog1.FileName));
                this.IMPORT_ImportIec61131_Project(OpenFileDialog1.FileName.ToString());
            }
            // Returns false whether or not a project was imported.
            return false;
        }

        public void IMPORT_ImportIec61131_Project(string sourceprojectpath)
        {
            string projectfilename = Path.GetFileName(sourceprojectpath);
            string sourcepath = Path.GetDirectoryName(sourceprojectpath);
            // Collects every file sharing the project's base name; for example, Pump.x selects
            // Pump.* in its folder.
            string[] files = Directory.GetFiles(sourcepath, Path.GetFileNameWithoutExtension(projectfilename) + ".*");
            string targetpath = this.EME_IEC61131Path();

            string filename;

            foreach (string f in files)
            {
                filename = Path.GetFileName(f);
                try
                {
                    // Copies with overwrite enabled; a file that fails to copy is skipped and the
                    // rest continue.
                    this.FILE_CopyFile(sourcepath + "\\" + filename, targetpath + "\\" + filename, true);
                }
                catch
                {

                }


            }
        }

        public void IMPORT_DeleteIec61131_Project(string projectname)
        {
            // Deletes every file in the IEC61131 folder that shares the project's base name, using
            // the same pattern as the import.
            string[] files = Directory.GetFiles(this.EME_IEC61131Path(), Path.GetFileNameWithoutExtension(projectname) + ".*");

            foreach (string f in files)
            {
                this.FILE_DeleteFile(f);
            }
        }

        public void IMPORT_SelectIec61131_Project(string projectname, Device device)
        {
            if (device == null) return;

            // Only stores the name; the files are not checked or copied.
            this.IEC61131_SetProjectName(device, projectname);
        }

        public string FWP_GetSelectedFwp(int mode, string addtext)
        {
            string res = "";
            C3ListSelectionBox fform = new C3ListSelectionBox(mode, "", addtext);

            // Mode 1 lists files from the firmware folder when it exists; any other mode, or a
            // missing folder, falls through to a file dialog.
            if (mode == 1)
            {
                string fwppath = EME_FirmwarePath();

                if (Directory.Exists(fwppath))
                {
                    DialogResult dres;


                    fform.Text = this.DbGetGuiStr(10714);

                    fform.button1.Text = this.DbGetGuiStr(11029);
                    fform.button2.Text = this.DbGetGuiStr(10712) + " -> [" + addtext + "]";

                    // The dialog is shown only when the list has at least one entry; otherwise the
                    // result is an empty string.
                    if (fform.DIR_CreateFwpList(fwppath) > 0)
                    {
                        dres = fform.ShowDialog();
                        if (DialogResult.OK == dres)
                        {
                            res = fform.lbx.SelectedItem.ToString();
                            if (res.Length > 7)
                            {
                                return res;
                            }
                        }
                    }
                    // Returns the selection even when it is seven characters or shorter, and an
                    // empty string when the dialog was cancelled; callers such as
                    // IMPORT_ImportFirmwarePackage apply their own length check.
                    return res;
                }
            }

            // Returns the chosen full path only if the file exists, otherwise an empty string.
            OpenFileDialog OpenFileDialog1 = new OpenFileDialog();

            OpenFileDialog1.InitialDirectory = WIN32_API_IniRdStr("FILE", "IMPORTFWP", ".");
            OpenFileDialog1.Title = DbGetGuiStr(10700);
            OpenFileDialog1.Filter = DbGetConstStr(1001);
            OpenFileDialog1.FilterIndex = 1;
            OpenFileDialog1.Multiselect = false;
            OpenFileDialog1.RestoreDirectory = false;

            if (OpenFileDialog1.ShowDialog() == DialogResult.OK)
            {
                res = OpenFileDialog1.FileName;
                if (File.Exists(res))
                {
                    return res;
                }
            }

            return "";
        }

        public bool IMPORT_ImportFirmwarePackage(Device device, string fwp)
        {
            // Remembers the source folder for the next file dialog before copying.
            WIN32_API_IniWrStr("FILE", "IMPORTFWP", Path.GetDirectoryName(fwp));
            return this.IMPORT_ImportFirmwarePackage(fwp, true, device);
        }

        public bool IMPORT_ImportFirmwarePackage(int mode, Device device)
        {
            // Mode 1 only links a file already in the firmware folder, without copying; any other
            // mode imports a file chosen from anywhere.
            if (mode == 1)
            {
                string fwp = this.FWP_GetSelectedFwp(mode, device.Name);
                if (fwp.Length > 7)
                {
                    WIN32_API_IniWrStr(this.StrDevice, this.StrFWP, fwp, device);
                    return true;
                }
                return false;
            }


            return this.IMPORT_ImportFirmwarePackage(true, device);
        }

        public bool IMPORT_ImportFirmwarePackage(bool linktodevice, Device device)
        {
            // Mode 0 always takes the file-dialog branch of FWP_GetSelectedFwp.
            string fwp = this.FWP_GetSelectedFwp(0, "");
            if (fwp != "")
            {
                this.WIN32_API_IniWrStr("FILE", "IMPORTFWP", Path.GetDirectoryName(fwp));
                return this.IMPORT_ImportFirmwarePackage(fwp, linktodevice, device);
            }
            return false;
        }

        public bool IMPORT_ImportFirmwarePackage(string sourceFilePath, bool linktodevice, Device device)
        {
            // Copies the package into the project's firmware folder and, if requested, links its
            // file name to the device.
            if (!File.Exists(sourceFilePath)) return false;

            string localfilename = Path.GetFileName(sourceFilePath);
            string localpath = EME_FirmwarePath(localfilename);
            bool overwriteallowed = false;

            if (File.Exists(localpath))
            {
                // Asks before replacing an existing local copy; only Yes allows overwriting.
                DialogResult res = MessageBox.Show(DbGetGuiStr(10710), DbGetGuiStr(10711), MessageBoxButtons.YesNo);
                if (res == DialogResult.Yes) overwriteallowed = true;
            }

            try
            {
                // Clears the attributes of an existing target first; when overwriting is refused,
                // File.Copy throws, the catch swallows it, and the existing local file is kept.
                this.FILE_CopyFile(sourceFilePath, this.FILE_RemoveReadOnlyAttr(localpath), overwriteallowed);
            }
            catch
            {
            }

            // Succeeds whenever a local file of that name exists, so refusing to overwrite still
            // links the device to the file already there.
            if ((File.Exists(localpath)) & (linktodevice))
            {
                this.WIN32_API_IniWrStr(this.StrDevice, this.StrFWP, localfilename, device);
                return true;
            }
            return false;
        }

        // IEC61131-3

        /// <summary>
        /// Set iec61131 project name and project flag if device is online
        /// </summary>
        public void IEC61131_SetProjectName(Device device, string projectname)
        {
            // Always updates the INI value; with an open form it also writes config integer 1206
            // as 3 and config string 41 as the name through IPC, the same pair
            // IEC61131_GetProjectName checks, then refreshes the grid.
            try
            {
                TelnoVanDocumentForm f = this.DOCFORM_FindDeviceDocument(device);

                this.WIN32_API_IniWrStr(this.StrDevice, this.StrIEC, projectname, device);
                if (f != null)
                {
                    // Set Project Flag
                    f.C3MgrInstance.IPC_WrCFGIntValue(1206, 3);

                    // Set Project Name
                    f.C3MgrInstance.IPC_WrCFGStrValue(41, projectname);

                    // Refresh OverviewGrid
                    f.C3MgrInstance.IPC_GUI_RefreshOverviewGrid();
                }
            }
            catch { }
        }

        /// <summary>
        /// Retrieve iec61131 project name from current configuration
        /// </summary>
        public string IEC61131_GetProjectName(Device device)
        {
            // Reads only from the running instance, never from the INI file: without an open form,
            // or when flag 1206 is not 3, the result is an empty string.
            int pf = 0;
            string pn = "";

            try
            {
                TelnoVanDocumentForm f = this.DOCFORM_FindDeviceDocument(device);
                if (f != null)
                {
                    // Read IEC project flag       
                    f.C3MgrInstance.IPC_RdCFGIntValue(1206, ref pf, -1);

                    if (pf == 3)
                    {
                        // Read IEC project name    
                        f.C3MgrInstance.IPC_RdCFGStrValue(41, ref pn, "");
                        // Mirrors the name read from the instance into the INI file.
                        this.WIN32_API_IniWrStr(this.StrDevice, this.StrIEC, pn, device);
                    }
                }
            }
            catch { }
            return pn;
        }


        public bool DLG_UpDownload(System.Collections.IList devicelist, C3UpDownloadDialog.UpDownloadMode mode)
        {
            // While this field is non-null, WM_NOTIFY_InterpretC3MGrNotifyMessage hands every
            // notification to this dialog; it is shown modally and OK counts as success.
            dlgUpDownloadDialog = new C3UpDownloadDialog();

            // Iniitalize 
            dlgUpDownloadDialog.DeviceList = devicelist;
            dlgUpDownloadDialog.C3HelperClass = this;
            dlgUpDownloadDialog.UpDownload_Mode = mode;

            DialogResult rval = dlgUpDownloadDialog.ShowDialog();

            return (rval == DialogResult.OK);
        }


        // ############### COMMON 

        /// <summary>
        /// Get Valid Comports
        /// </summary>
        public string[] COM_GetValidComPorts(Device device)
        {
            String[] myPorts = new String[0];
            // Prefers the port list reported by the device's form; an empty or missing result
            // falls back to the system's serial port names.
            TelnoVanDocumentForm f = DOCFORM_FindDeviceDocument(device);

            if (f != null)
            {
                myPorts = f.COMM_GetValidComPorts();
            }

            if (myPorts.Length < 1)
            {
                myPorts = SerialPort.GetPortNames();
            }

            return myPorts;
        }


        /// <summary>
        /// The "COM" removal is case-sensitive, so callers pass upper-case text, as
        /// DLG_EditKomParams does.
        /// </summary>
        public int COM_GetPortnoFromString(string s)
        {
            // Accepts entries like "COM3 - name" or "COM12 - USB Serial": the prefix and a trailing
            // " -" description are removed, then spaces; an unparsable rest yields 0.
            s = s.Replace("COM", "");
            int portno;

            int idx = s.LastIndexOf(" -");
            // After the prefix, a one-digit port leaves " -" at index 1.
            if (idx > 0)
            {
                s = s.Remove(idx);
            }

            s = s.Replace(" ", "");

            try
            {
                // A plain entry such as "COM7" has no " -", so nothing is removed and it parses as
                // 7.
                portno = int.Parse(s);
            }
            catch
            {
                portno = 0;
            }

            return portno;
        }

        public int COM_SelectComPortIndex(ComboBox cbx, int comNO)
        {

            // Returns the first item whose port number matches, or -1, which the combo box treats
            // as no selection.
            int anz = cbx.Items.Count;

            for (int x = 0; x < anz; x++)
            {
                int nextport = COM_GetPortnoFromString(cbx.Items[x].ToString());
                if (nextport == comNO) return x;
            }
            return -1;
        }


        /// <summary>
        /// Show the messagebos with a standard captions an text
        /// </summary>
        public void ERROR_ShowMessageBox(int captionerrorid, int texterrorid)
        {

            // Both caption and text are ids into the ERRORSTR table and are resolved in the
            // current language.
            MessageBox.Show(this.DbGetErrorStr(texterrorid), this.DbGetErrorStr(captionerrorid), MessageBoxButtons.OK, MessageBoxIcon.Error);

        }

        /// <summary>
        /// Show the messagebos with a standard captions an text
        /// </summary>
        public void ERROR_ShowMessageBox(int captionerrorid, int texterrorid, string additionalcaptionstr)
        {

            MessageBox.Show(this.DbGetErrorStr(texterrorid), this.DbGetErrorStr(captionerrorid) + " " + additionalcaptionstr, MessageBoxButtons.OK, MessageBoxIcon.Error);

        }

        /// <summary>
        /// Check the filepath for read write access.
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public bool FILE_FilePathIsWritable(string filepath)
        {
            // A missing file counts as writable; an existing one is tested by opening it for
            // writing, which does not truncate it.
            if (File.Exists(filepath))
            {
                bool hasAccess = false;


                try
                {

                    FileStream fs = File.OpenWrite(filepath);

                    if (fs.CanWrite) hasAccess = true;

                    fs.Close();

                }
                catch
                {

                    hasAccess = false;

                }

                return hasAccess;

            }

            return true;

        }

        public string FILE_RemoveReadOnlyAttr(string filepath)
        {
            try
            {
                // Sets the attributes to default(FileAttributes), so hidden or archive flags are
                // cleared along with read-only; any failure is ignored and the path is returned
                // for chaining.
                File.SetAttributes(filepath, default(FileAttributes));
            }
            catch
            {
            }
            return filepath;
        }

        public void FILE_DeleteFile(string filepath)
        {
            try
            {
                // Clears the attributes first so read-only files can be deleted; a failure is only
                // logged.
                File.Delete(FILE_RemoveReadOnlyAttr(filepath));
            }
            catch
            {
                Debug.WriteLine("Couldn't delete " + filepath);
            }
        }

        public void FILE_CopyFile(string sourcefilepath, string targetfilepath, bool overwritefile)
        {
            // Exceptions from File.Copy reach the caller, and the import methods catch them; the
            // copy's attributes are then cleared so a read-only source gives a writable copy.
            File.Copy(sourcefilepath, targetfilepath, overwritefile);
            FILE_RemoveReadOnlyAttr(targetfilepath);            
        }

        // ############### DEVICE HANDLING
        public int DEVICE_GetGroupIDDeviceID(Device device)
        {
            // Packs the group into the ten-thousands; for example, group 3 and type 12 give 30012,
            // and the two parts stay separable only while DeviceTypeId is below 10000.
            return device.DeviceTypeId + (device.GroupId * 10000);
        }

    }
}
