using System;
using System.Windows.Forms;

using WeifenLuo.WinFormsUI.Docking;

namespace Seldelio.Valmemex.Framework
{
    /// <summary>
    /// Base of the documents a provider plug-in opens for a device. While a document is visible,
    /// FrameworkForm merges its DeviceMenuItems into the Device menu and attaches its print
    /// handlers to the File menu.
    /// </summary>
    public class DocumentForm : DockContent
    {
        #region Fields

        private Device device;
        private Plugin plugin;
        private bool isSaved;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The device this document shows.
        /// </summary>
        public Device Device
        {
            get {return device;}
            set {device = value;}
        }

        /// <summary>
        /// The plug-in that opened this document.
        /// </summary>
        public Plugin Plugin
        {
            get {return plugin;}
            set {plugin = value;}
        }

        /// <summary>
        /// True after the document's last save succeeded.
        /// </summary>
        public bool IsSaved
        {
            get {return isSaved;}
            set {isSaved = value;}
        }

        /// <summary>
        /// The document's own tool strip, or null when it has none.
        /// </summary>
        public virtual ToolStrip FileToolStrip
        {
            get {return null;}
        }

        /// <summary>
        /// Items shown in the host's Device menu while the document is visible, or null.
        /// </summary>
        public virtual ToolStripItemCollection DeviceMenuItems
        {
            get {return null;}
        }

        /// <summary>
        /// Click handler for File > Page setup while the document is visible, or null.
        /// </summary>
        public virtual EventHandler PageSetupEventHandler
        {
            get {return null;}
        }

        /// <summary>
        /// Click handler for File > Print Preview while the document is visible, or null.
        /// </summary>
        public virtual EventHandler PrintPreviewEventHandler
        {
            get {return null;}
        }

        /// <summary>
        /// Click handler for File > Print while the document is visible, or null.
        /// </summary>
        public virtual EventHandler PrintEventHandler
        {
            get {return null;}
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Re-reads every language dependent text; documents override it.
        /// </summary>
        public virtual void UpdateUI()
        {
        }

        #endregion Methods
    }
}
