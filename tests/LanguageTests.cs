/*
 * Checks that the main window's language list drives UI and message text lookups and the Tools >
 * Options dialog. Private fields and handlers are reached by reflection through the shared
 * MainWindowFixture. Steps run on the window's thread through Ui, and modal dialogs that open
 * meanwhile are closed by the answer function that the fixture's timer polls. Tests that change
 * the language, the recent-list length or the loaded database put them back in finally blocks,
 * because every test in the "MainWindow" collection shares one window and its settings.
 */
using System;
using System.Windows.Forms;
using Seldelio.Valmemex.Framework;
using Seldelio.Valmemex.Framework.Framework;
using Seldelio.Valmemex.TelnoVan;
using Xunit;

namespace Seldelio.Valmemex.Tests
{
    /// <summary>
    /// xUnit gives every class in this collection the same MainWindowFixture instance, so all of
    /// them act on one window.
    /// </summary>
    [Collection("MainWindow")]
    public class LanguageTests
    {
        private readonly MainWindowFixture main;

        public LanguageTests(MainWindowFixture main)
        {
            this.main = main;
        }

        /// <summary>
        /// Tools > Options as FrameworkForm runs it, the dialog answered with OK after picking the
        /// language at that index (none when negative) and the list length.
        /// </summary>
        private void RunOptions(int languageIndex, int listLength)
        {
            // The timer calls this for each open modal form on each tick, and any modal form that
            // is not the options dialog is cancelled.
            main.AnswerDialogs(form =>
            {
                FrameworkOptionsForm options = form as FrameworkOptionsForm;
                if (options == null)
                    return DialogResult.Cancel;
                // A negative index leaves the language box as it is. The database-less test uses
                // this because it does not select any language there.
                if (languageIndex >= 0)
                    MainWindowFixture.Field<ComboBox>(options, "comboBoxLanguages").SelectedIndex = languageIndex;
                options.RecentFilesListLength = listLength;
                return DialogResult.OK;
            });
            try
            {
                // The handler shows the dialog modally, so Invoke returns only after the timer has
                // answered it.
                main.Ui(() => MainWindowFixture.Call(main.Form, "optionsToolStripMenuItem_Click", main.Form, EventArgs.Empty));
            }
            finally
            {
                // The answer is cleared even on failure, so a later dialog is not closed by this
                // function.
                main.AnswerDialogs(null);
            }
        }

        [Fact]
        public void TheLanguagesAreTheDatabasesLanguageColumns()
        {
            // The order matters: RunOptions(0, …) selects "en" and RunOptions(1, …) selects "de".
            Assert.Equal(new[] { "en", "de" }, MainWindowFixture.Field<string[]>(main.Form, "languageIsoNames"));
        }

        [Fact]
        public void LookupsUseTheChosenLanguageThenEnglishThenTheCodesText()
        {
            main.Ui(() =>
            {
                try
                {
                    // For 200, the German text "&Datei" is found. For 104, the empty German cell
                    // falls back to English. For 99, which has no text, the given default is
                    // returned.
                    PluginManager.SetLanguage("de");
                    Assert.Equal("&Datei", PluginManager.GetUIText(200, "&File"));
                    // MSGSTR 104 has an empty DE cell.
                    Assert.Equal("The application will start with a default project.", PluginManager.GetMSGText(104, "default"));
                    Assert.Equal("default", PluginManager.GetUIText(99, "default"));
                    // A saved language the database has no column for.
                    PluginManager.SetLanguage("fr");
                    // "fr" has no column, so 200 falls back to English "&File" rather than the
                    // default.
                    Assert.Equal("&File", PluginManager.GetUIText(200, "default"));
                }
                finally
                {
                    // The saved language is restored, so later tests see the usual texts.
                    PluginManager.SetLanguage(FrameworkFormSettings.Default.Language);
                }
            });
        }

        [Fact]
        public void OptionsSwitchesToGermanAndRebuildsRecentProjectsAndKeepsBoth()
        {
            ToolStripMenuItem file = MainWindowFixture.Field<ToolStripMenuItem>(main.Form, "fileToolStripMenuItem");
            ToolStripMenuItem recent = MainWindowFixture.Field<ToolStripMenuItem>(main.Form, "recentProjectToolStripMenuItem");
            DeviceForm devices = MainWindowFixture.Field<DeviceForm>(main.Form, "projectDeviceForm");
            PluginContainer plugins = MainWindowFixture.Field<PluginContainer>(main.Form, "pluginContainer");
            C3MgrHelper c3Helper = MainWindowFixture.Field<C3MgrHelper>(plugins.Plugins[0], "c3Helper");
            // The original length is kept so the finally block can restore it.
            int length = MainWindowFixture.Field<int>(main.Form, "recentProjectsListMaxLength");
            try
            {
                // Index 1 selects "de", and the list length is set to 5.
                RunOptions(1, 5);
                main.Ui(() =>
                {
                    Assert.Equal("&Datei", file.Text);
                    Assert.Equal("Geräte (Projekt)", devices.Text);
                    Assert.Equal(5, recent.DropDownItems.Count);
                });
                // The first plug-in's helper follows the switch too.
                Assert.Equal("de", c3Helper.MdbLanguageIsoName);
                // Reload rereads the stored settings, so the next checks show the values were
                // saved and not only held in memory.
                FrameworkFormSettings.Default.Reload();
                Assert.Equal("de", FrameworkFormSettings.Default.Language);
                Assert.Equal(5, FrameworkFormSettings.Default.maxRecentProjectsList);
            }
            finally
            {
                // Index 0 restores English, together with the original list length.
                RunOptions(0, length);
            }
            main.Ui(() => Assert.Equal("&File", file.Text));
        }

        [Fact]
        public void OptionsWorksWithoutTheDatabase()
        {
            string dataPath = (string)MainWindowFixture.Call(main.Form, "DB_GetDatabasePath");
            ToolStripMenuItem recent = MainWindowFixture.Field<ToolStripMenuItem>(main.Form, "recentProjectToolStripMenuItem");
            int length = MainWindowFixture.Field<int>(main.Form, "recentProjectsListMaxLength");
            try
            {
                // The "file not found" message of the missing database.
                main.AnswerDialogs(form => DialogResult.OK);
                // A path under the data folder that does not exist stands in for a missing
                // database. The OK answer set above closes its message.
                main.Ui(() =>
                {
                    PluginManager.LoadBase(dataPath + @"\missing");
                    MainWindowFixture.Call(main.Form, "LoadLanguages");
                });
                // Even with no language selectable, the list length still applies and the saved
                // language stays "en".
                RunOptions(-1, 6);
                main.Ui(() => Assert.Equal(6, recent.DropDownItems.Count));
                Assert.Equal("en", FrameworkFormSettings.Default.Language);
            }
            finally
            {
                // The answer is cleared before the real database is reloaded, so no message it
                // shows is answered blindly.
                main.AnswerDialogs(null);
                main.Ui(() =>
                {
                    PluginManager.LoadBase(dataPath);
                    MainWindowFixture.Call(main.Form, "LoadLanguages");
                });
                RunOptions(0, length);
            }
        }
    }
}
