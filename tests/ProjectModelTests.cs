/*
 * Drives the project model on the main window's thread. WithManager builds a ProjectManager in a
 * fresh temp folder, links it to the window's DeviceTypeManager, and hands each step the first
 * device type from a filled device menu. The tests add and remove groups and devices through
 * Project, check how Ids are handed out, and watch NameChanged on the manager. They save with
 * SaveAsPep and reopen with OpenProject to compare the loaded tree. SaveAsPep sets Project's
 * private fileName field by reflection, so Save runs without asking for a name.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Seldelio.Valmemex.Framework;
using Xunit;

namespace Seldelio.Valmemex.Tests
{
    /// <summary>
    /// The project model (Item, ItemSet, Group, GroupSet, DeviceSet) through ProjectManager and
    /// Project, with the running main window's DeviceTypeManager and its C3 plug-in as provider.
    /// </summary>
    [Collection("MainWindow")]
    public class ProjectModelTests
    {
        private readonly MainWindowFixture main;

        public ProjectModelTests(MainWindowFixture main)
        {
            this.main = main;
        }

        /// <summary>
        /// Runs a step on the window's thread with a project manager as FrameworkForm makes it, in
        /// a temp folder of its own; error dialogs are cancelled so that a fault fails, not hangs.
        /// </summary>
        private void WithManager(Action<ProjectManager, DeviceType> step)
        {
            // A GUID in the folder name keeps each call apart from other runs and from leftovers;
            // the folder is deleted recursively in finally, but only if it was created.
            string temp = Path.Combine(Path.GetTempPath(), "ProjectModelTests" + Guid.NewGuid().ToString("N"));
            main.AnswerDialogs(f => DialogResult.Cancel);
            try
            {
                main.Ui(() =>
                {
                    ProjectManager manager = new ProjectManager();
                    manager.TempPath = temp;
                    manager.DeviceTypeManager = MainWindowFixture.Field<DeviceTypeManager>(main.Form, "deviceTypeManager");
                    ToolStripMenuItem menu = new ToolStripMenuItem();
                    // Null in place of a click handler, because only the menu items are needed;
                    // the first item's Tag is the device type passed to the step.
                    manager.DeviceTypeManager.Request(this, new FrameworkEventArgs(Command.PopulateDeviceMenu, new object[] { menu, null }));
                    step(manager, (DeviceType)menu.DropDownItems[0].Tag);
                });
            }
            finally
            {
                main.AnswerDialogs(null);
                if (Directory.Exists(temp))
                    Directory.Delete(temp, true);
            }
        }

        private static string SaveAsPep(Project project)
        {
            string pep = Path.Combine(Path.GetDirectoryName(project.Location), "saved.pep");
            // Stands in for the file name the Save dialog asks for.
            typeof(Project).GetField("fileName", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(project, pep);
            // Save must return true, having written to the path set above; OpenProject then reads
            // that file.
            Assert.True(project.Save());
            return pep;
        }

        [Fact]
        public void NewProjectHasNewGroup1AndIdsKeepGrowingAfterDeleteAndReload()
        {
            WithManager((manager, c3) =>
            {
                // A new project starts with exactly one group, named "New Group1" with Id 1.
                Project project = manager.NewProject();
                Group group = project.Groups.Cast<Group>().Single();
                Assert.Equal("New Group1", group.Name);
                Assert.Equal(1, group.Id);

                // Device Ids start at 1 and count up within the project: 1, 2, 3.
                Device[] devices = { project.AddDevice(c3, group), project.AddDevice(c3, group), project.AddDevice(c3, group) };
                Assert.Equal(new[] { 1, 2, 3 }, devices.Select(d => d.Id));
                // After device 2 is removed, the next device gets 4, not 2, so a freed Id is not
                // handed out again.
                Assert.True(project.RemoveDevice(devices[1]));
                Assert.Equal(4, project.AddDevice(c3, group).Id);
                // Groups follow the same rule: group 2 is added and then removed, and the next
                // group gets 3.
                Assert.True(project.RemoveGroup(project.AddGroup()));
                Assert.Equal(3, project.AddGroup().Id);

                // The highest Id removed is not given again while the project is open, and its
                // device no longer reports renames to the project.
                Device last = project.AddDevice(c3, group);
                Assert.Equal(5, last.Id);
                Assert.True(project.RemoveDevice(last));
                bool renamed = false;
                // Subscribed only after the removal, so only a rename reported by the removed
                // device could set the flag.
                manager.NameChanged += (s, e) => renamed = true;
                last.Name = "gone";
                Assert.False(renamed);
                // Id 6 follows the removed 5, so even the highest removed Id is skipped while the
                // project is open.
                Assert.Equal(6, project.AddDevice(c3, group).Id);

                // Reopening gives a new Project holding devices 1, 3, 4 and 6; the next Ids are
                // one above the highest kept: device 7 after 6, and group 4 after 3.
                Project opened = manager.OpenProject(SaveAsPep(project));
                Assert.NotSame(project, opened);
                Assert.Equal(new[] { 1, 3, 4, 6 }, opened.Devices.Cast<Device>().Select(d => d.Id));
                Assert.Equal(7, opened.AddDevice(c3, opened.Groups.Cast<Group>().First()).Id);
                Assert.Equal(4, opened.AddGroup().Id);
            });
        }

        [Fact]
        public void RenamingADeviceRaisesTheProjectsNameChangedWithThatDevice()
        {
            WithManager((manager, c3) =>
            {
                Project project = manager.NewProject();
                Device device = project.AddDevice(c3, project.Groups.Cast<Group>().Single());
                ArrayList raised = new ArrayList();
                manager.NameChanged += (s, e) => raised.Add(e.Item);
                // Status is set to Saved first, so the switch to Modified can only come from the
                // rename.
                project.Status = ProjectStatus.Saved;

                device.Name = "Pump";
                // Exactly one event is expected, and it carries the renamed device as e.Item.
                Assert.Equal(new object[] { device }, raised.ToArray());
                Assert.Equal(ProjectStatus.Modified, project.Status);
            });
        }

        [Fact]
        public void SavedProjectOpensWithTheSameTreeNamesIdsDescriptionsAndGroupPicture()
        {
            WithManager((manager, c3) =>
            {
                Project project = manager.NewProject();
                Group first = project.Groups.Cast<Group>().Single();
                first.Description = "first hall";
                Group second = project.AddGroup();
                second.Name = "Line B";
                second.Description = "second hall";
                // Only the second group gets a picture; a 3 by 2 PNG is written under that name
                // into the project folder before saving, and the reopened group's LargeImage is
                // expected to have that size.
                second.LargeImageName = "GroupImage2.png";
                using (Bitmap picture = new Bitmap(3, 2))
                    picture.Save(Path.Combine(project.Location, second.LargeImageName), ImageFormat.Png);
                Device a = project.AddDevice(c3, first);
                a.Name = "Pump";
                a.Description = "left";
                Device b = project.AddDevice(c3, second);
                b.Name = "Pump";
                b.Description = "right";
                Device c = project.AddDevice(c3, second);
                c.Name = "Pump";
                // Setting a name already used gives a suffixed name: the third device named Pump
                // is expected to become Pump-2.
                Assert.Equal("Pump-2", c.Name);

                Project opened = manager.OpenProject(SaveAsPep(project));

                Assert.NotSame(project, opened);
                // index.xml is expected in the reopened project's folder.
                Assert.True(File.Exists(Path.Combine(opened.Location, "index.xml")));
                Assert.Equal(project.Name, opened.Name);
                // Joins Id, Name and Description for each item, so the sequence comparisons check
                // the order and content of groups and devices alike.
                Func<Item, string> describe = i => i.Id + "|" + i.Name + "|" + i.Description;
                Assert.Equal(project.Groups.Cast<Item>().Select(describe), opened.Groups.Cast<Item>().Select(describe));
                Assert.Equal(project.Devices.Cast<Item>().Select(describe), opened.Devices.Cast<Item>().Select(describe));

                Group[] groups = opened.Groups.Cast<Group>().ToArray();
                // The first group never had a picture and reloads with a null LargeImageName.
                Assert.Null(groups[0].LargeImageName);
                Assert.Equal("GroupImage2.png", groups[1].LargeImageName);
                Assert.Equal(new Size(3, 2), groups[1].LargeImage.Size);
                foreach (Device device in opened.Devices)
                {
                    // Bound to the loaded group object, with the provider found again.
                    Assert.Same(groups.Single(g => g.Id == device.GroupId), device.Group);
                    // Compared with the provider of the menu's device type, so the reload binds to
                    // the same plug-in instance.
                    Assert.Same(c3.ProviderPlugin, device.ProviderPlugin);
                }

                // The loaded devices report renames to the project, as new ones do.
                Item renamed = null;
                manager.NameChanged += (s, e) => renamed = e.Item;
                Device loaded = opened.Devices.Cast<Device>().First();
                loaded.Name = "Valve";
                Assert.Same(loaded, renamed);
            });
        }
    }
}
