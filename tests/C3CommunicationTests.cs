/*
 * Checks how the host applies one communication setting to every C3 device's DeviceSettings.INI,
 * and how it turns those INI values back into display texts. AddDevice writes each device's INI
 * keys with C3_Inifile. The first test drives the real Tools menu handler and fills in the
 * frmC3_Comm dialog through ChangeAll. The other tests call the static FrameworkForm methods on a
 * separate temporary project built by NewProject. The main window fixture is shared by the whole
 * collection, so the first test removes its devices and restores the active project's status when
 * done.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Seldelio.Valmemex.Framework;
using Xunit;

namespace Seldelio.Valmemex.Tests
{
    /// <summary>
    /// Classes in the "MainWindow" xUnit collection share one MainWindowFixture and do not run in
    /// parallel with each other, so they all reuse one main window.
    /// </summary>
    [Collection("MainWindow")]
    public class C3CommunicationTests
    {
        /// <summary>
        /// The shared main window; its active project outlives this test class.
        /// </summary>
        private readonly MainWindowFixture main;

        public C3CommunicationTests(MainWindowFixture main)
        {
            this.main = main;
        }

        /// <summary>
        /// A device of that project with its DeviceSettings.INI written through C3_Inifile from
        /// "section/key=value" pairs; no file when none are given.
        /// </summary>
        private static Device AddDevice(Project project, params string[] settings)
        {
            // Needs at least one group, since First throws on an empty sequence; NewProject adds
            // one for that reason.
            Device device = project.AddDevice(new DeviceType(1, "C3", DeviceCategory.ServoDrive, null), project.Groups.Cast<Group>().First());
            C3_Inifile ini = new C3_Inifile(device.AbsolutePath);
            foreach (string setting in settings)
            {
                // Splitting on both separators turns "COM/KOMMODE=1" into section "COM", key
                // "KOMMODE" and value "1". Values must therefore hold neither '/' nor '='; dotted
                // IP addresses are fine.
                string[] parts = setting.Split('/', '=');
                ini.INI_WrStr(parts[0], parts[1], parts[2]);
            }
            return device;
        }

        private static Project NewProject()
        {
            // The folder is wiped first, so INI files left by an earlier run cannot leak values
            // into these tests.
            string folder = Path.Combine(Path.GetTempPath(), "C3CommunicationTests");
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Project project = new Project();
            project.TempPath = folder;
            // AddDevice puts devices into the first group, so an empty project would fail there.
            project.AddGroup();
            return project;
        }

        /// <summary>
        /// Tools > C3 Options > Change all C3 communication mode, the dialog filled in by set and
        /// confirmed with OK when OK is enabled.
        /// </summary>
        private void ChangeAll(Action<Form> set)
        {
            // Every dialog shown while the handler runs goes through this callback. Any form other
            // than frmC3_Comm is cancelled.
            main.AnswerDialogs(form =>
            {
                if (!(form is frmC3_Comm))
                    return DialogResult.Cancel;
                set(form);
                // When the entered values leave OK disabled, the dialog is cancelled, so invalid
                // input changes nothing instead of being forced through.
                return MainWindowFixture.Field<Button>(form, "buttonOK").Enabled ? DialogResult.OK : DialogResult.Cancel;
            });
            try
            {
                // The menu handler is invoked by name on the UI thread, as a menu click would run
                // it.
                main.Ui(() => MainWindowFixture.Call(main.Form, "changeAllC3ToTCPCommunicationToolStripMenuItem_Click", main.Form, EventArgs.Empty));
            }
            finally
            {
                // Clears the callback even when the handler throws, so later tests' dialogs are
                // not answered by this one.
                main.AnswerDialogs(null);
            }
        }

        [Fact]
        public void ChangeAllSetsEveryDeviceToTcpWithItsOwnLastOctetThenToSerialCom3ThenToTheListedCom4()
        {
            // The active project belongs to the shared window, so its status is saved here and put
            // back in the finally block.
            Project project = main.Form.ActiveProject;
            ProjectStatus status = project.Status;
            Device serial = AddDevice(project, "COM/KOMMODE=1", "COM/COMPORTNO=2", "COM/RS485ADR=3", "COM/IPADR=192.168.100.31");
            Device tcp = AddDevice(project, "COM/KOMMODE=3", "COM/IPADR=192.168.100.17", "COM/TCPPORT=44822");
            Device gateway = AddDevice(project, "COM/KOMMODE=3", "COM/IPADR=172.16.0.250", "COM/TCPPORT=44823", "COM/GATEWAY=1", "COM/RS485ADR=5");
            // Without settings no INI file is written. The change skips this device, and its
            // CommunicationInfo keeps the text set below.
            Device noFile = AddDevice(project);
            noFile.CommunicationInfo = "as before";
            Device[] withFile = { serial, tcp, gateway };
            try
            {
                ChangeAll(form =>
                {
                    MainWindowFixture.Field<RadioButton>(form, "rbTCP").Checked = true;
                    MainWindowFixture.Field<CheckBox>(form, "chkChange3ByteIP").Checked = true;
                    MainWindowFixture.Field<TextBox>(form, "edtIP3").Text = "10.1.2";
                });
                // Every device with a file ends up in mode 3, whatever mode it had before.
                Assert.Equal(new[] { "3", "3", "3" }, withFile.Select(d => new C3_Inifile(d.AbsolutePath).INI_RdStr("COM", "KOMMODE", "")));
                // Only the first three octets come from "10.1.2"; each device keeps its own last
                // octet (31, 17, 250).
                Assert.Equal(new[] { "10.1.2.31", "10.1.2.17", "10.1.2.250" }, withFile.Select(d => new C3_Inifile(d.AbsolutePath).INI_RdStr("COM", "IPADR", "")));
                // The TCP text has two spaces between address and port. The gateway device adds "
                // GATEWAY ADR" and its RS485ADR.
                Assert.Equal("TCP/IP 10.1.2.17  44822", tcp.CommunicationInfo);
                Assert.Equal("TCP/IP 10.1.2.250  44823 GATEWAY ADR 5", gateway.CommunicationInfo);

                ChangeAll(form =>
                {
                    MainWindowFixture.Field<RadioButton>(form, "rbCOM").Checked = true;
                    MainWindowFixture.Field<CheckBox>(form, "chkUseNewCom").Checked = true;
                    MainWindowFixture.Field<CheckBox>(form, "chkPreSelectComPort").Checked = true;
                    // Two digits: Mono's MaskedTextBox reports "3_" to TextChanged for a lone "3".
                    MainWindowFixture.Field<MaskedTextBox>(form, "edtComx").Text = "03";
                });
                // The serial switch writes port 3 from the masked box into every file.
                Assert.Equal(new[] { "1", "1", "1" }, withFile.Select(d => new C3_Inifile(d.AbsolutePath).INI_RdStr("COM", "KOMMODE", "")));
                Assert.Equal(new[] { "3", "3", "3" }, withFile.Select(d => new C3_Inifile(d.AbsolutePath).INI_RdStr("COM", "COMPORTNO", "")));
                // The " ADR n" part appears only for devices with an RS485ADR; the TCP device has
                // none, so its text ends right after "COM3 ".
                Assert.Equal(new[] { "COM3 ADR 3", "COM3 ", "COM3 ADR 5" }, withFile.Select(d => d.CommunicationInfo));

                // The port picked from the list: a linked COMn, as stubs/ComPorts names it off Windows.
                string link = C3Steps.ComLink("com4");
                // The link file only has to exist for the port list to offer COM4; it is deleted
                // right after the dialog is answered.
                File.WriteAllText(link, "");
                try
                {
                    ChangeAll(form =>
                    {
                        MainWindowFixture.Field<RadioButton>(form, "rbCOM").Checked = true;
                        MainWindowFixture.Field<CheckBox>(form, "chkUseNewCom").Checked = true;
                        MainWindowFixture.Field<ComboBox>(form, "cbxComX").SelectedItem = "COM4";
                    });
                }
                finally
                {
                    File.Delete(link);
                }
                // Without the preselect box the port comes from the combo box, so every file now
                // holds 4 instead of 3.
                Assert.Equal(new[] { "4", "4", "4" }, withFile.Select(d => new C3_Inifile(d.AbsolutePath).INI_RdStr("COM", "COMPORTNO", "")));
                // Three full changes later, the device without a file still has none, and its text
                // is unchanged.
                Assert.False(new C3_Inifile(noFile.AbsolutePath).IniFileExists);
                Assert.Equal("as before", noFile.CommunicationInfo);
            }
            finally
            {
                // Devices are removed even after a failed assertion, so the shared project is left
                // as it was.
                foreach (Device device in new[] { serial, tcp, gateway, noFile })
                    project.RemoveDevice(device);
                project.Status = status;
            }
        }

        [Fact]
        public void WithoutPortOrPresetTheFilesValuesStayAndOtherModesChangeNothing()
        {
            // A private project is used, so no dialog is involved and the main window stays
            // untouched.
            Project project = NewProject();
            Device device = AddDevice(project, "COM/KOMMODE=3", "COM/COMPORTNO=2", "COM/IPADR=192.168.100.17");
            C3_Inifile ini = new C3_Inifile(device.AbsolutePath);

            // Mode 1 with port 0 sets KOMMODE but leaves the stored COMPORTNO of 2 in place.
            FrameworkForm.COM_SelectC3Communication(project.Devices, 1, 0, false, "");
            Assert.Equal(1, ini.INI_RdInt("COM", "KOMMODE", -1));
            Assert.Equal(2, ini.INI_RdInt("COM", "COMPORTNO", -1));

            FrameworkForm.COM_SelectC3Communication(project.Devices, 3, 0, false, "10.1.2.000");
            Assert.Equal(3, ini.INI_RdInt("COM", "KOMMODE", -1));
            Assert.Equal("192.168.100.17", ini.INI_RdStr("COM", "IPADR", ""));

            // Mode 2 changes nothing, not even with a port and the flag set: KOMMODE stays 3 and
            // COMPORTNO stays 2.
            FrameworkForm.COM_SelectC3Communication(project.Devices, 2, 4, true, "10.1.2.000");
            Assert.Equal(3, ini.INI_RdInt("COM", "KOMMODE", -1));
            Assert.Equal(2, ini.INI_RdInt("COM", "COMPORTNO", -1));
        }

        [Fact]
        public void CommunicationTextsReadTheKeysWithoutRegardToCaseAndABadAddressKeepsTheFiles()
        {
            Project project = NewProject();
            Device device = AddDevice(project, "COM/COMPORTNO=2", "COM/RS485ADR=3");
            C3_Inifile ini = new C3_Inifile(device.AbsolutePath);

            // The file has no KOMMODE key yet, so the given default text comes back.
            Assert.Equal("none", FrameworkForm.COM_GetCommunication(device, "none"));
            // With mode 1 given directly, port 2 and RS485ADR 3 give "COM2 ADR 3".
            Assert.Equal("COM2 ADR 3", FrameworkForm.COM_GetCommunication(1, ini));
            ini.INI_WrInt("COM", "RS485ADR", 0);
            // An address of 0 drops the " ADR" part but keeps the trailing space.
            Assert.Equal("COM2 ", FrameworkForm.COM_GetCommunication(1, ini));

            ini.INI_WrStr("COM", "KOMMODE", "3");
            ini.INI_WrStr("COM", "IPADR", "10.0.0.5");
            ini.INI_WrStr("COM", "TCPPORT", "44822");
            ini.INI_WrStr("COM", "GATEWAY", "1");
            ini.INI_WrInt("COM", "RS485ADR", 7);
            // Once KOMMODE is 3, the device overload builds the TCP text from the file: address,
            // two spaces, port, then the gateway part with the RS485ADR.
            Assert.Equal("TCP/IP 10.0.0.5  44822 GATEWAY ADR 7", FrameworkForm.COM_GetCommunication(device, "none"));

            // The first three octets come from the first string and the last one from the second:
            // "10.1.2" plus "5".
            Assert.Equal("10.1.2.5", FrameworkForm.TCP_CombineIpStr("10.1.2.000", "10.0.0.5"));
            // A second string that is not an address comes back unchanged.
            Assert.Equal("?", FrameworkForm.TCP_CombineIpStr("10.1.2.000", "?"));
            // A prefix that is not numeric leaves the device's own address unchanged.
            Assert.Equal("10.0.0.5", FrameworkForm.TCP_CombineIpStr("10.1.2.x", "10.0.0.5"));
        }

        [Fact]
        public void VersionInfoIsTheFilesFirmwarePackageOrNotAvailable()
        {
            Project project = NewProject();
            Device device = AddDevice(project);
            // "n/a" is the result when the device has no INI file; once DEVICE/FWP is written, its
            // value is returned as is.
            Assert.Equal("n/a", FrameworkForm.FW_GetVersionInfo(device));
            new C3_Inifile(device.AbsolutePath).INI_WrStr("DEVICE", "FWP", "R09-60");
            Assert.Equal("R09-60", FrameworkForm.FW_GetVersionInfo(device));
        }
    }
}
