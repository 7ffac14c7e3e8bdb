// Stands in for the maker's host control C3Mgr2HostControl.C3Mgr2HostPanel and the "C3 Manager"
// program (C3MGR2.EXE) that it launches and embeds; neither can be had here. Only the members the
// plug-in (Seldelio.Valmemex.TelnoVan) calls.
//
// It launches nothing: the "program" is this assembly's own file, and the panel keeps the state the
// program would keep (communication settings, the project's configuration values, device name and
// type), saves and loads the project as a small ini-style text file, and shows a label in place of
// the program's window. It raises C3MGR2_WmNotify with the messages the program sends to its host:
// port status at once (as a message sent while the IPC call runs), everything else a moment later on
// the UI thread, one message per tick of a timer, in order. The IPC_ONLINE_* operations are answered
// as the program would after talking to the drive, with the notify ids of the plug-in's NOTIFY_MASTE.
// Three buttons stand for the program's own commands that it hands to its host: communication
// settings (1010), firmware download (20001) and exit (instance closed, 2).
//
// The drives it stands in for (their memory is shared by every panel of the process): on Ethernet,
// the drive that stubs/C3Drive plays (any valid IPv4 address without gateway or with RS485 address
// 0); on the serial line (or behind a TCP gateway) two drives at RS485 addresses 1 and 2, address 0
// (point to point) reaching the first. The panel sends nothing anywhere.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
#if COMPORTS
using SerialPort = Seldelio.Valmemex.TelnoVan.SerialPort;
#endif

namespace C3Mgr2HostControl
{
    /// <summary>
    /// The panel that hosts one C3 Manager instance for one device.
    /// </summary>
    public class C3Mgr2HostPanel : SplitContainer
    {
        #region Protocol numbers (the plug-in's NOTIFY_MASTE, IPC_GetSystemInfoID, Compax3Msrs)

        private const int WM_C3MGR_NOTIFY = 0x8000; // WM_APP

        // Notify ids the plug-in's C3MgrHelper tests as literals.
        private const int
            NOTIFY_InstanceClosed = 2,
            NOTIFY_UpDownloadActive = 200,
            NOTIFY_WizardActive = 400,
            NOTIFY_WizardFinished = 499,
            NOTIFY_PortStatus = 1000,
            NOTIFY_PortStatusAndSettings = 1001,
            NOTIFY_ComSettingsRequest = 1010,
            NOTIFY_FirmwareDownloadRequest = 20001;

        // NOTIFY_MASTE: the up/download engine's messages (errors in the 9000-9999 error range).
        private const int
            CONFIG_DOWNLOAD_STARTED = 201,
            CONFIG_DOWNLOAD_OK = 202,
            CONFIG_UPLOAD_STARTED = 203,
            CONFIG_UPLOAD_OK = 204,
            FW_PACKAGE_DL_STARTED = 205,
            FW_PACKAGE_DL_OK = 206,
            GROUP_DEVICE_IDENT_FINISHED = 207,
            PROGRESS = 210,
            FINISHED = 299, // also the end of NOTIFY_UpDownloadActive
            COMM_ERROR = 9001,
            CONFIG_UPLOAD_ERROR = 9002,
            FW_PACKAGE_DL_ERROR = 9003;

        // Result codes sent with the error messages (the plug-in shows error text 1000 + code).
        private const int RESULT_NoAnswer = 1, RESULT_PackageNotAccepted = 3;

        // IPC_GetSystemInfoID
        private const int
            IPC_GetComportNo = 1,
            IPC_GetC3DeviceNo = 2,
            IPC_GetCommMode = 3,
            IPC_GetC3IpAdr = 4,
            IPC_GetTcpPort = 5;

        // Compax3Msrs.DdxIdentOk: identification result of RS485 address n at DdxIdentOk + n.
        private const int DdxIdentOk = 3000;

        // CfgStrID: the common project folder (the program's, not the project's) and the project's
        // device type.
        private const int CFGSTR_ProjectPath = 1, CFGSTR_SelectedDeviceType = 2;

