using System.ComponentModel;
using System.Configuration;

namespace Seldelio.Valmemex.Framework.Framework
{
    /// <summary>
    /// The main window's user settings: language, recent list length, window geometry and pane
    /// state. FrameworkForm reads them on load and writes them back on exit.
    /// </summary>
    public sealed class FrameworkFormSettings : ApplicationSettingsBase
    {
        private static FrameworkFormSettings defaultInstance = ((FrameworkFormSettings)(ApplicationSettingsBase.Synchronized(new FrameworkFormSettings())));

        public static FrameworkFormSettings Default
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

        #region Language and recent projects

        /// <summary>
        /// Two-letter ISO name in lower case, as the language database lists its columns.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("en")]
        public string Language
        {
            get {return ((string)(this["Language"]));}
            set {this["Language"] = value;}
        }

        /// <summary>
        /// Length of File > Recent Projects; the Options dialog offers 4 to 9.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("4")]
        public int maxRecentProjectsList
        {
            get {return ((int)(this["maxRecentProjectsList"]));}
            set {this["maxRecentProjectsList"] = value;}
        }

        #endregion Language and recent projects

        #region Window geometry

        /// <summary>
        /// Device name of the screen the window was on, cut at the first NUL character.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string ScreenName
        {
            get {return ((string)(this["ScreenName"]));}
            set {this["ScreenName"] = value;}
        }

        /// <summary>
        /// Left edge relative to the working area of that screen.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("50")]
        public int LocationX
        {
            get {return ((int)(this["LocationX"]));}
            set {this["LocationX"] = value;}
        }

        /// <summary>
        /// Top edge relative to the working area of that screen.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("50")]
        public int LocationY
        {
            get {return ((int)(this["LocationY"]));}
            set {this["LocationY"] = value;}
        }

        [UserScopedSetting()]
        [DefaultSettingValue("1024")]
        public int Width
        {
            get {return ((int)(this["Width"]));}
            set {this["Width"] = value;}
        }

        [UserScopedSetting()]
        [DefaultSettingValue("768")]
        public int Height
        {
            get {return ((int)(this["Height"]));}
            set {this["Height"] = value;}
        }

        /// <summary>
        /// A FormWindowState as int; 0 is Normal.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("0")]
        public int WindowState
        {
            get {return ((int)(this["WindowState"]));}
            set {this["WindowState"] = value;}
        }

        #endregion Window geometry

        #region Panes

        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool LoggerFormVisible
        {
            get {return ((bool)(this["LoggerFormVisible"]));}
            set {this["LoggerFormVisible"] = value;}
        }

        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool FileFormVisible
        {
            get {return ((bool)(this["FileFormVisible"]));}
            set {this["FileFormVisible"] = value;}
        }

        /// <summary>
        /// DockPanel portions: below 1 a share of the dock panel, from 1 on a size in pixels.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("0.25")]
        public double DockLeftPortion
        {
            get {return ((double)(this["DockLeftPortion"]));}
            set {this["DockLeftPortion"] = value;}
        }

        [UserScopedSetting()]
        [DefaultSettingValue("0.25")]
        public double DockRightPortion
        {
            get {return ((double)(this["DockRightPortion"]));}
            set {this["DockRightPortion"] = value;}
        }

        [UserScopedSetting()]
        [DefaultSettingValue("0.25")]
        public double DockBottomPortion
        {
            get {return ((double)(this["DockBottomPortion"]));}
            set {this["DockBottomPortion"] = value;}
        }

        [UserScopedSetting()]
        [DefaultSettingValue("0.25")]
        public double DockTopPortion
        {
            get {return ((double)(this["DockTopPortion"]));}
            set {this["DockTopPortion"] = value;}
        }

        #endregion Panes
    }
}
