/*
 * Displays a project item's name and description in two read-only text boxes, with labels
 * translated through PluginManager.GetUIText. The constructor builds the controls first and then
 * sets the label texts, and UpdateUI repeats that step after a language change; GroupControl calls
 * it through its own UpdateUI. Setting SelectedItem copies the texts only once, so a later rename
 * of the item is not shown until the item is assigned again.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Seldelio.Valmemex.Framework
{
	/// <summary>
	/// Shows the name and description of a project item; the other property controls embed it.
	/// </summary>
	public class ItemControl : System.Windows.Forms.UserControl, IUpdateable
	{
        /// <summary>
        /// Each ID is passed to PluginManager.GetUIText together with the English text after it.
        /// </summary>
        private const int TEXT_UI_Name_ID = 360;
        /// <summary>
        /// Also the label's first text in InitializeComponent, which UpdateUILocal replaces in the
        /// constructor.
        /// </summary>
        private const string TEXT_UI_Name = "Name";
        private const int TEXT_UI_Description_ID = 361;
        private const string TEXT_UI_Description = "Description";

        private Item selectedItem = null;

		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.TextBox textBoxDescription;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// ItemControl Constructor 
        /// </summary> 
		public ItemControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Must follow InitializeComponent, because the labels it writes are created there.
			UpdateUILocal();
		}

        private void UpdateUILocal()
        {
            this.labelName.Text = PluginManager.GetUIText(TEXT_UI_Name_ID, TEXT_UI_Name);
            this.labelDescription.Text = PluginManager.GetUIText(TEXT_UI_Description_ID, TEXT_UI_Description);
        }

        /// <summary>
        /// UpdateUI method
        /// Is responsible to update all language dependent items
        /// </summary>
        public void UpdateUI()
        {
            UpdateUILocal();
        }

		/// <summary>
		/// SelectedItem to show; null empties both boxes.
		/// </summary>
		public Item SelectedItem
		{
			get { return this.selectedItem; }
			set 
			{
				this.selectedItem = value;

				if (selectedItem != null)
				{
					this.textBoxName.Text = selectedItem.Name;
					this.textBoxDescription.Text = selectedItem.Description;
				}
				else
				{
					// Null empties both boxes, so no text of the item shown before remains.
					this.textBoxName.Text = string.Empty;
					this.textBoxDescription.Text = string.Empty;
				}
			}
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.labelName = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(5, 8);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(35, 13);
            this.labelName.TabIndex = 0;
            this.labelName.Text = TEXT_UI_Name;
            // 
            // labelDescription
            // 
            this.labelDescription.AutoSize = true;
            this.labelDescription.Location = new System.Drawing.Point(5, 33);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(60, 13);
            this.labelDescription.TabIndex = 2;
            this.labelDescription.Text = TEXT_UI_Description;
            // 
            // textBoxName
            // 
            this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxName.Location = new System.Drawing.Point(98, 5);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.ReadOnly = true;
            this.textBoxName.Size = new System.Drawing.Size(247, 20);
            this.textBoxName.TabIndex = 1;
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDescription.Location = new System.Drawing.Point(98, 30);
            this.textBoxDescription.Multiline = true;
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.ReadOnly = true;
            this.textBoxDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxDescription.Size = new System.Drawing.Size(247, 85);
            this.textBoxDescription.TabIndex = 3;
            // 
            // ItemControl
            // 
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.textBoxDescription);
            this.Name = "ItemControl";
            this.Size = new System.Drawing.Size(350, 120);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		
	}
}
