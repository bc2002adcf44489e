/*
 * The main window converts pictures dropped on it or passed to ConvertFiles, and writes each
 * settings control straight into mainCtrl.Configuration. Each batch runs in its own ProgressForm,
 * owned by this window. A clipboard picture is converted here directly. Results go into
 * imageManagement, whose list the list box mirrors index for index. The constructor fills the
 * controls while showingConfig is set, so their change handlers write nothing back. After that,
 * RenewPresets, RenewSizeMethodPicture and RenewSavePath redraw the derived parts, and the
 * handlers call them again after each change. Closing is refused while a batch converts; otherwise
 * it may delete the converted pictures, stores the window bounds and saves the configuration.
 */
using Calrero;
using Calrero.Forms;
using PictConvUp.Properties;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PictConvUp
{
	/// <summary>
	/// メインウィンドウ。ドロップされた画像を変換し、変換の設定を直接 Config に書き込む。
	/// </summary>
	internal partial class MainForm : Form
	{
		/// <summary>
		/// ToConvertExtension の値。comboBoxFormat の項目と同じ順。
		/// </summary>
		private static readonly string[] convertExtensions = { "", ".png", ".jpg", ".bmp", ".gif", ".tif", ".webp", ".webp/lossy" };

		/// <summary>
		/// Supplies Configuration and SavePath, and is shared with every Converter, ProgressForm
		/// and PresetEditForm this window creates.
		/// </summary>
		private MainControl mainCtrl;
		/// <summary>
		/// The same instance is handed to each ProgressForm, so reads of ConvertedImageList here
		/// take a lock on it.
		/// </summary>
		private ImageManagement imageManagement = new ImageManagement();

		/// <summary>
		/// While the controls are filled from the settings, their change events write nothing back.
		/// </summary>
		private bool showingConfig;

		/// <summary>
		/// Set once the window has agreed to close, so that pictures handed over by another start
		/// are no longer converted.
		/// </summary>
		internal bool Finishing { get; private set; }

		public MainForm(MainControl mainCtrl)
		{
			// Runs first so that the designer's controls exist before their texts, images and
			// items are set below.
			InitializeComponent();
			this.mainCtrl = mainCtrl;
			Icon = ResourcesCache.PictConvUpIcon;
			labelDropHint.Text = Resources.PleaseDragPicture;
			buttonLoadFromClipboard.Text = Resources.LoadFromClipboard;
			buttonTrimAlign.Text = Resources.MainFormButtonTrimAlign;
			buttonSelectFolder.Image = Resources.saveHS;
			toolStripMenuItemOpen.Image = Resources.OpenFile;
			toolStripMenuItemOpenFolder.Image = Resources.openfolderHS;
			toolStripMenuItemCopy.Image = Resources.CopyHS;
			// In the order of WayOfDecideImageSize.
			comboBoxSizeMethod.Items.AddRange(new object[] {
				Resources.SizeDicisionMethodNotChangeSize, Resources.SizeDicisionMethodIgnoreAspectRate,
				Resources.SizeDicisionMethodFillSelectedRectangle, Resources.SizeDicisionMethodFitToSelectedRectangle,
				Resources.SizeDicisionMethodFitWidth, Resources.SizeDicisionMethodFitHeight,
				Resources.SizeDicisionMethodTrimAspectRatioNoResize, Resources.SizeDicisionMethodTrimAspectRatioAndResize });
			// Items follow convertExtensions index for index, so selecting item i stores
			// convertExtensions[i]; for example index 2, JPEG, stores ".jpg".
			comboBoxFormat.Items.AddRange(new object[] {
				Resources.ConvertFormatSameAsSource, Resources.ConvertFormatPng, Resources.ConvertFormatJpeg,
				Resources.ConvertFormatBitmap, Resources.ConvertFormatGif, Resources.ConvertFormatTiff,
				Resources.ConvertFormatWebpLossless, Resources.ConvertFormatWebpLossy });
			// Nine entries forming a three by three grid of vertical and horizontal positions;
			// each carries its pair in Tag, where trimAlignItem_Click and RenewSizeMethodPicture
			// read it back.
			AddTrimAlignItem(Resources.MainFormTrimAlignTopLeft, VerticalPosition.Top, HorizontalPosition.Left);
			AddTrimAlignItem(Resources.MainFormTrimAlignTop, VerticalPosition.Top, HorizontalPosition.Center);
			AddTrimAlignItem(Resources.MainFormTrimAlignTopRight, VerticalPosition.Top, HorizontalPosition.Right);
			AddTrimAlignItem(Resources.MainFormTrimAlignLeft, VerticalPosition.Center, HorizontalPosition.Left);
			AddTrimAlignItem(Resources.MainFormTrimAlignCenter, VerticalPosition.Center, HorizontalPosition.Center);
			AddTrimAlignItem(Resources.MainFormTrimAlignRight, VerticalPosition.Center, HorizontalPosition.Right);
			AddTrimAlignItem(Resources.MainFormTrimAlignBottomLeft, VerticalPosition.Bottom, HorizontalPosition.Left);
			AddTrimAlignItem(Resources.MainFormTrimAlignBottom, VerticalPosition.Bottom, HorizontalPosition.Center);
			AddTrimAlignItem(Resources.MainFormTrimAlignBottomRight, VerticalPosition.Bottom, HorizontalPosition.Right);

			Config config = mainCtrl.Configuration;
			// An empty stored size means no window has been saved, so the designer's start
			// position stays; otherwise the saved rectangle goes through GetBetterWindowRectangle
			// before being applied.
			if (!config.SizeOfMainWindow.IsEmpty)
			{
				StartPosition = FormStartPosition.Manual;
				Bounds = BetterWindowRectangleCalculate.GetBetterWindowRectangle(new Rectangle(config.LocationOfMainWindow, config.SizeOfMainWindow));
			}

			showingConfig = true;
			// Clamped to Maximum because assigning a NumericUpDown Value above its Maximum throws
			// ArgumentOutOfRangeException.
			numericUpDownWidth.Value = Math.Min(config.SizeOfFrameOfConvertedImage.Width, numericUpDownWidth.Maximum);
			numericUpDownHeight.Value = Math.Min(config.SizeOfFrameOfConvertedImage.Height, numericUpDownHeight.Maximum);
			// The enum value is used directly as the index, which works only because the items
			// were added above in enum order; the two combo boxes further down rely on the same
			// rule for their own enums.
			comboBoxSizeMethod.SelectedIndex = (int)config.WayOfDecideImageSize;
			checkBoxAllowMagnify.Checked = config.AllowMagnifyingSizeOfImage;
			// IndexOf returns -1 for an extension not in the table, which leaves no item selected;
			// comboBoxFormat_SelectedIndexChanged ignores -1.
			comboBoxFormat.SelectedIndex = Array.IndexOf(convertExtensions, config.ToConvertExtension);
			numericUpDownJpegQuality.Value = Math.Min(config.JpegConvertQuality, numericUpDownJpegQuality.Maximum);
			comboBoxClipboard.SelectedIndex = (int)config.ActionWhenConvertImage;
			comboBoxProgressWindow.SelectedIndex = (int)config.ActionOfConvertWindowWhenConverted;
			checkBoxDeleteOnClose.Checked = config.DeleteConvertedImageWhenApplicationClosed;
			// Cleared before the Renew calls because RenewPresets sets and clears the flag itself.
			showingConfig = false;
			RenewPresets();
			RenewSizeMethodPicture();
			RenewSavePath();
		}

		private void AddTrimAlignItem(string text, VerticalPosition vertical, HorizontalPosition horizontal)
		{
			ToolStripMenuItem item = new ToolStripMenuItem(text);
			item.Tag = Tuple.Create(vertical, horizontal);
			item.Click += trimAlignItem_Click;
			contextMenuStripTrimAlign.Items.Add(item);
		}

		/// <summary>
		/// 変換済み画像の一覧を作り直し、一番新しいものを表示する
		/// </summary>
		private void RenewListBox()
		{
			// BeginUpdate and EndUpdate hold back redrawing during the rebuild. Clearing and
			// refilling keeps list item i matching ConvertedImageList[i], which SelectedImages
			// relies on.
			listBoxConverted.BeginUpdate();
			listBoxConverted.Items.Clear();
			lock (imageManagement.ConvertedImageList)
			{
				foreach (ConvertedImageInfo info in imageManagement.ConvertedImageList)
				{
					listBoxConverted.Items.Add(Path.GetFileName(info.ConvertedPath));
				}
			}
			listBoxConverted.EndUpdate();
			if (listBoxConverted.Items.Count > 0)
			{
				// Scrolls to the last, most recently added name.
				listBoxConverted.TopIndex = listBoxConverted.Items.Count - 1;
			}
		}

		/// <summary>
		/// The converted pictures selected in the list, in its order.
		/// </summary>
		private List<ConvertedImageInfo> SelectedImages()
		{
			lock (imageManagement.ConvertedImageList)
			{
				// Maps the selected list indices straight into ConvertedImageList, so it is right
				// only while the list box reflects the current list.
				return listBoxConverted.SelectedIndices.Cast<int>().Select(i => imageManagement.ConvertedImageList[i]).ToList();
			}
		}

		private void listBoxConverted_SelectedIndexChanged(object sender, EventArgs e)
		{
			List<ConvertedImageInfo> selected = SelectedImages();
			// With none or several selected, only the count is shown; file details are read only
			// for a single selection.
			if (selected.Count != 1)
			{
				labelSelectedInfo.Text = selected.Count == 0 ? "" : string.Format(Resources.NItemsSelected, selected.Count);
				return;
			}
			string path = selected[0].ConvertedPath;
			if (!File.Exists(path))
			{
				labelSelectedInfo.Text = Resources.MessageOfNotFoundTheFile;
				return;
			}
			// The file is opened once to give both its byte length, from the stream, and its bits
			// per pixel, from the loaded image; both are disposed afterwards.
			using (FileStream stream = File.OpenRead(path))
			using (Image image = ImageLoader.LoadImageFromFileStream(stream, Path.GetExtension(path)))
			{
				labelSelectedInfo.Text = string.Join(Environment.NewLine, string.Format(Resources.ConvertedFromInfoString, selected[0].OriginalPath),
					string.Format(Resources.BytesToDisplay, stream.Length), string.Format(Resources.BitInfo, Image.GetPixelFormatSize(image.PixelFormat)));
			}
		}

		private void listBoxConverted_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter opens the picture. Ctrl+C is compared against KeyData as an exact combination,
			// so Ctrl+Shift+C does not copy.
			if (e.KeyCode == Keys.Return)
			{
				toolStripMenuItemOpen_Click(sender, e);
			}
			else if (e.KeyData == (Keys.Control | Keys.C))
			{
				toolStripMenuItemCopy_Click(sender, e);
			}
		}

		private void toolStripMenuItemOpen_Click(object sender, EventArgs e)
		{
			// Only the first selected picture is opened, even when several are selected.
			ConvertedImageInfo info = SelectedImages().FirstOrDefault();
			if (info != null)
			{
				OpenWithDesktop(info.ConvertedPath, File.Exists(info.ConvertedPath), Resources.MessageOfNotFoundTheFile, Resources.MessageOfCouldNotOpenTheFile);
			}
		}

		private void toolStripMenuItemOpenFolder_Click(object sender, EventArgs e)
		{
			ConvertedImageInfo info = SelectedImages().FirstOrDefault();
			if (info != null)
			{
				string path = Path.GetDirectoryName(info.ConvertedPath);
				OpenWithDesktop(path, Directory.Exists(path), Resources.MessageOfNotFoundTheDirectory, Resources.MessageOfCouldNotOpenTheDirectory);
			}
		}

		/// <summary>
		/// Opens a file or folder with the desktop's default program. Mono's shell start does not
		/// reach xdg-open for what is not a program, so xdg-open is started by name there.
		/// </summary>
		private void OpenWithDesktop(string path, bool exists, string notFoundMessage, string couldNotOpenMessage)
		{
			if (!exists)
			{
				MessageBox.Show(this, notFoundMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			try
			{
				// The path is quoted so that xdg-open receives it as one argument even when it
				// contains spaces.
				Process.Start(Environment.OSVersion.Platform == PlatformID.Unix ? new ProcessStartInfo("xdg-open", "\"" + path + "\"") : new ProcessStartInfo(path));
			}
			catch (Win32Exception)
			{
				// Process.Start throws Win32Exception when the start fails, for example when
				// nothing is associated with the file; that case is shown as a warning instead of
				// propagating.
				MessageBox.Show(this, couldNotOpenMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Puts the selected pictures that still exist on the clipboard as files, as ProgressForm
		/// does after a batch.
		/// </summary>
		private void toolStripMenuItemCopy_Click(object sender, EventArgs e)
		{
			List<ConvertedImageInfo> selected = SelectedImages();
			StringCollection files = new StringCollection();
			// Only paths that still exist are copied. With 3 selected and 2 present, 2 go to the
			// clipboard and the warning below is shown; with none present, the clipboard is left
			// as it was.
			files.AddRange(selected.Select(i => i.ConvertedPath).Where(File.Exists).ToArray());
			if (files.Count > 0)
			{
				Clipboard.SetFileDropList(files);
			}
			if (files.Count < selected.Count)
			{
				MessageBox.Show(this, Resources.MessageOfNotFoundSomePicturesWhenCopyToClipboard, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// The presets, then the entries that set the display's size, swap the frame's sides, add
		/// the current frame and open the preset editor. The preset equal to the frame is selected.
		/// </summary>
		private void RenewPresets()
		{
			// Set so that clearing the items and assigning SelectedIndex do not run the actions in
			// comboBoxPreset_SelectedIndexChanged.
			showingConfig = true;
			comboBoxPreset.Items.Clear();
			foreach (Size size in mainCtrl.Configuration.PresetOfSizeOfConvertedImage)
			{
				comboBoxPreset.Items.Add(size);
			}
			// These four fixed entries always come last, and comboBoxPreset_SelectedIndexChanged
			// recognises them by counting back from Items.Count.
			comboBoxPreset.Items.Add(Resources.SelectResolutionCurrentDisplay);
			comboBoxPreset.Items.Add(Resources.SelectResolutionSwapWidthHeight);
			comboBoxPreset.Items.Add(Resources.SelectResolutionAddCurrentToPreset);
			comboBoxPreset.Items.Add(Resources.SelectResolutionEditPreset);
			// IndexOf compares the boxed Size values by width and height; a frame that matches no
			// preset gives -1, so no entry is selected.
			comboBoxPreset.SelectedIndex = comboBoxPreset.Items.IndexOf(mainCtrl.Configuration.SizeOfFrameOfConvertedImage);
			showingConfig = false;
		}

		private void RenewSizeMethodPicture()
		{
			Config config = mainCtrl.Configuration;
			// True only when the frame is strictly taller than wide; a square frame uses the wide
			// pictures.
			bool tate = config.SizeOfFrameOfConvertedImage.Height > config.SizeOfFrameOfConvertedImage.Width;
			Bitmap picture = null;
			switch (config.WayOfDecideImageSize)
			{
				case WayOfDecideImageSize.DontConvert:
					picture = ResourcesCache.DontConvert;
					break;
				case WayOfDecideImageSize.IgnoreAspectRatio:
					picture = tate ? ResourcesCache.IgnoreAspectRatioTate : ResourcesCache.IgnoreAspectRatioYoko;
					break;
				case WayOfDecideImageSize.FillAllRangeOfFrame:
					picture = tate ? ResourcesCache.FillAllRangeOfFrameTate : ResourcesCache.FillAllRangeOfFrameYoko;
					break;
				case WayOfDecideImageSize.PutAllRangeOfImageInFrame:
					picture = tate ? ResourcesCache.PutAllRangeOfImageInFrameTate : ResourcesCache.PutAllRangeOfImageInFrameYoko;
					break;
				// A tall frame trims the sides, so the horizontal alignment matters; a wide one trims
				// the top and bottom.
				case WayOfDecideImageSize.TrimByAspectRatioNotResize:
					picture = tate ? ResourcesCache.GetImageTrimByAspectRatioNoSizeChange(config.TrimAlignHorizonal)
						: ResourcesCache.GetImageTrimByAspectRatioNoSizeChange(config.TrimAlignVertical);
					break;
				case WayOfDecideImageSize.TrimByAspectRatioAndResize:
					picture = tate ? ResourcesCache.GetImageTrimByAspectRatioAndSizeChange(config.TrimAlignHorizonal)
						: ResourcesCache.GetImageTrimByAspectRatioAndSizeChange(config.TrimAlignVertical);
					break;
			}
			pictureBoxSizeMethod.Image = picture;
			// The alignment menu only matters for the two trimming methods, so the button is
			// enabled just for them.
			buttonTrimAlign.Enabled = config.WayOfDecideImageSize == WayOfDecideImageSize.TrimByAspectRatioNotResize ||
				config.WayOfDecideImageSize == WayOfDecideImageSize.TrimByAspectRatioAndResize;
			Tuple<VerticalPosition, HorizontalPosition> align = Tuple.Create(config.TrimAlignVertical, config.TrimAlignHorizonal);
			foreach (ToolStripMenuItem item in contextMenuStripTrimAlign.Items)
			{
				// Tuple.Equals compares the two positions, so exactly the menu item whose Tag pair
				// matches the settings is checked.
				item.Checked = align.Equals(item.Tag);
			}
		}

		private void RenewSavePath()
		{
			// Shortened by CutString to the label's current width and font, and recomputed from
			// labelSavePath_Resize.
			labelSavePath.Text = StringCutter.CutString(string.Format(Resources.SaveToAndPathString, mainCtrl.SavePath),
				labelSavePath.Width, labelSavePath.Font);
		}

		private void MainForm_DragEnter(object sender, DragEventArgs e)
		{
			// Only file drops are accepted; anything else shows the no-drop cursor.
			e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
		}

		private void MainForm_DragDrop(object sender, DragEventArgs e)
		{
			// The as cast yields null for data that is not a string array, and ConvertFiles
			// ignores null or empty input.
			ConvertFiles(e.Data.GetData(DataFormats.FileDrop) as string[]);
		}

		/// <summary>
		/// Converts dropped or handed-over files in a progress window of their own, so that the
		/// main window stays usable and batches can run side by side.
		/// </summary>
		internal void ConvertFiles(string[] files)
		{
			if (files != null && files.Length > 0)
			{
				// Show(this) makes the window owned, so MainForm_FormClosing can find it through
				// OwnedForms. RenewListBox is handed over as the callback for refreshing the list.
				new ProgressForm(files, 0, files.Length, mainCtrl, imageManagement, new Converter(mainCtrl), RenewListBox).Show(this);
			}
		}

		private void MainForm_Activated(object sender, EventArgs e)
		{
			// Re-checked on each activation because the clipboard may have changed while another
			// window was active.
			buttonLoadFromClipboard.Enabled = new Converter(mainCtrl).EnableToReadClipBoardImage;
		}

		private void buttonLoadFromClipboard_Click(object sender, EventArgs e)
		{
			Converter conv = new Converter(mainCtrl);
			try
			{
				// The destination folder is created before writing. A null path means nothing was
				// written, and the list stays unchanged.
				conv.CreateDirectoryOfConvertedSaveLocation();
				string path = conv.WriteOutFromClipBoard();
				if (path != null)
				{
					imageManagement.ConvertedImageList.Add(new ConvertedImageInfo(Resources.FromClipboard, path));
					RenewListBox();
				}
			}
			catch (Exception exce)
			{
				// Any failure, from creating the folder or from writing, is reported in a message
				// box instead of propagating.
				ConvErrorMessageBoxShow.ShowMessageBoxConvertError(this, Resources.ErrorMessageBoxPrefixFromClipBoard, Resources.FromClipboard, exce);
			}
		}

		private void numericUpDownFrame_ValueChanged(object sender, EventArgs e)
		{
			if (showingConfig) return;
			// Both sides are written together. RenewPresets then reselects the matching preset or
			// none, and the size picture is renewed because the frame may have switched between
			// tall and wide.
			mainCtrl.Configuration.SizeOfFrameOfConvertedImage = new Size((int)numericUpDownWidth.Value, (int)numericUpDownHeight.Value);
			RenewPresets();
			RenewSizeMethodPicture();
		}

		private void comboBoxPreset_Format(object sender, ListControlConvertEventArgs e)
		{
			// Only Size items get the formatted resolution text; the four string entries display
			// as they are.
			if (e.ListItem is Size size)
			{
				e.Value = string.Format(Resources.ResolutionString, size.Width, size.Height);
			}
		}

		private void comboBoxPreset_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (showingConfig) return;
			int index = comboBoxPreset.SelectedIndex;
			Size frame = mainCtrl.Configuration.SizeOfFrameOfConvertedImage;
			object chosen = comboBoxPreset.SelectedItem;
			// Second-to-last-but-two entry: the frame becomes the size of the screen showing this
			// window. The next entry swaps the sides, so 1920×1080 becomes 1080×1920.
			if (index == comboBoxPreset.Items.Count - 4)
			{
				chosen = Screen.FromControl(this).Bounds.Size;
			}
			else if (index == comboBoxPreset.Items.Count - 3)
			{
				chosen = new Size(frame.Height, frame.Width);
			}
			if (chosen is Size size)
			{
				// The flag keeps the two ValueChanged events, one per side, from each writing a
				// frame in which only one side has been updated; the frame is then stored once.
				showingConfig = true;
				numericUpDownWidth.Value = Math.Min(size.Width, numericUpDownWidth.Maximum);
				numericUpDownHeight.Value = Math.Min(size.Height, numericUpDownHeight.Maximum);
				showingConfig = false;
				mainCtrl.Configuration.SizeOfFrameOfConvertedImage = size;
				RenewSizeMethodPicture();
			}
			else if (index == comboBoxPreset.Items.Count - 2)
			{
				// The current frame is appended, and OptimizePresets is called on mainCtrl right
				// after.
				mainCtrl.Configuration.PresetOfSizeOfConvertedImage.Add(mainCtrl.Configuration.SizeOfFrameOfConvertedImage);
				mainCtrl.OptimizePresets();
			}
			else if (index == comboBoxPreset.Items.Count - 1)
			{
				new PresetEditForm(mainCtrl).ShowDialog(this);
			}
			// Rebuilt in every case so that an action entry does not stay selected; the selection
			// returns to the preset equal to the frame, or to none.
			RenewPresets();
		}

		private void comboBoxSizeMethod_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (showingConfig) return;
			// The index is cast back to the enum, relying on the same item order as in the
			// constructor.
			mainCtrl.Configuration.WayOfDecideImageSize = (WayOfDecideImageSize)comboBoxSizeMethod.SelectedIndex;
			RenewSizeMethodPicture();
		}

		private void buttonTrimAlign_Click(object sender, EventArgs e)
		{
			// Opens the menu just below the button's bottom-left corner.
			contextMenuStripTrimAlign.Show(buttonTrimAlign, new Point(0, buttonTrimAlign.Height));
		}

		private void trimAlignItem_Click(object sender, EventArgs e)
		{
			// The Tag holds the pair set in AddTrimAlignItem; no showingConfig check is needed
			// because this menu is never filled from the settings.
			var align = (Tuple<VerticalPosition, HorizontalPosition>)((ToolStripMenuItem)sender).Tag;
			mainCtrl.Configuration.TrimAlignVertical = align.Item1;
			mainCtrl.Configuration.TrimAlignHorizonal = align.Item2;
			RenewSizeMethodPicture();
		}

		private void checkBoxAllowMagnify_CheckedChanged(object sender, EventArgs e)
		{
			if (showingConfig) return;
			mainCtrl.Configuration.AllowMagnifyingSizeOfImage = checkBoxAllowMagnify.Checked;
		}

		private void comboBoxFormat_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (showingConfig || comboBoxFormat.SelectedIndex < 0) return;
			mainCtrl.Configuration.ToConvertExtension = convertExtensions[comboBoxFormat.SelectedIndex];
		}

		private void numericUpDownJpegQuality_ValueChanged(object sender, EventArgs e)
		{
			if (showingConfig) return;
			// Value is a decimal and is cast to byte for the setting.
			mainCtrl.Configuration.JpegConvertQuality = (byte)numericUpDownJpegQuality.Value;
		}

		private void comboBoxClipboard_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (showingConfig) return;
			mainCtrl.Configuration.ActionWhenConvertImage = (KindOfDataToSetToClipboard)comboBoxClipboard.SelectedIndex;
		}

		private void comboBoxProgressWindow_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (showingConfig) return;
			mainCtrl.Configuration.ActionOfConvertWindowWhenConverted = (ActionOfWorkedWindow)comboBoxProgressWindow.SelectedIndex;
		}

		private void labelSavePath_Resize(object sender, EventArgs e)
		{
			RenewSavePath();
		}

		private void buttonSelectFolder_Click(object sender, EventArgs e)
		{
			// The dialog starts at the current save path. On cancel, neither setting is changed.
			folderBrowserDialogSaveTo.SelectedPath = mainCtrl.SavePath;
			if (folderBrowserDialogSaveTo.ShowDialog(this) == DialogResult.OK)
			{
				mainCtrl.Configuration.ManualySetPathOfSavingConvertedImage = folderBrowserDialogSaveTo.SelectedPath;
				mainCtrl.Configuration.LocationToSaveConvertedImage = PathList.SelectManually;
				RenewSavePath();
			}
		}

		private void buttonMyPictures_Click(object sender, EventArgs e)
		{
			// Only the location choice changes; a manually chosen path stays stored in the
			// configuration.
			mainCtrl.Configuration.LocationToSaveConvertedImage = PathList.MyPictures;
			RenewSavePath();
		}

		private void checkBoxDeleteOnClose_CheckedChanged(object sender, EventArgs e)
		{
			if (showingConfig) return;
			mainCtrl.Configuration.DeleteConvertedImageWhenApplicationClosed = checkBoxDeleteOnClose.Checked;
		}

		private void buttonAbout_Click(object sender, EventArgs e)
		{
			AssemblyName assembly = typeof(MainForm).Assembly.GetName();
			// The about box is built in code; the icon bitmap and the form are both disposed once
			// the modal dialog closes.
			using (Bitmap icon = Resources.ProgramIcon)
			using (Form about = new Form())
			{
				about.Text = string.Format(Resources.AboutOf, assembly.Name);
				about.FormBorderStyle = FormBorderStyle.FixedDialog;
				about.MaximizeBox = false;
				about.MinimizeBox = false;
				about.ShowInTaskbar = false;
				about.StartPosition = FormStartPosition.CenterParent;
				about.ClientSize = new Size(280, 88);
				about.Controls.Add(new PictureBox { Image = icon, Location = new Point(12, 12), Size = new Size(64, 64), SizeMode = PictureBoxSizeMode.Zoom });
				about.Controls.Add(new Label { Name = "labelAbout", Location = new Point(88, 12), Size = new Size(180, 64),
					Text = assembly.Name + Environment.NewLine + string.Format(Resources.VersionIs, assembly.Version) });
				about.ShowDialog(this);
			}
		}

		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing is cancelled while any owned ProgressForm still reports Converting.
			if (OwnedForms.OfType<ProgressForm>().Any(f => f.Converting))
			{
				MessageBox.Show(this, Resources.MessageOfConvertingOtherPictures, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				e.Cancel = true;
				return;
			}
			Config config = mainCtrl.Configuration;
			// Confirmation is asked only when deletion is on and there is something to delete; any
			// answer but Yes cancels closing.
			bool delete = config.DeleteConvertedImageWhenApplicationClosed && imageManagement.ConvertedImageList.Count > 0;
			if (delete && MessageBox.Show(this, Resources.MessageOfConfirmDeletePictAndCloseApp, Resources.MessageTitleConfirmDeletePictAndCloseApp,
				    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				e.Cancel = true;
				return;
			}
			// Set only after every check that can cancel the close has passed.
			Finishing = true;
			if (delete)
			{
				DeleteConvertedImages();
			}
			// When the window is minimized or maximized, RestoreBounds gives its normal rectangle,
			// so the next start opens at normal size.
			Rectangle bounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
			config.LocationOfMainWindow = bounds.Location;
			config.SizeOfMainWindow = bounds.Size;
			// Saved last, after the window bounds have been stored in the configuration.
			mainCtrl.Save();
		}

		/// <summary>
		/// Deletes the converted pictures, then each folder they were in that is left empty, and
		/// names the pictures that could not be deleted.
		/// </summary>
		private void DeleteConvertedImages()
		{
			List<string> failedFiles = new List<string>();
			List<string> directories = new List<string>();
			int number = 0;
			foreach (ConvertedImageInfo info in imageManagement.ConvertedImageList)
			{
				// Progress goes to labelDropHint. Refresh repaints it at once because this loop
				// runs on the UI thread without handling messages.
				labelDropHint.Text = string.Format(Resources.ProgressInfoFormDeletingCount, ++number, imageManagement.ConvertedImageList.Count);
				labelDropHint.Refresh();
				try
				{
					// File.Delete does not throw for a file that is already gone, so that file
					// counts as deleted and its folder is still checked.
					File.Delete(info.ConvertedPath);
					string directory = Path.GetDirectoryName(info.ConvertedPath);
					if (!directories.Contains(directory))
					{
						directories.Add(directory);
					}
				}
				catch
				{
					failedFiles.Add(info.ConvertedPath);
				}
			}
			// The list is cleared even when some deletions failed; failed paths are only reported.
			imageManagement.ConvertedImageList.Clear();
			foreach (string directory in directories)
			{
				try
				{
					// A folder is removed only when nothing is left in it; any error while
					// checking or deleting leaves the folder in place.
					if (Directory.GetFileSystemEntries(directory).Length == 0)
					{
						Directory.Delete(directory);
					}
				}
				catch
				{
				}
			}
			if (failedFiles.Count > 0)
			{
				MessageBox.Show(this, Resources.MessageOfFailedToDeleteSomePictures + Environment.NewLine + string.Join(Environment.NewLine, failedFiles),
					Resources.MessageTitleFailedToDeleteSomePictures, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
	}
}
