/*
 * Checks the plug-in framework as the shared main window has set it up, reading its
 * pluginContainer and deviceTypeManager fields through MainWindowFixture.Field. One test runs on
 * the window's thread through main.Ui. It asks the DeviceTypeManager, by Request with
 * FrameworkEventArgs, for a provider by Id and for a filled device menu, and checks Result and
 * Payload. The other test writes a Dictionaire to a temp file, reads it back, and registers a
 * Dolmetsch over it so that PluginManager.Get returns translations. The registration is undone
 * before the file is deleted, and dialogs are cancelled while that test runs.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Seldelio.Valmemex.Framework;
using Xunit;

namespace Seldelio.Valmemex.Tests
{
    /// <summary>
    /// The plug-in core as the running main window joins it: its container with the C3 plug-in,
    /// its DeviceTypeManager, and a Dolmetsch registered with the container.
    /// </summary>
    [Collection("MainWindow")]
    public class PluginCoreTests
    {
        /// <summary>
        /// Shared fixture of the MainWindow collection, so any state a test changes on the form
        /// must be put back before it ends.
        /// </summary>
        private readonly MainWindowFixture main;

        public PluginCoreTests(MainWindowFixture main)
        {
            this.main = main;
        }

        [Fact]
        public void DeviceTypeManagerAnswersProviderAndDeviceMenuForTheLoadedC3PlugIn()
        {
            main.Ui(() =>
            {
                // Fields are looked up by their name as a string, so the compiler does not catch a
                // rename of these fields on the form.
                PluginContainer container = MainWindowFixture.Field<PluginContainer>(main.Form, "pluginContainer");
                DeviceTypeManager manager = MainWindowFixture.Field<DeviceTypeManager>(main.Form, "deviceTypeManager");
                // Exactly one plug-in is expected to be loaded: the device provider with Id 35001.
                Plugin c3 = Assert.Single(container.Plugins);
                Assert.Equal(35001, c3.Id);
                Assert.Equal(PluginType.DeviceProvider, c3.PluginType);
                Assert.Same(container, c3.PluginContainer);

                // The int argument is the provider Id sought; 35001 matches the loaded plug-in,
                // and 35002 matches none, so that request ends with Result.Failed and does not
                // throw.
                FrameworkEventArgs provider = new FrameworkEventArgs(Command.GetDeviceProvider, 35001);
                manager.Request(this, provider);
                Assert.Equal(Result.Success, provider.Result);
                Assert.Same(c3, provider.Payload);
                FrameworkEventArgs unknown = new FrameworkEventArgs(Command.GetDeviceProvider, 35002);
                manager.Request(this, unknown);
                Assert.Equal(Result.Failed, unknown.Result);

                ToolStripMenuItem menu = new ToolStripMenuItem();
                int clicks = 0;
                // The PopulateDeviceMenu payload is a two-element array: the menu to fill and the
                // handler attached to each added item; counting calls shows the handler is wired.
                FrameworkEventArgs populate = new FrameworkEventArgs(Command.PopulateDeviceMenu, new object[] { menu, new EventHandler((s, e) => clicks++) });
                manager.Request(this, populate);
                Assert.Equal(Result.Success, populate.Result);
                // One device type with Id 1 is expected; its item carries the DeviceType in Tag
                // and the type's Name as Text, which ProjectModelTests relies on to get the C3
                // type.
                ToolStripItem item = (ToolStripItem)Assert.Single(menu.DropDownItems);
                DeviceType type = Assert.IsType<DeviceType>(item.Tag);
                Assert.Equal(1, type.Id);
                Assert.Equal(type.Name, item.Text);
                Assert.Same(c3, type.ProviderPlugin);
                // One PerformClick should run the payload's handler exactly once.
                item.PerformClick();
                Assert.Equal(1, clicks);
            });
        }

        [Fact]
        public void DictionaireRoundTripsAndARegisteredDolmetschAnswersPluginManagerGet()
        {
            // GetTempFileName creates an empty file, which the outer finally deletes.
            string file = Path.GetTempFileName();
            // Any dialog raised while the dictionary is used is answered Cancel so the test cannot
            // wait on it; the handler is reset to null at the end.
            main.AnswerDialogs(f => DialogResult.Cancel);
            PluginContainer container = MainWindowFixture.Field<PluginContainer>(main.Form, "pluginContainer");
            try
            {
                using (Dictionaire written = new Dictionaire())
                {
                    // Loading a path that does not exist is expected to leave an empty book
                    // without throwing.
                    written.Load(file + ".missing");
                    Assert.True(written.Add("Open", "Menu", "Open"));
                    Assert.True(written.Add("Close", "Menu", "Close"));
                    // Add returns false for a key already present, yet the default text read back
                    // later is "Open...", the one from this call.
                    Assert.False(written.Add("Open", "Toolbar", "Open..."));
                    // Rows are edited in place while enumerating; only Open gets a translation, so
                    // Close keeps an empty one.
                    foreach (WordBook.RecordRow row in written)
                        if ((string)row["key"] == "Open")
                            row["translation"] = "Öffnen";
                    written.Save(file);
                }

                Dictionaire read = new Dictionaire();
                read.Load(file);
                // After reloading, Get gives the translation, an empty string for a key without
                // one, and null for a key never added.
                Assert.Equal("Öffnen", read.Get("Open"));
                Assert.Equal("Open...", read.GetDefaultText("Open"));
                Assert.Equal("", read.Get("Close"));
                Assert.Null(read.Get("Save"));

                // With no Dolmetsch registered for this assembly, Get returns the default text
                // passed in.
                Assert.Equal("Open", PluginManager.Get("Open", "Open"));
                // Once a Dolmetsch is registered, Get returns the translation where it is
                // non-empty and the default text otherwise, both for the empty Close and for the
                // absent Save.
                container.RegisterDolmetsch(GetType().Assembly, new Dolmetsch(read));
                try
                {
                    Assert.Equal("Öffnen", PluginManager.Get("Open", "Open"));
                    Assert.Equal("Close", PluginManager.Get("Close", "Close"));
                    Assert.Equal("Save", PluginManager.Get("Save", "Save"));
                }
                finally
                {
                    // Unregistering in finally keeps the translator from reaching other tests that
                    // use the same shared container.
                    container.UnRegisterDolmetsch(GetType().Assembly, null);
                }
            }
            finally
            {
                main.AnswerDialogs(null);
                File.Delete(file);
            }
        }
    }
}
