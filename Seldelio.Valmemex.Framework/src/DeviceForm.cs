/*
 * Shows a loaded project as a tree of project, group and device nodes whose Tag holds the model
 * object, and runs project edits and device transfers from that tree. LoadProject builds the tree,
 * and every selection change raises NodeSelected. actionList_Update enables, hides and relabels
 * the shared actions, menu items and toolbar buttons according to the selected node's Tag type.
 * Context submenus and toolbar drop-downs are rebuilt each time they open or are hovered, by
 * sending PopulateDeviceMenu to the DeviceTypeManager or PopulateDeviceDownloadMenu to a provider
 * plugin. Device operations look up the device's provider plugin when it is first needed, store it
 * on the device, and then send it a FrameworkEventArgs command whose Result decides whether the
 * tree and project status change. LoadProject must run with a non-null project before the Project
 * and ProjectManager properties or most handlers are used.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace Seldelio.Valmemex.Framework
{
	/// <summary>
	/// A docked plugin window that also implements IUpdateable; its UpdateUI override reapplies all
	/// texts. The same handlers serve the context menu, the toolbar and the Delete key, so every
	/// change of behaviour has to hold for all three entry points.
	/// </summary>
	public class DeviceForm : PluginForm, IUpdateable
	{
        #region Fields

        /// <summary>
        /// Root node of the tree, created by LoadProject. The Project property reads its Tag, so
        /// this must be set before nearly any handler runs. ClearProject empties the tree but
        /// leaves this field pointing at the old node, so Project keeps returning the previously
        /// loaded project afterwards.
        /// </summary>
        private TreeNode projectNode;
        /// <summary>
        /// Assigned from outside through the DeviceTypeManager property. The hover and context-menu
        /// handlers call Request on it without a null check, so it must be set before menus are
        /// opened. GetDeviceProvider checks it and returns null when it is missing.
        /// </summary>
        private DeviceTypeManager deviceTypeManager;

        /// <summary>
        /// Fixed en-US culture. Only its NumberFormat is used, to format the counter in generated
        /// clone names, so the digits in "Copy (2) of" do not depend on the user's current culture.
        /// </summary>
        private static System.Globalization.CultureInfo EnUsCI = new System.Globalization.CultureInfo("en-US");
        private static System.Globalization.NumberFormatInfo EnUsNFI = EnUsCI.NumberFormat;


        //UI Texts
        private const string TEXT_UI_DeviceFormName = "Devices (Project)";
        /// <summary>
        /// English texts for labels, tooltips and menus. Each constant is paired with an _ID field
        /// below, and UpdateUILocal passes both together to PluginManager.GetUIText. When adding a
        /// new text, add the constant, its ID and the assignment in UpdateUILocal together.
        /// </summary>
        private const string TEXT_UI_ActionAddDeviceText = "Add new device to this group";
        private const string TEXT_UI_ActionAddDeviceToolTipText = "Add Device to Project or Group";
        private const string TEXT_UI_ActionAddGroupText = "Add new Group";
        private const string TEXT_UI_ActionAddGroupToolTipText = "Add Device Group to Project";
        private const string TEXT_UI_ActionDeleteTextGroup = "Remove this group from project";
        private const string TEXT_UI_ActionDeleteToolTipText = "Delete Selected Item";
        private const string TEXT_UI_ActionDownloadTextGroup = "Download to devices from this group";
        private const string TEXT_UI_ActionDownloadToolTipText = "Download Device configuration to device";
        private const string TEXT_UI_ActionUploadTextGroup = "Upload from devices to this group";
        private const string TEXT_UI_ActionUploadToolTipText = "Upload configuration from module to existing device";
        private const string TEXT_UI_ActionUploadNewTextProject = "Upload new device(s) to this group";
        private const string TEXT_UI_ActionUploadNewToolTipText = "Upload configuration from module to new device";
        private const string TEXT_UI_Copy = "Copy";
        private const string TEXT_UI_CopyOf = "Copy of";
        private const string TEXT_UI_Of = "of";
        private const string TEXT_UI_ToAddDevices1 = "To add a device, right-click on 'New Group1',";
        private const string TEXT_UI_ToAddDevices2 = "follow the 'Add Device' menu";
        private const string TEXT_UI_CloneTo = "Clone this device to another group";
        private const string TEXT_UI_CloneToTip = "Clone device to a new one";
        private const string TEXT_UI_MoveTo = "Move to";
        private const string TEXT_UI_MoveToTip = "Move device to another group";
        private const string TEXT_UI_ImportGroup = "Import new device to this group...";
        private const string TEXT_UI_ImportTip = "Import device from file";
        private const string TEXT_UI_Export = "Export device configuration...";
        private const string TEXT_UI_ExportTip = "Export device to file";
        private const string TEXT_UI_Name = "Name:";
        private const string TEXT_UI_Type = "Type:";
        private const string TEXT_UI_Category = "Category:";
        private const string TEXT_UI_PluginFileMissing = "Plugin file missing:";
        private const string TEXT_UI_ActionUploadNewTextGroup = "Upload new device(s) to this group";
        private const string TEXT_UI_ActionDeleteTextDevice = "Delete this device from group";
        private const string TEXT_UI_ActionDownloadTextDevice = "Download to device";
        private const string TEXT_UI_ActionUploadTextDevice = "Upload from device to selected entry";
        private const string TEXT_UI_ImportDevice = "Import configuration to this device...";
        private const string TEXT_UI_AddProjectImage = "Add project image...";
        private const string TEXT_UI_RemoveProjectImage = "Remove project image...";
        private const string TEXT_UI_AddGroupImage = "Add group image...";
        private const string TEXT_UI_RemoveGroupImage = "Remove group image...";
        private const string TEXT_UI_ActionDownloadTextDevicePRJ = "Download to devices (all groups)";

        /// <summary>
        /// Lookup IDs that go with the English constants above, passed by the same name to
        /// PluginManager.GetUIText. They are static ints rather than consts, and each must match
        /// the ID used for the same text elsewhere in the localization data.
        /// </summary>
        private static int TEXT_UI_DeviceFormName_ID = 400;
        private static int TEXT_UI_ActionAddDeviceText_ID = 401;
        private static int TEXT_UI_ActionAddDeviceToolTipText_ID = 402;
        private static int TEXT_UI_ActionAddGroupText_ID = 403;
        private static int TEXT_UI_ActionAddGroupToolTipText_ID = 404;
        private static int TEXT_UI_ActionDeleteTextGroup_ID = 405;
        private static int TEXT_UI_ActionDeleteToolTipText_ID = 406;
        private static int TEXT_UI_ActionDownloadTextGroup_ID = 407;
        private static int TEXT_UI_ActionDownloadToolTipText_ID = 408;
        private static int TEXT_UI_ActionUploadTextGroup_ID = 409;
        private static int TEXT_UI_ActionUploadToolTipText_ID = 410;
        private static int TEXT_UI_ActionUploadNewTextProject_ID = 411;
        private static int TEXT_UI_ActionUploadNewToolTipText_ID = 412;
        private static int TEXT_UI_Copy_ID = 413;
        private static int TEXT_UI_CopyOf_ID = 414;
        private static int TEXT_UI_Of_ID = 415;
        private static int TEXT_UI_ToAddDevices1_ID = 416;
        private static int TEXT_UI_ToAddDevices2_ID = 417;
        private static int TEXT_UI_CloneTo_ID = 418;
        private static int TEXT_UI_CloneToTip_ID = 419;
        private static int TEXT_UI_MoveTo_ID = 420;
        private static int TEXT_UI_MoveToTip_ID = 421;
        private static int TEXT_UI_ImportGroup_ID = 422;
        private static int TEXT_UI_ImportTip_ID = 423;
        private static int TEXT_UI_Export_ID = 424;
        private static int TEXT_UI_ExportTip_ID = 425;
        private static int TEXT_UI_Name_ID = 426;
        private static int TEXT_UI_Type_ID = 427;
        private static int TEXT_UI_Category_ID = 428;
        private static int TEXT_UI_PluginFileMissing_ID = 429;
        private static int TEXT_UI_ActionUploadNewTextGroup_ID = 430;
        private static int TEXT_UI_ActionDeleteTextDevice_ID = 431;
        private static int TEXT_UI_ActionDownloadTextDevice_ID = 432;
        private static int TEXT_UI_ActionUploadTextDevice_ID = 433;
        private static int TEXT_UI_ImportDevice_ID = 434;
        private static int TEXT_UI_AddProjectImage_ID = 435;
        private static int TEXT_UI_RemoveProjectImage_ID = 436;
        private static int TEXT_UI_AddGroupImage_ID = 437;
        private static int TEXT_UI_RemoveGroupImage_ID = 438;
        private static int TEXT_UI_ActionDownloadTextDevicePRJ_ID = 440;

        /// <summary>
        /// Localized strings cached by UpdateUILocal. actionList_Update copies them onto menu items
        /// and toolbar buttons whose wording depends on whether a project, group or device is
        /// selected. Because they are filled only in UpdateUILocal, they stay null until the
        /// constructor has run.
        /// </summary>
        private string ActionUploadNewTextProject;
        private string ActionUploadNewTextGroup;
        private string ActionDeleteTextGroup;
        private string ActionDownloadTextGroup;
        private string ActionUploadTextGroup;
        private string ImportGroup;
        private string ActionDeleteTextDevice;
        private string ActionDownloadTextDevice;
        private string ActionDownloadTextDevice_PRJ;
        private string ActionUploadTextDevice;
        private string ImportDevice;

        //Message Texts
        private const string TEXT_MSG_DeleteGroupQuestion = "Do you want to delete group:";
        /// <summary>
        /// Message texts fetched with PluginManager.GetMSGText. The title text is shared by the
        /// group and device delete confirmations and by both image-removal confirmations.
        /// </summary>
        private const string TEXT_MSG_DeleteDeviceQuestion = "Do you want to delete device:";
        private const string TEXT_MSG_DeleteNodeTitle = "Deleting ?";
        private const string TEXT_MSG_NoProviderInstalled = "No Provider installed for this device.";
        private const string TEXT_MSG_RemoveImageQuestion = "Are you sure to remove the image?";

        private static int TEXT_MSG_DeleteGroupQuestion_ID = 120;
        private static int TEXT_MSG_DeleteDeviceQuestion_ID = 121;
        private static int TEXT_MSG_DeleteNodeTitle_ID = 122;
        private static int TEXT_MSG_NoProviderInstalled_ID = 123;
        private static int TEXT_MSG_RemoveImageQuestion_ID = 125;
    
        #endregion

        #region Designer Fields
        /// <summary>
        /// Container that owns the context menu and the image list built in InitializeComponent.
        /// Dispose disposes it before calling the base class.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TreeView tvProject;
        private ContextMenuStrip contextMenuStrip;
        private ToolStrip toolStrip;
        private ToolStripMenuItem addGroupToolStripMenuItem;
        private ToolStripMenuItem addDeviceToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripButton addGroupToolStripButton;
        private ToolStripDropDownButton addDeviceToolStripDropDownButton;
        private ToolStripButton deleteToolStripButton;
        private ToolStripMenuItem downloadToolStripMenuItem;
        /// <summary>
        /// Each Action is bound to its menu item and, where one exists, its toolbar button by
        /// SetAction in InitializeComponent. Setting Enabled, Text or Visible on the action
        /// therefore updates every bound item, and the list's Update event is what drives
        /// actionList_Update.
        /// </summary>
        private Crad.Windows.Forms.Actions.ActionList actionList;
        private Crad.Windows.Forms.Actions.Action actionAddGroup;
        private Crad.Windows.Forms.Actions.Action actionAddDevice;
        private Crad.Windows.Forms.Actions.Action actionDelete;
        private Crad.Windows.Forms.Actions.Action actionDownload;
        private ToolStripMenuItem uploadNewToolStripMenuItem;
        private ToolStripMenuItem cloneToToolStripMenuItem;
        private ToolStripMenuItem moveToToolStripMenuItem;
        private ToolStripMenuItem importToolStripMenuItem;
        private ToolStripMenuItem exportToolStripMenuItem;
        private ToolStripDropDownButton downloadToolStripDropDownButton;
        private Crad.Windows.Forms.Actions.Action actionImport;
        private Crad.Windows.Forms.Actions.Action actionExport;
        private Crad.Windows.Forms.Actions.Action actionCloneTo;
        private Crad.Windows.Forms.Actions.Action actionMoveTo;
        private Crad.Windows.Forms.Actions.Action actionUploadNew;
        private ToolStripDropDownButton uploadNewToolStripDropDownButton;
        private Crad.Windows.Forms.Actions.Action actionUpload;
        private ToolStripMenuItem uploadToolStripMenuItem;
        private ToolStripDropDownButton uploadToolStripDropDownButton;
        private ImageList imageListDevices;
        private ToolStripMenuItem addProjectImageToolStripMenuItem;
        private ToolStripMenuItem addGroupImageToolStripMenuItem;
        private Crad.Windows.Forms.Actions.Action actionAddProjectImage;
        private Crad.Windows.Forms.Actions.Action actionRemoveProjectImage;
        private Crad.Windows.Forms.Actions.Action actionAddGroupImage;
        private Crad.Windows.Forms.Actions.Action actionRemoveGroupImage;
        private ToolStripMenuItem removeProjectImageToolStripMenuItem;
        private ToolStripMenuItem removeGroupImageToolStripMenuItem;
        private ToolStripSeparator imageActionToolStripSeparator;
        private OpenFileDialog addImageOpenFileDialog;
        private Label hintLabel;
    
        #endregion

        #region Properties

        /// <summary>
        /// Returns the same ToolStrip as DeviceToolStrip, so the host and other callers share one
        /// toolbar instance.
        /// </summary>
        public override ToolStrip FileToolStrip
        {
            get {return toolStrip;}
        }

        /// <summary>
        /// Reached through Project, so it throws a NullReferenceException when projectNode has not
        /// been set by LoadProject.
        /// </summary>
        public ProjectManager ProjectManager
        {
            get {return this.Project.ProjectManager;}
        }

        public DeviceTypeManager DeviceTypeManager
        {
            get {return deviceTypeManager;}
            set {deviceTypeManager = value;}
        }

        /// <summary>
        /// Uses an "as" cast on the root node's Tag. It gives null when that Tag is not a Project,
        /// and throws when projectNode itself is null.
        /// </summary>
        public Project Project
        {
            get {return projectNode.Tag as Project;}
        }

        public ToolStrip DeviceToolStrip
        {
            get {return toolStrip;}
        }

        #endregion

        #region Constructor

        /// <summary>
        /// InitializeComponent must come first, because UpdateUILocal writes into the actions,
        /// buttons and label that InitializeComponent creates.
        /// </summary>
        public DeviceForm()
		{
            InitializeComponent();
            UpdateUILocal();
        }

        #endregion

        #region Window Designer Generated Code

        #region Creator Generated Control event handler

        /// <summary>
        /// Selects the node under the pointer for any mouse button, so that a right-click context
        /// menu, and a Delete key press after it, act on the clicked node and not on the earlier
        /// selection. Clicking empty space returns null and clears the selection, and the handlers
        /// then return early.
        /// </summary>
        private void treeView_MouseDown(object sender, MouseEventArgs e)
        {
            tvProject.SelectedNode = tvProject.GetNodeAt(e.X, e.Y);
        }

        /// <summary>
        /// Raises NodeSelected even when the clicked node was already selected, a case in which
        /// TreeView does not fire AfterSelect. Clicking a different node raises the event twice,
        /// once via MouseDown and AfterSelect and once here, so subscribers must tolerate repeated
        /// notices for the same node.
        /// </summary>
        private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            OnNodeSelected(new TreeViewEventArgs(e.Node));
        }

        /// <summary>
        /// Double-clicking a device asks its provider plugin to open it. If the device has no
        /// provider yet, one is fetched from ProjectManager and stored on the device for later
        /// calls. Project and group nodes are ignored here.
        /// </summary>
        private void treeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            Device device = e.Node.Tag as Device;
            if(device != null)
            {
                if(device.ProviderPlugin == null)
                    device.ProviderPlugin = this.ProjectManager.GetDeviceProvider(device);

                if(device.ProviderPlugin != null)
                {
                    FrameworkEventArgs pArgs = new FrameworkEventArgs(Command.OpenDevice, device);
                    device.ProviderPlugin.Request(this, pArgs);
                    // pArgs.Result is set by the provider during Request, so reading it only after
                    // the call reports the provider's outcome.
                    PluginManager.Log(this.Name + ": Message '" + pArgs.Command.ToString() + "' returned:" + pArgs.Result.ToString());
                }
                else
                {
                    // With no provider available, the message lists the device name, type,
                    // category and providerAssemblyName, so the user can see which plugin assembly
                    // the device needs.
                    MessageBox.Show(  PluginManager.GetMSGText(TEXT_MSG_NoProviderInstalled_ID, TEXT_MSG_NoProviderInstalled) + "\n\n" +
                                      PluginManager.GetUIText(TEXT_UI_Name_ID, TEXT_UI_Name) + " " + device.Name + "\n" +
                                      PluginManager.GetUIText(TEXT_UI_Type_ID, TEXT_UI_Type)  + " " + device.DeviceTypeInfo + "\n" +
                                      PluginManager.GetUIText(TEXT_UI_Category_ID, TEXT_UI_Category) + " " + device.DeviceType.CategoryName + "\n" +
                                      PluginManager.GetUIText(TEXT_UI_PluginFileMissing_ID, TEXT_UI_PluginFileMissing) + " " + device.providerAssemblyName, "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// e.Label is null when the edit ends without a new value, so the node's current text is
        /// used instead. The tree applies the new text itself unless CancelEdit is set, so
        /// cancelling is the only way to keep the old label.
        /// </summary>
        private void treeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            string label = e.Node.Text;
            if(e.Label != null)
                label = e.Label;

            // Example: the user clears the label and presses Enter, so e.Label is "" with length
            // 0, the edit is cancelled and the node keeps its previous name.
            if(label.Length == 0)
            {
                e.CancelEdit = true;
                return;
            }

            // Only Tags that are Item objects are renamed in the model. Any other Tag lets the
            // node text change without touching the model.
            Item item = e.Node.Tag as Item;
            if(item != null)
            {
                try
                {
                    item.Name = label;
                }
                catch
                {
                    // If the Item rejects the name by throwing, the node keeps the old name and
                    // the edit box reopens so the user can correct it.
                    e.CancelEdit = true;
                    e.Node.BeginEdit();
                }
            }
        }

        /// <summary>
        /// The Delete key goes to the same handler as the delete action, which asks for
        /// confirmation itself and does nothing when the project node is selected.
        /// </summary>
        private void treeView_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Delete)
                actionDelete_Execute(sender, e);
        }

        /// <summary>
        /// The drop-down is cleared and rebuilt on every hover so that items from an earlier
        /// selection do not pile up. It is filled only for a selected group; for any other
        /// selection it stays empty.
        /// </summary>
        private void addDeviceToolStripDropDownButton_MouseEnter(object sender, EventArgs e)
        {
            TreeNode node = tvProject.SelectedNode;
            if(node == null)
                return;

            addDeviceToolStripDropDownButton.DropDownItems.Clear();

            Group group = node.Tag as Group;
            if(group != null)
            {
                // The payload is an array of the target control followed by the click handler, and
                // the DeviceTypeManager reads it in that order. actionAddDevice_Execute later
                // reads a DeviceType from the Tag of the clicked item, so the items added must
                // carry one.
                object[] pPayload = {addDeviceToolStripDropDownButton, new EventHandler(actionAddDevice_Execute)};
                FrameworkEventArgs pArgs = new FrameworkEventArgs(Command.PopulateDeviceMenu, pPayload);
                this.DeviceTypeManager.Request(this, pArgs);
            }
        }

        /// <summary>
        /// Builds the download drop-down for three cases: all project devices, the devices of the
        /// selected group, or the single selected device. The target collection is stored in the
        /// button's Tag before the provider is asked to fill the menu, so the provider can find out
        /// which devices it is meant for.
        /// </summary>
        private void downloadToolStripDropDownButton_MouseEnter(object sender, EventArgs e)
        {
            TreeNode node = tvProject.SelectedNode;
            if(node == null)
                return;

            downloadToolStripDropDownButton.DropDownItems.Clear();

            Project project = node.Tag as Project;
            if(project != null)
            {
                ICollection devices = this.Project.Devices;
                // VerifyUniqueProvider gives the single provider for the collection, or null. On
                // null no request is sent and the cleared drop-down stays empty.
                Plugin providerPlugin = this.Project.VerifyUniqueProvider(devices);
                if(providerPlugin != null)
                {
                    downloadToolStripDropDownButton.Tag = devices;
                    FrameworkEventArgs pArgs = new FrameworkEventArgs(Command.PopulateDeviceDownloadMenu, downloadToolStripDropDownButton);
                    providerPlugin.Request(this, pArgs);
                }
            }
            else
            {
                Group group = node.Tag as Group;
                if(group != null)
                {
                    ICollection devices = this.Project.GetDevices(group);
                    Plugin providerPlugin = this.Project.VerifyUniqueProvider(devices);
                    if(providerPlugin != null)
                    {
                        downloadToolStripDropDownButton.Tag = devices;
                        FrameworkEventArgs pArgs = new FrameworkEventArgs(Command.PopulateDeviceDownloadMenu, downloadToolStripDropDownButton);
                        providerPlugin.Request(this, pArgs);
                    }
                }
                else
                {
                    Device device = node.Tag as Device;
                    if(device != null)
                    {
                        // Resolves the device's provider when it is first needed and stores it on
                        // the device, the same pattern used by the other device handlers.
                        Plugin providerPlugin = device.ProviderPlugin;
                        if(providerPlugin == null)
                        {
                            providerPlugin = this.ProjectManager.GetDeviceProvider(device);
                            device.ProviderPlugin = providerPlugin;
                        }

                        if(providerPlugin != null)
                        {
                            // The single device is wrapped in a one-element ArrayList, so the
                            // provider gets the same ICollection shape in the Tag as it does for
                            // project and group downloads.
                            ArrayList devices = new ArrayList();
                            devices.Add(device);
                            downloadToolStripDropDownButton.Tag = devices;
                            FrameworkEventArgs pArgs = new FrameworkEventArgs(Command.PopulateDeviceDownloadMenu, downloadToolStripDropDownButton);
                            providerPlugin.Request(this, pArgs);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// For a project or group selection, the DeviceTypeManager fills the drop-down with device
        /// types. Clicks on those items go to actionUploadNew_Execute, which reads the DeviceType
        /// from the clicked item's Tag.
        /// </summary>
        private void uploadNewToolStripDropDownButton_MouseEnter(object sender, EventArgs e)
        {
            TreeNode node = tvProject.SelectedNode;
            if(node == null)
                return;

            uploadNewToolStripDropDownButton.DropDownItems.Clear();

            Project project = node.Tag as Project;
            Group  group = node.Tag as Group;
            if(project != null || group != null)
            {
                object[] pPayload = {uploadNewToolStripDropDownButton, new EventHandler(actionUploadNew_Execute)};
                FrameworkEventArgs pArgs = new FrameworkEventArgs(Command.PopulateDeviceMenu, pPayload);
                this.DeviceTypeManager.Request(this, pArgs);
            }
        }

        /// <summary>
        /// Runs each time the context menu opens. It clears all six dynamic submenus first, so
        /// nothing from the previously selected node is left behind. Which items are visible is
        /// decided separately by actionList_Update; this method only fills submenu contents.
        /// </summary>
        private void contextMenuStrip_Opened(object sender, EventArgs e)
        {
            TreeNode node = tvProject.SelectedNode;
            if(node == null)
                return;

            addDeviceToolStripMenuItem.DropDownItems.Clear();
            downloadToolStripMenuItem.DropDownItems.Clear();
            moveToToolStripMenuItem.DropDownItems.Clear();
            cloneToToolStripMenuItem.DropDownItems.Clear();
            uploadNewToolStripMenuItem.DropDownItems.Clear();
            importToolStripMenuItem.DropDownItems.Clear();

            // Project node: fills the upload-new type list, plus a download submenu covering all
            // devices when they share one provider.
            Project project = node.Tag as Project;
            if(project != null)
            {
                //GROUPs
                object[] pPayload1 = {uploadNewToolStripMenuItem, new EventHandler(actionUploadNew_Execute)};
                FrameworkEventArgs pArgs1 = new FrameworkEventArgs(Command.PopulateDeviceMenu, pPayload1);
                this.DeviceTypeManager.Request(this, pArgs1);

                //ALL DEVICES
                ICollection devices = this.Project.Devices;
                Plugin providerPlugin = this.Project.VerifyUniqueProvider(devices);
                if(providerPlugin != null)
                {
                    downloadToolStripMenuItem.Tag = devices;
                    FrameworkEventArgs pArgs = new FrameworkEventArgs(Command.PopulateDeviceDownloadMenu, downloadToolStripMenuItem);
                    providerPlugin.Request(this, pArgs);
                }
            }
            else
            {
                Group group = node.Tag as Group;
                if(group != null)
                {
                    // Group node: three separate requests are needed because each submenu gets its
                    // own click handler (add, upload new, import) while the same DeviceTypeManager
                    // supplies the device types.
                    object[] pPayload1 = {addDeviceToolStripMenuItem, new EventHandler(actionAddDevice_Execute)};
                    FrameworkEventArgs pArgs1 = new FrameworkEventArgs(Command.PopulateDeviceMenu, pPayload1);
                    this.DeviceTypeManager.Request(this, pArgs1);

                    object[] pPayload2 = {uploadNewToolStripMenuItem, new EventHandler(actionUploadNew_Execute)};
                    FrameworkEventArgs pArgs2 = new FrameworkEventArgs(Command.PopulateDeviceMenu, pPayload2);
                    this.DeviceTypeManager.Request(this, pArgs2);

                    object[] pPayload3 = {importToolStripMenuItem, new EventHandler(actionImport_Execute)};
                    FrameworkEventArgs pArgs3 = new FrameworkEventArgs(Command.PopulateDeviceMenu, pPayload3);
                    this.DeviceTypeManager.Request(this, pArgs3);

                    ICollection devices = this.Project.GetDevices(group);
                    Plugin providerPlugin = this.Project.VerifyUniqueProvider(devices);
                    if(providerPlugin != null)
                    {
                        downloadToolStripMenuItem.Tag = devices;
                        FrameworkEventArgs pArgs = new FrameworkEventArgs(Command.PopulateDeviceDownloadMenu, downloadToolStripMenuItem);
                        providerPlugin.Request(this, pArgs);
                    }
                }
                else
                {
                    Device device = node.Tag as Device;
                    if(device != null)
                    {
                        Plugin providerPlugin = device.ProviderPlugin;
                        if(providerPlugin == null)
                        {
                            providerPlugin = this.ProjectManager.GetDeviceProvider(device);
                            device.ProviderPlugin = providerPlugin;
                        }

                        if(providerPlugin != null)
                        {
                            //Build "Download" menu
                            ArrayList devices = new ArrayList();
                            devices.Add(device);
                            downloadToolStripMenuItem.Tag = devices;
                            FrameworkEventArgs pArgs = new FrameworkEventArgs(Command.PopulateDeviceDownloadMenu, downloadToolStripMenuItem);
                            providerPlugin.Request(this, pArgs);

                            // Only the device path logs the populate result; the project and group
                            // paths do not.
                            PluginManager.Log(this.Name + ": Message '" + pArgs.Command.ToString() + "' returned:" + pArgs.Result.ToString());
                        }

                        // One "Move to" item for each other group. The item's Tag holds the
                        // device's tree node so the click handler knows the source, while the
                        // target is later looked up by the item's text. If two groups share a
                        // name, the first one in tree order is used.
                        foreach(Group group2 in device.ParentProject.Groups)
                        {
                            if(group2 != device.Group)
                            {
                                // Add one item per group to the "Move to" menu (except the current group)
                                ToolStripMenuItem item = new ToolStripMenuItem(group2.Name);
                                item.Tag = node;
                                item.Click += new EventHandler(moveToItem_Click);
                                moveToToolStripMenuItem.DropDownItems.Add(item);
                            }

                        }
                        // Enabled only when the project has at least one group other than the
                        // device's own.
                        moveToToolStripMenuItem.Enabled = (moveToToolStripMenuItem.DropDownItems.Count > 0);


                        // Clone targets include the device's own group, so a copy can be placed
                        // next to the original.
                        foreach(Group group2 in device.ParentProject.Groups)
                        {
                            // Add one item per group to the "Clone to" menu
                            ToolStripMenuItem item = new ToolStripMenuItem(group2.Name);
                            item.Tag = node;
                            item.Click += new EventHandler(cloneToItem_Click);
                            cloneToToolStripMenuItem.DropDownItems.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new device of the same type in the chosen group, gives it a unique "Copy of"
        /// name, copies the source device's data files into the new device's folder, then adds,
        /// selects and focuses its node and marks the project Modified. The new device is added to
        /// the model before the name search, which is why Find may return that device itself.
        /// </summary>
        private void cloneToItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            string name = menuItem.Text;
            TreeNode sourceNode = menuItem.Tag as TreeNode;

            TreeNode newDeviceParent = FindGroupNode(name);
            if(newDeviceParent != null)
            {
                Group group = newDeviceParent.Tag as Group;
                Device device = sourceNode.Tag as Device;
                Device newDevice = this.Project.AddDevice(device.DeviceType, group);

                // Example: cloning "Pump" into a group that already holds "Copy of Pump" tries
                // "Copy (2) of Pump", then "Copy (3) of Pump" if needed, and so on. Names are only
                // compared within the target group, because Find is given newDevice.Group.
                string newName = PluginManager.GetUIText(TEXT_UI_CopyOf_ID, TEXT_UI_CopyOf) + " " + device.Name;
                DeviceSet set = newDevice.ParentSet as DeviceSet;
                Item i = set.Find(newName, newDevice.Group);
                if((i != null) && (i != newDevice))
                {
                    //if the name already exists then add a number sequence "Copy (n) of ...."
                    int n = 2;
                    // n goes up after every lookup, and the loop ends as soon as Find returns null
                    // or the new device itself. The first counter value tried is 2.
                    do 
                    {
                        newName = PluginManager.GetUIText(TEXT_UI_Copy_ID, TEXT_UI_Copy) + " (" + n.ToString(EnUsNFI) + ") " + PluginManager.GetUIText(TEXT_UI_Of_ID, TEXT_UI_Of) + " " + device.Name;
                        i = set.Find(newName, newDevice.Group);
                        n++; //try again until it is unique
                    } while((i != null) && (i != newDevice));
                }
                // Until this assignment the new device keeps whatever name AddDevice gave it. The
                // name must be final before the node is built, because MakeDeviceNode copies
                // device.Name into the node text.
                newDevice.Name = newName; // should now be unique

                //Copy device data files too
                MiscUtils.CopyFiles(device.AbsolutePath, newDevice.AbsolutePath);

                // The node is built only after the model device is complete, and it is selected
                // and announced through NodeSelected so listeners show the copy.
                TreeNode n1 = MakeDeviceNode(newDevice);
                newDeviceParent.Nodes.Add(n1);
                newDeviceParent.Expand();
                tvProject.SelectedNode = n1;
                OnNodeSelected(new TreeViewEventArgs(tvProject.SelectedNode));
                tvProject.Select();
                this.Project.Status = ProjectStatus.Modified;
            }
        }

        /// <summary>
        /// Moves the device in the model first by assigning Group, then drops the old node and
        /// builds a new one under the target group, rather than re-parenting the existing node.
        /// Rebuilding calls MakeDeviceNode again, which can add another image to imageListDevices.
        /// </summary>
        private void moveToItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            string name = menuItem.Text;
            TreeNode sourceNode = menuItem.Tag as TreeNode;

            TreeNode groupNode = FindGroupNode(name);
            if(groupNode != null)
            {
                Group newGroup = groupNode.Tag as Group;
                Device device = sourceNode.Tag as Device;
                device.Group = newGroup;
                sourceNode.Remove();

                TreeNode n = MakeDeviceNode(device);
                groupNode.Nodes.Add(n);
                groupNode.Expand();
                tvProject.SelectedNode = n;
                OnNodeSelected(new TreeViewEventArgs(tvProject.SelectedNode));
                tvProject.Select();
                this.Project.Status = ProjectStatus.Modified;
            }
        }

        #endregion

        #region Action and Menu event handlers

        /// <summary>
        /// The group is created in the model and its node is appended under the root, selected and
        /// announced. Group names come from Project.AddGroup.
        /// </summary>
        private void actionAddGroup_Execute(object sender, EventArgs e)
        {
            Group group = this.Project.AddGroup();
            TreeNode n = MakeGroupNode(group);
            projectNode.Nodes.Add(n);
            projectNode.Expand();
            tvProject.SelectedNode = n;
            OnNodeSelected(new TreeViewEventArgs(n));
            tvProject.Focus();
        }

        /// <summary>
        /// Called from the items that the DeviceTypeManager adds to the add-device submenus. It
        /// returns silently unless the sender is a ToolStripMenuItem whose Tag is a DeviceType and
        /// a group is selected.
        /// </summary>
        private void actionAddDevice_Execute(object sender, EventArgs e)
        {
            TreeNode node = tvProject.SelectedNode;
            if(node == null)
                return;
            
            Group group = node.Tag as Group;
            if(group != null)
            {
                ToolStripMenuItem item = sender as ToolStripMenuItem;
                if(item == null)
                    return;
                DeviceType dt = item.Tag as DeviceType;
                if(dt == null)
                    return;
                Plugin providerPlugin = dt.ProviderPlugin;
                if(providerPlugin != null)
                {
                    // The device is added to the model before the provider's NewDevice request, so
                    // the provider works on a real device. On any result other than Success it is
                    // removed again and no node is added.
                    Device device = this.Project.AddDevice(dt, group);
                    FrameworkEventArgs pArgs = new FrameworkEventArgs(Command.NewDevice, device);
                    providerPlugin.Request(this, pArgs);
                    PluginManager.Log(this.Name + ": Message '" + pArgs.Command.ToString() + "' returned:" + pArgs.Result.ToString());
                    if(pArgs.Result == Result.Success)
                    {
                        TreeNode n = MakeDeviceNode(device);
                        node.Nodes.Add(n);
                        node.Expand();
                        tvProject.SelectedNode = n;
                    }
                    else
                    {
                        this.Project.RemoveDevice(device);
                    }
                }
            }

        }

        /// <summary>
        /// Asks for confirmation, then removes the group or device from the model. The node is
        /// removed only if the model reports success, so the tree never drops an item the model
        /// still holds. Removing a group node also removes its child device nodes from the tree.
        /// </summary>
        private void actionDelete_Execute(object sender, EventArgs e)
        {
            TreeNode node = tvProject.SelectedNode;
            if(node == null)
                return;

            Group group = node.Tag as Group;
            if(group != null)
            {
                string text = PluginManager.GetMSGText(TEXT_MSG_DeleteGroupQuestion_ID, TEXT_MSG_DeleteGroupQuestion) + " '" + group.Name + "'?";
                DialogResult r = MessageBox.Show(text, PluginManager.GetMSGText(TEXT_MSG_DeleteNodeTitle_ID, TEXT_MSG_DeleteNodeTitle), MessageBoxButtons.YesNo);
                // The dialog offers only Yes and No, so every path past this check is a Yes.
                if(r == DialogResult.No)
                    return;
                
                if(! this.Project.RemoveGroup(group))
                    return;

                node.Remove();
                // After Remove, TreeView picks its own new selection, which may be null.
                // NodeSelected is raised with whatever is selected now, so listeners can receive a
                // null Node.
                OnNodeSelected(new TreeViewEventArgs(tvProject.SelectedNode));
                tvProject.Select();
            }
            else
            {
                Device device = node.Tag as Device;
                if(device != null)
                {
                    string text = PluginManager.GetMSGText(TEXT_MSG_DeleteDeviceQuestion_ID, TEXT_MSG_DeleteDeviceQuestion) + " '" + device.Name + "'?";
                    DialogResult r = MessageBox.Show(text, PluginManager.GetMSGText(TEXT_MSG_DeleteNodeTitle_ID, TEXT_MSG_DeleteNodeTitle), MessageBoxButtons.YesNo);
                    if(r == DialogResult.No)
                        return;
                
                    if(! this.Project.RemoveDevice(device))
                        return;

                    node.Remove();
                    OnNodeSelected(new TreeViewEventArgs(tvProject.SelectedNode));
                    tvProject.Select();
                }
            }
        }

        /// <summary>
        /// Project or group: every device in scope is sent to their common provider as one
        /// UploadGroup request, and the result is neither checked nor reflected in project status.
        /// Device: an UploadDevice request whose Success marks the project Modified.
        /// </summary>
        private void actionUpload_Execute(object sender, EventArgs e)
        {
            TreeNode node = tvProject.SelectedNode;
            if(node == null) return;

            Project project = node.Tag	as Project;
            if(project != null)
            {
                ICollection devices = this.Project.Devices;
                Plugin providerPlugin = this.Project.VerifyUniqueProvider(devices);
                if(providerPlugin != null)
                {
                    // The payload is the device collection itself, so the provider receives the
                    // same set that VerifyUniqueProvider checked.
                    FrameworkEventArgs pArgs = new FrameworkEventArgs(Command.UploadGroup, devices);
                    providerPlugin.Request(this, pArgs);
                }
            }
            else
            {
                Group group = node.Tag as Group;
                if(group != null)
                {
                    ICollection devices = this.Project.GetDevices(group);
                    Plugin providerPlugin = this.Project.VerifyUniqueProvider(devices);
                    if(providerPlugin != null)
                    {
                        FrameworkEventArgs pArgs = new FrameworkEventArgs(Command.UploadGroup, devices);
                        providerPlugin.Request(this, pArgs);
                    }
                }

                Device device = node.Tag as Device;
                if(device != null)
                {
                    Plugin providerPlugin = device.ProviderPlugin;
                    if(providerPlugin == null)
                    {
                        providerPlugin = this.ProjectManager.GetDeviceProvider(device);
                        device.ProviderPlugin = providerPlugin;
                    }

                    if(providerPlugin != null)
                    {
                        FrameworkEventArgs pArgs = new FrameworkEventArgs(Command.UploadDevice, device);
                        providerPlugin.Request(this, pArgs);
                        PluginManager.Log(this.Name + ": Message '" + pArgs.Command.ToString() + "' returned:" + pArgs.Result.ToString());
                        if(pArgs.Result == Result.Success)
                            this.Project.Status = ProjectStatus.Modified;
                    }
                }
            }
        }

        /// <summary>
        /// Needs a ToolStripMenuItem sender whose Tag is a DeviceType and a selected node. Project:
        /// a new group is created, added and selected, then UploadGroupNew is sent with a null
        /// payload; the result is only logged and the group is kept either way. Group: a new device
        /// is added, and it is kept only if UploadDeviceNew returns Success.
        /// </summary>
        private void actionUploadNew_Execute(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if(menuItem == null) return;
            
            DeviceType dt = menuItem.Tag as DeviceType;
            if(dt == null) return;
            
            TreeNode node = tvProject.SelectedNode;
            if(node == null) return;

            Project project = node.Tag as Project;
            if(project != null)
            {
                Plugin providerPlugin = dt.ProviderPlugin;
                if(providerPlugin != null)
                {
                    Group group = this.Project.AddGroup();
                    TreeNode n = MakeGroupNode(group);
                    projectNode.Nodes.Add(n);
                    projectNode.Expand();
                    tvProject.SelectedNode = n;

                    FrameworkEventArgs pArgs = new FrameworkEventArgs(Command.UploadGroupNew, null);
                    providerPlugin.Request(this, pArgs);
                    PluginManager.Log(this.Name + ": Message '" + pArgs.Command.ToString() + "' returned:" + pArgs.Result.ToString());
                }
            }
            else
            {
                Group group = node.Tag as Group;
                if(group != null)
                {
                    Plugin providerPlugin = dt.ProviderPlugin;
                    if(providerPlugin != null)
                    {
                        Device device = this.Project.AddDevice(dt, group);
                        FrameworkEventArgs pArgs = new FrameworkEventArgs(Command.UploadDeviceNew, device);
                        providerPlugin.Request(this, pArgs);
                        PluginManager.Log(this.Name + ": Message '" + pArgs.Command.ToString() + "' returned:" + pArgs.Result.ToString());
                        // On success the device gets a node and the project is marked Modified.
                        // Otherwise the device is taken back out of the model so no empty entry
                        // remains.
                        if(pArgs.Result == Result.Success)
                        {
                            TreeNode n = MakeDeviceNode(device);
                            node.Nodes.Add(n);
                            node.Expand();
                            tvProject.SelectedNode = n;
                            this.Project.Status = ProjectStatus.Modified;
                        }
                        else
                        {
                            this.Project.RemoveDevice(device);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Device node: ImportDevice is sent for the existing device, and its node is not rebuilt
        /// afterwards. Group node: a new device of the clicked item's DeviceType is created and
        /// kept only if the import returns Success.
        /// </summary>
        private void actionImport_Execute(object sender, EventArgs e)
        {

            TreeNode node = tvProject.SelectedNode;
            if(node == null)
                return;
                    
            Device device = node.Tag as Device;
            if(device != null)
            {
                Plugin providerPlugin = device.ProviderPlugin;
                if(providerPlugin == null)
                {
                    providerPlugin = this.ProjectManager.GetDeviceProvider(device);
                    device.ProviderPlugin = providerPlugin;
                }

                if(providerPlugin != null)
                {
                    FrameworkEventArgs pArgs = new FrameworkEventArgs(Command.ImportDevice, device);
                    providerPlugin.Request(this, pArgs);
                    PluginManager.Log(this.Name + ": Message '" + pArgs.Command.ToString() + "' returned:" + pArgs.Result.ToString());
                }
            }
            else
            {
                Group group = node.Tag as Group;
                if(group != null)
                {
                    // For groups the sender must be one of the import submenu items filled in
                    // contextMenuStrip_Opened, because the chosen DeviceType comes from its Tag.
                    ToolStripMenuItem item = sender as ToolStripMenuItem;
                    if(item == null)
                        return;
                    DeviceType dt = item.Tag as DeviceType;
                    Plugin providerPlugin = dt.ProviderPlugin;
                    if(providerPlugin != null)
                    {
                        Device newDevice = this.Project.AddDevice(dt, group);
                        FrameworkEventArgs pArgs = new FrameworkEventArgs(Command.ImportDevice, newDevice);
                        providerPlugin.Request(this, pArgs);
                        PluginManager.Log(this.Name + ": Message '" + pArgs.Command.ToString() + "' returned:" + pArgs.Result.ToString());
                        if(pArgs.Result == Result.Success)
                        {
                            TreeNode n = MakeDeviceNode(newDevice);
                            node.Nodes.Add(n);
                            node.Expand();
                            tvProject.SelectedNode = n;
                        }
                        else
                        {
                            this.Project.RemoveDevice(newDevice);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works only for device nodes. The provider is resolved and stored on the device if
        /// needed, and ExportDevice is sent; the result is only logged.
        /// </summary>
        private void actionExport_Execute(object sender, EventArgs e)
        {
            TreeNode node = tvProject.SelectedNode;
            if(node == null)
                return;
                    
            Device device = node.Tag as Device;
            if(device != null)
            {
                Plugin providerPlugin = device.ProviderPlugin;
                if(providerPlugin == null)
                {
                    providerPlugin = this.ProjectManager.GetDeviceProvider(device);
                    device.ProviderPlugin = providerPlugin;
                }

                if(providerPlugin != null)
                {
                    FrameworkEventArgs pArgs = new FrameworkEventArgs(Command.ExportDevice, device);
                    providerPlugin.Request(this, pArgs);
                    PluginManager.Log(this.Name + ": Message '" + pArgs.Command.ToString() + "' returned:" + pArgs.Result.ToString());
                }
            }
        }

        private void actionMoveTo_Execute(object sender, EventArgs e)
        {
        }

        private void actionCloneTo_Execute(object sender, EventArgs e)
        {
        }

        #endregion

        #region Methods
        /// <summary>
        /// Searches only the direct children of the root node and returns the first group whose
        /// name matches exactly, with a case-sensitive comparison. Returns null when none matches,
        /// and callers then do nothing.
        /// </summary>
        private TreeNode FindGroupNode(string groupName)
        {
            foreach(TreeNode groupNode in projectNode.Nodes)
            {
                Group group = groupNode.Tag as Group;
                if(group != null && group.Name == groupName)
                    return groupNode;
            }
            return null;
        }

        /// <summary>
        /// Same search by group Id. LoadProject uses it to hang each device under the group given
        /// by its GroupId.
        /// </summary>
        private TreeNode FindGroupNode(int groupId)
        {
            foreach(TreeNode groupNode in projectNode.Nodes)
            {
                Group group = groupNode.Tag as Group;
                if(group != null && group.Id == groupId)
                    return groupNode;
            }
            return null;
        }

        /// <summary>
        /// The root uses image index 0, the "Project.bmp" key set in InitializeComponent, whether
        /// or not it is selected.
        /// </summary>
        private TreeNode MakeProjectNode(Project project)
        {
            TreeNode n = new TreeNode();
            n.Tag = project;
            n.Text = project.Name;
            n.ImageIndex = 0;
            n.SelectedImageIndex = 0;
            return n;
        }

        /// <summary>
        /// Starts with the closed-folder image (index 1) and the open-folder image (index 2) when
        /// selected. treeView_AfterExpand and treeView_AfterCollapse then set both indexes to match
        /// the node's state.
        /// </summary>
        private TreeNode MakeGroupNode(Group group)
        {
            TreeNode n = new TreeNode();
            n.Tag = group;
            n.Text = group.Name;
            n.ImageIndex = 1;
            n.SelectedImageIndex = 2;
            return n;
        }

        /// <summary>
        /// Builds a device node whose image comes from one of three sources: a fixed image index,
        /// an image loaded from SmallImagePath, or the default index 3.
        /// </summary>
        private TreeNode MakeDeviceNode(Device device)
        {
            TreeNode n = new TreeNode();
            n.Tag = device;
            n.Text = device.Name;

            // A device whose DeviceTypeId is 1 always gets image index 4 and never loads a file.
            if (device.DeviceTypeId == 1)
            {
                n.ImageIndex = 4;
                n.SelectedImageIndex = 4;
                return n;
            }

            if(System.IO.File.Exists(device.SmallImagePath))
            {
                try
                {
                    // Every call appends a new image to imageListDevices and uses the new last
                    // index. Example: if the list holds only the five keyed designer images, the
                    // first loaded image gets index 5 and the next gets 6. Rebuilding nodes
                    // (LoadProject, move) therefore keeps adding images to the list.
                    Image image = Image.FromFile(device.SmallImagePath);
                    imageListDevices.Images.Add(image);
                    int i = imageListDevices.Images.Count - 1;
                    n.ImageIndex = i;
                    n.SelectedImageIndex = i;
                }
                catch
                {
                    // An unreadable or unsupported file falls back to index 3, the same image used
                    // when the file does not exist.
                    n.ImageIndex = 3;
                    n.SelectedImageIndex = 3;
                }
            }
            else
            {
                n.ImageIndex = 3;
                n.SelectedImageIndex = 3;
            }

            return n;
        }

        /// <summary>
        /// Throws for a null device. Asks the DeviceTypeManager for the provider that matches
        /// device.ProviderId, stores it on the device and returns it on Success. Returns null when
        /// no manager is set or the request fails. The handlers in this class use
        /// ProjectManager.GetDeviceProvider instead.
        /// </summary>
        public Plugin GetDeviceProvider(Device device)
        {
            if(device == null)
                throw new ArgumentNullException("device");

            if(deviceTypeManager != null)
            {
                // Uses DevicetypeManager for this since it is the only component that knows all providers connected.
                FrameworkEventArgs pArgs = new FrameworkEventArgs(Command.GetDeviceProvider, device.ProviderId);
                deviceTypeManager.Request(this, pArgs);
                if(pArgs.Result == Result.Success)
                {
                    device.ProviderPlugin = pArgs.Payload as Plugin;
                    return device.ProviderPlugin;
                }
            }

            return null;
        }

        /// <summary>
        /// Empties the tree and disables the toolbar and context menu, so no action can run against
        /// an empty tree.
        /// </summary>
        public void ClearProject()
        {
            tvProject.Nodes.Clear();
            contextMenuStrip.Enabled = false;
            toolStrip.Enabled = false;
        }

        /// <summary>
        /// Rebuilds the whole tree from the project. A null project leaves the tree empty and the
        /// toolbar and menu enabled states as they were.
        /// </summary>
        public void LoadProject(Project project)
        {
            tvProject.Nodes.Clear();
            if(project == null)
                return;

            contextMenuStrip.Enabled = true;
            toolStrip.Enabled = true;
            projectNode = MakeProjectNode(project);
            tvProject.Nodes.Add(projectNode);
            // Groups are added before any device, so FindGroupNode(GroupId) can find them while
            // the devices are placed.
            foreach(Group group in project.Groups)
            {
                TreeNode groupNode = MakeGroupNode(group);
                projectNode.Nodes.Add(groupNode);
            }
            // A device whose GroupId matches no group node is attached directly under the project
            // node instead.
            foreach(Device device in project.Devices)
            {
                TreeNode deviceNode = MakeDeviceNode(device);
                TreeNode groupNode = FindGroupNode(device.GroupId);
                if(groupNode == null)
                    projectNode.Nodes.Add(deviceNode);
                else
                    groupNode.Nodes.Add(deviceNode);
            }

            // Selecting the root fires AfterSelect, which raises NodeSelected for the newly loaded
            // project.
            projectNode.ExpandAll();
            tvProject.SelectedNode = projectNode;
        }

        /// <summary>
        /// Walks every root node and updates only labels, leaving tree structure and images
        /// unchanged. Use it after names change in the model outside this form.
        /// </summary>
        public void RefreshProject()
        {
            foreach(TreeNode node in tvProject.Nodes)
                RefreshNode(node);
        }

        /// <summary>
        /// Throws for a null node. Children are refreshed before the node itself, and only nodes
        /// whose Tag is an Item take that item's Name.
        /// </summary>
        public void RefreshNode(TreeNode node)
        {
            if(node == null)
                throw new ArgumentNullException("node");

            foreach(TreeNode n in node.Nodes)
                RefreshNode(n);

            Item item = node.Tag as Item;
            if(item != null)
                node.Text = item.Name;
        }

        /// <summary>
        /// Adds a device of the given type to the selected group, with no provider request,
        /// selection change or status change. Returns null when the selection is not a group.
        /// </summary>
        public Device AddDevice(DeviceType deviceType)
        {
            TreeNode node = tvProject.SelectedNode;
            if(node != null)
            {
                Group group = node.Tag as Group;
                if(group != null)
                {
                    Device d = this.Project.AddDevice(deviceType, group);
                    TreeNode n = MakeDeviceNode(d);
                    node.Nodes.Add(n);
                    node.Expand();
                    return d;
                }
            }

            return null;
        }

        #endregion

        #region Overriden methods

        /// <summary>
        /// Applies localized texts to the form, the actions, the toolbar buttons and the hint
        /// label, and fills the cached strings used by actionList_Update. Each call passes an ID
        /// together with its English constant to PluginManager.GetUIText.
        /// </summary>
        private void UpdateUILocal()
        {
            this.Text = this.TabText = PluginManager.GetUIText(TEXT_UI_DeviceFormName_ID, TEXT_UI_DeviceFormName);
            actionAddDevice.Text = PluginManager.GetUIText(TEXT_UI_ActionAddDeviceText_ID, TEXT_UI_ActionAddDeviceText);
            actionAddDevice.ToolTipText = PluginManager.GetUIText(TEXT_UI_ActionAddDeviceToolTipText_ID, TEXT_UI_ActionAddDeviceToolTipText);
            addDeviceToolStripDropDownButton.Text = PluginManager.GetUIText(TEXT_UI_ActionAddDeviceText_ID, TEXT_UI_ActionAddDeviceText);
            // The add-device button's tooltip reuses the text ID, so the tooltip and the label
            // read the same.
            addDeviceToolStripDropDownButton.ToolTipText = PluginManager.GetUIText(TEXT_UI_ActionAddDeviceText_ID, TEXT_UI_ActionAddDeviceText);

            actionAddGroup.Text = PluginManager.GetUIText(TEXT_UI_ActionAddGroupText_ID, TEXT_UI_ActionAddGroupText);
            actionAddGroup.ToolTipText = PluginManager.GetUIText(TEXT_UI_ActionAddGroupToolTipText_ID, TEXT_UI_ActionAddGroupToolTipText);
            actionDelete.Text = PluginManager.GetUIText(TEXT_UI_ActionDeleteTextGroup_ID, TEXT_UI_ActionDeleteTextGroup);
            actionDelete.ToolTipText = PluginManager.GetUIText(TEXT_UI_ActionDeleteToolTipText_ID, TEXT_UI_ActionDeleteToolTipText);
            uploadToolStripDropDownButton.Text = PluginManager.GetUIText(TEXT_UI_ActionUploadTextGroup_ID, TEXT_UI_ActionUploadTextGroup);
            uploadToolStripDropDownButton.ToolTipText = PluginManager.GetUIText(TEXT_UI_ActionUploadToolTipText_ID, TEXT_UI_ActionUploadToolTipText);
            uploadNewToolStripDropDownButton.Text = PluginManager.GetUIText(TEXT_UI_ActionUploadNewTextProject_ID, TEXT_UI_ActionUploadNewTextProject);
            uploadNewToolStripDropDownButton.ToolTipText = PluginManager.GetUIText(TEXT_UI_ActionUploadNewToolTipText_ID, TEXT_UI_ActionUploadNewToolTipText);
    
            actionUpload.Text = PluginManager.GetUIText(TEXT_UI_ActionUploadTextGroup_ID, TEXT_UI_ActionUploadTextGroup);
            actionUpload.ToolTipText = PluginManager.GetUIText(TEXT_UI_ActionUploadToolTipText_ID, TEXT_UI_ActionUploadToolTipText);
            actionUploadNew.Text = PluginManager.GetUIText(TEXT_UI_ActionUploadNewTextProject_ID, TEXT_UI_ActionUploadNewTextProject);
            actionUploadNew.ToolTipText = PluginManager.GetUIText(TEXT_UI_ActionUploadNewToolTipText_ID, TEXT_UI_ActionUploadNewToolTipText);
            actionDownload.Text = PluginManager.GetUIText(TEXT_UI_ActionDownloadTextGroup_ID, TEXT_UI_ActionDownloadTextGroup);
            actionDownload.ToolTipText = PluginManager.GetUIText(TEXT_UI_ActionDownloadToolTipText_ID, TEXT_UI_ActionDownloadToolTipText);

            // The hint is built from two texts joined by a space and stays hidden until
            // actionList_Update decides otherwise.
            hintLabel.Text = PluginManager.GetUIText(TEXT_UI_ToAddDevices1_ID, TEXT_UI_ToAddDevices1) + " " +
                             PluginManager.GetUIText(TEXT_UI_ToAddDevices2_ID, TEXT_UI_ToAddDevices2);

            actionCloneTo.Text = PluginManager.GetUIText(TEXT_UI_CloneTo_ID, TEXT_UI_CloneTo);
            actionCloneTo.ToolTipText = PluginManager.GetUIText(TEXT_UI_CloneToTip_ID, TEXT_UI_CloneToTip);
            actionMoveTo.Text = PluginManager.GetUIText(TEXT_UI_MoveTo_ID, TEXT_UI_MoveTo);
            actionMoveTo.ToolTipText = PluginManager.GetUIText(TEXT_UI_MoveToTip_ID, TEXT_UI_MoveToTip);
            actionImport.Text = PluginManager.GetUIText(TEXT_UI_ImportGroup_ID, TEXT_UI_ImportGroup);
            actionImport.ToolTipText = PluginManager.GetUIText(TEXT_UI_ImportTip_ID, TEXT_UI_ImportTip);
            actionExport.Text = PluginManager.GetUIText(TEXT_UI_Export_ID, TEXT_UI_Export);
            actionExport.ToolTipText = PluginManager.GetUIText(TEXT_UI_ExportTip_ID, TEXT_UI_ExportTip);

            ActionUploadNewTextProject = PluginManager.GetUIText(TEXT_UI_ActionUploadNewTextProject_ID, TEXT_UI_ActionUploadNewTextProject);
            ActionDeleteTextGroup = PluginManager.GetUIText(TEXT_UI_ActionDeleteTextGroup_ID, TEXT_UI_ActionDeleteTextGroup);

            ActionDownloadTextGroup = PluginManager.GetUIText(TEXT_UI_ActionDownloadTextGroup_ID, TEXT_UI_ActionDownloadTextGroup);
            downloadToolStripDropDownButton.Text = ActionDownloadTextGroup;
            // Copied from actionUpload.Text, assigned just above, so the cached group upload text
            // always matches the action's own text.
            ActionUploadTextGroup = actionUpload.Text;
            ActionUploadNewTextGroup = PluginManager.GetUIText(TEXT_UI_ActionUploadNewTextGroup_ID, TEXT_UI_ActionUploadNewTextGroup);
            ImportGroup = PluginManager.GetUIText(TEXT_UI_ImportGroup_ID, TEXT_UI_ImportGroup);
            ActionDeleteTextDevice = PluginManager.GetUIText(TEXT_UI_ActionDeleteTextDevice_ID, TEXT_UI_ActionDeleteTextDevice);
            ActionDownloadTextDevice = PluginManager.GetUIText(TEXT_UI_ActionDownloadTextDevice_ID, TEXT_UI_ActionDownloadTextDevice);
            ActionDownloadTextDevice_PRJ = PluginManager.GetUIText(TEXT_UI_ActionDownloadTextDevicePRJ_ID, TEXT_UI_ActionDownloadTextDevicePRJ);
            ActionUploadTextDevice = PluginManager.GetUIText(TEXT_UI_ActionUploadTextDevice_ID, TEXT_UI_ActionUploadTextDevice);
            ImportDevice = PluginManager.GetUIText(TEXT_UI_ImportDevice_ID, TEXT_UI_ImportDevice);

            actionAddProjectImage.Text = PluginManager.GetUIText(TEXT_UI_AddProjectImage_ID, TEXT_UI_AddProjectImage);
            actionRemoveProjectImage.Text = PluginManager.GetUIText(TEXT_UI_RemoveProjectImage_ID, TEXT_UI_RemoveProjectImage);
            actionAddGroupImage.Text = PluginManager.GetUIText(TEXT_UI_AddGroupImage_ID, TEXT_UI_AddGroupImage);
            actionRemoveGroupImage.Text = PluginManager.GetUIText(TEXT_UI_RemoveGroupImage_ID, TEXT_UI_RemoveGroupImage);
        }

        /// <summary>
        /// Reapplies all texts through the same method the constructor uses. Context labels cached
        /// for actionList_Update change on its next run.
        /// </summary>
        public override void UpdateUI()
        {
            UpdateUILocal();
        }

        /// <summary>
        /// The base is called first. When the form becomes visible, NodeSelected is raised again
        /// for the current selection so listeners match this form, and the tree takes focus.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            TreeNode node = tvProject.SelectedNode;
            if(this.Visible)
            {
                if(node != null)
                    OnNodeSelected(new TreeViewEventArgs(node));

                tvProject.Focus();
            }
        }

        #endregion

        #region Created Events
        /// <summary>
        /// Runs on the action list's Update event and sets enabled state, visibility and texts from
        /// the selected node's Tag type. It reads Project before checking the selection, so it
        /// needs projectNode to be set. A selection whose Tag is none of the three types leaves
        /// every state as it was.
        /// </summary>
        private void actionList_Update(object sender, EventArgs e)
        {
            // The hint is only ever hidden here, once the project has at least one device. Nothing
            // in this handler shows it again.
            if(this.hintLabel.Visible)
                if(this.Project.Devices.Count != 0)
                    this.hintLabel.Visible = false;

            TreeNode node = tvProject.SelectedNode;
            if(node == null)
                return;

            if(node.Tag is Project)
            {
                actionAddGroup.Enabled = true;
                actionAddDevice.Enabled = false;
                actionDelete.Enabled = false;
                actionDownload.Enabled = true;
                actionUpload.Enabled = false;
                actionUploadNew.Enabled = true;
                actionCloneTo.Enabled = false;
                actionMoveTo.Enabled = false;
                actionImport.Enabled = false;
                actionExport.Enabled = false;
                // Add is enabled only when both the image name and the image are null, and Remove
                // only when both are set. A state with just one of them set disables both.
                actionAddProjectImage.Enabled = (this.Project.LargeImageName == null) && (this.Project.LargeImage == null);
                actionRemoveProjectImage.Enabled = (this.Project.LargeImageName != null) && (this.Project.LargeImage != null);

                uploadNewToolStripMenuItem.Text = ActionUploadNewTextProject;
                // An empty tooltip is used because delete is disabled for the project node.
                deleteToolStripButton.ToolTipText = "";
                downloadToolStripDropDownButton.ToolTipText = ActionDownloadTextGroup;
                uploadToolStripDropDownButton.ToolTipText = "";
                uploadNewToolStripDropDownButton.ToolTipText = ActionUploadNewTextProject;

                addGroupToolStripButton.Enabled = true;
                addDeviceToolStripDropDownButton.Enabled = false;
                deleteToolStripButton.Enabled = false;
                // At project level the download menu item uses its own "all groups" text, which
                // differs from the group wording used on the toolbar button.
                downloadToolStripMenuItem.Text = ActionDownloadTextDevice_PRJ;
                downloadToolStripDropDownButton.Enabled = true;
                uploadToolStripDropDownButton.Enabled = false;
                uploadNewToolStripDropDownButton.Enabled = true;

                addGroupToolStripMenuItem.Visible = true;
                addDeviceToolStripMenuItem.Visible = false;
                deleteToolStripMenuItem.Visible = false;
                downloadToolStripMenuItem.Visible = true;
                uploadToolStripMenuItem.Visible = false;
                uploadNewToolStripMenuItem.Visible = true;
                cloneToToolStripMenuItem.Visible = false;
                moveToToolStripMenuItem.Visible = false;
                importToolStripMenuItem.Visible = false;
                exportToolStripMenuItem.Visible = false;

                imageActionToolStripSeparator.Visible = true;
                actionAddProjectImage.Visible = true;
                actionRemoveProjectImage.Visible = true;
                actionAddGroupImage.Visible = false;
                actionRemoveGroupImage.Visible = false;
            }
            else
            if(node.Tag is Group)
            {
                // Group nodes enable add-device, delete, upload, upload-new and import, and show
                // only the group image actions. Image enabling uses the same both-null and
                // both-set rule as for the project.
                Group group = node.Tag as Group;

                actionAddGroup.Enabled = false;
                actionAddDevice.Enabled = true;
                actionDelete.Enabled = true;
                actionDownload.Enabled = true;
                actionUpload.Enabled = true;
                actionUploadNew.Enabled = true;
                actionCloneTo.Enabled = false;
                actionMoveTo.Enabled = false;
                actionImport.Enabled = true;
                actionExport.Enabled = false;
                actionAddGroupImage.Enabled = (group.LargeImageName == null) && (group.LargeImage == null);
                actionRemoveGroupImage.Enabled = (group.LargeImageName != null) && (group.LargeImage != null);

                deleteToolStripMenuItem.Text = ActionDeleteTextGroup;
                downloadToolStripMenuItem.Text = ActionDownloadTextGroup;
                downloadToolStripDropDownButton.Text = ActionDownloadTextGroup;
                uploadToolStripMenuItem.Text = ActionUploadTextGroup;
                uploadNewToolStripMenuItem.Text = ActionUploadNewTextGroup;
                importToolStripMenuItem.Text = ImportGroup;
                deleteToolStripButton.ToolTipText = ActionDeleteTextGroup;
                downloadToolStripDropDownButton.ToolTipText = ActionDownloadTextGroup;
                uploadToolStripDropDownButton.ToolTipText = ActionUploadTextGroup;
                uploadNewToolStripDropDownButton.ToolTipText = ActionUploadNewTextGroup;

                addGroupToolStripButton.Enabled = false;
                addDeviceToolStripDropDownButton.Enabled = true;
                deleteToolStripButton.Enabled = true;
                downloadToolStripDropDownButton.Enabled = true;
                uploadToolStripDropDownButton.Enabled = true;
                uploadNewToolStripDropDownButton.Enabled = true;

                addGroupToolStripMenuItem.Visible = false;
                addDeviceToolStripMenuItem.Visible = true;
                deleteToolStripMenuItem.Visible = true;
                downloadToolStripMenuItem.Visible = true;
                uploadToolStripMenuItem.Visible = true;
                uploadNewToolStripMenuItem.Visible = true;
                cloneToToolStripMenuItem.Visible = false;
                moveToToolStripMenuItem.Visible = false;
                importToolStripMenuItem.Visible = true;
                exportToolStripMenuItem.Visible = false;

                imageActionToolStripSeparator.Visible = true;
                actionAddProjectImage.Visible = false;
                actionRemoveProjectImage.Visible = false;
                actionAddGroupImage.Visible = true;
                actionRemoveGroupImage.Visible = true;
            }
            else
            if(node.Tag is Device)
            {
                // Device nodes enable clone, import and export but not upload-new. "Move to" stays
                // disabled and hidden, and the image separator and all image actions are hidden.
                actionAddGroup.Enabled = false;
                actionAddDevice.Enabled = false;
                actionDelete.Enabled = true;
                actionDownload.Enabled = true;
                actionUpload.Enabled = true;
                actionUploadNew.Enabled = false;
                actionCloneTo.Enabled = true;
                actionMoveTo.Enabled = false;
                actionImport.Enabled = true;
                actionExport.Enabled = true;

                deleteToolStripMenuItem.Text = ActionDeleteTextDevice;
                downloadToolStripMenuItem.Text = ActionDownloadTextDevice;
                downloadToolStripDropDownButton.ToolTipText = ActionDownloadTextDevice;
                uploadToolStripMenuItem.Text = ActionUploadTextDevice;
                importToolStripMenuItem.Text = ImportDevice;
                deleteToolStripButton.ToolTipText = ActionDeleteTextDevice;
                downloadToolStripDropDownButton.ToolTipText = ActionDownloadTextDevice;
                uploadToolStripDropDownButton.ToolTipText = ActionUploadTextDevice;
                uploadNewToolStripDropDownButton.ToolTipText = ActionUploadNewTextGroup;

                addGroupToolStripButton.Enabled = false;
                addDeviceToolStripDropDownButton.Enabled = false;
                deleteToolStripButton.Enabled = true;
                downloadToolStripDropDownButton.Enabled = true;
                uploadToolStripDropDownButton.Enabled = true;
                uploadNewToolStripDropDownButton.Enabled = false;

                addGroupToolStripMenuItem.Visible = false;
                addDeviceToolStripMenuItem.Visible = false;
                deleteToolStripMenuItem.Visible = true;
                downloadToolStripMenuItem.Visible = true;
                uploadToolStripMenuItem.Visible = true;
                uploadNewToolStripMenuItem.Visible = false;
                cloneToToolStripMenuItem.Visible = true;
                moveToToolStripMenuItem.Visible = false;
                importToolStripMenuItem.Visible = true;
                exportToolStripMenuItem.Visible = true;

                imageActionToolStripSeparator.Visible = false;
                actionAddProjectImage.Visible = false;
                actionRemoveProjectImage.Visible = false;
                actionAddGroupImage.Visible = false;
                actionRemoveGroupImage.Visible = false;
            }
        }

        /// <summary>
        /// Switches a group node to the open-folder image (index 2) for both states. The IsExpanded
        /// check keeps this from applying unless the node is really expanded.
        /// </summary>
        private void treeView_AfterExpand(object sender, TreeViewEventArgs e)
        {
            TreeNode node = e.Node;
            if(node != null)
            {
                Group gr = node.Tag as Group;
                if(gr != null)
                {
                    if (node.IsExpanded)
                    {
                        node.ImageIndex = 2;
                        node.SelectedImageIndex = 2;
                    }
                }
            }
        }

		/// <summary>
		/// Switches a group node back to the closed-folder image (index 1) for both states,
		/// including when selected, while MakeGroupNode starts with index 2 for the selected state.
		/// </summary>
		private void treeView_AfterCollapse(object sender, TreeViewEventArgs e)
		{
			TreeNode node = e.Node;
			if(node != null)
			{
                Group gr = node.Tag as Group;
				if(gr != null)
				{
                    if (! node.IsExpanded)
                    {
                        node.ImageIndex = 1;
                        node.SelectedImageIndex = 1;
                    }
				}
			}
		}

        /// <summary>
        /// Raised from clicks, selection changes, visibility changes and every edit handler. The
        /// event args may hold a null Node, for example after a delete leaves nothing selected.
        /// </summary>
        public event TreeViewEventHandler NodeSelected;
        /// <summary>
        /// Subscribers are called synchronously on the UI thread; a derived form can override this
        /// to act before or instead of them.
        /// </summary>
        protected virtual void OnNodeSelected(TreeViewEventArgs e)
        {
            if(NodeSelected != null)
                NodeSelected(this, e);
        }

        /// <summary>
        /// After the user confirms a file that exists, loads it as the project image, copies it
        /// into the project folder and marks the project Modified. Example: choosing "logo.png"
        /// writes "ProjectImage.png" into Project.Location, overwriting any earlier file of that
        /// name.
        /// </summary>
        private void actionAddProjectImage_Execute(object sender, System.EventArgs e)
        {
            if(this.addImageOpenFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string fileName = this.addImageOpenFileDialog.FileName;
                if(System.IO.File.Exists(fileName))
                {
                    string extension = Path.GetExtension(fileName);
                    try
                    {
                        // The name is set first so the catch block can find and delete a partly
                        // written copy by that name.
                        this.Project.LargeImageName = "ProjectImage" + extension;
                        GC.GetTotalMemory(true); // Clean up File handles
                        Image image = Image.FromFile(fileName);
                        this.Project.LargeImage = new Bitmap(image); // Create an instance for holding the image in the Project, handling its Dispose.
                        // The original Image is disposed right after the Bitmap copy is made,
                        // because Image.FromFile keeps its source file open until disposed; the
                        // project holds only the copy.
                        image.Dispose();
                        image = null;

                        this.Project.Status = ProjectStatus.Modified;
                        // Copy file to project folder
                        string destFileName = Path.Combine(this.Project.Location, "ProjectImage" + extension);
                        // The third argument true overwrites an existing project image file with
                        // the same name.
                        System.IO.File.Copy(fileName, destFileName, true);
                        OnNodeSelected(new TreeViewEventArgs(projectNode));
                        this.tvProject.Focus();
                    }
                    catch(Exception ex)
                    {
                        // On any failure (load, copy, status change) the destination file is
                        // deleted if present and both image fields are reset, so the add action
                        // becomes available again.
                        if(File.Exists(Path.Combine(this.Project.Location, this.Project.LargeImageName)))
                            File.Delete(Path.Combine(this.Project.Location, this.Project.LargeImageName));
                        this.Project.LargeImage = null;
                        this.Project.LargeImageName = null;
                        MessageBox.Show(ex.Message);
                    }
                }
                else
                {
                    // A missing file clears both image fields, so the project ends with no image.
                    MessageBox.Show("File not found");
                    this.Project.LargeImageName = null;
                    this.Project.LargeImage = null;
                }
            }
        }

        /// <summary>
        /// Deletes the project image file after a Yes answer, clears both fields and marks the
        /// project Modified. actionList_Update enables this only when LargeImageName is set, which
        /// Path.Combine requires. If the file is already gone, nothing happens and the fields keep
        /// their values.
        /// </summary>
        private void actionRemoveProjectImage_Execute(object sender, System.EventArgs e)
        {
            string fileName = Path.Combine(this.Project.Location, this.Project.LargeImageName);
            if(File.Exists(fileName))
            {
                string text = PluginManager.GetMSGText(TEXT_MSG_RemoveImageQuestion_ID, TEXT_MSG_RemoveImageQuestion);
                DialogResult r = MessageBox.Show(text, PluginManager.GetMSGText(TEXT_MSG_DeleteNodeTitle_ID, TEXT_MSG_DeleteNodeTitle), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if(r == DialogResult.Yes)
                {
                    File.Delete(fileName);
                    this.Project.Status = ProjectStatus.Modified;
                    this.Project.LargeImageName = null;
                    this.Project.LargeImage = null;
                    OnNodeSelected(new TreeViewEventArgs(projectNode));
                    this.tvProject.Focus();
                }
            }
        }

        /// <summary>
        /// Same flow as the project image, for the selected group. The file name includes the group
        /// Id: for group Id 3 and "a.jpg" it is "GroupImage3.jpg". The Modified status is set on
        /// the project, because groups are saved with it.
        /// </summary>
        private void actionAddGroupImage_Execute(object sender, System.EventArgs e)
        {
            TreeNode selectedNode = tvProject.SelectedNode;
            if(selectedNode == null)
                return;
            if(! (selectedNode.Tag is Group) )
                return;
            Group selectedGroup = selectedNode.Tag as Group;

            if(this.addImageOpenFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string fileName = this.addImageOpenFileDialog.FileName;
                if(System.IO.File.Exists(fileName))
                {
                    string extension = Path.GetExtension(fileName);
                    try
                    {
                        // Set before loading so the catch block can delete a partial copy under
                        // this name.
                        selectedGroup.LargeImageName = "GroupImage" + selectedGroup.Id.ToString() + extension;
                        GC.GetTotalMemory(true); // Clean up File handles
                        Image image = Image.FromFile(fileName);
                        selectedGroup.LargeImage = new Bitmap(image); // Create an instance for holding the image in the Group, handling its Dispose.
                        image.Dispose();
                        image = null;

                        this.Project.Status = ProjectStatus.Modified;
                        // Copy file to project folder
                        string destFileName = Path.Combine(this.Project.Location, "GroupImage" + selectedGroup.Id.ToString() + extension);
                        System.IO.File.Copy(fileName, destFileName, true);
                        OnNodeSelected(new TreeViewEventArgs(selectedNode));
                        this.tvProject.Focus();
                    }
                    catch(Exception ex)
                    {
                        // On failure the partial copy is removed and both group image fields are
                        // cleared.
                        if(File.Exists(Path.Combine(this.Project.Location, selectedGroup.LargeImageName)))
                            File.Delete(Path.Combine(this.Project.Location, selectedGroup.LargeImageName));
                        selectedGroup.LargeImage = null;
                        selectedGroup.LargeImageName = null;
                        MessageBox.Show(ex.Message);
                    }
                }
                else
                {
                    MessageBox.Show("File not found");
                    selectedGroup.LargeImageName = null;
                    selectedGroup.LargeImage = null;
                }
            }
        }

        /// <summary>
        /// Removes the selected group's image file after a Yes answer, then clears its fields and
        /// marks the project Modified. Does nothing unless a group is selected and its image file
        /// exists.
        /// </summary>
        private void actionRemoveGroupImage_Execute(object sender, System.EventArgs e)
        {
            TreeNode selectedNode = tvProject.SelectedNode;
            if(selectedNode == null)
                return;
            if(! (selectedNode.Tag is Group) )
                return;
            Group selectedGroup = selectedNode.Tag as Group;

            string fileName = Path.Combine(this.Project.Location, selectedGroup.LargeImageName);
            if(File.Exists(fileName))
            {
                string text = PluginManager.GetMSGText(TEXT_MSG_RemoveImageQuestion_ID, TEXT_MSG_RemoveImageQuestion);
                DialogResult r = MessageBox.Show(text, PluginManager.GetMSGText(TEXT_MSG_DeleteNodeTitle_ID, TEXT_MSG_DeleteNodeTitle), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if(r == DialogResult.Yes)
                {
                    File.Delete(fileName);
                    this.Project.Status = ProjectStatus.Modified;
                    selectedGroup.LargeImageName = null;
                    selectedGroup.LargeImage = null;
                    OnNodeSelected(new TreeViewEventArgs(selectedNode));
                    this.tvProject.Focus();
                }
            }
        }

        /// <summary>
        /// Announces every selection change and keeps keyboard focus on the tree, so the Delete key
        /// keeps working after toolbar clicks.
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            OnNodeSelected(new TreeViewEventArgs(e.Node));
            this.tvProject.Focus();
        }
        #endregion
    
        #region Dispose

        /// <summary>
        /// Disposes the designer container, and with it the context menu and image list created
        /// with it, before letting the base class release the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceForm));
            this.tvProject = new System.Windows.Forms.TreeView();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uploadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uploadNewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cloneToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageActionToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.addProjectImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeProjectImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addGroupImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeGroupImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageListDevices = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.addGroupToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.addDeviceToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.deleteToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.downloadToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.uploadToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.uploadNewToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.actionList = new Crad.Windows.Forms.Actions.ActionList();
            this.actionAddGroup = new Crad.Windows.Forms.Actions.Action();
            this.actionAddDevice = new Crad.Windows.Forms.Actions.Action();
            this.actionDelete = new Crad.Windows.Forms.Actions.Action();
            this.actionDownload = new Crad.Windows.Forms.Actions.Action();
            this.actionUpload = new Crad.Windows.Forms.Actions.Action();
            this.actionUploadNew = new Crad.Windows.Forms.Actions.Action();
            this.actionCloneTo = new Crad.Windows.Forms.Actions.Action();
            this.actionMoveTo = new Crad.Windows.Forms.Actions.Action();
            this.actionImport = new Crad.Windows.Forms.Actions.Action();
            this.actionExport = new Crad.Windows.Forms.Actions.Action();
            this.actionAddProjectImage = new Crad.Windows.Forms.Actions.Action();
            this.actionRemoveProjectImage = new Crad.Windows.Forms.Actions.Action();
            this.actionAddGroupImage = new Crad.Windows.Forms.Actions.Action();
            this.actionRemoveGroupImage = new Crad.Windows.Forms.Actions.Action();
            this.addImageOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.hintLabel = new System.Windows.Forms.Label();
            this.contextMenuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // tvProject
            // 
            this.tvProject.ContextMenuStrip = this.contextMenuStrip;
            this.tvProject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvProject.FullRowSelect = true;
            this.tvProject.HideSelection = false;
            this.tvProject.ImageIndex = 0;
            this.tvProject.LabelEdit = true;
            this.tvProject.ImageList = this.imageListDevices;
            this.tvProject.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.tvProject.Location = new System.Drawing.Point(0, 25);
            this.tvProject.Name = "tvProject";
            this.tvProject.SelectedImageIndex = 0;
            this.tvProject.Size = new System.Drawing.Size(284, 237);
            this.tvProject.TabIndex = 0;
            this.tvProject.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterCollapse);
            this.tvProject.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_AfterLabelEdit);
            this.tvProject.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterExpand);
            this.tvProject.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            this.tvProject.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseClick);
            this.tvProject.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseDoubleClick);
            this.tvProject.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyDown);
            this.tvProject.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseDown);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addGroupToolStripMenuItem,
            this.addDeviceToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.downloadToolStripMenuItem,
            this.uploadToolStripMenuItem,
            this.uploadNewToolStripMenuItem,
            this.cloneToToolStripMenuItem,
            this.moveToToolStripMenuItem,
            this.importToolStripMenuItem,
            this.exportToolStripMenuItem,
            this.imageActionToolStripSeparator,
            this.addProjectImageToolStripMenuItem,
            this.removeProjectImageToolStripMenuItem,
            this.addGroupImageToolStripMenuItem,
            this.removeGroupImageToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip1";
            this.contextMenuStrip.Size = new System.Drawing.Size(194, 318);
            this.contextMenuStrip.Opened += new System.EventHandler(this.contextMenuStrip_Opened);
            // 
            // addGroupToolStripMenuItem
            // 
            this.actionList.SetAction(this.addGroupToolStripMenuItem, this.actionAddGroup);
            this.addGroupToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("addGroupToolStripMenuItem.Image")));
            this.addGroupToolStripMenuItem.Name = "addGroupToolStripMenuItem";
            this.addGroupToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.addGroupToolStripMenuItem.Text = "Add Group";
            // 
            // addDeviceToolStripMenuItem
            // 
            this.actionList.SetAction(this.addDeviceToolStripMenuItem, this.actionAddDevice);
            this.addDeviceToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("addDeviceToolStripMenuItem.Image")));
            this.addDeviceToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.addDeviceToolStripMenuItem.Name = "addDeviceToolStripMenuItem";
            this.addDeviceToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.addDeviceToolStripMenuItem.Text = "Add Device";
            // 
            // deleteToolStripMenuItem
            // 
            this.actionList.SetAction(this.deleteToolStripMenuItem, this.actionDelete);
            this.deleteToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("deleteToolStripMenuItem.Image")));
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            // 
            // downloadToolStripMenuItem
            // 
            this.actionList.SetAction(this.downloadToolStripMenuItem, this.actionDownload);
            this.downloadToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("downloadToolStripMenuItem.Image")));
            this.downloadToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.downloadToolStripMenuItem.Name = "downloadToolStripMenuItem";
            this.downloadToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.downloadToolStripMenuItem.Text = "Download";
            // 
            // uploadToolStripMenuItem
            // 
            this.actionList.SetAction(this.uploadToolStripMenuItem, this.actionUpload);
            this.uploadToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("uploadToolStripMenuItem.Image")));
            this.uploadToolStripMenuItem.Name = "uploadToolStripMenuItem";
            this.uploadToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.uploadToolStripMenuItem.Text = "Upload Existing";
            // 
            // uploadNewToolStripMenuItem
            // 
            this.actionList.SetAction(this.uploadNewToolStripMenuItem, this.actionUploadNew);
            this.uploadNewToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("uploadNewToolStripMenuItem.Image")));
            this.uploadNewToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.uploadNewToolStripMenuItem.Name = "uploadNewToolStripMenuItem";
            this.uploadNewToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.uploadNewToolStripMenuItem.Text = "Upload New";
            // 
            // cloneToToolStripMenuItem
            // 
            this.actionList.SetAction(this.cloneToToolStripMenuItem, this.actionCloneTo);
            this.cloneToToolStripMenuItem.Name = "cloneToToolStripMenuItem";
            this.cloneToToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.cloneToToolStripMenuItem.Text = "Clone to";
            // 
            // moveToToolStripMenuItem
            // 
            this.actionList.SetAction(this.moveToToolStripMenuItem, this.actionMoveTo);
            this.moveToToolStripMenuItem.Name = "moveToToolStripMenuItem";
            this.moveToToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.moveToToolStripMenuItem.Text = "Move to";
            // 
            // importToolStripMenuItem
            // 
            this.actionList.SetAction(this.importToolStripMenuItem, this.actionImport);
            this.importToolStripMenuItem.Name = "importToolStripMenuItem";
            this.importToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.importToolStripMenuItem.Text = "Import";
            // 
            // exportToolStripMenuItem
            // 
            this.actionList.SetAction(this.exportToolStripMenuItem, this.actionExport);
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.exportToolStripMenuItem.Text = "Export";
            // 
            // imageActionToolStripSeparator
            // 
            this.imageActionToolStripSeparator.Name = "imageActionToolStripSeparator";
            this.imageActionToolStripSeparator.Size = new System.Drawing.Size(190, 6);
            // 
            // addProjectImageToolStripMenuItem
            // 
            this.actionList.SetAction(this.addProjectImageToolStripMenuItem, this.actionAddProjectImage);
            this.addProjectImageToolStripMenuItem.Name = "addProjectImageToolStripMenuItem";
            this.addProjectImageToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.addProjectImageToolStripMenuItem.Text = "Add project image...";
            // 
            // removeProjectImageToolStripMenuItem
            // 
            this.actionList.SetAction(this.removeProjectImageToolStripMenuItem, this.actionRemoveProjectImage);
            this.removeProjectImageToolStripMenuItem.Name = "removeProjectImageToolStripMenuItem";
            this.removeProjectImageToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.removeProjectImageToolStripMenuItem.Text = "Remove project image";
            // 
            // addGroupImageToolStripMenuItem
            // 
            this.actionList.SetAction(this.addGroupImageToolStripMenuItem, this.actionAddGroupImage);
            this.addGroupImageToolStripMenuItem.Name = "addGroupImageToolStripMenuItem";
            this.addGroupImageToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.addGroupImageToolStripMenuItem.Text = "Add group image...";
            // 
            // removeGroupImageToolStripMenuItem
            // 
            this.actionList.SetAction(this.removeGroupImageToolStripMenuItem, this.actionRemoveGroupImage);
            this.removeGroupImageToolStripMenuItem.Name = "removeGroupImageToolStripMenuItem";
            this.removeGroupImageToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.removeGroupImageToolStripMenuItem.Text = "Remove group image";
            // 
            // imageListDevices
            // 
            this.imageListDevices.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListDevices.ImageStream")));
            this.imageListDevices.TransparentColor = System.Drawing.Color.Fuchsia;
            this.imageListDevices.Images.SetKeyName(0, "Project.bmp");
            this.imageListDevices.Images.SetKeyName(1, "ClosedFolder.bmp");
            this.imageListDevices.Images.SetKeyName(2, "OpenedFolder.bmp");
            this.imageListDevices.Images.SetKeyName(3, "DefaultDrive");
            this.imageListDevices.Images.SetKeyName(4, "C3.jpg");
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addGroupToolStripButton,
            this.addDeviceToolStripDropDownButton,
            this.deleteToolStripButton,
            this.downloadToolStripDropDownButton,
            this.uploadToolStripDropDownButton,
            this.uploadNewToolStripDropDownButton});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(284, 25);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "toolStrip1";
            // 
            // addGroupToolStripButton
            // 
            this.actionList.SetAction(this.addGroupToolStripButton, this.actionAddGroup);
            this.addGroupToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addGroupToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("addGroupToolStripButton.Image")));
            this.addGroupToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addGroupToolStripButton.Name = "addGroupToolStripButton";
            this.addGroupToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.addGroupToolStripButton.Text = "Add Group";
            // 
            // addDeviceToolStripDropDownButton
            // 
            this.addDeviceToolStripDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addDeviceToolStripDropDownButton.Image = ((System.Drawing.Image)(resources.GetObject("addDeviceToolStripDropDownButton.Image")));
            this.addDeviceToolStripDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addDeviceToolStripDropDownButton.Name = "addDeviceToolStripDropDownButton";
            this.addDeviceToolStripDropDownButton.Size = new System.Drawing.Size(29, 22);
            this.addDeviceToolStripDropDownButton.Text = "Add Device";
            this.addDeviceToolStripDropDownButton.MouseEnter += new System.EventHandler(this.addDeviceToolStripDropDownButton_MouseEnter);
            // 
            // deleteToolStripButton
            // 
            this.actionList.SetAction(this.deleteToolStripButton, this.actionDelete);
            this.deleteToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deleteToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("deleteToolStripButton.Image")));
            this.deleteToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteToolStripButton.Name = "deleteToolStripButton";
            this.deleteToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.deleteToolStripButton.Text = "Delete";
            // 
            // downloadToolStripDropDownButton
            // 
            this.downloadToolStripDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.downloadToolStripDropDownButton.Image = ((System.Drawing.Image)(resources.GetObject("downloadToolStripDropDownButton.Image")));
            this.downloadToolStripDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.downloadToolStripDropDownButton.Name = "downloadToolStripDropDownButton";
            this.downloadToolStripDropDownButton.Size = new System.Drawing.Size(29, 22);
            this.downloadToolStripDropDownButton.Text = "Download";
            this.downloadToolStripDropDownButton.MouseEnter += new System.EventHandler(this.downloadToolStripDropDownButton_MouseEnter);
            // 
            // uploadToolStripDropDownButton
            // 
            this.uploadToolStripDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.uploadToolStripDropDownButton.Image = ((System.Drawing.Image)(resources.GetObject("uploadToolStripDropDownButton.Image")));
            this.uploadToolStripDropDownButton.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.uploadToolStripDropDownButton.Name = "uploadToolStripDropDownButton";
            this.uploadToolStripDropDownButton.Size = new System.Drawing.Size(29, 22);
            this.uploadToolStripDropDownButton.Text = "Upload";
            // 
            // uploadNewToolStripDropDownButton
            // 
            this.uploadNewToolStripDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.uploadNewToolStripDropDownButton.Image = ((System.Drawing.Image)(resources.GetObject("uploadNewToolStripDropDownButton.Image")));
            this.uploadNewToolStripDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.uploadNewToolStripDropDownButton.Name = "uploadNewToolStripDropDownButton";
            this.uploadNewToolStripDropDownButton.Size = new System.Drawing.Size(29, 22);
            this.uploadNewToolStripDropDownButton.Text = "Upload";
            this.uploadNewToolStripDropDownButton.MouseEnter += new System.EventHandler(this.uploadNewToolStripDropDownButton_MouseEnter);
            // 
            // actionList
            // 
            this.actionList.Actions.AddRange(new Crad.Windows.Forms.Actions.Action[] {
            this.actionAddGroup,
            this.actionAddDevice,
            this.actionDelete,
            this.actionDownload,
            this.actionImport,
            this.actionExport,
            this.actionCloneTo,
            this.actionMoveTo,
            this.actionUploadNew,
            this.actionUpload,
            this.actionAddProjectImage,
            this.actionRemoveProjectImage,
            this.actionAddGroupImage,
            this.actionRemoveGroupImage});
            this.actionList.ContainerControl = this;
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // actionAddGroup
            // 
            this.actionAddGroup.Image = ((System.Drawing.Image)(resources.GetObject("actionAddGroup.Image")));
            this.actionAddGroup.Text = "Add Group";
            this.actionAddGroup.ToolTipText = "Add Group to Project";
            this.actionAddGroup.Execute += new System.EventHandler(this.actionAddGroup_Execute);
            // 
            // actionAddDevice
            // 
            this.actionAddDevice.Image = ((System.Drawing.Image)(resources.GetObject("actionAddDevice.Image")));
            this.actionAddDevice.Text = "Add Device";
            this.actionAddDevice.ToolTipText = "Add Device to Group or Project";
            this.actionAddDevice.Execute += new System.EventHandler(this.actionAddDevice_Execute);
            // 
            // actionDelete
            // 
            this.actionDelete.Image = ((System.Drawing.Image)(resources.GetObject("actionDelete.Image")));
            this.actionDelete.Text = "Delete";
            this.actionDelete.ToolTipText = "Delete Selected Item";
            this.actionDelete.Execute += new System.EventHandler(this.actionDelete_Execute);
            // 
            // actionDownload
            // 
            this.actionDownload.Image = ((System.Drawing.Image)(resources.GetObject("actionDownload.Image")));
            this.actionDownload.Text = "Download";
            this.actionDownload.ToolTipText = "Transfer device configuration to modul";
            // 
            // actionUpload
            // 
            this.actionUpload.Image = ((System.Drawing.Image)(resources.GetObject("actionUpload.Image")));
            this.actionUpload.Text = "Upload Existing";
            this.actionUpload.ToolTipText = "Upload Existing";
            this.actionUpload.Execute += new System.EventHandler(this.actionUpload_Execute);
            // 
            // actionUploadNew
            // 
            this.actionUploadNew.Image = ((System.Drawing.Image)(resources.GetObject("actionUploadNew.Image")));
            this.actionUploadNew.Text = "Upload New";
            this.actionUploadNew.ToolTipText = "Upload New";
            this.actionUploadNew.Execute += new System.EventHandler(this.actionUploadNew_Execute);
            // 
            // actionCloneTo
            // 
            this.actionCloneTo.Text = "Clone to";
            this.actionCloneTo.ToolTipText = "Clone to";
            this.actionCloneTo.Execute += new System.EventHandler(this.actionCloneTo_Execute);
            // 
            // actionMoveTo
            // 
            this.actionMoveTo.Text = "Move to";
            this.actionMoveTo.ToolTipText = "Move to";
            this.actionMoveTo.Execute += new System.EventHandler(this.actionMoveTo_Execute);
            // 
            // actionImport
            // 
            this.actionImport.Text = "Import";
            this.actionImport.ToolTipText = "Import";
            this.actionImport.Execute += new System.EventHandler(this.actionImport_Execute);
            // 
            // actionExport
            // 
            this.actionExport.Text = "Export";
            this.actionExport.ToolTipText = "Export";
            this.actionExport.Execute += new System.EventHandler(this.actionExport_Execute);
            // 
            // actionAddProjectImage
            // 
            this.actionAddProjectImage.Text = "Add project image...";
            this.actionAddProjectImage.Execute += new System.EventHandler(this.actionAddProjectImage_Execute);
            // 
            // actionRemoveProjectImage
            // 
            this.actionRemoveProjectImage.Text = "Remove project image";
            this.actionRemoveProjectImage.Execute += new System.EventHandler(this.actionRemoveProjectImage_Execute);
            // 
            // actionAddGroupImage
            // 
            this.actionAddGroupImage.Text = "Add group image...";
            this.actionAddGroupImage.Execute += new System.EventHandler(this.actionAddGroupImage_Execute);
            // 
            // actionRemoveGroupImage
            // 
            this.actionRemoveGroupImage.Text = "Remove group image";
            this.actionRemoveGroupImage.Execute += new System.EventHandler(this.actionRemoveGroupImage_Execute);
            // 
            // addImageOpenFileDialog
            // 
            this.addImageOpenFileDialog.DefaultExt = "*.jpg";
            this.addImageOpenFileDialog.FileName = "openFileDialog1";
            this.addImageOpenFileDialog.Filter = "All files|*.*";
            // 
            // hintLabel
            // 
            this.hintLabel.BackColor = System.Drawing.Color.Transparent;
            this.hintLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.hintLabel.Location = new System.Drawing.Point(0, 179);
            this.hintLabel.Name = "hintLabel";
            this.hintLabel.Size = new System.Drawing.Size(284, 182);
            this.hintLabel.TabIndex = 2;
            this.hintLabel.Text = "hintLabel";
            this.hintLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.hintLabel.Visible = false;
            // 
            // DeviceForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.hintLabel);
            this.Controls.Add(this.tvProject);
            this.Controls.Add(this.toolStrip);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DeviceForm";
            this.TabText = "Devices (Projects)";
            this.Text = "Devices (Projects)";
            this.contextMenuStrip.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        #endregion
	}
}
