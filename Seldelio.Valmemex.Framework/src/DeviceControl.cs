/*
 * Shows one device's details in read-only text boxes and a picture. Setting SelectedDevice hands
 * the device to the embedded item control, fills the group, type, communication and provider
 * boxes, then calls ShowPicture to choose the image. Label texts come from
 * PluginManager.GetUIText: once after InitializeComponent, and again on each UpdateUI. loadedImage
 * holds only a bitmap this control built from a file. It is disposed when the next picture
 * replaces it or when the control is disposed, while a device's own LargeImage is shown but never
 * disposed here.
 */
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace Seldelio.Valmemex.Framework
{
	/// <summary>
	/// Shows the details of a device: name, description, group, type, communication, provider
	/// and picture.
	/// </summary>
	public class DeviceControl : System.Windows.Forms.UserControl, IUpdateable
	{
        /// <summary>
        /// Each label has a text id and the English text passed with it to PluginManager.GetUIText;
        /// InitializeComponent also uses the English text as the label's first value.
        /// </summary>
        private const int TEXT_UI_Group_ID = 502;
        private const string TEXT_UI_Group = "Group";
        private const int TEXT_UI_DeviceType_ID = 367;
        private const string TEXT_UI_DeviceType = "Device type";
        private const int TEXT_UI_Communication_ID = 368;
        private const string TEXT_UI_Communication = "Communication";
        private const int TEXT_UI_Provider_ID = 369;
        private const string TEXT_UI_Provider = "Provider";

        /// <summary>
        /// Null until SelectedDevice is set; the setter and ShowPicture both read it.
        /// </summary>
        private Device selectedDevice = null;
        /// <summary>
        /// A picture this control read from the device's LargeImageName file; it is disposed when
        /// the next device is shown.
        /// </summary>
        private Image loadedImage = null;

		private ItemControl itemControlName;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.TextBox textBoxGroup;
		private System.Windows.Forms.TextBox textBoxDeviceType;
		private System.Windows.Forms.TextBox textBoxCommunication;
		private System.Windows.Forms.TextBox textBoxProvider;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label labelGroup;
		private System.Windows.Forms.Label labelDeviceType;
		private System.Windows.Forms.Label labelCommunication;
		private System.Windows.Forms.Label labelProvider;
		private System.Windows.Forms.PictureBox pictureBoxDevice;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// DeviceControl Constructor 
        /// </summary> 
		public DeviceControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Must run after InitializeComponent, since the labels have to exist.
			UpdateUILocal();
		}

        /// <summary>
        /// Sets only this control's four labels; the name label belongs to itemControlName, which
        /// UpdateUI refreshes separately.
        /// </summary>
        private void UpdateUILocal()
        {
            //labelName: done by ItemControl
            this.labelGroup.Text = PluginManager.GetUIText(TEXT_UI_Group_ID, TEXT_UI_Group);
            this.labelDeviceType.Text = PluginManager.GetUIText(TEXT_UI_DeviceType_ID, TEXT_UI_DeviceType);
            this.labelCommunication.Text = PluginManager.GetUIText(TEXT_UI_Communication_ID, TEXT_UI_Communication);
            this.labelProvider.Text = PluginManager.GetUIText(TEXT_UI_Provider_ID, TEXT_UI_Provider);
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
		/// SelectedDevice to work with; null empties the boxes.
		/// </summary>
		public Device SelectedDevice
		{
			get { return this.selectedDevice; }
			set 
			{
				// The item control gets the value even when it is null, so the name part is
				// cleared together with the boxes.
				this.itemControlName.SelectedItem = value;
				this.selectedDevice = value;

				if (selectedDevice != null)
				{
					this.textBoxGroup.Text = selectedDevice.GroupName;
					// The provider's own type text, once it has set one, else the type's name.
					string deviceType = selectedDevice.DeviceTypeInfo;
					// Example: DeviceTypeInfo "" with a DeviceType named "Valve" shows "Valve"; if
					// DeviceType is also null, the empty DeviceTypeInfo is shown.
					if (string.IsNullOrEmpty(deviceType) && selectedDevice.DeviceType != null)
						deviceType = selectedDevice.DeviceType.Name;
					this.textBoxDeviceType.Text = deviceType;
					this.textBoxCommunication.Text = selectedDevice.CommunicationInfo;
					this.textBoxProvider.Text = selectedDevice.ProviderName;
				}
				else
				{
					this.textBoxGroup.Text = string.Empty;
					this.textBoxDeviceType.Text = string.Empty;
					this.textBoxCommunication.Text = string.Empty;
					this.textBoxProvider.Text = string.Empty;
				}
				// Runs for null as well, so clearing the selection also empties the picture and
				// frees the previous file image.
				ShowPicture();
			}
		}

		/// <summary>
		/// The device's LargeImage, else the picture file its provider named in LargeImageName.
		/// The file is read through a stream, so it stays unlocked.
		/// </summary>
		private void ShowPicture()
		{
			// The old file image is kept until the picture box has been given the new image, so
			// the box never holds a disposed image.
			Image oldImage = loadedImage;
			loadedImage = null;
			Image image = null;

			if (selectedDevice != null)
			{
				// A device-supplied LargeImage takes precedence; it is not stored in loadedImage,
				// so this control never disposes it.
				image = selectedDevice.LargeImage;
				string fileName = selectedDevice.LargeImageName;
				if (image == null && !string.IsNullOrEmpty(fileName) && File.Exists(fileName))
				{
					try
					{
						using (FileStream stream = File.OpenRead(fileName))
						using (Image fileImage = Image.FromStream(stream))
						{
							// The copy into a new Bitmap lets both using blocks close the stream
							// and the decoded image, because an image from Image.FromStream needs
							// its stream kept open.
							loadedImage = new Bitmap(fileImage);
						}
					}
					catch
					{
						// A file that is no picture leaves the box empty.
						loadedImage = null;
					}
					image = loadedImage;
				}
			}
			this.pictureBoxDevice.Image = image;
			if (oldImage != null)
				oldImage.Dispose();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only on an explicit Dispose are the designer components and the last file image
			// released; loadedImage is set to null so a second call skips it.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				if(loadedImage != null)
				{
					loadedImage.Dispose();
					loadedImage = null;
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
            this.textBoxGroup = new System.Windows.Forms.TextBox();
            this.textBoxDeviceType = new System.Windows.Forms.TextBox();
            this.textBoxCommunication = new System.Windows.Forms.TextBox();
            this.textBoxProvider = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelGroup = new System.Windows.Forms.Label();
            this.labelDeviceType = new System.Windows.Forms.Label();
            this.labelCommunication = new System.Windows.Forms.Label();
            this.labelProvider = new System.Windows.Forms.Label();
            this.pictureBoxDevice = new System.Windows.Forms.PictureBox();
            this.itemControlName = new Seldelio.Valmemex.Framework.ItemControl();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDevice)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.textBoxGroup);
            this.panel2.Controls.Add(this.textBoxDeviceType);
            this.panel2.Controls.Add(this.textBoxCommunication);
            this.panel2.Controls.Add(this.textBoxProvider);
            this.panel2.Location = new System.Drawing.Point(93, 120);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(257, 105);
            this.panel2.TabIndex = 2;
            // 
            // textBoxGroup
            // 
            this.textBoxGroup.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxGroup.Location = new System.Drawing.Point(5, 5);
            this.textBoxGroup.Name = "textBoxGroup";
            this.textBoxGroup.ReadOnly = true;
            this.textBoxGroup.Size = new System.Drawing.Size(247, 20);
            this.textBoxGroup.TabIndex = 0;
            // 
            // textBoxDeviceType
            // 
            this.textBoxDeviceType.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDeviceType.Location = new System.Drawing.Point(5, 30);
            this.textBoxDeviceType.Name = "textBoxDeviceType";
            this.textBoxDeviceType.ReadOnly = true;
            this.textBoxDeviceType.Size = new System.Drawing.Size(247, 20);
            this.textBoxDeviceType.TabIndex = 1;
            // 
            // textBoxCommunication
            // 
            this.textBoxCommunication.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxCommunication.Location = new System.Drawing.Point(5, 55);
            this.textBoxCommunication.Name = "textBoxCommunication";
            this.textBoxCommunication.ReadOnly = true;
            this.textBoxCommunication.Size = new System.Drawing.Size(247, 20);
            this.textBoxCommunication.TabIndex = 2;
            // 
            // textBoxProvider
            // 
            this.textBoxProvider.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxProvider.Location = new System.Drawing.Point(5, 80);
            this.textBoxProvider.Name = "textBoxProvider";
            this.textBoxProvider.ReadOnly = true;
            this.textBoxProvider.Size = new System.Drawing.Size(247, 20);
            this.textBoxProvider.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelGroup);
            this.panel1.Controls.Add(this.labelDeviceType);
            this.panel1.Controls.Add(this.labelCommunication);
            this.panel1.Controls.Add(this.labelProvider);
            this.panel1.Location = new System.Drawing.Point(0, 120);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(92, 105);
            this.panel1.TabIndex = 1;
            // 
            // labelGroup
            // 
            this.labelGroup.AutoSize = true;
            this.labelGroup.Location = new System.Drawing.Point(5, 8);
            this.labelGroup.Name = "labelGroup";
            this.labelGroup.Size = new System.Drawing.Size(36, 13);
            this.labelGroup.TabIndex = 0;
            this.labelGroup.Text = TEXT_UI_Group;
            // 
            // labelDeviceType
            // 
            this.labelDeviceType.AutoSize = true;
            this.labelDeviceType.Location = new System.Drawing.Point(5, 33);
            this.labelDeviceType.Name = "labelDeviceType";
            this.labelDeviceType.Size = new System.Drawing.Size(64, 13);
            this.labelDeviceType.TabIndex = 1;
            this.labelDeviceType.Text = TEXT_UI_DeviceType;
            // 
            // labelCommunication
            // 
            this.labelCommunication.AutoSize = true;
            this.labelCommunication.Location = new System.Drawing.Point(5, 58);
            this.labelCommunication.Name = "labelCommunication";
            this.labelCommunication.Size = new System.Drawing.Size(79, 13);
            this.labelCommunication.TabIndex = 2;
            this.labelCommunication.Text = TEXT_UI_Communication;
            // 
            // labelProvider
            // 
            this.labelProvider.AutoSize = true;
            this.labelProvider.Location = new System.Drawing.Point(5, 83);
            this.labelProvider.Name = "labelProvider";
            this.labelProvider.Size = new System.Drawing.Size(46, 13);
            this.labelProvider.TabIndex = 3;
            this.labelProvider.Text = TEXT_UI_Provider;
            // 
            // pictureBoxDevice
            // 
            this.pictureBoxDevice.Location = new System.Drawing.Point(98, 230);
            this.pictureBoxDevice.Name = "pictureBoxDevice";
            this.pictureBoxDevice.Size = new System.Drawing.Size(160, 120);
            this.pictureBoxDevice.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxDevice.TabIndex = 3;
            this.pictureBoxDevice.TabStop = false;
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
            // DeviceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.pictureBoxDevice);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.itemControlName);
            this.Name = "DeviceControl";
            this.Size = new System.Drawing.Size(361, 360);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDevice)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
		
	}
}
