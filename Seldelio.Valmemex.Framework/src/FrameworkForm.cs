/*
 * Main window of the engineering tool. At load it sets up paths, the language database, plug-ins,
 * device types, the project manager and the network pane. It then restores its saved position and
 * dock layout and opens a project named on the command line. Menu commands go through the project
 * manager and refresh the device, file and property panes together, and the recent-projects
 * submenu is kept in step with saved settings. Plug-ins call back to register dock panes and menu
 * items, and document panes lend their device menus and print handlers while visible. Static
 * helpers read and write per-device ini files for the C3 communication settings.
 */
using System;

using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Windows.Forms;

using Seldelio.Valmemex.Framework.Framework;
using Seldelio.Valmemex.Framework.Properties;

using WeifenLuo.WinFormsUI.Docking;

using Crad.Windows.Forms.Actions;

namespace Seldelio.Valmemex.Framework {
    /// <summary>
    /// IUpdateable is met by UpdateUI, which reapplies every localized text after a language
    /// change.
    /// </summary>
    public class FrameworkForm : Form, IUpdateable {

        /// <summary>
        /// Set by MiscUtils.DetermineDataPath from the startup and common data paths. It is the
        /// last fallback for the framework database and the base of the help files, and stays null
        /// if that lookup throws.
        /// </summary>
        private string frameworkDataPath;
        private string commonDataPath;
        private string userDataPath;
        /// <summary>
        /// Per-process scratch directory name, handed to both the plug-in container and the project
        /// manager.
        /// </summary>
        private string tempPath;
        private string startupPath;
        private PluginContainer pluginContainer;
        public const string ValmemexCompanyName = "Seldelio Fennotor";
        public const string ValmemexProductName = "Seldelio Integrated Engineering Tool";
        private LoggerForm loggerForm;
        private DeviceTypeManager deviceTypeManager;
        private ProjectManager projectManager;
        private DeviceForm projectDeviceForm;
        private AttachedFileForm projectFileForm;
        private PropertyForm projectPropertyForm;
        private NetworkManager networkManager;
        /// <summary>
        /// Number of currently visible documents that supplied a page-setup click handler; the menu
        /// item stays enabled while it is above zero. The two counters below do the same for print
        /// preview and print.
        /// </summary>
        private int pageSetupToolStripMenuItemCount;
        private int printPreviewToolStripMenuItemCount;
        private int printToolStripMenuItemCount;
        /// <summary>
        /// Number of slots in the Recent Projects submenu, read from settings at start and changed
        /// from the Options dialog. UpdateRecentProjects and RemoveRecentProjectListItem index
        /// exactly this many items, so MakeRecentProjects must have built them first.
        /// </summary>
        private int recentProjectsListMaxLength;
        /// <summary>
        /// Character limit passed to MinimizeFileName for recent-project captions and the window
        /// title.
        /// </summary>
        private const int recentProjectFileNameMaxLength = 50;
        /// <summary>
        /// Language codes from PluginManager.GetLanguages. It is null when none are available; the
        /// Options dialog's language list then stays empty and LoadLanguages skips its setup.
        /// </summary>
        private string[] languageIsoNames;
        /// <summary>
        /// Project path taken from the first command-line argument. It is null when no argument was
        /// given or the file did not exist, and it is opened once the form has loaded.
        /// </summary>
        private string LoadProjectFromCmdLine;

        /// <summary>
        /// Each UI text pair below is an ID and its English text, passed together to
        /// PluginManager.GetUIText to get the caption for the current language.
        /// </summary>
        private const int TEXT_UI_FileMenu_ID = 200;
        private const string TEXT_UI_FileMenu = "&File";
        private const int TEXT_UI_EditMenu_ID = 201;
        private const string TEXT_UI_EditMenu = "&Edit";
        private const int TEXT_UI_ExitMenu_ID = 202;
        private const string TEXT_UI_ExitMenu = "E&xit";
        private const int TEXT_UI_ViewMenu_ID = 203;
        private const string TEXT_UI_ViewMenu = "&View";
        private const int TEXT_UI_Device_ID = 204;
        private const string TEXT_UI_Device = "Device";
        private const int TEXT_UI_HelpMenu_ID = 205;
        private const string TEXT_UI_HelpMenu = "&Help";
        private const int TEXT_UI_HelpPlugin_ID = 206;
        private const string TEXT_UI_HelpPlugin = "Help Plugins";
        private const int TEXT_UI_HelpValmemex_ID = 207;
        private const string TEXT_UI_HelpValmemex = "Help Contents";
        private const int TEXT_UI_AboutMenu_ID = 208;
        private const string TEXT_UI_AboutMenu = "&About...";
        private const int TEXT_UI_ToolsMenu_ID = 209;
        private const string TEXT_UI_ToolsMenu = "&Tools";
        private const int TEXT_UI_OptionsMenu_ID = 210;
        private const string TEXT_UI_OptionsMenu = "&Options...";
        private const int TEXT_UI_NewProject_ID = 211;
        private const string TEXT_UI_NewProject = "New Project";
        private const int TEXT_UI_OpenProject_ID = 212;
        private const string TEXT_UI_OpenProject = "Open Project...";
        private const int TEXT_UI_SaveProject_ID = 213;
        private const string TEXT_UI_SaveProject = "Save Project";
        private const int TEXT_UI_SaveAsProject_ID = 214;
        private const string TEXT_UI_SaveAsProject = "Save Project As...";
        private const int TEXT_UI_CloseProject_ID = 215;
        private const string TEXT_UI_CloseProject = "Close Project";
        private const int TEXT_UI_PageSetup_ID = 216;
        private const string TEXT_UI_PageSetup = "Page setup";
        private const int TEXT_UI_PrintPreview_ID = 217;
        private const string TEXT_UI_PrintPreview = "Print Preview...";
        private const int TEXT_UI_Print_ID = 218;
        private const string TEXT_UI_Print = "Print...";
        private const int TEXT_UI_RecentProjects_ID = 219;
        private const string TEXT_UI_RecentProjects = "Recent Projects";

        /// <summary>
        /// Message texts, used the same way with PluginManager.GetMSGText.
        /// </summary>
        private const int TEXT_MSG_LoadingPluginsFailed_ID = 100;
        private const string TEXT_MSG_LoadingPluginsFailed = "Loading Plugins failed";
        private const int TEXT_MSG_RemoveRecentProject1_ID = 101;
        private const string TEXT_MSG_RemoveRecentProject1 = "Cannot open the project, file not found. ";
        private const int TEXT_MSG_RemoveRecentProject2_ID = 102;
        private const string TEXT_MSG_RemoveRecentProject2 = "Remove it from the recent projects list?";
        private const int TEXT_MSG_ProjectFileNotFound_ID = 103;
        private const string TEXT_MSG_ProjectFileNotFound = "Cannot open the project, file not found:";
        private const int TEXT_MSG_StartWithEmptyProject_ID = 104;
        private const string TEXT_MSG_StartWithEmptyProject = "The application will start with a default project.";

        private DockPanel dockPanel;
        private MenuStrip menuStrip;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ActionList actionList;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private Crad.Windows.Forms.Actions.Action actionAbout;
        private ToolStripContainer toolStripContainer;
        private StatusStrip statusStrip;
        private ToolStripMenuItem deviceToolStripMenuItem;
        private ToolStripMenuItem newProjectToolStripMenuItem;
        private ToolStripMenuItem openProjectToolStripMenuItem;
        private ToolStripMenuItem saveProjectToolStripMenuItem;
        private ToolStripMenuItem saveAsProjectToolStripMenuItem;
        private ToolStripMenuItem closeProjectToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem recentProjectToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem pageSetupToolStripMenuItem;
        private ToolStripMenuItem printPreviewToolStripMenuItem;
        private ToolStripMenuItem printToolStripMenuItem;
        private Crad.Windows.Forms.Actions.Action actionNewProject;
        private Crad.Windows.Forms.Actions.Action actionOpenProject;
        private Crad.Windows.Forms.Actions.Action actionSaveProject;
        private Crad.Windows.Forms.Actions.Action actionSaveAsProject;
        private Crad.Windows.Forms.Actions.Action actionCloseProject;
        private Crad.Windows.Forms.Actions.Action actionPageSetup;
        private Crad.Windows.Forms.Actions.Action actionPrintPreview;
        private Crad.Windows.Forms.Actions.Action actionPrint;
        private Crad.Windows.Forms.Actions.Action actionHelpValmemex;
        private ToolStripMenuItem helpToolStripMenuItem1;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem helpPluginsToolStripMenuItem;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private ToolStripMenuItem optionCompax3;
        private ToolStripMenuItem changeAllC3ToTCPCommunicationToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;

        /// <summary>
        /// Designer component container; Dispose releases it when it is not null.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Builds the window only; the application itself is set up later in the Load event, and no
        /// command-line project is remembered.
        /// </summary>
        public FrameworkForm() {
            InitializeApplication();
        }

