using System;
using System.Collections;
using System.Windows.Forms;

namespace Seldelio.Valmemex.Framework
{
    /// <summary>
    /// Knows every device type offered by the loaded device-provider plug-ins, and so every
    /// provider; fills the Add Device menus and resolves a provider by its Id.
    /// </summary>
    public class DeviceTypeManager
    {
        private ArrayList deviceTypes = new ArrayList();
        private ArrayList providers = new ArrayList();

        /// <summary>
        /// Collects the device types of the device-provider plug-ins of the container.
        /// </summary>
        public void Initialise(PluginContainer pluginContainer)
        {
            if (pluginContainer == null)
                throw new ArgumentNullException("pluginContainer");

            deviceTypes.Clear();
            providers.Clear();
            foreach (Plugin plugin in pluginContainer.Plugins)
            {
                if (plugin.PluginType != PluginType.DeviceProvider)
                    continue;
                providers.Add(plugin);
                FrameworkEventArgs args = new FrameworkEventArgs(Command.GetDeviceTypes);
                plugin.Request(this, args);
                ArrayList types = args.Payload as ArrayList;
                if (args.Result == Result.Success && types != null)
                    deviceTypes.AddRange(types);
            }
        }

        /// <summary>
        /// Answers <see cref="Command.GetDeviceProvider"/> (payload: provider Id) and
        /// <see cref="Command.PopulateDeviceMenu"/> (payload: drop-down item and click handler).
        /// </summary>
        public void Request(object sender, EventArgs e)
        {
            FrameworkEventArgs args = e as FrameworkEventArgs;
            if (args == null)
                return;

            switch (args.Command)
            {
                case Command.GetDeviceProvider:
                    args.Result = Result.Failed;
                    foreach (Plugin plugin in providers)
                    {
                        if (plugin.Id == (int)args.Payload)
                        {
                            args.Payload = plugin;
                            args.Result = Result.Success;
                            break;
                        }
                    }
                    break;
                case Command.PopulateDeviceMenu:
                    object[] payload = (object[])args.Payload;
                    ToolStripDropDownItem menu = (ToolStripDropDownItem)payload[0];
                    EventHandler handler = (EventHandler)payload[1];
                    foreach (DeviceType deviceType in deviceTypes)
                    {
                        ToolStripMenuItem item = new ToolStripMenuItem(deviceType.Name);
                        item.Tag = deviceType;
                        item.Click += handler;
                        menu.DropDownItems.Add(item);
                    }
                    args.Result = Result.Success;
                    break;
                default:
                    args.Result = Result.Ignored;
                    break;
            }
        }
    }
}
