/*
 * Shows the details of one selected element in a dockable panel, by two paths. The SelectedObject
 * setter, LoadProject, RefreshProject and ClearProject all run ApplySelectedObject, which sets the
 * title and, for a recognized type, brings one of four overlapping detail controls to the front of
 * generalPanel. FileTreeSelectionChange works from a tree node's Tag and switches between
 * generalPanel and the folder and file info panels, which fill the same area under the title
 * strip. Both paths share selectedObject, and the two description boxes write edits back into it
 * through one TextChanged handler.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Seldelio.Valmemex.Framework
{
	/// <summary>
	/// Form which displays the properties of the selected project element
	/// </summary>
	public class PropertyForm : PluginForm
	{
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// ApplySelectedObject reads this, and so does the description TextChanged handler. It can
        /// hold a Project, Group, Device or AttachedFile from the setter, or a file-tree element
        /// from FileTreeSelectionChange.
        /// </summary>
        private object selectedObject;
        private System.Windows.Forms.Label labelTitel;
        private System.Windows.Forms.Panel titlePanel;
        /// <summary>
        /// The four detail controls are each docked Fill inside generalPanel, so they cover one
        /// another and z-order decides which one is seen.
        /// </summary>
        private ProjectControl projectControl;
        private GroupControl groupControl;
        private DeviceControl deviceControl;
        private System.Windows.Forms.Panel goldPanel;
        private AttachedFileControl fileControl;
        /// <summary>
        /// Shares the area below titlePanel with panelFolderInfos and panelFileInfos, since all
        /// three are docked Fill on the form.
        /// </summary>
        private System.Windows.Forms.Panel generalPanel;
        private System.Windows.Forms.Panel panelFolderInfos;
        private System.Windows.Forms.TextBox textBoxFolderName;
        private System.Windows.Forms.TextBox textBoxFolderDescription;
        private System.Windows.Forms.Label labelFolderName;
        private System.Windows.Forms.Label labelFolderDescription;
        private System.Windows.Forms.Panel panelFileInfos;
        private System.Windows.Forms.TextBox textBoxFileName;
        private System.Windows.Forms.TextBox textBoxFileDescription;
        private System.Windows.Forms.Label labelFileName;
        private System.Windows.Forms.Label labelFileDescription;
        private System.Windows.Forms.TextBox textBoxLastWriteTime;
        private System.Windows.Forms.TextBox textBoxGroup;
        private System.Windows.Forms.TextBox textBoxFileSize;
        private System.Windows.Forms.Label labelLastWriteAccess;
        private System.Windows.Forms.Label labelGroup;
        private System.Windows.Forms.Label labelFileSize;

        // TextId=TEXT_UI_XXX
        //  property form
        private const int TEXT_UI_PropertyForm_ID = 330;
        private const string TEXT_UI_PropertyForm = "Project properties";

        /// <summary>
        /// Each overview title matches a kind of selection in ApplySelectedObject or
        /// FileTreeSelectionChange. Folder nodes of the file tree reuse the Group title.
        /// </summary>
        private const int TEXT_UI_OverviewNone_ID = 331;
        private const string TEXT_UI_OverviewNone = "Overview: None";
        private const int TEXT_UI_OverviewProject_ID = 332;
        private const string TEXT_UI_OverviewProject = "Overview: Project";
        private const int TEXT_UI_OverviewGroup_ID = 333;
        private const string TEXT_UI_OverviewGroup = " Overview: Group";
        private const int TEXT_UI_OverviewDevice_ID = 334;
        private const string TEXT_UI_OverviewDevice = "Overview: Device";
        private const int TEXT_UI_OverviewAttached_Document_ID = 335;
        private const string TEXT_UI_OverviewAttached_Document = "Overview: Attached document";
        /// <summary>
        /// These are the label texts for the folder and file panels. The Name and Description pairs
        /// each serve both panels.
        /// </summary>
        private const int TEXT_UI_Group_ID = 502;
        private const string TEXT_UI_Group = "Group";
        private const int TEXT_UI_FileSize_ID = 680;
        private const string TEXT_UI_FileSize = "File size";
        private const int TEXT_UI_LastWriteTime_ID = 681;
        private const string TEXT_UI_LastWriteTime = "Modification date";
        private const int TEXT_UI_Name_ID = 360;
        private const string TEXT_UI_Name = "Name";
        private const int TEXT_UI_Description_ID = 361;
        private const string TEXT_UI_Description = "Description";

		/// <summary>
		/// Constructor
		/// </summary>
		public PropertyForm()
		{
			InitializeComponent();
            // UpdateUILocal does not set labelTitel, so the title keeps its designer text until a
            // selection is first applied.
            UpdateUILocal();
		}


        /// <summary>
        /// Set/get the selected object
        /// </summary>
        public object SelectedObject
        {
            // The selection is applied at once, and assigning the same object again still re-runs
            // ApplySelectedObject. Assigning null takes the no-object branch, which hides the four
            // detail controls.
            set
            {
                this.selectedObject = value;
                ApplySelectedObject();
            }
            // Returns the last value stored by any path, so after a file or folder node is picked
            // this is that tree element.
            get
            {
                return this.selectedObject;
            }
        }

        /// <summary>
        /// Picks the title and the front control by the exact runtime type, so subclasses of
        /// Project, Group, Device or AttachedFile match no branch. For any unlisted type, all four
        /// controls are made visible and the title is left unchanged. A project item also brings
        /// generalPanel back in place of the folder and file panels of the Documents pane.
        /// </summary>
        private void ApplySelectedObject()
        {
            // no object
            if (selectedObject == null)
            {
                // This branch leaves generalPanel and the folder and file panels as they were, so
                // whichever one FileTreeSelectionChange made visible stays visible.
                labelTitel.Text = PluginManager.GetUIText(TEXT_UI_OverviewNone_ID, TEXT_UI_OverviewNone);
                projectControl.Visible = false;
                groupControl.Visible = false;
                deviceControl.Visible = false;
                fileControl.Visible = false;
            }
            else
            {
                // All four controls fill generalPanel and overlap, so only the one brought to
                // front is seen.
                projectControl.Visible = true;
                groupControl.Visible = true;
                deviceControl.Visible = true;
                fileControl.Visible = true;
                // For an object that is not an Item, generalPanel keeps its current visibility.
                // generalPanel starts hidden, so in that case the four controls may still be out
                // of sight.
                if (selectedObject is Item)
                {
                    generalPanel.Visible = true;
                    panelFolderInfos.Visible = false;
                    panelFileInfos.Visible = false;
                }

                // project
                if (selectedObject.GetType() == typeof(Project))
                {
                    labelTitel.Text = PluginManager.GetUIText(TEXT_UI_OverviewProject_ID, TEXT_UI_OverviewProject);

                    // The exact type check above means this cast always yields a Project here.
                    projectControl.SelectedProject = selectedObject as Project;

                    panelFolderInfos.Visible = false;
                    panelFileInfos.Visible = false;
                    // BringToFront orders the control among its siblings in generalPanel, so the
                    // control brought forward most recently is the one on top.
                    projectControl.BringToFront();
                }

                // group
                else if (selectedObject.GetType() == typeof(Group))
                {
                    labelTitel.Text = PluginManager.GetUIText(TEXT_UI_OverviewGroup_ID, TEXT_UI_OverviewGroup);

                    // The folder and file panels are hidden here only through the Item check
                    // above, not in this branch.
                    groupControl.SelectedGroup = selectedObject as Group;
                    groupControl.BringToFront();
                }

                // device
                else if (selectedObject.GetType() == typeof(Device))
                {
                    labelTitel.Text = PluginManager.GetUIText(TEXT_UI_OverviewDevice_ID, TEXT_UI_OverviewDevice);

                    deviceControl.SelectedDevice = selectedObject as Device;
                    deviceControl.BringToFront();
                }

                // file
                else if (selectedObject.GetType() == typeof(AttachedFile))
                {
                    labelTitel.Text = PluginManager.GetUIText(TEXT_UI_OverviewAttached_Document_ID, TEXT_UI_OverviewAttached_Document);

                    fileControl.SelectedAttachedFile = selectedObject as AttachedFile;
                    fileControl.BringToFront();
                }
            }
        }

        /// <summary>
        /// Store the edited description in the selected element
        /// </summary>
        private void textBoxFolderDescription_TextChanged(object sender, EventArgs e)
        {
            (selectedObject as FileTreeElement).Description = (sender as TextBox).Text;
        }


        /// <summary>
        /// A null selection hides all four controls before the dock content itself is hidden.
        /// </summary>
        public void ClearProject()
        {
            this.selectedObject = null;
            ApplySelectedObject();
            Hide();
        }

        /// <summary>
        /// The selection is applied before Show so the first paint already shows the project.
        /// </summary>
        public void LoadProject(Project project)
        {
            // Stores the selection directly rather than through the setter, but runs the same
            // ApplySelectedObject step.
            this.selectedObject = project;
            ApplySelectedObject();
            
            Show();
        }

        /// <summary>
        /// Re-applies the current selection. The same object is assigned again to the matching
        /// control, which is brought to the front again.
        /// </summary>
        public void RefreshProject()
        {
            ApplySelectedObject();
        }

        /// <summary>
        /// Works from the node's Tag, so e and e.Node must be non-null. Only the file and folder
        /// branches set selectedObject, which the description text boxes write back to.
        /// </summary>
        public void FileTreeSelectionChange(TreeViewEventArgs e)
        {
            // With no tag, all three fill-docked panels are hidden and only the title remains.
            if( e.Node.Tag == null )
            {
                labelTitel.Text = PluginManager.GetUIText(TEXT_UI_OverviewNone_ID, TEXT_UI_OverviewNone);
                generalPanel.Visible = false;
                panelFolderInfos.Visible = false;
                panelFileInfos.Visible = false;
            }

            else if (e.Node.Tag.GetType() == typeof(Project))
            {
                labelTitel.Text = PluginManager.GetUIText(TEXT_UI_OverviewProject_ID, TEXT_UI_OverviewProject); 
                projectControl.SelectedProject = e.Node.Tag as Project;
                // generalPanel, panelFolderInfos and panelFileInfos fill the same area; visibility
                // and z-order decide which one shows.
                generalPanel.Visible = true;
                generalPanel.BringToFront();
                projectControl.Visible = true;
                // Within generalPanel the project control is put above the other three detail
                // controls, which keep the visibility ApplySelectedObject last gave them.
                projectControl.BringToFront();
                panelFolderInfos.Visible = false;
                panelFileInfos.Visible = false;
            }
            else if (e.Node.Tag.GetType() == typeof(FileTreeFileElement))
            {
                this.labelTitel.Text = PluginManager.GetUIText(TEXT_UI_OverviewAttached_Document_ID, TEXT_UI_OverviewAttached_Document); 

                // Assigned before the text boxes are filled, because setting
                // textBoxFileDescription.Text raises TextChanged, whose handler writes into
                // selectedObject.
                selectedObject = e.Node.Tag as FileTreeFileElement;


                // This is the same reference that was just stored in selectedObject, so edits made
                // through the description box reach this element.
                FileTreeFileElement ftfe = e.Node.Tag as FileTreeFileElement;
                generalPanel.Visible = false;
                panelFolderInfos.Visible = false;
                panelFileInfos.Visible = true;


                // textBoxFileName is disabled in the designer, so the name can only be displayed
                // here.
                this.textBoxFileName.Text = ftfe.Name;
                this.textBoxFileDescription.Text = ftfe.Description;
                // The file's CurrentPath is shown in the box labelled with the Group text.
                this.textBoxGroup.Text = ftfe.CurrentPath;
                // Every # is optional, so a size of 0 gives an empty string. In en-US, 1234567
                // gives "1,234,567"; the separator follows the current culture.
                this.textBoxFileSize.Text = ftfe.FileSize.ToString("###,###,###,###,###,###");
                // Formatted with the current culture's date and time pattern.
                this.textBoxLastWriteTime.Text = ftfe.LastWriteTime.ToString();
            }
            else if (e.Node.Tag.GetType() == typeof(FileTreeElement))
            {
                // Show group infos
                this.labelTitel.Text = PluginManager.GetUIText(TEXT_UI_OverviewGroup_ID, TEXT_UI_OverviewGroup);

                // Set before textBoxFolderDescription.Text, for the same TextChanged reason as the
                // file branch.
                selectedObject = e.Node.Tag as FileTreeElement;

                // This is the same reference that was just stored in selectedObject.
                FileTreeElement fte = e.Node.Tag as FileTreeElement;
                generalPanel.Visible = false;
                panelFolderInfos.Visible = true;
                panelFileInfos.Visible = false;

                // textBoxFolderName is disabled, so only the description of a folder can be
                // edited.
                this.textBoxFolderName.Text = fte.Name;
                // Filling the box raises TextChanged, which writes the same description back to
                // the element.
                this.textBoxFolderDescription.Text = fte.Description;
            }
        }


		/// <summary>
		/// Disposes the components container, if one was created, before the base class disposes
		/// the child controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// The string constants give the initial texts here; UpdateUILocal replaces them with
        /// translated ones.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyForm));
            this.labelTitel = new System.Windows.Forms.Label();
            this.titlePanel = new System.Windows.Forms.Panel();
            this.projectControl = new Seldelio.Valmemex.Framework.ProjectControl();
            this.groupControl = new Seldelio.Valmemex.Framework.GroupControl();
            this.deviceControl = new Seldelio.Valmemex.Framework.DeviceControl();
            this.goldPanel = new System.Windows.Forms.Panel();
            this.fileControl = new Seldelio.Valmemex.Framework.AttachedFileControl();
            this.generalPanel = new System.Windows.Forms.Panel();
            this.panelFolderInfos = new System.Windows.Forms.Panel();
            this.textBoxFolderName = new System.Windows.Forms.TextBox();
            this.textBoxFolderDescription = new System.Windows.Forms.TextBox();
            this.labelFolderName = new System.Windows.Forms.Label();
            this.labelFolderDescription = new System.Windows.Forms.Label();
            this.panelFileInfos = new System.Windows.Forms.Panel();
            this.textBoxGroup = new System.Windows.Forms.TextBox();
            this.textBoxLastWriteTime = new System.Windows.Forms.TextBox();
            this.textBoxFileSize = new System.Windows.Forms.TextBox();
            this.labelLastWriteAccess = new System.Windows.Forms.Label();
            this.labelFileSize = new System.Windows.Forms.Label();
            this.labelGroup = new System.Windows.Forms.Label();
            this.textBoxFileName = new System.Windows.Forms.TextBox();
            this.textBoxFileDescription = new System.Windows.Forms.TextBox();
            this.labelFileName = new System.Windows.Forms.Label();
            this.labelFileDescription = new System.Windows.Forms.Label();
            this.titlePanel.SuspendLayout();
            this.generalPanel.SuspendLayout();
            this.panelFolderInfos.SuspendLayout();
            this.panelFileInfos.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTitel
            // 
            this.labelTitel.AutoSize = true;
            this.labelTitel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.78182F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitel.Location = new System.Drawing.Point(3, 3);
            this.labelTitel.Name = "labelTitel";
            this.labelTitel.Size = new System.Drawing.Size(140, 20);
            this.labelTitel.TabIndex = 2;
            this.labelTitel.Text = "Overview: Group";
            // 
            // titlePanel
            // 
            this.titlePanel.BackColor = System.Drawing.SystemColors.Control;
            this.titlePanel.Controls.Add(this.labelTitel);
            this.titlePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.titlePanel.Location = new System.Drawing.Point(0, 0);
            this.titlePanel.Name = "titlePanel";
            this.titlePanel.Size = new System.Drawing.Size(358, 30);
            this.titlePanel.TabIndex = 3;
            // 
            // projectControl
            // 
            this.projectControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.projectControl.Location = new System.Drawing.Point(0, 0);
            this.projectControl.Name = "projectControl";
            this.projectControl.SelectedProject = null;
            this.projectControl.Size = new System.Drawing.Size(358, 268);
            this.projectControl.TabIndex = 6;
            // 
            // groupControl
            // 
            this.groupControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl.Location = new System.Drawing.Point(0, 0);
            this.groupControl.Name = "groupControl";
            this.groupControl.SelectedGroup = null;
            this.groupControl.Size = new System.Drawing.Size(358, 268);
            this.groupControl.TabIndex = 5;
            // 
            // deviceControl
            // 
            this.deviceControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.deviceControl.Location = new System.Drawing.Point(0, 0);
            this.deviceControl.Name = "deviceControl";
            this.deviceControl.SelectedDevice = null;
            this.deviceControl.Size = new System.Drawing.Size(358, 268);
            this.deviceControl.TabIndex = 4;
            // 
            // goldPanel
            // 
            this.goldPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(185)))), ((int)(((byte)(29)))));
            this.goldPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.goldPanel.Location = new System.Drawing.Point(0, 298);
            this.goldPanel.Name = "goldPanel";
            this.goldPanel.Size = new System.Drawing.Size(358, 17);
            this.goldPanel.TabIndex = 7;
            // 
            // fileControl
            // 
            this.fileControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fileControl.Location = new System.Drawing.Point(0, 0);
            this.fileControl.Name = "fileControl";
            this.fileControl.SelectedAttachedFile = null;
            this.fileControl.Size = new System.Drawing.Size(358, 268);
            this.fileControl.TabIndex = 8;
            // 
            // generalPanel
            // 
            this.generalPanel.Controls.Add(this.projectControl);
            this.generalPanel.Controls.Add(this.groupControl);
            this.generalPanel.Controls.Add(this.deviceControl);
            this.generalPanel.Controls.Add(this.fileControl);
            this.generalPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.generalPanel.Location = new System.Drawing.Point(0, 30);
            this.generalPanel.Name = "generalPanel";
            this.generalPanel.Size = new System.Drawing.Size(358, 268);
            this.generalPanel.TabIndex = 9;
            this.generalPanel.Visible = false;
            // 
            // panelFolderInfos
            // 
            this.panelFolderInfos.Controls.Add(this.textBoxFolderName);
            this.panelFolderInfos.Controls.Add(this.textBoxFolderDescription);
            this.panelFolderInfos.Controls.Add(this.labelFolderName);
            this.panelFolderInfos.Controls.Add(this.labelFolderDescription);
            this.panelFolderInfos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFolderInfos.Location = new System.Drawing.Point(0, 30);
            this.panelFolderInfos.Name = "panelFolderInfos";
            this.panelFolderInfos.Size = new System.Drawing.Size(358, 268);
            this.panelFolderInfos.TabIndex = 10;
            // 
            // textBoxFolderName
            // 
            this.textBoxFolderName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxFolderName.Enabled = false;
            this.textBoxFolderName.Location = new System.Drawing.Point(98, 4);
            this.textBoxFolderName.Name = "textBoxFolderName";
            this.textBoxFolderName.Size = new System.Drawing.Size(257, 20);
            this.textBoxFolderName.TabIndex = 4;
            // 
            // textBoxFolderDescription
            // 
            this.textBoxFolderDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxFolderDescription.Location = new System.Drawing.Point(98, 29);
            this.textBoxFolderDescription.Multiline = true;
            this.textBoxFolderDescription.Name = "textBoxFolderDescription";
            this.textBoxFolderDescription.Size = new System.Drawing.Size(257, 85);
            this.textBoxFolderDescription.TabIndex = 5;
            this.textBoxFolderDescription.TextChanged += new System.EventHandler(this.textBoxFolderDescription_TextChanged);
            // 
            // labelFolderName
            // 
            this.labelFolderName.AutoSize = true;
            this.labelFolderName.Location = new System.Drawing.Point(5, 5);
            this.labelFolderName.Name = "labelFolderName";
            this.labelFolderName.Size = new System.Drawing.Size(35, 13);
            this.labelFolderName.TabIndex = 0;
            this.labelFolderName.Text = TEXT_UI_Name;
            // 
            // labelFolderDescription
            // 
            this.labelFolderDescription.AutoSize = true;
            this.labelFolderDescription.BackColor = System.Drawing.SystemColors.Control;
            this.labelFolderDescription.Location = new System.Drawing.Point(5, 30);
            this.labelFolderDescription.Name = "labelFolderDescription";
            this.labelFolderDescription.Size = new System.Drawing.Size(60, 13);
            this.labelFolderDescription.TabIndex = 1;
            this.labelFolderDescription.Text = TEXT_UI_Description;
            // 
            // panelFileInfos
            // 
            this.panelFileInfos.Controls.Add(this.textBoxGroup);
            this.panelFileInfos.Controls.Add(this.textBoxLastWriteTime);
            this.panelFileInfos.Controls.Add(this.textBoxFileSize);
            this.panelFileInfos.Controls.Add(this.labelLastWriteAccess);
            this.panelFileInfos.Controls.Add(this.labelFileSize);
            this.panelFileInfos.Controls.Add(this.labelGroup);
            this.panelFileInfos.Controls.Add(this.textBoxFileName);
            this.panelFileInfos.Controls.Add(this.textBoxFileDescription);
            this.panelFileInfos.Controls.Add(this.labelFileName);
            this.panelFileInfos.Controls.Add(this.labelFileDescription);
            this.panelFileInfos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFileInfos.Location = new System.Drawing.Point(0, 30);
            this.panelFileInfos.Name = "panelFileInfos";
            this.panelFileInfos.Size = new System.Drawing.Size(358, 268);
            this.panelFileInfos.TabIndex = 11;
            // 
            // textBoxGroup
            // 
            this.textBoxGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxGroup.Location = new System.Drawing.Point(98, 125);
            this.textBoxGroup.Name = "textBoxGroup";
            this.textBoxGroup.ReadOnly = true;
            this.textBoxGroup.Size = new System.Drawing.Size(257, 20);
            this.textBoxGroup.TabIndex = 2;
            // 
            // textBoxLastWriteTime
            // 
            this.textBoxLastWriteTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxLastWriteTime.Location = new System.Drawing.Point(98, 175);
            this.textBoxLastWriteTime.Name = "textBoxLastWriteTime";
            this.textBoxLastWriteTime.ReadOnly = true;
            this.textBoxLastWriteTime.Size = new System.Drawing.Size(257, 20);
            this.textBoxLastWriteTime.TabIndex = 5;
            // 
            // textBoxFileSize
            // 
            this.textBoxFileSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxFileSize.Location = new System.Drawing.Point(98, 150);
            this.textBoxFileSize.Name = "textBoxFileSize";
            this.textBoxFileSize.ReadOnly = true;
            this.textBoxFileSize.Size = new System.Drawing.Size(257, 20);
            this.textBoxFileSize.TabIndex = 4;
            // 
            // labelLastWriteAccess
            // 
            this.labelLastWriteAccess.AutoSize = true;
            this.labelLastWriteAccess.Location = new System.Drawing.Point(5, 178);
            this.labelLastWriteAccess.Name = "labelLastWriteAccess";
            this.labelLastWriteAccess.Size = new System.Drawing.Size(88, 13);
            this.labelLastWriteAccess.TabIndex = 4;
            this.labelLastWriteAccess.Text = TEXT_UI_LastWriteTime;
            // 
            // labelFileSize
            // 
            this.labelFileSize.AutoSize = true;
            this.labelFileSize.Location = new System.Drawing.Point(4, 153);
            this.labelFileSize.Name = "labelFileSize";
            this.labelFileSize.Size = new System.Drawing.Size(27, 13);
            this.labelFileSize.TabIndex = 3;
            this.labelFileSize.Text = "Size";
            // 
            // labelGroup
            // 
            this.labelGroup.AutoSize = true;
            this.labelGroup.Location = new System.Drawing.Point(5, 128);
            this.labelGroup.Name = "labelGroup";
            this.labelGroup.Size = new System.Drawing.Size(36, 13);
            this.labelGroup.TabIndex = 1;
            this.labelGroup.Text = TEXT_UI_Group;
            // 
            // textBoxFileName
            // 
            this.textBoxFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxFileName.Enabled = false;
            this.textBoxFileName.Location = new System.Drawing.Point(98, 4);
            this.textBoxFileName.Name = "textBoxFileName";
            this.textBoxFileName.Size = new System.Drawing.Size(257, 20);
            this.textBoxFileName.TabIndex = 4;
            // 
            // textBoxFileDescription
            // 
            this.textBoxFileDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxFileDescription.Location = new System.Drawing.Point(98, 29);
            this.textBoxFileDescription.Multiline = true;
            this.textBoxFileDescription.Name = "textBoxFileDescription";
            this.textBoxFileDescription.Size = new System.Drawing.Size(257, 85);
            this.textBoxFileDescription.TabIndex = 5;
            this.textBoxFileDescription.TextChanged += new System.EventHandler(this.textBoxFolderDescription_TextChanged);
            // 
            // labelFileName
            // 
            this.labelFileName.AutoSize = true;
            this.labelFileName.Location = new System.Drawing.Point(5, 5);
            this.labelFileName.Name = "labelFileName";
            this.labelFileName.Size = new System.Drawing.Size(35, 13);
            this.labelFileName.TabIndex = 0;
            this.labelFileName.Text = TEXT_UI_Name;
            // 
            // labelFileDescription
            // 
            this.labelFileDescription.AutoSize = true;
            this.labelFileDescription.BackColor = System.Drawing.SystemColors.Control;
            this.labelFileDescription.Location = new System.Drawing.Point(5, 30);
            this.labelFileDescription.Name = "labelFileDescription";
            this.labelFileDescription.Size = new System.Drawing.Size(60, 13);
            this.labelFileDescription.TabIndex = 1;
            this.labelFileDescription.Text = TEXT_UI_Description;
            // 
            // PropertyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(358, 315);
            this.Controls.Add(this.panelFolderInfos);
            this.Controls.Add(this.panelFileInfos);
            this.Controls.Add(this.generalPanel);
            this.Controls.Add(this.goldPanel);
            this.Controls.Add(this.titlePanel);
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)((((((WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.Document)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "PropertyForm";
            this.TabText = "Project - Property";
            this.Text = "Project - Property";
            this.titlePanel.ResumeLayout(false);
            this.titlePanel.PerformLayout();
            this.generalPanel.ResumeLayout(false);
            this.panelFolderInfos.ResumeLayout(false);
            this.panelFolderInfos.PerformLayout();
            this.panelFileInfos.ResumeLayout(false);
            this.panelFileInfos.PerformLayout();
            this.ResumeLayout(false);

		}

        /// <summary>
        /// Labels are translated first, then the selection is applied again so the title follows
        /// the new language, then each child control updates itself.
        /// </summary>
        public override void UpdateUI()
        {
            this.UpdateUILocal();
            ApplySelectedObject();
            // The child controls are updated even while hidden, so each one already shows the new
            // texts when it is next brought to the front.
            projectControl.UpdateUI();
            groupControl.UpdateUI();
            deviceControl.UpdateUI();
            fileControl.UpdateUI();
        }

        private void UpdateUILocal()
        {
            // Title
            this.Text = this.TabText = PluginManager.GetUIText(PropertyForm.TEXT_UI_PropertyForm_ID, PropertyForm.TEXT_UI_PropertyForm);

            // This replaces the designer's "Size" on labelFileSize and the other designer
            // defaults.
            labelGroup.Text = PluginManager.GetUIText(TEXT_UI_Group_ID, TEXT_UI_Group);
            labelFileSize.Text = PluginManager.GetUIText(TEXT_UI_FileSize_ID, TEXT_UI_FileSize);
            labelLastWriteAccess.Text = PluginManager.GetUIText(TEXT_UI_LastWriteTime_ID, TEXT_UI_LastWriteTime);
            // The same Name and Description IDs are looked up once for the folder panel and again
            // for the file panel.
            labelFolderName.Text = PluginManager.GetUIText(TEXT_UI_Name_ID, TEXT_UI_Name);
            labelFolderDescription.Text = PluginManager.GetUIText(TEXT_UI_Description_ID, TEXT_UI_Description);
            labelFileName.Text = PluginManager.GetUIText(TEXT_UI_Name_ID, TEXT_UI_Name);
            labelFileDescription.Text = PluginManager.GetUIText(TEXT_UI_Description_ID, TEXT_UI_Description);
            
        }
	}
}
