/*
 * Shows one project's name, file, creator, dates and picture, and keeps its label texts in the
 * current language. Setting SelectedProject gives the project to the embedded ItemControl for the
 * name part and fills the read-only boxes here, or blanks them when the value is null. The
 * constructor swaps the designer's English label texts for localized ones as soon as the controls
 * exist. UpdateUI repeats that step and passes the call on to the ItemControl.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Seldelio.Valmemex.Framework
{
	/// <summary>
	/// Shows the details of a project: name, description, file, dates and picture.
	/// </summary>
	public class ProjectControl : System.Windows.Forms.UserControl, IUpdateable
	{
        /// <summary>
        /// Each label has an ID that PluginManager.GetUIText looks up and an English fallback,
        /// which the designer code also uses as the first text.
        /// </summary>
        private const int TEXT_UI_FileName_ID = 362;
        private const string TEXT_UI_FileName = "File";
        private const int TEXT_UI_CreatedBy_ID = 363;
        private const string TEXT_UI_CreatedBy = "Created by";
        private const int TEXT_UI_CreatedOn_ID = 364;
        private const string TEXT_UI_CreatedOn = "Created on";
        private const int TEXT_UI_LastModified_ID = 365;
        private const string TEXT_UI_LastModified = "Modification date";

        /// <summary>
        /// Backing field for SelectedProject; it stays null until a project is assigned.
        /// </summary>
        private Project selectedProject = null;

		private ItemControl itemControlName;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.TextBox textBoxFileName;
		private System.Windows.Forms.TextBox textBoxCreatedBy;
		private System.Windows.Forms.TextBox textBoxCreatedOn;
		private System.Windows.Forms.TextBox textBoxLastModified;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label labelFileName;
		private System.Windows.Forms.Label labelCreatedBy;
		private System.Windows.Forms.Label labelCreatedOn;
		private System.Windows.Forms.Label labelLastModified;
		private System.Windows.Forms.PictureBox pictureBoxProject;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// ProjectControl Constructor 
        /// </summary> 
		public ProjectControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Must run after InitializeComponent, since the labels have to exist.
			UpdateUILocal();
		}

        /// <summary>
        /// Replaces the designer's fallback texts with the texts for the current language, using
        /// the IDs above.
        /// </summary>
        private void UpdateUILocal()
        {
            //labelName: done by ItemControl
            this.labelFileName.Text = PluginManager.GetUIText(TEXT_UI_FileName_ID, TEXT_UI_FileName);
            this.labelCreatedBy.Text = PluginManager.GetUIText(TEXT_UI_CreatedBy_ID, TEXT_UI_CreatedBy);
            this.labelCreatedOn.Text = PluginManager.GetUIText(TEXT_UI_CreatedOn_ID, TEXT_UI_CreatedOn);
            this.labelLastModified.Text = PluginManager.GetUIText(TEXT_UI_LastModified_ID, TEXT_UI_LastModified);
        }

        /// <summary>
        /// UpdateUI method
        /// Is responsible to update all language dependent items
        /// </summary>
        public void UpdateUI()
        {
            // Refreshes this control's own labels, then passes the call to the embedded
            // ItemControl, which handles its own texts.
            UpdateUILocal();

            //update included Item controls
            this.itemControlName.UpdateUI();
        }
        
		/// <summary>
		/// SelectedProject to work with; null empties the boxes.
		/// </summary>
		public Project SelectedProject
		{
			get { return this.selectedProject; }
			set 
			{
				// The ItemControl gets the same value, null included, so the name part and the
				// boxes below always show the same selection.
				this.itemControlName.SelectedItem = value;
				this.selectedProject = value;

				if (selectedProject != null)
				{
					this.textBoxFileName.Text = selectedProject.FileName;
					this.textBoxCreatedBy.Text = selectedProject.CreatedBy;
					this.textBoxCreatedOn.Text = selectedProject.CreatedOn.ToString();
					this.textBoxLastModified.Text = selectedProject.LastModified.ToString();
					// The project owns its picture; the box only shows it.
					this.pictureBoxProject.Image = selectedProject.LargeImage;
				}
				else
				{
					// Every box and the image are cleared, so nothing from a previously shown
					// project stays visible.
					this.textBoxFileName.Text = string.Empty;
					this.textBoxCreatedBy.Text = string.Empty;
					this.textBoxCreatedOn.Text = string.Empty;
					this.textBoxLastModified.Text = string.Empty;
					this.pictureBoxProject.Image = null;
				}
			}
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer's components are released only on an explicit Dispose; the base class
			// then disposes the child controls.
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
            this.textBoxFileName = new System.Windows.Forms.TextBox();
            this.textBoxCreatedBy = new System.Windows.Forms.TextBox();
            this.textBoxCreatedOn = new System.Windows.Forms.TextBox();
            this.textBoxLastModified = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelFileName = new System.Windows.Forms.Label();
            this.labelCreatedBy = new System.Windows.Forms.Label();
            this.labelCreatedOn = new System.Windows.Forms.Label();
            this.labelLastModified = new System.Windows.Forms.Label();
            this.pictureBoxProject = new System.Windows.Forms.PictureBox();
            this.itemControlName = new Seldelio.Valmemex.Framework.ItemControl();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProject)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.textBoxFileName);
            this.panel2.Controls.Add(this.textBoxCreatedBy);
            this.panel2.Controls.Add(this.textBoxCreatedOn);
            this.panel2.Controls.Add(this.textBoxLastModified);
            this.panel2.Location = new System.Drawing.Point(93, 120);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(257, 105);
            this.panel2.TabIndex = 2;
            // 
            // textBoxFileName
            // 
            this.textBoxFileName.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxFileName.Location = new System.Drawing.Point(5, 5);
            this.textBoxFileName.Name = "textBoxFileName";
            this.textBoxFileName.ReadOnly = true;
            this.textBoxFileName.Size = new System.Drawing.Size(247, 20);
            this.textBoxFileName.TabIndex = 0;
            // 
            // textBoxCreatedBy
            // 
            this.textBoxCreatedBy.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxCreatedBy.Location = new System.Drawing.Point(5, 30);
            this.textBoxCreatedBy.Name = "textBoxCreatedBy";
            this.textBoxCreatedBy.ReadOnly = true;
            this.textBoxCreatedBy.Size = new System.Drawing.Size(247, 20);
            this.textBoxCreatedBy.TabIndex = 1;
            // 
            // textBoxCreatedOn
            // 
            this.textBoxCreatedOn.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxCreatedOn.Location = new System.Drawing.Point(5, 55);
            this.textBoxCreatedOn.Name = "textBoxCreatedOn";
            this.textBoxCreatedOn.ReadOnly = true;
            this.textBoxCreatedOn.Size = new System.Drawing.Size(247, 20);
            this.textBoxCreatedOn.TabIndex = 2;
            // 
            // textBoxLastModified
            // 
            this.textBoxLastModified.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxLastModified.Location = new System.Drawing.Point(5, 80);
            this.textBoxLastModified.Name = "textBoxLastModified";
            this.textBoxLastModified.ReadOnly = true;
            this.textBoxLastModified.Size = new System.Drawing.Size(247, 20);
            this.textBoxLastModified.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelFileName);
            this.panel1.Controls.Add(this.labelCreatedBy);
            this.panel1.Controls.Add(this.labelCreatedOn);
            this.panel1.Controls.Add(this.labelLastModified);
            this.panel1.Location = new System.Drawing.Point(0, 120);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(92, 105);
            this.panel1.TabIndex = 1;
            // 
            // labelFileName
            // 
            this.labelFileName.AutoSize = true;
            this.labelFileName.Location = new System.Drawing.Point(5, 8);
            this.labelFileName.Name = "labelFileName";
            this.labelFileName.Size = new System.Drawing.Size(23, 13);
            this.labelFileName.TabIndex = 0;
            this.labelFileName.Text = TEXT_UI_FileName;
            // 
            // labelCreatedBy
            // 
            this.labelCreatedBy.AutoSize = true;
            this.labelCreatedBy.Location = new System.Drawing.Point(5, 33);
            this.labelCreatedBy.Name = "labelCreatedBy";
            this.labelCreatedBy.Size = new System.Drawing.Size(58, 13);
            this.labelCreatedBy.TabIndex = 1;
            this.labelCreatedBy.Text = TEXT_UI_CreatedBy;
            // 
            // labelCreatedOn
            // 
            this.labelCreatedOn.AutoSize = true;
            this.labelCreatedOn.Location = new System.Drawing.Point(5, 58);
            this.labelCreatedOn.Name = "labelCreatedOn";
            this.labelCreatedOn.Size = new System.Drawing.Size(58, 13);
            this.labelCreatedOn.TabIndex = 2;
            this.labelCreatedOn.Text = TEXT_UI_CreatedOn;
            // 
            // labelLastModified
            // 
            this.labelLastModified.AutoSize = true;
            this.labelLastModified.Location = new System.Drawing.Point(5, 83);
            this.labelLastModified.Name = "labelLastModified";
            this.labelLastModified.Size = new System.Drawing.Size(88, 13);
            this.labelLastModified.TabIndex = 3;
            this.labelLastModified.Text = TEXT_UI_LastModified;
            // 
            // pictureBoxProject
            // 
            this.pictureBoxProject.Location = new System.Drawing.Point(98, 230);
            this.pictureBoxProject.Name = "pictureBoxProject";
            this.pictureBoxProject.Size = new System.Drawing.Size(160, 120);
            this.pictureBoxProject.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxProject.TabIndex = 3;
            this.pictureBoxProject.TabStop = false;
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
            // ProjectControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.pictureBoxProject);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.itemControlName);
            this.Name = "ProjectControl";
            this.Size = new System.Drawing.Size(361, 360);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProject)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
		
	}
}
