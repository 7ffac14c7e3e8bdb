using System;
using System.Drawing;
using System.Xml;

namespace Seldelio.Valmemex.Framework
{
    /// <summary>
    /// Base of every project item (project, group, device, field bus, attached file): an Id, a
    /// name, a description and a picture, saved as attributes of the item's XML element.
    /// </summary>
    public class Item
    {
        private int id;
        private string name = "";
        private string description = "";
        private ItemSet parentSet;
        private Image largeImage;
        private string largeImageName;
        private string smallImagePath;

        /// <summary>
        /// Raised when the name changes; the args carry the renamed item.
        /// </summary>
        public event EventHandler<ProjectEventArgs> NameChanged;

        public Item()
        {
        }

        #region Properties
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public virtual string Name
        {
            get { return name; }
            set
            {
                if (value != name)
                {
                    name = value;
                    OnNameChanged(new ProjectEventArgs(this));
                }
            }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public ItemSet ParentSet
        {
            get { return parentSet; }
            set { parentSet = value; }
        }

        public Image LargeImage
        {
            get { return largeImage; }
            set { largeImage = value; }
        }

        public string LargeImageName
        {
            get { return largeImageName; }
            set { largeImageName = value; }
        }

        public string SmallImagePath
        {
            get { return smallImagePath; }
            set { smallImagePath = value; }
        }
        #endregion

        protected virtual void OnNameChanged(ProjectEventArgs e)
        {
            if (NameChanged != null)
                NameChanged(this, e);
        }

        #region Loading and Saving
        /// <summary>
        /// Writes the attributes common to all items.
        /// </summary>
        public virtual void Save(XmlNode targetNode, XmlDocument xmlDoc)
        {
            if (targetNode == null)
                throw new ArgumentNullException("targetNode");

            XmlAttributeCollection attributes = targetNode.Attributes;
            XmlUtils.AddXmlAttributeInt(xmlDoc, attributes, "id", id);
            XmlUtils.AddXmlAttributeString(xmlDoc, attributes, "name", name);
            XmlUtils.AddXmlAttributeString(xmlDoc, attributes, "description", description);
        }

        /// <summary>
        /// Reads the attributes common to all items; the name is stored without raising NameChanged.
        /// </summary>
        public virtual void Load(XmlNode sourceNode)
        {
            if (sourceNode == null)
                throw new ArgumentNullException("sourceNode");

            XmlAttributeCollection attributes = sourceNode.Attributes;
            id = XmlUtils.GetXmlAttributeInt(attributes, "id", id);
            name = XmlUtils.GetXmlAttributeString(attributes, "name", name);
            description = XmlUtils.GetXmlAttributeString(attributes, "description", description);
        }
        #endregion
    }
}