        private const int MinimumMajorVersion = 1;

        #endregion

        #region Drives

        /// <summary>
        /// A drive's identity and memory.
        /// </summary>
        private class Drive
        {
            public readonly string OrderCode, SerialNo;
            public string Firmware = "R09-60";
            public readonly SortedDictionary<string, string> Configuration = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            public Drive(string orderCode, string serialNo)
            {
                OrderCode = orderCode;
                SerialNo = serialNo;
            }

            /// <summary>
            /// "order code;firmware;serial number", as the identification reports it.
            /// </summary>
            public string Ident
            {
                get { return OrderCode + ";" + Firmware + ";" + SerialNo; }
            }
        }

        /// <summary>
        /// [0] the Ethernet drive, [n] the drive at RS485 address n.
        /// </summary>
        private static readonly Drive[] drives = {
            new Drive("C3M150-D2-T10-I10-S0000", "0000001"),
            new Drive("C3S025V2F12I11T30M00", "1000001"),
            new Drive("C3S063V4F12I20T40M00", "1000002") };

        #endregion

        #region Delegates, events and event data

        public delegate void WmNotifyHandler(object source, WmNotifyArgs e);
        public delegate void NotifyLaunchingC3MgrFinishedHandler();

        /// <summary>
        /// A notify message from the C3 Manager: WParam the notify id, LParam its parameter.
        /// </summary>
        public event WmNotifyHandler C3MGR2_WmNotify;

        /// <summary>
        /// Raised once the instance started by C3MGR2_StartInstance is up.
        /// </summary>
        public event NotifyLaunchingC3MgrFinishedHandler C3MGR2_InstanceLaunched;

        public class WmNotifyArgs : EventArgs
        {
            private int hostPanelID;
            private Message msgFromC3Mgr;

            public WmNotifyArgs(int hostPanelID, Message msgFromC3Mgr)
            {
                this.hostPanelID = hostPanelID;
                this.msgFromC3Mgr = msgFromC3Mgr;
            }

            /// <summary>
            /// The DeviceID of the panel that received the message.
            /// </summary>
            public int HostPanelID
            {
                get { return hostPanelID; }
            }

            public Message MsgFromC3Mgr
            {
                get { return msgFromC3Mgr; }
            }
        }

        #endregion

        #region Fields

        // The instance's state.
        private bool launched;
        private string language;
        private int mode, comPort, rs485Adr, gateway, tcpPort;
        private string ipAdr;
        private bool portOpen;
        private bool modified;
        private SortedDictionary<string, string> project = NewValues();
        private SortedDictionary<string, string> compax3Ini = NewValues();
        private string compax3IniPath;
        private string commonPath;
        private Dictionary<int, string> measurements = new Dictionary<int, string>();
        private string lastRequest = "";

        // Messages waiting for the UI thread.
        private Queue<MethodInvoker> pending = new Queue<MethodInvoker>();
        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        private bool dispatching;

        private Label overview = new Label();

        #endregion

        public C3Mgr2HostPanel()
        {
            overview.Dock = DockStyle.Fill;
            overview.Visible = false;
            Panel2.Controls.Add(overview);
            // The program's own commands that it hands to its host.
            AddCommand("Exit", NOTIFY_InstanceClosed);
            AddCommand("Firmware download...", NOTIFY_FirmwareDownloadRequest);
            AddCommand("Communication...", NOTIFY_ComSettingsRequest);
            timer.Interval = 100;
            timer.Tick += new EventHandler(timer_Tick);
        }

        #region Properties (the host's copy of the settings, passed to the instance at launch)

        public int CommMode { get; set; }
        public int ComPortNo { get; set; }
        public int ComRs485Adress { get; set; }
        public int ComUsegateway { get; set; }
        public int ComUseModem { get; set; }
        public string TcpIpAdr { get; set; }
        public int TcpPort { get; set; }
        public int DeviceID { get; set; }
        public string ProjectPath { get; set; }
        public string ExecutePath { get; set; }
        public string ProgramVersion { get; set; }

