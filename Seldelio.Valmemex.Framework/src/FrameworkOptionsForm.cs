/*
 * Shows an options dialog with an owner-drawn language list and a spinner for the recent-files
 * list length. The constructor builds the controls, then replaces their texts through
 * PluginManager.GetUIText. The caller passes culture names to FillLanguagesList, which keeps the
 * array and fills the combo with capitalized native names. DrawItem paints each row from the same
 * index in both lists, adding a flag when the image list has one. After the dialog closes, the
 * caller reads SelectedLanguageIndex and RecentFilesListLength.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Seldelio.Valmemex.Framework
{
	/// <summary>
	/// Options dialog for the interface language, listed with flag icons, and the length of the
	/// recently used file list.
	/// </summary>
	public class FrameworkOptionsForm : Form
	{
		private string[] ISONameList;
		/// <summary>
		/// IDs 800 to 805 each pair with the default string declared after them; UpdateUILocal
		/// hands every pair to PluginManager.GetUIText.
		/// </summary>
		private const int TEXT_UI_OptionForm_ID = 800;
		private const string TEXT_UI_OptionForm = "Options";
		private const int TEXT_UI_ButtonOK_ID = 801;
		private const string TEXT_UI_ButtonOK = "OK";
		private const int TEXT_UI_ButtonCancel_ID = 802;
		private const string TEXT_UI_ButtonCancel = "Cancel";
		private const int TEXT_UI_LabelLanguage_ID = 803;
		private const string TEXT_UI_LabelLanguage = "Language:";
		private const int TEXT_UI_LabelRecentFiles_ID = 804;
		private const string TEXT_UI_LabelRecentFiles = "Recently used file list:";
		private const int TEXT_UI_LabelEntries_ID = 805;
		private const string TEXT_UI_LabelEntries = "entries";
		private ComboBox comboBoxLanguages;
		private NumericUpDown numericUpDownRecentFilesListLength;
		private Label labelLanguage;
		private Label labelRecentFiles;
		private Button buttonCancel;
		private Button buttonOK;
		private Label labelEntries;
		private ImageList flagImageList;
		/// <summary>
		/// Index into the array last passed to FillLanguagesList.
		/// </summary>
		public int SelectedLanguageIndex
		{
			get
			{
				return comboBoxLanguages.SelectedIndex;
			}
		}
		/// <summary>
		/// The spinner holds a decimal, and the getter truncates it to int; its range is 4 to 9,
		/// starting at 4.
		/// </summary>
		public int RecentFilesListLength
		{
			get
			{
				return (int)numericUpDownRecentFilesListLength.Value;
			}
			set
			{
				// NumericUpDown throws for values outside its 4 to 9 range.
				numericUpDownRecentFilesListLength.Value = value;
			}
		}
		/// <summary>
		/// Overwrites the texts that InitializeComponent assigns, so the looked-up text is what the
		/// user sees.
		/// </summary>
		private void UpdateUILocal()
		{
			Text = PluginManager.GetUIText(TEXT_UI_OptionForm_ID, TEXT_UI_OptionForm);
			buttonOK.Text = PluginManager.GetUIText(TEXT_UI_ButtonOK_ID, TEXT_UI_ButtonOK);
			buttonCancel.Text = PluginManager.GetUIText(TEXT_UI_ButtonCancel_ID, TEXT_UI_ButtonCancel);
			labelLanguage.Text = PluginManager.GetUIText(TEXT_UI_LabelLanguage_ID, TEXT_UI_LabelLanguage);
			labelRecentFiles.Text = PluginManager.GetUIText(TEXT_UI_LabelRecentFiles_ID, TEXT_UI_LabelRecentFiles);
			labelEntries.Text = PluginManager.GetUIText(TEXT_UI_LabelEntries_ID, TEXT_UI_LabelEntries);
		}
		private IContainer components = null;
		public FrameworkOptionsForm()
		{
			this.InitializeComponent();
			// Needs the controls created by InitializeComponent; each text falls back to its
			// English default.
			this.UpdateUILocal();
		}
		public void FillLanguagesList(string[] languagesList, string currentLanguage)
		{
			// Kept alongside the combo items, because DrawItem looks up flags by the same index.
			this.ISONameList = languagesList;
			// Stays on the first entry when currentLanguage is not in the list.
			int selectedIndex = 0;
			int index = 0;
			// The variable index always equals i, so selectedIndex is the position of the last
			// entry equal to currentLanguage.
			for (int i = 0; i < languagesList.Length; i++)
			{
				string isoName = languagesList[i];
				if (isoName == currentLanguage)
				{
					selectedIndex = index;
				}
				// CultureInfo.GetCultureInfo throws CultureNotFoundException for a name it does
				// not know, which aborts the fill.
				CultureInfo cultureInfo = CultureInfo.GetCultureInfo(isoName);
				string nativeName = cultureInfo.NativeName;
				// Upper-cases only the first character, e.g. "français" becomes "Français".
				nativeName = nativeName.Substring(0, 1).ToUpper(FrameworkOptionsForm.EnUsCI) + nativeName.Substring(1, nativeName.Length - 1);
				this.comboBoxLanguages.Items.Add(nativeName);
				index++;
			}
			this.comboBoxLanguages.SelectedIndex = selectedIndex;
		}
		private void comboBoxLanguages_DrawItem(object sender, DrawItemEventArgs e)
		{
			// Background and focus rectangle are drawn first so the flag and text paint on top of
			// them.
			e.DrawBackground();
			e.DrawFocusRectangle();
			Size imageSize = this.flagImageList.ImageSize;
			Rectangle bounds = e.Bounds;
			string value = null;
			// One brush for the item, released when it is drawn.
			SolidBrush brush = new SolidBrush(e.ForeColor);
			try
			{
				value = this.comboBoxLanguages.Items[e.Index] as string;
				// Keys are the culture name plus ".png", matching the names set on the image list.
				int imageIndex = this.flagImageList.Images.IndexOfKey(this.ISONameList[e.Index] + ".png");
				if (imageIndex != -1)
				{
					// Centers the flag vertically; for example, a 14-pixel row with a 10-pixel
					// image puts the image 2 pixels below the row top.
					this.flagImageList.Draw(e.Graphics, bounds.Left, bounds.Top + (bounds.Height - imageSize.Height) / 2, imageIndex);
					e.Graphics.DrawString(value, e.Font, brush, bounds.Left + imageSize.Width, bounds.Top);
				}
				else
				{
					// Without a flag the text still starts after the flag width, so names stay
					// aligned.
					e.Graphics.DrawString(value, e.Font, brush, bounds.Left + imageSize.Width, bounds.Top);
				}
				// Returning from inside try still runs finally, so the brush is disposed on this
				// path too.
				return;
			}
			catch
			{
				// Items[-1] throws when nothing is selected, so this path draws "----" instead.
				if (e.Index != -1)
				{
					// Reached when the name was read but the flag lookup threw, such as when
					// ISONameList is null or shorter than the item list; the name is then drawn at
					// the left edge with no flag gap.
					e.Graphics.DrawString(value, e.Font, brush, bounds.Left, bounds.Top);
				}
				else
				{
					e.Graphics.DrawString("----", e.Font, brush, bounds.Left, bounds.Top);
				}
			}
			finally
			{
				brush.Dispose();
			}
		}
		/// <summary>
		/// components owns flagImageList, so disposing it releases the flag images with the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Image keys are set only for en, de, fr, it and es, so DrawItem finds a flag only for
		/// those exact culture names and draws every other language without one.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FrameworkOptionsForm));
			this.comboBoxLanguages = new ComboBox();
			this.numericUpDownRecentFilesListLength = new NumericUpDown();
			this.labelLanguage = new Label();
			this.labelRecentFiles = new Label();
			this.buttonCancel = new Button();
			this.buttonOK = new Button();
			this.labelEntries = new Label();
			this.flagImageList = new ImageList(this.components);
			this.numericUpDownRecentFilesListLength.BeginInit();
			base.SuspendLayout();
			this.comboBoxLanguages.DrawMode = DrawMode.OwnerDrawFixed;
			this.comboBoxLanguages.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxLanguages.FormattingEnabled = true;
			this.comboBoxLanguages.IntegralHeight = false;
			this.comboBoxLanguages.ItemHeight = 14;
			this.comboBoxLanguages.Location = new Point(15, 25);
			this.comboBoxLanguages.Name = "comboBoxLanguages";
			this.comboBoxLanguages.Size = new Size(214, 20);
			this.comboBoxLanguages.TabIndex = 0;
			this.comboBoxLanguages.DrawItem += new DrawItemEventHandler(this.comboBoxLanguages_DrawItem);
			this.numericUpDownRecentFilesListLength.Location = new Point(146, 66);
			this.numericUpDownRecentFilesListLength.Maximum = new decimal(new int[]
			{
				9,
				0,
				0,
				0
			});
			this.numericUpDownRecentFilesListLength.Minimum = new decimal(new int[]
			{
				4,
				0,
				0,
				0
			});
			this.numericUpDownRecentFilesListLength.Name = "numericUpDownRecentFilesListLength";
			this.numericUpDownRecentFilesListLength.Size = new Size(37, 20);
			this.numericUpDownRecentFilesListLength.TabIndex = 1;
			this.numericUpDownRecentFilesListLength.Value = new decimal(new int[]
			{
				4,
				0,
				0,
				0
			});
			this.labelLanguage.AutoSize = true;
			this.labelLanguage.Location = new Point(12, 9);
			this.labelLanguage.Name = "labelLanguage";
			this.labelLanguage.Size = new Size(58, 13);
			this.labelLanguage.TabIndex = 2;
			this.labelLanguage.Text = "Language:";
			this.labelRecentFiles.AutoSize = true;
			this.labelRecentFiles.Location = new Point(12, 68);
			this.labelRecentFiles.Name = "labelRecentFiles";
			this.labelRecentFiles.Size = new Size(109, 13);
			this.labelRecentFiles.TabIndex = 3;
			this.labelRecentFiles.Text = "Recently used file list:";
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(195, 148);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new Point(92, 148);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new Size(75, 23);
			this.buttonOK.TabIndex = 5;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.labelEntries.AutoSize = true;
			this.labelEntries.Location = new Point(185, 68);
			this.labelEntries.Name = "labelEntries";
			this.labelEntries.Size = new Size(38, 13);
			this.labelEntries.TabIndex = 6;
			this.labelEntries.Text = "entries";
			this.flagImageList.ImageStream = (ImageListStreamer)resources.GetObject("flagImageList.ImageStream");
			this.flagImageList.TransparentColor = Color.Transparent;
			this.flagImageList.Images.SetKeyName(0, "en.png");
			this.flagImageList.Images.SetKeyName(1, "de.png");
			this.flagImageList.Images.SetKeyName(2, "fr.png");
			this.flagImageList.Images.SetKeyName(3, "it.png");
			this.flagImageList.Images.SetKeyName(4, "es.png");
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(282, 183);
			base.Controls.Add(this.labelEntries);
			base.Controls.Add(this.buttonOK);
			base.Controls.Add(this.buttonCancel);
			base.Controls.Add(this.labelRecentFiles);
			base.Controls.Add(this.labelLanguage);
			base.Controls.Add(this.numericUpDownRecentFilesListLength);
			base.Controls.Add(this.comboBoxLanguages);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.Icon = (Icon)resources.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.Name = "FrameworkOptionsForm";
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Options";
			this.numericUpDownRecentFilesListLength.EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		/// <summary>
		/// A fixed culture keeps that capitalization independent of the thread's current culture.
		/// </summary>
		private static CultureInfo EnUsCI = new CultureInfo("en-US");
	}
}
