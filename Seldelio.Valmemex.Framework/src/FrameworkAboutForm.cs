/*
 * Builds the About dialog: title, heading, version line and a list of loaded plug-ins. All texts
 * go through PluginManager.GetUIText in UpdateUILocal, which runs after InitializeComponent, on
 * each ApplicationName change and on UpdateUI, so the title follows the current name and language.
 * The list stays empty until the owner calls DisplayPluginsInfo, which rebuilds it from the
 * container's plug-ins. The OK button is both accept and cancel button and returns
 * DialogResult.OK, so Enter and Esc both close the dialog.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Seldelio.Valmemex.Framework
{
    /// <summary>
    /// Help > About: the application's name and version and the list of loaded plug-ins.
    /// </summary>
    public class FrameworkAboutForm : System.Windows.Forms.Form, IUpdateable
    {
        #region Text

        private const int TEXT_UI_About_ID = 310;
        private const string TEXT_UI_About = "About";
        /// <summary>
        /// This id serves both the version label and the version column header.
        /// </summary>
        private const int TEXT_UI_Version_ID = 311;
        private const string TEXT_UI_Version = "Version";
        private const int TEXT_UI_Plugins_ID = 312;
        private const string TEXT_UI_Plugins = "Loaded plug-ins:";
        private const int TEXT_UI_PluginName_ID = 313;
        private const string TEXT_UI_PluginName = "Plug-in";
        private const int TEXT_UI_PluginFile_ID = 314;
        private const string TEXT_UI_PluginFile = "File";
        private const int TEXT_UI_ButtonOK_ID = 801;
        private const string TEXT_UI_ButtonOK = "OK";

        #endregion Text

        #region Fields

        /// <summary>
        /// Never null, since the setter maps null to "", so UpdateUILocal reads Length without
        /// checking.
        /// </summary>
        private string applicationName = "";
        private System.Windows.Forms.Label labelApplicationName;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelPlugins;
        private System.Windows.Forms.ListView listViewPlugins;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private System.Windows.Forms.ColumnHeader columnHeaderVersion;
        private System.Windows.Forms.ColumnHeader columnHeaderFile;
        private System.Windows.Forms.Button buttonOK;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion Fields

        #region Constructor

        public FrameworkAboutForm()
        {
            InitializeComponent();
            // Must follow InitializeComponent, as it writes to the controls created there.
            UpdateUILocal();
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Shown in the title bar and as the heading.
        /// </summary>
        public string ApplicationName
        {
            get {return applicationName;}
            set
            {
                applicationName = (value == null) ? "" : value;
                UpdateUILocal();
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Lists each loaded plug-in with the version and file of its assembly.
        /// </summary>
        public void DisplayPluginsInfo(PluginContainer pluginContainer)
        {
            // Cleared before the null check, so a null container leaves an empty list and repeated
            // calls don't duplicate rows.
            listViewPlugins.Items.Clear();
            if (pluginContainer == null)
                return;

            foreach (Plugin plugin in pluginContainer.Plugins)
            {
                ListViewItem item = new ListViewItem(plugin.Name);
                Assembly assembly = plugin.ParentAssembly;
                // A plug-in without ParentAssembly gets a row with only its name; the version and
                // file columns stay blank.
                if (assembly != null)
                {
                    // The plug-in assembly's own version, unlike labelVersion, which shows the
                    // executing assembly's version.
                    item.SubItems.Add(assembly.GetName().Version.ToString());
                    // The manifest module's name is a file name without its folder.
                    item.SubItems.Add(assembly.ManifestModule.Name);
                }
                item.Tag = plugin;
                listViewPlugins.Items.Add(item);
            }
        }

        private void UpdateUILocal()
        {
            string about = PluginManager.GetUIText(TEXT_UI_About_ID, TEXT_UI_About);
            // Example: about "About" and name "Valmemex" give "About Valmemex"; an empty name
            // gives just "About".
            this.Text = (applicationName.Length > 0) ? about + " " + applicationName : about;
            labelApplicationName.Text = applicationName;
            // GetExecutingAssembly is the assembly holding this form, so this is the framework's
            // version, not necessarily the started program's.
            labelVersion.Text = PluginManager.GetUIText(TEXT_UI_Version_ID, TEXT_UI_Version) + " " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            labelPlugins.Text = PluginManager.GetUIText(TEXT_UI_Plugins_ID, TEXT_UI_Plugins);
            columnHeaderName.Text = PluginManager.GetUIText(TEXT_UI_PluginName_ID, TEXT_UI_PluginName);
            columnHeaderVersion.Text = PluginManager.GetUIText(TEXT_UI_Version_ID, TEXT_UI_Version);
            columnHeaderFile.Text = PluginManager.GetUIText(TEXT_UI_PluginFile_ID, TEXT_UI_PluginFile);
            buttonOK.Text = PluginManager.GetUIText(TEXT_UI_ButtonOK_ID, TEXT_UI_ButtonOK);
        }

        /// <summary>
        /// IUpdateable implementation
        /// </summary>
        public void UpdateUI()
        {
            UpdateUILocal();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion Methods

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelApplicationName = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelPlugins = new System.Windows.Forms.Label();
            this.listViewPlugins = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderVersion = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderFile = new System.Windows.Forms.ColumnHeader();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelApplicationName
            // 
            this.labelApplicationName.AutoSize = true;
            this.labelApplicationName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelApplicationName.Location = new System.Drawing.Point(12, 12);
            this.labelApplicationName.Name = "labelApplicationName";
            this.labelApplicationName.Size = new System.Drawing.Size(0, 16);
            this.labelApplicationName.TabIndex = 0;
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new System.Drawing.Point(12, 36);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(42, 13);
            this.labelVersion.TabIndex = 1;
            this.labelVersion.Text = TEXT_UI_Version;
            // 
            // labelPlugins
            // 
            this.labelPlugins.AutoSize = true;
            this.labelPlugins.Location = new System.Drawing.Point(12, 64);
            this.labelPlugins.Name = "labelPlugins";
            this.labelPlugins.Size = new System.Drawing.Size(85, 13);
            this.labelPlugins.TabIndex = 2;
            this.labelPlugins.Text = TEXT_UI_Plugins;
            // 
            // listViewPlugins
            // 
            this.listViewPlugins.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewPlugins.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderVersion,
            this.columnHeaderFile});
            this.listViewPlugins.FullRowSelect = true;
            this.listViewPlugins.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewPlugins.Location = new System.Drawing.Point(12, 82);
            this.listViewPlugins.MultiSelect = false;
            this.listViewPlugins.Name = "listViewPlugins";
            this.listViewPlugins.Size = new System.Drawing.Size(396, 130);
            this.listViewPlugins.TabIndex = 3;
            this.listViewPlugins.UseCompatibleStateImageBehavior = false;
            this.listViewPlugins.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = TEXT_UI_PluginName;
            this.columnHeaderName.Width = 160;
            // 
            // columnHeaderVersion
            // 
            this.columnHeaderVersion.Text = TEXT_UI_Version;
            this.columnHeaderVersion.Width = 80;
            // 
            // columnHeaderFile
            // 
            this.columnHeaderFile.Text = TEXT_UI_PluginFile;
            this.columnHeaderFile.Width = 150;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(333, 222);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 4;
            this.buttonOK.Text = TEXT_UI_ButtonOK;
            // 
            // FrameworkAboutForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonOK;
            this.ClientSize = new System.Drawing.Size(420, 257);
            this.Controls.Add(this.labelApplicationName);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelPlugins);
            this.Controls.Add(this.listViewPlugins);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrameworkAboutForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = TEXT_UI_About;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