        #endregion

        #region Instance

        /// <summary>
        /// Names this assembly's file as the C3 Manager program.
        /// </summary>
        public bool WIN32_API_TraceRegistryForC3MgrPath(ref string exePath)
        {
            string path = typeof(C3Mgr2HostPanel).Assembly.Location;
            if (!File.Exists(path)) return false;
            exePath = path;
            return true;
        }

        public bool WIN32_API_FileVersionIsWrong(string exePath)
        {
            return FileVersionInfo.GetVersionInfo(exePath).FileMajorPart < MinimumMajorVersion;
        }

        /// <summary>
        /// "Launches" the program with the host's settings and the project at ProjectPath (loaded if
        /// the file exists, else the new project keeps what the host gave it so far) and shows the
        /// panel's label; C3MGR2_InstanceLaunched follows.
        /// </summary>
        public bool C3MGR2_StartInstance(string exePath, string languageIsoName)
        {
            if (!File.Exists(exePath)) return false;
            ExecutePath = exePath;
            ProgramVersion = FileVersionInfo.GetVersionInfo(exePath).FileVersion ?? "";
            language = languageIsoName;
            mode = CommMode;
            comPort = ComPortNo;
            rs485Adr = ComRs485Adress;
            gateway = ComUsegateway;
            ipAdr = TcpIpAdr;
            tcpPort = TcpPort;
            if (File.Exists(ProjectPath))
            {
                project = ReadValues(ProjectPath);
                modified = false;
            }
            C3MGR2_EmbedToForm();
            Post(delegate
            {
                launched = true;
                if (C3MGR2_InstanceLaunched != null) C3MGR2_InstanceLaunched();
            });
            return true;
        }

        /// <summary>
        /// Waits, handling window messages, until the instance is up or the time is over.
        /// </summary>
        public bool C3MGR2_WaitUntilInstanceStarted(int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!launched && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return launched;
        }

        public void C3MGR2_EmbedToForm()
        {
            overview.Visible = true;
            ShowOverview();
        }

        /// <summary>
        /// The program's settings file (Compax3.ini) becomes the one in the common project folder
        /// given as CFGSTR_ProjectPath; until then the settings are kept in memory only.
        /// </summary>
        public void C3MGR2_SetCompax3IniPath()
        {
            if (string.IsNullOrEmpty(commonPath) || !Directory.Exists(commonPath)) return;
            compax3IniPath = Path.Combine(commonPath, "Compax3.ini");
            compax3Ini = File.Exists(compax3IniPath) ? ReadValues(compax3IniPath) : NewValues();
        }

        public int Compax3IniRdInt(string section, string key, int defaultValue)
        {
            string value;
            int result;
            return compax3Ini.TryGetValue(section + "/" + key, out value) && int.TryParse(value, out result) ? result : defaultValue;
        }

        public void Compax3IniWrStr(string section, string key, string value)
        {
            compax3Ini[section + "/" + key] = value;
            if (compax3IniPath != null) WriteValues(compax3IniPath, compax3Ini);
        }

        /// <summary>
        /// The program runs inside this process.
        /// </summary>
        public int C3MGR2_GetProcessID()
        {
            return Process.GetCurrentProcess().Id;
        }

        public int C3MGR2_GetLanguageID()
        {
            try
            {
                return CultureInfo.GetCultureInfo(language).LCID;
            }
            catch (ArgumentException)
            {
                return CultureInfo.InvariantCulture.LCID;
            }
        }

        #endregion

        #region IPC: communication

        public int IPC_GetSystemInfo(int id)
        {
            string buffer = "";
            int value;
            return IPC_GetSystemInfo(id, ref buffer) && int.TryParse(buffer, out value) ? value : 0;
        }

