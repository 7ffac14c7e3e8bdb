/*
 * Shows an exception's stack trace in a modal dialog, from which the user can mail it as a report
 * or just close it. The static Show method creates the form, puts the stack into a read-only text
 * box, blocks in ShowDialog and disposes the form afterwards. Both buttons end in Close, which
 * returns control to Show. The Send handler first copies the text box into a mail body and hands
 * the message to an SMTP server on the local machine. The constructor builds the controls and then
 * replaces their designer texts through PluginManager.GetUIText, and UpdateUI repeats that lookup
 * on demand.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;

using System.Net.Mail;

namespace Seldelio.Valmemex.Framework
{
    /// <summary>
    /// ExceptionForm
    /// </summary>
    public class ExceptionForm : System.Windows.Forms.Form, IUpdateable
    {
        // TextId=TEXT_UI_XXX
        private const int TEXT_UI_ExceptionFormName_ID = 320;
        /// <summary>
        /// Each _ID constant pairs with the string after it, and UpdateUILocal passes both to
        /// PluginManager.GetUIText. InitializeComponent also uses the strings as the controls'
        /// first texts.
        /// </summary>
        private const string TEXT_UI_ExceptionFormName = "Exception !";
        private const int TEXT_UI_LabelTitle_ID = 321;
        private const string TEXT_UI_LabelTitle = "An exception occured in the application";
        private const int TEXT_UI_LabelSend_ID = 322;
        private const string TEXT_UI_LabelSend = "Send error report to Seldelio Fennotor";
        private const int TEXT_UI_ButtonSend_ID = 323;
        private const string TEXT_UI_ButtonSend = "Send";
        private const int TEXT_UI_ButtonClose_ID = 324;
        private const string TEXT_UI_ButtonClose = "Close";

        /// <summary>
        /// Created and laid out in InitializeComponent and retitled by UpdateUILocal.
        /// </summary>
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonSend;
        private System.Windows.Forms.Label    labelTitle;
        private System.Windows.Forms.TextBox  textBoxStack;
        private System.Windows.Forms.Label    labelSend;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public ExceptionForm()
        {
            InitializeComponent();
            this.UpdateUILocal();
        }

        /// <summary>
        /// Call this function to display an exception.
        /// </summary>
        /// <param name="exception"></param>
        public static void Show( Exception exception )
        {
            // A null argument throws before any form is created.
            if (exception == null)
                throw new ArgumentNullException("exception");

            // Show dialog with exception Stack
            ExceptionForm form = new ExceptionForm();
            // Exception.StackTrace is null for an exception that was never thrown, which leaves
            // the box empty.
            form.textBoxStack.Text = exception.StackTrace;
            // Modal: the caller is blocked until the dialog closes.
            form.ShowDialog();
            // A form shown with ShowDialog is not disposed when it closes, so it is released here
            // once the dialog has returned.
            form.Dispose();
            return;
        }

        /// <summary>
        /// The mail body is built from the text box, not from an Exception object, so it holds
        /// whatever Show put there, or nothing.
        /// </summary>
        private void buttonSend_Click( object sender, EventArgs e )
        {
            // Create mail message
            MailMessage msg = new MailMessage();

            // Built from the Windows user and domain names, e.g. user "jdoe" in domain "LAB" gives
            // "jdoe@LAB".
            msg.From = new MailAddress(Environment.UserName + "@" + Environment.UserDomainName);
            msg.To.Add(new MailAddress("error-reports@vendor.example"));

            msg.Subject = "Exception report";

            // The body holds two stacks: Environment.StackTrace is the stack of this click handler
            // at send time, followed by the displayed exception stack.
            msg.Body = "StackTrace:" + Environment.NewLine;
            msg.Body += Environment.StackTrace + Environment.NewLine;
            msg.Body += "Exception Stack:" + Environment.NewLine;
            msg.Body += textBoxStack.Text;

            // Create smtp client
            SmtpClient smtp = new SmtpClient();
            // Uses an SMTP server on the local machine, on SmtpClient's default port 25 unless
            // configuration sets another.
            smtp.Host = "localhost";

            // A send failure is reported in a message box, and the dialog closes either way.
            try
            {
                // The send is synchronous, so the dialog's UI thread waits here until the server
                // accepts the message or the call throws.
                smtp.Send(msg);
            }
            catch ( Exception exc )
            {
                // Only the exception's message is shown, without its type or stack.
                MessageBox.Show(exc.Message);
            }
            // Placed after the try block, so the message and client are disposed both after a
            // successful send and after a caught failure.
            msg.Dispose();
            smtp.Dispose();

            // Closing the modal dialog makes ShowDialog in Show return, and Show then disposes the
            // form.
            this.Close();
            return;
        }

        private void buttonClose_Click( object sender, EventArgs e )
        {
            this.Close();
            return;
        }

        /// <summary>
        /// InitializeComponent must have run first, since this writes to the controls it creates.
        /// </summary>
        private void UpdateUILocal()
        {
            // Textboxes and Buttons
            this.Text = PluginManager.GetUIText(ExceptionForm.TEXT_UI_ExceptionFormName_ID, ExceptionForm.TEXT_UI_ExceptionFormName);
            this.labelTitle.Text = PluginManager.GetUIText(ExceptionForm.TEXT_UI_LabelTitle_ID, ExceptionForm.TEXT_UI_LabelTitle);
            this.labelSend.Text = PluginManager.GetUIText(ExceptionForm.TEXT_UI_LabelSend_ID, ExceptionForm.TEXT_UI_LabelSend);
            this.buttonSend.Text = PluginManager.GetUIText(ExceptionForm.TEXT_UI_ButtonSend_ID, ExceptionForm.TEXT_UI_ButtonSend);
            this.buttonClose.Text = PluginManager.GetUIText(ExceptionForm.TEXT_UI_ButtonClose_ID, ExceptionForm.TEXT_UI_ButtonClose);
        }

        /// <summary>
        /// IUpdateable implementation
        /// </summary>
        public void UpdateUI()
        {
            // Lets a caller holding the form as IUpdateable refresh its texts, for example after
            // the UI language changes.
            this.UpdateUILocal();
        }

        /// <summary>
        /// Disposes the components container, if one was created, before the base form releases its
        /// own controls.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region InitializeComponent
        /// <summary>
        /// The anchors keep both buttons at the bottom right and let the stack box grow with the
        /// window.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExceptionForm));
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonSend = new System.Windows.Forms.Button();
            this.labelTitle = new System.Windows.Forms.Label();
            this.textBoxStack = new System.Windows.Forms.TextBox();
            this.labelSend = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.Location = new System.Drawing.Point(433, 199);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(85, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = TEXT_UI_ButtonClose;
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonSend
            // 
            this.buttonSend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSend.Location = new System.Drawing.Point(334, 199);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(85, 23);
            this.buttonSend.TabIndex = 1;
            this.buttonSend.Text = TEXT_UI_ButtonSend;
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // labelTitle
            // 
            this.labelTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.78182F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.Location = new System.Drawing.Point(12, 9);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(506, 20);
            this.labelTitle.TabIndex = 2;
            this.labelTitle.Text = "An exception occurred in the application";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // textBoxStack
            // 
            this.textBoxStack.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxStack.Location = new System.Drawing.Point(12, 36);
            this.textBoxStack.Multiline = true;
            this.textBoxStack.Name = "textBoxStack";
            this.textBoxStack.ReadOnly = true;
            this.textBoxStack.Size = new System.Drawing.Size(506, 157);
            this.textBoxStack.TabIndex = 3;
            // 
            // labelSend
            // 
            this.labelSend.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSend.Location = new System.Drawing.Point(12, 204);
            this.labelSend.Name = "labelSend";
            this.labelSend.Size = new System.Drawing.Size(316, 13);
            this.labelSend.TabIndex = 4;
            this.labelSend.Text = "Send error report to Seldelio Fennotor ";
            this.labelSend.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ExceptionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(529, 230);
            this.Controls.Add(this.labelSend);
            this.Controls.Add(this.textBoxStack);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.buttonSend);
            this.Controls.Add(this.buttonClose);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ExceptionForm";
            this.Text = TEXT_UI_ExceptionFormName;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
