/*
 * Shows a project's attached documents as a tree that mirrors the Files folder under
 * Project.Location, where each subfolder is a group and each folder may hold an index.valmemex
 * recording its description and per-file metadata. LoadProject builds the tree, either by moving
 * version-0 groups and documents into folders or by scanning the disk with
 * ScanAttachedFilesOnDisk. Expanding a node first rewrites every index from the tree through
 * SaveNodes, then rebuilds that node's children from disk. The add, rename, remove, export and
 * open actions work on disk files and the matching index entries before changing the tree, and
 * adding and renaming also mark the project modified. The root node's Tag holds the Project,
 * folder nodes hold FileTreeElement and file nodes FileTreeFileElement, and most handlers pick
 * their branch by that Tag type, so the nodes they reach need a non-null Tag; selection changes
 * are passed on through the NodeSelected event.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using Seldelio.Valmemex.Framework;
using Crad.Windows.Forms.Actions;
using System.Runtime.InteropServices;

namespace Seldelio.Valmemex.Framework
{
	/// <summary>
	/// Summary description for AttachedFileForm.
	/// </summary>
	public class AttachedFileForm : Seldelio.Valmemex.Framework.PluginForm, IUpdateable
	{
		#region Plugin UI Strings
		/// <summary>
		/// Each UI text comes as a pair: an ID and the default English text, both passed to
		/// PluginManager.GetUIText in UpdateUILocal.
		/// </summary>
		private const int TEXT_UI_DocumentFormName_ID       = 370; // Documents (Project)
		private const string TEXT_UI_DocumentFormName       = "Documents (Project)"; // 370
		private const int TEXT_UI_AddFileGroup_ID           = 371;
		private const string TEXT_UI_AddFileGroup           = "Add file group"; // 371
		private const int TEXT_UI_AddFile_ID                = 372;
		private const string TEXT_UI_AddFile                = "Add file..."; // 372
		private const int TEXT_UI_RemoveFile_ID             = 373;
		private const string TEXT_UI_RemoveFile             = "Remove selected item"; // 373
		private const int TEXT_UI_openFileDialogOpenFileWithTitle_ID    = 374;
		private const string TEXT_UI_openFileDialogOpenFileWithTitle    = "Select the application to open the selected file with"; // 374
		private const int TEXT_UI_exportFile_ID             = 375;
		private const string TEXT_UI_exportFile             = "Export..."; // 375
		private const int TEXT_UI_openFile_ID               = 376;
		private const string TEXT_UI_openFile               = "Open"; // 376
		private const int TEXT_UI_openFileWith_ID           = 377;
		private const string TEXT_UI_openFileWith           = "Open with..."; // 377
		private const int TEXT_UI_addFileGroupToolTip_ID    = 378;
		private const string TEXT_UI_addFileGroupToolTip    = "Add a documents group to the project"; // 378
		private const int TEXT_UI_addFileToolTip_ID         = 379;
		private const string TEXT_UI_addFileToolTip         = "Add a document file to the selected group"; // 379
		private const int TEXT_UI_renameFileToolTip_ID      = 380;
		private const string TEXT_UI_renameFileToolTip      = "Rename..."; // 380
		#endregion

		#region Plugin MSG Strings
		/// <summary>
		/// Message texts, read through PluginManager.GetMSGText. The delete questions are prefixes
		/// followed by the quoted item name and '?', and the invalid-name texts are suffixes placed
		/// after the quoted label, as built in removeFileAction_Execute and
		/// treeViewFileForm_AfterLabelEdit.
		/// </summary>
		private const int TEXT_MSG_DeleteGroupQuestion_ID   = 120;
		private const string TEXT_MSG_DeleteGroupQuestion   = "Do you want to delete group: "; // 120
		private const int TEXT_MSG_DeleteAttachedFileNodeTitle_ID     = 122;
		private const string TEXT_MSG_DeleteAttachedFileNodeTitle     = "Deleting ?"; // 122
		private const int TEXT_MSG_DeleteAttachedFileQuestion_ID      = 190;
		private const string TEXT_MSG_DeleteAttachedFileQuestion      = "Do you want to remove file: "; // 190
		private const int TEXT_MSG_ErrorWhileCopyingFile_ID           = 191;
		private const string TEXT_MSG_ErrorWhileCopyingFile           = "An error occured while exporting the file. File not exported."; // 191
		private const int TEXT_MSG_ErrorInvalidFolderName_ID          = 192;
		private const string TEXT_MSG_ErrorInvalidFolderName          = "is not a valid name for a folder"; // 192
		private const int TEXT_MSG_ErrorInvalidFileName_ID            = 193;
		private const string TEXT_MSG_ErrorInvalidFileName            = "is not a valid name for a file"; // 193
		private const int TEXT_MSG_OverwriteFile_ID                   = 194;
		private const string TEXT_MSG_OverwriteFile                   = "A file with this name already exists, overwrite it?"; // 194
		#endregion

		/// <summary>
		/// Root node of the tree, set by LoadProject and used by FindGroupNode and the final
		/// ExpandAll; SaveIndexFilesOfAttachedFiles reads Nodes[0] directly instead.
		/// </summary>
		private TreeNode projectNode;
		/// <summary>
		/// Reached through Project, so it also needs the root node to exist.
		/// </summary>
		public ProjectManager ProjectManager
		{
			get
			{
				return Project.ProjectManager;
			}
		}
		/// <summary>
		/// Reads the project from the root node's Tag, so it needs a loaded tree: before
		/// LoadProject or after ClearProject, Nodes[0] does not exist. The actions use it to find
		/// Project.Location and to set Project.Status.
		/// </summary>
		public Project Project
		{
			get
			{
				return treeViewFileForm.Nodes[0].Tag as Project;
			}
		}
        /// <summary>
        /// Reads the selected node directly, so a selection must exist when this is called.
        /// </summary>
        public bool IsEditingFileTreeNode
        {
            get
            {
                return treeViewFileForm.SelectedNode.IsEditing;
            }
        }

		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem addDocumentToolStripMenuItem;
		private Crad.Windows.Forms.Actions.ActionList actionList;
		private Crad.Windows.Forms.Actions.Action addFileAction;
		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton addDocumentToolStripButton;
		private System.Windows.Forms.OpenFileDialog openFileDialogAddDocument;
		private System.Windows.Forms.ImageList imageListDocuments;
		private Crad.Windows.Forms.Actions.Action removeFileAction;
		private System.Windows.Forms.ToolStripButton removeDocumentToolStripButton;
		private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
		private Crad.Windows.Forms.Actions.Action addFileGroupAction;
		private System.Windows.Forms.ToolStripButton addGroupToolStripButton;
		private System.Windows.Forms.ToolStripMenuItem addGroupToolStripMenuItem;
		private Crad.Windows.Forms.Actions.Action exportFileAction;
		private Crad.Windows.Forms.Actions.Action openFileAction;
		private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		/// <summary>
		/// Export dialog; the copy itself happens in its FileOk handler,
		/// saveFileDialogExportFile_FileOk.
		/// </summary>
		private System.Windows.Forms.SaveFileDialog saveFileDialogExportFile;
		private System.Windows.Forms.OpenFileDialog openFileDialogOpenFileWith;
		private Crad.Windows.Forms.Actions.Action openFileWithAction;
		private System.Windows.Forms.ToolStripMenuItem openWithToolStripMenuItem;
		private System.Windows.Forms.TreeView treeViewFileForm;
		private Crad.Windows.Forms.Actions.Action renameAction;
		private System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;

		/// <summary>
		/// Kind of node that was selected when a file is added; addFileAction_Execute uses it to
		/// know whether the new file's siblings are the selected node's children or, for a file
		/// node, its parent's children.
		/// </summary>
		private enum nodeType
		{
			rootNode,
			folderNode,
			fileNode
		}
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public AttachedFileForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Applies the localized texts; it must follow InitializeComponent because it writes to
            // the actions and buttons created there.
            UpdateUI();
		}
		private void UpdateUILocal()
		{
			// The form's Text and base.TabText both get the same localized form name.
			Text = base.TabText = PluginManager.GetUIText(TEXT_UI_DocumentFormName_ID, TEXT_UI_DocumentFormName);
			addFileGroupAction.Text = PluginManager.GetUIText(TEXT_UI_AddFileGroup_ID, TEXT_UI_AddFileGroup);
			addFileAction.Text = PluginManager.GetUIText(TEXT_UI_AddFile_ID, TEXT_UI_AddFile);
			removeFileAction.Text = PluginManager.GetUIText(TEXT_UI_RemoveFile_ID, TEXT_UI_RemoveFile);
			exportFileAction.Text = PluginManager.GetUIText(TEXT_UI_exportFile_ID, TEXT_UI_exportFile);
			openFileAction.Text = PluginManager.GetUIText(TEXT_UI_openFile_ID, TEXT_UI_openFile);
			openFileWithAction.Text = PluginManager.GetUIText(TEXT_UI_openFileWith_ID, TEXT_UI_openFileWith);
			renameAction.Text = PluginManager.GetUIText(TEXT_UI_renameFileToolTip_ID, TEXT_UI_renameFileToolTip);
			addGroupToolStripButton.ToolTipText = PluginManager.GetUIText(TEXT_UI_addFileGroupToolTip_ID, TEXT_UI_addFileGroupToolTip);
			addDocumentToolStripButton.ToolTipText = PluginManager.GetUIText(TEXT_UI_addFileToolTip_ID, TEXT_UI_addFileToolTip);
		}
		/// <summary>
		/// Overrides the plugin form's hook and only re-applies the localized texts.
		/// </summary>
		override public void UpdateUI()
		{
			UpdateUILocal();
		}
		/// <summary>
		/// When the form becomes visible, the current selection is raised again through
		/// NodeSelected so listeners get the node that is selected now; hiding the form does
		/// nothing beyond the base call.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			TreeNode node = treeViewFileForm.SelectedNode;
			if (Visible)
			{
				if (node != null)
					OnNodeSelected(new TreeViewEventArgs(node));
				treeViewFileForm.Focus();
			}
		}		

		// gets an icon from its path
		private System.Drawing.Icon GetFileIcon(string fName)
		{
			// A missing path returns null, which callers turn into image index 3, the image keyed
			// UnknownFile.ico.
			if(! File.Exists(fName)) 
				return null;

			IntPtr ret;

			SHFILEINFO shfin=new SHFILEINFO();
			// Asks the shell for the small icon of this path; SHGetFileInfo fills shfin, and its
			// hIcon handle is wrapped into an Icon.
			ret = Win32.SHGetFileInfo(fName,0, ref shfin,(uint)Marshal.SizeOf(shfin),
				Win32.SHGFI_ICON | Win32.SHGFI_SMALLICON);

			return System.Drawing.Icon.FromHandle(shfin.hIcon);
		}
		// removes the read only attribute
		public string FILE_RemoveReadOnlyAttr(string filepath) {
			// Setting attributes to 0 clears read-only and every other flag on the file. Any
			// exception is swallowed and the same path is returned either way, so the call can
			// wrap a path inline, as removeFileAction_Execute does before File.Delete.
			try {
				File.SetAttributes(filepath, 0);
			} catch {
			}
			return filepath;
		}

		private void addFileAction_Execute(object sender, System.EventArgs e)
		{
			// Nothing is copied until the user picks a file and a node is selected; the node's Tag
			// type then decides the target folder and where the new node goes.
			nodeType nt = nodeType.rootNode;
			if (openFileDialogAddDocument.ShowDialog() != DialogResult.OK)
				return;
			treeViewFileForm.Focus();
			TreeNode selectedNode = treeViewFileForm.SelectedNode;
			if (selectedNode == null)
				return;

			string groupName;
			// Strips the project name, the first segment of FullPath: 'Proj\Specs\Drafts' becomes
			// 'Specs\Drafts'. The Tag checks below set groupName again for each of the three known
			// Tag types.
			if (selectedNode.Level == 0)
				groupName = ""; // No group ! Only project !
			else
			{
				groupName = selectedNode.FullPath;
				int pos = groupName.IndexOf("\\");
				if (pos > -1)
					groupName = groupName.Substring(pos + 1);
			}
			// Every group folder sits under Project.Location\Files, which is created here if it
			// does not exist yet.
			String location = System.IO.Path.Combine(Project.Location, "Files");
			if (!System.IO.Directory.Exists(location))
				System.IO.Directory.CreateDirectory(location);

			String groupLocation = location;

			// The Tag decides the target: the project itself copies into Files, a folder into its
			// own path under Files, and a file into its parent's folder so the new file becomes
			// its sibling.
			if (selectedNode.Tag.GetType() == typeof(Project))
			{
				groupName = "";
				groupLocation = location;
				nt = nodeType.rootNode;
			}

			if (selectedNode.Tag.GetType() == typeof(FileTreeElement))
			{
				groupName = selectedNode.FullPath;
				int pos = groupName.IndexOf("\\");
				if (pos > -1)
					groupName = groupName.Substring(pos + 1);
				nt = nodeType.folderNode;
				groupLocation = System.IO.Path.Combine(location, groupName);
			}

			if (selectedNode.Tag.GetType() == typeof(FileTreeFileElement))
			{
				// Example: with 'Proj\Specs\a.txt' selected, the parent path 'Proj\Specs' gives
				// group 'Specs' and the copy goes to Files\Specs.
				String theName = selectedNode.Parent.FullPath;
				int pos = theName.IndexOf("\\");
				if (pos > -1)
					theName = theName.Substring(pos + 1);
				groupName = theName;
				nt = nodeType.fileNode;
				groupLocation = System.IO.Path.Combine(location, theName);
			}

			System.IO.FileInfo fi = new System.IO.FileInfo(openFileDialogAddDocument.FileName);

			bool overwrite = false;
			// Overwrite means an existing node is reused; answering No leaves disk, index and tree
			// untouched.
			if (File.Exists(groupLocation + "\\" + fi.Name))
			{
				DialogResult dr = MessageBox.Show(PluginManager.GetMSGText(TEXT_MSG_OverwriteFile_ID, TEXT_MSG_OverwriteFile), "", MessageBoxButtons.YesNo);
				if(dr == DialogResult.No) return;
				overwrite = true;
				// A file that is on disk but has no node (copied in from outside) gets a new node.
				TreeNodeCollection siblings = nt == nodeType.fileNode ? selectedNode.Parent.Nodes : selectedNode.Nodes;
				// IndexOfKey matches TreeNode.Name, which this method and ScanAttachedFilesOnDisk
				// set to the file name.
				if (siblings.IndexOfKey(fi.Name) == -1)
					overwrite = false;
			}

			if (!System.IO.Directory.Exists(groupLocation))
				System.IO.Directory.CreateDirectory(groupLocation);

			String destFilePath = groupLocation + "\\" + fi.Name;
			// The third argument lets File.Copy replace an existing copy; the prompt above has
			// already asked about it.
			File.Copy(openFileDialogAddDocument.FileName, destFilePath, true);
			// The copy can carry the source's read-only flag, and clearing it keeps a later
			// replace or delete of this copy from being refused.
			FILE_RemoveReadOnlyAttr(destFilePath);

			TreeNode fileNode;
			FileTreeFileElement newFileRecord;
			if (overwrite)
			{
				int index;
				// Finds the existing node among the same siblings checked above; the root node is
				// only a fallback for no match, which cannot happen while overwrite is true.
				switch(nt)
				{
					case nodeType.rootNode:
						// Root group
						index = selectedNode.Nodes.IndexOfKey(fi.Name);
						fileNode = index > -1 ? selectedNode.Nodes[index] : treeViewFileForm.Nodes[0];
						break;
					case nodeType.folderNode:
						index = selectedNode.Nodes.IndexOfKey(fi.Name);
						fileNode = index > -1 ? selectedNode.Nodes[index] : treeViewFileForm.Nodes[0];
						break;
					case nodeType.fileNode:
						index = selectedNode.Parent.Nodes.IndexOfKey(fi.Name);
						fileNode = index > -1 ? selectedNode.Parent.Nodes[index] : treeViewFileForm.Nodes[0];
						break;
					default:
						fileNode = treeViewFileForm.Nodes[0];
						break;
				}
				// reset for new link
				newFileRecord = fileNode.Tag as FileTreeFileElement;
				// Size and time are read from the chosen source file, whose content was just
				// copied; the record's Name, Description and FilePath are kept as they were.
				System.IO.FileInfo theFile = new System.IO.FileInfo(fi.FullName);
				newFileRecord.FileSize = theFile.Length;
				newFileRecord.LastWriteTime = theFile.LastWriteTime;
				newFileRecord.CurrentPath = destFilePath;
			}
			else
			{
				// Put new file into a new node
				fileNode = new TreeNode();
			
				// Text and Name are both the file name: Text is what is shown, and Name is the key
				// IndexOfKey finds on a later overwrite.
				fileNode.Text = fi.Name;
				fileNode.Name = fi.Name;
				// icon = 3 == unknown

				String ext = fi.Extension;

                // Icons are cached in the image list keyed by extension. The first '.pdf' file
                // adds the shell icon under key '.pdf' and later '.pdf' files reuse that index; a
                // path the shell lookup cannot reach gets index 3.
                int index = imageListDocuments.Images.IndexOfKey(ext);
                if (index == -1)
                {
                    System.Drawing.Icon ico = GetFileIcon(fi.FullName);
                    if (ico == null)
                        index = 3;
                    else
                    {
                        imageListDocuments.Images.Add(fi.Extension, ico.ToBitmap());
                        index = imageListDocuments.Images.IndexOfKey(ext);
                    }
                }
				fileNode.ImageIndex = index;
				fileNode.SelectedImageIndex = index;

				// FilePath keeps where the file came from and CurrentPath where the copy now lives
				// under Files; the index stores FilePath, while open, export, rename and remove
				// all use CurrentPath.
				newFileRecord = new FileTreeFileElement();
				newFileRecord.Name = fi.Name;
				newFileRecord.Description = "";
				newFileRecord.FilePath = fi.FullName;
				System.IO.FileInfo theFile = new System.IO.FileInfo(fi.FullName);
				newFileRecord.FileSize = theFile.Length;
				newFileRecord.LastWriteTime = theFile.LastWriteTime;
				newFileRecord.CurrentPath = destFilePath;
			
				fileNode.Tag = newFileRecord;

				// The node goes where the file landed on disk: under the project or folder itself,
				// or beside the selected file.
				if (selectedNode.Tag.GetType() == typeof(Project)) 
					selectedNode.Nodes.Add(fileNode); // Attaching to the Project !
				else 
					if (selectedNode.Tag.GetType() == typeof(FileTreeElement)) // Into a folder
					selectedNode.Nodes.Add(fileNode);
				else
					if (selectedNode.Tag.GetType() == typeof(FileTreeFileElement)) 
					selectedNode.Parent.Nodes.Add(fileNode);
			}

			// index.valmemex holds a Folder root with a Description attribute and one FileName element
			// per file. Each FileName has Name, Description, filePath, fileSize and
			// lastWriteTimeS, the last written with the "s" pattern yyyy-MM-ddTHH:mm:ss. A new
			// entry is appended after any existing ones.
			XmlDocument indexFile = new XmlDocument();

			String indexFilePath = System.IO.Path.Combine(groupLocation, "index.valmemex");
			XmlElement root;

			// A missing index is started fresh with an empty folder description; its Folder
			// element is attached to the document only at the end.
			if (!System.IO.File.Exists(indexFilePath))
			{
				// Make file !
				XmlDeclaration xmldecl;
				xmldecl = indexFile.CreateXmlDeclaration("1.0", "", "");
				indexFile.AppendChild(xmldecl);
				root = indexFile.CreateElement("Folder");
				XmlAttributeCollection attrs = root.Attributes;
				XmlUtils.AddXmlAttributeString(indexFile, attrs, "Description", "");
			}
			else
			{
				try
				{
					indexFile.Load(indexFilePath);
					root = indexFile.DocumentElement;
				}
				catch (Exception ex)
				{
					// A broken index ends the method here: the file is already copied and the tree
					// already changed, while the index and project status stay as they were.
					ExceptionForm.Show(ex);
					return;
				}
			}
			// An overwritten file's entry is replaced by the new one.
			foreach (XmlNode old in root.SelectNodes("FileName"))
			{
				if (XmlUtils.GetXmlAttributeString(old.Attributes, "Name", "") == newFileRecord.Name)
				{
					root.RemoveChild(old);
					break;
				}
			}
			// Create File's Attributes
			XmlNode xnode = indexFile.CreateNode(XmlNodeType.Element, "FileName", "");
			XmlAttributeCollection attributes = xnode.Attributes;
			XmlUtils.AddXmlAttributeString(indexFile, attributes, "Name", newFileRecord.Name);
			XmlUtils.AddXmlAttributeString(indexFile, attributes, "Description", newFileRecord.Description);
			XmlUtils.AddXmlAttributeString(indexFile, attributes, "filePath", newFileRecord.FilePath);
			XmlUtils.AddXmlAttributeLong(indexFile, attributes, "fileSize", newFileRecord.FileSize);
			XmlUtils.AddXmlAttributeString(indexFile, attributes, "lastWriteTimeS", newFileRecord.LastWriteTime.ToString("s"));
			root.AppendChild(xnode);
			// Needed for a new document, whose Folder root was created but not yet attached.
			indexFile.AppendChild(root);
			indexFile.Save(indexFilePath);
			// Marks the project modified, expands the target and selects the new or reused node,
			// which raises AfterSelect and with it NodeSelected.
			Project.Status = ProjectStatus.Modified;
			selectedNode.Expand();
			treeViewFileForm.SelectedNode = fileNode;
		}
		private void treeView_NodeMouseClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
		{
			// A click raises NodeSelected even on the node already selected, where AfterSelect
			// would not fire.
			OnNodeSelected(new TreeViewEventArgs(e.Node));
		}
		/// <summary>
		/// Searches only the project node's direct children for a Group Tag with this Id; nested
		/// nodes and other Tag types are skipped, and null means no match.
		/// </summary>
		private TreeNode FindGroupNode(int groupId)
		{
			foreach(TreeNode groupNode in projectNode.Nodes)
			{
				Group group = groupNode.Tag as Group;
				if (group != null)
				{
					if (group.Id == groupId)
						return groupNode;
				}
			}
			return null;
		}
		// Methods
		private TreeNode MakeProjectNode(Project project) 
		{
			// Builds a root node tagged with the project, using image 0, the image keyed
			// Project1.bmp.
			TreeNode projectNode = new TreeNode();
			projectNode.Tag = project;
			projectNode.Text = project.Name;
			projectNode.ImageIndex = 0;
			projectNode.SelectedImageIndex = 0;
			return projectNode;
		}
		private void addFileGroup_Execute(object sender, System.EventArgs e)
		{
			// The new group goes under the selected node's folder; the root gives an empty
			// relative path, so its group lands directly in Files.
			treeViewFileForm.Focus();
			TreeNode selectedNode = treeViewFileForm.SelectedNode;
			if (selectedNode == null)
				return;
			String theDir = selectedNode.FullPath;
			// Example: selected 'Proj\Specs' gives 'Specs'; the root 'Proj' has no separator and
			// gives ''.
			int nIdx = theDir.IndexOf("\\");
			if(nIdx > -1)
				theDir = theDir.Substring(nIdx + 1);
			else theDir = "";

			String location = System.IO.Path.Combine(Project.Location, "Files");
			if (!System.IO.Directory.Exists(location))
				System.IO.Directory.CreateDirectory(location);
			location = System.IO.Path.Combine(location, theDir);

			if (!System.IO.Directory.Exists(location))
			{
				// A file node's path is a file, not a folder: its containing folder is used
				// instead and the parent node is selected, so the new group appears beside the
				// file. Any other missing path ends without creating anything.
				if (System.IO.File.Exists(location))
				{
					location = System.IO.Path.GetDirectoryName(location);
					treeViewFileForm.SelectedNode = treeViewFileForm.SelectedNode.Parent;
				}
				else
					return;
			}

			// Picks the first free "newFolderN" counting from 1. With newFolder1 and newFolder2
			// present, newFolder3 is made. The folder gets an index.valmemex with an empty description
			// at once.
			String finalDirName;
			int index = 0;
			StringBuilder dirName = new StringBuilder(15);
			do
			{
				index++;
				dirName.Length = 0;
				dirName.Append("newFolder");
				dirName.Append(index.ToString());
				finalDirName = System.IO.Path.Combine(location, dirName.ToString());
			} while (System.IO.Directory.Exists(finalDirName));
			System.IO.Directory.CreateDirectory(finalDirName);


			// The new folder gets an index at once, with an empty description and no FileName
			// entries.
			String indexFile = System.IO.Path.Combine(finalDirName, "index.valmemex");

			XmlDocument file = new XmlDocument();
			XmlDeclaration xmldecl;
			xmldecl = file.CreateXmlDeclaration("1.0", "", "");
			file.AppendChild(xmldecl);
			XmlElement root;
			root = file.CreateElement("Folder");
			XmlAttributeCollection attributes = root.Attributes;
			XmlUtils.AddXmlAttributeString(file, attributes, "Description", "");
			file.AppendChild(root);
			file.Save(indexFile);

			// Image 1 is the closed folder image. The node's FileTreeElement holds the folder path
			// that rename and remove later use.
			TreeNode groupNode = new TreeNode();
			groupNode.Text = dirName.ToString();
			groupNode.ImageIndex = 1;
			groupNode.SelectedImageIndex = 1;
			FileTreeElement fte = new FileTreeElement();
			fte.Name = groupNode.Text;
			fte.CurrentPath = finalDirName;
			groupNode.Tag = fte;
			// SelectedNode may have moved to the parent above, so the group is added under the
			// node whose folder was used.
			TreeNode parentNode = treeViewFileForm.SelectedNode;
			parentNode.Nodes.Add(groupNode);
			Project.Status = ProjectStatus.Modified;
		}
		private void treeViewFileForm_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Any collapsed node below the root switches back to image 1, the closed folder; the
			// root keeps its own image.
			TreeNode node = e.Node;
			if (node != null)
			{
				if (node.Level != 0)
				{
					if (!node.IsExpanded)
					{
						node.ImageIndex = 1;
						node.SelectedImageIndex = 1;
					}
				}
			}
		}
		/// <summary>
		/// Adds a node for each subfolder, recursing into it, then one for each file. A folder's
		/// description comes from its own index.valmemex, and a file's from the index of the folder
		/// holding it. A parse error is reported and ends the scan at this level, so later folders
		/// and this folder's files are not added.
		/// </summary>
		private void ScanAttachedFilesOnDisk(String attachedFilesSelectedFolderPath, TreeNode selectedNode)
		{
			// A missing folder adds nothing to selectedNode.
			if (!System.IO.Directory.Exists(attachedFilesSelectedFolderPath))
				return;

			System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(attachedFilesSelectedFolderPath);
			System.IO.DirectoryInfo[] subdirs = di.GetDirectories();
			foreach(System.IO.DirectoryInfo dir in subdirs)
			{
				// Folders come first, each fully scanned before the next one, so subfolders
				// precede files among selectedNode's children.
				TreeNode folderNode = new TreeNode();
				folderNode.Text = dir.Name;
				folderNode.ImageIndex = 1;
				folderNode.SelectedImageIndex = 1;

				String indexFilePath = System.IO.Path.Combine(dir.FullName, "index.valmemex");
				FileTreeElement fte = new FileTreeElement();
				fte.Name               = dir.Name;
				fte.Description        = "";
				fte.CurrentPath        = dir.FullName;

				XmlDocument indexFile = new XmlDocument();
				// Get folder description    
				XmlElement root = null;
				if (System.IO.File.Exists(indexFilePath))
				{
					try
					{
						indexFile.Load(indexFilePath);
						root = indexFile.DocumentElement;
						XmlAttributeCollection theAttributes = root.Attributes;
						fte.Description = XmlUtils.GetXmlAttributeString(theAttributes, "Description", "");
					}
					catch (Exception ex)
					{
						ExceptionForm.Show(ex);
						// Returning here also leaves this folder's own node unadded; folders added
						// before it stay in the tree.
						return;
					}

				}

				folderNode.Tag = fte;
				selectedNode.Nodes.Add(folderNode);
				ScanAttachedFilesOnDisk(dir.FullName, folderNode);

			}

			XmlDocument indexFile2 = new XmlDocument();
			// Get files description
			XmlElement root2 = null;
			// The folder's own index is loaded once and searched for each file below; without it,
			// files keep an empty Description.
			String indexFilePath2 = System.IO.Path.Combine(attachedFilesSelectedFolderPath, "index.valmemex");
			if (System.IO.File.Exists(indexFilePath2))
			{
				try
				{
					indexFile2.Load(indexFilePath2);
					root2 = indexFile2.DocumentElement;
				}
				catch (Exception ex)
				{
					ExceptionForm.Show(ex);
					return;
				}
			}
			//
			FileInfo[] subfiles = di.GetFiles();
			foreach(FileInfo file in subfiles)
			{
				// Hidden files and the folder's own index.valmemex are not shown.
				if ((System.IO.File.GetAttributes(file.FullName) & FileAttributes.Hidden) == FileAttributes.Hidden)
					continue;

				if(file.Name == "index.valmemex")
					continue; // that file does not concern us !

				TreeNode fileNode = new TreeNode();
				fileNode.Text = file.Name;
				fileNode.Name = file.Name;
				// icon = 3 == unknown
				String ext = file.Extension;

                // Same extension-keyed icon cache as when a file is added: a new extension gets
                // its shell icon appended, a missing icon gets index 3.
                int index = imageListDocuments.Images.IndexOfKey(ext);
                if (index == -1)
                {
                    System.Drawing.Icon ico = GetFileIcon(file.FullName);
                    if (ico == null)
                        index = 3;
                    else
                    {
                        imageListDocuments.Images.Add(file.Extension, ico.ToBitmap());
                        index = imageListDocuments.Images.IndexOfKey(ext);
                    }
                }
				fileNode.ImageIndex = index;
				fileNode.SelectedImageIndex = index;

				// FileSize comes from disk; FilePath and LastWriteTime are only filled from a
				// matching index entry.
				FileTreeFileElement doc = new FileTreeFileElement();
				doc.Name = fileNode.Text;
				doc.Description = "";
				doc.CurrentPath = file.FullName;
				doc.FileSize = file.Length;

				if (root2 != null)
				{
					XmlNodeList theFilesDescr = root2.SelectNodes("FileName"); // get all group's files
					foreach (XmlNode xmlNode in theFilesDescr)
					{
						XmlAttributeCollection attributes = xmlNode.Attributes;
						String docName = XmlUtils.GetXmlAttributeString(attributes, "Name", "");
						// Entries match by exact, case-sensitive Name, and the first match wins.
						if (file.Name == docName)
						{ // Cette element représente ce fichier :
							doc.Name                      = docName;
							doc.Description               = XmlUtils.GetXmlAttributeString(attributes, "Description", "");
							doc.FilePath                  = XmlUtils.GetXmlAttributeString(attributes, "filePath", "");
							String ft                     = XmlUtils.GetXmlAttributeString(attributes, "lastWriteTimeS", "");
							// LastWriteTime takes the stored value when it parses and the current
							// time otherwise. A value written with ToString("s") parses back to
							// the same second; an empty or malformed value gives DateTime.Now.
							doc.LastWriteTime             = DateTime.Now;
							if(ft != "")
							{
								try
								{
									doc.LastWriteTime = DateTime.Parse(ft);
								}
								catch(System.FormatException)
								{
									doc.LastWriteTime             = DateTime.Now;
								}
							}
							break; // wait for next sync. operation to change the last write time!
						}
					}					
				}
				fileNode.Tag = doc;
				selectedNode.Nodes.Add(fileNode);
			}
		}
		private void treeViewFileForm_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			TreeNode node = e.Node;
			if (node != null)
			{
				// Before rescanning, every index is rewritten from the current tree, so
				// descriptions and metadata held in nodes are saved before Nodes.Clear below
				// discards them.
				SaveIndexFilesOfAttachedFiles();
				if (node.Level != 0)
				{
					if (node.IsExpanded)
					{
						// Expanded folders show image 2, the opened folder.
						node.ImageIndex = 2;
						node.SelectedImageIndex = 2;
					}
				}
				// Maps the node to its folder under Files: root 'Proj' gives Files itself,
				// 'Proj\Specs' gives Files\Specs.
				String group = node.FullPath;
				int pos = group.IndexOf("\\");
				if (pos > -1)
					group = group.Substring(pos + 1);
				else
					group = "";

				String attachedFilesSelectedFolderPath = System.IO.Path.Combine(Project.Location, "Files");
				attachedFilesSelectedFolderPath = System.IO.Path.Combine(attachedFilesSelectedFolderPath, group);
				if (System.IO.Directory.Exists(attachedFilesSelectedFolderPath)) 
				{
					// Children are dropped and rebuilt from disk; for the root this rebuilds the
					// whole tree. A node whose folder is missing keeps its children.
					node.Nodes.Clear();
                    ScanAttachedFilesOnDisk(attachedFilesSelectedFolderPath, node);
				}
			}
		}
		private void treeViewFileForm_BeforeLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{

			// Only the project node is blocked; folders and files can be edited, and the new label
			// is applied in treeViewFileForm_AfterLabelEdit.
			e.CancelEdit = e.Node.Level == 0;// cancel if project node !
		}

		private void treeViewFileForm_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e) 
		{
			// e.Label is null when the edit was cancelled, which skips everything below,
			// NodeSelected included.
			if (e.Node == null)
				return;
			if (e.Node.Level == 0)
			{
				// Root node (Project)
				e.CancelEdit = true;
			}
			else if (e.Label != null) 
			{
				if (e.Label.Length > 0) 
				{
					if (e.Node.Tag.GetType() == typeof(FileTreeElement)) 
					{
						// Rename folder
						int pos = e.Label.IndexOfAny(System.IO.Path.GetInvalidFileNameChars());
						// Any character invalid in a file name is refused before the disk is
						// touched, and the label reverts.
						if (pos != -1) 
						{
							String msg = "'" + e.Label + "' " + PluginManager.GetMSGText(TEXT_MSG_ErrorInvalidFolderName_ID, TEXT_MSG_ErrorInvalidFolderName);
							MessageBox.Show(msg);
							e.CancelEdit = true;
							return;
						}
						FileTreeElement fileTreeEl = e.Node.Tag as FileTreeElement;
						String oldDirName = fileTreeEl.CurrentPath;
						DirectoryInfo di = System.IO.Directory.GetParent(oldDirName);
						String parentDirName = di.FullName;
						// The folder stays in the same parent: renaming Files\Specs to 'Plans'
						// moves it to Files\Plans. An existing folder with that name cancels the
						// edit without a message.
						String newDirName = System.IO.Path.Combine(parentDirName, e.Label);
						// Check if there is an existing file or folder with the same name
						if(!System.IO.Directory.Exists(newDirName))
						{
							try
							{
								// The folder's own index moves with it, and the parent's index
								// only lists files, so no index needs rewriting here.
								System.IO.Directory.Move(oldDirName, newDirName);
								fileTreeEl.Name = e.Label;
								fileTreeEl.CurrentPath = newDirName;
								// The children still hold paths in the old folder; expanding again
								// rebuilds them from the renamed one.
								e.Node.Collapse();
								Project.Status = ProjectStatus.Modified;
							}
							catch (System.IO.IOException ioex)
							{
								// Each failure shows the exception message and cancels the edit,
								// so the label reverts and the Tag keeps its old name and path.
								System.Windows.Forms.MessageBox.Show(ioex.Message);
								e.CancelEdit = true;
							}
							catch (System.UnauthorizedAccessException uaex)
							{
								System.Windows.Forms.MessageBox.Show(uaex.Message);
								e.CancelEdit = true;
							}
							catch (System.ArgumentException aex)
							{
								System.Windows.Forms.MessageBox.Show(aex.Message);
								e.CancelEdit = true;
							}
							catch (System.Security.SecurityException sex)
							{
								System.Windows.Forms.MessageBox.Show(sex.Message);
								e.CancelEdit = true;
							}
							catch (System.Exception ex)
							{
								System.Windows.Forms.MessageBox.Show(ex.Message);
								e.CancelEdit = true;
							}
						}
						else
							e.CancelEdit = true;
					}
					else if (e.Node.Tag.GetType() == typeof(FileTreeFileElement)) 
					{
						// Renaming file node
						int pos = e.Label.IndexOfAny(System.IO.Path.GetInvalidFileNameChars());
						if (pos != -1) 
						{
							String msg = "'" + e.Label + "' " + PluginManager.GetMSGText(TEXT_MSG_ErrorInvalidFileName_ID, TEXT_MSG_ErrorInvalidFileName);
							MessageBox.Show(msg);
							e.CancelEdit = true;
							return;
						}

						FileTreeFileElement fileTreeEl = e.Node.Tag as FileTreeFileElement;
						String oldFilePath = fileTreeEl.CurrentPath;
						// The file stays in its folder; only the name part changes, and that
						// folder's index is then updated.
						String filePath = System.IO.Path.GetDirectoryName(oldFilePath);
						String oldFileName = fileTreeEl.Name;
						String newFilePath = System.IO.Path.Combine(filePath, e.Label);

						// Check if there is an existing file/folder with the same name
						if(!System.IO.File.Exists(newFilePath))
						{
							try
							{
								// The disk move happens first; the Tag and the index follow only
								// if it succeeds.
								System.IO.File.Move(oldFilePath, newFilePath);
								fileTreeEl.Name = e.Label;
								fileTreeEl.CurrentPath = newFilePath;
								String indexFilePath = System.IO.Path.Combine(filePath, "index.valmemex");
								// Also, rename the file in the index.valmemex file
								if (System.IO.File.Exists(indexFilePath))
								{
									try
									{
										XmlDocument indexFile = new XmlDocument();
										// Get files description
										XmlElement root = null;
										indexFile.Load(indexFilePath);
										root = indexFile.DocumentElement;
										if (root != null)
										{
											XmlNodeList theFilesDescr = root.SelectNodes("FileName"); // get all group's files
											foreach (XmlNode xmlNode in theFilesDescr)
											{
												XmlAttributeCollection attributes = xmlNode.Attributes;
												String docName = XmlUtils.GetXmlAttributeString(attributes, "Name", "");
												// The entry is found by the old name, taken from the
												// Tag before the Tag was updated above.
												if (oldFileName == docName)
												{ // Cette element représente ce fichier :
													xmlNode.Attributes["Name"].Value = e.Label;
													break;
												}

											}					
											indexFile.Save(indexFilePath);
										}
									}
									catch (Exception ex)
									{
										ExceptionForm.Show(ex);
										// An index error is shown and ends the handler: the file
										// is already renamed on disk and in the Tag, while project
										// status and NodeSelected are left as they were.
										return;
									}
								}
								Project.Status = ProjectStatus.Modified;
							}
							catch (System.IO.IOException ioex)
							{
								System.Windows.Forms.MessageBox.Show(ioex.Message);
								e.CancelEdit = true;
							}
							catch (System.UnauthorizedAccessException uaex)
							{
								System.Windows.Forms.MessageBox.Show(uaex.Message);
								e.CancelEdit = true;
							}
							catch (System.ArgumentException aex)
							{
								System.Windows.Forms.MessageBox.Show(aex.Message);
								e.CancelEdit = true;
							}
							catch (System.Security.SecurityException sex)
							{
								System.Windows.Forms.MessageBox.Show(sex.Message);
								e.CancelEdit = true;
							}
							catch (System.Exception ex)
							{
								System.Windows.Forms.MessageBox.Show(ex.Message);
								e.CancelEdit = true;
							}
						}
						else
							e.CancelEdit = true;
					}
				}
				else 
				{
					// An empty label is refused and the old one stays.
					e.CancelEdit = true;
				}

				// Raised for every edit that returned a label, accepted or cancelled, so listeners
				// see the node's current state.
				OnNodeSelected(new TreeViewEventArgs(e.Node));
			}
		}

		private void actionList_Update(object sender, System.EventArgs e)
		{
			// Recomputes which actions apply to the selection: remove and rename need a folder or
			// file node, export, open and open-with need a file node. The add actions are never
			// changed here, and with no selection the previous states stay.
			TreeNode node = treeViewFileForm.SelectedNode;
			if (node == null)
				return;
			removeFileAction.Enabled = node.Tag != null && (node.Tag.GetType() == typeof(FileTreeElement) || node.Tag.GetType() == typeof(FileTreeFileElement));
			exportFileAction.Enabled = node.Tag != null && node.Tag.GetType() == typeof(FileTreeFileElement);
			openFileAction.Enabled = node.Tag != null && node.Tag.GetType() == typeof(FileTreeFileElement);
			openFileWithAction.Enabled = openFileAction.Enabled;
			renameAction.Enabled = node.Tag != null && (node.Tag.GetType() == typeof(FileTreeElement) || node.Tag.GetType() == typeof(FileTreeFileElement));
		}

		private void removeFileAction_Execute(object sender, System.EventArgs e)
		{
			TreeNode node = treeViewFileForm.SelectedNode;
			if (node == null)
				return;
			// A project node matches neither branch, so nothing happens for it.
			if (node.Tag.GetType() == typeof(FileTreeFileElement)) // esle it is a folder, not a file
			{
				FileTreeFileElement fileRecord = node.Tag as FileTreeFileElement;
				// Example: for 'a.txt' the question is the delete prefix followed by " 'a.txt'?".
				String sMsg = PluginManager.GetMSGText(TEXT_MSG_DeleteAttachedFileQuestion_ID, TEXT_MSG_DeleteAttachedFileQuestion) + " '" + fileRecord.Name + "'?";
				DialogResult dr = MessageBox.Show(sMsg, PluginManager.GetMSGText(TEXT_MSG_DeleteAttachedFileNodeTitle_ID, TEXT_MSG_DeleteAttachedFileNodeTitle), MessageBoxButtons.YesNo);
				if (dr == DialogResult.No)
					return;
				String file = fileRecord.CurrentPath;
				// The file is deleted first, so a file that cannot be deleted (open or locked)
				// keeps its node and index entry.
				try
				{
					if (System.IO.File.Exists(file))
						System.IO.File.Delete(FILE_RemoveReadOnlyAttr(file));
				}
				catch (Exception ex)
				{
					ExceptionForm.Show(ex);
					return;
				}
				// The index lives in the file's own folder and its entry is matched by file name.
				String theName = Path.GetFileName(file);
				String indexFilePath = System.IO.Path.Combine(Path.GetDirectoryName(file), "index.valmemex");
				// The index entry is removed before the node. A failure reading the index leaves
				// the node.
				if (System.IO.File.Exists(indexFilePath))
				{
					try
					{
						XmlDocument indexFile = new XmlDocument();
						XmlElement root = null;
						indexFile.Load(indexFilePath);
						root = indexFile.DocumentElement;
						if (root != null)
						{
							XmlNodeList theFilesDescr = root.SelectNodes("FileName"); // get all group's files
							foreach (XmlNode xmlNode in theFilesDescr)
							{
								XmlAttributeCollection attributes = xmlNode.Attributes;
								String docName = XmlUtils.GetXmlAttributeString(attributes, "Name", "");
								if (theName == docName)
								{ // Cette element représente ce fichier :
									root.RemoveChild(xmlNode);
									break;
								}
							}
							indexFile.Save(indexFilePath);
						}
					}
					catch (Exception ex)
					{
						ExceptionForm.Show(ex);
						return;
					}
				}

				// The parent is read before Remove, since a removed node no longer has one.
				TreeNode parent = node.Parent;
				node.Remove();
				treeViewFileForm.SelectedNode = parent;
			}
			else if (node.Tag.GetType() == typeof(FileTreeElement))// folders are FileTree elements !
			{
				FileTreeElement fileTreeEl = node.Tag as FileTreeElement;
				String sMsg = PluginManager.GetMSGText(TEXT_MSG_DeleteGroupQuestion_ID, TEXT_MSG_DeleteGroupQuestion) + " '" + fileTreeEl.Name + "'?";
				DialogResult dr = MessageBox.Show(sMsg, PluginManager.GetMSGText(TEXT_MSG_DeleteAttachedFileNodeTitle_ID, TEXT_MSG_DeleteAttachedFileNodeTitle), MessageBoxButtons.YesNo);
				if (dr == DialogResult.No)
					return;
				String folder = fileTreeEl.CurrentPath;
				TreeNode parent = node.Parent;

				// Directory.Delete with true removes the folder with everything in it, subfolders
				// and index included. If the folder is already gone, the node stays in the tree.
				if (System.IO.Directory.Exists(folder))
				{
					System.IO.Directory.Delete(folder, true);
					node.Remove();
					treeViewFileForm.SelectedNode = parent;
				}
			}
		}

		private void exportFileAction_Execute(object sender, System.EventArgs e)
		{
			TreeNode selectedNode = treeViewFileForm.SelectedNode;
			if (selectedNode == null)
				return;
			FileTreeFileElement document = selectedNode.Tag as FileTreeFileElement;
			if (document == null)
				return;
			// The path is kept in fileToExport because the copy runs later, in the dialog's FileOk
			// handler; the dialog starts on the document's name.
			fileToExport = document.CurrentPath;
			saveFileDialogExportFile.FileName = document.Name;
			saveFileDialogExportFile.ShowDialog();
		}

		private void saveFileDialogExportFile_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// Overwrite is allowed because the SaveFileDialog's default overwrite prompt has
				// already asked. A failure shows the error, and the dialog still closes because
				// e.Cancel is not set.
				System.IO.File.Copy(fileToExport, saveFileDialogExportFile.FileName, true);
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(PluginManager.GetMSGText(TEXT_MSG_ErrorWhileCopyingFile_ID, TEXT_MSG_ErrorWhileCopyingFile) + "\n\n" + ex.Message);
			}
		}
		private void openFileAction_Execute(object sender, System.EventArgs e)
		{
			TreeNode selectedNode = treeViewFileForm.SelectedNode;
			if (selectedNode == null)
				return;
			FileTreeFileElement document = selectedNode.Tag as FileTreeFileElement;
			if (document == null)
				return;
			fileToOpenWith = document.CurrentPath;
			try
			{
				// Starts the file itself, which opens it with its associated program. Any failure,
				// such as no association, shows the message and then falls through to Open with on
				// the same node.
				System.Diagnostics.Process.Start(fileToOpenWith);
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
				openFileWithAction_Execute(sender, e);
			}
		}
		private void openFileWithAction_Execute(object sender, System.EventArgs e)
		{
			TreeNode selectedNode = treeViewFileForm.SelectedNode;
			if (selectedNode == null)
				return;
			FileTreeFileElement document = selectedNode.Tag as FileTreeFileElement;
			if (document == null)
				return;
			fileToOpenWith = document.CurrentPath;
			// The picker starts empty each time and gets its localized title; its filter, set in
			// InitializeComponent, offers executables first.
			openFileDialogOpenFileWith.FileName = "";
			openFileDialogOpenFileWith.Title = PluginManager.GetUIText(TEXT_UI_openFileDialogOpenFileWithTitle_ID, TEXT_UI_openFileDialogOpenFileWithTitle);
			if (openFileDialogOpenFileWith.ShowDialog() == DialogResult.OK) 
			{
				try
				{
					// The document path is quoted so a path with spaces reaches the chosen program
					// as one argument.
					System.Diagnostics.Process.Start(openFileDialogOpenFileWith.FileName, "\"" + fileToOpenWith + "\"");
				}
				catch (Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.Message);
				}
			}
		}

		private void treeView_NodeMouseDoubleClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
		{
			// Double-clicking opens only file nodes; folder and project nodes are ignored here.
			TreeNode selectedNode = treeViewFileForm.SelectedNode;
			if (selectedNode == null)
				return;
			FileTreeFileElement document = selectedNode.Tag as FileTreeFileElement;
			if (document == null)
				return;
			openFileAction_Execute(sender, e);
		}

		/// <summary>
		/// Swaps to image 2, the opened folder, for nodes tagged Group; other tags are left alone.
		/// </summary>
		private void treeView_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			TreeNode node = e.Node;
			if (node != null)
			{
				Group group = node.Tag as Group;
				if (group != null)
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
		/// Swaps back to image 1, the closed folder, for nodes tagged Group.
		/// </summary>
		private void treeView_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			TreeNode node = e.Node;
			if (node != null)
			{
				Group group = node.Tag as Group;
				if (group != null)
				{
					if (!node.IsExpanded)
					{
						node.ImageIndex = 1;
						node.SelectedImageIndex = 1;
					}
				}
			}
		}
		/// <summary>
		/// Drops the first FullPath segment: 'Proj\Specs\Drafts' gives 'Specs\Drafts', and 'Proj'
		/// alone gives ''.
		/// </summary>
		private String RemoveFirstNode(String nodePath)
		{
			int pos = nodePath.IndexOf("\\");
			if(pos > -1)
				nodePath = nodePath.Substring(pos + 1);
			else nodePath = "";
			return nodePath;
		}
		/// <summary>
		/// Rewrites this node's index.valmemex from the tree, then recurses into every child that is
		/// not a file. The tree is treated as the full record. Entries for files with no node are
		/// dropped, and each file's description, source path, size and time come from its
		/// FileTreeFileElement. Every node must carry a non-null Tag, since its type is read. The
		/// project node maps to the Files folder itself and always gets an empty description.
		/// </summary>
		private void SaveNodes(TreeNode root, String rootPath)
		{
			// No path for Project node
			String relPath = RemoveFirstNode(root.FullPath);
			// For the project node relPath is '', so path is rootPath, the Files folder itself.
			String path = System.IO.Path.Combine(rootPath, relPath);

			XmlDocument indexFile = new XmlDocument();

			// Make file !
			String indexFilePath  = System.IO.Path.Combine(path, "index.valmemex");
			XmlDeclaration xmldecl;
			xmldecl = indexFile.CreateXmlDeclaration("1.0", "", "");
			indexFile.AppendChild(xmldecl);
			XmlElement root2 = indexFile.CreateElement("Folder");
			XmlAttributeCollection attrs = root2.Attributes;
			if (root.Tag.GetType() == typeof(FileTreeElement))
			{
				FileTreeElement folderRecord = root.Tag as FileTreeElement;
				XmlUtils.AddXmlAttributeString(indexFile, attrs, "Description", folderRecord.Description);
			}
			else
				XmlUtils.AddXmlAttributeString(indexFile, attrs, "Description", "");

			// Entries are written in tree order, and folders are recursed before this index is
			// saved, each into its own index.valmemex.
			foreach (TreeNode childNode in root.Nodes)
			{
				if (childNode.Tag.GetType() == typeof(FileTreeFileElement))
				{
					// Only Files !
					FileTreeFileElement fileRecord = childNode.Tag as FileTreeFileElement;
					// Create File's Attributes
					XmlNode xnode = indexFile.CreateNode(XmlNodeType.Element, "FileName", "");
					XmlAttributeCollection attributes = xnode.Attributes;
					XmlUtils.AddXmlAttributeString(indexFile, attributes, "Name", fileRecord.Name);
					XmlUtils.AddXmlAttributeString(indexFile, attributes, "Description", fileRecord.Description);
					XmlUtils.AddXmlAttributeString(indexFile, attributes, "filePath", fileRecord.FilePath);
					XmlUtils.AddXmlAttributeLong(indexFile, attributes, "fileSize", fileRecord.FileSize);
					XmlUtils.AddXmlAttributeString(indexFile, attributes, "lastWriteTimeS", fileRecord.LastWriteTime.ToString("s"));
					root2.AppendChild(xnode);

				}
				else
					SaveNodes(childNode, rootPath);
			}

			indexFile.AppendChild(root2);
			// Save replaces the whole file, so any entry not rebuilt from the tree above is gone
			// afterwards.
			indexFile.Save(indexFilePath);
		}

		internal void SaveIndexFilesOfAttachedFiles()
		{
			// Creates Files if needed, then writes every index from the root down; the expand
			// handler calls this before each rescan.
			String attachedFilesBasePath = System.IO.Path.Combine(Project.Location, "Files");
			if (!System.IO.Directory.Exists(attachedFilesBasePath))
				System.IO.Directory.CreateDirectory(attachedFilesBasePath);
			TreeNode projectNode = treeViewFileForm.Nodes[0];
            
			SaveNodes(projectNode, attachedFilesBasePath);
		}
		/// <summary>
		/// Path handed from exportFileAction_Execute to saveFileDialogExportFile_FileOk.
		/// </summary>
		string fileToExport;
		/// <summary>
		/// Path of the document last chosen for Open or Open with; each of those actions sets it
		/// before use.
		/// </summary>
		string fileToOpenWith;

		private void renameAction_Execute(object sender, System.EventArgs e)
		{
			TreeNode selectedNode = treeViewFileForm.SelectedNode;
			if (selectedNode == null)
				return;
			// BeginEdit starts label editing, which ends in treeViewFileForm_AfterLabelEdit; the
			// project node is skipped here as well as in BeforeLabelEdit.
			if (selectedNode.Level != 0) // Project
				selectedNode.BeginEdit();
		}

		private void treeViewFileForm_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			TreeNode node = e.Node;
			// Project reads Nodes[0].Tag as Project, so this stores the root's Tag back as a
			// Project, or null if it held anything else.
			if (node.Level == 0)
			{
				// Root node (Project)
				e.Node.Tag = Project;
			}
			// Every selection change is passed on through NodeSelected, then focus returns to the
			// tree.
			OnNodeSelected(new TreeViewEventArgs(e.Node));
			treeViewFileForm.Focus();
		}

		public void ClearProject()
		{
			// Empties the tree and disables menu and toolbar, so no action can run without a
			// project; Project and ProjectManager cannot be read until LoadProject runs again.
			treeViewFileForm.Nodes.Clear();
			contextMenuStrip.Enabled = false;
			toolStrip.Enabled = false;
		}

		private TreeNode NewFileNode(String name)
		{
			// Builds a bare node with only its text, no Tag or image.
			return new TreeNode(name);
		}
		public void LoadProject(Project project) 
		{
			// A null project leaves the tree and the enabled state unchanged.
			if (project == null)
				return;

			contextMenuStrip.Enabled = true;
			toolStrip.Enabled = true;
			treeViewFileForm.Nodes.Clear();
			
			// Get the whole possible hierarchie using the attached descr. file groups
			// into index.valmemex file
			treeViewFileForm.Nodes.Add(project.Name);
			// The root node is tagged and selected first, since the Project property and the group
			// nodes added below both rely on it.
			treeViewFileForm.Nodes[0].Tag = project;
			projectNode = treeViewFileForm.Nodes[0];
			treeViewFileForm.SelectedNode = treeViewFileForm.Nodes[0];

			String attachedFilesBasePath = System.IO.Path.Combine(Project.Location, "Files");
			if (!System.IO.Directory.Exists(attachedFilesBasePath))
				System.IO.Directory.CreateDirectory(attachedFilesBasePath);

			// Note: File version :
			System.Console.WriteLine(project.FileVersion);
			// Version 0 is migrated: each file group becomes a folder under Files and its
			// documents are moved in from their per-document folders.
			if(project.FileVersion == 0)
			{
				foreach (Group group in project.FileGroups)
				{
					String theDir = group.Name;
					// Every character invalid in a path is replaced with '_' until none is left;
					// Replace swaps all copies of that character at once, so 'A|B|C' becomes
					// 'A_B_C' in one pass.
					int pos = theDir.IndexOfAny(System.IO.Path.GetInvalidPathChars());
					while(pos != -1)
					{
						theDir = theDir.Replace(theDir.Substring(pos, 1), "_");
						pos = theDir.IndexOfAny(System.IO.Path.GetInvalidPathChars());
					}
					int index = 0;
					StringBuilder rootGroupName = new StringBuilder(256);
					String rootGroup = System.IO.Path.Combine(attachedFilesBasePath, theDir);
					rootGroupName.Append(theDir);
					// A name already taken gets a number: if Files\Specs exists, Specs1, Specs2
					// and so on are tried until one is free, and the node shows the name that was
					// chosen.
					if (System.IO.Directory.Exists(rootGroup))
					{
						do
						{
							index++;
							rootGroupName.Length = 0;
							rootGroupName.Append(theDir);
							rootGroupName.Append(index.ToString());
							rootGroup = System.IO.Path.Combine(attachedFilesBasePath, rootGroupName.ToString());
						} while (System.IO.Directory.Exists(rootGroup));
					}
					System.IO.Directory.CreateDirectory(rootGroup);

					TreeNode groupNode = new TreeNode();    //Group
					groupNode.Text = rootGroupName.ToString();
					groupNode.ImageIndex = 1;
					groupNode.SelectedImageIndex = 1;
					FileTreeElement fte = new FileTreeElement();
					fte.Name = groupNode.Text;
					fte.CurrentPath = rootGroup;
					fte.Description = group.Description;
					groupNode.Tag = fte;
					foreach (AttachedFile doc in project.AttachedDocuments)
					{
						if (doc.groupId == group.Id)
						{
							// tmp folder same name as file id !
							String tmpFolder = System.IO.Path.Combine(attachedFilesBasePath, doc.Id.ToString());
							String tmpFilePath = System.IO.Path.Combine(tmpFolder, doc.Name);
							if (System.IO.File.Exists(tmpFilePath))
							{
								// The named file keeps the document's description, source path,
								// size and time.
								System.IO.File.Move(tmpFilePath, System.IO.Path.Combine(rootGroup, doc.Name));
								// Create a file node !
								FileTreeFileElement fileRecord = new FileTreeFileElement(doc.Name, doc.Description);
								fileRecord.FileSize = doc.FileSize;
								fileRecord.FilePath = doc.FilePath;
								fileRecord.CurrentPath = System.IO.Path.Combine(rootGroup, doc.Name);
								fileRecord.LastWriteTime = doc.LastWriteTime;
								TreeNode docNode = new TreeNode();     // File
								docNode.Text = doc.Name;
								docNode.Tag = fileRecord;
								groupNode.Nodes.Add(docNode);
							}
							// Chercher aussi les autres fichiers dans ce répetoire
							String[] files = System.IO.Directory.GetFiles(tmpFolder);
							foreach (String actualPath in files)
							{
								String newPath = System.IO.Path.Combine(rootGroup, System.IO.Path.GetFileName(actualPath));
								System.IO.File.Move(actualPath, newPath);

								System.IO.FileInfo theFile = new System.IO.FileInfo(newPath);
								// icon = 3 == unknown
								String ext = theFile.Extension;

                                int imageIndex = imageListDocuments.Images.IndexOfKey(ext);
                                if (imageIndex == -1)
                                {
                                    System.Drawing.Icon ico = GetFileIcon(theFile.FullName);
                                    if (ico == null)
                                        imageIndex = 3;
                                    else
                                    {
                                        imageListDocuments.Images.Add(theFile.Extension, ico.ToBitmap());
                                        imageIndex = imageListDocuments.Images.IndexOfKey(ext);
                                    }
                                }

								TreeNode fileNode = new TreeNode();
			
								fileNode.Text = theFile.Name;
								fileNode.ImageIndex = imageIndex;
								fileNode.SelectedImageIndex = imageIndex;

								FileTreeFileElement newFileRecord = new FileTreeFileElement();
								newFileRecord.Name = theFile.Name;
								newFileRecord.Description = "";
								newFileRecord.CurrentPath              = theFile.FullName;
								newFileRecord.FileSize                  = theFile.Length;
								newFileRecord.LastWriteTime	= theFile.LastWriteTime;
			
								fileNode.Tag = newFileRecord;

								groupNode.Nodes.Add(fileNode);
							}
							System.IO.Directory.Delete(tmpFolder);
						}

					}
					treeViewFileForm.SelectedNode.Nodes.Add(groupNode);

					// Status and FileVersion are set inside the group loop, so a version-0 project
					// with no file groups changes neither.
					Project.Status = ProjectStatus.Modified;
					Project.FileVersion = Project.VALMEMEX_FILE_VERSION; // Latest version
				}
			}
			else // -> 1  : read current status !
			{
				// Other versions are read as they stand on disk, with descriptions taken from the
				// index files.
				ScanAttachedFilesOnDisk(attachedFilesBasePath, treeViewFileForm.SelectedNode);
			}

			// Everything is expanded once the tree is built.
			projectNode.ExpandAll();
		}

		public void RefreshProject()
		{
			// Only the root label follows a project rename; an empty tree is left alone.
			if (treeViewFileForm.Nodes.Count > 0)
				treeViewFileForm.Nodes[0].Text = Project.Name;
		}
		public event TreeViewEventHandler NodeSelected;

		/// <summary>
		/// Raises NodeSelected for any subscriber; the click, select, visibility and label-edit
		/// paths above all come through here.
		/// </summary>
		protected virtual void OnNodeSelected(TreeViewEventArgs e) 
		{
			if (NodeSelected != null)
				NodeSelected(this, e);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container, which owns the context menu and the image list,
			// only when called with disposing true.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AttachedFileForm));
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.addGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addDocumentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openWithToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.imageListDocuments = new System.Windows.Forms.ImageList(this.components);
			this.actionList = new Crad.Windows.Forms.Actions.ActionList();
			this.addFileGroupAction = new Crad.Windows.Forms.Actions.Action();
			this.addFileAction = new Crad.Windows.Forms.Actions.Action();
			this.exportFileAction = new Crad.Windows.Forms.Actions.Action();
			this.openFileAction = new Crad.Windows.Forms.Actions.Action();
			this.openFileWithAction = new Crad.Windows.Forms.Actions.Action();
			this.renameAction = new Crad.Windows.Forms.Actions.Action();
			this.removeFileAction = new Crad.Windows.Forms.Actions.Action();
			this.addDocumentToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.removeDocumentToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.addGroupToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.openFileDialogAddDocument = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialogExportFile = new System.Windows.Forms.SaveFileDialog();
			this.openFileDialogOpenFileWith = new System.Windows.Forms.OpenFileDialog();
			this.treeViewFileForm = new System.Windows.Forms.TreeView();
			this.contextMenuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addGroupToolStripMenuItem,
            this.addDocumentToolStripMenuItem,
            this.toolStripSeparator2,
            this.exportToolStripMenuItem,
            this.toolStripSeparator3,
            this.openToolStripMenuItem,
            this.openWithToolStripMenuItem,
            this.toolStripSeparator1,
            this.renameToolStripMenuItem,
            this.removeToolStripMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip1";
			this.contextMenuStrip.Size = new System.Drawing.Size(147, 176);
			// 
			// addGroupToolStripMenuItem
			// 
			this.actionList.SetAction(this.addGroupToolStripMenuItem, this.addFileGroupAction);
			this.addGroupToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("addGroupToolStripMenuItem.Image")));
			this.addGroupToolStripMenuItem.Name = "addGroupToolStripMenuItem";
			this.addGroupToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
			this.addGroupToolStripMenuItem.Text = "Add group";
			// 
			// addDocumentToolStripMenuItem
			// 
			this.actionList.SetAction(this.addDocumentToolStripMenuItem, this.addFileAction);
			this.addDocumentToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("addDocumentToolStripMenuItem.Image")));
			this.addDocumentToolStripMenuItem.Name = "addDocumentToolStripMenuItem";
			this.addDocumentToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
			this.addDocumentToolStripMenuItem.Text = "Add File...";
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(143, 6);
			// 
			// exportToolStripMenuItem
			// 
			this.actionList.SetAction(this.exportToolStripMenuItem, this.exportFileAction);
			this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
			this.exportToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
			this.exportToolStripMenuItem.Text = "Export...";
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(143, 6);
			// 
			// openToolStripMenuItem
			// 
			this.actionList.SetAction(this.openToolStripMenuItem, this.openFileAction);
			this.openToolStripMenuItem.Name = "openToolStripMenuItem";
			this.openToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
			this.openToolStripMenuItem.Text = "Open";
			// 
			// openWithToolStripMenuItem
			// 
			this.actionList.SetAction(this.openWithToolStripMenuItem, this.openFileWithAction);
			this.openWithToolStripMenuItem.Name = "openWithToolStripMenuItem";
			this.openWithToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
			this.openWithToolStripMenuItem.Text = "Open with...";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(143, 6);
			// 
			// renameToolStripMenuItem
			// 
			this.actionList.SetAction(this.renameToolStripMenuItem, this.renameAction);
			this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
			this.renameToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
			this.renameToolStripMenuItem.Text = "Rename";
			// 
			// removeToolStripMenuItem
			// 
			this.actionList.SetAction(this.removeToolStripMenuItem, this.removeFileAction);
			this.removeToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("removeToolStripMenuItem.Image")));
			this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
			this.removeToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
			this.removeToolStripMenuItem.Text = "Remove";
			// 
			// imageListDocuments
			// 
			this.imageListDocuments.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListDocuments.ImageStream")));
			this.imageListDocuments.TransparentColor = System.Drawing.Color.Fuchsia;
			this.imageListDocuments.Images.SetKeyName(0, "Project1.bmp");
			this.imageListDocuments.Images.SetKeyName(1, "ClosedFolder.ico");
			this.imageListDocuments.Images.SetKeyName(2, "OpenedFolder.ico");
			this.imageListDocuments.Images.SetKeyName(3, "UnknownFile.ico");
			// 
			// actionList
			// 
			this.actionList.Actions.Add(this.addFileAction);
			this.actionList.Actions.Add(this.removeFileAction);
			this.actionList.Actions.Add(this.addFileGroupAction);
			this.actionList.Actions.Add(this.exportFileAction);
			this.actionList.Actions.Add(this.openFileAction);
			this.actionList.Actions.Add(this.openFileWithAction);
			this.actionList.Actions.Add(this.renameAction);
			this.actionList.ContainerControl = this;
			this.actionList.Update += new System.EventHandler(this.actionList_Update);
			// 
			// addFileGroupAction
			// 
			this.addFileGroupAction.Image = ((System.Drawing.Image)(resources.GetObject("addFileGroupAction.Image")));
			this.addFileGroupAction.Text = "Add group";
			this.addFileGroupAction.Execute += new System.EventHandler(this.addFileGroup_Execute);
			// 
			// addFileAction
			// 
			this.addFileAction.Image = ((System.Drawing.Image)(resources.GetObject("addFileAction.Image")));
			this.addFileAction.Text = "Add File...";
			this.addFileAction.Execute += new System.EventHandler(this.addFileAction_Execute);
			// 
			// exportFileAction
			// 
			this.exportFileAction.Text = "Export...";
			this.exportFileAction.Execute += new System.EventHandler(this.exportFileAction_Execute);
			// 
			// openFileAction
			// 
			this.openFileAction.Text = "Open";
			this.openFileAction.Execute += new System.EventHandler(this.openFileAction_Execute);
			// 
			// openFileWithAction
			// 
			this.openFileWithAction.Text = "Open with...";
			this.openFileWithAction.Execute += new System.EventHandler(this.openFileWithAction_Execute);
			// 
			// renameAction
			// 
			this.renameAction.Text = "Rename";
			this.renameAction.Execute += new System.EventHandler(this.renameAction_Execute);
			// 
			// removeFileAction
			// 
			this.removeFileAction.Image = ((System.Drawing.Image)(resources.GetObject("removeFileAction.Image")));
			this.removeFileAction.Text = "Remove";
			this.removeFileAction.Execute += new System.EventHandler(this.removeFileAction_Execute);
			// 
			// addDocumentToolStripButton
			// 
			this.actionList.SetAction(this.addDocumentToolStripButton, this.addFileAction);
			this.addDocumentToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.addDocumentToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("addDocumentToolStripButton.Image")));
			this.addDocumentToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.addDocumentToolStripButton.Name = "addDocumentToolStripButton";
			this.addDocumentToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.addDocumentToolStripButton.Text = "Add File...";
			// 
			// removeDocumentToolStripButton
			// 
			this.actionList.SetAction(this.removeDocumentToolStripButton, this.removeFileAction);
			this.removeDocumentToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.removeDocumentToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("removeDocumentToolStripButton.Image")));
			this.removeDocumentToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.removeDocumentToolStripButton.Name = "removeDocumentToolStripButton";
			this.removeDocumentToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.removeDocumentToolStripButton.Text = "Remove";
			// 
			// addGroupToolStripButton
			// 
			this.actionList.SetAction(this.addGroupToolStripButton, this.addFileGroupAction);
			this.addGroupToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.addGroupToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("addGroupToolStripButton.Image")));
			this.addGroupToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.addGroupToolStripButton.Name = "addGroupToolStripButton";
			this.addGroupToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.addGroupToolStripButton.Text = "Add group";
			// 
			// toolStrip
			// 
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addGroupToolStripButton,
            this.addDocumentToolStripButton,
            this.removeDocumentToolStripButton});
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new System.Drawing.Size(292, 25);
			this.toolStrip.TabIndex = 1;
			this.toolStrip.Text = "toolStrip1";
			// 
			// openFileDialogAddDocument
			// 
			this.openFileDialogAddDocument.FileName = "openFileDialog1";
			// 
			// saveFileDialogExportFile
			// 
			this.saveFileDialogExportFile.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialogExportFile_FileOk);
			// 
			// openFileDialogOpenFileWith
			// 
			this.openFileDialogOpenFileWith.FileName = "openFileDialog1";
			this.openFileDialogOpenFileWith.Filter = "Executable files (*.exe)|*.exe|All files (*.*)|*.*";
			// 
			// treeViewFileForm
			// 
			this.treeViewFileForm.ContextMenuStrip = this.contextMenuStrip;
			this.treeViewFileForm.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeViewFileForm.ImageIndex = 0;
			this.treeViewFileForm.ImageList = this.imageListDocuments;
			this.treeViewFileForm.LabelEdit = true;
			this.treeViewFileForm.Location = new System.Drawing.Point(0, 25);
			this.treeViewFileForm.Name = "treeViewFileForm";
			this.treeViewFileForm.SelectedImageIndex = 0;
			this.treeViewFileForm.Size = new System.Drawing.Size(292, 237);
			this.treeViewFileForm.TabIndex = 2;
			this.treeViewFileForm.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseDoubleClick);
			this.treeViewFileForm.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeViewFileForm_AfterCollapse);
			this.treeViewFileForm.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewFileForm_AfterLabelEdit);
			this.treeViewFileForm.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewFileForm_AfterSelect);
			this.treeViewFileForm.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewFileForm_BeforeLabelEdit);
			this.treeViewFileForm.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeViewFileForm_AfterExpand);
			// 
			// AttachedFileForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(292, 262);
			this.Controls.Add(this.treeViewFileForm);
			this.Controls.Add(this.toolStrip);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "AttachedFileForm";
			this.TabText = "Documents (Projects)";
			this.Text = "Documents (Projects)";
			this.contextMenuStrip.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