        public bool IPC_GetSystemInfo(int id, ref string buffer)
        {
            switch (id)
            {
                case IPC_GetComportNo: buffer = comPort.ToString(); return true;
                case IPC_GetC3DeviceNo: buffer = rs485Adr.ToString(); return true;
                case IPC_GetCommMode: buffer = mode.ToString(); return true;
                case IPC_GetC3IpAdr:
                    if (ipAdr == null) return false;
                    buffer = ipAdr;
                    return true;
                case IPC_GetTcpPort: buffer = tcpPort.ToString(); return true;
            }
            return false;
        }

        public void IPC_COM_SetComPort(int portNo, int rs485Adress, int useGateway)
        {
            mode = 1;
            comPort = portNo;
            rs485Adr = rs485Adress;
            gateway = useGateway;
            ShowOverview();
        }

        public void IPC_COM_UseModemConnection(bool useModem)
        {
            mode = useModem ? 2 : 1;
            ShowOverview();
        }

        public void IPC_COM_UseTcpConnection(string ipAdress, int port, int rs485Adress, int useGateway)
        {
            mode = 3;
            ipAdr = ipAdress;
            tcpPort = port;
            rs485Adr = rs485Adress;
            gateway = useGateway;
            ShowOverview();
        }

        /// <summary>
        /// The machine's serial ports COMn (off Windows those of stubs/ComPorts) as "COM n".
        /// </summary>
        public string[] IPC_COM_GetValidComports()
        {
            List<string> ports = new List<string>();
            foreach (string name in SerialPort.GetPortNames())
            {
                int number;
                if (!name.StartsWith("COM") || !int.TryParse(name.Substring(3), out number)) continue;
                string port = "COM " + number;
                if (!ports.Contains(port)) ports.Add(port);
            }
            return ports.ToArray();
        }

        /// <summary>
        /// Reports the open port with its settings (1001), so the host reads them back.
        /// </summary>
        public void IPC_COM_OpenComPort()
        {
            portOpen = true;
            ShowOverview();
            RaiseNotify(NOTIFY_PortStatusAndSettings, comPort * 10 + 1);
        }

        public void IPC_COM_CloseComPort()
        {
            portOpen = false;
            ShowOverview();
            RaiseNotify(NOTIFY_PortStatus, comPort * 10);
        }

        /// <summary>
        /// Embedded, the program hands its settings dialog to the host.
        /// </summary>
        public void IPC_COM_ShowComSettingsDialog()
        {
            PostNotify(NOTIFY_ComSettingsRequest, 0);
        }

        #endregion

        #region IPC: project and configuration

        public bool IPC_PRJ_SaveProject()
        {
            return IPC_PRJ_SaveAsProject(ProjectPath);
        }

        public bool IPC_PRJ_SaveAsProject(string path)
        {
            try
            {
                WriteValues(path, project);
            }
            catch (Exception e)
            {
                if (e is IOException || e is UnauthorizedAccessException || e is ArgumentException) return false;
                throw;
            }
            modified = false;
            ShowOverview();
            return true;
        }

        public bool IPC_PRJ_LoadProject(string path)
        {
            if (!File.Exists(path)) return false;
            project = ReadValues(path);
            modified = false;
            ShowOverview();
            return true;
        }

        public void IPC_PRJ_ResetModifiedFlag()
        {
            modified = false;
            ShowOverview();
        }

        public void IPC_PRJ_SetDeviceName(string name, int deviceId)
        {
            SetValue("PROJECT/DeviceName", name);
        }

        public string IPC_PRJ_GetC3DeviceTypeStr()
        {
            string type;
            return project.TryGetValue("PROJECT/DeviceType", out type) ? type : "";
        }

        /// <summary>
        /// The wizard runs (the form is busy) and ends.
        /// </summary>
        public void IPC_PRJ_StartCompleteWizard()
        {
            PostNotify(NOTIFY_WizardActive, 0);
            PostNotify(NOTIFY_WizardFinished, 0);
        }

        public void IPC_PRJ_OpenTemplate()
        {
            ShowRequest("IPC_PRJ_OpenTemplate");
        }

        public void IPC_WrCFGIntValue(int id, int value)
        {
            SetValue("CFGINT/" + id, value.ToString());
        }

