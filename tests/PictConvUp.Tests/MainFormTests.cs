/*
 * Runs the program's windows in-process and works them as a user would. It fills controls, drops
 * files, presses keys and answers message boxes. Drops and key presses raise the protected Control
 * handlers through reflection. Modal windows and message boxes are driven by TestSupport.Drive and
 * Answer, which poll on the UI thread. The tests then check the saved settings, the files written,
 * the list of converted pictures, the clipboard and closing. Conversions run in ProgressForm
 * windows, so tests wait for all of them to close before checking results.
 */
using Calrero.Forms;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace PictConvUp.Tests
{
	public class MainFormTests
	{
		private readonly string sourceFolder = TestSupport.NewFolder();
		/// <summary>
		/// The converted subfolder is not created here, so the tests rely on conversion writing
		/// into a folder that does not exist yet.
		/// </summary>
		private readonly string saveFolder = Path.Combine(TestSupport.NewFolder(), "converted");

		/// <summary>
		/// Drops the files on the window as the desktop would, and waits for the conversion.
		/// </summary>
		private static void Drop(MainForm form, params string[] files)
		{
			StartDrop(form, files);
			TestSupport.WaitForBatches();
		}

		/// <summary>
		/// Calls the protected OnDragDrop with a FileDrop data object, which raises the form's
		/// DragDrop handlers. It returns without waiting, so progress windows may still be
		/// converting.
		/// </summary>
		private static void StartDrop(MainForm form, params string[] files)
		{
			DragEventArgs drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
			typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { drop });
		}

		/// <summary>
		/// Presses keys in the control as the keyboard would.
		/// </summary>
		private static void Press(Control control, Keys keys)
		{
			// OnKeyDown is protected, so it is called through reflection; it raises the control's
			// KeyDown handlers with the given key combination.
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { new KeyEventArgs(keys) });
		}

		[Fact]
		public void StartShowsTheSettingsAndCloseSavesWhatTheControlsChanged()
		{
			MainControl saved = TestSupport.NewMainControl();
			saved.Configuration.SizeOfFrameOfConvertedImage = new Size(640, 480);
			saved.Configuration.ToConvertExtension = ".webp/lossy";
			saved.Configuration.ActionOfConvertWindowWhenConverted = ActionOfWorkedWindow.DontClose;
			saved.Configuration.SizeOfMainWindow = new Size(700, 520);
			saved.Configuration.LocationOfMainWindow = new Point(30, 40);
			// Settings are saved before start-up so the program's entry point loads them instead
			// of defaults.
			saved.Save();

			// The entry point takes the argument array, so an empty one stands for no command
			// line. Closing the main window ends its message loop, which lets Drive return.
			TestSupport.Drive(() => typeof(MainForm).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }), () =>
			{
				MainForm form = TestSupport.OpenForm<MainForm>();
				// The step is polled every 50 ms; it returns false until the main window has
				// appeared.
				if (form == null || !form.Visible)
				{
					return false;
				}
				Assert.Equal(new Rectangle(30, 40, 700, 520), form.Bounds);
				Assert.Equal(640, TestSupport.Find<NumericUpDown>(form, "numericUpDownWidth").Value);
				Assert.Equal(480, TestSupport.Find<NumericUpDown>(form, "numericUpDownHeight").Value);
				Assert.Equal("640 x 480", TestSupport.Find<ComboBox>(form, "comboBoxPreset").Text);
				Assert.Equal(Properties.Resources.ConvertFormatWebpLossy, TestSupport.Find<ComboBox>(form, "comboBoxFormat").Text);
				// Index 2 of the progress-window choice is the one shown for
				// ActionOfWorkedWindow.DontClose.
				Assert.Equal(2, TestSupport.Find<ComboBox>(form, "comboBoxProgressWindow").SelectedIndex);

				TestSupport.Find<NumericUpDown>(form, "numericUpDownHeight").Value = 300;
				// Format index 2 is stored as ".jpg", as the reloaded setting below shows.
				TestSupport.Find<ComboBox>(form, "comboBoxFormat").SelectedIndex = 2;
				TestSupport.Find<ComboBox>(form, "comboBoxSizeMethod").SelectedIndex = (int)WayOfDecideImageSize.MetricByWidth;
				TestSupport.Find<CheckBox>(form, "checkBoxDeleteOnClose").Checked = true;
				form.Location = new Point(50, 60);
				form.Close();
				return true;
			});

			// A fresh MainControl reads the file, so these values prove that closing the window
			// saved what the controls changed.
			MainControl loaded = new MainControl();
			loaded.Load();
			Assert.Equal(new Size(640, 300), loaded.Configuration.SizeOfFrameOfConvertedImage);
			Assert.Equal(".jpg", loaded.Configuration.ToConvertExtension);
			Assert.Equal(WayOfDecideImageSize.MetricByWidth, loaded.Configuration.WayOfDecideImageSize);
			Assert.True(loaded.Configuration.DeleteConvertedImageWhenApplicationClosed);
			Assert.Equal(new Point(50, 60), loaded.Configuration.LocationOfMainWindow);
		}

		[Fact]
		public void DroppedPicturesAreConvertedAndListed()
		{
			MainControl mainCtrl = TestSupport.NewMainControl(saveFolder);
			using (MainForm form = new MainForm(mainCtrl))
			{
				form.Show();
				TestSupport.Find<NumericUpDown>(form, "numericUpDownWidth").Value = 50;
				TestSupport.Find<NumericUpDown>(form, "numericUpDownHeight").Value = 50;
				// Both 300 x 100 and 100 x 300 are trimmed to a square on their shorter side and
				// scaled to the 50 x 50 frame. Format index 3 writes .bmp, as the expected names
				// show.
				TestSupport.Find<ComboBox>(form, "comboBoxSizeMethod").SelectedIndex = (int)WayOfDecideImageSize.TrimByAspectRatioAndResize;
				TestSupport.Find<ComboBox>(form, "comboBoxFormat").SelectedIndex = 3;

				Drop(form, TestSupport.WritePicture(sourceFolder, "wide.png", 300, 100), TestSupport.WritePicture(sourceFolder, "tall.png", 100, 300));

				// The list shows only file names, in the order the files were dropped.
				Assert.Equal(new[] { "wide.bmp", "tall.bmp" }, TestSupport.Find<ListBox>(form, "listBoxConverted").Items.Cast<string>());
				foreach (string name in new[] { "wide.bmp", "tall.bmp" })
				{
					using (Image image = Image.FromFile(Path.Combine(saveFolder, name)))
					{
						Assert.Equal(new Size(50, 50), image.Size);
					}
				}
			}
		}

		[Fact]
		public void PresetsAreEditedAndTheCurrentFrameAdded()
		{
			MainControl mainCtrl = TestSupport.NewMainControl();
			using (PresetEditForm editor = new PresetEditForm(mainCtrl))
			{
				editor.Show();
				ListBox sizes = TestSupport.Find<ListBox>(editor, "listBoxSize");
				sizes.SetSelected(0, true);
				// In the default list, items 0 and 9 are 128 x 128 and 4096 x 2160, so deleting
				// them leaves 8 presets.
				sizes.SetSelected(9, true);
				TestSupport.Find<Button>(editor, "buttonDelete").PerformClick();
				Assert.Equal(8, mainCtrl.Configuration.PresetOfSizeOfConvertedImage.Count);
				Assert.DoesNotContain(new Size(128, 128), mainCtrl.Configuration.PresetOfSizeOfConvertedImage);
				Assert.Equal(8, sizes.Items.Count);
				editor.Close();
			}
			MainControl saved = new MainControl();
			// Reloading from disk shows that the deletion was saved at once, not only kept in
			// memory.
			saved.Load();
			Assert.Equal(mainCtrl.Configuration.PresetOfSizeOfConvertedImage, saved.Configuration.PresetOfSizeOfConvertedImage);

			using (PresetEditForm editor = new PresetEditForm(mainCtrl))
			{
				editor.Show();
				TestSupport.Find<Button>(editor, "buttonAddDefaults").PerformClick();
				// Restoring defaults brings back the two deleted sizes without duplicating the
				// other eight, giving 10.
				Assert.Equal(10, TestSupport.Find<ListBox>(editor, "listBoxSize").Items.Count);
			}

			mainCtrl.Configuration.SizeOfFrameOfConvertedImage = new Size(700, 500);
			using (MainForm form = new MainForm(mainCtrl))
			{
				form.Show();
				ComboBox presets = TestSupport.Find<ComboBox>(form, "comboBoxPreset");
				// The second-to-last entry adds the current 700 x 500 frame as a preset. Ordered
				// by area (307200 for 640 x 480 < 350000 < 480000 for 800 x 600), it lands at
				// index 4. With 11 presets, 15 entries leave four after them.
				presets.SelectedIndex = presets.Items.Count - 2;
				Assert.Equal(new Size(700, 500), mainCtrl.Configuration.PresetOfSizeOfConvertedImage[4]);
				Assert.Equal(new Size(700, 500), presets.SelectedItem);
				Assert.Equal(15, presets.Items.Count);
			}
		}

		[Fact]
		public void DisplaySizeAndSwappedFrameAreChosenLikePresets()
		{
			MainControl mainCtrl = TestSupport.NewMainControl();
			mainCtrl.Configuration.SizeOfFrameOfConvertedImage = new Size(800, 600);
			var presetsBefore = mainCtrl.Configuration.PresetOfSizeOfConvertedImage.ToList();
			using (MainForm form = new MainForm(mainCtrl))
			{
				form.Show();
				ComboBox presets = TestSupport.Find<ComboBox>(form, "comboBoxPreset");

				// The third-to-last entry swaps width and height of the 800 x 600 frame and
				// updates the width box, but adds no preset.
				presets.SelectedIndex = presets.Items.Count - 3;
				Assert.Equal(new Size(600, 800), mainCtrl.Configuration.SizeOfFrameOfConvertedImage);
				Assert.Equal(600, TestSupport.Find<NumericUpDown>(form, "numericUpDownWidth").Value);
				Assert.Equal(presetsBefore, mainCtrl.Configuration.PresetOfSizeOfConvertedImage);

				// The fourth-to-last entry takes the size of the screen the window is on, again
				// leaving the presets unchanged.
				presets.SelectedIndex = presets.Items.Count - 4;
				Assert.Equal(Screen.FromControl(form).Bounds.Size, mainCtrl.Configuration.SizeOfFrameOfConvertedImage);
				Assert.Equal(presetsBefore, mainCtrl.Configuration.PresetOfSizeOfConvertedImage);
			}
		}

		[Fact]
		public void AboutShowsTheVersion()
		{
			using (MainForm form = new MainForm(TestSupport.NewMainControl()))
			{
				form.Show();
				string shown = null;
				// The About window is modal, so the click runs inside Drive. The step finds that
				// window by its title, reads its label and closes it to end the modal loop.
				TestSupport.Drive(TestSupport.Find<Button>(form, "buttonAbout").PerformClick, () =>
				{
					Form about = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "About PictConvUp");
					if (about == null)
					{
						return false;
					}
					shown = TestSupport.Find<Label>(about, "labelAbout").Text;
					about.Close();
					return true;
				});
				Assert.Contains("Version " + typeof(MainForm).Assembly.GetName().Version, shown);
			}
		}

		[Fact]
		public void SelectingConvertedPicturesTellsOfThem()
		{
			MainControl mainCtrl = TestSupport.NewMainControl(saveFolder);
			using (MainForm form = new MainForm(mainCtrl))
			{
				form.Show();
				// The alpha picture is written as 32-bit ARGB, which is why its details end with
				// "32 bit".
				string source = TestSupport.WritePicture(sourceFolder, "alpha.png", 40, 30, true);
				Drop(form, source, TestSupport.WritePicture(sourceFolder, "other.png", 40, 30));
				ListBox list = TestSupport.Find<ListBox>(form, "listBoxConverted");
				Label info = TestSupport.Find<Label>(form, "labelSelectedInfo");

				list.SetSelected(0, true);
				// With one item selected, the label gives the source path, the byte length of the
				// converted file and its bit depth, one per line.
				Assert.Equal(string.Join(Environment.NewLine, "Converted from " + source,
					new FileInfo(Path.Combine(saveFolder, "alpha.png")).Length + " bytes", "32 bit"), info.Text);

				// SetSelected adds to the selection, so two items are now selected and only their
				// count is shown.
				list.SetSelected(1, true);
				Assert.Equal("2 items selected", info.Text);
			}
		}

		[Fact]
		public void CopyPutsTheSelectedPicturesThatStillExistOnTheClipboard()
		{
			MainControl mainCtrl = TestSupport.NewMainControl(saveFolder);
			using (MainForm form = new MainForm(mainCtrl))
			{
				form.Show();
				Drop(form, TestSupport.WritePicture(sourceFolder, "one.png", 30, 30), TestSupport.WritePicture(sourceFolder, "two.png", 30, 30));
				ListBox list = TestSupport.Find<ListBox>(form, "listBoxConverted");
				list.SetSelected(0, true);
				list.SetSelected(1, true);

				Press(list, Keys.Control | Keys.C);
				// Ctrl+C puts the full paths of both selected pictures on the clipboard as a file
				// drop list, in list order.
				Assert.Equal(new[] { Path.Combine(saveFolder, "one.png"), Path.Combine(saveFolder, "two.png") }, Clipboard.GetFileDropList().Cast<string>());

				File.Delete(Path.Combine(saveFolder, "one.png"));
				// Once one file is gone, the copy shows a message box, answered with OK, and still
				// copies the file that exists.
				Assert.Equal(Properties.Resources.MessageOfNotFoundSomePicturesWhenCopyToClipboard, TestSupport.Answer(() => Press(list, Keys.Control | Keys.C), DialogResult.OK));
				Assert.Equal(new[] { Path.Combine(saveFolder, "two.png") }, Clipboard.GetFileDropList().Cast<string>());
			}
		}

		[Fact]
		public void OpenHandsThePictureToTheDesktopOrSaysItIsGone()
		{
			string bin = TestSupport.NewFolder();
			string opened = Path.Combine(bin, "opened");
			File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > '" + opened + "'\n");
			Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
			string path = Environment.GetEnvironmentVariable("PATH");
			// The script's folder is put first in PATH so it is found before any real xdg-open;
			// the finally block restores PATH because it is shared by the whole process.
			Environment.SetEnvironmentVariable("PATH", bin + Path.PathSeparator + path);
			try
			{
				using (MainForm form = new MainForm(TestSupport.NewMainControl(saveFolder)))
				{
					form.Show();
					Drop(form, TestSupport.WritePicture(sourceFolder, "shown.png", 30, 30));
					ListBox list = TestSupport.Find<ListBox>(form, "listBoxConverted");
					list.SetSelected(0, true);
					string converted = Path.Combine(saveFolder, "shown.png");

					Press(list, Keys.Return);
					// The script runs as a separate process, so the test pumps UI messages until
					// its output appears; TrimEnd drops the newline echo adds.
					TestSupport.WaitFor(() => File.Exists(opened) && File.ReadAllText(opened).Length > 0);
					Assert.Equal(converted, File.ReadAllText(opened).TrimEnd());

					File.Delete(converted);
					// Opening a converted picture that was deleted shows a not-found message
					// instead.
					Assert.Equal(Properties.Resources.MessageOfNotFoundTheFile, TestSupport.Answer(() => Press(list, Keys.Return), DialogResult.OK));
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("PATH", path);
			}
		}

		[Fact]
		public void BatchesRunSideBySideAndKeepTheWindowOpen()
		{
			MainControl mainCtrl = TestSupport.NewMainControl(saveFolder);
			using (MainForm form = new MainForm(mainCtrl))
			{
				form.Show();
				string picture = TestSupport.WritePicture(sourceFolder, "same.png", 200, 200);
				StartDrop(form, picture);
				// Both drops start without waiting, so two progress windows are converting the
				// same picture at once.
				StartDrop(form, picture);
				Assert.Equal(2, Application.OpenForms.OfType<ProgressForm>().Count());

				// The box is answered only once both batches have ended, while their windows cannot close.
				Assert.Equal(Properties.Resources.MessageOfConvertingOtherPictures, TestSupport.Answer(form.Close, DialogResult.OK, () => Application.OpenForms.OfType<ProgressForm>().All(p => !p.Converting)));
				Assert.True(form.Visible);

				TestSupport.WaitForBatches();
				// The two batches may finish in either order, so names are sorted ordinally; '('
				// sorts before '.', putting same(1).png first.
				Assert.Equal(new[] { "same(1).png", "same.png" }, TestSupport.Find<ListBox>(form, "listBoxConverted").Items.Cast<string>().OrderBy(n => n, StringComparer.Ordinal));
				Assert.Equal(2, Directory.GetFiles(saveFolder).Length);
			}
		}

		[Fact]
		public void CloseDeletesTheConvertedPicturesWhenConfirmed()
		{
			MainControl mainCtrl = TestSupport.NewMainControl(saveFolder);
			mainCtrl.Configuration.DeleteConvertedImageWhenApplicationClosed = true;
			// The form is not in a using block, because the Yes answer below closes it.
			MainForm form = new MainForm(mainCtrl);
			form.Show();
			Drop(form, TestSupport.WritePicture(sourceFolder, "one.png", 30, 30), TestSupport.WritePicture(sourceFolder, "two.png", 30, 30));
			Assert.Equal(2, Directory.GetFiles(saveFolder).Length);

			// Answering No cancels the close: the window stays and both converted files remain.
			TestSupport.Answer(form.Close, DialogResult.No);
			Assert.True(form.Visible);
			Assert.Equal(2, Directory.GetFiles(saveFolder).Length);

			// The label is found before the Yes answer, which closes the form; it keeps the last
			// progress text.
			Label hint = TestSupport.Find<Label>(form, "labelDropHint");
			TestSupport.Answer(form.Close, DialogResult.Yes);
			// With deletion confirmed, the whole save folder is removed, not only the two files.
			Assert.False(Directory.Exists(saveFolder));
			Assert.Equal("Deleting 2 of 2", hint.Text);
		}

		[Fact]
		public void WindowOffTheWorkingAreaIsMovedJustInside()
		{
			Rectangle area = Screen.PrimaryScreen.WorkingArea;

			// The 200 x 100 window starts 50 px from the working area's right and bottom edges, so
			// it sticks out by 150 and 50.
			Rectangle moved = BetterWindowRectangleCalculate.GetBetterWindowRectangle(new Rectangle(area.Right - 50, area.Bottom - 50, 200, 100));

			// It is moved only as far as needed: its right and bottom edges end on the working
			// area's edges, and its size stays the same.
			Assert.Equal(new Rectangle(area.Right - 200, area.Bottom - 100, 200, 100), moved);
		}
	}
}
