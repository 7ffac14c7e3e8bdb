using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;

namespace Seldelio.Valmemex.Framework.Framework
{
    /// <summary>
    /// The user's recent projects, most recent first, as FrameworkForm keeps them.
    /// </summary>
    public sealed class ProjectSettings : ApplicationSettingsBase
    {
        private static ProjectSettings defaultInstance = ((ProjectSettings)(ApplicationSettingsBase.Synchronized(new ProjectSettings())));

        public static ProjectSettings Default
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
        /// Null until the first project is listed; empty slots are stored as null entries.
        /// </summary>
        [UserScopedSetting()]
        public StringCollection RecentProjects
        {
            get {return ((StringCollection)(this["RecentProjects"]));}
            set {this["RecentProjects"] = value;}
        }
    }
}
