/*
 * Shows one group: its name and description through an embedded ItemControl, a read-only device
 * count and the group's picture. Assigning SelectedGroup fills all three, and UpdateUI reloads the
 * language-dependent label text from PluginManager, both here and in the embedded control. The
 * count is worked out when the group is assigned, so it does not follow later changes to the
 * project.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Seldelio.Valmemex.Framework
{
	/// <summary>
	/// Shows the details of a device group: name, description, number of devices and picture.
	/// </summary>
	public class GroupControl : System.Windows.Forms.UserControl, IUpdateable
	{
        /// <summary>
        /// Id for the PluginManager text lookup; the string below is the fallback and also the
        /// designer's initial label text.
        /// </summary>
        private const int TEXT_UI_DeviceCount_ID = 366;
        private const string TEXT_UI_DeviceCount = "Devices";

        private Group selectedGroup = null;

		private ItemControl itemControlName;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.TextBox textBoxDeviceCount;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label labelDeviceCount;
		private System.Windows.Forms.PictureBox pictureBoxGroup;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// GroupControl Constructor 
        /// </summary> 
		public GroupControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Must run after InitializeComponent, since the labels have to exist.
			UpdateUILocal();
		}

        private void UpdateUILocal()
        {
            //labelName: done by ItemControl
            this.labelDeviceCount.Text = PluginManager.GetUIText(TEXT_UI_DeviceCount_ID, TEXT_UI_DeviceCount);
        }

        /// <summary>
        /// UpdateUI method
        /// Is responsible to update all language dependent items
        /// </summary>
        public void UpdateUI()
        {
            UpdateUILocal();

            //update included Item controls
            this.itemControlName.UpdateUI();
        }
        
		/// <summary>
		/// SelectedGroup to work with; null empties the boxes.
		/// </summary>
		public Group SelectedGroup
		{
			get { return this.selectedGroup; }
			set 
			{
				// ItemControl takes the group as a plain Item for its name and description.
				this.itemControlName.SelectedItem = value;
				this.selectedGroup = value;

				if (selectedGroup != null)
				{
					// The devices are counted through the project the group's set belongs to.
					Project project = (selectedGroup.ParentSet != null) ? selectedGroup.ParentSet.Project : null;
					// A group whose set is not attached to a project shows an empty count rather
					// than zero.
					this.textBoxDeviceCount.Text = (project != null) ? project.GetDevices(selectedGroup).Count.ToString() : string.Empty;
					// The group owns its picture; the box only shows it.
					this.pictureBoxGroup.Image = selectedGroup.LargeImage;
				}
				else
				{
					// Null clears both fields so that no count or picture of a previous group
					// stays visible.
					this.textBoxDeviceCount.Text = string.Empty;
					this.pictureBoxGroup.Image = null;
				}
			}
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is disposed only on explicit disposal, not when called from
			// a finalizer.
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
            this.textBoxDeviceCount = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelDeviceCount = new System.Windows.Forms.Label();
            this.pictureBoxGroup = new System.Windows.Forms.PictureBox();
            this.itemControlName = new Seldelio.Valmemex.Framework.ItemControl();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxGroup)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.textBoxDeviceCount);
            this.panel2.Location = new System.Drawing.Point(93, 120);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(257, 30);
            this.panel2.TabIndex = 2;
            // 
            // textBoxDeviceCount
            // 
            this.textBoxDeviceCount.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDeviceCount.Location = new System.Drawing.Point(5, 5);
            this.textBoxDeviceCount.Name = "textBoxDeviceCount";
            this.textBoxDeviceCount.ReadOnly = true;
            this.textBoxDeviceCount.Size = new System.Drawing.Size(247, 20);
            this.textBoxDeviceCount.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelDeviceCount);
            this.panel1.Location = new System.Drawing.Point(0, 120);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(92, 30);
            this.panel1.TabIndex = 1;
            // 
            // labelDeviceCount
            // 
            this.labelDeviceCount.AutoSize = true;
            this.labelDeviceCount.Location = new System.Drawing.Point(5, 8);
            this.labelDeviceCount.Name = "labelDeviceCount";
            this.labelDeviceCount.Size = new System.Drawing.Size(46, 13);
            this.labelDeviceCount.TabIndex = 0;
            this.labelDeviceCount.Text = TEXT_UI_DeviceCount;
            // 
            // pictureBoxGroup
            // 
            this.pictureBoxGroup.Location = new System.Drawing.Point(98, 155);
            this.pictureBoxGroup.Name = "pictureBoxGroup";
            this.pictureBoxGroup.Size = new System.Drawing.Size(160, 120);
            this.pictureBoxGroup.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxGroup.TabIndex = 3;
            this.pictureBoxGroup.TabStop = false;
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
            // GroupControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.pictureBoxGroup);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.itemControlName);
            this.Name = "GroupControl";
            this.Size = new System.Drawing.Size(361, 285);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxGroup)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
		
	}
}
