using System;
using System.Xml;

namespace Seldelio.Valmemex.Framework
{
    /// <summary>
    /// The groups of a project, saved as one "Group" element each.
    /// </summary>
    public class GroupSet : ItemSet
    {
        public override void Save(XmlNode targetNode, XmlDocument xmlDoc)
        {
            if (targetNode == null)
                throw new ArgumentNullException("targetNode");

            base.Save(targetNode, xmlDoc);
            foreach (Group group in Items)
            {
                XmlNode node = xmlDoc.CreateElement("", "Group", "");
                group.Save(node, xmlDoc);
                targetNode.AppendChild(node);
            }
        }

        public override void Load(XmlNode sourceNode)
        {
            if (sourceNode == null)
                throw new ArgumentNullException("sourceNode");

            base.Load(sourceNode);
            foreach (XmlNode node in sourceNode.SelectNodes("Group"))
            {
                Group group = new Group();
                // The group reaches the project folder for its picture while it loads.
                group.ParentSet = this;
                group.Load(node);
                Add(group);
            }
        }
    }
}
