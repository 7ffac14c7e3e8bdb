/*
 * Keeps an engineering project as a working directory under a temporary path and packs it into a
 * single zip file. Open extracts the chosen file into that directory and reads index.xml, which
 * holds the project attributes and five sets: field buses, attached-file groups, attached
 * documents, device groups and devices. Save writes index.xml again, lets the devices save
 * themselves and zips the directory back into the file. The add, remove and rename paths set
 * Status to Modified, which stamps lastModified, and Close uses that status to decide whether to
 * ask about saving before it deletes the working directory. TempPath must be set before Open or
 * Save, because every file path is built from the location it derives.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Xml;

using WeifenLuo.WinFormsUI.Docking;

namespace Seldelio.Valmemex.Framework
{
	public class Project:Item
	{
		/// <summary>
		/// Written as the fileVersion attribute of new projects; Load falls back to 0, not to this
		/// value, when the attribute is missing.
		/// </summary>
		public static int VALMEMEX_FILE_VERSION=1;

		/// <summary>
		/// Shared by the save and open dialogs, so both offer only files with this extension.
		/// </summary>
		private static string DefaultExtension = ".pep";
		private static string FileFilter = "Seldelio Integrated Engineering Tool Project|*.pep";
		/// <summary>
		/// Read and written at the root of location, next to the extracted project files.
		/// </summary>
		private static string IndexFileName = "index.xml";

		private const int TEXT_MSG_NoProject_ID=110;
		private const string TEXT_MSG_NoProject="No 'Project' element in XML file";

		private const int TEXT_MSG_ProjectSaveQuestion_ID=111;
		private const string TEXT_MSG_ProjectSaveQuestion="Do you want to save the changes to ";

		private const int TEXT_MSG_DevicesNotFromSameProvider_ID=112;
		private const string TEXT_MSG_DevicesNotFromSameProvider="Devices in group not from same provider";

		private const int TEXT_MSG_DeviceHasNoProvider_ID=113;
		private const string TEXT_MSG_DeviceHasNoProvider="Devices has no provider";

		private const int TEXT_MSG_DeviceListEmpty_ID=114;
		private const string TEXT_MSG_DeviceListEmpty="Device list is empty";


		//Culture
		static System.Globalization.CultureInfo EnUsCI = new System.Globalization.CultureInfo("en-US");
		/// <summary>
		/// Used to format ids inside generated names, so the digits do not depend on the user's
		/// current culture.
		/// </summary>
		static System.Globalization.NumberFormatInfo EnUsNFI = EnUsCI.NumberFormat;

		private const int TEXT_CST_ProjectManager_ID=120;
		private const string TEXT_CST_ProjectManager="Project Manager";

		private const int TEXT_CST_NewGroup_ID = 121;
		private const string TEXT_CST_NewGroup = "New Group";

		/// <summary>
		/// Stays empty until TempPath is set; it is then tempPath combined with guid.
		/// </summary>
		private string location="";
		private string tempPath="";

		private string fileName="";
		/// <summary>
		/// A fresh guid per instance gives every project its own working directory, even when all
		/// of them share one temp path.
		/// </summary>
		private string guid=Guid.NewGuid().ToString();
		private ProjectStatus status=ProjectStatus.Empty;
		private string createdBy="";
		private DateTime createdOn=DateTime.Now;
		private DateTime lastModified=DateTime.Now;
		private string projectVersion="1";
		private int fileVersion = VALMEMEX_FILE_VERSION;

		private ProjectManager projectManager;

		private FieldBusSet fieldBuses;
		private GroupSet groups;

		private DeviceSet deviceSet;
		private GroupSet fileGroups;
		private AttachedFileSet attachedDocumentSet;

		/// <summary>
		/// Rejects null and empty names, and marks the project Modified even when the new name
		/// equals the old one, unlike CreatedBy and ProjectVersion.
		/// </summary>
		public override string Name
		{
			get
            {
                return base.Name;
            }
			set
            {
                if (value == null) throw new ArgumentNullException("value");
				if (value.Length == 0) throw new ArgumentException("The project name must not be empty.", "value");
                base.Name = value;
                Status = ProjectStatus.Modified;
            }
		}

		public string CreatedBy
		{
			get
            {
                return createdBy;
            }
			set
			{
				if (value != createdBy)
				{
					createdBy = value;
					Status = ProjectStatus.Modified;
				}
			}
		}

		/// <summary>
		/// Unlike most setters here, this one leaves Status alone.
		/// </summary>
		public DateTime CreatedOn
		{
			get
            {
                return createdOn;
            }
			set
            {
                createdOn = value;
            }
		}

		public DateTime LastModified
		{
			get
            {
                return lastModified;
            }
			set
            {
                lastModified = value;
            }
		}

		public string ProjectVersion
		{
			get
            {
                return projectVersion;
            }
			set
			{
				if (value != projectVersion)
				{
					projectVersion = value;
					Status = ProjectStatus.Modified;
				}
			}
		}

		public ProjectManager ProjectManager
		{
			get
            {
                return projectManager;
            }
			set
            {
                projectManager = value;
            }
		}
		/// <summary>
		/// Only the Modified state stamps lastModified; setting Saved or any other state keeps the
		/// old time.
		/// </summary>
		public ProjectStatus Status
		{
			get
            {
                return status;
            }
			set
			{
				status = value;
				if (status == ProjectStatus.Modified) lastModified = DateTime.Now;
			}
		}

		/// <summary>
		/// Each New...Id property asks its own set, so device, group, file-group, document and
		/// field-bus ids are numbered apart from each other.
		/// </summary>
		public int NewFieldBusId
		{
			get
            {
                return fieldBuses.NewItemId;
            }
		}

		public int NewAttachedDocumentId
		{
			get
            {
                return attachedDocumentSet.NewItemId;
            }
		}

		public int NewFileGroupId
		{
			get
            {
                return fileGroups.NewItemId;
            }
		}

		public int NewGroupId
		{
			get
            {
                return groups.NewItemId;
            }
		}

		public int NewDeviceId
		{
			get
            {
                return deviceSet.NewItemId;
            }
		}

		public string Location
		{
			get
            {
                return location;
            }
		}

		public string TempPath
		{
			get
            {
                return tempPath;
            }
			// Setting this wipes any existing directory at tempPath\guid and recreates it empty,
			// so setting it again on an open project throws away its extracted files. Example:
			// tempPath C:\Temp and guid g give location C:\Temp\g.
			set
			{
				tempPath=value;
				location=Path.Combine(tempPath, guid);
				if (Directory.Exists(location)) Directory.Delete(location, true);
				Directory.CreateDirectory(location);
			}
		}

		public string FileName
		{
			get
            {
                return fileName;
            }
		}

		public int FileVersion
		{
			get
            {
                return fileVersion;
            }
			set
            {
                fileVersion = value;
            }
		}

		/// <summary>
		/// Each set gets a back-reference to this project. Renames in the two group sets and in the
		/// device and document sets raise NameChanged here and mark the project Modified; the
		/// field-bus set has no such subscription.
		/// </summary>
		public Project()
		{
			fieldBuses=new FieldBusSet();
			fieldBuses.Project=this;

			groups=new GroupSet();
			groups.NameChanged+=new EventHandler<ProjectEventArgs>(groups_NameChanged);
			groups.Project=this;

			deviceSet=new DeviceSet();
			deviceSet.NameChanged+=new EventHandler<ProjectEventArgs>(deviceSet_NameChanged);
			deviceSet.Project=this;

			fileGroups=new GroupSet();
			fileGroups.NameChanged += new EventHandler<ProjectEventArgs>(groups_NameChanged);
			fileGroups.Project=this;

			attachedDocumentSet=new AttachedFileSet();
			attachedDocumentSet.NameChanged += new EventHandler<ProjectEventArgs>(deviceSet_NameChanged);
			attachedDocumentSet.Project=this;
		}

		/// <summary>
		/// Passes the child's event on to this project's listeners before marking the project
		/// Modified; it is shared by the device set and the attached-document set.
		/// </summary>
		private void deviceSet_NameChanged(object sender, ProjectEventArgs e)
		{
			OnNameChanged(e);
			Status=ProjectStatus.Modified;
		}

		private void groups_NameChanged(object sender, ProjectEventArgs e)
		{
			OnNameChanged(e);
			Status=ProjectStatus.Modified;
		}

		/// <summary>
		/// These properties hand out each set's Items collection itself, not a copy.
		/// </summary>
		public ICollection Groups
		{
			get
            {
                return groups.Items;
            }
		}
        public ICollection Devices
        {
            get
            {
                return deviceSet.Items;
            }
        }
		public ICollection FieldBuses
		{
			get
            {
                return fieldBuses.Items;
            }
		}
		public ICollection AttachedDocuments
		{
			get
            {
                return attachedDocumentSet.Items;
            }
		}
		public ICollection FileGroups
		{
			get
            {
                return fileGroups.Items;
            }
		}

		/// <summary>
		/// Returns an empty string when the user cancels, and callers check for that with Length ==
		/// 0.
		/// </summary>
		private static string PromptForSaveFileName(string fileName)
		{
			System.Windows.Forms.SaveFileDialog dlg=new System.Windows.Forms.SaveFileDialog();
			dlg.AddExtension=true;
			dlg.DefaultExt=DefaultExtension;
			dlg.Filter=FileFilter;
			dlg.FileName=fileName;
			if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				return dlg.FileName;
			else
				return "";
		}

		private static string PromptForOpenFileName()
		{
			System.Windows.Forms.OpenFileDialog dlg=new System.Windows.Forms.OpenFileDialog();
			dlg.DefaultExt=DefaultExtension;
			dlg.Filter=FileFilter;
			if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				return dlg.FileName;
			else
				return "";
		}

		/// <summary>
		/// Packs the whole working directory into fileName, empty folders included. Any exception
		/// is swallowed and reported only as false.
		/// </summary>
		private bool ZipIt()
		{
			ICSharpCode.SharpZipLib.Zip.FastZip zip=new ICSharpCode.SharpZipLib.Zip.FastZip();
			zip.CreateEmptyDirectories=true;
			try
			{
				zip.CreateZip(fileName, location, true, "");
			}
			catch
			{
                return false;
			}
			return true;
		}

		/// <summary>
		/// Extracts fileName into location; as with ZipIt, a failure shows up only as false.
		/// </summary>
		private bool Unzip()
		{
			ICSharpCode.SharpZipLib.Zip.FastZip zip=new ICSharpCode.SharpZipLib.Zip.FastZip();
			zip.CreateEmptyDirectories=true;
			try
			{
				zip.ExtractZip(fileName, location, "");
			}
			catch
			{
                return false;
			}
			return true;
		}

		/// <summary>
		/// Only the device set has its own file save step; the other sets live wholly in index.xml.
		/// </summary>
		private void SaveAll()
		{
			deviceSet.Save();
		}

		/// <summary>
		/// A false result, for example a device that refuses to close, stops Close before anything
		/// is asked or deleted.
		/// </summary>
		private bool CloseAll()
		{
			return (deviceSet.Close());
		}

		/// <summary>
		/// Writes only this class's attributes; SaveIndexFile calls base.Save on the same node
		/// first. createdOn is written twice, as a sortable "s" string and as a DateTime attribute,
		/// while lastModified is written only as the "s" string. The image is stored by file name
		/// alone, because Load combines it with Location again.
		/// </summary>
		public override void Save(XmlNode targetNode, XmlDocument xmlDoc)
		{
			if (targetNode==null)
				throw new ArgumentNullException("targetNode");

			XmlAttributeCollection attributes=targetNode.Attributes;

			XmlUtils.AddXmlAttributeString(xmlDoc, attributes, "createdBy", createdBy);
			XmlUtils.AddXmlAttributeString(xmlDoc, attributes, "createdOnS", createdOn.ToString("s"));
			XmlUtils.AddXmlAttributeString(xmlDoc, attributes, "lastModifiedS", lastModified.ToString("s"));
			XmlUtils.AddXmlAttributeString(xmlDoc, attributes, "version", projectVersion);
			XmlUtils.AddXmlAttributeDateTime(xmlDoc, attributes, "createdOn", createdOn);
			XmlUtils.AddXmlAttributeString(xmlDoc, attributes, "projectLargeImage", Path.GetFileName(LargeImageName));
			XmlUtils.AddXmlAttributeInt(xmlDoc, attributes, "fileVersion", FileVersion);
		}

		/// <summary>
		/// Both times start at Now, then take the DateTime attributes, and finally the "s" strings
		/// override them whenever those are present; an unparsable string falls back to Now. Save
		/// never writes a plain lastModified attribute, so for files written here the time comes
		/// from lastModifiedS.
		/// </summary>
		public override void Load(XmlNode sourceNode)
		{
			if (sourceNode==null)
				throw new ArgumentNullException("sourceNode");

			createdOn=DateTime.Now;
			lastModified=DateTime.Now;

			XmlAttributeCollection attributes=sourceNode.Attributes;

			createdBy=XmlUtils.GetXmlAttributeString(attributes, "createdBy", createdBy);
			createdOn=XmlUtils.GetXmlAttributeDateTime(attributes, "createdOn", createdOn);
			lastModified=XmlUtils.GetXmlAttributeDateTime(attributes, "lastModified", lastModified);
			projectVersion=XmlUtils.GetXmlAttributeString(attributes, "version", projectVersion);
			FileVersion = XmlUtils.GetXmlAttributeInt(attributes, "fileVersion", 0);

			string createdOnS=XmlUtils.GetXmlAttributeString(attributes, "createdOnS", "");
			string lastModifiedS=XmlUtils.GetXmlAttributeString(attributes, "lastModifiedS", "");
	
			if (createdOnS!="")
			{
				try
				{
					createdOn=DateTime.Parse(createdOnS);
				}
				catch (System.FormatException)
				{
					createdOn=DateTime.Now;
				}
			}

			if (lastModifiedS!="")
			{
				try
				{
					lastModified=DateTime.Parse(lastModifiedS);
				}
				catch (System.FormatException)
				{
					lastModified=DateTime.Now;
				}
			}

			System.GC.GetTotalMemory(true);

			// The old image is cleared first, so a missing attribute, a missing file or a load
			// error each leave both LargeImage and LargeImageName null.
			LargeImageName=null;
			LargeImage = null;
			string largeImageFile=XmlUtils.GetXmlAttributeString(attributes, "projectLargeImage", null);
			if (!String.IsNullOrEmpty(largeImageFile))
			{
				LargeImageName=Path.Combine(Location, largeImageFile);
				if (File.Exists(LargeImageName))
				{
					try
					{
						// The image is copied into a new Bitmap and the original disposed, because
						// Image.FromFile keeps its file locked until disposal, which would block
						// later changes to that file in the working directory.
						System.Drawing.Image img=System.Drawing.Image.FromFile(LargeImageName);
						LargeImage = new Bitmap(img);
						img.Dispose();
						img = null;
					}
					catch (System.Exception ex)
					{
						LargeImage = null;
						LargeImageName = null;
						System.Windows.Forms.MessageBox.Show(ex.Message);
					}
				}
				else
					LargeImageName=null;
			}
		}

		/// <summary>
		/// Builds the whole document in memory first: base attributes, then this class's
		/// attributes, then the child elements in the fixed order FieldBuses, AttachedFilesGroups,
		/// AttachedDocuments, Groups, Devices. Only then is the Project element appended after the
		/// declaration and the file written.
		/// </summary>
		public bool SaveIndexFile()
		{
			XmlDocument xmlDoc=new XmlDocument();

			XmlNode xDecl=xmlDoc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
			xmlDoc.AppendChild(xDecl);

			XmlElement projectNode = xmlDoc.CreateElement("", "Project", "");
			base.Save(projectNode, xmlDoc);
			Save(projectNode, xmlDoc);

			XmlNode fieldBusesNode=xmlDoc.CreateElement("", "FieldBuses", "");
			fieldBuses.Save(fieldBusesNode, xmlDoc);
			projectNode.AppendChild(fieldBusesNode);

			XmlNode fileGroupsNode = xmlDoc.CreateElement("", "AttachedFilesGroups", "");
			fileGroups.Save(fileGroupsNode, xmlDoc);
			projectNode.AppendChild(fileGroupsNode);

			XmlNode attachedDocumentsNode = xmlDoc.CreateElement("", "AttachedDocuments", "");
			attachedDocumentSet.Save(attachedDocumentsNode, xmlDoc);
			projectNode.AppendChild(attachedDocumentsNode);

			XmlNode groupsNode=xmlDoc.CreateElement("", "Groups", "");
			groups.Save(groupsNode, xmlDoc);
			projectNode.AppendChild(groupsNode);

			XmlNode devicesNode=xmlDoc.CreateElement("", "Devices", "");
			deviceSet.Save(devicesNode, xmlDoc);
			projectNode.AppendChild(devicesNode);

			xmlDoc.AppendChild(projectNode);

			string indexFile=location + @"\" + IndexFileName;
			try
			{
				xmlDoc.Save(indexFile);
			}
			catch (Exception ex)
			{
				// The project is not saved without its index.
				ExceptionForm.Show(ex);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Loads the same elements in the same order as SaveIndexFile writes them, skipping any
		/// element that is absent and leaving that set as it was. Errors are shown to the user and
		/// reported as false.
		/// </summary>
		public bool LoadIndexFile()
		{
			string indexFile=location + @"\" + IndexFileName;
			XmlDocument xmlDoc=new XmlDocument();
			// With no resolver, loading the index does not fetch external resources referenced
			// from the XML.
			xmlDoc.XmlResolver=null;
			try
			{
				xmlDoc.Load(indexFile);
			}
			catch (Exception ex)
			{
				ExceptionForm.Show(ex);
				return false;
			}
			XmlNode projectNode=xmlDoc.SelectSingleNode("Project");
			if (projectNode==null)
			{
				System.Windows.Forms.MessageBox.Show(PluginManager.GetMSGText(TEXT_MSG_NoProject_ID, TEXT_MSG_NoProject));
				return false;
			}

			base.Load(projectNode);
			Load(projectNode);

			XmlNode fieldBusesNode=projectNode.SelectSingleNode("FieldBuses");
			if (fieldBusesNode != null)
				fieldBuses.Load(fieldBusesNode);

			XmlNode attachedFileGroupsNode=projectNode.SelectSingleNode("AttachedFilesGroups");
			if (attachedFileGroupsNode != null)
				fileGroups.Load(attachedFileGroupsNode);

			XmlNode attachedDocumentsNode = projectNode.SelectSingleNode("AttachedDocuments");
			if (attachedDocumentsNode != null)
				attachedDocumentSet.Load(attachedDocumentsNode);

			XmlNode groupsNode=projectNode.SelectSingleNode("Groups");
			if (groupsNode != null)
				groups.Load(groupsNode);

			XmlNode devicesNode=projectNode.SelectSingleNode("Devices");
			if (devicesNode != null)
				deviceSet.Load(devicesNode);

			// Binding runs only after both sets of each pair are loaded: devices against groups,
			// attached documents against file groups.
			deviceSet.Bind(groups);
			attachedDocumentSet.Bind(fileGroups);

			return true;
		}

		/// <summary>
		/// The device joins the set before it takes NewDeviceId, and its default name joins the
		/// type name and the id, so type "PLC" with id 3 becomes "PLC-3". The device's own
		/// directory is created at once in the working tree.
		/// </summary>
		public Device AddDevice(DeviceType deviceType, Group group)
		{
			if (deviceType==null)
				throw new ArgumentNullException("deviceType");
			if (group==null)
				throw new ArgumentNullException("group");

			Device device=new Device();
			deviceSet.Add(device);
			device.Id=NewDeviceId;
			device.DeviceType=deviceType;
			device.Name=deviceType.Name + "-" + device.Id.ToString(EnUsNFI);
			device.DeviceTypeInfo = deviceType.Name;
			device.Group=group;
			Directory.CreateDirectory(device.AbsolutePath);
			Status=ProjectStatus.Modified;
			return device;
		}

		/// <summary>
		/// Nothing is deleted unless device.Close() agrees. The device's directory is removed
		/// before the device leaves the set.
		/// </summary>
		public bool RemoveDevice(Device device)
		{
			if (device==null)
				throw new ArgumentNullException("device");

			if (device.Close())
			{
				MiscUtils.DeleteDirectory(device.AbsolutePath);
				deviceSet.Remove(device);
				Status=ProjectStatus.Modified;
				return true;
			}
			return false;
		}

		/// <summary>
		/// The default name is the new-group text with the id appended directly, so id 2 gives "New
		/// Group2" with the default text.
		/// </summary>
		public Group AddGroup()
		{
			Group newGroup=new Group();
			groups.Add(newGroup);
			newGroup.Id=NewGroupId;
			newGroup.Name=PluginManager.GetConstText(TEXT_CST_NewGroup_ID, TEXT_CST_NewGroup) + newGroup.Id.ToString(EnUsNFI);
			Status=ProjectStatus.Modified;
			return newGroup;
		}

		/// <summary>
		/// Devices are removed one at a time, and the first that refuses to close stops the loop
		/// with false. Devices removed before it stay removed, and the group is kept. The group's
		/// image file is deleted from the working directory before the group is dropped.
		/// </summary>
		public bool RemoveGroup(Group group)
		{
			ICollection devices=GetDevices(group);
			foreach (Device device in devices)
			{
				if (!this.RemoveDevice(device)) return false;
			}
			if (group.LargeImageName != null)
			{
				string imgFile = Path.Combine(Location, group.LargeImageName);
				File.Delete(imgFile);
			}
			groups.Remove(group);
			Status=ProjectStatus.Modified;
			return true;
		}

		/// <summary>
		/// Returns a new ArrayList rather than a live view, which lets RemoveGroup remove devices
		/// while it iterates the result. Groups are matched by reference.
		/// </summary>
		public ICollection GetDevices(Group group)
		{
			ArrayList devices=new ArrayList();
            foreach (Device device in deviceSet.Items)
                if (device.Group == group)
                    devices.Add(device);
			return devices;
		}

		/// <summary>
		/// Reads size and write time from the source file, so a path that does not exist makes
		/// FileInfo.Length throw before anything is added. Unlike AddDevice, the id is taken before
		/// the file joins the set.
		/// </summary>
		public AttachedFile AddAttachedFile(Group group, string fileName)
		{
			AttachedFile newAttachedFile=new AttachedFile();
			newAttachedFile.FilePath=fileName;
			FileInfo fileInfo=new FileInfo(newAttachedFile.FilePath);
			newAttachedFile.Name=fileInfo.Name;
			newAttachedFile.Group=group;
			newAttachedFile.FileSize=fileInfo.Length;
			newAttachedFile.LastWriteTime=fileInfo.LastWriteTime;
			newAttachedFile.Id=NewAttachedDocumentId;
			attachedDocumentSet.Add(newAttachedFile);
			Directory.CreateDirectory(newAttachedFile.AbsolutePath);
			Status=ProjectStatus.Modified;
			return newAttachedFile;
		}

		/// <summary>
		/// Always returns true once the argument is non-null; failures can surface only as
		/// exceptions from the delete.
		/// </summary>
		public bool RemoveAttachedFile(AttachedFile fileToRemove)
		{
			if (fileToRemove==null)
				throw new ArgumentNullException("fileToRemove");

			MiscUtils.DeleteDirectory(fileToRemove.AbsolutePath);
			attachedDocumentSet.Remove(fileToRemove);
			Status=ProjectStatus.Modified;
			return true;
		}

		/// <summary>
		/// Works like AddGroup but numbers and stores the group in the file-group set.
		/// </summary>
		public Group AddAttachedFilesGroup()
		{
			Group newGroup=new Group();
			fileGroups.Add(newGroup);
			newGroup.Id=NewFileGroupId;
			newGroup.Name=PluginManager.GetConstText(TEXT_CST_NewGroup_ID, TEXT_CST_NewGroup) + newGroup.Id.ToString(EnUsNFI);
			Status=ProjectStatus.Modified;
			return newGroup;
		}

		/// <summary>
		/// Unlike RemoveGroup, no group image file is deleted here.
		/// </summary>
		public bool RemoveAttachedFilesGroup(Group group)
		{
			ICollection attachedFiles=GetAttachedFiles(group);
			foreach (AttachedFile attachedFile in attachedFiles)
			{
				if (!this.RemoveAttachedFile(attachedFile)) return false;
			}
			fileGroups.Remove(group);
			Status=ProjectStatus.Modified;
			return true;
		}

		public ICollection GetAttachedFiles(Group group)
		{
			ArrayList attachedFiles=new ArrayList();
			foreach (AttachedFile attachedFile in attachedDocumentSet.Items)
				if (attachedFile.Group==group)
					attachedFiles.Add(attachedFile);
			return attachedFiles;
		}

		/// <summary>
		/// Returns the single provider plugin that all devices share. A device without one, even
		/// after asking ProjectManager, shows a message and gives null; two different providers
		/// give null silently. An empty list also gives null. Providers found here are cached on
		/// the devices, and ProjectManager must be set whenever a device lacks one. Example:
		/// providers P1, P1 give P1, while P1, P2 give null at the second device.
		/// </summary>
		public Plugin VerifyUniqueProvider(ICollection deviceList)
		{
			if (deviceList==null) throw new ArgumentNullException("deviceList");
			Plugin currentPlugin=null;
			foreach (Device device in deviceList)
			{
				if (device.ProviderPlugin==null)
					device.ProviderPlugin=this.ProjectManager.GetDeviceProvider(device);
				if (device.ProviderPlugin==null)
				{
					System.Windows.Forms.MessageBox.Show(PluginManager.GetMSGText(TEXT_MSG_DeviceHasNoProvider_ID, TEXT_MSG_DeviceHasNoProvider));
					return null;
				}
				if (currentPlugin!=null)
					if (currentPlugin!=device.ProviderPlugin)
						return null;
				currentPlugin=device.ProviderPlugin;
			}
			return currentPlugin;
		}

		/// <summary>
		/// No id is assigned here; the caller is expected to have taken one from NewFieldBusId.
		/// </summary>
		public void AddFieldBus(FieldBus fieldBus)
		{
			fieldBuses.Add(fieldBus);
			Status=ProjectStatus.Modified;
		}

		/// <summary>
		/// Asks for a file name only when none is set, so a cancelled first save leaves fileName
		/// empty. The index is written before the devices save and the zip is made last; Status
		/// becomes Saved only when zipping succeeds.
		/// </summary>
		public bool Save()
		{
			if (fileName.Length == 0)
			{
                fileName = PromptForSaveFileName(fileName);
                if (fileName.Length == 0)
                    return false;
			}
			if (!SaveIndexFile())
				return false;
			SaveAll();
			if (ZipIt())
            {
                Status = ProjectStatus.Saved;
                return true;
            }
            else
                return false;
		}

		/// <summary>
		/// Always asks, starting from the current name, and resets both creation and modification
		/// times to now. The new name is kept even if the later steps fail.
		/// </summary>
		public bool SaveAs()
		{
            string newFileName = PromptForSaveFileName(FileName);
            if (newFileName.Length == 0)
                return false;

            fileName = newFileName;
            CreatedOn = lastModified = DateTime.Now;
			if (!SaveIndexFile())
				return false;
			SaveAll();
            if (ZipIt())
            {
                Status = ProjectStatus.Saved;
                return true;
            }
            else
                return false;
		}

		/// <summary>
		/// A cancelled dialog returns false without touching the current project.
		/// </summary>
		public bool Open()
		{
			string fileName=PromptForOpenFileName();
			if (fileName.Length == 0)
				return false;

			return Open(fileName);
		}

		public bool Open(string fileName)
		{
			// The field has to be set before Unzip, which reads it. It stays set even when
			// extracting or loading fails.
			this.fileName=fileName;
			if (Unzip())
			{
				if (LoadIndexFile())
				{
					// Status is set to Saved after loading, so any Modified set while the sets
					// were loading is cleared.
					Status=ProjectStatus.Saved;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Devices are closed first, and a refusal returns false. Next, each attached file's write
		/// time on disk is compared with the stored one and updated, and any difference marks the
		/// project Modified. A Modified project asks Yes, No or Cancel: Cancel returns false and
		/// keeps the working directory, No deletes it unsaved, and Yes deletes it only if Save
		/// succeeds. A SaveItems status saves without asking. In every other state the directory is
		/// simply deleted.
		/// </summary>
		public bool Close()
		{
			if (!CloseAll()) return false;

			//check if any attached file has changed
			bool projectModified=false;
			foreach (AttachedFile file in AttachedDocuments)
			{
				string filePath = file.AbsolutePath + "\\" + file.Name;
				FileInfo info = new FileInfo(filePath);
				if (info.LastWriteTime != file.LastWriteTime)
				{
					projectModified=true;
					file.LastWriteTime=info.LastWriteTime;
				}
			}

			if (projectModified)
				Status=ProjectStatus.Modified;
				
			if (Status == ProjectStatus.Modified)
			{
				string msgText;
				// An unsaved project is named by Name, appended without a space; a saved one is
				// named by its file path after a space.
				if (fileName.Length == 0)
				{
					msgText = PluginManager.GetMSGText(TEXT_MSG_ProjectSaveQuestion_ID, TEXT_MSG_ProjectSaveQuestion) + Name;
				}
				else
				{
					msgText = PluginManager.GetMSGText(TEXT_MSG_ProjectSaveQuestion_ID, TEXT_MSG_ProjectSaveQuestion) + " " + fileName;
				}
				
				System.Windows.Forms.DialogResult res = System.Windows.Forms.MessageBox.Show(msgText, 
					PluginManager.GetConstText(TEXT_CST_ProjectManager_ID, TEXT_CST_ProjectManager),
						System.Windows.Forms.MessageBoxButtons.YesNoCancel,
							System.Windows.Forms.MessageBoxIcon.Question);
				if (res == System.Windows.Forms.DialogResult.Cancel)
					return false;
				else if (res == System.Windows.Forms.DialogResult.No)
				{
					MiscUtils.DeleteDirectory(Location);
					return true;
				}
				else if (res == System.Windows.Forms.DialogResult.Yes)
				{
					if (Save())
					{
						MiscUtils.DeleteDirectory(Location);
						return true;
					}
					else
						return false;
				}
			}
			else if (status == ProjectStatus.SaveItems)
			{
				if (Save())
				{
					MiscUtils.DeleteDirectory(Location);
					return true;
				}
				else
					return false;
			}
			MiscUtils.DeleteDirectory(Location);
			return true;
		}
	}
}
