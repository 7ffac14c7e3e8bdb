/*
 * Shows plug-in loading progress in a small window with no control box, acting as the messenger
 * for PluginContainer.Load. Setting Title, Message or Value updates a label or the progress bar
 * and repaints that control at once through Refresh. Message also copies each text to
 * PluginManager.Log. Value clamps every number to the progress bar's range before storing it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Seldelio.Valmemex.Framework
{
    /// <summary>
    /// Shown while the plug-ins load; as the messenger of PluginContainer.Load it shows each
    /// message at once and passes it on to the Log pane.
    /// </summary>
    public class SplashForm : System.Windows.Forms.Form, IMessenger
    {
        #region Fields

        /// <summary>
        /// Last value given to the bar after clamping; the Value getter returns this field, not
        /// progressBar.Value.
        /// </summary>
        private int value;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.ProgressBar progressBar;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion Fields

        #region Constructor

        public SplashForm()
        {
            InitializeComponent();
        }

        #endregion Constructor

        #region IMessenger Members

        public string Title
        {
            get {return labelTitle.Text;}
            set
            {
                labelTitle.Text = value;
                // Repainted at once, like Message, so the new title is visible before the caller's
                // next loading step runs.
                labelTitle.Refresh();
            }
        }

        /// <summary>
        /// Painted at once, since the caller keeps the UI thread busy while it loads.
        /// </summary>
        public string Message
        {
            get {return labelMessage.Text;}
            set
            {
                labelMessage.Text = value;
                labelMessage.Refresh();
                // Each message also goes to the log, so the log keeps the whole sequence while the
                // label shows only the latest one.
                PluginManager.Log(value);
            }
        }

        /// <summary>
        /// Progress in percent; values outside 0..100 are clipped.
        /// </summary>
        public int Value
        {
            get {return this.value;}
            set
            {
                // Clamping is needed because assigning ProgressBar.Value outside Minimum..Maximum
                // throws. With the default range 0..100, 150 becomes Math.Min(100, 150) = 100 and
                // -5 becomes Math.Max(0, -5) = 0.
                this.value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, value));
                progressBar.Value = this.value;
                progressBar.Refresh();
            }
        }

        #endregion IMessenger Members

        #region Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The designer container is disposed only on an explicit Dispose; when called from the
            // finalizer, only the base cleanup runs.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion Methods

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelMessage = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.Location = new System.Drawing.Point(12, 20);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(396, 30);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = FrameworkForm.ValmemexProductName;
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelMessage
            // 
            this.labelMessage.AutoEllipsis = true;
            this.labelMessage.Location = new System.Drawing.Point(12, 70);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(396, 40);
            this.labelMessage.TabIndex = 1;
            this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 120);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(396, 12);
            this.progressBar.TabIndex = 2;
            // 
            // SplashForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(420, 150);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.ControlBox = false;
            this.Name = "SplashForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = FrameworkForm.ValmemexProductName;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
