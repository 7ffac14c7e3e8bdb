/*
 * Shows the networks and their modules as a tree with one computer node at the root, networks
 * below it and modules below each network. Initialise creates the root, and only then can Add
 * place network nodes and, after exploring, module nodes under them. The Explore action and a
 * double-click both act on the network in the selected node, through NetworkManager and
 * Network.Configure. ActiveModule comes from the current selection, while ActiveNetwork comes from
 * the last Add call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;
using System.Collections;

namespace Seldelio.Valmemex.Framework
{
	/// <summary>
	/// NetworkForm
	/// </summary>
	public class NetworkForm : PluginForm
	{
        #region Text

        /// <summary>
        /// UI text IDs with English fallbacks, passed to PluginManager.GetUIText.
        /// </summary>
        private const int TEXT_UI_Computer_ID = 600;
        private const string TEXT_UI_Computer = "Computer";
        private const int TEXT_UI_NetworkFormName_ID = 601;
        private const string TEXT_UI_NetworkFormName = "Network";
        private const int TEXT_MSG_FailedExplore_ID = 602;
        private const string TEXT_MSG_FailedExplore = "Failed explore networks.";
        private const int TEXT_MSG_FailedExploreNetwork_ID = 603;
        private const string TEXT_MSG_FailedExploreNetwork = "Failed explore network: ";

        #endregion Text

        #region Fields

        /// <summary>
        /// Set only by Initialise. Network nodes are its children, and module nodes are its
        /// grandchildren.
        /// </summary>
        private TreeNode pcNode;
        /// <summary>
        /// This is the network last passed to either Add overload, not the current tree selection.
        /// </summary>
        private Network activeNetwork;

		/// <summary>
		/// Must be set through the NetworkManager property before Explore runs on a network node,
		/// because actionExplore_Execute calls it without checking for null.
		/// </summary>
		private NetworkManager networkManager;

		private MenuStrip menuStrip;
        private ToolStrip toolStrip;
		private Crad.Windows.Forms.Actions.ActionList actionList;
		private Crad.Windows.Forms.Actions.Action actionExplore;

		private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem exploreToolStripMenuItem;
        private ToolStripButton toolStripButtonExplore;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TreeView treeView;

        #endregion Fields

        #region Constructor

        public NetworkForm()
		{
			InitializeComponent();

            // Runs after InitializeComponent, which sets the caption to the English fallback, so
            // the localized text replaces it.
            UpdateUILocal();
        }

		#endregion Constructor

		#region Action

		private void actionExplore_Update(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Only runs when the selected node is a network node. Computer and module nodes are
		/// ignored.
		/// </summary>
		private void actionExplore_Execute(object sender, System.EventArgs e)
		{
			// Explore
			if(treeView.SelectedNode != null)
			{
				// Network nodes carry a Network in Tag, module nodes carry a Modul, and the
				// computer node carries nothing, so this cast lets only network nodes through.
				Network n = treeView.SelectedNode.Tag as Network;
				if(n != null)
				{
					// A null result leaves the tree unchanged. Any other list, even an empty one,
					// goes to Add, which then selects and expands the network node.
					IList moduls = this.NetworkManager.Explore(n);
					if(moduls != null)
						Add(n, moduls);
				}

			}
		}

        #endregion Action

        #region Events

        /// <summary>
        /// Uses the selected node rather than e.Node. The result of Configure is ignored, and the
        /// node text is left as it was.
        /// </summary>
        private void treeView_NodeMouseDoubleClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
        {
            if(treeView.SelectedNode != null)
            {
                // The same Tag cast as in Explore, so a double-click on a module or computer node
                // does nothing.
                Network n = treeView.SelectedNode.Tag as Network;
                if(n != null)
                {
                    n.Configure();
                }
            }
        }

        #endregion Events

        #region Methods

        /// <summary>
        /// Must run before either Add overload, since both use pcNode. Calling it again adds a
        /// second computer node, and only the newest one is used.
        /// </summary>
        public void Initialise()
        {
            // The text comes from GetUIText with the English fallback, and image 0 is the computer
            // icon.
            pcNode = new TreeNode(PluginManager.GetUIText(TEXT_UI_Computer_ID,TEXT_UI_Computer));
            pcNode.ImageIndex = 0;
			treeView.Nodes.Add(pcNode);
        }

        /// <summary>
        /// Networks are matched by reference. Adding one already present changes nothing, not even
        /// activeNetwork.
        /// </summary>
        public void Add(Network network)
        {
            // check whether this network is already added
            foreach(TreeNode n in pcNode.Nodes)
                if(n.Tag == network)
                    return;

            // add a new network
			TreeNode networkNode = new TreeNode();
            // The tag is what Explore, double-click and the duplicate check in both Add overloads
            // use to find the network again.
            networkNode.Tag = network;
            // Image list order is 0 for the computer, 1 for a network and 2 for a module.
            networkNode.ImageIndex = 1;
			networkNode.SelectedImageIndex = 1;
            // The text is read once here, so a later change to the protocol or transport name is
            // not shown.
            networkNode.Text = network.Name;

			pcNode.Nodes.Add(networkNode);

            activeNetwork = network;
        }

        /// <summary>
        /// Module nodes are appended without removing existing ones, so adding the same modules
        /// twice lists them twice. An unknown network shows nothing but still becomes active.
        /// </summary>
        public void Add(Network network, ICollection moduls)
        {
            if(moduls == null)
                throw new ArgumentNullException("moduls");

            // Add(Network) keeps at most one node per network under pcNode, so at most one node
            // here matches. The loop still visits them all.
            foreach(TreeNode networkNode in pcNode.Nodes)
            {
                if(networkNode.Tag == network)
                {
                    // add the moduls
                    foreach(Modul modul in moduls)
                    {
                        TreeNode moduleNode = new TreeNode();

                        moduleNode.Tag = modul;
                        moduleNode.ImageIndex = 2;
                        moduleNode.SelectedImageIndex = 2;
                        moduleNode.Text = modul.Name;
                        networkNode.Nodes.Add(moduleNode);
                    }
                    // Selecting the network node makes ActiveModule return null until the user
                    // picks a module.
                    treeView.SelectedNode = networkNode;
                    networkNode.Expand();
                }
            }
            activeNetwork = network;
        }

        /// <summary>
        /// Returns null when nothing is selected or the selected node is not a module.
        /// </summary>
        public Modul ActiveModule
        {
            get
            {
                // Only a module node yields a value, because the as-cast turns a Network tag or a
                // missing tag into null.
                if(treeView.SelectedNode != null)
                    return treeView.SelectedNode.Tag as Modul;
                else
                    return null;
            }
        }

        public Network ActiveNetwork
        {
            get
            {
                // This does not follow the tree selection. Selecting another network node leaves
                // it unchanged.
                return activeNetwork;
            }
        }

        #endregion Methods

        #region Properties

        public NetworkManager NetworkManager
		{
			// The setter stores the manager as given, with no check.
			get {return networkManager;}
			set {networkManager = value;}
		}

		#endregion Properties

		#region Dispose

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

		#endregion Dispose

		#region UpdateUI

        // Update UI
        private void UpdateUILocal()
        {
            // Sets both the window caption and the dock tab text.
            this.Text = TabText = PluginManager.GetUIText(TEXT_UI_NetworkFormName_ID, TEXT_UI_NetworkFormName);
        }

        /// <summary>
        /// Reapplies the localized caption and tab text each time it is called.
        /// </summary>
        public override void UpdateUI()
        {
            UpdateUILocal();
        }

        #endregion UpdateUI

        #region GeneratedCode

		#region Component Designer generated code

		/// <summary>
		/// The menu item and the toolbar button are both bound to actionExplore through
		/// actionList.SetAction, so either one runs actionExplore_Execute. The tree view fills the
		/// space left below the menu and the toolbar.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkForm));
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exploreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonExplore = new System.Windows.Forms.ToolStripButton();
            this.actionList = new Crad.Windows.Forms.Actions.ActionList();
            this.actionExplore = new Crad.Windows.Forms.Actions.Action();
            this.treeView = new System.Windows.Forms.TreeView();
            this.menuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(292, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exploreToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(94, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // exploreToolStripMenuItem
            // 
            this.actionList.SetAction(this.exploreToolStripMenuItem, this.actionExplore);
            this.exploreToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exploreToolStripMenuItem.Image")));
            this.exploreToolStripMenuItem.Name = "exploreToolStripMenuItem";
            this.exploreToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.exploreToolStripMenuItem.Text = "Explore";
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonExplore});
            this.toolStrip.Location = new System.Drawing.Point(0, 24);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(292, 25);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "toolStrip1";
            // 
            // toolStripButtonExplore
            // 
            this.actionList.SetAction(this.toolStripButtonExplore, this.actionExplore);
            this.toolStripButtonExplore.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExplore.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonExplore.Image")));
            this.toolStripButtonExplore.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonExplore.Name = "toolStripButtonExplore";
            this.toolStripButtonExplore.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonExplore.Text = "Explore";
            // 
            // actionList
            // 
            this.actionList.Actions.Add(this.actionExplore);
            this.actionList.ContainerControl = this;
            // 
            // actionExplore
            // 
            this.actionExplore.Image = ((System.Drawing.Image)(resources.GetObject("actionExplore.Image")));
            this.actionExplore.Text = "Explore";
            this.actionExplore.ToolTipText = "Explore Network";
            this.actionExplore.Execute += new System.EventHandler(this.actionExplore_Execute);
            this.actionExplore.Update += new System.EventHandler(this.actionExplore_Update);
            // 
            // treeView
            // 
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.Location = new System.Drawing.Point(0, 49);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(292, 213);
            this.treeView.TabIndex = 2;
            this.treeView.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseDoubleClick);
            // 
            // NetworkForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 262);
            this.Controls.Add(this.treeView);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "NetworkForm";
            this.Text = TEXT_UI_NetworkFormName;
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		#endregion Code

		#endregion GeneratedCode

    }
}
