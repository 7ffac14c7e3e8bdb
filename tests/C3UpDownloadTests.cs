using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Seldelio.Valmemex.Framework;
using Seldelio.Valmemex.TelnoVan;
using Xunit;

namespace Seldelio.Valmemex.Tests
{
    /// <summary>
    /// The C3 plug-in's up/download dialog in each mode as the Devices pane starts it, with the C3
    /// Manager stand-in answering, and the TCP scan against the drive stand-in on loopback.
    /// </summary>
    [Collection("MainWindow")]
    public class C3UpDownloadTests : IDisposable
    {
        private readonly MainWindowFixture main;
        private readonly DeviceForm devices;
        /// <summary>
        /// Every process started through Start is added here so that Dispose can kill it.
        /// </summary>
        private readonly List<Process> started = new List<Process>();

        public C3UpDownloadTests(MainWindowFixture main)
        {
            this.main = main;
            devices = MainWindowFixture.Field<DeviceForm>(main.Form, "projectDeviceForm");
            NewProject();
        }

        public void Dispose()
        {
            // The new project comes before the callback is cleared, since NewProject installs the
            // callback that answers the save prompt.
            NewProject();
            main.AnswerDialogs(null);
            foreach (Process p in started)
            {
                // Each process is killed and then given up to 5000 ms to exit.
                p.Kill();
                p.WaitForExit(5000);
            }
        }

        #region Helpers
        private void NewProject()
        {
            // Unlike C3Steps.NewProject, every modal form is answered No here, not only message
            // boxes. The callback stays installed until RunDialog or Dispose replaces it.
            main.AnswerDialogs(f => DialogResult.No);
            main.Ui(() => MainWindowFixture.Call(main.Form, "actionNewProject_Execute", null, EventArgs.Empty));
        }

        private Project Project
        {
            get { return main.Ui(() => main.Form.ActiveProject); }
        }

        /// <summary>Selects the node of the Devices pane that holds the item (the project for null).</summary>
        private void Select(object item)
        {
            // Runs on the window's thread, since it reads and changes the tree view.
            main.Ui(() =>
            {
                TreeView tree = MainWindowFixture.Field<TreeView>(devices, "tvProject");
                // Starts from the root node, which is the node selected when item is null.
                TreeNode node = tree.Nodes[0];
                if (item != null)
                    node = Flatten(node).First(n => n.Tag == item);
                tree.SelectedNode = node;
            });
        }

        private static IEnumerable<TreeNode> Flatten(TreeNode node)
        {
            // The same depth-first pre-order as C3Steps.Flatten, written with yield.
            yield return node;
            foreach (TreeNode child in node.Nodes)
                foreach (TreeNode n in Flatten(child))
                    yield return n;
        }

        /// <summary>The C3 device type item of the Add Device menu, as the host fills it.</summary>
        private ToolStripMenuItem C3TypeItem(EventHandler click)
        {
            DeviceTypeManager manager = MainWindowFixture.Field<DeviceTypeManager>(main.Form, "deviceTypeManager");
            ToolStripMenuItem menu = new ToolStripMenuItem();
            // The click handler travels in the payload next to the menu to fill; every call here
            // passes null.
            manager.Request(this, new FrameworkEventArgs(Command.PopulateDeviceMenu, new object[] { menu, click }));
            // Index 0 is taken as the C3 item.
            return (ToolStripMenuItem)menu.DropDownItems[0];
        }

        /// <summary>
        /// A C3 device added to the group as the host adds one, its DeviceSettings.INI [COM] given as
        /// "key=value" pairs.
        /// </summary>
        private Device AddDevice(Group group, params string[] com)
        {
            // The group is selected first, since devices.AddDevice is given only the type.
            Select(group);
            DeviceType type = (DeviceType)C3TypeItem(null).Tag;
            Device device = main.Ui(() => devices.AddDevice(type));
            // Each pair is split on '=' and written under [COM]; for example "RS485ADR=2" writes
            // RS485ADR as 2. A pair with no '=' throws. Only the text up to a second '=' is kept
            // as the value.
            C3_Inifile ini = new C3_Inifile(device.AbsolutePath);
            foreach (string pair in com)
                ini.INI_WrStr("COM", pair.Split('=')[0], pair.Split('=')[1]);
            return device;
        }

