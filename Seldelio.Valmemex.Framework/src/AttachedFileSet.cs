/*
 * Persists a set of attached-file records to XML and reconciles it with the disk. Save writes the
 * base set data, then one AttachedFile child element per record; Load reads that same shape back
 * and adds each record. Bind is meant to run after loading: it drops records whose file no longer
 * exists, then links each survivor to its group and copies the file's last-write time onto it.
 */
using System;
using System.Xml;

namespace Seldelio.Valmemex.Framework
{
    class AttachedFileSet : ItemSet
    {
        #region IItem Methods

        //----------------------------------------------------------------
        public override void Save(XmlNode targetNode, XmlDocument xmlDoc)
        {
            if (targetNode == null) throw new ArgumentNullException("targetNode");

            base.Save(targetNode, xmlDoc);

            foreach (AttachedFile af in Items)
            {
                XmlNode node = xmlDoc.CreateElement("", "AttachedFile", "");

                af.Save(node, xmlDoc);

                targetNode.AppendChild(node);
            }
        }

        //----------------------------------------------------------------
        public override void Load(XmlNode sourceNode)
        {
            if (sourceNode == null) throw new ArgumentNullException("sourceNode");

            base.Load(sourceNode);

            // Only direct AttachedFile children are selected, matching the elements Save appends.
            XmlNodeList nodeList = sourceNode.SelectNodes("AttachedFile");

            foreach (XmlNode node in nodeList)
            {
                AttachedFile af = new AttachedFile();

                af.Load(node);

                Add(af);
            }
        }
        #endregion

        #region User Methods
        //----------------------------------------------------------------
        public void Bind(GroupSet groups)
        {
            // First remove member that we've lost...

            for (int index = Items.Count - 1; index >= 0; --index)
            {
                // Walking backwards keeps the remaining indices valid while Remove shrinks the
                // list.
                AttachedFile af = ItemList[index] as AttachedFile;

                string path = af.AbsolutePath + "\\" + af.Name;

                if (!System.IO.File.Exists(path))
                {
                    Remove(af);
                }
            }

            // Bind the rest

            foreach (AttachedFile af in Items)
            {
                // Group ends up null when the set has no match or the found item isn't a Group.
                af.Group = groups.Find(af.GroupId) as Group;

                // sync modified time

                string path = af.AbsolutePath + "\\" + af.Name;

                if (System.IO.File.Exists(path))
                {
                    System.IO.FileInfo fi = new System.IO.FileInfo(path);
                    // The record takes the time of the file on disk.
                    af.LastWriteTime = fi.LastWriteTime;
                }
            }

        }
        #endregion
    }
}
