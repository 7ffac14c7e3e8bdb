/*
 * Shows the details of one AttachedFile in a WinForms user control: an embedded ItemControl shows
 * the item itself, and read-only text boxes show the group name, file size and modification date.
 * Label texts come from PluginManager.GetUIText, using a numeric text id and an English fallback.
 * They are set once in the constructor and again on each UpdateUI call, which also passes the
 * update on to the ItemControl. Assigning SelectedAttachedFile hands the item to the ItemControl
 * and fills the text boxes from it.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Seldelio.Valmemex.Framework
{
	/// <summary>
	/// Shows the details of an attached file.
	/// </summary>
	public class AttachedFileControl : System.Windows.Forms.UserControl, IUpdateable
	{
        /// <summary>
        /// Each text id is paired with the fallback string that follows it; the group and
        /// modification-date fallbacks are also the designer's starting label texts.
        /// </summary>
        private const int TEXT_UI_Group_ID = 502;
        private const string TEXT_UI_Group = "Group";

        private const int TEXT_UI_FileSize_ID = 680;
        private const string TEXT_UI_FileSize = "File size";

        private const int TEXT_UI_LastWriteTime_ID = 681;
        private const string TEXT_UI_LastWriteTime = "Modification date";

        private AttachedFile selectedAttachedFile = null;

		private ItemControl itemControlName;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.TextBox textBoxFirmware;
		private System.Windows.Forms.TextBox textBoxLastWriteTime;
		private System.Windows.Forms.TextBox textBoxGroup;
		private System.Windows.Forms.TextBox textBoxFileSize;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label labelFirmware;
		private System.Windows.Forms.Label labelLastWriteAccess;
		private System.Windows.Forms.Label labelGroup;
		private System.Windows.Forms.Label labelFileSize;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// AttachedFileControl Constructor 
        /// </summary> 
		public AttachedFileControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Must follow InitializeComponent, because the labels exist only after it runs.
			UpdateUILocal();
		}

        private void UpdateUILocal()
        {
            //labelName: done by ItemControl
                
            this.labelGroup.Text = PluginManager.GetUIText(TEXT_UI_Group_ID, TEXT_UI_Group);
            this.labelFileSize.Text = PluginManager.GetUIText(TEXT_UI_FileSize_ID, TEXT_UI_FileSize);
            this.labelLastWriteAccess.Text = PluginManager.GetUIText(TEXT_UI_LastWriteTime_ID, TEXT_UI_LastWriteTime);
        }

        /// <summary>
        /// UpdateUI method
        /// Is responsible to update all language dependent items
        /// </summary>
        public void UpdateUI()
        {
            // The ItemControl is updated separately because it handles its own labels.
            UpdateUILocal();

            //update included Item controls
            this.itemControlName.UpdateUI();
        }
        
		/// <summary>
		/// SelectedAttachedFile to work with
		/// </summary>
		public AttachedFile SelectedAttachedFile
		{
			get { return this.selectedAttachedFile; }
			set 
			{
				this.itemControlName.SelectedItem = value;
				this.selectedAttachedFile = value;

				// Assigning null leaves the text boxes untouched, so they keep the values of the
				// previous file.
				if (selectedAttachedFile != null)
				{
					this.textBoxGroup.Text = selectedAttachedFile.Group.Name;
					// The '#' placeholders plus group separators use the current culture, so in
					// en-US 1234567 gives "1,234,567"; since '#' digits are optional, a size of 0
					// gives an empty string.
					this.textBoxFileSize.Text = selectedAttachedFile.FileSize.ToString("###,###,###,###,###,###");
					// The parameterless ToString uses the current culture's default date and time
					// pattern.
					this.textBoxLastWriteTime.Text = selectedAttachedFile.LastWriteTime.ToString();
				}
			}
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; base.Dispose takes care of the child
			// controls.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.panel2 = new System.Windows.Forms.Panel();
            this.textBoxFirmware = new System.Windows.Forms.TextBox();
            this.textBoxLastWriteTime = new System.Windows.Forms.TextBox();
            this.textBoxGroup = new System.Windows.Forms.TextBox();
            this.textBoxFileSize = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelFirmware = new System.Windows.Forms.Label();
            this.labelLastWriteAccess = new System.Windows.Forms.Label();
            this.labelGroup = new System.Windows.Forms.Label();
            this.labelFileSize = new System.Windows.Forms.Label();
            this.itemControlName = new Seldelio.Valmemex.Framework.ItemControl();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.textBoxFirmware);
            this.panel2.Controls.Add(this.textBoxLastWriteTime);
            this.panel2.Controls.Add(this.textBoxGroup);
            this.panel2.Controls.Add(this.textBoxFileSize);
            this.panel2.Location = new System.Drawing.Point(93, 120);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(257, 110);
            this.panel2.TabIndex = 8;
            // 
            // textBoxFirmware
            // 
            this.textBoxFirmware.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxFirmware.Location = new System.Drawing.Point(5, 83);
            this.textBoxFirmware.Name = "textBoxFirmware";
            this.textBoxFirmware.ReadOnly = true;
            this.textBoxFirmware.Size = new System.Drawing.Size(247, 20);
            this.textBoxFirmware.TabIndex = 6;
            this.textBoxFirmware.Visible = false;
            // 
            // textBoxLastWriteTime
            // 
            this.textBoxLastWriteTime.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxLastWriteTime.Location = new System.Drawing.Point(5, 55);
            this.textBoxLastWriteTime.Name = "textBoxLastWriteTime";
            this.textBoxLastWriteTime.ReadOnly = true;
            this.textBoxLastWriteTime.Size = new System.Drawing.Size(247, 20);
            this.textBoxLastWriteTime.TabIndex = 5;
            // 
            // textBoxGroup
            // 
            this.textBoxGroup.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxGroup.Location = new System.Drawing.Point(5, 5);
            this.textBoxGroup.Name = "textBoxGroup";
            this.textBoxGroup.ReadOnly = true;
            this.textBoxGroup.Size = new System.Drawing.Size(247, 20);
            this.textBoxGroup.TabIndex = 2;
            // 
            // textBoxFileSize
            // 
            this.textBoxFileSize.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxFileSize.Location = new System.Drawing.Point(5, 30);
            this.textBoxFileSize.Name = "textBoxFileSize";
            this.textBoxFileSize.ReadOnly = true;
            this.textBoxFileSize.Size = new System.Drawing.Size(247, 20);
            this.textBoxFileSize.TabIndex = 4;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelFirmware);
            this.panel1.Controls.Add(this.labelLastWriteAccess);
            this.panel1.Controls.Add(this.labelGroup);
            this.panel1.Controls.Add(this.labelFileSize);
            this.panel1.Location = new System.Drawing.Point(0, 120);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(92, 110);
            this.panel1.TabIndex = 7;
            // 
            // labelFirmware
            // 
            this.labelFirmware.AutoSize = true;
            this.labelFirmware.Location = new System.Drawing.Point(3, 83);
            this.labelFirmware.Name = "labelFirmware";
            this.labelFirmware.Size = new System.Drawing.Size(49, 13);
            this.labelFirmware.TabIndex = 5;
            this.labelFirmware.Text = "Firmware";
            this.labelFirmware.Visible = false;
            // 
            // labelLastWriteAccess
            // 
            this.labelLastWriteAccess.AutoSize = true;
            this.labelLastWriteAccess.Location = new System.Drawing.Point(5, 58);
            this.labelLastWriteAccess.Name = "labelLastWriteAccess";
            this.labelLastWriteAccess.Size = new System.Drawing.Size(88, 13);
            this.labelLastWriteAccess.TabIndex = 4;
            this.labelLastWriteAccess.Text = TEXT_UI_LastWriteTime;
            // 
            // labelGroup
            // 
            this.labelGroup.AutoSize = true;
            this.labelGroup.Location = new System.Drawing.Point(5, 8);
            this.labelGroup.Name = "labelGroup";
            this.labelGroup.Size = new System.Drawing.Size(36, 13);
            this.labelGroup.TabIndex = 1;
            this.labelGroup.Text = TEXT_UI_Group;
            // 
            // labelFileSize
            // 
            this.labelFileSize.AutoSize = true;
            this.labelFileSize.Location = new System.Drawing.Point(5, 33);
            this.labelFileSize.Name = "labelFileSize";
            this.labelFileSize.Size = new System.Drawing.Size(27, 13);
            this.labelFileSize.TabIndex = 3;
            this.labelFileSize.Text = "Size";
            // 
            // itemControlName
            // 
            this.itemControlName.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.itemControlName.Location = new System.Drawing.Point(0, 0);
            this.itemControlName.Name = "itemControlName";
            this.itemControlName.SelectedItem = null;
            this.itemControlName.Size = new System.Drawing.Size(350, 120);
            this.itemControlName.TabIndex = 0;
            // 
            // AttachedFileControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.itemControlName);
            this.Name = "AttachedFileControl";
            this.Size = new System.Drawing.Size(361, 249);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
		
	}
}