        /// <summary>
        /// The Devices pane's Download menu item (0 configuration, 1 firmware) for the selected node.
        /// </summary>
        private Action OpenDownload(int item)
        {
            // The step is returned as an Action so that RunDialog can post it.
            // contextMenuStrip_Opened fills the Download submenu for the selected node before the
            // item is clicked.
            return () =>
            {
                MainWindowFixture.Call(devices, "contextMenuStrip_Opened", null, EventArgs.Empty);
                MainWindowFixture.Field<ToolStripMenuItem>(devices, "downloadToolStripMenuItem").DropDownItems[item].PerformClick();
            };
        }

        /// <summary>
        /// Starts the drive stand-in with the arguments and waits until it answers.
        /// </summary>
        private void Drives(params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/C3Drive/bin/Debug/net48/C3Drive.exe");
            Process drive = Start("mono", "\"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")));
            string line;
            while ((line = drive.StandardOutput.ReadLine()) != null && !line.Contains("127.0.0.1:"))
                ;
        }

        /// <summary>
        /// A serial cable (a pseudo-terminal pair) at the Windows port name, e.g. "com1".
        /// </summary>
        private void Cable(string port)
        {
            string link = C3Steps.ComLink(port);
            // socat creates two linked raw pseudo-terminals with echo off and places one at the
            // link path.
            Start("socat", "pty,raw,echo=0,link=" + link + " pty,raw,echo=0");
            // Waits at most 50 × 100 ms = 5 s for the link to appear, and returns whether or not
            // it does.
            for (int i = 0; i < 50 && !File.Exists(link); i++)
                Thread.Sleep(100);
        }

        private Process Start(string file, string args)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, args);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            Process p = Process.Start(info);
            started.Add(p);
            return p;
        }

        /// <summary>
        /// Runs the step that opens the modal up/download dialog; each tick the dialog is handed to
        /// drive (which gives the result to close it with, or null) and any other dialog to others.
        /// Waits at most the given seconds.
        /// </summary>
        private void RunDialog(Action open, Func<C3UpDownloadDialog, DialogResult?> drive, Func<Form, DialogResult?> others, int seconds = 60)
        {
            // Records whether the up/download dialog ever appeared; the final assert needs it to
            // have done so.
            C3UpDownloadDialog seen = null;
            main.AnswerDialogs(f =>
            {
                C3UpDownloadDialog d = f as C3UpDownloadDialog;
                if (d == null)
                    return others == null ? null : others(f);
                seen = d;
                return drive(d);
            });
            // The step opens a modal dialog that holds the window's thread until it closes, so it
            // is posted instead of being run through main.Ui.
            IAsyncResult run = main.Form.BeginInvoke(open);
            // The default of 60 seconds waits up to 60000 ms.
            bool done = run.AsyncWaitHandle.WaitOne(seconds * 1000);
            if (!done)
            {
                // On timeout every modal form is cancelled, and up to 10 s more is allowed for the
                // posted step to return before the next test.
                main.AnswerDialogs(f => DialogResult.Cancel);
                run.AsyncWaitHandle.WaitOne(10000);
            }
            // The callback is cleared before the asserts, so a failed assert doesn't leave it
            // installed.
            main.AnswerDialogs(null);
            Assert.True(done, "the dialog did not end in time");
            main.Form.EndInvoke(run);
            Assert.NotNull(seen);
        }

        private static C3UpDownloadDialog.StateMachine State(C3UpDownloadDialog d)
        {
            // Reads the dialog's private stateMachine field.
            return MainWindowFixture.Field<C3UpDownloadDialog.StateMachine>(d, "stateMachine");
        }

        private static void Start(C3UpDownloadDialog d)
        {
            // Presses Start by calling the button's click handler directly.
            MainWindowFixture.Call(d, "btnSTART_Click", null, EventArgs.Empty);
        }

        private static ListView Rows(C3UpDownloadDialog d)
        {
            // The dialog's device list; SubItems[2] holds the communication text, SubItems[3] the
            // status and SubItems[4] the firmware package.
            return MainWindowFixture.Field<ListView>(d, "DeviceListView");
        }

        /// <summary>
        /// A drive for one run: Start once, then close when the state is reached and the run is no
        /// longer active, keeping the rows' colours and status texts.
        /// </summary>
        private Func<C3UpDownloadDialog, DialogResult?> StartAndWait(C3UpDownloadDialog.StateMachine end, List<string> rows)
        {
            // The flag lives in this closure, so each StartAndWait call gives a fresh drive for
            // one run.
            bool started = false;
            return d =>
            {
                if (!started)
                {
                    started = true;
                    Start(d);
                }
                else if (State(d) == end && !d.UpDnloadActive)
                {
                    foreach (ListViewItem row in Rows(d).Items)
                        rows.Add(row.BackColor.Name + " " + row.SubItems[3].Text);
                    return DialogResult.Cancel;
                }
                return null;
            };
        }
        #endregion

        [Fact]
        public void DownloadConfigurationOfAGroupAfterChangeAllColoursEveryRowAndWritesTheDate()
        {
            Group group = Project.Groups.Cast<Group>().First();
            Device a = AddDevice(group, "KOMMODE=3", "IPADR=127.0.0.1", "RS485ADR=1");
            Device b = AddDevice(group, "KOMMODE=1", "COMPORTNO=1", "RS485ADR=2");
            Select(group);
            List<string> rows = new List<string>();
            string[] communication = null;
            Func<C3UpDownloadDialog, DialogResult?> run = StartAndWait(C3UpDownloadDialog.StateMachine.DownloadFinished, rows);
            RunDialog(OpenDownload(0), d =>
            {
                // null means change-all has not been started. The empty array marks it as pending,
                // and until the posted call fills the real texts each tick returns null.
                if (communication == null)
                {
                    // The dialog's "change all" (from the message loop, so that its own dialog is
                    // answered): every device to serial COM2.
                    communication = new string[0];
                    // Posted with BeginInvoke so that change-all runs from the message loop, after
                    // this callback returns.
                    d.BeginInvoke(new Action(() =>
                    {
                        MainWindowFixture.Call(d, "cmenGroupComMode_Click", null, EventArgs.Empty);
                        communication = Rows(d).Items.Cast<ListViewItem>().Select(r => r.SubItems[2].Text).ToArray();
                    }));
                    return null;
                }
                // run's first tick presses Start, so the run begins only after change-all has
                // finished.
                return communication.Length == 0 ? null : run(d);
            }, f =>
            {
                // Only the communication form is answered; other forms are left open.
                if (!(f is frmC3_Comm))
                    return null;
                // Serial COM is chosen, both checkboxes are set and port 2 is typed before OK.
                MainWindowFixture.Field<RadioButton>(f, "rbCOM").Checked = true;
                MainWindowFixture.Field<CheckBox>(f, "chkUseNewCom").Checked = true;
                MainWindowFixture.Field<CheckBox>(f, "chkPreSelectComPort").Checked = true;
                MainWindowFixture.Field<MaskedTextBox>(f, "edtComx").Text = "2";
                return DialogResult.OK;
            });

            // Both rows must show COM2, each keeping its own RS485 address.
            Assert.Equal(new[] { "COM2 ADR 1", "COM2 ADR 2" }, communication);
            string ok = "LightGreen " + TextOf(20000);
            Assert.Equal(new[] { ok, ok }, rows);
            // LASTDLDATE is compared as the local date in yyyyMMdd form.
            string today = DateTime.Now.ToString("yyyyMMdd");
            Assert.Equal(new[] { today, today }, new[] { a, b }.Select(d => new C3_Inifile(d.AbsolutePath).INI_RdStr("CONFIG", "LASTDLDATE", "")));
        }

        [Fact]
        public void UploadOfADeviceOfAGroupAndOfANewDeviceWritesHistoryAndType()
        {
            Group group = Project.Groups.Cast<Group>().First();
            // Both devices are on serial COM1, at addresses 1 and 2.
            Device a = AddDevice(group, "KOMMODE=1", "COMPORTNO=1", "RS485ADR=1");
            Device b = AddDevice(group, "KOMMODE=1", "COMPORTNO=1", "RS485ADR=2");
            // The history line's prefix is text 10102 followed by two spaces.
            string history = TextOf(10102) + "  ";
            // The description is set to "old" and the project marked Saved, so the description and
            // the change to Modified can be seen after the upload.
            main.Ui(() => { a.Description = "old"; Project.Status = ProjectStatus.Saved; });

            // Upload of the device.
            Select(a);
            List<string> rows = new List<string>();
            RunDialog(() => MainWindowFixture.Call(devices, "actionUpload_Execute", null, EventArgs.Empty),
                StartAndWait(C3UpDownloadDialog.StateMachine.UploadFinished, rows), f => f is C3KomDlg ? DialogResult.OK : (DialogResult?)null);
            Assert.Equal(new[] { "LightGreen " + TextOf(20010) }, rows);
            // The history line is placed first, and the old description follows after "\r\n".
            Assert.StartsWith(history, a.Description);
            Assert.EndsWith("\r\nold", a.Description);
            // The uploaded type string is stored in DeviceTypeInfo.
            Assert.Equal("C3S025V2F12I11T30M00", a.DeviceTypeInfo);
            Assert.Equal(ProjectStatus.Modified, Project.Status);

            // The same in the single-device upload mode for a new device.
            rows.Clear();
            // Opens the dialog through the helper, with a 20 s limit instead of the default 60 s.
            RunDialog(() => Helper.DLG_UpDownload(new ArrayList { a }, C3UpDownloadDialog.UpDownloadMode.DeviceUploadModeNew),
                StartAndWait(C3UpDownloadDialog.StateMachine.UploadFinished, rows), f => f is C3KomDlg ? DialogResult.OK : (DialogResult?)null, 20);
            Assert.Equal(new[] { "LightGreen " + TextOf(20010) }, rows);

            // Upload of the group: each device in turn.
            Select(group);
            rows.Clear();
            RunDialog(() => MainWindowFixture.Call(devices, "actionUpload_Execute", null, EventArgs.Empty),
                StartAndWait(C3UpDownloadDialog.StateMachine.UploadFinished, rows), f => f is C3KomDlg ? DialogResult.OK : (DialogResult?)null);
            // The group upload must end with one green row per device.
            Assert.Equal(2, rows.Count(r => r == "LightGreen " + TextOf(20010)));
            Assert.Equal("C3S063V4F12I20T40M00", b.DeviceTypeInfo);
            // a has now been uploaded three times (device, new-device mode, group), so it has
            // three history lines.
            Assert.Equal(3, a.Description.Split('\n').Count(l => l.StartsWith(history)));

            // Upload new in the group: the new device is kept and shown in the group.
            rows.Clear();
            int before = Project.Devices.Count;
            RunDialog(() => MainWindowFixture.Call(devices, "actionUploadNew_Execute", C3TypeItem(null), EventArgs.Empty),
                StartAndWait(C3UpDownloadDialog.StateMachine.UploadFinished, rows), f => f is C3KomDlg ? DialogResult.OK : (DialogResult?)null);
            // Single throws unless exactly one device other than a and b exists.
            Device added = Project.Devices.Cast<Device>().Single(d => d != a && d != b);
            Assert.Equal(before + 1, Project.Devices.Count);
            Assert.StartsWith(history, added.Description);
            // The new device must be left selected in the Devices tree.
            Assert.Same(added, main.Ui(() => MainWindowFixture.Field<TreeView>(devices, "tvProject").SelectedNode.Tag));
        }

        [Fact]
        public void UploadIntoANewGroupBySerialIdentificationCreatesAndUploadsADevicePerDrive()
        {
            Group[] before = Project.Groups.Cast<Group>().ToArray();
            // Selecting the root makes the upload-new action create a new group instead of using
            // an existing one.
            Select(null);
            List<string> found = new List<string>();
            List<string> rows = new List<string>();
            RunDialog(() => MainWindowFixture.Call(devices, "actionUploadNew_Execute", C3TypeItem(null), EventArgs.Empty),
                SearchThenUpload(found, rows), f =>
                {
                    C3KomDlg kom = f as C3KomDlg;
                    if (kom == null)
                        return null;
                    // The communication dialog is set to the first mode in its list.
                    kom.cbxKomMode.SelectedIndex = 0;
                    return DialogResult.OK;
                });

            // found holds each row's subitem texts joined with '|'. Column 1 holds the type and
            // column 4 the number checked on the next line.
            Assert.Equal(new[] { "C3S025V2F12I11T30M00", "C3S063V4F12I20T40M00" }, found.Select(r => r.Split('|')[1]));
            Assert.Equal(new[] { "1000001", "1000002" }, found.Select(r => r.Split('|')[4]));
            Group group = Project.Groups.Cast<Group>().Single(g => !before.Contains(g));
            Device[] created = Project.GetDevices(group).Cast<Device>().ToArray();
            Assert.Equal(found.Select(r => r.Split('|')[1]), created.Select(d => d.DeviceTypeInfo));
            // The new devices' communication info shows COM0 with their addresses 1 and 2.
            Assert.Equal(new[] { "COM0 ADR 1", "COM0 ADR 2" }, created.Select(d => d.CommunicationInfo));
            Assert.Equal(2, rows.Count(r => r == "LightGreen " + TextOf(20010)));
        }

        [Fact]
        public void UploadIntoANewGroupByTcpScanListsTheDrivesByAddressAndUploadsEach()
        {
            // Two drives answering together, the later address first.
            Drives("ip=127.0.0.2", "ip=127.0.0.1", "name=Press 4", "o1,4=4711");
            Group[] before = Project.Groups.Cast<Group>().ToArray();
            Select(null);
            List<string> found = new List<string>();
            List<string> rows = new List<string>();
            RunDialog(() => MainWindowFixture.Call(devices, "actionUploadNew_Execute", C3TypeItem(null), EventArgs.Empty),
                SearchThenUpload(found, rows), f =>
                {
                    C3KomDlg kom = f as C3KomDlg;
                    if (kom == null)
                        return null;
                    kom.cbxKomMode.SelectedIndex = 2;
                    // The scan starts from the address entered in the dialog.
                    kom.TCP_IpAdr = "127.0.0.1";
                    return DialogResult.OK;
                });

            string type = "C3M150-D2-T10-I10-S0000";
            Assert.Equal(new[] { "Press 4|" + type + "|127.0.0.1||4711", "Press 4|" + type + "|127.0.0.2||4711" }, found);
            Group group = Project.Groups.Cast<Group>().Single(g => !before.Contains(g));
            Device[] created = Project.GetDevices(group).Cast<Device>().ToArray();
            Assert.Equal(new[] { type, type }, created.Select(d => d.DeviceTypeInfo));
            // Each new device keeps the IP of its row, with port 44822.
            Assert.Equal(new[] { "TCP/IP 127.0.0.1  44822", "TCP/IP 127.0.0.2  44822" }, created.Select(d => d.CommunicationInfo));
            Assert.Equal(2, rows.Count(r => r == "LightGreen " + TextOf(20010)));

            // A drive that answers the identity request but refuses the TCP connection is listed
            // without its info.
            using (UdpClient refusing = new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.3"), 44820)))
            {
                Thread answer = new Thread(() =>
                {
                    try
                    {
                        // Receive blocks until the scan's request arrives. The SocketException is
                        // swallowed for when the socket is disposed before a request comes.
                        IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                        refusing.Receive(ref from);
                        // The reply is 34 zero bytes followed by the ASCII name; the assert
                        // expects the scan to read "Press 5" from it as the device name.
                        byte[] reply = new byte[34].Concat(System.Text.Encoding.ASCII.GetBytes("Press 5")).ToArray();
                        refusing.Send(reply, reply.Length, from);
                    }
                    catch (SocketException)
                    {
                    }
                });
                answer.Start();
                PH_Netscan scan = new PH_Netscan();
                scan.TargetAddress = IPAddress.Parse("127.0.0.3");
                // The call returns the number of devices found, here 1.
                Assert.Equal(1, scan.DDX_SendIdentityRequest());
                Assert.Equal(new[] { "127.0.0.3", "Press 5", "Couldn't retrieve info from device" }, new[] { scan.FoundDevices[0].IP, scan.FoundDevices[0].Devicename, scan.FoundDevices[0].OrderCode });
                // Joined inside the using block, so the socket stays open until the answer has
                // been sent.
                answer.Join();
            }
        }

        [Fact]
        public void BreakOnErrorAndCancelStopTheRunBeforeTheNextDevice()
        {
            Group group = Project.Groups.Cast<Group>().First();
            // The device at address 7 is expected to fail (text 20001); the one at address 1 comes
            // next.
            Device failing = AddDevice(group, "KOMMODE=1", "COMPORTNO=1", "RS485ADR=7");
            Device next = AddDevice(group, "KOMMODE=1", "COMPORTNO=1", "RS485ADR=1");
            string failed = "Red " + TextOf(20001);

            // Break on error: the first device fails, the second is not started.
            Select(group);
            List<string> rows = new List<string>();
            Func<C3UpDownloadDialog, DialogResult?> run = StartAndWait(C3UpDownloadDialog.StateMachine.DownloadFinished, rows);
            RunDialog(OpenDownload(0), d =>
            {
                // Break-on-error is checked on every tick, before run drives the dialog.
                MainWindowFixture.Field<TreeNode>(d, "nodeBreakOnError").Checked = true;
                return run(d);
            }, null);
            Assert.Equal(2, rows.Count);
            Assert.Equal(failed, rows[0]);
            // The second row's status ending in a space is taken as a row that was never started.
            Assert.EndsWith(" ", rows[1]);

            // Cancel while the first device runs (no break on error): the second is not started.
            rows.Clear();
            run = StartAndWait(C3UpDownloadDialog.StateMachine.DownloadFinished, rows);
            int ticks = 0;
            RunDialog(OpenDownload(0), d =>
            {
                // On the second tick, Start has already been pressed by run on the first one, so
                // Break interrupts the running first device.
                if (++ticks == 2)
                    MainWindowFixture.Call(d, "btnBREAK_Click", null, EventArgs.Empty);
                return run(d);
            }, null);
            Assert.Equal(failed, rows[0]);
            Assert.EndsWith(" ", rows[1]);
            // The second device must get no LASTDLDATE.
            Assert.Equal("", new C3_Inifile(next.AbsolutePath).INI_RdStr("CONFIG", "LASTDLDATE", ""));
        }

        [Fact]
        public void FirmwareDownloadSendsTheLinkedPackageBetweenConfigurationUploadAndDownload()
        {
            Group group = Project.Groups.Cast<Group>().First();
            Device a = AddDevice(group, "KOMMODE=1", "COMPORTNO=1", "RS485ADR=1");
            Device b = AddDevice(group, "KOMMODE=1", "COMPORTNO=1", "RS485ADR=2");
            // A pseudo-terminal at com1 stands in for the serial line the firmware run uses.
            Cable("com1");
            main.Ui(() =>
            {
                // The helper's project path is set from a before EME_FirmwarePath builds the two
                // package paths.
                Helper.PROJECT_SetProjectPath(a);
                File.WriteAllText(Helper.EME_FirmwarePath("C3F_R09-62.fwp"), "package");
                File.WriteAllText(Helper.EME_FirmwarePath("C3F_R09-70.fwp"), "package");
                // Only a is linked to a package, through its device ini entry.
                Helper.WIN32_API_IniWrStr(Helper.StrDevice, Helper.StrFWP, "C3F_R09-62.fwp", a);
            });

            // b has no package: it is picked from the library during the run, no row selected.
            Select(group);
            List<string> rows = new List<string>();
            List<string> log = new List<string>();
            string[] packages = null;
            Func<C3UpDownloadDialog, DialogResult?> run = StartAndWait(C3UpDownloadDialog.StateMachine.FwpDl_Finished, rows);
            RunDialog(OpenDownload(1), d =>
            {
                // The ask-communication-settings option is cleared on every tick.
                MainWindowFixture.Field<TreeNode>(d, "nodeAskComSettings").Checked = false;
                DialogResult? result = run(d);
                // A result exists only on the closing tick, and that is when the log and the
                // package column are read.
                if (result.HasValue)
                {
                    log.AddRange(MainWindowFixture.Field<ListView>(d, "logview").Items.Cast<ListViewItem>().Select(i => i.Text));
                    packages = Rows(d).Items.Cast<ListViewItem>().Select(r => r.SubItems[4].Text).ToArray();
                }
                return result;
            }, f =>
            {
                // The list box that asks for b's package is answered with C3F_R09-70.fwp.
                C3ListSelectionBox box = f as C3ListSelectionBox;
                if (box == null)
                    return null;
                box.lbx.SelectedItem = "C3F_R09-70.fwp";
                return DialogResult.OK;
            });

            string ok = "LightGreen " + TextOf(20000);
            Assert.Equal(new[] { ok, ok }, rows);
            // a keeps its linked package and b gets the one picked during the run.
            Assert.Equal(new[] { "C3F_R09-62.fwp", "C3F_R09-70.fwp" }, packages);
            // The log lines for each device that start with one of these texts must appear exactly
            // once each, in this order.
            string[] steps = { TextOf(10532), TextOf(11404), TextOf(10501) };
            foreach (Device d in new[] { a, b })
                Assert.Equal(steps.Select(t => t + " " + d.Name), log.Where(l => l.EndsWith(" " + d.Name) && steps.Any(l.StartsWith)));
        }

        /// <summary>
        /// A drive for the new-group upload: search, note the found drives' types, upload, close.
        /// </summary>
        private Func<C3UpDownloadDialog, DialogResult?> SearchThenUpload(List<string> found, List<string> rows)
        {
            // upload is built up front; its first call presses Start again, which begins the
            // upload once the search is over.
            Func<C3UpDownloadDialog, DialogResult?> upload = StartAndWait(C3UpDownloadDialog.StateMachine.GroupDeviceUploadFinished, rows);
            bool searching = false;
            return d =>
            {
                // Read on each tick, because the button is enabled again only after the search
                // ends.
                Button start = MainWindowFixture.Field<Button>(d, "btnSTART");
                if (!searching)
                {
                    searching = true;
                    Start(d);
                }
                else if (found.Count == 0 && State(d) == C3UpDownloadDialog.StateMachine.GroupDeviceIdentificationFinished && start.Enabled)
                {
                    found.AddRange(Rows(d).Items.Cast<ListViewItem>().Select(r => string.Join("|", r.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text))));
                    return upload(d);
                }
                else if (found.Count > 0)
                    return upload(d);
                return null;
            };
        }

        /// <summary>
        /// Reads the numbered GUI string from the helper's table on the window's thread.
        /// </summary>
        private string TextOf(int guistr)
        {
            return main.Ui(() => Helper.DbGetGuiStr(guistr));
        }

        private C3MgrHelper Helper
        {
            // Looked up anew on each access from the first plug-in's c3Helper field.
            get
            {
                PluginContainer container = MainWindowFixture.Field<PluginContainer>(main.Form, "pluginContainer");
                return MainWindowFixture.Field<C3MgrHelper>(container.Plugins.Cast<Plugin>().First(), "c3Helper");
            }
        }
    }
}