        public void IPC_WrCFGStrValue(int id, string value)
        {
            if (id == CFGSTR_ProjectPath) commonPath = value;
            else SetValue(CfgStrKey(id), value);
        }

        public bool IPC_RdCFGIntValue(int id, ref int value, int defaultValue)
        {
            string text;
            bool found = project.TryGetValue("CFGINT/" + id, out text) && int.TryParse(text, out value);
            if (!found) value = defaultValue;
            return found;
        }

        public bool IPC_RdCFGStrValue(int id, ref string value, string defaultValue)
        {
            bool found = id == CFGSTR_ProjectPath ? (value = commonPath) != null : project.TryGetValue(CfgStrKey(id), out value);
            if (!found) value = defaultValue;
            return found;
        }

        private static string CfgStrKey(int id)
        {
            return id == CFGSTR_SelectedDeviceType ? "PROJECT/DeviceType" : "CFGSTR/" + id;
        }

        /// <summary>
        /// Measurements: the results of the last group identification.
        /// </summary>
        public bool IPC_RdCFGMsrValue(int id, ref string value, string defaultValue)
        {
            bool found = measurements.TryGetValue(id, out value);
            if (!found) value = defaultValue;
            return found;
        }

        #endregion

        #region IPC: online (drive) operations

        /// <summary>
        /// Sends the project's configuration (parts: 1 configuration, 2 IEC61131, 4 cam table; the
        /// stand-in sends all of it for any part) into the drive. CONFIG_DOWNLOAD_OK carries the date
        /// as yyyyMMdd, 0 after a COMM_ERROR.
        /// </summary>
        public bool IPC_ONLINE_DoDownloadCompleteConfiguration(int parts, string deviceName, int deviceId)
        {
            Drive drive = ConnectedDrive();
            PostNotify(NOTIFY_UpDownloadActive, 0);
            PostNotify(CONFIG_DOWNLOAD_STARTED, 0);
            if (drive == null)
            {
                PostNotify(COMM_ERROR, RESULT_NoAnswer);
                PostNotify(CONFIG_DOWNLOAD_OK, 0);
            }
            else
            {
                PostNotify(PROGRESS, 50);
                Post(delegate
                {
                    drive.Configuration.Clear();
                    if (parts != 0)
                        foreach (KeyValuePair<string, string> pair in project)
                            if (pair.Key.StartsWith("CFG")) drive.Configuration.Add(pair.Key, pair.Value);
                    RaiseNotify(PROGRESS, 100);
                });
                PostNotify(CONFIG_DOWNLOAD_OK, int.Parse(DateTime.Now.ToString("yyyyMMdd")));
            }
            PostNotify(FINISHED, 0);
            return true;
        }

        /// <summary>
        /// Reads the drive's configuration and type into the project.
        /// </summary>
        public bool IPC_ONLINE_DoUploadCompleteConfiguration(int uploadMode, string deviceName, int deviceId)
        {
            Drive drive = ConnectedDrive();
            PostNotify(NOTIFY_UpDownloadActive, 0);
            PostNotify(CONFIG_UPLOAD_STARTED, 0);
            if (drive == null)
            {
                PostNotify(CONFIG_UPLOAD_ERROR, RESULT_NoAnswer);
            }
            else
            {
                PostNotify(PROGRESS, 50);
                Post(delegate
                {
                    SortedDictionary<string, string> uploaded = NewValues();
                    foreach (KeyValuePair<string, string> pair in project)
                        if (!pair.Key.StartsWith("CFG")) uploaded.Add(pair.Key, pair.Value);
                    foreach (KeyValuePair<string, string> pair in drive.Configuration)
                        uploaded.Add(pair.Key, pair.Value);
                    uploaded["PROJECT/DeviceName"] = deviceName;
                    uploaded["PROJECT/DeviceType"] = drive.OrderCode;
                    project = uploaded;
                    modified = true;
                    ShowOverview();
                    RaiseNotify(PROGRESS, 100);
                });
                PostNotify(CONFIG_UPLOAD_OK, 1);
            }
            PostNotify(FINISHED, 0);
            return true;
        }

