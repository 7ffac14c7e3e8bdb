using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Seldelio.Valmemex.Framework
{
    /// <summary>
    /// The Log pane: one line per message, newest at the bottom, errors marked.
    /// </summary>
    public class LoggerForm : PluginForm
    {
        #region Text

        /// <summary>
        /// UI text IDs with English fallbacks, passed to PluginManager.GetUIText.
        /// </summary>
        private const int TEXT_UI_LoggerFormName_ID = 300;
        private const string TEXT_UI_LoggerFormName = "Log";
        private const int TEXT_UI_Error_ID = 301;
        private const string TEXT_UI_Error = "Error";

        #endregion Text

        #region Fields

        private string errorText = TEXT_UI_Error;
        private System.Windows.Forms.ListBox listBoxLog;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion Fields

        #region Constructor

        public LoggerForm()
        {
            InitializeComponent();
            UpdateUILocal();
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Adds a normal message.
        /// </summary>
        public void Log(string text)
        {
            Log(text, LogLevel.Normal);
        }

        /// <summary>
        /// Adds a message with the time of day; an error line carries the Error word. Calls from
        /// other threads are passed to the UI thread.
        /// </summary>
        public void Log(string text, LogLevel level)
        {
            if (listBoxLog.InvokeRequired)
            {
                listBoxLog.BeginInvoke(new Action<string, LogLevel>(Log), text, level);
                return;
            }

            string line = DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture) + "  ";
            if (level == LogLevel.Error)
                line += errorText + ": ";
            line += text;

            listBoxLog.Items.Add(line);
            // Keeps the newest line in view.
            listBoxLog.TopIndex = listBoxLog.Items.Count - 1;
        }

        private void UpdateUILocal()
        {
            this.Text = this.TabText = PluginManager.GetUIText(TEXT_UI_LoggerFormName_ID, TEXT_UI_LoggerFormName);
            errorText = PluginManager.GetUIText(TEXT_UI_Error_ID, TEXT_UI_Error);
        }

        public override void UpdateUI()
        {
            UpdateUILocal();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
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
            this.listBoxLog = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // listBoxLog
            // 
            this.listBoxLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxLog.HorizontalScrollbar = true;
            this.listBoxLog.IntegralHeight = false;
            this.listBoxLog.Location = new System.Drawing.Point(0, 0);
            this.listBoxLog.Name = "listBoxLog";
            this.listBoxLog.Size = new System.Drawing.Size(292, 266);
            this.listBoxLog.TabIndex = 0;
            // 
            // LoggerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.listBoxLog);
            this.Name = "LoggerForm";
            this.TabText = TEXT_UI_LoggerFormName;
            this.Text = TEXT_UI_LoggerFormName;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
