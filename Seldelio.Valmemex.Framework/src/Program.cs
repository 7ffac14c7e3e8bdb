/*
 * Starts the desktop application and models a device node: Modul ties a node number to its parent
 * Network and holds the node's family, version and revision strings. Each Modul operation hands
 * itself to that Network, so the Network does all communication for the node. ModulInfoForm shows
 * one Modul's identity strings in read-only boxes, under labels that PluginManager localizes. The
 * form must be constructed before its Modul property is set, because the setter writes into
 * controls that InitializeComponent creates.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Seldelio.Valmemex.Framework;

namespace Seldelio.Valmemex.Framework {
    static class Program {
        /// <summary>
        /// The main entry point: opens the main window, with an optional project file to open.
        /// </summary>
        [STAThread]
        static void Main(string[] args) {
            // Run blocks until the main window closes, and the command-line arguments go to
            // FrameworkForm unchanged.
            Application.Run(new FrameworkForm(args));
        }
    }

    /// <summary>
    /// Keeps no connection state of its own: every read, write or command is forwarded to the
    /// parent network together with this instance.
    /// </summary>
    public class Modul {
        private Network parentNetwork;
        private int nodeId;

        public Network Network {
            get {
                return parentNetwork;
            }
        }

        public int NetId {
            get {
                // Nothing guards this read, so a Modul built with a null network throws
                // NullReferenceException here.
                return parentNetwork.NetId;
            }
        }

        public int NodeId {
            get {
                return nodeId;
            }
            set {
                nodeId = value;
            }
        }

        public string Family {
            get {
                return family;
            }
            set {
                family = value;
            }
        }

        public string Version {
            get {
                return version;
            }
            set {
                version = value;
            }
        }

        public string Revision {
            get {
                return revision;
            }
            set {
                revision = value;
            }
        }

        public string Name {
            get {
                // The three strings are joined as-is, e.g. family "Drive", version "2", revision
                // "5" gives "Drive v2.5"; before any info is set it yields " v.".
                return family + " v" + version + "." + revision;
            }
        }

        /// <summary>
        /// Start as empty strings rather than null, so Name and the info form have text to show
        /// before the module info is filled in.
        /// </summary>
        private string family = "";
        private string version = "";
        private string revision = "";

        public Modul( Network parentNetwork, int nodeId ) {
            this.parentNetwork = parentNetwork;
            this.nodeId = nodeId;
        }

        /// <summary>
        /// reads value of parameter from module
        /// </summary>
        public void ReadParameter( IParameter parameter, IMessenger messenger ) {
            // Passing this lets the Network address the right node and reach the net ID through
            // it.
            parentNetwork.ReadParameter( this, parameter, messenger );
        }

        /// <summary>
        /// writes value of parameter to module
        /// </summary>
        public void WriteParameter( IParameter parameter, IMessenger messenger ) {
            parentNetwork.WriteParameter( this, parameter, messenger );
        }

        /// <summary>
        /// reads values of parameters from module
        /// </summary>
        public void ReadParameterSet( System.Collections.ICollection parameterList, IMessenger messenger ) {
            parentNetwork.ReadParameterSet( this, parameterList, messenger );
        }

        /// <summary>
        /// writes values of parameters to module
        /// </summary>
        public void WriteParameterSet( System.Collections.ICollection parameterList, IMessenger messenger ) {
            parentNetwork.WriteParameterSet( this, parameterList, messenger );
        }

        /// <summary>
        /// gets family info from module
        /// </summary>
        public void GetModuleInfo() {
            // Unlike the other calls, this passes no messenger and returns nothing, so any result
            // must come back through the network.
            parentNetwork.GetModuleInfo( this );
        }

        /// <summary>
        /// send a command to the module
        /// </summary>
        public string SendCommand( ModuleCommand command, IMessenger messenger ) {
            // Returns the network's reply string unchanged.
            return parentNetwork.SendCommand( this, command, messenger );
        }
    }

    public class ModulInfoForm : Form, IUpdateable {
        /// <summary>
        /// Each ID pairs with an English fallback that GetMSGText receives alongside it.
        /// </summary>
        private const int TEXT_UI_Title_ID = 650;
        private const string TEXT_UI_Title = "Module Information";
        private const int TEXT_UI_Family_ID = 651;
        private const string TEXT_UI_Family = "Family";
        private const int TEXT_UI_Version_ID = 652;
        private const string TEXT_UI_Version = "Version";
        private const int TEXT_UI_Revision_ID = 653;
        private const string TEXT_UI_Revision = "Revision";
        private const int TEXT_UI_Close_ID = 654;
        private const string TEXT_UI_Close = "Close";

        private Modul modul;

        public Modul Modul {
            get {
                return modul;
            }
            set {
                // The values are copied once, so later changes on the Modul show only after the
                // property is set again; a null value throws on the next line.
                modul = value;
                textBoxFamily.Text = modul.Family;
                textBoxVersion.Text = modul.Version;
                textBoxRevision.Text = modul.Revision;
            }
        }

        private Button buttonClose;
        private Label labelFamily;
        private Label labelVersion;
        private Label labelRevision;
        private TextBox textBoxFamily;
        private TextBox textBoxRevision;
        private TextBox textBoxVersion;

        public ModulInfoForm() {
            InitializeComponent();

            // Has to run after InitializeComponent, because it writes to the labels and button
            // created there.
            UpdateUILocal();
        }

        private void buttonClose_Click( object sender, EventArgs e ) {
            Close();
        }

        /// <summary>
        /// Replaces the English fallbacks set at design time with the texts PluginManager returns
        /// for each ID.
        /// </summary>
        private void UpdateUILocal() {
            Text = PluginManager.GetMSGText( TEXT_UI_Title_ID, TEXT_UI_Title );
            labelFamily.Text = PluginManager.GetMSGText( TEXT_UI_Family_ID, TEXT_UI_Family );
            labelVersion.Text = PluginManager.GetMSGText( TEXT_UI_Version_ID, TEXT_UI_Version );
            labelRevision.Text = PluginManager.GetMSGText( TEXT_UI_Revision_ID, TEXT_UI_Revision );
            buttonClose.Text = PluginManager.GetMSGText( TEXT_UI_Close_ID, TEXT_UI_Close );
        }

        public void UpdateUI() {
            // Refreshes only the captions; the module values in the text boxes are left as they
            // are.
            UpdateUILocal();
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing ) {
            // components is never assigned in this form, so this branch is skipped unless
            // components is set somewhere else.
            if ( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Builds the fixed-size layout with labels on the left and read-only boxes at x=90, and
        /// wires the Close button's click handler.
        /// </summary>
        private void InitializeComponent() {
            this.buttonClose = new System.Windows.Forms.Button();
            this.labelFamily = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelRevision = new System.Windows.Forms.Label();
            this.textBoxFamily = new System.Windows.Forms.TextBox();
            this.textBoxRevision = new System.Windows.Forms.TextBox();
            this.textBoxVersion = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new System.Drawing.Point(90, 117);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(88, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = TEXT_UI_Close;
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler( this.buttonClose_Click );
            // 
            // labelFamily
            // 
            this.labelFamily.AutoSize = true;
            this.labelFamily.Location = new System.Drawing.Point(13, 16);
            this.labelFamily.Name = "labelFamily";
            this.labelFamily.Size = new System.Drawing.Size(36, 13);
            this.labelFamily.TabIndex = 1;
            this.labelFamily.Text = TEXT_UI_Family;
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new System.Drawing.Point(13, 42);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(42, 13);
            this.labelVersion.TabIndex = 2;
            this.labelVersion.Text = TEXT_UI_Version;
            // 
            // labelRevision
            // 
            this.labelRevision.AutoSize = true;
            this.labelRevision.Location = new System.Drawing.Point(13, 68);
            this.labelRevision.Name = "labelRevision";
            this.labelRevision.Size = new System.Drawing.Size(48, 13);
            this.labelRevision.TabIndex = 3;
            this.labelRevision.Text = TEXT_UI_Revision;
            // 
            // textBoxFamily
            // 
            this.textBoxFamily.Location = new System.Drawing.Point(90, 13);
            this.textBoxFamily.Name = "textBoxFamily";
            this.textBoxFamily.ReadOnly = true;
            this.textBoxFamily.Size = new System.Drawing.Size(182, 20);
            this.textBoxFamily.TabIndex = 4;
            // 
            // textBoxRevision
            // 
            this.textBoxRevision.Location = new System.Drawing.Point(90, 65);
            this.textBoxRevision.Name = "textBoxRevision";
            this.textBoxRevision.ReadOnly = true;
            this.textBoxRevision.Size = new System.Drawing.Size(182, 20);
            this.textBoxRevision.TabIndex = 5;
            // 
            // textBoxVersion
            // 
            this.textBoxVersion.Location = new System.Drawing.Point(90, 39);
            this.textBoxVersion.Name = "textBoxVersion";
            this.textBoxVersion.ReadOnly = true;
            this.textBoxVersion.Size = new System.Drawing.Size(182, 20);
            this.textBoxVersion.TabIndex = 6;
            // 
            // ModulInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 152);
            this.Controls.Add(this.textBoxVersion);
            this.Controls.Add(this.textBoxRevision);
            this.Controls.Add(this.textBoxFamily);
            this.Controls.Add(this.labelRevision);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelFamily);
            this.Controls.Add(this.buttonClose);
            this.Name = "ModulInfoForm";
            this.Text = TEXT_UI_Title;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
