using System;
using System.Reflection;

namespace Seldelio.Valmemex.Framework
{
    /// <summary>
    /// Base of every plug-in. <see cref="PluginContainer.Load"/> creates each class of a plug-in
    /// assembly whose direct base is Plugin, then calls Create and Initialise.
    /// </summary>
    public class Plugin
    {
        private int id;
        private string name = "";
        private PluginType pluginType = PluginType.Standard;
        private string dataPath = "";
        private string userPath = "";
        private Assembly parentAssembly;
        private PluginContainer pluginContainer;

        #region Properties
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public PluginType PluginType
        {
            get { return pluginType; }
            set { pluginType = value; }
        }

        public string DataPath
        {
            get { return dataPath; }
            set { dataPath = value; }
        }

        public string UserPath
        {
            get { return userPath; }
            set { userPath = value; }
        }

        public Assembly ParentAssembly
        {
            get { return parentAssembly; }
            set { parentAssembly = value; }
        }

        /// <summary>
        /// The container that loaded the plug-in, set by <see cref="Create"/>.
        /// </summary>
        public PluginContainer PluginContainer
        {
            get { return pluginContainer; }
            set { pluginContainer = value; }
        }
        #endregion

        #region Life cycle
        public virtual void Create(PluginContainer pluginContainer, IMessenger messenger)
        {
            this.pluginContainer = pluginContainer;
        }

        public virtual void Initialise(IMessenger messenger)
        {
        }

        /// <summary>
        /// Asked before the program exits; false cancels the exit.
        /// </summary>
        public virtual bool Finalise()
        {
            return true;
        }

        public virtual void Close()
        {
        }

        public virtual void SetLanguage(string languageIsoName)
        {
        }

        public virtual void ShowHelp()
        {
        }

        /// <summary>
        /// Handles a <see cref="FrameworkEventArgs"/> command sent by the host.
        /// </summary>
        public virtual void Request(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
