/*
 * Writes and reads the project's field buses under one parent XML node. Save lets the ItemSet base
 * write its own data first, then appends one "FieldBus" child element per item in Items, each
 * filled by that FieldBus. Load likewise runs the base first, then builds a new FieldBus for each
 * "FieldBus" child, loads it and adds it. Null nodes throw ArgumentNullException.
 */
using System;
using System.Xml;

namespace Seldelio.Valmemex.Framework
{
    /// <summary>
    /// The field buses of a project, saved as one "FieldBus" element each.
    /// </summary>
    public class FieldBusSet : ItemSet
    {
        public override void Save(XmlNode targetNode, XmlDocument xmlDoc)
        {
            if (targetNode == null)
                throw new ArgumentNullException("targetNode");

            base.Save(targetNode, xmlDoc);
            foreach (FieldBus fieldBus in Items)
            {
                // Created with an empty namespace, so Load's unprefixed "FieldBus" query finds it
                // again.
                XmlNode node = xmlDoc.CreateElement("", "FieldBus", "");
                fieldBus.Save(node, xmlDoc);
                targetNode.AppendChild(node);
            }
        }

        public override void Load(XmlNode sourceNode)
        {
            if (sourceNode == null)
                throw new ArgumentNullException("sourceNode");

            base.Load(sourceNode);
            // The relative XPath selects only direct child elements, in document order, so the
            // buses come back in the order they were saved.
            foreach (XmlNode node in sourceNode.SelectNodes("FieldBus"))
            {
                FieldBus fieldBus = new FieldBus();
                fieldBus.Load(node);
                Add(fieldBus);
            }
        }
    }
}
