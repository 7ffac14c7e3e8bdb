/*
 * Runs the C3 plug-in's device jobs end to end: saving and reopening projects, the communication
 * dialog, tool programs, firmware and IEC 61131 libraries, import and export, C3 Manager
 * notifications and language switching. Each test gets a fresh project and its own temporary
 * folder from the constructor; Dispose replaces the project again and deletes the folder. C3Steps
 * adds devices, starts their documents, runs handlers by name and answers dialogs. Dialog
 * callbacks often press buttons through BeginInvoke and return null to leave the form open. Each
 * test clears the callback with main.AnswerDialogs(null) when it needs to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Seldelio.Valmemex.Framework;
using Seldelio.Valmemex.TelnoVan;
using Xunit;

namespace Seldelio.Valmemex.Tests
{
    /// <summary>
    /// The C3 plug-in's device jobs as a user runs them through the host and the device's
    /// document, with the C3 Manager and tool stand-ins answering.
    /// </summary>
    [Collection("MainWindow")]
    public class C3DeviceJobsTests : IDisposable
    {
        /// <summary>
        /// The shared main window fixture; every test here goes through its active project.
        /// </summary>
        private readonly MainWindowFixture main;
        private readonly C3Steps c3;
        /// <summary>
        /// A new GUID per test instance, so files written by one test cannot be seen by another.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "c3jobs-" + Guid.NewGuid().ToString("N"));

        public C3DeviceJobsTests(MainWindowFixture main)
        {
            this.main = main;
            c3 = new C3Steps(main);
            Directory.CreateDirectory(dir);
            // Starts from an empty project, so devices and documents from earlier tests do not
            // count in assertions such as OpenDocForms being empty.
            c3.NewProject();
        }

        public void Dispose()
        {
            // Replaces the project before deleting the folder, so documents holding files in it
            // are gone first.
            c3.NewProject();
            Directory.Delete(dir, true);
        }

        #region Helpers
        private string File(string name, string text)
        {
            string path = Path.Combine(dir, name);
            System.IO.File.WriteAllText(path, text);
            return path;
        }

        private T Field<T>(object owner, string name)
        {
            // Reads the named control through main.Ui, in the same way the tests reach the forms'
            // other state.
            return main.Ui(() => MainWindowFixture.Field<T>(owner, name));
        }

        /// <summary>The text the C3 Manager stand-in shows in place of its window.</summary>
        private string Overview(TelnoVanDocumentForm doc)
        {
            return Field<Label>(doc.C3MgrInstance, "overview").Text;
        }

        /// <summary>
        /// Runs the handler that opens a library list box: Import (or, with delete, Delete of the
        /// item) is pressed once, file dialogs get the files, questions Yes; then the item is picked
        /// with OK once listed (or, with delete, the box is cancelled once the item is gone).
        /// </summary>
        private void Library(object owner, string handler, string item, bool delete, params string[] files)
        {
            // The list box can come back to the callback several times. The flag makes Import or
            // Delete fire only on the first pass; later passes only wait for the list to change.
            bool pressed = false;
            c3.Answer(f =>
            {
                C3ListSelectionBox box = f as C3ListSelectionBox;
                if (box == null)
                    return null;
                if (!pressed)
                {
                    pressed = true;
                    if (delete)
                        box.lbx.SelectedItem = item;
                    // The click is queued with BeginInvoke, so it runs after the callback returns
                    // and the box is showing; returning null leaves the box open.
                    box.BeginInvoke((MethodInvoker)(delete ? box.button4 : box.button3).PerformClick);
                    return null;
                }
                // Keeps waiting while the list is not yet in the wanted state. When importing
                // (delete false), the item is still missing, so false equals false. When deleting,
                // the item is still listed, so true equals true.
                if (box.lbx.Items.Contains(item) == delete)
                    return null;
                // Once the deleted item has left the list there is nothing to pick, so the box is
                // cancelled.
                if (delete)
                    return DialogResult.Cancel;
                box.lbx.SelectedItem = item;
                return DialogResult.OK;
            }, DialogResult.Yes, files);
            // After the list box, every question is answered Yes and each file dialog returns the
            // next path in files.
            c3.Run(owner, handler);
            // Cleared so the Yes answers and queued files do not leak into the test's next step.
            main.AnswerDialogs(null);
        }
        #endregion

        [Fact]
        public void SaveWritesTheDeviceFilesAndTheReopenedProjectLoadsThemBack()
        {
            // Two devices are started, so the save and the later CloseProject have more than one
            // open document to handle.
            Device device = c3.AddDevice();
            TelnoVanDocumentForm doc = c3.Started(device);
            c3.Started(c3.AddDevice());
            main.Ui(() =>
            {
                doc.C3MgrInstance.CommMode = 3;
                doc.C3MgrInstance.TcpIpAdr = "127.0.0.1";
                doc.C3MgrInstance.TcpPort = 44822;
            });
            string pep = Path.Combine(dir, "c3.pep");
            // Sets the private file name by reflection, so the save handler writes to pep in the
            // temporary folder.
            main.Ui(() => typeof(Project).GetField("fileName", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(main.Form.ActiveProject, pep));
            c3.Run(main.Form, "actionSaveProject_Execute");
            // The asserted keys were written by the save. The device is the first in the fresh
            // project, so DeviceId and GroupId are both 1.
            Dictionary<string, string> ini = C3Steps.Ini(device);
            Assert.Equal(new[] { device.Name, "1", "1", "3", "127.0.0.1", "44822" },
                new[] { "DEVICE/Name", "DEVICE/DeviceId", "DEVICE/GroupId", "COM/KOMMODE", "COM/IPADR", "COM/TCPPORT" }.Select(k => ini[k]));
            Assert.True(ini.ContainsKey("DEVICE/DeviceType"));
            Assert.True(System.IO.File.Exists(Path.Combine(device.AbsolutePath, "C3MGRPROJECT.C3P")));
            Assert.Equal("TCP/IP 127.0.0.1  44822", device.CommunicationInfo);

            // Questions raised while closing are answered No.
            c3.Answer(null, DialogResult.No);
            // CloseProject returns true once it closed, and every document of the project is gone
            // with it.
            Assert.True(main.Ui(() => (bool)MainWindowFixture.Call(main.Form, "CloseProject")));
            Assert.Empty(c3.Helper.OpenDocForms);
            // Opening the project does not open documents; the double click on the device node
            // below does.
            main.Ui(() => MainWindowFixture.Call(main.Form, "OpenProject", pep));
            Device reopened = c3.Project.Devices.Cast<Device>().First();
            main.Ui(() => MainWindowFixture.Call(c3.Devices, "treeView_NodeMouseDoubleClick", null, new TreeNodeMouseClickEventArgs(c3.Select(reopened), MouseButtons.Left, 2, 0, 0)));
            doc = c3.Started(reopened);
            // The C3 Manager instance of the reopened document reads mode, address and port back
            // from the saved files.
            Assert.Equal(new object[] { 3, "127.0.0.1", 44822 }, main.Ui(() => new object[] { doc.C3MgrInstance.CommMode, doc.C3MgrInstance.TcpIpAdr, doc.C3MgrInstance.TcpPort }));
            Assert.Equal("TCP/IP 127.0.0.1  44822", reopened.CommunicationInfo);
        }

        [Fact]
        public void OnlyTheActiveModesComKeysAreWritten()
        {
            Device device = c3.AddDevice();
            TelnoVanDocumentForm doc = c3.Started(device);
            // Mode 3 writes the TCP keys and USEMODEM 0, but no COMPORTNO key at all.
            main.Ui(() => doc.COMM_SetKomParams(new C3MGR_Settings(1000) { CommMode = 3, TCP_IpAdr = "127.0.0.1", TCP_Port = 44822 }));
            main.Ui(() => doc.SaveConfig());
            Dictionary<string, string> ini = C3Steps.Ini(device);
            Assert.Equal(new[] { "3", "0", "127.0.0.1", "44822" }, new[] { "KOMMODE", "USEMODEM", "IPADR", "TCPPORT" }.Select(k => ini["COM/" + k]));
            // Only the keys of the active mode are written, so the serial port number never
            // reaches the file here.
            Assert.False(ini.ContainsKey("COM/COMPORTNO"));

            // Writes straight to the file without SaveConfig; the read that follows sees the new
            // keys.
            main.Ui(() => doc.COMM_SetKomParams(new C3MGR_Settings(1000) { CommMode = 1, KomComPortNo = 4, KomDeviceAdr = 2 }));
            ini = C3Steps.Ini(device);
            // The IPADR written under mode 3 stays in the file, since mode 1 writes only its own
            // keys.
            Assert.Equal(new[] { "1", "4", "2", "127.0.0.1" }, new[] { "KOMMODE", "COMPORTNO", "RS485ADR", "IPADR" }.Select(k => ini["COM/" + k]));
            main.Ui(() => doc.COMM_SetKomParams(new C3MGR_Settings(1000) { CommMode = 2, KomComPortNo = 5 }));
            ini = C3Steps.Ini(device);
            // Mode 2 writes USEMODEM 1 but leaves COMPORTNO at the 4 from mode 1; the 5 given here
            // does not reach the file.
            Assert.Equal(new[] { "2", "1", "4" }, new[] { "KOMMODE", "USEMODEM", "COMPORTNO" }.Select(k => ini["COM/" + k]));
        }

        [Fact]
        public void DocumentsCloseWithTheirDevicesSavingFirstAndABusyOneRefuses()
        {
            // One device gets deleted while its document is open; the other stays to be made busy
            // below.
            Device deleted = c3.AddDevice(), busy = c3.AddDevice();
            TelnoVanDocumentForm gone = c3.Doc(deleted), doc = c3.Started(busy);
            c3.Select(deleted);
            c3.Answer(null, DialogResult.Yes);
            // The delete question is answered Yes, and the device's document is disposed with it.
            c3.Run(c3.Devices, "actionDelete_Execute");
            Assert.True(main.Ui(() => gone.IsDisposed));
            Assert.Same(doc, Assert.Single(c3.Helper.OpenDocForms.Cast<TelnoVanDocumentForm>()));

            // Busy (an up/download runs): the project does not close.
            Project project = c3.Project;
            // Notification 200 marks the document busy, as in the notification test, where it
            // disables the document.
            c3.Notify(doc, 200, 0);
            c3.Answer(null, DialogResult.No);
            // With the document busy, CloseProject returns false, and the project and document
            // survive.
            Assert.False(main.Ui(() => (bool)MainWindowFixture.Call(main.Form, "CloseProject")));
            Assert.Same(project, c3.Project);
            Assert.False(main.Ui(() => doc.IsDisposed));
            Assert.Equal("The document is busy and cannot be closed now.", c3.Messages.Last());

            // Exit: the plug-in closes what is left open, each document saving first.
            c3.Notify(doc, 299, 0);
            // Notification 299 above ends the busy state, so Finalise can close the last document.
            // The C3P file proves it saved before closing.
            Assert.True(main.Ui(() => c3.Plugin.Finalise()));
            Assert.True(main.Ui(() => doc.IsDisposed));
            Assert.Empty(c3.Helper.OpenDocForms);
            Assert.True(System.IO.File.Exists(Path.Combine(busy.AbsolutePath, "C3MGRPROJECT.C3P")));
        }

        [Fact]
        public void RenamingTheDeviceRenamesItsTabAndTellsTheC3Manager()
        {
            Device device = c3.AddDevice();
            TelnoVanDocumentForm doc = c3.Started(device);
            TreeNode node = c3.Select(device);
            // The label edit handler is called with the new text, as an in-place rename in the
            // tree would pass it.
            main.Ui(() => MainWindowFixture.Call(c3.Devices, "treeView_AfterLabelEdit", null, new NodeLabelEditEventArgs(node, "Axis 1")));
            Assert.Equal(new[] { "Axis 1", "Axis 1" }, main.Ui(() => new[] { doc.Text, doc.TabText }));
            Assert.Contains("Axis 1", Overview(doc));
        }

        [Fact]
        public void CommunicationDialogSetsTcpWithTheAddressNetScanSelected()
        {
            Device device = c3.AddDevice();
            TelnoVanDocumentForm doc = c3.Started(device);
            // Counts callback passes, so the mode, port and NetScan setup happens only once.
            int ticks = 0;
            // With this variable set, the test expects the NetScan button to fill the dialog's
            // address with 127.0.0.2. It is cleared in finally so other tests do not see it.
            Environment.SetEnvironmentVariable("VALMEMEX_NETSCAN_IP", "127.0.0.2");
            try
            {
                c3.Answer(f =>
                {
                    C3KomDlg dialog = f as C3KomDlg;
                    if (dialog != null && ticks++ == 0)
                    {
                        // Combo index 2 is stored as KOMMODE 3, as the assertions below show
                        // (index 0 gives mode 1).
                        dialog.cbxKomMode.SelectedIndex = 2;
                        // The address is emptied first, so the later check can only match an
                        // address that NetScan filled in.
                        dialog.TCP_IpAdr = "";
                        dialog.txtTcpPort.Text = "44822";
                        // Queued so NetScan runs after the callback returns. Later passes press OK
                        // only once the address has arrived.
                        dialog.BeginInvoke((MethodInvoker)dialog.btnC3NetScan.PerformClick);
                    }
                    else if (dialog != null && dialog.TCP_IpAdr == "127.0.0.2")
                        dialog.BeginInvoke((MethodInvoker)dialog.btnOK.PerformClick);
                    return null;
                }, DialogResult.OK);
                c3.Run(doc, "menuComParams_Click");
            }
            finally
            {
                Environment.SetEnvironmentVariable("VALMEMEX_NETSCAN_IP", null);
                main.AnswerDialogs(null);
            }
            Dictionary<string, string> ini = C3Steps.Ini(device);
            Assert.Equal(new[] { "3", "127.0.0.2", "44822" }, new[] { "KOMMODE", "IPADR", "TCPPORT" }.Select(k => ini["COM/" + k]));
            string ip = "";
            // The C3 Manager reports mode 3 through system info 3, and the address through system
            // info 4 with its ref argument.
            Assert.Equal(new object[] { 3, true, "127.0.0.2" }, main.Ui(() => new object[] { doc.C3MgrInstance.IPC_GetSystemInfo(3), doc.C3MgrInstance.IPC_GetSystemInfo(4, ref ip), ip }));
            Assert.Equal("TCP/IP 127.0.0.2  44822", device.CommunicationInfo);
            // The status bar shows the same text that the device list holds.
            Assert.Equal(device.CommunicationInfo, Field<ToolStripStatusLabel>(doc, "lblComStatus").Text);
        }

        [Fact]
        public void CommunicationDialogOffersTheLinkedComPort()
        {
            Device device = c3.AddDevice();
            TelnoVanDocumentForm doc = c3.Started(device);
            // A link named com42 makes the dialog list the port as "COM 42", with a space.
            string link = C3Steps.ComLink("com42");
            System.IO.File.WriteAllText(link, "");
            bool pressed = false;
            try
            {
                c3.Answer(f =>
                {
                    C3KomDlg dialog = f as C3KomDlg;
                    // Waits until the port is listed, and presses OK only once.
                    if (dialog != null && !pressed && dialog.cbxCOMx.Items.Contains("COM 42"))
                    {
                        pressed = true;
                        dialog.cbxCOMx.SelectedItem = "COM 42";
                        dialog.cbxKomMode.SelectedIndex = 0;
                        dialog.BeginInvoke((MethodInvoker)dialog.btnOK.PerformClick);
                    }
                    return null;
                }, DialogResult.OK);
                c3.Run(doc, "menuComParams_Click");
            }
            finally
            {
                System.IO.File.Delete(link);
                main.AnswerDialogs(null);
            }
            Dictionary<string, string> ini = C3Steps.Ini(device);
            // The listed "COM 42" is stored as port number 42, and combo index 0 as mode 1.
            Assert.Equal(new[] { "1", "42" }, new[] { "KOMMODE", "COMPORTNO" }.Select(k => ini["COM/" + k]));
            Assert.StartsWith("COM42 ", Field<ToolStripStatusLabel>(doc, "lblComStatus").Text);
        }

        [Fact]
        public void CommunicationDialogTakesOnlyAWholeAddress()
        {
            TelnoVanDocumentForm doc = c3.Started(c3.AddDevice());
            List<bool> enabled = new List<bool>();
            bool modemPort = false;
            c3.Answer(f =>
            {
                C3KomDlg dialog = f as C3KomDlg;
                if (dialog == null)
                    return null;
                // Index 2 is the TCP mode, where the address box decides whether OK is enabled.
                dialog.cbxKomMode.SelectedIndex = 2;
                enabled.Clear();
                // Only the first is a whole address: one has an octet above 255, the other five
                // octets, and both must leave OK disabled.
                foreach (string address in new[] { "127.0.0.1", "300.1.2.3", "1.2.3.4.5" })
                {
                    dialog.txtIP.Text = address;
                    enabled.Add(dialog.btnOK.Enabled);
                }
                // Modem mode needs the modem's port, so its list is offered.
                dialog.cbxKomMode.SelectedIndex = 1;
                // Combo index 1 is the modem mode; the test expects the port list to be visible
                // for it.
                modemPort = dialog.cbxCOMx.Visible;
                return DialogResult.Cancel;
            }, DialogResult.OK);
            try
            {
                c3.Run(doc, "menuComParams_Click");
            }
            finally
            {
                main.AnswerDialogs(null);
            }
            Assert.Equal(new[] { true, false, false }, enabled);
            Assert.True(modemPort);
        }

        /// <summary>
        /// These libc calls redirect the process's own standard output, which a started program
        /// inherits.
        /// </summary>
        [DllImport("libc")]
        private static extern int dup(int fd);
        [DllImport("libc")]
        private static extern int dup2(int fd, int fd2);
        [DllImport("libc")]
        private static extern int open(string path, int flags, int mode);
        [DllImport("libc")]
        private static extern int close(int fd);

        [Fact]
        public void DeviceManagerButtonStartsTheStandInOnThePath()
        {
            TelnoVanDocumentForm doc = c3.Started(c3.AddDevice());
            string link = C3Steps.ComLink("com5");
            System.IO.File.WriteAllText(link, "");
            // As the README's start command sets it.
            string path = Environment.GetEnvironmentVariable("PATH");
            // Puts the stubs/DeviceManager folder, four levels above the test's base directory,
            // first on PATH; the old value is put back in finally.
            Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/DeviceManager")) + ":" + path);
            // The stand-in writes to the standard output it inherits, so that is a file meanwhile.
            string output = Path.Combine(dir, "stdout");
            // Flushed first, so text already buffered for the console is not written into the
            // capture file.
            Console.Out.Flush();
            // Keeps a copy of descriptor 1, so standard output can be put back after the test.
            int saved = dup(1);
            int fd = open(output, 0x241, 420);
            // Descriptor 1 now refers to the capture file; the extra descriptor from open is no
            // longer needed and is closed.
            dup2(fd, 1);
            close(fd);
            Exception thrown = null;
            try
            {
                c3.Answer(f =>
                {
                    C3KomDlg dialog = f as C3KomDlg;
                    if (dialog == null)
                        return null;
                    // An exception from the click is caught inside the callback and asserted after
                    // the dialog has gone, instead of surfacing inside the dialog.
                    try
                    {
                        dialog.btnDeviceManager.PerformClick();
                    }
                    catch (Exception e)
                    {
                        thrown = e;
                    }
                    return DialogResult.Cancel;
                }, DialogResult.OK);
                c3.Run(doc, "menuComParams_Click");
                // Waits for the started program to write the port name only if the click did not
                // throw; otherwise the wait could never end.
                if (thrown == null)
                    c3.WaitFor(() => System.IO.File.ReadAllText(output).Contains("com5"));
            }
            finally
            {
                // Restores the saved standard output and closes the copy, even when the test
                // fails.
                dup2(saved, 1);
                close(saved);
                main.AnswerDialogs(null);
                Environment.SetEnvironmentVariable("PATH", path);
                System.IO.File.Delete(link);
            }
            Assert.Null(thrown);
        }

        [Fact]
        public void KnowledgeBaseHandsTheDatabaseAddressToTheBrowser()
        {
            TelnoVanDocumentForm doc = c3.Started(c3.AddDevice());
            string opened = Path.Combine(dir, "opened");
            // BROWSER is set to a shell script that writes its first argument into the opened
            // file.
            Environment.SetEnvironmentVariable("BROWSER", "sh " + File("browser", "echo \"$1\" > " + opened));
            try
            {
                c3.Run(doc, "menuC3KnowledgeBase_Click");
                // The echo ends with a newline, so its presence means the whole address has been
                // written.
                c3.WaitFor(() => System.IO.File.Exists(opened) && System.IO.File.ReadAllText(opened).EndsWith("\n"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("BROWSER", null);
            }
            Assert.Equal("http://127.0.0.1/c3/knowledgebase/\n", System.IO.File.ReadAllText(opened));
        }

        [Fact]
        public void ComPortStringsParseAndMatch()
        {
            C3MgrHelper helper = c3.Helper;
            // The number after "COM" is parsed with or without a space and with text after it; a
            // name without "COM", such as "LPT1", gives 0.
            Assert.Equal(new[] { 3, 12, 4, 0, 3 }, new[] { "COM3", "COM12 - USB Serial Port", "COM 4", "LPT1", "COM3 - Communications Port" }.Select(helper.COM_GetPortnoFromString));
            ComboBox box = new ComboBox();
            box.Items.AddRange(new object[] { "COM 1", "COM12 - USB" });
            // Port 12 matches "COM12 - USB" at index 1. Port 2 has no entry and gives -1, and
            // "COM12" is not taken for port 1 or 2.
            Assert.Equal(new[] { 1, -1 }, new[] { helper.COM_SelectComPortIndex(box, 12), helper.COM_SelectComPortIndex(box, 2) });

            // A serial port the C3 Manager does not list is not available; TCP needs none.
            TelnoVanDocumentForm doc = c3.Started(c3.AddDevice());
            main.Ui(() =>
            {
                // Port 99 is not offered by the C3 Manager, so it counts as unavailable in serial
                // mode but not in TCP mode.
                doc.C3MgrInstance.CommMode = 1;
                doc.C3MgrInstance.ComPortNo = 99;
                Assert.True(doc.COMM_ComPortIsNotAvailable);
                doc.C3MgrInstance.CommMode = 3;
                Assert.False(doc.COMM_ComPortIsNotAvailable);
            });
        }

        [Fact]
        public void ExportAndImportThroughTheDevicesPane()
        {
            Device source = c3.AddDevice(), target = c3.AddDevice();
            TelnoVanDocumentForm from = c3.Started(source), to = c3.Started(target);
            // The exported file must carry this config string to the target document.
            main.Ui(() => from.C3MgrInstance.IPC_WrCFGStrValue(50, "exported"));
            string file = Path.Combine(dir, "Axis7.c3p");
            c3.Select(source);
            // Yes answers the question, and the file dialog gets the export path.
            c3.Answer(null, DialogResult.Yes, file);
            c3.Run(c3.Devices, "actionExport_Execute");
            Assert.True(System.IO.File.Exists(file));

            string name = target.Name;
            main.Ui(() => target.Description = "earlier");
            c3.Select(target);
            c3.Answer(null, DialogResult.Yes, file);
            c3.Run(c3.Devices, "actionImport_Execute");
            main.AnswerDialogs(null);
            // The import renames the target after the file's base name, and its document tab
            // follows.
            Assert.Equal(new[] { "Axis7", "Axis7" }, main.Ui(() => new[] { target.Name, to.TabText }));
            // The import adds a first description line that starts with "Imported  " and ends with
            // the path and the old name in brackets. The earlier description follows on the next
            // line.
            string[] lines = target.Description.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            Assert.StartsWith("Imported  ", lines[0]);
            Assert.EndsWith("  " + file + " [" + name + "]", lines[0]);
            Assert.Equal("earlier", lines[1]);
            string value = "";
            main.Ui(() => to.C3MgrInstance.IPC_RdCFGStrValue(50, ref value, ""));
            Assert.Equal("exported", value);
            // The live data INI keeps the folders used for export and import.
            Dictionary<string, string> live = C3Steps.Ini(c3.Helper.LiveDataPath);
            // The file's folder is kept, to open the next file dialog in.
            Assert.Equal(new[] { dir, dir }, new[] { live["FILE/EXPORT"], live["FILE/IMPORT"] });
        }

        [Fact]
        public void FirmwareLibraryImportsLinksAndDeletesAndTheLinkFollowsTheFile()
        {
            Device device = c3.AddDevice();
            TelnoVanDocumentForm doc = c3.Started(device);
            string package = File("C3F_R0960.fwp", "v1"), library = c3.Helper.EME_FirmwarePath("C3F_R0960.fwp");
            // The read-only attribute makes sure the copy in the library comes out with Normal
            // attributes.
            System.IO.File.SetAttributes(package, FileAttributes.ReadOnly);
            Library(doc, "menuFirmwarePackageManaging_Click", "C3F_R0960.fwp", false, package);
            Assert.Equal("v1", System.IO.File.ReadAllText(library));
            Assert.Equal(FileAttributes.Normal, System.IO.File.GetAttributes(library));
            Assert.Equal("C3F_R0960.fwp", C3Steps.Ini(device)["DEVICE/FWP"]);
            ToolStripStatusLabel status = Field<ToolStripStatusLabel>(doc, "lblFWPStatus");
            Assert.Equal("C3F_R0960.fwp", status.Text);

            // Importing it again asks before overwriting; the package stays linked either way.
            System.IO.File.SetAttributes(package, FileAttributes.Normal);
            // The attribute has to be cleared first, or writing the new content would fail.
            System.IO.File.WriteAllText(package, "v2");
            c3.Answer(null, DialogResult.No);
            // With No to overwrite, the import still returns true, and the library keeps v1.
            Assert.True(main.Ui(() => c3.Helper.IMPORT_ImportFirmwarePackage(package, true, device)));
            Assert.Equal("The file is already in the firmware library. Overwrite it?", c3.Messages.Last());
            Assert.Equal("v1", System.IO.File.ReadAllText(library));
            c3.Answer(null, DialogResult.Yes);
            Assert.True(main.Ui(() => c3.Helper.IMPORT_ImportFirmwarePackage(package, true, device)));
            Assert.Equal("v2", System.IO.File.ReadAllText(library));

            // Deleted from the library, the link to the missing file is cleared.
            Library(doc, "menuFirmwarePackageManaging_Click", "C3F_R0960.fwp", true);
            // The delete removes the library file and empties both the device's FWP key and the
            // status label.
            Assert.False(System.IO.File.Exists(library));
            Assert.Equal("", C3Steps.Ini(device)["DEVICE/FWP"]);
            Assert.Equal("", status.Text);
        }

        [Fact]
        public void Iec61131LibraryImportsLinksAndDeletesEveryPartOfAProject()
        {
            Device device = c3.AddDevice();
            TelnoVanDocumentForm doc = c3.Started(device);
            string project = File("Cam1.pro", "p");
            // The .dat file has the same base name as the project, so it is imported too;
            // Other.pro is not.
            File("Cam1.dat", "d");
            File("Other.pro", "o");
            string library = c3.Helper.EME_IEC61131Path();
            Library(doc, "menuIEC61131ProjectsManaging_Click", "Cam1.pro", false, project);
            // Only Cam1's two files reach the library.
            Assert.Equal(new[] { "Cam1.dat", "Cam1.pro" }, Directory.GetFiles(library).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal("Cam1.pro", C3Steps.Ini(device)["DEVICE/IEC61131"]);
            int flag = 0;
            string name = "";
            // The C3 Manager config is expected to hold 3 under int 1206 and the project name
            // under string 41.
            main.Ui(() => doc.C3MgrInstance.IPC_RdCFGIntValue(1206, ref flag, 0) & doc.C3MgrInstance.IPC_RdCFGStrValue(41, ref name, ""));
            Assert.Equal(new object[] { 3, "Cam1.pro" }, new object[] { flag, name });

            // Deleting the project removes both its files and leaves the library empty.
            Library(doc, "menuIEC61131ProjectsManaging_Click", "Cam1.pro", true);
            Assert.Empty(Directory.GetFiles(library));
        }

        [Fact]
        public void GroupReplaceFromLibraryLinksEveryCheckedDevice()
        {
            Device[] devices = { c3.AddDevice(), c3.AddDevice() };
            System.IO.File.WriteAllText(c3.Helper.EME_FirmwarePath("C3F_R1000.fwp"), "v3");
            // The Tag lists the devices the menu is for; the populate request fills its drop-down
            // items.
            ToolStripMenuItem download = new ToolStripMenuItem();
            download.Tag = new ArrayList(devices);
            main.Ui(() => c3.Plugin.Request(this, new FrameworkEventArgs(Command.PopulateDeviceDownloadMenu, download)));
            bool replaced = false;
            c3.Answer(f =>
            {
                C3ListSelectionBox box = f as C3ListSelectionBox;
                if (box != null)
                {
                    box.lbx.SelectedItem = "C3F_R1000.fwp";
                    return DialogResult.OK;
                }
                if (!(f is C3UpDownloadDialog))
                    return null;
                ListView rows = MainWindowFixture.Field<ListView>(f, "DeviceListView");
                // The flag makes the rows get checked and the replace run only once; later passes
                // wait for the result.
                if (!replaced)
                {
                    replaced = true;
                    foreach (ListViewItem row in rows.Items)
                        row.Checked = true;
                    // Queued with BeginInvoke, so the replace runs after the callback returns with
                    // the dialog open.
                    f.BeginInvoke((MethodInvoker)(() => MainWindowFixture.Call(f, "cmFWP4_Click", null, EventArgs.Empty)));
                    return null;
                }
                // Closes the dialog once the second row's fifth column shows the new package. The
                // cast to a nullable lets the conditional return null otherwise.
                return rows.Items[1].SubItems[4].Text == "C3F_R1000.fwp" ? DialogResult.Cancel : (DialogResult?)null;
            }, DialogResult.OK);
            // Item 1 of the populated menu is the one expected to open the firmware dialog for the
            // tagged devices.
            main.Ui(() => MainWindowFixture.Call(c3.Plugin, "downloadDeviceFirmware_Click", download.DropDownItems[1], EventArgs.Empty));
            main.AnswerDialogs(null);
            // Both checked devices now link the package in their INI files.
            Assert.All(devices, d => Assert.Equal("C3F_R1000.fwp", C3Steps.Ini(d)["DEVICE/FWP"]));
        }

        [Fact]
        public void ToolProgramsStartOnceEachAndTheModemButtonSurvivesAMissingProgram()
        {
            TelnoVanDocumentForm doc = c3.Started(c3.AddDevice());
            C3MgrHelper helper = c3.Helper;
            string[] tools = { "C3MotorManager", "C3HydraulicsManager", "C3ProfileViewer", "C3SysInfo", "C3Helper" };
            try
            {
                // Each handler starts its tool and keeps the process in a helper field named after
                // the tool.
                foreach (string handler in new[] { "menuToolsC3MotorManager_Click", "menuToolsC3HydraulicsManager_Click", "menuToolsC3ProfileViewer_Click", "menuToolsC3SysInfo_Click", "menuHelpHelper_Click" })
                    c3.Run(doc, handler);
                Process[] started = tools.Select(t => Field<Process>(helper, t)).ToArray();
                Assert.All(started, p => Assert.False(p.HasExited));
                // The Motor Manager gets the C3 Manager's language and process IDs on its command
                // line.
                Assert.Equal(string.Format("-l={0} -p={1} -d=0", doc.C3MgrInstance.C3MGR2_GetLanguageID(), doc.C3MgrInstance.C3MGR2_GetProcessID()), started[0].StartInfo.Arguments);
                // A second start is refused while it runs, and allowed once it has ended.
                c3.Run(doc, "menuToolsC3MotorManager_Click");
                // The second click keeps the same process, and a direct start returns -1 while it
                // runs.
                Assert.Same(started[0], Field<Process>(helper, "C3MotorManager"));
                Assert.Equal(-1, main.Ui(() => helper.ExeStartC3MotorManager(0, 0, 0)));
                started[0].Kill();
                // Waits up to ten seconds for the process to end, so the next start sees it as
                // exited and returns 0.
                Assert.True(started[0].WaitForExit(10000));
                Assert.Equal(0, main.Ui(() => helper.ExeStartC3MotorManager(0, 0, 0)));
            }
            finally
            {
                // Kills any tool still running, so none of them outlives the test.
                foreach (string tool in tools)
                {
                    Process p = Field<Process>(helper, tool);
                    if (p != null && !p.HasExited)
                        p.Kill();
                }
            }

            // The C3 Manager's overview text shows the help call it received.
            c3.Run(doc, "menuC3MgrStarthelp_Click");
            Assert.Contains("IPC_CHM_StartHelpFile", Overview(doc));

            // Without the modem configurator the communication dialog comes back; a NetScan that
            // does not start (not a program) may be pressed again.
            File("C3NetScan.exe", "not a program");
            // Points the C3 Manager path at the test folder, where C3NetScan.exe is a text file;
            // the old path is restored in finally.
            string exe = helper.C3MGR_ExePath;
            Exception error = null;
            bool? shown = null;
            main.Ui(() => helper.C3MGR_ExePath = Path.Combine(dir, "C3MGR2.EXE"));
            try
            {
                c3.Answer(f =>
                {
                    // After the handlers have run or thrown, the dialog is cancelled on the next
                    // pass.
                    if (shown.HasValue || error != null)
                        return DialogResult.Cancel;
                    // Queued with BeginInvoke, so the buttons run while the dialog is showing; any
                    // exception is kept for the assertion below.
                    f.BeginInvoke((MethodInvoker)(() =>
                    {
                        try
                        {
                            MainWindowFixture.Call(f, "btnModemCfg_Click", null, EventArgs.Empty);
                            MainWindowFixture.Call(f, "btnC3NetScan_Click", null, EventArgs.Empty);
                            MainWindowFixture.Call(f, "btnC3NetScan_Click", null, EventArgs.Empty);
                            // The dialog must still be visible after the missing modem
                            // configurator and two failed NetScan starts.
                            shown = f.Visible;
                        }
                        catch (Exception e)
                        {
                            error = e;
                        }
                    }));
                    return null;
                }, DialogResult.OK);
                c3.Run(doc, "menuComParams_Click");
            }
            finally
            {
                main.Ui(() => helper.C3MGR_ExePath = exe);
                main.AnswerDialogs(null);
            }
            Assert.Null(error);
            Assert.True(shown);
        }

        [Fact]
        public void NetScanStartsFromTheToolsMenuOnce()
        {
            TelnoVanDocumentForm doc = c3.Started(c3.AddDevice());
            // The menu starts the NetScan process and keeps it in the helper's C3NetScan field.
            c3.Run(doc, "c3NetScanToolStripMenuItem_Click");
            Process scan = Field<Process>(c3.Helper, "C3NetScan");
            try
            {
                Assert.Equal(main.Ui(() => c3.Helper.GetC3NetScanPath()), scan.StartInfo.FileName);
                // A second click while it runs leaves the same process in place.
                c3.Run(doc, "c3NetScanToolStripMenuItem_Click");
                Assert.Same(scan, Field<Process>(c3.Helper, "C3NetScan"));
                Assert.False(scan.HasExited);
            }
            finally
            {
                scan.Kill();
            }
        }

        [Fact]
        public void C3ManagerNotificationsReachTheDocument()
        {
            Device device = c3.AddDevice();
            TelnoVanDocumentForm doc = c3.Started(device);
            ToolStripStatusLabel com = Field<ToolStripStatusLabel>(doc, "lblComStatus");
            // Opening the port turns the label light green, and the device's INI now has
            // COM/KOMMODE.
            main.Ui(() => doc.C3MgrInstance.IPC_COM_OpenComPort());
            Assert.Equal(new object[] { true, Color.LightGreen, true }, new object[] { doc.COMM_HasOpenComPort, com.BackColor, C3Steps.Ini(device).ContainsKey("COM/KOMMODE") });
            main.Ui(() => doc.C3MgrInstance.IPC_COM_CloseComPort());
            // After closing, the label takes the document's own back colour again.
            Assert.Equal(new object[] { false, doc.BackColor }, new object[] { doc.COMM_HasOpenComPort, com.BackColor });

            // Notification 200 disables the document and shows that a wizard is running; 299
            // enables it again.
            c3.Notify(doc, 200, 0);
            Assert.Equal(new object[] { false, "Wizard running..." }, main.Ui(() => new object[] { doc.Enabled, Field<ToolStripStatusLabel>(doc, "lblGuiStatus").Text }));
            c3.Notify(doc, 299, 0);
            Assert.True(main.Ui(() => doc.Enabled));

            // The C3 Manager's own commands: communication settings, firmware download, exit.
            List<Form> opened = new List<Form>();
            // Records every form the C3 Manager's commands open and cancels it at once.
            c3.Answer(f =>
            {
                opened.Add(f);
                return DialogResult.Cancel;
            }, DialogResult.OK);
            // Each command is found by its button text in the C3 Manager's panel and clicked by
            // calling OnClick by name.
            Action<string> command = text => main.Ui(() => MainWindowFixture.Call(doc.C3MgrInstance.Panel1.Controls.OfType<Button>().Single(b => b.Text == text), "OnClick", EventArgs.Empty));
            command("Communication...");
            c3.WaitFor(() => opened.OfType<C3KomDlg>().Any());
            // The test expects the gateway box to be disabled when the dialog is opened from the
            // C3 Manager.
            Assert.False(opened.OfType<C3KomDlg>().Single().ckbUseGateway.Enabled);
            command("Firmware download...");
            c3.WaitFor(() => opened.OfType<C3UpDownloadDialog>().Any());
            // The C3 Manager's firmware command opens the up/download dialog in device firmware
            // download mode.
            Assert.Equal(C3UpDownloadDialog.UpDownloadMode.DeviceFirmwareDownloadMode, opened.OfType<C3UpDownloadDialog>().Single().UpDownload_Mode);
            main.AnswerDialogs(null);
            // Exit from the C3 Manager disposes the document and removes it from the open list.
            command("Exit");
            c3.WaitFor(() => doc.IsDisposed);
            Assert.Empty(c3.Helper.OpenDocForms);
        }

        [Fact]
        public void NotifyIdsGoByRangeAndThePortStateIsTheUnitsDigit()
        {
            TelnoVanDocumentForm doc = c3.Started(c3.AddDevice());
            // The port counts as open only when the units digit of the parameter is 1. For
            // example, 121 and 12340051 open it, while 120, 12340050 and 12340052 close it.
            foreach (int param in new[] { 1, 121, 12340051, 0, 120, 12340050, 12340052 })
            {
                c3.Notify(doc, 1000, param);
                // Each notification replaces the previous state, so the cases do not depend on
                // their order.
                Assert.Equal(param % 10 == 1, doc.COMM_HasOpenComPort);
            }
            // An error 9997 makes the document open its port again.
            c3.Notify(doc, 9997, 0);
            // The last parameter in the loop had closed the port, so only 9997 can have opened it.
            Assert.True(doc.COMM_HasOpenComPort);

            // While an up/download dialog is open it takes every other message.
            main.Ui(() => c3.Helper.dlgUpDownloadDialog = new C3UpDownloadDialog());
            // The port was open after 9997; notification 1000 with 10 still closes it while the
            // dialog is set, but 200 no longer disables the document.
            c3.Notify(doc, 1000, 10);
            c3.Notify(doc, 200, 0);
            Assert.Equal(new[] { false, true }, main.Ui(() => new[] { doc.COMM_HasOpenComPort, doc.Enabled }));
            // With the dialog cleared, 200 reaches the document again and disables it.
            main.Ui(() => c3.Helper.dlgUpDownloadDialog = null);
            c3.Notify(doc, 200, 0);
            Assert.False(main.Ui(() => doc.Enabled));
            // Re-enables the document, so it is not left disabled when the project is replaced in
            // Dispose.
            c3.Notify(doc, 299, 0);
        }

        [Fact]
        public void LanguageSwitchRelabelsOpenDocumentsAndTellsTheC3Manager()
        {
            TelnoVanDocumentForm doc = c3.Started(c3.AddDevice());
            // The host's plug-in container passes the language change on to the C3 plug-in.
            PluginContainer container = Field<PluginContainer>(main.Form, "pluginContainer");
            ToolStripItem device = Field<ToolStripItem>(doc, "menFile"), parameters = Field<ToolStripItem>(doc, "menuComParams");
            string text = main.Ui(() => device.Text);
            try
            {
                // German labels are expected on the document's menus, and the C3 Manager's
                // overview names the language.
                main.Ui(() => container.SetLanguage("de"));
                Assert.Equal(new[] { "Gerät", "Kommunikationsparameter..." }, main.Ui(() => new[] { device.Text, parameters.Text }));
                Assert.Contains("Language: de", Overview(doc));
            }
            finally
            {
                // Restores the configured default language even after a failed assertion, so later
                // tests see their usual labels.
                main.Ui(() => container.SetLanguage(Seldelio.Valmemex.Framework.Framework.FrameworkFormSettings.Default.Language));
            }
            Assert.Equal(text, main.Ui(() => device.Text));
        }
    }
}
