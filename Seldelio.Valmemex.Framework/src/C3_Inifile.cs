using System;
using System.Globalization;
using System.IO;

namespace Seldelio.Valmemex.Framework
{
    /// <summary>
    /// The DeviceSettings.INI of a C3 device folder, the file the C3 plug-in writes.
    /// Section and key names match without regard to case, as the Windows profile functions do.
    /// </summary>
    public class C3_Inifile
    {
        private const string IniFileName = "DeviceSettings.INI";
        private const string DefaultSection = "COM";

        private string iniFile;

        /// <param name="devicePath">The device folder (device.AbsolutePath).</param>
        public C3_Inifile(string devicePath)
        {
            iniFile = devicePath + @"\" + IniFileName;
        }

        public bool IniFileExists
        {
            get { return File.Exists(iniFile); }
        }

        public string INI_RdStr(string section, string key, string defaultValue)
        {
            return MiscUtils.GetIniFileString(iniFile, section, key, defaultValue);
        }

        /// <summary>
        /// Reads a key of section COM.
        /// </summary>
        public string INI_RdStr(string key, string defaultValue)
        {
            return INI_RdStr(DefaultSection, key, defaultValue);
        }

        /// <summary>
        /// Reads a number; a value that is not a number gives the default.
        /// </summary>
        public int INI_RdInt(string section, string key, int defaultValue)
        {
            int value;
            if (int.TryParse(INI_RdStr(section, key, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                return value;
            return defaultValue;
        }

        /// <summary>
        /// Reads a number of section COM.
        /// </summary>
        public int INI_RdInt(string key, int defaultValue)
        {
            return INI_RdInt(DefaultSection, key, defaultValue);
        }

        public bool INI_WrStr(string section, string key, string value)
        {
            return SafeNativeMethods.WritePrivateProfileString(section, key, value, iniFile);
        }

        public bool INI_WrInt(string section, string key, int value)
        {
            return INI_WrStr(section, key, value.ToString(CultureInfo.InvariantCulture));
        }
    }
}
