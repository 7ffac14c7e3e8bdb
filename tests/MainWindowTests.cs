/*
 * Checks the main window's start state, project closing, refusal to exit and hidden dock content
 * on the window shared through MainWindowFixture. Each test reads private fields or calls private
 * handlers by reflection inside Ui, so they run on the window's thread. Whatever a test changes,
 * such as the open project, the plug-in list or the registered content, is put back in finally, so
 * later tests find the window as it started.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Seldelio.Valmemex.Framework;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Seldelio.Valmemex.Tests
{
    [Collection("MainWindow")]
    public class MainWindowTests
    {
        private readonly MainWindowFixture main;

        public MainWindowTests(MainWindowFixture main)
        {
            this.main = main;
        }

        [Fact]
        public void StartShowsTheDefaultProjectAndThePanesInView()
        {
            main.Ui(() =>
            {
                TreeView tree = MainWindowFixture.Field<TreeView>(MainWindowFixture.Field<DeviceForm>(main.Form, "projectDeviceForm"), "tvProject");
                // The project given at start is missing, so the tree shows the default project
                // with its first group.
                Assert.Equal("New Project", tree.Nodes[0].Text);
                Assert.Equal("New Group1", tree.Nodes[0].Nodes[0].Text);

                ToolStripMenuItem view = MainWindowFixture.Field<ToolStripMenuItem>(main.Form, "viewToolStripMenuItem");
                Assert.True(view.DropDownItems.Count >= 5);
                ToolStripMenuItem plugins = MainWindowFixture.Field<ToolStripMenuItem>(main.Form, "helpPluginsToolStripMenuItem");
                // Exactly one plug-in is listed under Help.
                Assert.Equal(1, plugins.DropDownItems.Count);
            });
        }

        [Fact]
        public void StartWithAMissingProjectFileSaysSoAndOpensANewProjectWhoseActionsUpdate()
        {
            // The fixture recorded the text of the message box that answered the missing project
            // at start.
            Assert.Contains(main.MissingProject, main.StartMessage);
            ToolStripMenuItem save = main.Ui(() => MainWindowFixture.Field<ToolStripMenuItem>(main.Form, "saveProjectToolStripMenuItem"));
            // Both values are read in one Invoke, so they come from the same moment.
            Assert.Equal(new object[] { "New Project", true }, main.Ui(() => new object[] { main.Form.ActiveProject.Name, save.Enabled }));
            // Any modal dialog that closing the project opens is answered No.
            main.AnswerDialogs(f => DialogResult.No);
            try
            {
                main.Ui(() => MainWindowFixture.Call(main.Form, "actionCloseProject_Execute", null, EventArgs.Empty));
                // The enabled state is polled up to 100 times at 100 ms, about ten seconds.
                // Sleeping outside Ui keeps the window thread free to apply the change.
                for (int i = 0; i < 100 && main.Ui(() => save.Enabled); i++)
                    System.Threading.Thread.Sleep(100);
                Assert.False(main.Ui(() => save.Enabled));
            }
            finally
            {
                // A new project is opened again for later tests. The No answer is cleared only
                // afterwards.
                main.Ui(() => MainWindowFixture.Call(main.Form, "actionNewProject_Execute", null, EventArgs.Empty));
                main.AnswerDialogs(null);
            }
        }

        /// <summary>
        /// A plug-in whose Finalise always returns false.
        /// </summary>
        private class RefusingPlugin : Plugin
        {
            public override bool Finalise()
            {
                return false;
            }
        }

        [Fact]
        public void ExitIsRefusedWhileAPluginRefusesToFinalise()
        {
            main.Ui(() =>
            {
                PluginContainer container = MainWindowFixture.Field<PluginContainer>(main.Form, "pluginContainer");
                RefusingPlugin refusing = new RefusingPlugin();
                // Inserted first so its refusal is met during closing.
                container.Plugins.Insert(0, refusing);
                try
                {
                    main.Form.Close();
                    // Close is refused, so the window stays shown and is not disposed.
                    Assert.True(main.Form.Visible);
                    Assert.False(main.Form.IsDisposed);
                }
                finally
                {
                    // Removing the plug-in lets the window close normally later.
                    container.Plugins.Remove(refusing);
                }
            });
        }

        [Fact]
        public void ADocumentRegisteredHiddenIsDockedAsAskedWhenShown()
        {
            main.Ui(() =>
            {
                PluginContainer container = MainWindowFixture.Field<PluginContainer>(main.Form, "pluginContainer");
                DocumentForm document = new DocumentForm();
                // The false argument registers the document without showing it.
                container.RegisterDockContent(document, DockState.Document, false);
                try
                {
                    Assert.False(document.Visible);
                    document.Show();
                    Assert.Same(MainWindowFixture.Field<DockPanel>(main.Form, "dockPanel"), document.DockPanel);
                    Assert.Equal(DockState.Document, document.DockState);
                }
                finally
                {
                    // The document is unregistered before it is closed.
                    container.UnRegisterDockContent(document);
                    document.Close();
                }
            });
        }
    }
}
