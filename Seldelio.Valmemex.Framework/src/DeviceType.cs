/*
 * Holds the Id, name, category and providing plug-in of one device type. The values are set once
 * in the constructor and read only through properties. DeviceTypeManager gathers these objects
 * from each provider's answer to GetDeviceTypes and puts each one as the Tag of an Add Device menu
 * item.
 */
using System;

namespace Seldelio.Valmemex.Framework
{
    /// <summary>
    /// A type of device offered by a device-provider plug-in.
    /// </summary>
    public class DeviceType
    {
        private int id;
        private string name;
        private DeviceCategory category;
        private Plugin providerPlugin;

        public DeviceType(int id, string name, DeviceCategory category, Plugin providerPlugin)
        {
            this.id = id;
            this.name = name;
            this.category = category;
            this.providerPlugin = providerPlugin;
        }

        public int Id
        {
            get { return id; }
        }

        public string Name
        {
            get { return name; }
        }

        public DeviceCategory Category
        {
            get { return category; }
        }

        /// <summary>
        /// The category as shown to the user.
        /// </summary>
        public string CategoryName
        {
            // The text is built by ToString on the stored category at each read and does not go
            // through any translation lookup.
            get { return category.ToString(); }
        }

        public Plugin ProviderPlugin
        {
            get { return providerPlugin; }
        }
    }
}
