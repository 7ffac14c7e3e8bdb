/*
 * Drives the main window as a user would, by calling its private event handlers through reflection
 * on the window's thread and answering its dialogs through a callback registered on the shared
 * fixture. The constructor and Dispose each discard the current project and start a new one, so
 * every test begins from an empty project. Dispose also clears the dialog callback and empties the
 * temporary folder. Helpers select tree nodes by a path of texts, type into private text boxes and
 * run menu handlers. Each answered message box's text is collected so a test can check the last
 * one, and results are checked in the trees, on disk, in the folder index XML and in the saved
 * settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using Seldelio.Valmemex.Framework;
using Seldelio.Valmemex.Framework.Framework;
using Xunit;

namespace Seldelio.Valmemex.Tests
{
    /// <summary>
    /// The host's own jobs as a user runs them: the File menu, the Devices, Documents and
    /// Properties panes, and the error report.
    /// </summary>
    [Collection("MainWindow")]
    public class HostJobsTests : IDisposable
    {
        /// <summary>
        /// The fixture is shared by the whole "MainWindow" collection, so the form keeps its state
        /// from one test to the next; the constructor and Dispose reset the project on that shared
        /// form.
        /// </summary>
        private readonly MainWindowFixture main;
        /// <summary>
        /// One folder for the run's files, emptied after each test but kept: Mono's file dialog
        /// crashes the process when the folder it last showed is gone.
        /// </summary>
        private static readonly string dir = Path.Combine(Path.GetTempPath(), "hostjobs-" + System.Diagnostics.Process.GetCurrentProcess().Id);
        /// <summary>
        /// Texts of the message boxes answered by the callback installed in Answer, in the order
        /// they appeared; tests check Last(), which only means something once a dialog was actually
        /// shown.
        /// </summary>
        private readonly List<string> messages = new List<string>();
        /// <summary>
        /// The three panes are read from private fields of the main form once per test instance;
        /// they are the same objects for the form's whole life.
        /// </summary>
        private readonly DeviceForm devices;
        private readonly AttachedFileForm documents;
        private readonly PropertyForm properties;

        public HostJobsTests(MainWindowFixture main)
        {
            this.main = main;
            // Does nothing when the folder already exists, which is the usual case because Dispose
            // empties the folder but leaves it in place.
            Directory.CreateDirectory(dir);
            devices = MainWindowFixture.Field<DeviceForm>(main.Form, "projectDeviceForm");
            documents = MainWindowFixture.Field<AttachedFileForm>(main.Form, "projectFileForm");
            properties = MainWindowFixture.Field<PropertyForm>(main.Form, "projectPropertyForm");
            // Starting a new project may ask whether to save the previous one; No discards it, so
            // a test never inherits an unsaved project.
            Answer(DialogResult.No);
            Run(main.Form, "actionNewProject_Execute");
        }

        public void Dispose()
        {
            // Same reset as the constructor, so the next test's constructor finds no modified
            // project; the callback is then cleared so no later dialog gets this test's stale
            // answers.
            Answer(DialogResult.No);
            Run(main.Form, "actionNewProject_Execute");
            main.AnswerDialogs(null);
            // Only the entries inside the folder are removed: subfolders recursively, files one by
            // one.
            foreach (string entry in Directory.GetFileSystemEntries(dir))
            {
                if (Directory.Exists(entry))
                    Directory.Delete(entry, true);
                else
                    System.IO.File.Delete(entry);
            }
        }

        #region Helpers
        /// <summary>
        /// Answers message boxes with the given result, noting their texts, and a file dialog with
        /// the given path, typed into the name box and confirmed as a user does (again while Mono's
        /// dialog stays open, e.g. after it reported a missing last folder).
        /// </summary>
        private void Answer(DialogResult message, string file = null)
        {
            // The callback gives a result for a message box and null for any other form; a file
            // dialog is filled in and confirmed by the form itself.
            main.AnswerDialogs(f =>
            {
                // A form whose type has a private instance field msgbox_text is treated as a
                // message box; its text is recorded before the result is given.
                FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                if (text != null)
                {
                    messages.Add((string)text.GetValue(f));
                    return message;
                }
                // Any other form with a name box and an accept button counts as a file dialog; it
                // is filled only when a path was passed, so Answer(result) alone leaves file
                // dialogs untouched.
                ComboBox name = MainWindowFixture.NameBox(f);
                if (name != null && file != null && f.AcceptButton != null)
                {
                    name.Text = file;
                    // Clicked once the fixture has finished looking through the open forms.
                    f.BeginInvoke((Action)(() => MainWindowFixture.Accept(f)));
                }
                // Null for file dialogs and unknown forms.
                return null;
            });
        }

        /// <summary>Runs a step on the window's thread, failing instead of hanging on a dialog left open.</summary>
        private T Ui<T>(Func<T> step)
        {
            // Already on the window's thread the step runs directly; BeginInvoke followed by a
            // wait would block that thread on itself.
            if (!main.Form.InvokeRequired)
                return step();
            IAsyncResult call = main.Form.BeginInvoke(step);
            // A handler blocked by an unanswered modal dialog never completes, so after 60 seconds
            // the test fails with a TimeoutException instead of hanging the run.
            if (!call.AsyncWaitHandle.WaitOne(60000))
                throw new TimeoutException("step did not end");
            // EndInvoke hands back the step's return value as object, which is cast back to T.
            return (T)main.Form.EndInvoke(call);
        }

        private void Ui(Action step)
        {
            // The Action is wrapped as a Func returning null, so both overloads share the same
            // thread switch and timeout.
            Ui<object>(() => { step(); return null; });
        }

        /// <summary>Runs a handler of a form on the window's thread.</summary>
        private void Run(object form, string handler, object sender = null)
        {
            // The handler gets the given sender, null by default, and EventArgs.Empty, as a menu
            // click would supply.
            Ui(() => MainWindowFixture.Call(form, handler, sender, EventArgs.Empty));
        }

        private TreeView Tree(object pane)
        {
            // The tree field's name depends on the pane: tvProject for the Devices pane,
            // treeViewFileForm for any other.
            return MainWindowFixture.Field<TreeView>(pane, pane is DeviceForm ? "tvProject" : "treeViewFileForm");
        }

        private TreeNode Select(object pane, params string[] path)
        {
            return Ui(() =>
            {
                // The path is relative to the tree's first root node; an empty path selects the
                // root itself, which is how tests target the project.
                TreeNode node = Tree(pane).Nodes[0];
                // Clearing the selection first makes the next assignment a real change, so the
                // pane reacts even when the node was already selected.
                Tree(pane).SelectedNode = null;
                foreach (string text in path)
                    node = node.Nodes.Cast<TreeNode>().First(n => n.Text == text);
                Tree(pane).SelectedNode = node;
                return node;
            });
        }

        private string[] Texts(TreeNode node)
        {
            // Only direct children are listed, in tree order.
            return Ui(() => node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
        }

        /// <summary>
        /// The name hides System.IO.File inside this class, which is why the tests spell that type
        /// out in full.
        /// </summary>
        private string File(string name, string text)
        {
            string path = Path.Combine(dir, name);
            // Any existing file of that name is overwritten; the full path is returned so it can
            // be typed into a file dialog.
            System.IO.File.WriteAllText(path, text);
            return path;
        }

        private string Picture(string name)
        {
            string path = Path.Combine(dir, name);
            // A blank 4 by 4 bitmap saved as PNG is enough to give a readable picture file.
            using (Bitmap bitmap = new Bitmap(4, 4))
                bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            return path;
        }

        private Project Project
        {
            // Read on the window's thread; it is null while no project is open, as the tests check
            // after Close.
            get { return Ui(() => main.Form.ActiveProject); }
        }

        /// <summary>Types a description into the Properties pane for a node of the Documents pane.</summary>
        private void Describe(TreeNode node, string description)
        {
            Ui(() =>
            {
                Tree(documents).SelectedNode = node;
                // The tag type decides which description box is typed into: the file box for a
                // file node, the folder box otherwise.
                bool file = node.Tag is FileTreeFileElement;
                MainWindowFixture.Field<TextBox>(properties, file ? "textBoxFileDescription" : "textBoxFolderDescription").Text = description;
            });
        }

        private DeviceType C3Type
        {
            get
            {
                // The first entry of the private deviceTypes list is used; the list is an untyped
                // ArrayList, hence the cast.
                DeviceTypeManager manager = MainWindowFixture.Field<DeviceTypeManager>(main.Form, "deviceTypeManager");
                return (DeviceType)MainWindowFixture.Field<ArrayList>(manager, "deviceTypes")[0];
            }
        }

        /// <summary>Clones the selected device through the Devices pane's "Clone to" menu.</summary>
        private void CloneTo(string group)
        {
            Ui(() =>
            {
                // The menu's Opened handler runs before the submenu is read, as on a real
                // right-click; the group item must then exist under "Clone to" with exactly this
                // text, or First throws.
                MainWindowFixture.Call(devices, "contextMenuStrip_Opened", null, EventArgs.Empty);
                ToolStripMenuItem cloneTo = MainWindowFixture.Field<ToolStripMenuItem>(devices, "cloneToToolStripMenuItem");
                cloneTo.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == group).PerformClick();
            });
        }

        private ToolStripItemCollection Recent
        {
            // The items carry a project path in Tag; callers read them inside Ui.
            get { return MainWindowFixture.Field<ToolStripMenuItem>(main.Form, "recentProjectToolStripMenuItem").DropDownItems; }
        }

        /// <summary>Renames a node of the Documents pane as a user does: Rename, type, Enter.</summary>
        private void Rename(TreeNode node, string label)
        {
            Ui(() =>
            {
                // The pane is shown for the edit and hidden again only if it was hidden before, so
                // its visibility is left as found.
                bool hidden = documents.IsHidden;
                documents.Show();
                Tree(documents).SelectedNode = node;
                // The rename action is run on the selected node; the tree's private edit box then
                // gets the new label, and EndEdit(false) commits it rather than cancelling.
                MainWindowFixture.Call(documents, "renameAction_Execute", null, EventArgs.Empty);
                MainWindowFixture.Field<TextBox>(Tree(documents), "edit_text_box").Text = label;
                node.EndEdit(false);
                if (hidden)
                    documents.Hide();
            });
        }

        private static XmlDocument Index(string folder)
        {
            XmlDocument index = new XmlDocument();
            // Each documents folder on disk holds its own index file with its file entries and
            // descriptions.
            index.Load(Path.Combine(folder, "index.valmemex"));
            return index;
        }
        #endregion

        [Fact]
        public void DocumentsAddRenameExportAndRemoveKeepTheFolderIndex()
        {
            // The project root is selected, so the new folder goes directly under it and, in a
            // fresh project, is named newFolder1.
            Select(documents);
            Run(documents, "addFileGroup_Execute");
            TreeNode folder = Select(documents, "newFolder1");
            string folderPath = Path.Combine(Project.Location, "Files", "newFolder1");
            Assert.True(Directory.Exists(folderPath));

            // No answers any message box, and the dialog gets a.txt; the folder is still selected
            // from the line above, so the copy lands there.
            Answer(DialogResult.No, File("a.txt", "one"));
            Run(documents, "addFileAction_Execute");
            Assert.Equal(new[] { "a.txt" }, Texts(folder));
            // The pane's image list gains an entry keyed by the file's extension.
            Assert.True(Ui(() => MainWindowFixture.Field<ImageList>(documents, "imageListDocuments").Images.ContainsKey(".txt")));

            // The overwrite question: No keeps the copy, Yes replaces it.
            File("a.txt", "two");
            // With the file node selected the copy still goes to its folder, where a.txt already
            // exists.
            Select(documents, "newFolder1", "a.txt");
            Answer(DialogResult.No, Path.Combine(dir, "a.txt"));
            Run(documents, "addFileAction_Execute");
            // The last message must be the overwrite question, read through the localized text
            // with its fallback.
            Assert.Equal(PluginManager.GetMSGText(194, "A file with this name already exists, overwrite it?"), messages.Last());
            Assert.Equal("one", System.IO.File.ReadAllText(Path.Combine(folderPath, "a.txt")));
            Answer(DialogResult.Yes, Path.Combine(dir, "a.txt"));
            Run(documents, "addFileAction_Execute");
            Assert.Equal("two", System.IO.File.ReadAllText(Path.Combine(folderPath, "a.txt")));
            // Replacing the copy does not add a second node.
            Assert.Equal(new[] { "a.txt" }, Texts(folder));

            // A file copied into the folder from outside the pane has no node: replacing it adds one.
            System.IO.File.WriteAllText(Path.Combine(folderPath, "b.txt"), "outside");
            Select(documents, "newFolder1");
            Answer(DialogResult.Yes, File("b.txt", "three"));
            Run(documents, "addFileAction_Execute");
            // The file that had no node is replaced and now appears in the pane after a.txt.
            Assert.Equal("three", System.IO.File.ReadAllText(Path.Combine(folderPath, "b.txt")));
            Assert.Equal(new[] { "a.txt", "b.txt" }, Texts(folder));
            // Yes confirms the removal question, so b.txt is removed and the folder holds one file
            // again for the rename steps.
            Answer(DialogResult.Yes);
            Select(documents, "newFolder1", "b.txt");
            Run(documents, "removeFileAction_Execute");

            // Rename: a name with an invalid character is refused, a valid one renames the copy
            // and its index entry.
            TreeNode file = Select(documents, "newFolder1", "a.txt");
            // OK answers the message box that reports the invalid name.
            Answer(DialogResult.OK);
            Rename(file, "x/y.txt");
            Assert.Contains("is not a valid name for a file", messages.Last());
            Assert.Equal("a.txt", Ui(() => file.Text));
            Rename(file, "c.txt");
            Assert.Equal("c.txt", Ui(() => file.Text));
            Assert.True(System.IO.File.Exists(Path.Combine(folderPath, "c.txt")));
            // The folder's index keeps one entry, now carrying the new name.
            Assert.Equal("c.txt", Index(folderPath).SelectSingleNode("Folder/FileName/@Name").Value);

            // Renaming the folder moves it; opened again, its file is taken from the new one.
            Assert.True(Ui(() => folder.IsExpanded));
            Rename(folder, "specs");
            folderPath = Path.Combine(Project.Location, "Files", "specs");
            // Expanding again reloads the folder, and the file must be found under the renamed
            // folder.
            Ui(() => folder.Expand());
            Select(documents, "specs", "c.txt");

            // Export a copy, then remove the file.
            string exported = Path.Combine(dir, "exported.txt");
            // Yes answers any overwrite question for the export target.
            Answer(DialogResult.Yes, exported);
            Run(documents, "exportFileAction_Execute");
            // The exported copy holds the replaced content, not the first one.
            Assert.Equal("two", System.IO.File.ReadAllText(exported));
            // The confirmation is still answered Yes by the callback from the export step.
            Run(documents, "removeFileAction_Execute");
            Assert.False(System.IO.File.Exists(Path.Combine(folderPath, "c.txt")));
            Assert.Null(Index(folderPath).SelectSingleNode("Folder/FileName[@Name='c.txt']"));
            Assert.Empty(Texts(folder));
        }

        [Fact]
        public void FileMenuSaveAsCloseAndReopenKeepTheTreePicturesAndDescriptions()
        {
            // With the root selected, the new group is added at the top level as New Group1.
            Select(devices);
            Run(devices, "actionAddGroup_Execute");
            Select(devices, "New Group1");
            // The device lands in the selected group, as the checks after reopening confirm.
            Device device = Ui(() => devices.AddDevice(C3Type));
            Select(devices, "New Group1", device.Name);
            CloneTo("New Group2");
            Select(devices, "New Group2");
            Answer(DialogResult.Yes, Picture("group.png"));
            Run(devices, "actionAddGroupImage_Execute");

            Select(documents);
            Run(documents, "addFileGroup_Execute");
            // OK answers any message box shown while adding the file.
            Answer(DialogResult.OK, File("a.txt", "one"));
            Select(documents, "newFolder1");
            Run(documents, "addFileAction_Execute");
            Describe(Select(documents, "newFolder1"), "specs");
            Describe(Select(documents, "newFolder1", "a.txt"), "first file");

            string pep = Path.Combine(dir, "round.pep");
            Answer(DialogResult.No, pep);
            // The dialog callback types the .pep path into the Save As dialog.
            Run(main.Form, "actionSaveAsProject_Execute");
            Run(main.Form, "actionCloseProject_Execute");
            Assert.Null(Project);
            // Closing puts the saved project at the top of the recent list, with its path in Tag.
            Assert.Equal(pep, Ui(() => Recent[0].Tag));
            // Clicking the entry reopens the project from the saved file.
            Ui(() => Recent[0].PerformClick());

            Assert.Equal(pep, Project.FileName);
            TreeNode root = Ui(() => Tree(devices).Nodes[0]);
            Assert.Equal(new[] { "New Group1", "New Group2" }, Texts(root));
            Assert.Equal(new[] { device.Name }, Texts(root.Nodes[0]));
            // A clone is named after its source with "Copy of " in front.
            Assert.Equal(new[] { "Copy of " + device.Name }, Texts(root.Nodes[1]));
            Assert.NotNull(Ui(() => ((Group)root.Nodes[1].Tag).LargeImage));
            Assert.Equal("specs", Ui(() => ((FileTreeElement)Select(documents, "newFolder1").Tag).Description));
            Assert.Equal("first file", Ui(() => ((FileTreeElement)Select(documents, "newFolder1", "a.txt").Tag).Description));

            // A removed file stays removed; the save prompt on Close: Cancel keeps the project
            // open, Yes saves it; then the project opens from the command line.
            Answer(DialogResult.Yes);
            Run(documents, "removeFileAction_Execute");
            Describe(Select(documents, "newFolder1"), "specs, file removed");
            Select(devices);
            // Adding a group marks the project as changed, so Close asks whether to save.
            Run(devices, "actionAddGroup_Execute");
            Answer(DialogResult.Cancel);
            Run(main.Form, "actionCloseProject_Execute");
            Assert.NotNull(Project);
            Answer(DialogResult.Yes);
            Run(main.Form, "actionCloseProject_Execute");
            Assert.Null(Project);
            Ui(() =>
            {
                // The private field is set to the path and the loader is then called, as if the
                // path had been given on the command line.
                typeof(FrameworkForm).GetField("LoadProjectFromCmdLine", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(main.Form, pep);
                MainWindowFixture.Call(main.Form, "PRJ_LoadFromCmdLine");
            });
            // Three groups: the one added before saving was kept.
            Assert.Equal(3, Texts(Ui(() => Tree(devices).Nodes[0])).Length);
            Assert.Empty(Texts(Select(documents, "newFolder1")));
            Assert.Equal("specs, file removed", Ui(() => ((FileTreeElement)Select(documents, "newFolder1").Tag).Description));
        }

        [Fact]
        public void RecentProjectsKeepMostRecentFirstAndOfferToRemoveAMissingFile()
        {
            // a and b exist as empty files; missing is never created.
            string a = File("a.pep", ""), b = File("b.pep", ""), missing = Path.Combine(dir, "missing.pep");
            // Order a, missing, b, missing gives missing, b, a: the newest is first, and a path
            // added again moves to the front instead of appearing twice.
            foreach (string path in new[] { a, missing, b, missing })
                Ui(() => MainWindowFixture.Call(main.Form, "UpdateRecentProjects", path));
            // Only the first three entries are compared; the list is stored in the settings and
            // can hold older paths behind them.
            Assert.Equal(new object[] { missing, b, a }, Ui(() => Recent.Cast<ToolStripItem>().Take(3).Select(i => i.Tag).ToArray()));

            // A missing file offers its removal: No keeps it, Yes removes it and the rest move up.
            Answer(DialogResult.No);
            Ui(() => Recent[0].PerformClick());
            // The message is the two localized texts joined together.
            Assert.Equal(PluginManager.GetMSGText(101, "Cannot open the project, file not found. ") + PluginManager.GetMSGText(102, "Remove it from the recent projects list?"), messages.Last());
            Assert.Equal(missing, Ui(() => Recent[0].Tag));
            Answer(DialogResult.Yes);
            Ui(() => Recent[0].PerformClick());
            Assert.Equal(new object[] { b, a }, Ui(() => Recent.Cast<ToolStripItem>().Take(2).Select(i => i.Tag).ToArray()));
            Assert.Equal(new[] { b, a }, Ui(() => Recent.Cast<ToolStripItem>().Take(2).Select(i => i.ToolTipText).ToArray()));
            // The menu tags, the tooltips and the saved settings list all agree.
            Assert.Equal(new[] { b, a }, ProjectSettings.Default.RecentProjects.Cast<string>().Take(2).ToArray());
            // The two paths are taken out of the saved list again so they do not persist.
            Ui(() => MainWindowFixture.Call(main.Form, "RemoveRecentProjectListItem", a));
            Ui(() => MainWindowFixture.Call(main.Form, "RemoveRecentProjectListItem", b));
        }

        [Fact]
        public void DevicesPaneGroupsClonesDeletesAndPictures()
        {
            Select(devices);
            Run(devices, "actionAddGroup_Execute");
            Select(devices, "New Group1");
            Device device = Ui(() => devices.AddDevice(C3Type));
            // A file in the device's folder shows whether cloning copies the folder's contents.
            System.IO.File.WriteAllText(Path.Combine(device.AbsolutePath, "config.dat"), "cfg");
            Select(devices, "New Group1", device.Name);
            CloneTo("New Group2");
            Select(devices, "New Group1", device.Name);
            // Cloning the same device again gives a numbered name: "Copy (2) of" followed by the
            // device's name.
            CloneTo("New Group2");
            TreeNode group2 = Select(devices, "New Group2");
            Assert.Equal(new[] { "Copy of " + device.Name, "Copy (2) of " + device.Name }, Texts(group2));
            Device clone = Ui(() => (Device)group2.Nodes[0].Tag);
            Assert.Equal("cfg", System.IO.File.ReadAllText(Path.Combine(clone.AbsolutePath, "config.dat")));

            // The selection feeds the Properties pane, also after a folder was shown there.
            Select(documents);
            Run(documents, "addFileGroup_Execute");
            Select(documents, "newFolder1");
            // With a documents folder selected, the Properties pane shows its folder panel.
            Assert.True(Ui(() => MainWindowFixture.Field<Panel>(properties, "panelFolderInfos").Visible));
            Select(devices, "New Group2");
            // Selecting the group afterwards must switch the pane back to the general panel with
            // the group as its object.
            Assert.Same(properties.SelectedObject, group2.Tag);
            Assert.True(Ui(() => MainWindowFixture.Field<Panel>(properties, "generalPanel").Visible && !MainWindowFixture.Field<Panel>(properties, "panelFolderInfos").Visible));
            Assert.Same(group2.Tag, Ui(() => MainWindowFixture.Field<GroupControl>(properties, "groupControl").SelectedGroup));

            // Project and group pictures are copied into the project folder and removed again.
            Select(devices);
            Answer(DialogResult.Yes, Picture("project.png"));
            Run(devices, "actionAddProjectImage_Execute");
            // The project picture is copied into the project folder as ProjectImage.png.
            Assert.True(System.IO.File.Exists(Path.Combine(Project.Location, "ProjectImage.png")));
            Assert.NotNull(Project.LargeImage);
            Select(devices, "New Group2");
            Answer(DialogResult.Yes, Picture("group.png"));
            Run(devices, "actionAddGroupImage_Execute");
            // The test expects this group's picture to be stored under this name in the project
            // folder.
            string groupImage = Path.Combine(Project.Location, "GroupImage2.png");
            Assert.True(System.IO.File.Exists(groupImage));
            Run(devices, "actionRemoveGroupImage_Execute");
            Assert.False(System.IO.File.Exists(groupImage));
            Assert.Null(((Group)group2.Tag).LargeImageName);

            // A failed group picture leaves no picture on the group, keeps the project's, and
            // touches no file outside the project folder.
            string current = Environment.CurrentDirectory;
            string stray = File("GroupImage2.png", "not this one");
            try
            {
                Environment.CurrentDirectory = dir;
                Answer(DialogResult.Yes, File("broken.png", "not a picture"));
                Run(devices, "actionAddGroupImage_Execute");
            }
            finally
            {
                // The working folder is restored even if the handler throws.
                Environment.CurrentDirectory = current;
            }
            Assert.True(System.IO.File.Exists(stray));
            Assert.Null(((Group)group2.Tag).LargeImageName);
            // With the existence check off, the dialog accepts a path that does not exist, and the
            // handler's own check is exercised; the check is turned back on because the dialog
            // belongs to the pane and outlives this test.
            Ui(() => MainWindowFixture.Field<OpenFileDialog>(devices, "addImageOpenFileDialog").CheckFileExists = false);
            Answer(DialogResult.OK, Path.Combine(dir, "gone.png"));
            Run(devices, "actionAddGroupImage_Execute");
            Ui(() => MainWindowFixture.Field<OpenFileDialog>(devices, "addImageOpenFileDialog").CheckFileExists = true);
            Assert.Equal("File not found", messages.Last());
            Assert.Null(((Group)group2.Tag).LargeImageName);
            Assert.NotNull(Project.LargeImageName);
            Assert.NotNull(Project.LargeImage);

            // Delete a device, then a group with its devices.
            string devicePath = device.AbsolutePath, clonePath = clone.AbsolutePath;
            // Yes confirms both deletions below.
            Answer(DialogResult.Yes);
            Select(devices, "New Group1", device.Name);
            Run(devices, "actionDelete_Execute");
            Assert.Empty(Texts(Select(devices, "New Group1")));
            Assert.False(Directory.Exists(devicePath));
            Select(devices, "New Group2");
            Run(devices, "actionDelete_Execute");
            Assert.Equal(new[] { "New Group1" }, Texts(Ui(() => Tree(devices).Nodes[0])));
            Assert.False(Directory.Exists(clonePath));
            // Deleting the group also removes both clones, so the project has no devices left.
            Assert.Empty(Project.Devices);

            // The Properties pane is left on "None"; the project, selected in the Documents pane, is shown again.
            Assert.False(Ui(() => MainWindowFixture.Field<ProjectControl>(properties, "projectControl").Visible));
            Select(documents);
            Assert.True(Ui(() => MainWindowFixture.Field<ProjectControl>(properties, "projectControl").Visible));
        }

        [Fact]
        public void DevicesPaneLabelEditRenamesAGroupAndADeviceAndRefusesAnEmptyName()
        {
            Select(devices, "New Group1");
            Device device = Ui(() => devices.AddDevice(C3Type));
            // Unlike Rename, the edit is started with BeginEdit on the Devices tree; the node's
            // text after the commit is returned.
            Func<TreeNode, string, string> edit = (node, label) => Ui(() =>
            {
                Tree(devices).SelectedNode = node;
                node.BeginEdit();
                MainWindowFixture.Field<TextBox>(Tree(devices), "edit_text_box").Text = label;
                node.EndEdit(false);
                return node.Text;
            });
            TreeNode group = Select(devices, "New Group1");
            Assert.Equal("Line A", edit(group, "Line A"));
            Assert.Equal("Line A", ((Group)group.Tag).Name);
            TreeNode axis = Select(devices, "Line A", device.Name);
            Assert.Equal("Axis 1", edit(axis, "Axis 1"));
            // An empty label is refused: the node keeps its text and the device its name.
            Assert.Equal("Axis 1", edit(axis, ""));
            Assert.Equal("Axis 1", device.Name);
        }

        [Fact]
        public void AnOldFormatProjectIsConvertedWhenOpened()
        {
            string old = Path.Combine(dir, "old");
            // The old layout keeps each attached file in a folder named by the file's id.
            Directory.CreateDirectory(Path.Combine(old, "Files", "7"));
            System.IO.File.WriteAllText(Path.Combine(old, "Files", "7", "spec.txt"), "spec");
            // The old index links file 7 to group 3 through groupID; each carries a description
            // that must survive conversion.
            System.IO.File.WriteAllText(Path.Combine(old, "index.xml"),
                "<?xml version=\"1.0\"?><Project id=\"0\" name=\"Old\"><AttachedFilesGroups><Group id=\"3\" name=\"Specs\" description=\"The specs\" /></AttachedFilesGroups>" +
                "<AttachedDocuments><AttachedFile id=\"7\" name=\"spec.txt\" description=\"First spec\" groupID=\"3\" filePath=\"C:\\in\\spec.txt\" fileSize=\"4\" lastWriteTimeS=\"2019-05-06T07:08:09\" /></AttachedDocuments>" +
                "<Groups><Group id=\"1\" name=\"Drives\" /></Groups></Project>");
            string pep = Path.Combine(dir, "old.pep");
            // The old folder is zipped recursively into a .pep file, as the old format stored
            // projects.
            new FastZip().CreateZip(pep, old, true, "");

            Answer(DialogResult.No, pep);
            Run(main.Form, "actionOpenProject_Execute");
            // After conversion the project reports FileVersion 1.
            Assert.Equal(1, Project.FileVersion);
            Assert.Equal("The specs", Ui(() => ((FileTreeElement)Select(documents, "Specs").Tag).Description));
            Assert.Equal("First spec", Ui(() => ((FileTreeElement)Select(documents, "Specs", "spec.txt").Tag).Description));
            string specs = Path.Combine(Project.Location, "Files", "Specs");
            Assert.Equal("spec", System.IO.File.ReadAllText(Path.Combine(specs, "spec.txt")));
            // The file on disk keeps its own time; the stored one does not overwrite it.
            Assert.NotEqual(2019, System.IO.File.GetLastWriteTime(Path.Combine(specs, "spec.txt")).Year);
            // The id-named folder is gone once the file has moved into the folder named after its
            // group.
            Assert.False(Directory.Exists(Path.Combine(Project.Location, "Files", "7")));

            // Saved, it opens in the new format with the same documents.
            Run(main.Form, "actionSaveProject_Execute");
            Assert.Equal("The specs", Index(specs).SelectSingleNode("Folder/@Description").Value);
            Assert.Equal("First spec", Index(specs).SelectSingleNode("Folder/FileName[@Name='spec.txt']/@Description").Value);
            Run(main.Form, "actionCloseProject_Execute");
            // Opening by path needs no dialog.
            Ui(() => MainWindowFixture.Call(main.Form, "OpenProject", pep));
            Assert.Equal(new[] { "spec.txt" }, Texts(Select(documents, "Specs")));
            Assert.Equal("First spec", Ui(() => ((FileTreeElement)Select(documents, "Specs", "spec.txt").Tag).Description));
        }

        [Fact]
        public void TheErrorReportIsMailedThroughTheLocalSmtpServer()
        {
            // The code sends to localhost on the configured SMTP port (tests' App.config).
            TcpListener listener = new TcpListener(IPAddress.Loopback, new System.Net.Mail.SmtpClient().Port);
            // The listener is started before the report is shown, so the client's connection is
            // accepted.
            listener.Start();
            try
            {
                // The mail is received on a separate task while the window's thread runs the
                // report form.
                System.Threading.Tasks.Task<string> received = System.Threading.Tasks.Task.Run(() => ReceiveMail(listener));
                bool sent = false;
                // The callback clicks Send only once; the flag stops further clicks while the form
                // is still open, and BeginInvoke defers the click until the callback has returned.
                main.AnswerDialogs(f =>
                {
                    if (f is ExceptionForm && !sent)
                    {
                        sent = true;
                        f.BeginInvoke((Action)MainWindowFixture.Field<Button>(f, "buttonSend").PerformClick);
                    }
                    return null;
                });
                Exception error;
                // Throwing and catching gives the exception a stack trace that names this test
                // method, which the mail must contain.
                try
                {
                    throw new InvalidOperationException("broken");
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                Ui(() => ExceptionForm.Show(error));
                Assert.True(received.Wait(30000));
                // Soft line breaks of quoted-printable encoding are removed, so long lines can be
                // searched whole.
                string mail = received.Result.Replace("=\r\n", "");
                // The mail must go to the configured recipient and carry the report subject.
                Assert.Contains("RCPT TO:<error-reports@vendor.example>", mail);
                Assert.Contains("Subject: Exception report", mail);
                Assert.Contains("TheErrorReportIsMailedThroughTheLocalSmtpServer", mail);
            }
            finally
            {
                listener.Stop();
            }
        }

        /// <summary>A minimal SMTP server for one message: the dialogue as received.</summary>
        private static string ReceiveMail(TcpListener listener)
        {
            // One client is accepted and served once; the server greets with 220, records every
            // line it receives, and ends on QUIT or when the client closes the connection.
            using (TcpClient client = listener.AcceptTcpClient())
            {
                NetworkStream stream = client.GetStream();
                // A stalled client makes the read fail after 30 seconds, so the task faults
                // instead of blocking forever.
                stream.ReadTimeout = 30000;
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                // SMTP requires CRLF line ends, and AutoFlush sends each reply before the next
                // read.
                StreamWriter writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                StringBuilder mail = new StringBuilder();
                bool data = false;
                writer.WriteLine("220 localhost");
                // ReadLine returns null once the client closes the connection, which ends the
                // loop.
                for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
                {
                    mail.Append(line + "\r\n");
                    if (data)
                    {
                        // Inside the message body, a line holding only "." ends the data and is
                        // answered with 250.
                        data = line != ".";
                        if (!data)
                            writer.WriteLine("250 OK");
                    }
                    else if (line.StartsWith("DATA", StringComparison.OrdinalIgnoreCase))
                    {
                        data = true;
                        // Replying 354 tells the client to send the message body.
                        writer.WriteLine("354 Go on");
                    }
                    else if (line.StartsWith("QUIT", StringComparison.OrdinalIgnoreCase))
                    {
                        writer.WriteLine("221 Bye");
                        break;
                    }
                    else
                        writer.WriteLine("250 OK");
                }
                return mail.ToString();
            }
        }
    }
}
