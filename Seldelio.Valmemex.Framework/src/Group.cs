/*
 * Saves a group's common item attributes plus the file name of its picture, and on load finds that
 * name in the project folder and reads the picture into memory.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml;

namespace Seldelio.Valmemex.Framework
{
    /// <summary>
    /// A group of devices (or of attached files) with an optional picture kept in the project folder.
    /// </summary>
    public class Group : Item
    {
        public override void Save(XmlNode targetNode, XmlDocument xmlDoc)
        {
            if (targetNode == null)
                throw new ArgumentNullException("targetNode");

            base.Save(targetNode, xmlDoc);
            XmlUtils.AddXmlAttributeString(xmlDoc, targetNode.Attributes, "groupLargeImage", LargeImageName);
        }

        public override void Load(XmlNode sourceNode)
        {
            if (sourceNode == null)
                throw new ArgumentNullException("sourceNode");

            base.Load(sourceNode);
            // Cleared first so that an early return below leaves no picture from an earlier load.
            LargeImage = null;
            LargeImageName = XmlUtils.GetXmlAttributeString(sourceNode.Attributes, "groupLargeImage", null);
            if (String.IsNullOrEmpty(LargeImageName))
            {
                LargeImageName = null;
                return;
            }

            // ParentSet and its Project must already be set, as GroupSet does before calling Load.
            string imageFile = Path.Combine(ParentSet.Project.Location, LargeImageName);
            if (!File.Exists(imageFile))
            {
                LargeImageName = null;
                return;
            }
            // The Bitmap copy lets the file lock end when img is disposed.
            using (Image img = Image.FromFile(imageFile))
                LargeImage = new Bitmap(img);
        }
    }
}
