using System;

namespace Seldelio.Valmemex.Framework
{
    /// <summary>
    /// A plug-in's translator, registered with <see cref="PluginContainer.RegisterDolmetsch"/> so
    /// that <see cref="PluginManager.Get"/> translates the plug-in's texts through its dictionary.
    /// </summary>
    public class Dolmetsch
    {
        private Dictionaire dictionaire;

        public Dolmetsch(Dictionaire dictionaire)
        {
            this.dictionaire = dictionaire;
        }

        /// <summary>
        /// Returns the dictionary's translation of the key, else the text given.
        /// </summary>
        public string Get(string key, string translation)
        {
            string text = dictionaire.Get(key);
            return String.IsNullOrEmpty(text) ? translation : text;
        }
    }
}
