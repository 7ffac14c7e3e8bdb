/*
 * Tests of the C3 plug-in, run against the host's live main window that MainWindowFixture
 * supplies. C3Steps reaches the host's private fields and handlers by reflection through Field and
 * Call. It runs each UI access on the window's thread through main.Ui, and it answers modal forms
 * with a callback installed by AnswerDialogs. C3PluginTests starts a new project in its
 * constructor and again in Dispose, so each test begins without the devices and document forms of
 * the one before. The tests either add devices through the Devices pane or send Commands straight
 * to the plug-in's Request. They then check the Result, the payload and the helper's open document
 * forms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Seldelio.Valmemex.Framework;
using Seldelio.Valmemex.TelnoVan;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Seldelio.Valmemex.Tests
{
    /// <summary>
    /// Steps on the running main window and its C3 plug-in, shared by the C3 plug-in's tests.
    /// </summary>
    internal class C3Steps
    {
        /// <summary>
        /// The shared fixture; every other field is looked up through it once, in the constructor.
        /// </summary>
        private readonly MainWindowFixture main;
        public readonly DeviceForm Devices;
        /// <summary>
        /// The cast assumes the container's first plug-in is the TelnoVanManager; any other type
        /// makes the constructor throw.
        /// </summary>
        public readonly TelnoVanManager Plugin;
        public readonly C3MgrHelper Helper;
        /// <summary>
        /// Texts of the message boxes that Answer has answered, appended across calls and never
        /// cleared.
        /// </summary>
        public readonly List<string> Messages = new List<string>();

        /// <summary>
        /// The strings are private field names of the host and plug-in, so renaming one of those
        /// fields breaks every test here at construction.
        /// </summary>
        public C3Steps(MainWindowFixture main)
        {
            this.main = main;
            Devices = MainWindowFixture.Field<DeviceForm>(main.Form, "projectDeviceForm");
            Plugin = (TelnoVanManager)MainWindowFixture.Field<PluginContainer>(main.Form, "pluginContainer").Plugins[0];
            Helper = MainWindowFixture.Field<C3MgrHelper>(Plugin, "c3Helper");
        }

        public Project Project
        {
            // Read on the window's thread at each access, so after NewProject it returns the new
            // project rather than a stale one.
            get { return main.Ui(() => main.Form.ActiveProject); }
        }

        public void NewProject()
        {
            // The callback is installed before the handler runs because the handler may raise a
            // save prompt while it executes; that prompt is answered No.
            Answer(null, DialogResult.No);
            Run(main.Form, "actionNewProject_Execute");
            // Removes the callback again so that later dialogs are not answered by it.
            main.AnswerDialogs(null);
        }

        /// <summary>Runs a handler of a form or control on the window's thread.</summary>
        public void Run(object owner, string handler)
        {
            // Call invokes the named handler by reflection with a null sender and EventArgs.Empty.
            main.Ui(() => MainWindowFixture.Call(owner, handler, null, EventArgs.Empty));
        }

        /// <summary>
        /// Answers message boxes with the result, noting their texts, file dialogs with the paths in
        /// turn (typed into the name box and confirmed), and other modal forms with forms (null:
        /// leave open). After about 30 s every modal form is cancelled, so that a fault fails.
        /// </summary>
        public void Answer(Func<Form, DialogResult?> forms, DialogResult message, params string[] files)
        {
            // File paths are used one per new file dialog, in the order given.
            Queue<string> names = new Queue<string>(files);
            // fileDialog and name remember the file dialog currently being filled. If it shows up
            // on a later call, the same name is typed again instead of taking the next one from
            // the queue.
            Form fileDialog = null;
            string name = null;
            // Counts calls of this callback across all forms; it drives the give-up rule below.
            int calls = 0;
            main.AnswerDialogs(f =>
            {
                // After 150 calls, a form with no result yet is cancelled, and a form that already
                // has a result is left alone by returning null.
                if (++calls > 150)
                    return f.DialogResult == DialogResult.None ? DialogResult.Cancel : (DialogResult?)null;
                // A form whose type has the private field msgbox_text is taken for a message box;
                // its text is noted and it is closed with message.
                FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                if (text != null)
                {
                    Messages.Add((string)text.GetValue(f));
                    return message;
                }
                // A file dialog is a System.Windows.Forms form with an accept button and a name
                // box. One is taken when it is the dialog being filled or while paths remain; once
                // the queue is empty, new ones fall through to forms.
                if ((f == fileDialog || names.Count > 0) && f.GetType().Namespace == "System.Windows.Forms" && f.AcceptButton != null && MainWindowFixture.NameBox(f) != null)
                {
                    // Typed again until the dialog takes it.
                    if (f != fileDialog)
                        name = names.Dequeue();
                    fileDialog = f;
                    MainWindowFixture.NameBox(f).Text = name;
                    // Accept is posted with BeginInvoke so that it runs after this callback
                    // returns and after the text is set. Returning null keeps the callback itself
                    // from closing the dialog.
                    f.BeginInvoke((MethodInvoker)(() => MainWindowFixture.Accept(f)));
                    return null;
                }
                // With no forms callback, other modal forms are left open.
                return forms == null ? null : forms(f);
            });
        }

        /// <summary>Waits (at most 20 s) until the condition holds on the window's thread.</summary>
        public void WaitFor(Func<bool> condition)
        {
            // The condition is checked up to 200 times, 100 ms apart.
            for (int i = 0; i < 200 && !main.Ui(condition); i++)
                Thread.Sleep(100);
            // The condition is evaluated once more, so a condition that turns true during the last
            // sleep still passes.
            Assert.True(main.Ui(condition));
        }

        /// <summary>Selects the node of the Devices pane that holds the item.</summary>
        public TreeNode Select(object item)
        {
            return main.Ui(() =>
            {
                TreeView tree = MainWindowFixture.Field<TreeView>(Devices, "tvProject");
                // The search starts at the root node. == on object compares references, so the
                // node's Tag must be the very item. First throws when no node holds it.
                TreeNode node = Flatten(tree.Nodes[0]).First(n => n.Tag == item);
                tree.SelectedNode = node;
                return node;
            });
        }

        private static IEnumerable<TreeNode> Flatten(TreeNode node)
        {
            // Depth-first pre-order: the node itself, then each child's subtree in turn.
            return new[] { node }.Concat(node.Nodes.Cast<TreeNode>().SelectMany(Flatten));
        }

        /// <summary>The C3 item of the Devices pane's Add Device menu, as the host fills it.</summary>
        public ToolStripMenuItem TypeItem()
        {
            ToolStripMenuItem menu = new ToolStripMenuItem();
            // A throwaway menu is passed with a null click handler for the host's
            // DeviceTypeManager to fill.
            MainWindowFixture.Field<DeviceTypeManager>(main.Form, "deviceTypeManager").Request(this, new FrameworkEventArgs(Command.PopulateDeviceMenu, new object[] { menu, null }));
            // Index 0 is taken as the C3 item.
            return (ToolStripMenuItem)menu.DropDownItems[0];
        }

        /// <summary>Adds a C3 device to the group (the first one for null) with Devices > Add Device.</summary>
        public Device AddDevice(Group group = null)
        {
            // The node is selected first because the add action is run with no group argument.
            // With no group given, the project's first group is used.
            Select(group ?? Project.Groups.Cast<Group>().First());
            // TypeItem is passed as the sender so the action knows which device type to add.
            main.Ui(() => MainWindowFixture.Call(Devices, "actionAddDevice_Execute", TypeItem(), EventArgs.Empty));
            // The new device is taken to be the last in the project's device list.
            return Project.Devices.Cast<Device>().Last();
        }

        public TelnoVanDocumentForm Doc(Device device)
        {
            return main.Ui(() => Helper.DOCFORM_FindDeviceDocument(device));
        }

        /// <summary>Brings the device's document to the front and waits until its C3 Manager runs.</summary>
        public TelnoVanDocumentForm Started(Device device)
        {
            TelnoVanDocumentForm doc = Doc(device);
            Assert.True(main.Ui(() =>
            {
                // The document is activated before the wait. The wait allows the C3 Manager
                // instance 10000 ms (10 s) to start, and its bool result is what the assert
                // checks.
                doc.Activate();
                return doc.C3MgrInstance.C3MGR2_WaitUntilInstanceStarted(10000);
            }));
            return doc;
        }

        /// <summary>A notify message from the device's C3 Manager, as its panel raises it.</summary>
        public void Notify(TelnoVanDocumentForm doc, int id, int param)
        {
            // RaiseNotify is invoked by reflection on the document's C3 Manager instance, with id
            // and param as its arguments.
            main.Ui(() => MainWindowFixture.Call(doc.C3MgrInstance, "RaiseNotify", id, param));
        }

        /// <summary>
        /// The link that gives the Windows port name (e.g. "com1") a device off Windows, as
        /// stubs/ComPorts reads it; its folder is made.
        /// </summary>
        public static string ComLink(string port)
        {
            // Builds a path under the Personal folder; for "com1" it ends in
            // .valmemex/dosdevices/com1. Only the folder is created here, not the link.
            string link = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".valmemex/dosdevices/" + port);
            Directory.CreateDirectory(Path.GetDirectoryName(link));
            return link;
        }

        /// <summary>An ini file as "SECTION/key" -> value.</summary>
        public static Dictionary<string, string> Ini(string path)
        {
            // Keys compare case-insensitively. Keys found before any [section] line get the prefix
            // "/".
            Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string section = "";
            // A missing file gives an empty dictionary.
            foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
            {
                int equals = line.IndexOf('=');
                if (line.StartsWith("["))
                    section = line.Trim().Trim('[', ']');
                else if (equals > 0)
                    values[section + "/" + line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
            }
            return values;
        }

        public static Dictionary<string, string> Ini(Device device)
        {
            // Reads the DeviceSettings.INI kept in the device's own folder.
            return Ini(Path.Combine(device.AbsolutePath, "DeviceSettings.INI"));
        }
    }

    /// <summary>
    /// The C3 plug-in as the host loads it and joins it: device types, documents, commands.
    /// </summary>
    [Collection("MainWindow")]
    public class C3PluginTests : IDisposable
    {
        private readonly MainWindowFixture main;
        private readonly C3Steps c3;

        /// <summary>
        /// xUnit makes a new instance for each test, so each test opens on a new project. The
        /// MainWindow collection lets these classes share one fixture, and its tests don't run in
        /// parallel.
        /// </summary>
        public C3PluginTests(MainWindowFixture main)
        {
            this.main = main;
            c3 = new C3Steps(main);
            c3.NewProject();
        }

        public void Dispose()
        {
            c3.NewProject();
        }

        /// <summary>
        /// Calls the plug-in's Request directly, skipping the host's routing, and returns the args
        /// so that Result and Payload can be checked.
        /// </summary>
        private FrameworkEventArgs Send(Command command, object payload)
        {
            return main.Ui(() =>
            {
                FrameworkEventArgs args = new FrameworkEventArgs(command, payload);
                c3.Plugin.Request(this, args);
                return args;
            });
        }

        [Fact]
        public void ContainerLoadsThePlugInFromTheOutputFolderWithItsNameAndDeviceType()
        {
            // The "N" format gives 32 hex digits with no dashes, so each run gets a fresh folder.
            string temp = Path.Combine(Path.GetTempPath(), "C3PluginTests" + Guid.NewGuid().ToString("N"));
            PluginContainer container = new PluginContainer();
            // The folder that the README start runs the host from.
            container.StartupPath = Path.GetFullPath(Path.Combine(Application.StartupPath, "..", "..", "..", "..", "Seldelio.Valmemex.Framework", "bin", "Debug", "net48"));
            // The data, user and temp paths all point into that fresh folder.
            container.CommonDataPath = container.UserPath = temp;
            container.TempPath = Path.Combine(temp, "temp");
            main.Ui(() =>
            {
                // The splash form is created, used as the load messenger and disposed, all on the
                // window's thread.
                using (SplashForm messenger = new SplashForm())
                    container.Load(messenger);
            });
            // Exactly one plug-in must be found in the output folder.
            Plugin plugin = Assert.Single(container.Plugins);
            Assert.Equal("C3 Drive Plugin", plugin.Name);
            Assert.Equal(PluginType.DeviceProvider, plugin.PluginType);
            DeviceTypeManager types = new DeviceTypeManager();
            types.Initialise(container);
            // The manager must resolve the id 35001 to this plug-in and return it as the payload.
            FrameworkEventArgs provider = new FrameworkEventArgs(Command.GetDeviceProvider, 35001);
            types.Request(this, provider);
            Assert.Same(plugin, provider.Payload);

            FrameworkEventArgs all = new FrameworkEventArgs(Command.GetDeviceTypes);
            plugin.Request(this, all);
            // The types come back as an ArrayList holding just the one C3 type.
            DeviceType type = (DeviceType)Assert.Single((ArrayList)all.Payload);
            Assert.Equal(new object[] { 1, "C3 servo drive", DeviceCategory.ServoDrive, plugin }, new object[] { type.Id, type.Name, type.Category, type.ProviderPlugin });
            FrameworkEventArgs one = new FrameworkEventArgs(Command.GetDeviceType, 1);
            plugin.Request(this, one);
            Assert.Equal(Result.Success, one.Result);
            Assert.Equal(1, ((DeviceType)one.Payload).Id);
            // Asking for type id 2, which is not a C3 type, must give Failed.
            FrameworkEventArgs other = new FrameworkEventArgs(Command.GetDeviceType, 2);
            plugin.Request(this, other);
            Assert.Equal(Result.Failed, other.Result);
            // Finalise runs on the window's thread, before Close.
            main.Ui(() => Assert.True(container.Finalise()));
            container.Close();

            // The main window's Help > Help Plugins lists it by that name.
            ToolStripMenuItem help = MainWindowFixture.Field<ToolStripMenuItem>(main.Form, "helpPluginsToolStripMenuItem");
            // The main window's own container is checked here, not the one loaded above.
            Assert.Equal(new[] { "C3 Drive Plugin" }, main.Ui(() => help.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray()));
        }

        [Fact]
        public void AddDeviceOpensOneDocumentAndDoubleClickActivatesIt()
        {
            DockPanel dock = MainWindowFixture.Field<DockPanel>(main.Form, "dockPanel");
            ToolStripMenuItem deviceMenu = MainWindowFixture.Field<ToolStripMenuItem>(main.Form, "deviceToolStripMenuItem");
            // Devices are added through the pane; the pane opens the document but does not bring
            // it to the front.
            Device first = c3.AddDevice();
            TelnoVanDocumentForm doc = c3.Doc(first);
            TreeNode node = c3.Select(first);
            main.Ui(() =>
            {
                Assert.Same(doc, Assert.Single(c3.Helper.OpenDocForms.Cast<TelnoVanDocumentForm>()));
                Assert.Same(dock, doc.DockPanel);
                Assert.Equal(first.Name, doc.TabText);
                // The new document is not yet its pane's active content; the double-click below is
                // what activates it.
                Assert.NotSame(doc, doc.Pane.ActiveContent);
                // Simulates a left double-click (click count 2) on the device's node.
                MainWindowFixture.Call(c3.Devices, "treeView_NodeMouseDoubleClick", null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0));
                Assert.Same(doc, doc.Pane.ActiveContent);
                Assert.Single(c3.Helper.OpenDocForms);
                // The active document's items make the Device menu and are nowhere else.
                Assert.Equal(doc.DeviceMenuItems.Cast<ToolStripItem>(), deviceMenu.DropDownItems.Cast<ToolStripItem>());
                // Checks that no item of the document's File drop-down is also one of its Device
                // menu items.
                Assert.Empty(MainWindowFixture.Field<ToolStripDropDownButton>(doc, "menFile").DropDownItems.Cast<ToolStripItem>().Intersect(doc.DeviceMenuItems.Cast<ToolStripItem>()));
            });
            Device second = c3.AddDevice();
            // A second device gets its own document, which must start its C3 Manager.
            Assert.NotSame(doc, c3.Started(second));
            Assert.Equal(2, c3.Helper.OpenDocForms.Count);

            // Closing the project closes both, and their items leave the Device menu.
            c3.NewProject();
            Assert.Empty(c3.Helper.OpenDocForms);
            Assert.Equal(0, main.Ui(() => deviceMenu.DropDownItems.Count));
        }

        [Fact]
        public void EachHostCommandReachesItsHandler()
        {
            Project project = c3.Project;
            // The device is added to the project directly, not through the pane, so the NewDevice
            // command sent next is what creates its document.
            Device device = main.Ui(() => project.AddDevice((DeviceType)c3.TypeItem().Tag, project.Groups.Cast<Group>().First()));
            Assert.Equal(Result.Success, Send(Command.NewDevice, device).Result);
            TelnoVanDocumentForm doc = c3.Doc(device);
            Assert.NotNull(doc);
            // Opening a device whose document is already open must not add a second document.
            Assert.Equal(Result.Success, Send(Command.OpenDevice, device).Result);
            Assert.Single(c3.Helper.OpenDocForms);
            Assert.Equal(Result.Success, Send(Command.SaveDevice, device).Result);
            // Saving must write C3MGRPROJECT.C3P into the device's folder.
            Assert.True(File.Exists(Path.Combine(device.AbsolutePath, "C3MGRPROJECT.C3P")));
            // The tab and title are set to "old" so that the refresh after DeviceNameChanged can
            // be seen.
            main.Ui(() => doc.TabText = doc.Text = "old");
            Assert.Equal(Result.Success, Send(Command.DeviceNameChanged, device).Result);
            Assert.Equal(device.Name, main.Ui(() => doc.TabText));

            ToolStripMenuItem download = new ToolStripMenuItem();
            // The Tag carries the devices the menu is for, as an ArrayList.
            download.Tag = new ArrayList { device };
            Send(Command.PopulateDeviceDownloadMenu, download);
            Assert.Equal(new[] { "Download configuration", "Download firmware" }, download.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            FrameworkEventArgs small = Send(Command.GetDeviceSmallBitmapImage, device), large = Send(Command.GetDeviceLargeJPEGImage, device);
            // The payload paths may use backslashes, which are not separators on Unix. They are
            // turned into '/' before GetFileName, so only the file name is compared.
            Assert.Equal(new[] { "C3Family.jpg", "C3.jpg" }, new[] { small, large }.Select(a => Path.GetFileName(((string)a.Payload).Replace('\\', '/'))));
            Assert.True(File.Exists((string)small.Payload) && File.Exists((string)large.Payload));

            // Export and import ask for a file; cancelled, they fail (unknown commands are Canceled).
            c3.Answer(f => DialogResult.Cancel, DialogResult.Cancel);
            Assert.Equal(Result.Failed, Send(Command.ExportDevice, device).Result);
            Assert.Equal(Result.Failed, Send(Command.ImportDevice, device).Result);
            // Records the mode of each up/download dialog, in the order the dialogs open.
            List<C3UpDownloadDialog.UpDownloadMode> modes = new List<C3UpDownloadDialog.UpDownloadMode>();
            c3.Answer(f =>
            {
                C3UpDownloadDialog dialog = f as C3UpDownloadDialog;
                if (dialog != null)
                    modes.Add(dialog.UpDownload_Mode);
                return DialogResult.Cancel;
            }, DialogResult.Cancel);
            c3.Select(device.Group);
            // Single-device uploads report Success even though their dialog was cancelled, while
            // the group uploads below report Canceled.
            Assert.Equal(Result.Success, Send(Command.UploadDevice, device).Result);
            Assert.Equal(Result.Success, Send(Command.UploadDeviceNew, device).Result);
            Assert.Equal(Result.Canceled, Send(Command.UploadGroup, new ArrayList { device }).Result);
            // A null payload still opens a dialog, in GroupUploadModeNew.
            Assert.Equal(Result.Canceled, Send(Command.UploadGroupNew, null).Result);
            Assert.Equal(new[] { "DeviceUploadMode", "DeviceUploadMode", "GroupUploadMode", "GroupUploadModeNew" }, modes.Select(m => m.ToString()));
            // Removes the cancelling callback before the next commands.
            main.AnswerDialogs(null);

            // DiscardDevice and RequestNetwork must both give Canceled and leave the document as
            // it was.
            Assert.Equal(Result.Canceled, Send(Command.DiscardDevice, device).Result);
            Assert.Equal(Result.Canceled, Send(Command.RequestNetwork, null).Result);
            Assert.Same(doc, c3.Doc(device));
            // CloseDevice must remove the device's document from the helper's list.
            Assert.Equal(Result.Success, Send(Command.CloseDevice, device).Result);
            Assert.Empty(c3.Helper.OpenDocForms);
        }

        [Fact]
        public void CreateNewDeviceAddsTheDeviceToTheSelectedGroup()
        {
            // The new group is taken as the last in the project's list. The final assert relies on
            // the add action leaving that group selected, since CreateNewDevice takes no group.
            c3.Run(c3.Devices, "actionAddGroup_Execute");
            Group group = c3.Project.Groups.Cast<Group>().Last();
            FrameworkEventArgs args = main.Ui(() => c3.Plugin.CreateNewDevice());
            Assert.Equal(Result.Success, args.Result);
            Device device = Assert.IsType<Device>(args.Payload);
            // The device must be in the new group, of type 1 and provided by this plug-in.
            Assert.Equal(new object[] { group.Id, 1, c3.Plugin }, new object[] { device.GroupId, device.DeviceTypeId, device.ProviderPlugin });
            // The device's tree node must sit under the group's node.
            Assert.Same(group, c3.Select(device).Parent.Tag);
        }
    }
}
