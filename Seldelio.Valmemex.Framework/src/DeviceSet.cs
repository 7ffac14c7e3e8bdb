using System;
using System.Xml;

namespace Seldelio.Valmemex.Framework
{
	/// <summary>
	/// Summary description for DeviceSet.
	/// </summary>
    class DeviceSet : ItemSet
    {

        #region --------------------- Public ---------------------
        /// <summary>
		/// Save all the device in the list
		/// </summary>
		public void Save() 
		{
            foreach (Device dev in Items)
            {
				dev.Save();
			}
		}

		/// <summary>
		/// Close all the device in the list
		/// </summary>
		public bool Close() 
		{
            foreach (Device dev in Items)
            {
                // Stops at the first device that refuses; devices after it are not asked to close,
                // and those before it stay closed.
                if (dev.Close() == false)
                    return false;
            }
            return true;
		}
		#endregion

		#region --------------------- Loading and Saving ---------------------
		/// <summary>
		/// Save the device set
		/// </summary>
		/// <param name="targetNode">Target node to save to</param>
		public override void Save(XmlNode targetNode, XmlDocument xmlDoc)
		{
			if( targetNode == null )
				throw new ArgumentNullException("targetNode");

			base.Save(targetNode, xmlDoc);

			foreach( Device dev in Items )
			{
				XmlNode node = xmlDoc.CreateElement("", "Device", "");
				dev.Save(node, xmlDoc);
				targetNode.AppendChild(node);
			}
		}

		/// <summary>
		/// Loads the devices from a node
		/// </summary>
		/// <param name="sourceNode">Device Set node</param>
		public override void Load(XmlNode sourceNode)
		{
			if( sourceNode == null )
				throw new ArgumentNullException("sourceNode");

			base.Load (sourceNode);

			// Only direct child elements named "Device" are read; deeper ones are ignored. With no
			// such children the set is left as the base load produced it.
			XmlNodeList nodes = sourceNode.SelectNodes("Device");
			foreach( XmlNode node in nodes )
			{
                Device dev = new Device();
                // ParentSet is assigned before Load so the device can reach its set while it reads
                // itself.
                dev.ParentSet = this;
				dev.Load(node);
				Add (dev);
			}
		}

        public Item Find(string name, Group group)
        {
            foreach (Device dev in Items)
                if (dev.Name == name && dev.Group == group)
                    return dev;

            return null;
        }

        /// <summary>
        /// Call after Load, since Find compares Group; a device whose GroupId matches no Group gets
        /// null.
        /// </summary>
        public void Bind(GroupSet groups)
        {
            foreach (Device dev in Items)
                dev.Group = groups.Find(dev.GroupId) as Group;
        }
        #endregion

    } // End Class
}  // End namespace
