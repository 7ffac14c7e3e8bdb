namespace Seldelio.Valmemex.Framework
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Reflection;
    using Seldelio.Valmemex.Framework.Localisation;

    /// <summary>
    /// The backtier communication between VALMEMEX and plug-ins.
    /// </summary>
    public sealed class PluginManager
    {
        /// <summary>
        /// Holds at most one container per process, keyed by the current process ID, so every
        /// lookup below resolves to the host registered by this process.
        /// </summary>
        private static Dictionary<int, PluginContainer>
            RegisteredPluginContainers = new Dictionary<int, PluginContainer>();

        private static ValmemexI18n translationBase;

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginManager"/> class.
        /// </summary>
        private PluginManager()
        {
        }

        /// <summary>
        /// Registers a plug-in container.
        /// </summary>
        /// <param name="pluginContainer">The plug-in container to register.</param>
        public static void RegisterPluginContainer(PluginContainer pluginContainer)
        {
            // Dictionary.Add throws ArgumentException if a container is already registered for
            // this process, so a second registration without unregistering first fails.
            int currentProcessId = Process.GetCurrentProcess().Id;
            RegisteredPluginContainers.Add(currentProcessId, pluginContainer);
        }

        /// <summary>
        /// Unregisters a plug-in container.
        /// </summary>
        /// <param name="pluginContainer">The plug-in container to unregister.</param>
        public static void UnRegisterPluginContainer(PluginContainer pluginContainer)
        {
            int currentProcessId = Process.GetCurrentProcess().Id;
            if (RegisteredPluginContainers.ContainsKey(currentProcessId))
            {
                PluginContainer pc = RegisteredPluginContainers[currentProcessId];
                // Only the container that registered may remove the entry; passing any other
                // container leaves the current registration in place.
                if (pc == pluginContainer)
                {
                    RegisteredPluginContainers.Remove(currentProcessId);
                }
            }
        }

        /// <summary>
        /// Opens the Language Database
        /// </summary>
        /// <param name="dataBasePath">Path to database</param>
        /// <returns>true if success</returns>
        public static bool LoadBase(string dataBasePath)
        {
            // Each call replaces the previous translation base, even if opening the new database
            // fails and false is returned.
            translationBase = new ValmemexI18n();
            return translationBase.OpenDatabase(dataBasePath);
        }

        /// <summary>
        /// Requires LoadBase to have been called first, otherwise translationBase is null and this
        /// throws NullReferenceException.
        /// </summary>
        public static void SetLanguage(string languageIsoName)
        {
            translationBase.MdbLanguageIsoName = languageIsoName;
        }

        /// <summary>
        /// Get all avaliable languages
        /// </summary>
        /// <returns>All avaliable languages</returns>
        public static string[] GetLanguages()
        {
            // Like SetLanguage, this throws if LoadBase has not run yet.
            return translationBase.AvailableLanguages;
        }

        /// <summary>
        /// Falls back to defaultValue when no database is loaded or the lookup yields null or
        /// empty, so callers always pass the built-in text.
        /// </summary>
        public static string GetUIText(int ID, string defaultValue)
        {
            if (translationBase == null)
            {
                return defaultValue;
            }

            string trans = translationBase.DbGetGuiStr(ID);

            if (String.IsNullOrEmpty(trans))
            {
                return defaultValue;
            }

            return trans;
        }

        /// <summary>
        /// Same fallback rules as GetUIText, but looks the ID up among constant strings.
        /// </summary>
        public static string GetConstText(int ID, string defaultValue)
        {
            if (translationBase == null)
                return defaultValue;

            string trans = translationBase.DbGetConstStr(ID);
            if (String.IsNullOrEmpty(trans))
                return defaultValue;

            return trans;
        }

        /// <summary>
        /// Same fallback rules as GetUIText, but looks the ID up among message strings.
        /// </summary>
        public static string GetMSGText(int ID, string defaultValue)
        {
            if (translationBase == null)
                return defaultValue;

            string trans = translationBase.DbGetMessageStr(ID);

            if (String.IsNullOrEmpty(trans))
                return defaultValue;

            return trans;
        }

        /// <summary>
        /// Closes the Language Database
        /// </summary>
        /// <returns>void</returns>
        public static void CloseLanguageDataBase()
        {
            // Throws if LoadBase was never called.
            translationBase.CloseDatabase();
        }


        /// <summary>
        /// Returns the translation of a string if a translation exists
        /// This translation is stored in Xml-file for each plug-in
        /// </summary>
        /// <param name="key">A key for the translation, use the string to be translated.</param>
        /// <param name="translation">A string to translate from.</param>
        /// <returns>Translated string</returns>
        public static string Get(string key, string translation)
        {
            int currentProcessId = Process.GetCurrentProcess().Id;
            if (RegisteredPluginContainers.ContainsKey(currentProcessId))
            {
                PluginContainer pc = RegisteredPluginContainers[currentProcessId];
                // GetCallingAssembly returns the assembly that called Get, so the container can
                // choose that plug-in's own translation file.
                System.Reflection.Assembly caller = System.Reflection.Assembly.GetCallingAssembly();
                return pc.Get(caller, key, translation);
            }
            else
                return translation;
        }

        /// <summary>
        /// Logging is silently dropped while no container is registered for this process.
        /// </summary>
        public static void Log(string text, LogLevel level)
        {
            int currentProcessId = Process.GetCurrentProcess().Id;
            if (RegisteredPluginContainers.ContainsKey(currentProcessId))
            {
                PluginContainer pc = RegisteredPluginContainers[currentProcessId];
                pc.Log(text, level);
            }
        }

        /// <summary>
        /// Writes text into the log file.
        /// </summary>
        /// <param name="text">The text to log.</param>
        public static void Log(string text)
        {
            int currentProcessId = Process.GetCurrentProcess().Id;
            if (RegisteredPluginContainers.ContainsKey(currentProcessId))
            {
                PluginContainer pc = RegisteredPluginContainers[currentProcessId];
                pc.Log(text);
            }
        }

        /// <summary>
        /// Gets the current plug-in.
        /// </summary>
        /// <returns>The current plug-in.</returns>
        public static Plugin GetCurrentPlugin()
        {
            int currentProcessId = Process.GetCurrentProcess().Id;
            if (RegisteredPluginContainers.ContainsKey(currentProcessId))
            {
                PluginContainer pc = RegisteredPluginContainers[currentProcessId];
                // The calling assembly identifies which plug-in is asking; null is returned when
                // no container is registered.
                System.Reflection.Assembly caller = System.Reflection.Assembly.GetCallingAssembly();
                return pc.GetCurrentPlugin(caller);
            }
            else
                return null;
        }
    }
}
