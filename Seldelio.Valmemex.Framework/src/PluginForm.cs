using System;
using System.Windows.Forms;

using WeifenLuo.WinFormsUI.Docking;

namespace Seldelio.Valmemex.Framework
{
    /// <summary>
    /// Base of the host's panes (Devices, Documents, Properties, Network, Log). A pane lives for
    /// the whole session and is toggled from the View menu, so closing it only hides it.
    /// </summary>
    public class PluginForm : DockContent
    {
        #region Constructor

        public PluginForm()
        {
            // Closing a pane hides it; FrameworkForm keeps the instance and shows it again.
            this.HideOnClose = true;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// The pane's own tool strip, or null when it has none.
        /// </summary>
        public virtual ToolStrip FileToolStrip
        {
            get {return null;}
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Re-reads every language dependent text; the panes override it.
        /// </summary>
        public virtual void UpdateUI()
        {
        }

        #endregion Methods
    }
}