        /// <summary>
        /// FW_PACKAGE_DL_OK carries the result: 0 done, else the code of the FW_PACKAGE_DL_ERROR
        /// before it.
        /// </summary>
        public bool IPC_ONLINE_DoDownloadFirmwarePackage(int downloadMode, string deviceName, int deviceId, string packagePath)
        {
            Drive drive = ConnectedDrive();
            int result = drive == null ? RESULT_NoAnswer : File.Exists(packagePath) ? 0 : RESULT_PackageNotAccepted;
            PostNotify(NOTIFY_UpDownloadActive, 0);
            PostNotify(FW_PACKAGE_DL_STARTED, 0);
            if (result != 0)
            {
                PostNotify(FW_PACKAGE_DL_ERROR, result);
            }
            else
            {
                PostNotify(PROGRESS, 50);
                Post(delegate
                {
                    drive.Firmware = Path.GetFileNameWithoutExtension(packagePath);
                    RaiseNotify(PROGRESS, 100);
                });
            }
            PostNotify(FW_PACKAGE_DL_OK, result);
            PostNotify(FINISHED, 0);
            return true;
        }

        /// <summary>
        /// Pings RS485 addresses 1..pings on the line; GROUP_DEVICE_IDENT_FINISHED carries the count
        /// found, their identification strings are then at DdxIdentOk + address.
        /// </summary>
        public bool IPC_ONLINE_DoDeviceGroupIdentification(int identMode, int pings, int pingTimeoutMs)
        {
            bool line = LineReachable();
            PostNotify(NOTIFY_UpDownloadActive, 0);
            Post(delegate
            {
                measurements.Clear();
                for (int address = 1; line && address <= pings && address < drives.Length; address++)
                    measurements[DdxIdentOk + address] = drives[address].Ident;
                RaiseNotify(PROGRESS, pings);
            });
            Post(delegate { RaiseNotify(GROUP_DEVICE_IDENT_FINISHED, measurements.Count); });
            PostNotify(FINISHED, 0);
            return true;
        }

        /// <summary>
        /// Identifies the connected drive: the project takes its type.
        /// </summary>
        public bool IPC_ONLINE_DoDeviceIdentification()
        {
            Drive drive = ConnectedDrive();
            PostNotify(NOTIFY_UpDownloadActive, 0);
            Post(delegate
            {
                if (drive == null) RaiseNotify(COMM_ERROR, RESULT_NoAnswer);
                else SetValue("PROJECT/DeviceType", drive.OrderCode);
            });
            PostNotify(FINISHED, 0);
            return true;
        }

        public void IPC_ONLINE_DoStartCenter(int centerMode)
        {
            ShowRequest("IPC_ONLINE_DoStartCenter");
        }

        #endregion

        #region IPC: windows of the program (the stand-in has none)

        public void IPC_GUI_RefreshOverviewGrid()
        {
            ShowOverview();
        }

        public void IPC_GUI_SetLanguage(string languageIsoName)
        {
            language = languageIsoName;
            ShowOverview();
        }

        public void IPC_GUI_StartOptimization()
        {
            ShowRequest("IPC_GUI_StartOptimization");
        }

        public void IPC_PRINT_OVERVIEW()
        {
            ShowRequest("IPC_PRINT_OVERVIEW");
        }

        public void IPC_PRINT_PREVIEW()
        {
            ShowRequest("IPC_PRINT_PREVIEW");
        }