        /// <summary>
        /// Only the first argument is used. A missing file is reported at once and forgotten, so
        /// start-up goes on with the default project that initialization creates. An existing file
        /// is opened after loading, in PRJ_LoadFromCmdLine.
        /// </summary>
        public FrameworkForm(string[] args) {
            InitializeApplication();
            int argsCount = args.Length;

            LoadProjectFromCmdLine = null;
            if (argsCount > 0) {
                LoadProjectFromCmdLine = args[0];
                if (!File.Exists(LoadProjectFromCmdLine)) {
                    LoadProjectFromCmdLine = null;
                    MessageBox.Show(PluginManager.GetMSGText(TEXT_MSG_ProjectFileNotFound_ID, TEXT_MSG_ProjectFileNotFound) + " " + args[0] + "\n\n" + PluginManager.GetMSGText(TEXT_MSG_StartWithEmptyProject_ID, TEXT_MSG_StartWithEmptyProject),
                        ValmemexProductName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Passes through to the project manager. It is null when no project is open, and the Save,
        /// Save As and Close actions use that to disable themselves.
        /// </summary>
        public Project ActiveProject {
            get {
                return projectManager.ActiveProject;
            }
        }

        /// <summary>
        /// Reapplies localized captions to the fixed menus and the actions, so a language change
        /// shows without a restart. The View items copy each pane's own Text, so those panes must
        /// already be updated, as UpdateUI does first. The loop expects every View item's Tag to be
        /// a PluginForm.
        /// </summary>
        private void UpdateUILocal() {
            fileToolStripMenuItem.Text = PluginManager.GetUIText(TEXT_UI_FileMenu_ID, TEXT_UI_FileMenu);
            exitToolStripMenuItem.Text = PluginManager.GetUIText(TEXT_UI_ExitMenu_ID, TEXT_UI_ExitMenu);
            viewToolStripMenuItem.Text = PluginManager.GetUIText(TEXT_UI_ViewMenu_ID, TEXT_UI_ViewMenu);
            deviceToolStripMenuItem.Text = PluginManager.GetUIText(TEXT_UI_Device_ID, TEXT_UI_Device);
            helpToolStripMenuItem.Text = PluginManager.GetUIText(TEXT_UI_HelpMenu_ID, TEXT_UI_HelpMenu);
            helpPluginsToolStripMenuItem.Text = PluginManager.GetUIText(TEXT_UI_HelpPlugin_ID, TEXT_UI_HelpPlugin);
            toolsToolStripMenuItem.Text = PluginManager.GetUIText(TEXT_UI_ToolsMenu_ID, TEXT_UI_ToolsMenu);
            optionsToolStripMenuItem.Text = PluginManager.GetUIText(TEXT_UI_OptionsMenu_ID, TEXT_UI_OptionsMenu);
            recentProjectToolStripMenuItem.Text = PluginManager.GetUIText(TEXT_UI_RecentProjects_ID, TEXT_UI_RecentProjects);
            actionNewProject.Text = PluginManager.GetUIText(TEXT_UI_NewProject_ID, TEXT_UI_NewProject);
            actionOpenProject.Text = PluginManager.GetUIText(TEXT_UI_OpenProject_ID, TEXT_UI_OpenProject);
            actionSaveProject.Text = PluginManager.GetUIText(TEXT_UI_SaveProject_ID, TEXT_UI_SaveProject);
            actionSaveAsProject.Text = PluginManager.GetUIText(TEXT_UI_SaveAsProject_ID, TEXT_UI_SaveAsProject);
            actionCloseProject.Text = PluginManager.GetUIText(TEXT_UI_CloseProject_ID, TEXT_UI_CloseProject);
            actionPageSetup.Text = PluginManager.GetUIText(TEXT_UI_PageSetup_ID, TEXT_UI_PageSetup);
            actionPrintPreview.Text = PluginManager.GetUIText(TEXT_UI_PrintPreview_ID, TEXT_UI_PrintPreview);
            actionPrint.Text = PluginManager.GetUIText(TEXT_UI_Print_ID, TEXT_UI_Print);
            actionAbout.Text = PluginManager.GetUIText(TEXT_UI_AboutMenu_ID, TEXT_UI_AboutMenu);
            actionHelpValmemex.Text = PluginManager.GetUIText(TEXT_UI_HelpValmemex_ID, TEXT_UI_HelpValmemex);
            foreach (ToolStripMenuItem item in viewToolStripMenuItem.DropDownItems) {
                PluginForm pluginForm = item.Tag as PluginForm;
                item.Text = pluginForm.Text;
            }
            // These two captions pass their IDs and English texts inline rather than through
            // constants.
            optionCompax3.Text = PluginManager.GetUIText(810, "C3 Options");
            changeAllC3ToTCPCommunicationToolStripMenuItem.Text = PluginManager.GetUIText(811, "Change all C3 communication mode");
        }

        /// <summary>
        /// The logger and the three project panes refresh their own texts before the menus, because
        /// the View menu copies the pane titles.
        /// </summary>
        public void UpdateUI() {
            loggerForm.UpdateUI();
            projectDeviceForm.UpdateUI();
            projectFileForm.UpdateUI();
            projectPropertyForm.UpdateUI();
            UpdateUILocal();
        }

        #region Is called from FrameworkForm_Initialize
        /// <summary>
        /// Looks for PIETFW.MDB in three places in turn: DATA\FRAMEWORK under the startup folder,
        /// then ..\framework\trunk\data relative to it, then frameworkDataPath. The first directory
        /// holding the file wins. If none holds it, frameworkDataPath is returned anyway, so the
        /// caller always receives a path.
        /// </summary>
        private string DB_GetDatabasePath() {
            string dbPath = Path.Combine(startupPath, @"DATA\FRAMEWORK");
            if (File.Exists(dbPath + @"\PIETFW.MDB")) {
                return dbPath;
            } else {
                dbPath = Path.Combine(startupPath, @"..\framework\trunk\data");
                if (File.Exists(dbPath + @"\PIETFW.MDB")) {
                    return dbPath;
                } else {
                    dbPath = frameworkDataPath;
                    if (File.Exists(dbPath + @"\PIETFW.MDB")) {
                        return dbPath;
                    } else {
                        return dbPath;
                    }
                }
            }
        }
        #endregion

        #region Is called from the constructors
        // APP INITIALIZATION
        private void InitializeApplication() {
            // MDI - Form mit dem dockPanel-Member ergänzen.
            InitializeComponent();
            // Mono paints its MDI client area over the dock panel; documents dock as windows, so
            // there the form does without it.
            if (Type.GetType("Mono.Runtime") != null)
                IsMdiContainer = false;
        }
        #endregion

        #region Is called from FrameworkForm_Initialize
        /// <summary>
        /// The log pane docks on the right and starts hidden; FrameworkForm_Load shows it again
        /// when the saved setting says it was visible.
        /// </summary>
        private void LoadLogger() {
            loggerForm = new LoggerForm();
            RegisterDockContent(loggerForm, DockState.DockRight, false);
        }

        /// <summary>
        /// Fills all path fields. The temp path joins the system temp folder, the text Valmemex and
        /// the process ID formatted with en-US digits, e.g. ...\Temp\Valmemex4312 for process 4312,
        /// so two running instances get different folders. The common and user paths add the
        /// company and product name constants to the machine-wide and per-user application data
        /// folders. A failure in DetermineDataPath is only shown in a message box and leaves
        /// frameworkDataPath null.
        /// </summary>
        private void DeterminePath() {
            startupPath = Application.StartupPath;
            tempPath = Path.GetTempPath() + "Valmemex" + Process.GetCurrentProcess().Id.ToString(EnUsNFI);
            commonDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            commonDataPath = Path.Combine(commonDataPath, ValmemexCompanyName);
            commonDataPath = Path.Combine(commonDataPath, ValmemexProductName);
            userDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            userDataPath = Path.Combine(userDataPath, ValmemexCompanyName);
            userDataPath = Path.Combine(userDataPath, ValmemexProductName);
            try {
                frameworkDataPath = MiscUtils.DetermineDataPath(startupPath, commonDataPath, this.GetType().Namespace);
            } catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The container is registered with PluginManager and given its parent form and all paths
        /// before Load, so that setup is in place when loading runs. During start-up the messenger
        /// passed in is the splash form. A load failure is reported but not rethrown. Whatever
        /// plug-ins the container lists afterwards still get an entry under Help Plugins, whose Tag
        /// holds the plug-in for pluginHelpItem_Click.
        /// </summary>
        private void LoadPluginContainer(IMessenger messenger) {
            // Register / Load Plugins
            pluginContainer = new PluginContainer();
            PluginManager.RegisterPluginContainer(pluginContainer);
            pluginContainer.ParentForm = this;
            // Path-Provider
            pluginContainer.TempPath = tempPath;
            pluginContainer.StartupPath = startupPath;
            pluginContainer.CommonDataPath = commonDataPath;
            pluginContainer.UserPath = userDataPath;
            try {
                pluginContainer.Load(messenger);
            } catch (Exception ex) {
                MessageBox.Show(PluginManager.GetMSGText(TEXT_MSG_LoadingPluginsFailed_ID, TEXT_MSG_LoadingPluginsFailed) + Environment.NewLine + ex.Message);
            }

            // Add plugin menus to help menu
            foreach (Plugin plugin in pluginContainer.Plugins) {
                ToolStripMenuItem item = new ToolStripMenuItem();
                item.Text = plugin.Name;
                item.Tag = plugin;
                item.Click += new EventHandler(pluginHelpItem_Click);

                helpPluginsToolStripMenuItem.DropDownItems.Add(item);
            }
        }

        /// <summary>
        /// The manager is initialised with the plug-in container, so this must follow
        /// LoadPluginContainer.
        /// </summary>
        private void LoadDeviceTypeManager() {
            deviceTypeManager = new DeviceTypeManager();
            deviceTypeManager.Initialise(pluginContainer);
        }

        /// <summary>
        /// Creates the project manager and the three panes that show the active project. The device
        /// pane starts visible on the left, the file pane is docked left but hidden, and the
        /// property pane becomes a hidden document. Node selection in either tree feeds the
        /// property pane, and NameChanged from the manager refreshes all three.
        /// </summary>
        private void LoadProjectManager() {
            projectManager = new ProjectManager();
            projectManager.TempPath = tempPath;
            projectManager.DeviceTypeManager = deviceTypeManager;
            projectManager.NameChanged += new EventHandler<ProjectEventArgs>(project_NameChanged);
            // Device Form
            projectDeviceForm = new DeviceForm();
            projectDeviceForm.DeviceTypeManager = deviceTypeManager;
            projectDeviceForm.NodeSelected += new TreeViewEventHandler(projectDeviceForm_NodeSelected);
            RegisterDockContent(projectDeviceForm, DockState.DockLeft, true);
            // File Form
            projectFileForm = new AttachedFileForm();
            projectFileForm.NodeSelected += new TreeViewEventHandler(projectFileForm_NodeSelected);
            RegisterDockContent(projectFileForm, DockState.DockLeft, false);
            // Property Form
            projectPropertyForm = new PropertyForm();
            RegisterDockContent(projectPropertyForm, DockState.Document, false);
        }

        private void LoadNetworkManager() {
            networkManager = new NetworkManager();
            // Network pane, hidden at start, showing the network that plug-ins are handed.
            NetworkForm networkForm = new NetworkForm();
            networkForm.NetworkManager = networkManager;
            networkForm.Initialise();
            // The request carries its answer back in Payload; a payload that is not a Network
            // reaches networkForm.Add as null.
            FrameworkEventArgs args = new FrameworkEventArgs(Command.RequestNetwork);
            networkManager.Request(this, args);
            networkForm.Add(args.Payload as Network);
            RegisterDockContent(networkForm, DockState.DockLeft, false);
        }

        /// <summary>
        /// Without a language list the method returns before any language is set or the UI
        /// refreshed. An empty saved language is replaced by the current culture's two-letter code,
        /// for example de under a German culture. The chosen code goes to PluginManager and the
        /// plug-in container before UpdateUI redraws the texts.
        /// </summary>
        private void LoadLanguages() {
            this.languageIsoNames = PluginManager.GetLanguages();
            if (this.languageIsoNames == null)
                return;

            string lang = FrameworkFormSettings.Default.Language;
            if (lang.Length == 0) {
                lang = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                FrameworkFormSettings.Default.Language = lang;
                // The setting is written back only when it was empty.
                FrameworkFormSettings.Default.Save();
            }
            PluginManager.SetLanguage(lang);
            pluginContainer.SetLanguage(lang);

            UpdateUI();
        }

        /// <summary>
        /// Rebuilds the Recent Projects submenu with exactly recentProjectsListMaxLength hidden
        /// placeholder items, captioned 0, 1, 2 and so on, then fills them in order from the saved
        /// list. A null or empty saved entry keeps its slot but stays hidden. Saved entries beyond
        /// the slot count are ignored. The submenu is enabled only if at least one entry became
        /// visible.
        /// </summary>
        private void MakeRecentProjects() {
            ToolStripItemCollection toolStripItems = recentProjectToolStripMenuItem.DropDownItems;
            toolStripItems.Clear();

            ToolStripItem item;
            for (int i = 0; i < recentProjectsListMaxLength; i++) {
                item = toolStripItems.Add(i.ToString(EnUsNFI));
                item.Tag = null;
                item.Click += new EventHandler(recentProjectMenuItem_Click);
                item.AutoToolTip = true;
                item.Visible = false;
            }

            int fillIndex = 0;
            bool makeVisible = false;

            StringCollection recentProjectsList = ProjectSettings.Default.RecentProjects;

            // With a null setting all slots stay hidden and the submenu disabled.
            if (recentProjectsList != null) {
                foreach (string projectPath in recentProjectsList) {

                    ToolStripMenuItem menuItem = toolStripItems[fillIndex] as ToolStripMenuItem;

                    if (projectPath != null && projectPath.Length != 0) {
                        // The caption is shortened by MinimizeFileName, while Tag and tooltip keep
                        // the full path that the click handler opens.
                        menuItem.Text = MinimizeFileName(projectPath, recentProjectFileNameMaxLength);
                        menuItem.Tag = projectPath;
                        menuItem.ToolTipText = projectPath;
                        menuItem.Visible = true;
                        makeVisible = true;
                    } else
                        menuItem.Visible = false;
                    fillIndex++;
                    if (fillIndex == recentProjectsListMaxLength) {
                        break;
                    }
                }
            }
            recentProjectToolStripMenuItem.Enabled = makeVisible;
        }

        /// <summary>
        /// Creates the default project at start-up. Unlike the New action it closes nothing first
        /// and leaves the recent list alone.
        /// </summary>
        private void MakeNewProject() {
            Project project = projectManager.NewProject();
            if (project != null) {
                ChildFormsLoad(project);
                Text = project.Name + " - Seldelio Integrated Engineering Tool";
            }
        }
        #endregion

        #region Menu-/Key-Action Handlers
        #region File Menu Handlers
        private void exitToolStripMenuItem_Click(object sender, EventArgs e) {
            Close();
        }
        #endregion

        #region Framework Form Handlers
        /// <summary>
        /// Releases the language database once the form has closed.
        /// </summary>
        private void FrameworkForm_FormClosed(object sender, FormClosedEventArgs e) {
            PluginManager.CloseLanguageDataBase();
        }

        /// <summary>
        /// Closing is cancelled if the open project refuses to close or the plug-ins refuse to
        /// finalise. Only after both agree are the plug-ins closed and unregistered and the window
        /// settings stored.
        /// </summary>
        private void FrameworkForm_FormClosing(object sender, FormClosingEventArgs e) {
            // Close a possible existing Project
            if (!CloseProject()) {
                e.Cancel = true;
            } else {
                bool finalized = pluginContainer.Finalise();
                // Close
                if (finalized) {
                    pluginContainer.Close();
                    PluginManager.UnRegisterPluginContainer(pluginContainer);

                    // Save the settings
                    string screenName = Screen.FromControl(this).DeviceName;
                    int x = screenName.IndexOf('\0');
                    if (x > 0)
                        screenName = screenName.Substring(0, x);

                    FrameworkFormSettings.Default.ScreenName = screenName;

                    // The position is stored relative to the working area of the current screen.
                    // With a negative area origin, e.g. X = -1920 and Left = -1800, this gives
                    // 1920 - 1800 = 120, the same offset as Left - X; FrameworkForm_Load adds the
                    // origin back.
                    if (Screen.GetWorkingArea(this).X < 0)
                        FrameworkFormSettings.Default.LocationX = Math.Abs(Screen.GetWorkingArea(this).X) - Math.Abs(this.Left);
                    else
                        FrameworkFormSettings.Default.LocationX = this.Left - Screen.GetWorkingArea(this).X;

                    if (Screen.GetWorkingArea(this).Y < 0)
                        FrameworkFormSettings.Default.LocationY = Math.Abs(Screen.GetWorkingArea(this).Y) - Math.Abs(this.Top);
                    else
                        FrameworkFormSettings.Default.LocationY = this.Top - Screen.GetWorkingArea(this).Y;

                    FrameworkFormSettings.Default.Width = this.Width;
                    FrameworkFormSettings.Default.Height = this.Height;
                    FrameworkFormSettings.Default.WindowState = (int)this.WindowState;
                    FrameworkFormSettings.Default.Save();

                    // Pane visibility and dock sizes are saved in a second batch, after the window
                    // geometry.
                    FrameworkFormSettings.Default.LoggerFormVisible = !loggerForm.IsHidden;
                    FrameworkFormSettings.Default.FileFormVisible = !projectFileForm.IsHidden;
                    FrameworkFormSettings.Default.DockLeftPortion = dockPanel.DockLeftPortion;
                    FrameworkFormSettings.Default.DockRightPortion = dockPanel.DockRightPortion;
                    FrameworkFormSettings.Default.DockBottomPortion = dockPanel.DockBottomPortion;
                    FrameworkFormSettings.Default.DockTopPortion = dockPanel.DockTopPortion;
                    FrameworkFormSettings.Default.Save();
                } else {
                    e.Cancel = true;
                }
            }
        }
        #endregion

        #region PluginContainer Handlers
        /// <summary>
        /// The Tag set in LoadPluginContainer names the plug-in whose help opens.
        /// </summary>
        private void pluginHelpItem_Click(object sender, EventArgs e) {
            ToolStripMenuItem menu = sender as ToolStripMenuItem;
            Plugin plugin = menu.Tag as Plugin;
            plugin.ShowHelp();
        }
        #endregion

        #region ProjectManager Handlers
        /// <summary>
        /// Any rename reported by the project manager refreshes all three panes. When the renamed
        /// item is a device, its provider plug-in is sent DeviceNameChanged, and the reply is
        /// logged. The provider comes from the device, or else is looked up through the project
        /// manager. The open project is then marked modified.
        /// </summary>
        private void project_NameChanged(object sender, ProjectEventArgs e) {
            projectDeviceForm.RefreshProject();
            projectFileForm.RefreshProject();
            projectPropertyForm.RefreshProject();

            Device device = e.Item as Device;
            if (device != null) {
                Plugin provider = device.ProviderPlugin;
                if (provider == null)
                    provider = projectManager.GetDeviceProvider(device);

                if (provider != null) {
                    FrameworkEventArgs args = new FrameworkEventArgs(Command.DeviceNameChanged, device);
                    provider.Request(this, args);
                    // The plug-in's Result is only logged; it does not change the rename.
                    PluginManager.Log(this.Name + ": Message '" + args.Command.ToString() + "' returned:" + args.Result.ToString());
                }
            }
            if (ActiveProject != null) ActiveProject.Status = ProjectStatus.Modified;            
            
        }
        #endregion

        #region Form Control Event Handlers
        /// <summary>
        /// The selected node's Tag is what the property pane shows, and the pane is brought up even
        /// when it was hidden.
        /// </summary>
        void projectDeviceForm_NodeSelected(object sender, TreeViewEventArgs e) {
            // After a deletion the Devices pane can report no node: the pane then shows none.
            projectPropertyForm.SelectedObject = e.Node != null ? e.Node.Tag : null;
            this.projectPropertyForm.Show();
        }

        /// <summary>
        /// File-tree selections are interpreted by the property pane itself.
        /// </summary>
        void projectFileForm_NodeSelected(object sender, TreeViewEventArgs e) {
            projectPropertyForm.FileTreeSelectionChange(e);
            this.projectPropertyForm.Show();
        }
        #endregion

        #region Plugin FORM Control Event Handlers
        /// <summary>
        /// Toggles the pane and its check mark together; pluginForm_VisibleChanged sets the same
        /// check state when the pane is shown or hidden by other means.
        /// </summary>
        private void pluginFormViewItem_Click(object sender, EventArgs e) {
            ToolStripMenuItem menu = sender as ToolStripMenuItem;
            PluginForm pluginForm = menu.Tag as PluginForm;
            if (menu.Checked) {
                pluginForm.Hide();
                menu.Checked = false;
            } else {
                pluginForm.Show();
                menu.Checked = true;
            }
        }

        /// <summary>
        /// Keeps the View check mark in step with the pane when it is closed, hidden or shown from
        /// the dock panel; IsHidden rather than Visible decides the state.
        /// </summary>
        private void pluginForm_VisibleChanged(object sender, EventArgs e) {
            PluginForm pluginForm = sender as PluginForm;
            foreach (ToolStripMenuItem item in viewToolStripMenuItem.DropDownItems) {
                if (item.Tag == pluginForm) {
                    item.Checked = !pluginForm.IsHidden;
                    break;
                }
            }
        }
        #endregion

        #region Document FORM Control Event Handlers
        /// <summary>
        /// A document pane lends its extras to the main menu only while it is visible. Showing it
        /// appends its device menu items to the Device menu and adds its page-setup, print-preview
        /// and print click handlers, and hiding it removes them. With two printable documents
        /// shown, hiding one leaves the print count at 1 and Print enabled. Show and hide must come
        /// in pairs, which RegisterDockContent and UnRegisterDockContent keep.
        /// </summary>
        private void documentForm_VisibleChanged(object sender, EventArgs e) {
            DocumentForm form = sender as DocumentForm;

            // Update Document Menus

            // - device menu items
            if (form.DeviceMenuItems != null) {
                if (form.Visible) {
                    // Mono leaves an item listed by its old owner when it is added elsewhere and
                    // then draws it nowhere: each item is taken out of its owner first.
                    foreach (ToolStripItem item in form.DeviceMenuItems)
                        if (item.Owner != null)
                            item.Owner.Items.Remove(item);
                    deviceToolStripMenuItem.DropDownItems.AddRange(form.DeviceMenuItems);
                } else {
                    foreach (ToolStripItem item in form.DeviceMenuItems)
                        deviceToolStripMenuItem.DropDownItems.Remove(item);
                }
            }
            // The Device menu appears only while some document has supplied items.
            deviceToolStripMenuItem.Visible = deviceToolStripMenuItem.DropDownItems.Count > 0;

            // - page Setup
            EventHandler pageSetupHandler = form.PageSetupEventHandler;
            if (pageSetupHandler != null) {
                if (form.Visible) {
                    pageSetupToolStripMenuItem.Click += pageSetupHandler;
                    pageSetupToolStripMenuItemCount++;
                } else {
                    pageSetupToolStripMenuItem.Click -= pageSetupHandler;
                    pageSetupToolStripMenuItemCount--;
                }
                pageSetupToolStripMenuItem.Enabled = pageSetupToolStripMenuItemCount > 0;
            }

            // - print Preview
            EventHandler printPreviewHandler = form.PrintPreviewEventHandler;
            if (printPreviewHandler != null) {
                if (form.Visible) {
                    printPreviewToolStripMenuItem.Click += printPreviewHandler;
                    printPreviewToolStripMenuItemCount++;
                } else {
                    printPreviewToolStripMenuItem.Click -= printPreviewHandler;
                    printPreviewToolStripMenuItemCount--;
                }
                printPreviewToolStripMenuItem.Enabled = printPreviewToolStripMenuItemCount > 0;
            }

            // - print
            EventHandler printHandler = form.PrintEventHandler;
            if (printHandler != null) {
                if (form.Visible) {
                    printToolStripMenuItem.Click += printHandler;
                    printToolStripMenuItemCount++;
                } else {
                    printToolStripMenuItem.Click -= printHandler;
                    printToolStripMenuItemCount--;
                }
                printToolStripMenuItem.Enabled = printToolStripMenuItemCount > 0;
            }
        }
        #endregion
        #endregion

        #region Miscellaneous Events Handlers
        /// <summary>
        /// Finds a child by its exact current caption, so after a language change lookups match the
        /// localized text. If none matches, a new item is inserted at index, which must lie between
        /// 0 and the collection's count.
        /// </summary>
        private static ToolStripMenuItem AddMenuItem(ToolStripItemCollection parentItems, string menuName, int index) {
            foreach (ToolStripItem item in parentItems)
                if (item.Text == menuName)
                    return item as ToolStripMenuItem;
            ToolStripMenuItem newItem = new ToolStripMenuItem(menuName);
            parentItems.Insert(index, newItem);
            return newItem;
        }
        #endregion

        #region Miscellaneous Functions
        #region FrameworkForm_Initialize
        /// <summary>
        /// Runs start-up behind the splash screen, which also serves as the messenger while
        /// plug-ins load and is closed even if a step throws. Paths come first because the database
        /// path and plug-in container need them. Plug-ins load before the device type manager,
        /// which the project manager needs. LoadLanguages calls UpdateUI, so it needs the logger
        /// and panes, and MakeRecentProjects must build the slots before any project action fills
        /// them.
        /// </summary>
        private void FrameworkForm_Initialize() {
            SplashForm splashForm = new SplashForm();
            try {
                splashForm.Show();
                // Lets the splash form paint before the long-running steps block the UI thread.
                Application.DoEvents();

                this.DeterminePath();

                // FW - Datenbank öffnen
                PluginManager.LoadBase(this.DB_GetDatabasePath());

                string language = FrameworkFormSettings.Default.Language;
                recentProjectsListMaxLength = FrameworkFormSettings.Default.maxRecentProjectsList;
                // The stored code is passed uppercased here; LoadLanguages sets the language again
                // afterwards.
                PluginManager.SetLanguage(language.ToUpper());

                LoadLogger();
                LoadPluginContainer(splashForm);
                LoadDeviceTypeManager();
                LoadProjectManager();       // Needs a Device Type Manager.
                LoadNetworkManager();
                LoadLanguages();
                MakeRecentProjects();
                MakeNewProject();
                UpdateUILocal();
            } finally {
                splashForm.Close();
            }
        }

        /// <summary>
        /// Runs initialization and then restores the window. The saved screen is looked up by its
        /// NUL-cut device name; if it is gone, the primary screen is used. If neither is found, the
        /// saved size is taken as is and the window goes to 50, 50. Otherwise the size is clamped
        /// to the working area and the saved offset is added to the area origin.
        /// </summary>
        private void FrameworkForm_Load(object sender, EventArgs e) {
            FrameworkForm_Initialize();

            string screenName = FrameworkFormSettings.Default.ScreenName;
            int width = FrameworkFormSettings.Default.Width;
            int height = FrameworkFormSettings.Default.Height;
            int locationX = FrameworkFormSettings.Default.LocationX;
            int locationY = FrameworkFormSettings.Default.LocationY;
            Screen[] screens = Screen.AllScreens;
            int i = 0;
            int iPrimary = -1;
            int iScreenName = -1;
            foreach (Screen s in screens) {
                if (s.Primary)
                    iPrimary = i;
                // Cut at the first NUL, as the name was when it was saved.
                string deviceName = s.DeviceName;
                int x = deviceName.IndexOf('\0');
                if (x > 0)
                    deviceName = deviceName.Substring(0, x);
                if (deviceName == screenName) {
                    iScreenName = i;
                    break;
                }
                i++;
            }
            // When no name matched, the loop has visited every screen, so the primary index is set
            // if any screen is primary.
            iScreenName = iScreenName > -1 ? iScreenName : iPrimary;
            if (iScreenName > -1) {
                //The following must be done to prevent the Form to be moved outside the working area(size of the word area != size of the Screen)
                Width = (width > screens[iScreenName].WorkingArea.Width) ? screens[iScreenName].WorkingArea.Width : width;
                Height = (height > screens[iScreenName].WorkingArea.Height) ? screens[iScreenName].WorkingArea.Height : height;
                locationX = screens[iScreenName].WorkingArea.X + locationX;
                // A left edge past, or closer than 20 pixels to, the right border is moved so the
                // window sits flush with the right edge. With area X 0 and width 1920, a saved
                // 1910 exceeds 1900, so Left becomes 1920 - Width. A left edge before the area
                // start moves to that start.
                if (locationX > screens[iScreenName].WorkingArea.X + screens[iScreenName].WorkingArea.Width - 20)
                    locationX = screens[iScreenName].WorkingArea.X + screens[iScreenName].WorkingArea.Width - Width;
                else if (locationX < screens[iScreenName].WorkingArea.X)
                    locationX = screens[iScreenName].WorkingArea.X;
                locationY = screens[iScreenName].WorkingArea.Y + locationY;
                // Same rule for the top edge against the area's height.
                if (locationY > screens[iScreenName].WorkingArea.Y + screens[iScreenName].WorkingArea.Height - 20)
                    locationY = screens[iScreenName].WorkingArea.Y + screens[iScreenName].WorkingArea.Height - Height;
                else if (locationY < screens[iScreenName].WorkingArea.Y)
                    locationY = screens[iScreenName].WorkingArea.Y;
            } else {
                Width = width;
                Height = height;
                locationX = 50;
                locationY = 50;
            }
            Left = locationX;
            Top = locationY;
            WindowState = (FormWindowState)FrameworkFormSettings.Default.WindowState;

            dockPanel.DockLeftPortion = FrameworkFormSettings.Default.DockLeftPortion;
            dockPanel.DockRightPortion = FrameworkFormSettings.Default.DockRightPortion;
            dockPanel.DockBottomPortion = FrameworkFormSettings.Default.DockBottomPortion;
            dockPanel.DockTopPortion = FrameworkFormSettings.Default.DockTopPortion;

            if (FrameworkFormSettings.Default.LoggerFormVisible)
                loggerForm.Show();
            if (FrameworkFormSettings.Default.FileFormVisible)
                projectFileForm.Show();
            projectDeviceForm.Activate();

            // The command-line project is opened last, once the window and panes are ready.
            PRJ_LoadFromCmdLine();
        }
        #endregion
        #region PRJ_LoadFromCmdLine
        /// <summary>
        /// Opens the remembered command-line file directly over the default project, without
        /// calling CloseProject first. On success it loads the panes, puts the file at the top of
        /// the recent list and sets the title.
        /// </summary>
        private void PRJ_LoadFromCmdLine() {

            if (LoadProjectFromCmdLine != null) {
                Project newProject = projectManager.OpenProject(LoadProjectFromCmdLine);
                if (newProject != null) {
                    ChildFormsLoad(newProject);
                    UpdateRecentProjects(newProject.FileName);
                    Text = MinimizeFileName(newProject.FileName, recentProjectFileNameMaxLength) + " - Seldelio Integrated Engineering Tool";
                }
            }
        }
        #endregion
        #region ChildForms
        /// <summary>
        /// The three project panes are loaded, cleared and refreshed together so they show the same
        /// project.
        /// </summary>
        private void ChildFormsLoad(Project project) {
            projectDeviceForm.LoadProject(project);
            projectFileForm.LoadProject(project);
            projectPropertyForm.LoadProject(project);
        }

        private void ChildFormsClear() {
            projectDeviceForm.ClearProject();
            projectFileForm.ClearProject();
            projectPropertyForm.ClearProject();
        }

        private void ChildFormsRefresh() {
            projectDeviceForm.RefreshProject();
            projectFileForm.RefreshProject();
            projectPropertyForm.RefreshProject();
        }
        #endregion

        #region File Name Minimalisation Functions

        /// <summary>
        /// Drops the last backslash-separated part of a relative directory. A\B\C gives A\B, while
        /// A or A\ gives the empty string, which ends the shortening loop in MinimizeFileName.
        /// </summary>
        private string CutLastDirectory(string directory) {
            if (directory.EndsWith(@"\"))
                directory = directory.Substring(0, directory.Length - 1);

            if (!string.IsNullOrEmpty(directory)) {
                int indexLastSlash = directory.LastIndexOf(@"\");
                if (indexLastSlash == -1) {
                    directory = string.Empty;
                } else {
                    directory = directory.Substring(0, indexLastSlash);
                }
            }
            return directory;
        }

        /// <summary>
        /// Shortens a path for display by dropping trailing directories and marking the cut with
        /// .... A path within maxLength, a file right under the root, or a path whose parsing
        /// throws comes back unchanged. With maxLength 50,
        /// C:\Engineering\Projects\Customer\Line1\Cell\machine.prj (55 characters) has a
        /// 40-character directory against a budget of 50 - 3 - 11 - 1 = 35. Cutting Cell leaves 35,
        /// giving C:\Engineering\Projects\Customer\Line1\...\machine.prj.
        /// </summary>
        private string MinimizeFileName(string filePath, int maxLength) {
            if (filePath.Length <= maxLength)
                return filePath;

            try {
                //Get & Cut Root of File Path with the File Name
                string root = Path.GetPathRoot(filePath);
                // A root without a trailing backslash, such as a UNC \\server\share, gets one so
                // the comparisons and length arithmetic below line up.
                if (!root.EndsWith(@"\"))
                    root = root + @"\";
                string fileName = Path.GetFileName(filePath);
                if (root + fileName == filePath)
                    return filePath;

                // Keeps everything before the backslash preceding the file name, then strips the
                // root.
                string directory = filePath.Remove(filePath.IndexOf(fileName) - 1);
                directory = directory.Remove(0, root.Length);
                if (string.IsNullOrEmpty(directory))
                    return filePath;

                if (directory.StartsWith(@"\"))
                    directory = directory.Substring(1, directory.Length - 1);

                // This is the room left for the directory: maxLength minus the root, the file name
                // and one backslash. When no room is left, only the root, ... and the file name
                // remain.
                int maxDirectoryLength = maxLength - root.Length - fileName.Length - 1;
                if (maxDirectoryLength <= 0)
                    return root + @"...\" + fileName;

                // Cuts whole trailing directories until the rest fits the budget or nothing
                // remains.
                while (!string.IsNullOrEmpty(directory)) {
                    //Cut the File Path into single directories and return that part of the Path which is not too long
                    if (directory.Length > maxDirectoryLength) {
                        directory = CutLastDirectory(directory);
                        if (string.IsNullOrEmpty(directory))
                            break;
                    } else
                        break;
                }

                if (!string.IsNullOrEmpty(directory))
                    return root + directory + @"\..." + @"\" + fileName;
                else
                    return root + @"..." + @"\" + fileName;
            } catch {
                return filePath;
            }
        }
        #endregion

        #region RecentProjectList Functions
        /// <summary>
        /// Moves a project path to the top of the Recent Projects slots and saves all slots. A new
        /// path shifts every entry down one and the last drops off, so [A, B, C] with D becomes [D,
        /// A, B]. A path already at slot i moves to the top and only the entries above it shift, so
        /// B gives [B, A, C]. A path already first changes nothing, and an empty name returns at
        /// once.
        /// </summary>
        private void UpdateRecentProjects(string ProjectFileName) {
            if (ProjectFileName.Length == 0) return;

            ToolStripItemCollection toolStripItems = recentProjectToolStripMenuItem.DropDownItems;

            int fillIndex = -1;
            for (int i = 0; i < recentProjectsListMaxLength; i++) {
                ToolStripMenuItem recentProjMenuItem = toolStripItems[i] as ToolStripMenuItem;
                string projectPath = recentProjMenuItem.Tag as string;
                if (ProjectFileName == projectPath) {
                    fillIndex = i;
                    break;
                }
            }
            if (fillIndex == -1) {
                //new recent project
                for (int i = recentProjectsListMaxLength - 1; i > 0; i--) {
                    // Shifts Tag, caption and tooltip down one slot; a slot is visible only if it
                    // received a path.
                    toolStripItems[i].Tag = toolStripItems[i - 1].Tag;
                    toolStripItems[i].Text = toolStripItems[i - 1].Text;
                    toolStripItems[i].ToolTipText = toolStripItems[i - 1].ToolTipText;
                    toolStripItems[i].Visible = (toolStripItems[i].Tag != null);
                }
                toolStripItems[0].Tag = ProjectFileName;
                toolStripItems[0].Text = MinimizeFileName(ProjectFileName, recentProjectFileNameMaxLength);
                toolStripItems[0].ToolTipText = ProjectFileName;
                toolStripItems[0].Visible = true;
            } else if (fillIndex != 0) {
                string tempProjectFileName = toolStripItems[fillIndex].Tag as string;
                // Only slots above fillIndex shift down; those below keep their places.
                for (int i = fillIndex; i > 0; i--) {
                    toolStripItems[i].Tag = toolStripItems[i - 1].Tag;
                    toolStripItems[i].Text = toolStripItems[i - 1].Text;
                    toolStripItems[i].ToolTipText = toolStripItems[i - 1].ToolTipText;
                    toolStripItems[i].Visible = (toolStripItems[i].Tag != null);
                }
                toolStripItems[0].Tag = tempProjectFileName;
                toolStripItems[0].Text = MinimizeFileName(tempProjectFileName, recentProjectFileNameMaxLength);
                toolStripItems[0].ToolTipText = tempProjectFileName;
                toolStripItems[0].Visible = true;
            }
            // A path was just placed, so the submenu has at least one entry.
            recentProjectToolStripMenuItem.Enabled = true;

            // save settings
            if (ProjectSettings.Default.RecentProjects == null)
                ProjectSettings.Default.RecentProjects = new StringCollection();
            else
                ProjectSettings.Default.RecentProjects.Clear();

            // Settings are rewritten from the slot Tags in order, including the null Tags of
            // unused slots.
            for (int i = 0; i < recentProjectsListMaxLength; i++)
                ProjectSettings.Default.RecentProjects.Add(toolStripItems[i].Tag as string);
            ProjectSettings.Default.Save();
        }

        /// <summary>
        /// Clears the slot holding the given path and closes the gap. A single forward pass pulls
        /// each non-empty entry into an empty slot just before it, so [A, B, C] with A removed
        /// becomes [B, C, empty]. An empty or unknown path leaves the list and settings untouched.
        /// Otherwise the submenu is enabled only if an entry remains, and all slots are saved.
        /// </summary>
        private void RemoveRecentProjectListItem(string ProjectFileName) {
            if (ProjectFileName.Length == 0) return;

            ToolStripItemCollection toolStripItems = recentProjectToolStripMenuItem.DropDownItems;

            int removeIndex = -1;
            for (int i = 0; i < recentProjectsListMaxLength; i++) {
                ToolStripMenuItem recentProjMenuItem = toolStripItems[i] as ToolStripMenuItem;
                string projectPath = recentProjMenuItem.Tag as string;
                if (ProjectFileName == projectPath) {
                    removeIndex = i;
                    toolStripItems[i].Visible = false;
                    recentProjMenuItem.Tag = null;
                    recentProjMenuItem.Text = string.Empty;
                    break;
                }
            }
            if (removeIndex == -1)
                return;

            bool visible = false;
            for (int i = 0; i < recentProjectsListMaxLength; i++) {
                string projectPath = toolStripItems[i].Tag as string;
                if (!string.IsNullOrEmpty(projectPath)) {
                    toolStripItems[i].Visible = true;
                    visible = true;
                } else {
                    if (i < recentProjectsListMaxLength - 1) {
                        ToolStripMenuItem recentProjMenuItem = toolStripItems[i + 1] as ToolStripMenuItem;
                        string nextProjectPath = recentProjMenuItem.Tag as string;
                        if (!string.IsNullOrEmpty(nextProjectPath)) {
                            toolStripItems[i].Tag = toolStripItems[i + 1].Tag;
                            toolStripItems[i].Text = toolStripItems[i + 1].Text;
                            toolStripItems[i].ToolTipText = toolStripItems[i + 1].ToolTipText;
                            toolStripItems[i].Visible = true;

                            toolStripItems[i + 1].Tag = null;
                            toolStripItems[i + 1].Text = string.Empty;
                            toolStripItems[i + 1].Visible = false;
                            visible = true;
                        }
                    }
                }
            }
            recentProjectToolStripMenuItem.Enabled = visible;

            // save settings
            if (ProjectSettings.Default.RecentProjects == null)
                ProjectSettings.Default.RecentProjects = new StringCollection();
            else
                ProjectSettings.Default.RecentProjects.Clear();

            for (int i = 0; i < recentProjectsListMaxLength; i++)
                ProjectSettings.Default.RecentProjects.Add(toolStripItems[i].Tag as string);
            ProjectSettings.Default.Save();
        }
        #endregion

        /// <summary>
        /// A path that no longer exists is not opened; the user is asked whether to drop it from
        /// the list instead.
        /// </summary>
        private void recentProjectMenuItem_Click(object sender, EventArgs e) {
            ToolStripMenuItem menu = sender as ToolStripMenuItem;
            string ProjectFileName = menu.Tag as string;
            if (!File.Exists(ProjectFileName)) {
                string message = PluginManager.GetMSGText(TEXT_MSG_RemoveRecentProject1_ID, TEXT_MSG_RemoveRecentProject1) + PluginManager.GetMSGText(TEXT_MSG_RemoveRecentProject2_ID, TEXT_MSG_RemoveRecentProject2);
                if (MessageBox.Show(message, ValmemexProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    RemoveRecentProjectListItem(ProjectFileName);
            } else
                OpenProject(ProjectFileName);
        }

        /// <summary>
        /// The current project is closed first and recorded in the recent list; if it refuses to
        /// close, nothing else happens. A failed open leaves no project loaded, with the plain
        /// product name as the title.
        /// </summary>
        private void OpenProject(string FileName) {
            string projectPath;

            if (projectManager.CloseProject(out projectPath)) {
                ChildFormsClear();
                UpdateRecentProjects(projectPath);
                Text = ValmemexProductName;

                Project newProject = projectManager.OpenProject(FileName);
                if (newProject != null) {
                    ChildFormsLoad(newProject);
                    UpdateRecentProjects(FileName);
                    Text = MinimizeFileName(projectManager.ActiveProject.FileName, recentProjectFileNameMaxLength) + " - Seldelio Integrated Engineering Tool";
                }
            }
        }
        /// <summary>
        /// Opens without closing the current project first, unlike OpenProject.
        /// </summary>
        private void OpenProjectfromCmdLine(string FileName) {
            Project newProject = projectManager.OpenProject(FileName);
            if (newProject != null) {
                ChildFormsLoad(newProject);
                UpdateRecentProjects(FileName);
                Text = MinimizeFileName(projectManager.ActiveProject.FileName, recentProjectFileNameMaxLength) + " - Seldelio Integrated Engineering Tool";
            }
        }

        /// <summary>
        /// Shows the Options dialog with the current language and recent-list length. On OK, a
        /// changed language is stored and applied at once to PluginManager, the plug-ins and all
        /// texts. A changed length rebuilds the Recent Projects submenu from the saved list with
        /// that many slots. Settings are saved in either case.
        /// </summary>
        private void optionsToolStripMenuItem_Click(object sender, System.EventArgs e) {
            FrameworkOptionsForm options = new FrameworkOptionsForm();
            string language = FrameworkFormSettings.Default.Language;
            // Without a database there is no language list; the list then stays empty.
            if (this.languageIsoNames != null)
                options.FillLanguagesList(this.languageIsoNames, language);
            options.RecentFilesListLength = recentProjectsListMaxLength;
            if (options.ShowDialog() == DialogResult.OK) {
                int selectedLanguageIndex = options.SelectedLanguageIndex;
                int selectedRecentFilesListLength = options.RecentFilesListLength;
                if (selectedLanguageIndex >= 0) {
                    string selectedLanguage = languageIsoNames[selectedLanguageIndex];
                    if (selectedLanguage != language) {
                        FrameworkFormSettings.Default.Language = selectedLanguage;
                        PluginManager.SetLanguage(selectedLanguage);
                        pluginContainer.SetLanguage(selectedLanguage);
                        UpdateUI();
                    }
                }
                if (selectedRecentFilesListLength != recentProjectsListMaxLength) {
                    recentProjectsListMaxLength = selectedRecentFilesListLength;
                    FrameworkFormSettings.Default.maxRecentProjectsList = options.RecentFilesListLength;
                    MakeRecentProjects();
                }
                FrameworkFormSettings.Default.Save();

                // GetTotalMemory(true) forces a full garbage collection before it returns; its
                // result is not used.
                GC.GetTotalMemory(true);
            }
        }
        #endregion

        #region IMessenger Members
        /// <summary>
        /// Messages from plug-ins and the framework go to the logger pane.
        /// </summary>
        public void Log(string text, LogLevel level) {
            loggerForm.Log(text, level);
        }

        public void Log(string text) {
            loggerForm.Log(text);
        }

        /// <summary>
        /// Docks a pane and wires it to the menus. A PluginForm gets a View entry, checked as
        /// requested, and is shown at the dock state, then hidden if it should start hidden; its
        /// VisibleChanged handler is attached only afterwards. A visible DocumentForm has
        /// documentForm_VisibleChanged attached before showing, so its menus and handlers are
        /// added. A hidden one has it attached after the show and hide, so nothing is removed that
        /// was never added. Other pane types are ignored.
        /// </summary>
        public void RegisterDockContent(DockContent pane, DockState dockState, bool visible) {
            if (pane == null) throw new ArgumentNullException("pane");

            PluginForm pluginForm = pane as PluginForm;
            if (pluginForm != null) {
                ToolStripMenuItem menuItem = new ToolStripMenuItem(pluginForm.Text);
                menuItem.Checked = visible;
                menuItem.Tag = pluginForm;
                menuItem.Click += new EventHandler(pluginFormViewItem_Click);
                viewToolStripMenuItem.DropDownItems.Add(menuItem);

                pane.Show(dockPanel, dockState);
                if (!visible)
                    pane.Hide();

                pluginForm.VisibleChanged += new EventHandler(pluginForm_VisibleChanged);
            } else {
                DocumentForm documentForm = pane as DocumentForm;
                if (documentForm != null) {
                    if (visible) {
                        documentForm.VisibleChanged += new EventHandler(documentForm_VisibleChanged);
                        pane.Show(dockPanel, dockState);
                    } else {
                        // Shown once, as a plugin pane is, so it gets attached to the dock panel
                        // at the requested dock state.
                        pane.Show(dockPanel, dockState);
                        pane.Hide();
                        documentForm.VisibleChanged += new EventHandler(documentForm_VisibleChanged);
                    }
                }
            }
        }

        /// <summary>
        /// A delegate built anew for the same method and instance removes the subscription added in
        /// RegisterDockContent. Other pane types are left as they are.
        /// </summary>
        public void UnRegisterDockContent(DockContent pane) {
            if (pane == null) throw new ArgumentNullException("pane");
            // A shown document takes its menus and print handlers out as hiding it does; then it
            // is no longer followed.
            DocumentForm documentForm = pane as DocumentForm;
            if (documentForm != null) {
                if (documentForm.Visible)
                    documentForm.Hide();
                documentForm.VisibleChanged -= new EventHandler(documentForm_VisibleChanged);
            }
        }

        /// <summary>
        /// Walks menuTree from the top-level menu strip, reusing an item whose caption matches and
        /// otherwise inserting one at the matching entry of indexes, so indexes needs at least as
        /// many entries as menuTree. The action is added to the action list and bound to the last
        /// item of the path. With {"&amp;Tools", "Export"} and {2, 0}, Tools is reused and the
        /// action is bound to a new or existing Export item.
        /// </summary>
        public void RequestMenuAction(string[] menuTree, int[] indexes, Crad.Windows.Forms.Actions.Action action) {
            if (menuTree == null) throw new ArgumentNullException("menuTree");
            if (indexes == null) throw new ArgumentNullException("indexes");

            // Build up the complete tree structure
            ToolStripItemCollection items = menuStrip.Items;
            ToolStripMenuItem menu = null;
            for (int i = 0; i < menuTree.Length; i++) {
                menu = AddMenuItem(items, menuTree[i], indexes[i]);
                items = menu.DropDownItems;
            }

            actionList.Actions.Add(action);
            actionList.SetAction(menu, action);
        }

        /// <summary>
        /// Same path walk as RequestMenuAction; the caller gets the last item to fill itself, or
        /// null if menuTree is empty.
        /// </summary>
        public ToolStripMenuItem RequestMenuItem(string[] menuTree, int[] indexes) {
            if (menuTree == null) throw new ArgumentNullException("menuTree");
            if (indexes == null) throw new ArgumentNullException("indexes");

            // Build up the complete tree structure
            ToolStripItemCollection items = menuStrip.Items;
            ToolStripMenuItem menu = null;
            for (int i = 0; i < menuTree.Length; i++) {
                menu = AddMenuItem(items, menuTree[i], indexes[i]);
                items = menu.DropDownItems;
            }
            return menu;
        }

        /// <summary>
        /// Walks the path the same way, then inserts a separator at index in the last item's
        /// drop-down.
        /// </summary>
        public void RequestMenuSeparator(string[] menuTree, int[] indexes, int index) {
            if (menuTree == null) throw new ArgumentNullException("menuTree");
            if (indexes == null) throw new ArgumentNullException("indexes");

            // Build up the complete tree structure
            ToolStripItemCollection items = menuStrip.Items;
            ToolStripMenuItem menu = null;
            for (int i = 0; i < menuTree.Length; i++) {
                menu = AddMenuItem(items, menuTree[i], indexes[i]);
                items = menu.DropDownItems;
            }
            ToolStripSeparator separator = new ToolStripSeparator();
            menu.DropDownItems.Insert(index, separator);

        }

        #endregion

        #region Action Event Handlers
        // FILE MENU
        private void actionNewProject_Update(object sender, EventArgs e) {
            actionNewProject.Enabled = true;
        }

        /// <summary>
        /// Closes the current project and records it in the recent list before clearing the panes;
        /// a refused close leaves everything as it was. The new unsaved project is not added to the
        /// list, and the window takes its name as title.
        /// </summary>
        private void actionNewProject_Execute(object sender, EventArgs e) {
            string projectFileName;

            if (projectManager.CloseProject(out projectFileName)) {
                UpdateRecentProjects(projectFileName);
                ChildFormsClear();
                Project newProject = projectManager.NewProject();
                if (newProject != null) {
                    ChildFormsLoad(newProject);
                    Text = newProject.Name + " - Seldelio Integrated Engineering Tool";
                }
            }
        }

        private void actionOpenProject_Update(object sender, EventArgs e) {
            actionOpenProject.Enabled = true;
        }

        /// <summary>
        /// Same close-then-open order as New, using the parameterless OpenProject. A cancelled or
        /// failed open leaves no project loaded.
        /// </summary>
        private void actionOpenProject_Execute(object sender, EventArgs e) {
            string projectFileName;

            if (projectManager.CloseProject(out projectFileName)) {
                UpdateRecentProjects(projectFileName);
                ChildFormsClear();
                Project newProject = projectManager.OpenProject();
                if (newProject != null) {
                    ChildFormsLoad(newProject);
                    UpdateRecentProjects(newProject.FileName);
                    Text = MinimizeFileName(newProject.FileName, recentProjectFileNameMaxLength) + " - Seldelio Integrated Engineering Tool";
                }
            }
        }

        private void actionSaveProject_Update(object sender, EventArgs e) {
            // Save, Save As and Close stay disabled while no project is open or a file-tree node
            // caption is being edited.
            actionSaveProject.Enabled = (ActiveProject != null && !projectFileForm.IsEditingFileTreeNode);
        }

        /// <summary>
        /// Attached-file index files are written before the project itself; afterwards the project
        /// file goes to the top of the recent list and into the title.
        /// </summary>
        private void actionSaveProject_Execute(object sender, EventArgs e) {
            projectFileForm.SaveIndexFilesOfAttachedFiles();
            projectManager.SaveProject();
            UpdateRecentProjects(projectManager.ActiveProject.FileName);
            Text = MinimizeFileName(projectManager.ActiveProject.FileName, recentProjectFileNameMaxLength) + " - Seldelio Integrated Engineering Tool";
        }

        private void actionSaveAsProject_Update(object sender, EventArgs e) {
            actionSaveAsProject.Enabled = (ActiveProject != null && !projectFileForm.IsEditingFileTreeNode);
        }

        private void actionSaveAsProject_Execute(object sender, EventArgs e) {
            // As for Save, the attached-file index files are written first. The list and title
            // change only when Save As reports success.
            projectFileForm.SaveIndexFilesOfAttachedFiles();
            if (projectManager.SaveAsProject()) {
                UpdateRecentProjects(projectManager.ActiveProject.FileName);
                Text = MinimizeFileName(projectManager.ActiveProject.FileName, recentProjectFileNameMaxLength) + " - Seldelio Integrated Engineering Tool";
            }
        }

        private void actionCloseProject_Update(object sender, EventArgs e) {
            actionCloseProject.Enabled = (ActiveProject != null && !projectFileForm.IsEditingFileTreeNode);
        }

        /// <summary>
        /// The result is ignored here; only form closing acts on a refusal.
        /// </summary>
        private void actionCloseProject_Execute(object sender, EventArgs e) {
            CloseProject();
        }

        /// <summary>
        /// On success the panes are cleared, the closed path is recorded in the recent list, the
        /// title is reset and true is returned. False leaves everything in place and makes
        /// FrameworkForm_FormClosing cancel.
        /// </summary>
        private bool CloseProject() {
            string projectPath;
            // As for Save, the attached-file index files are written first, so that saving on
            // close keeps the descriptions.
            if (ActiveProject != null)
                projectFileForm.SaveIndexFilesOfAttachedFiles();
            if (projectManager.CloseProject(out projectPath)) {
                ChildFormsClear();
                UpdateRecentProjects(projectPath);
                Text = ValmemexProductName;
                return true;
            }
            return false;
        }

        private void actionPageSetup_Update(object sender, EventArgs e) {
            actionPageSetup.Enabled = false;
        }

        private void actionPageSetup_Execute(object sender, EventArgs e) {
        }

        private void actionPrintPreview_Update(object sender, EventArgs e) {
            actionPrintPreview.Enabled = false;
        }

        private void actionPrintPreview_Execute(object sender, EventArgs e) {
        }

        private void actionPrint_Update(object sender, EventArgs e) {
            actionPrint.Enabled = false;
        }

        private void actionPrint_Execute(object sender, EventArgs e) {
        }

        // HELP MENU
        private void actionAbout_Execute(object sender, EventArgs e) {
            // The about box lists the loaded plug-ins from the container.
            FrameworkAboutForm aboutForm = new FrameworkAboutForm();
            aboutForm.ApplicationName = ValmemexProductName;
            aboutForm.DisplayPluginsInfo(pluginContainer);
            aboutForm.ShowDialog();
        }

        /// <summary>
        /// Opens help\&lt;language&gt;.chm under frameworkDataPath for the stored language, e.g.
        /// help\de.chm.
        /// </summary>
        private void actionHelpValmemex_Execute(object sender, EventArgs e) {
            String infoPath = Path.Combine(frameworkDataPath, "help");
            string language = FrameworkFormSettings.Default.Language;
            infoPath = Path.Combine(infoPath, language + ".chm");
            Help.ShowHelp(this, infoPath);
        }
        #endregion

        #region Framework Host Members

        /// <summary>
        /// RequestNetwork and ExploreNetwork are both answered by the network manager, which writes
        /// its reply into the same args.
        /// </summary>
        private void RequestNetwork(FrameworkEventArgs args) {
            networkManager.Request(this, args);
        }

        private void ExploreNetwork(FrameworkEventArgs args) {
            networkManager.Request(this, args);
        }

        /// <summary>
        /// Adds a device of the requested type through the device pane. Payload goes in as a
        /// DeviceType and comes back as the new Device or null, with Result telling which.
        /// </summary>
        private void CreateDevice(FrameworkEventArgs args) {
            DeviceType deviceType = args.Payload as DeviceType;
            Device device = projectDeviceForm.AddDevice(deviceType);
            args.Payload = device;
            if (device != null)
                args.Result = Result.Success;
            else
                args.Result = Result.Failed;
        }

        /// <summary>
        /// Entry point for requests addressed to the framework. Anything that is not a
        /// FrameworkEventArgs returns with nothing set, and unknown commands are marked Ignored.
        /// </summary>
        internal void Request(object sender, EventArgs e) {
            FrameworkEventArgs fwe = e as FrameworkEventArgs;
            if (fwe == null)
                return;

            switch (fwe.Command) {
                case Command.RequestNetwork:
                    RequestNetwork(fwe);
                    break;
                case Command.ExploreNetwork:
                    ExploreNetwork(fwe);
                    break;
                case Command.CreateDevice:
                    CreateDevice(fwe);
                    break;
                default:
                    fwe.Result = Result.Ignored;
                    break;
            }
        }
        #endregion

        #region C3 communication options preselect

        private void changeAllC3ToTCPCommunicationToolStripMenuItem_Click(object sender, EventArgs e) {
            GUI_PreselectC3Communication();
        }

        /// <summary>
        /// Lets the user pick a communication mode in the dialog and, on OK with a project open,
        /// applies it to all devices of the active project; otherwise nothing is written.
        /// </summary>
        public void GUI_PreselectC3Communication() {
            frmC3_Comm c3 = new frmC3_Comm() ;
            if (c3.ShowDialog() == DialogResult.OK && this.ActiveProject != null) {
                COM_SelectC3Communication(this.ActiveProject.Devices,
                                          c3.COMM_GetSelectedMode(),
                                          c3.COMM_GetSelectedComX(),
                                          c3.TCP_PresetIpStr,
                                          c3.TCP_ValidIpStr);
            }
        }

		/// <summary>
		/// Writes a communication mode into each device's ini file; modes other than 1 and 3 write
		/// nothing, and devices without an ini file are skipped. Mode 1 also stores the port number
		/// when it is above zero. Mode 3 with presettcp replaces the first three parts of the
		/// stored IP address with those of validipstr. Each changed device gets a new
		/// CommunicationInfo text. The foreach casts every list item to Device.
		/// </summary>
		public static void COM_SelectC3Communication(ICollection deviceList, int comid, int comportno, bool presettcp, string validipstr) {
            if (comid == 1 || comid == 3) {
                foreach (Device device in deviceList) {
                    Debug.WriteLine(device.DeviceType.Name);
                    C3_Inifile ini = new C3_Inifile(device.AbsolutePath);
                    if (ini.IniFileExists) {
                        // set mode
                        ini.INI_WrInt("COM", "KOMMODE", comid);

                        if (comid == 1) {
                            // rs232 - set comd port
                            if (comportno > 0) {
                                ini.INI_WrInt("COM", "COMPORTNO", comportno);
                            }
                        }
                        if (comid == 3) {
                            if (presettcp) {
                                // tcp - set ip-adress 
                                ini.INI_WrStr("COM", "IPADR", TCP_CombineIpStr(validipstr, ini.INI_RdStr("COM", "IPADR", "")));
                            }
                        }
                        // update Communication column in Project - Tab
                        device.CommunicationInfo = COM_GetCommunication(comid, ini);
                    }
                }
            } else {
                Debug.WriteLine("No C3 comm selection !");
            }
        }

        /// <summary>
        /// retrieves the last written communication mode of the device to be displayed in the seldelio-valmemex device window
        /// </summary>
        /// <param name="device">current device</param>
        /// <param name="defaultstr">returned when no valid communication mode is found</param>
        public static string COM_GetCommunication(Device device, string defaultstr) {
            // Returns defaultstr when the device has no ini file, or when KOMMODE is missing (read
            // as -1) or below 1; otherwise the overload below builds the text.
            C3_Inifile ini = new C3_Inifile(device.AbsolutePath);
            if (!ini.IniFileExists)
                return defaultstr;
            int mode = ini.INI_RdInt("COM", "KOMMODE", -1);
            if (mode < 1)
                return defaultstr;  // no valid comm!
            return COM_GetCommunication(mode, ini);
        }

        /// <summary>
        /// builds the communiation info for the seldelio-valmemex device window
        /// </summary>
        /// <param name="comID">communication mode</param>
        /// <param name="ini">ini file of the device</param>
        public static string COM_GetCommunication(int comID, C3_Inifile ini) {
            // Builds the display text from the ini values. Mode 3 gives TCP/IP, the address, two
            // spaces and the port, plus GATEWAY ADR n when the gateway flag is 1 and the address
            // is above zero. Any other mode gives COM and the port number, e.g. COM4 ADR 2, or
            // COM4 with a trailing space when no address is set. The address and port are read
            // with ? as default.
            string resultstr = "COM";
            int comport = ini.INI_RdInt("COM", "ComPortNo", 0);
            int adr = ini.INI_RdInt("RS485ADR", 0);
            string ip = ini.INI_RdStr("IPADR", "?");
            string port = ini.INI_RdStr("tcpport", "?");
            bool isgateway = (ini.INI_RdInt("Gateway", 0) == 1);
            string comportstr = comport.ToString();

            if (comID == 3) {
                resultstr = string.Format("TCP/IP {0}  {1}", ip, port);
                if (isgateway) {
                    if (adr > 0) {
                        resultstr = string.Format("{0} GATEWAY ADR {1}", resultstr, adr);
                    }
                }
                return resultstr;
            } else {
                if (adr > 0) {
                    return string.Format("{0}{1} ADR {2}", resultstr, comportstr, adr);
                } else {
                    return string.Format("{0}{1} ", resultstr, comportstr);
                }
            }
        }

		/// <summary>
		/// combines the first 3 bytes of a given IP-address with ip address string taken from the ini-file
		/// </summary>
		/// <param name="first3byte">first_3_byte_of_IP_address</param>
		/// <param name="ipstr">IP_address_string_from_iniFile</param>
		public static string TCP_CombineIpStr(string first3byte, string ipstr) {
			string resultstr;

			try {
				IPAddress ip1 = IPAddress.Parse(first3byte);
				Byte[] bytes1 = ip1.GetAddressBytes();
				IPAddress ip2 = IPAddress.Parse(ipstr);
				Byte[] bytes2 = ip2.GetAddressBytes();
				resultstr = String.Format("{0}.{1}.{2}.{3}", bytes1[0], bytes1[1], bytes1[2], bytes2[3]);
			} catch {
				return ipstr; // on error return IP address string from file
			}
			return resultstr;
		}

		/// <summary>
		/// retrieves the version info of device/inifile
		/// </summary>
		/// <param name="device">current device</param>
		public static string FW_GetVersionInfo(Device device) {
			// Returns n/a when the ini file is missing; otherwise the FWP value of the Device
			// section, also n/a when that is absent.
			C3_Inifile ini = new C3_Inifile(device.AbsolutePath);
			if (!ini.IniFileExists)
				return "n/a";
			return ini.INI_RdStr("Device", "FWP", "n/a");
		}
		#endregion

        /// <summary>
        /// Releases the designer components, then the form's own resources.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the menus with their action bindings, the dock panel inside the tool
        /// strip container, the status strip, and the Load, FormClosing and FormClosed handlers
        /// that drive start-up and shutdown. The form is created as an MDI container, and
        /// InitializeApplication turns that off on Mono after this runs.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrameworkForm));
            this.dockPanel = new DockPanel();
            this.menuStrip = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.newProjectToolStripMenuItem = new ToolStripMenuItem();
            this.openProjectToolStripMenuItem = new ToolStripMenuItem();
            this.saveProjectToolStripMenuItem = new ToolStripMenuItem();
            this.saveAsProjectToolStripMenuItem = new ToolStripMenuItem();
            this.closeProjectToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.recentProjectToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.pageSetupToolStripMenuItem = new ToolStripMenuItem();
            this.printPreviewToolStripMenuItem = new ToolStripMenuItem();
            this.printToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.exitToolStripMenuItem = new ToolStripMenuItem();
            this.viewToolStripMenuItem = new ToolStripMenuItem();
            this.deviceToolStripMenuItem = new ToolStripMenuItem();
            this.toolsToolStripMenuItem = new ToolStripMenuItem();
            this.optionsToolStripMenuItem = new ToolStripMenuItem();
            this.optionCompax3 = new ToolStripMenuItem();
            this.changeAllC3ToTCPCommunicationToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.helpToolStripMenuItem = new ToolStripMenuItem();
            this.helpToolStripMenuItem1 = new ToolStripMenuItem();
            this.helpPluginsToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.aboutToolStripMenuItem = new ToolStripMenuItem();
            this.actionList = new ActionList();
            this.actionNewProject = new Crad.Windows.Forms.Actions.Action();
            this.actionOpenProject = new Crad.Windows.Forms.Actions.Action();
            this.actionSaveProject = new Crad.Windows.Forms.Actions.Action();
            this.actionSaveAsProject = new Crad.Windows.Forms.Actions.Action();
            this.actionCloseProject = new Crad.Windows.Forms.Actions.Action();
            this.actionPageSetup = new Crad.Windows.Forms.Actions.Action();
            this.actionPrintPreview = new Crad.Windows.Forms.Actions.Action();
            this.actionPrint = new Crad.Windows.Forms.Actions.Action();
            this.actionHelpValmemex = new Crad.Windows.Forms.Actions.Action();
            this.actionAbout = new Crad.Windows.Forms.Actions.Action();
            this.toolStripContainer = new ToolStripContainer();
            this.statusStrip = new StatusStrip();
            this.menuStrip.SuspendLayout();
            ((ISupportInitialize)(this.actionList)).BeginInit();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // dockPanel
            // 
            this.dockPanel.ActiveAutoHideContent = null;
            this.dockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dockPanel.DocumentStyle = DocumentStyle.DockingWindow;
            this.dockPanel.Theme = new Seldelio.Stubs.DockPanelTheme.PlainTheme();
            this.dockPanel.Font = new Font("Tahoma", 11F, FontStyle.Regular, GraphicsUnit.World, ((byte)(0)));
            this.dockPanel.Location = new Point(0, 0);
            this.dockPanel.Name = "dockPanel";
            this.dockPanel.Size = new Size(840, 443);
            this.dockPanel.TabIndex = 7;
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.deviceToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip.Location = new Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new Size(840, 24);
            this.menuStrip.TabIndex = 9;
            this.menuStrip.Text = "menuStrip";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.newProjectToolStripMenuItem,
            this.openProjectToolStripMenuItem,
            this.saveProjectToolStripMenuItem,
            this.saveAsProjectToolStripMenuItem,
            this.closeProjectToolStripMenuItem,
            this.toolStripSeparator2,
            this.recentProjectToolStripMenuItem,
            this.toolStripSeparator3,
            this.pageSetupToolStripMenuItem,
            this.printPreviewToolStripMenuItem,
            this.printToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // newProjectToolStripMenuItem
            // 
            this.actionList.SetAction(this.newProjectToolStripMenuItem, this.actionNewProject);
            this.newProjectToolStripMenuItem.Image = ((Image)(resources.GetObject("newProjectToolStripMenuItem.Image")));
            this.newProjectToolStripMenuItem.ImageTransparentColor = Color.Fuchsia;
            this.newProjectToolStripMenuItem.Name = "newProjectToolStripMenuItem";
            this.newProjectToolStripMenuItem.Size = new Size(163, 22);
            this.newProjectToolStripMenuItem.Text = "New Project";
            // 
            // openProjectToolStripMenuItem
            // 
            this.actionList.SetAction(this.openProjectToolStripMenuItem, this.actionOpenProject);
            this.openProjectToolStripMenuItem.Image = ((Image)(resources.GetObject("openProjectToolStripMenuItem.Image")));
            this.openProjectToolStripMenuItem.ImageTransparentColor = Color.Fuchsia;
            this.openProjectToolStripMenuItem.Name = "openProjectToolStripMenuItem";
            this.openProjectToolStripMenuItem.Size = new Size(163, 22);
            this.openProjectToolStripMenuItem.Text = "Open Project...";
            // 
            // saveProjectToolStripMenuItem
            // 
            this.actionList.SetAction(this.saveProjectToolStripMenuItem, this.actionSaveProject);
            this.saveProjectToolStripMenuItem.Image = ((Image)(resources.GetObject("saveProjectToolStripMenuItem.Image")));
            this.saveProjectToolStripMenuItem.Name = "saveProjectToolStripMenuItem";
            this.saveProjectToolStripMenuItem.Size = new Size(163, 22);
            this.saveProjectToolStripMenuItem.Text = "Save Project";
            // 
            // saveAsProjectToolStripMenuItem
            // 
            this.actionList.SetAction(this.saveAsProjectToolStripMenuItem, this.actionSaveAsProject);
            this.saveAsProjectToolStripMenuItem.Name = "saveAsProjectToolStripMenuItem";
            this.saveAsProjectToolStripMenuItem.Size = new Size(163, 22);
            this.saveAsProjectToolStripMenuItem.Text = "Save Project As...";
            // 
            // closeProjectToolStripMenuItem
            // 
            this.actionList.SetAction(this.closeProjectToolStripMenuItem, this.actionCloseProject);
            this.closeProjectToolStripMenuItem.Image = ((Image)(resources.GetObject("closeProjectToolStripMenuItem.Image")));
            this.closeProjectToolStripMenuItem.ImageTransparentColor = Color.Fuchsia;
            this.closeProjectToolStripMenuItem.Name = "closeProjectToolStripMenuItem";
            this.closeProjectToolStripMenuItem.Size = new Size(163, 22);
            this.closeProjectToolStripMenuItem.Text = "Close Project";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(160, 6);
            // 
            // recentProjectToolStripMenuItem
            // 
            this.recentProjectToolStripMenuItem.Name = "recentProjectToolStripMenuItem";
            this.recentProjectToolStripMenuItem.Size = new Size(163, 22);
            this.recentProjectToolStripMenuItem.Text = "Recent Project";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(160, 6);
            // 
            // pageSetupToolStripMenuItem
            // 
            this.actionList.SetAction(this.pageSetupToolStripMenuItem, this.actionPageSetup);
            this.pageSetupToolStripMenuItem.Enabled = false;
            this.pageSetupToolStripMenuItem.Image = ((Image)(resources.GetObject("pageSetupToolStripMenuItem.Image")));
            this.pageSetupToolStripMenuItem.ImageTransparentColor = Color.Fuchsia;
            this.pageSetupToolStripMenuItem.Name = "pageSetupToolStripMenuItem";
            this.pageSetupToolStripMenuItem.Size = new Size(163, 22);
            this.pageSetupToolStripMenuItem.Text = "Page Setup...";
            // 
            // printPreviewToolStripMenuItem
            // 
            this.actionList.SetAction(this.printPreviewToolStripMenuItem, this.actionPrintPreview);
            this.printPreviewToolStripMenuItem.Enabled = false;
            this.printPreviewToolStripMenuItem.Image = ((Image)(resources.GetObject("printPreviewToolStripMenuItem.Image")));
            this.printPreviewToolStripMenuItem.ImageTransparentColor = Color.Fuchsia;
            this.printPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
            this.printPreviewToolStripMenuItem.Size = new Size(163, 22);
            this.printPreviewToolStripMenuItem.Text = "Print Preview...";
            // 
            // printToolStripMenuItem
            // 
            this.actionList.SetAction(this.printToolStripMenuItem, this.actionPrint);
            this.printToolStripMenuItem.Enabled = false;
            this.printToolStripMenuItem.Image = ((Image)(resources.GetObject("printToolStripMenuItem.Image")));
            this.printToolStripMenuItem.ImageTransparentColor = Color.Fuchsia;
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.Size = new Size(163, 22);
            this.printToolStripMenuItem.Text = "Print...";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(160, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = ((Image)(resources.GetObject("exitToolStripMenuItem.Image")));
            this.exitToolStripMenuItem.ImageTransparentColor = Color.Fuchsia;
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new Size(163, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new Size(44, 20);
            this.viewToolStripMenuItem.Text = "&View";
            // 
            // deviceToolStripMenuItem
            // 
            this.deviceToolStripMenuItem.Name = "deviceToolStripMenuItem";
            this.deviceToolStripMenuItem.Size = new Size(54, 20);
            this.deviceToolStripMenuItem.Text = "&Device";
            this.deviceToolStripMenuItem.Visible = false;
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.optionsToolStripMenuItem,
            this.optionCompax3});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new Size(47, 20);
            this.toolsToolStripMenuItem.Text = "&Tools";
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new Size(180, 22);
            this.optionsToolStripMenuItem.Text = "&Options...";
            this.optionsToolStripMenuItem.Click += new EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // optionCompax3
            // 
            this.optionCompax3.DropDownItems.AddRange(new ToolStripItem[] {
            this.changeAllC3ToTCPCommunicationToolStripMenuItem,
            this.toolStripMenuItem1});
            this.optionCompax3.Image = Resources.Cpx3MV;
            this.optionCompax3.Name = "optionCompax3";
            this.optionCompax3.Size = new Size(180, 22);
            this.optionCompax3.Text = "C3 Options";
            // 
            // changeAllC3ToTCPCommunicationToolStripMenuItem
            // 
            this.changeAllC3ToTCPCommunicationToolStripMenuItem.Name = "changeAllC3ToTCPCommunicationToolStripMenuItem";
            this.changeAllC3ToTCPCommunicationToolStripMenuItem.Size = new Size(269, 22);
            this.changeAllC3ToTCPCommunicationToolStripMenuItem.Text = "Change all C3 communication mode";
            this.changeAllC3ToTCPCommunicationToolStripMenuItem.Click += new EventHandler(this.changeAllC3ToTCPCommunicationToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new Size(266, 6);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Alignment = ToolStripItemAlignment.Right;
            this.helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.helpToolStripMenuItem1,
            this.helpPluginsToolStripMenuItem,
            this.toolStripSeparator4,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new Size(44, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // helpToolStripMenuItem1
            // 
            this.actionList.SetAction(this.helpToolStripMenuItem1, this.actionHelpValmemex);
            this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
            this.helpToolStripMenuItem1.Size = new Size(150, 22);
            this.helpToolStripMenuItem1.Text = "Help Contents";
            // 
            // helpPluginsToolStripMenuItem
            // 
            this.helpPluginsToolStripMenuItem.Name = "helpPluginsToolStripMenuItem";
            this.helpPluginsToolStripMenuItem.Size = new Size(150, 22);
            this.helpPluginsToolStripMenuItem.Text = "Help Plugins";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new Size(147, 6);
            // 
            // aboutToolStripMenuItem
            // 
            this.actionList.SetAction(this.aboutToolStripMenuItem, this.actionAbout);
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new Size(150, 22);
            this.aboutToolStripMenuItem.Text = "About...";
            // 
            // actionList
            // 
            this.actionList.Actions.Add(this.actionAbout);
            this.actionList.Actions.Add(this.actionNewProject);
            this.actionList.Actions.Add(this.actionOpenProject);
            this.actionList.Actions.Add(this.actionSaveProject);
            this.actionList.Actions.Add(this.actionSaveAsProject);
            this.actionList.Actions.Add(this.actionCloseProject);
            this.actionList.Actions.Add(this.actionPageSetup);
            this.actionList.Actions.Add(this.actionPrintPreview);
            this.actionList.Actions.Add(this.actionPrint);
            this.actionList.Actions.Add(this.actionHelpValmemex);
            this.actionList.ContainerControl = null;
            // 
            // actionNewProject
            // 
            this.actionNewProject.Text = "New Project";
            this.actionNewProject.Execute += new EventHandler(this.actionNewProject_Execute);
            this.actionNewProject.Update += new EventHandler(this.actionNewProject_Update);
            // 
            // actionOpenProject
            // 
            this.actionOpenProject.Text = "Open Project...";
            this.actionOpenProject.Execute += new EventHandler(this.actionOpenProject_Execute);
            this.actionOpenProject.Update += new EventHandler(this.actionOpenProject_Update);
            // 
            // actionSaveProject
            // 
            this.actionSaveProject.Image = ((Image)(resources.GetObject("actionSaveProject.Image")));
            this.actionSaveProject.Text = "Save Project";
            this.actionSaveProject.Execute += new EventHandler(this.actionSaveProject_Execute);
            this.actionSaveProject.Update += new EventHandler(this.actionSaveProject_Update);
            // 
            // actionSaveAsProject
            // 
            this.actionSaveAsProject.Text = "Save Project As...";
            this.actionSaveAsProject.Execute += new EventHandler(this.actionSaveAsProject_Execute);
            this.actionSaveAsProject.Update += new EventHandler(this.actionSaveAsProject_Update);
            // 
            // actionCloseProject
            // 
            this.actionCloseProject.Text = "Close Project";
            this.actionCloseProject.Execute += new EventHandler(this.actionCloseProject_Execute);
            this.actionCloseProject.Update += new EventHandler(this.actionCloseProject_Update);
            // 
            // actionPageSetup
            // 
            this.actionPageSetup.Enabled = false;
            this.actionPageSetup.Text = "Page Setup...";
            this.actionPageSetup.Execute += new EventHandler(this.actionPageSetup_Execute);
            this.actionPageSetup.Update += new EventHandler(this.actionPageSetup_Update);
            // 
            // actionPrintPreview
            // 
            this.actionPrintPreview.Enabled = false;
            this.actionPrintPreview.Text = "Print Preview...";
            this.actionPrintPreview.Execute += new EventHandler(this.actionPrintPreview_Execute);
            this.actionPrintPreview.Update += new EventHandler(this.actionPrintPreview_Update);
            // 
            // actionPrint
            // 
            this.actionPrint.Enabled = false;
            this.actionPrint.Text = "Print...";
            this.actionPrint.Execute += new EventHandler(this.actionPrint_Execute);
            this.actionPrint.Update += new EventHandler(this.actionPrint_Update);
            // 
            // actionHelpValmemex
            // 
            this.actionHelpValmemex.Text = "Help Contents";
            this.actionHelpValmemex.Execute += new EventHandler(this.actionHelpValmemex_Execute);
            // 
            // actionAbout
            // 
            this.actionAbout.Text = "About...";
            this.actionAbout.ToolTipText = "About ...";
            this.actionAbout.Execute += new EventHandler(this.actionAbout_Execute);
            // 
            // toolStripContainer
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.dockPanel);
            this.toolStripContainer.ContentPanel.Size = new Size(840, 443);
            this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer.Location = new Point(0, 24);
            this.toolStripContainer.Name = "toolStripContainer";
            this.toolStripContainer.Size = new Size(840, 468);
            this.toolStripContainer.TabIndex = 11;
            this.toolStripContainer.Text = "toolStripContainer1";
            // 
            // statusStrip
            // 
            this.statusStrip.Location = new Point(0, 492);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new Size(840, 22);
            this.statusStrip.TabIndex = 5;
            this.statusStrip.Text = "statusStrip1";
            // 
            // FrameworkForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(840, 514);
            this.Controls.Add(this.toolStripContainer);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "FrameworkForm";
            this.Text = "Seldelio Integrated Engineering Tool";
            this.FormClosing += new FormClosingEventHandler(this.FrameworkForm_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.FrameworkForm_FormClosed);
            this.Load += new EventHandler(this.FrameworkForm_Load);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            ((ISupportInitialize)(this.actionList)).EndInit();
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// en-US number formatting for numbers turned into text, such as the process ID in the temp
        /// path and the placeholder captions of recent-project slots.
        /// </summary>
        private static CultureInfo EnUsCI = new CultureInfo("en-US");
        private static NumberFormatInfo EnUsNFI = EnUsCI.NumberFormat;
	}
}
