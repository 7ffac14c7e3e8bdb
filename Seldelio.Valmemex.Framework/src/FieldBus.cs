/*
 * Item subtype that adds no data of its own: Save and Load reject a null node with
 * ArgumentNullException, then defer entirely to the base Item, so its XML holds only what Item
 * writes and reads.
 */
using System;
using System.Xml;

namespace Seldelio.Valmemex.Framework
{
    //================================================================
    public class FieldBus : Item
    {
        #region IItem Methods

        //--------------------------------------------------------
        override public void Save(XmlNode targetNode, XmlDocument xmlDoc)
        {
            if (targetNode == null) throw new ArgumentNullException("targetNode");
            base.Save(targetNode, xmlDoc);
        }

        //--------------------------------------------------------
        override public void Load(XmlNode sourceNode)
        {
            if (sourceNode == null) throw new ArgumentNullException("sourceNode");
            base.Load(sourceNode);
        }
        #endregion
    }
}
