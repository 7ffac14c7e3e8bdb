namespace Seldelio.Valmemex.Framework
{
    using System;
    using System.Globalization;
    using System.Security.Permissions;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// The Device class denotes a Device.
    /// Any other project item may refer to a Device.
    /// </summary>
    public class Device : Item
    {
        private const int TEXT_MSG_CannotCloseDevice_ID = 124;
        private const string TEXT_MSG_CannotCloseDevice = "Plug-in in use, cannot close device:";

        /// <summary>
        /// A fixed culture keeps numbers formatted the same way whatever the user's locale is, e.g.
        /// RelativePath for Id 1234 is always "1234".
        /// </summary>
        private static CultureInfo EnUsCI = new CultureInfo("en-US");
        private static NumberFormatInfo EnUsNFI = EnUsCI.NumberFormat;

        private string deviceTypeInfo = "";
        private string communication = "";
        private DeviceType deviceType;
        private int deviceTypeId;
        private Group group;
        private int groupId;
        private Plugin provider;
        private string providerName = "";
        private int providerId;
        internal string providerAssemblyName;
        private FieldBus fieldBus;
        private int fieldBusId;
        private string fieldBusName = "";
        private Modul modul;
        private string firmwareVersion = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="Device"/> class.
        /// </summary>
        public Device()
        {
        }

       /// <summary>
        /// Gets the Project.
        /// </summary>
        public Project ParentProject
        {
            get
            {
                return this.ParentSet != null ? this.ParentSet.Project : null;
            }
        }

        /// <summary>
        /// Gets or sets the Device name.
        /// </summary>
        public override string Name
        {
            get
            {
                return base.Name;
            }

            set
            {
                // Works on a copy so the requested base value stays available when building
                // suffixed candidates.
                string name = value;
                DeviceSet deviceSet = this.ParentSet as DeviceSet;

                // Loop to ensure name uniqueness within the group.
                if (deviceSet != null)
                {
                    int suffix = 1;
                    Item foundName = deviceSet.Find(name, this.Group);
                    // The device's own current name does not count as a clash; if "Pump" and
                    // "Pump-2" already exist in the group, the result becomes "Pump-3".
                    while (foundName != null && foundName != this)
                    {
                        suffix++;
                        // The suffix always starts at 2 and is appended to the original value,
                        // never to an earlier candidate.
                        name = value + "-" + suffix.ToString();
                        foundName = deviceSet.Find(name, this.Group);
                    }
                }

                base.Name = name;
            }
        }

        /// <summary>
        /// Gets or sets the Device Communication-Information.
        /// </summary>
        public string CommunicationInfo
        {
            get
            {
                return communication;
            }

            set
            {
                communication = value;
            }
        }

        /// <summary>
        /// Gets or sets the Device DeviceType-Information.
        /// </summary>
        public string DeviceTypeInfo
        {
            get
            {
                return deviceTypeInfo;
            }

            set
            {
                deviceTypeInfo = value;
            }
        }

        /// <summary>
        /// Gets the location of the parent project.
        /// </summary>
        public string ProjectPath
        {
            get
            {
                if (ParentProject != null)
                    return ParentProject.Location;
                else
                    return "";
            }
        }

        /// <summary>
        /// Gets the relative path (to the XML, in the project folder,
        /// that represents the Device device).
        /// </summary>
        public string RelativePath
        {
            get
            {
                // The relative path is just the invariant-formatted item Id and has no file
                // extension.
                return Id.ToString(EnUsNFI);
            }
        }

        /// <summary>
        /// Gets the absolute path (to the XML, in the project folder,
        /// that represents the Device device).
        /// </summary>
        public string AbsolutePath
        {
            get 
            {
                if (ParentProject != null)
                    return System.IO.Path.Combine(ParentProject.Location, RelativePath);
                else
                    return RelativePath;
            }
        }
                
        /// <summary>
        /// Gets or sets the device type.
        /// </summary>
        public DeviceType DeviceType 
        {
            set 
            {
                deviceType = value;
                if (deviceType != null)
                {
                    deviceTypeId = deviceType.Id;
                    // Setting the type also sets the provider, which in turn asks the plug-in for
                    // image paths.
                    ProviderPlugin = deviceType.ProviderPlugin;
                }
                else
                {
                    deviceTypeId = 0;
                    ProviderPlugin = null;
                }
            } 
            get 
            {
                return deviceType;
            }
        }

        /// <summary>
        /// Gets the device type ID.
        /// </summary>
        public int DeviceTypeId 
        {
            get 
            {
                return deviceTypeId;
            }
        }
        
        /// <summary>
        /// Gets or sets the Provider plug-in (that reads from eg. XML and can show Form).
        /// </summary>
        public Plugin ProviderPlugin 
        {
            get 
            {
                return provider;
            }
            set 
            {
                provider = value;
                if (provider != null)
                {
                    providerId = provider.Id;
                    providerName = provider.Name;
                    // Stored separately so it can be written to project XML and read back before
                    // the plug-in is resolved again.
                    providerAssemblyName = provider.ParentAssembly.ManifestModule.Name;
                    // The image requests are sent to the provider just assigned, so they run
                    // inside this setter on every assignment.
                    LargeImageName = GetLargeImagePath();
                    SmallImagePath = GetSmallImagePath();
                }
                else
                {
                    // On null, the ID and assembly name keep their previous values; only the name
                    // is cleared.
                    providerName = "";
                }
            }
        }

        /// <summary>
        /// Gets the provider plug-in ID.
        /// </summary>
        public int ProviderId
        {
            get 
            {
                return providerId;
            }
        }

        /// <summary>
        /// Gets the provider plug-in name.
        /// </summary>
        public string ProviderName 
        {
            get 
            {
                return providerName;
            }
        }

        /// <summary>
        /// Gets or sets the device group.
        /// </summary>
        public Group Group
        {
            set
            {
                group = value;
                if (group != null)
                {
                    groupId = group.Id;
                }
                else
                {
                    groupId = 0;
                }
            }
            get
            {
                return group;
            }
        }

        /// <summary>
        /// Gets the ID of the device group.
        /// </summary>
        public int GroupId
        {
            get
            {
                return groupId;
            }
        }

        public string GroupName
        {
            get
            {
                // Returns an empty string instead of null so callers can display or compare it
                // without checking.
                if (this.Group == null)
                    return string.Empty;
                else
                    return this.Group.Name;
            }
        }

        /// <summary>
        /// Gets or sets the fieldbus.
        /// </summary>
        public FieldBus FieldBus
        {
            set 
            {
                fieldBus = value;
                if (fieldBus != null)
                {
                    fieldBusId = fieldBus.Id;
                    fieldBusName = fieldBus.Name;
                }
                else
                {
                    fieldBusId = 0;
                    fieldBusName = "";
                }
            }
            get 
            {
                return fieldBus;
            }
        }

        /// <summary>
        /// Gets the ID of the fieldbus.
        /// </summary>
        public int FieldBusId 
        {
            get 
            {
                return fieldBusId;
            }
        }

        /// <summary>
        /// Gets the name of the fieldbus plug-in.
        /// </summary>
        public string FieldBusName 
        {
            get 
            {
                return fieldBusName;
            }
        }

        /// <summary>
        /// Gets or sets the module.
        /// </summary>
        public Modul Module
        {
            set
            {
                modul = value;
            }
            get
            {
                return modul;
            }
        }

        /// <summary>
        /// Gets or sets the firmware version.
        /// </summary>
        public string FirmwareVersion
        {
            get
            {
                return firmwareVersion;
            }

            set
            {
                firmwareVersion = value;
            }
        }

        /// <summary>
        /// Gets the name of large image
        /// </summary>
        /// <returns>The name of large image</returns>
        private string GetLargeImagePath()
        {
            string path = "";
            
            if (ProviderPlugin != null)
            {
                // Any exception from the provider is logged and swallowed, and the empty path is
                // returned.
                try
                {
                    FrameworkEventArgs FEA = new FrameworkEventArgs(Command.GetDeviceLargeJPEGImage, this);
                    ProviderPlugin.Request(this, FEA);
                    PluginManager.Log(Name + ": Message '" + FEA.Command.ToString() + "' returned:" + FEA.Result.ToString());
                
                    if (FEA.Result == Result.Success)
                        path = FEA.Payload as string;
                }
                catch
                {
                    PluginManager.Log("Error while getting  device image path (large image)");
                }
            }
            return path;
        }

        /// <summary>
        /// Gets the name of the small image through framework
        /// </summary>
        /// <returns>The name of the small image</returns>
        private string GetSmallImagePath()
        {
            string path = "";
            
            if (ProviderPlugin != null)
            {
                try
                {
                    FrameworkEventArgs FEA = new FrameworkEventArgs(Command.GetDeviceSmallBitmapImage, this);
                    ProviderPlugin.Request(this, FEA);
                    PluginManager.Log(Name + ": Message '" + FEA.Command.ToString() +"' returned:" + FEA.Result.ToString());
                
                    if (FEA.Result == Result.Success)
                        path = FEA.Payload as string;
                }
                catch
                {
                    PluginManager.Log("Error while getting image path (small image)");
                }
            }
            return path;
        }
                               
        /// <summary>
        /// Saves the device using the device provider.
        /// </summary>
        public void Save()
        {
            if (ProviderPlugin != null)
            {
                FrameworkEventArgs FEA = new FrameworkEventArgs(Command.SaveDevice, this);
                ProviderPlugin.Request(this, FEA);
                PluginManager.Log(Name + ": Message '" + FEA.Command.ToString() + "' returned:" + FEA.Result.ToString());
            }
        }

        /// <summary>
        /// Closes the device using the device provider.
        /// </summary>
        public bool Close()
        {
            if (ProviderPlugin != null)
            {
                FrameworkEventArgs FEA = new FrameworkEventArgs(Command.CloseDevice, this);
                ProviderPlugin.Request(this, FEA);
                PluginManager.Log(Name + ": Message '" + FEA.Command.ToString() + "' returned:" + FEA.Result.ToString());

                // Canceled and Ignored both stop the close; any other result lets it go ahead.
                if (FEA.Result == Result.Canceled)
                {
                    // Plugin Closeform has been canceled by user
                    return false;
                }
                else if (FEA.Result == Result.Ignored)
                {
                    // Plugin is in use by an of the service scripts
                    System.Windows.Forms.MessageBox.Show(PluginManager.GetMSGText(TEXT_MSG_CannotCloseDevice_ID, TEXT_MSG_CannotCloseDevice) + " " + Name, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // The project is marked Modified only when the provider reports Success and it is
                // not already Modified.
                if (!(this.ParentProject.Status == ProjectStatus.Modified))
                    if (FEA.Result == Result.Success)
                        this.ParentProject.Status = ProjectStatus.Modified;
            }
            // Returns true when there is no provider or the provider returned anything other than
            // Canceled or Ignored.
            return true; //We are always ok to close-copy data to project    
        }

        /// <summary>
        /// Discards changes in the device using the device provider.
        /// </summary>
        public void Discard()
        {
            if (ProviderPlugin != null)
            {
                FrameworkEventArgs FEA = new FrameworkEventArgs(Command.DiscardDevice, this);
                ProviderPlugin.Request(this, FEA);
                PluginManager.Log(Name + ": Message '" + FEA.Command.ToString() + "' returned:" + FEA.Result.ToString());
            }
        }

        /// <summary>
        /// Saves the item.
        /// </summary>
        /// <param name="targetNode">The targeted node in the target XmlDocument.</param>
        /// <param name="xmlDoc">The target XmlDocument.</param>
        /// <exception cref="System.ArgumentNullException">
        ///    Thrown if 'targetNode' is null.
        /// </exception>
        public override void Save(XmlNode targetNode, XmlDocument xmlDoc)
        {
            if (targetNode == null) 
                throw new System.ArgumentNullException("targetNode");
         
            // Base attributes are written first; the device attributes below are added to the same
            // node.
            base.Save(targetNode, xmlDoc);

            // Requires deviceType to be set; a device with no type throws NullReferenceException
            // here.
            int cat = Convert.ToInt32(deviceType.Category);

            XmlAttributeCollection attributes = targetNode.Attributes;
           
            XmlUtils.AddXmlAttributeInt(xmlDoc, attributes, "deviceTypeId", this.DeviceTypeId);
            XmlUtils.AddXmlAttributeInt(xmlDoc, attributes, "category", cat);
            XmlUtils.AddXmlAttributeInt(xmlDoc, attributes, "providerId", providerId);
            XmlUtils.AddXmlAttributeString(xmlDoc, attributes, "providerAssemblyName", providerAssemblyName);
            XmlUtils.AddXmlAttributeInt(xmlDoc, attributes, "groupId", groupId);
            XmlUtils.AddXmlAttributeInt(xmlDoc, attributes, "fieldBusId", fieldBusId);
            XmlUtils.AddXmlAttributeString(xmlDoc, attributes, "deviceTypeInfo", deviceTypeInfo);
            // The attribute name "communicaton" must match the one Load reads, or saved
            // communication info is lost.
            XmlUtils.AddXmlAttributeString(xmlDoc, attributes, "communicaton", communication);
        }

        /// <summary>
        /// Loads the item.
        /// </summary>
        /// <param name="sourceNode">The source node.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown if 'sourceNode' is null.
        /// </exception>
        public override void Load(XmlNode sourceNode)
        {
            if (sourceNode == null)
                throw new System.ArgumentNullException("sourceNode");
            
            base.Load(sourceNode);
            XmlAttributeCollection attributes = sourceNode.Attributes;

            // Missing attributes keep the current field values, apart from category, which
            // defaults to 0, and providerAssemblyName, which defaults to empty.
            deviceTypeId = XmlUtils.GetXmlAttributeInt(attributes, "deviceTypeId", deviceTypeId);
            int cat = XmlUtils.GetXmlAttributeInt(attributes, "category", 0);
            providerId = XmlUtils.GetXmlAttributeInt(attributes, "providerId", providerId);
            providerAssemblyName = XmlUtils.GetXmlAttributeString(attributes, "providerAssemblyName", "");
            groupId = XmlUtils.GetXmlAttributeInt(attributes, "groupId", groupId);
            fieldBusId = XmlUtils.GetXmlAttributeInt(attributes, "fieldBusId", fieldBusId);
            deviceTypeInfo = XmlUtils.GetXmlAttributeString(attributes, "deviceTypeInfo", deviceTypeInfo);
            communication = XmlUtils.GetXmlAttributeString(attributes, "communicaton", communication);

            // Requires the device to be attached to a project set, since ParentProject and its
            // ProjectManager are dereferenced here.
            Plugin providerPlugin = ParentProject.ProjectManager.GetDeviceProvider(this);
            // Enum.ToObject accepts any integer, so an unknown category number gives a
            // DeviceCategory value with no named member.
            DeviceCategory category = (DeviceCategory)Enum.ToObject(typeof(DeviceCategory), cat);
            // Assigning through the DeviceType property overwrites the loaded providerId and the
            // provider fields with the provider found above, and asks it for image paths.
            DeviceType = new DeviceType(deviceTypeId, deviceTypeInfo, category, providerPlugin);
        }
    }
}