        public void IPC_CHM_StartHelpFile()
        {
            ShowRequest("IPC_CHM_StartHelpFile");
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The line to the drives: any but TCP to something that is not an IPv4 address.
        /// </summary>
        private bool LineReachable()
        {
            IPAddress address;
            return mode != 3 || IPAddress.TryParse(ipAdr ?? "", out address);
        }

        private Drive ConnectedDrive()
        {
            if (!LineReachable()) return null;
            if (mode == 3 && (gateway == 0 || rs485Adr == 0)) return drives[0];
            int address = rs485Adr == 0 ? 1 : rs485Adr;
            return address > 0 && address < drives.Length ? drives[address] : null;
        }

        private void SetValue(string key, string value)
        {
            project[key] = value;
            modified = true;
            ShowOverview();
        }

        private void ShowRequest(string request)
        {
            lastRequest = request;
            ShowOverview();
        }

        private void ShowOverview()
        {
            string name, type;
            project.TryGetValue("PROJECT/DeviceName", out name);
            project.TryGetValue("PROJECT/DeviceType", out type);
            string line = mode == 3
                ? string.Format("TCP {0}:{1}", ipAdr, tcpPort)
                : string.Format("{0} {1}", mode == 2 ? "Modem" : "COM", comPort);
            overview.Text = string.Format(
                "C3 Manager stand-in {0} ({1})\r\nDevice {2}: {3}{4}\r\nProject: {5}\r\nType: {6}\r\n"
                    + "Communication: {7}, RS485 address {8}{9}, port {10}\r\nLanguage: {11}\r\n{12}",
                ProgramVersion, ExecutePath, DeviceID, name, modified ? " *" : "", ProjectPath, type,
                line, rs485Adr, gateway > 0 ? " (gateway)" : "", portOpen ? "open" : "closed", language,
                lastRequest.Length > 0 ? "Last request: " + lastRequest : "");
        }

        private void AddCommand(string text, int notifyId)
        {
            Button button = new Button();
            button.Text = text;
            button.Dock = DockStyle.Top;
            button.Click += delegate { if (launched) PostNotify(notifyId, 0); };
            Panel1.Controls.Add(button);
        }

        private void RaiseNotify(int notifyId, int param)
        {
            if (C3MGR2_WmNotify == null) return;
            Message message = Message.Create(IsHandleCreated ? Handle : IntPtr.Zero, WM_C3MGR_NOTIFY, (IntPtr)notifyId, (IntPtr)param);
            C3MGR2_WmNotify(this, new WmNotifyArgs(DeviceID, message));
        }

        private void PostNotify(int notifyId, int param)
        {
            Post(delegate { RaiseNotify(notifyId, param); });
        }

        private void Post(MethodInvoker action)
        {
            pending.Enqueue(action);
            if (!dispatching) timer.Start();
        }

        /// <summary>
        /// One message per tick; the timer stays off while a handler runs, so a dialog the handler
        /// opens does not deliver the next message inside it.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            if (pending.Count == 0) return;
            dispatching = true;
            try
            {
                pending.Dequeue()();
            }
            finally
            {
                dispatching = false;
            }
            if (pending.Count > 0 && !IsDisposed) timer.Start();
        }

        private static SortedDictionary<string, string> NewValues()
        {
            return new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Reads an ini-style file into "SECTION/key" entries.
        /// </summary>
        private static SortedDictionary<string, string> ReadValues(string path)
        {
            SortedDictionary<string, string> values = NewValues();
            string section = "";
            foreach (string line in File.ReadAllLines(path))
            {
                int equals = line.IndexOf('=');
                if (line.StartsWith("["))
                    section = line.Trim().TrimStart('[').TrimEnd(']');
                else if (equals > 0)
                    values[section + "/" + line.Substring(0, equals)] = line.Substring(equals + 1);
            }
            return values;
        }

        private static void WriteValues(string path, SortedDictionary<string, string> values)
        {
            StringBuilder text = new StringBuilder();
            string section = null;
            foreach (KeyValuePair<string, string> pair in values)
            {
                int slash = pair.Key.IndexOf('/');
                if (pair.Key.Substring(0, slash) != section)
                {
                    section = pair.Key.Substring(0, slash);
                    text.AppendLine("[" + section + "]");
                }
                text.AppendLine(pair.Key.Substring(slash + 1) + "=" + (pair.Value ?? "").Replace("\r", " ").Replace("\n", " "));
            }
            File.WriteAllText(path, text.ToString());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) timer.Dispose();
            base.Dispose(disposing);
        }

        #endregion
    }
}
