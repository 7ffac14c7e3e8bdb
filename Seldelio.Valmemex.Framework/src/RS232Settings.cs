using System.ComponentModel;
using System.Configuration;

namespace Seldelio.Valmemex.Framework.Network2
{
    /// <summary>
    /// The serial transport's user settings, read by RS232 when it opens its port.
    /// </summary>
    public sealed class RS232Settings : ApplicationSettingsBase
    {
        private static RS232Settings defaultInstance = ((RS232Settings)(ApplicationSettingsBase.Synchronized(new RS232Settings())));

        public static RS232Settings Default
        {
            get {return defaultInstance;}
        }

        /// <summary>
        /// Mono's settings provider writes a setting that still holds its default as an empty
        /// value, which then reads back as empty instead of the default. Assigning every value
        /// before the save makes it write them all, as .NET does.
        /// </summary>
        protected override void OnSettingsSaving(object sender, CancelEventArgs e)
        {
            foreach (SettingsPropertyValue value in PropertyValues)
                value.PropertyValue = value.PropertyValue;
            base.OnSettingsSaving(sender, e);
        }

        /// <summary>
        /// Name of the serial port, e.g. COM1 on Windows or /dev/ttyS0 on Linux.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("COM1")]
        public string PortName
        {
            get {return ((string)(this["PortName"]));}
            set {this["PortName"] = value;}
        }

        [UserScopedSetting()]
        [DefaultSettingValue("9600")]
        public int BaudRate
        {
            get {return ((int)(this["BaudRate"]));}
            set {this["BaudRate"] = value;}
        }

        /// <summary>
        /// The EIASCII frame uses 7 data bits.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("7")]
        public int DataBits
        {
            get {return ((int)(this["DataBits"]));}
            set {this["DataBits"] = value;}
        }
    }
}
