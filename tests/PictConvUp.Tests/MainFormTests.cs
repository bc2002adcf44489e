using Calrero.Forms;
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
		private readonly string saveFolder = Path.Combine(TestSupport.NewFolder(), "converted");

		/// <summary>
		/// Drops the files on the window as the desktop would, and waits for the conversion.
		/// </summary>
		private static void Drop(MainForm form, params string[] files)
		{
			DragEventArgs drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
			typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { drop });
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
			saved.Save();

			TestSupport.Drive(() => typeof(MainForm).Assembly.EntryPoint.Invoke(null, null), () =>
			{
				MainForm form = TestSupport.OpenForm<MainForm>();
				if (form == null || !form.Visible)
				{
					return false;
				}
				Assert.Equal(new Rectangle(30, 40, 700, 520), form.Bounds);
				Assert.Equal(640, TestSupport.Find<NumericUpDown>(form, "numericUpDownWidth").Value);
				Assert.Equal(480, TestSupport.Find<NumericUpDown>(form, "numericUpDownHeight").Value);
				Assert.Equal("640 x 480", TestSupport.Find<ComboBox>(form, "comboBoxPreset").Text);
				Assert.Equal(Properties.Resources.ConvertFormatWebpLossy, TestSupport.Find<ComboBox>(form, "comboBoxFormat").Text);
				Assert.Equal(2, TestSupport.Find<ComboBox>(form, "comboBoxProgressWindow").SelectedIndex);

				TestSupport.Find<NumericUpDown>(form, "numericUpDownHeight").Value = 300;
				TestSupport.Find<ComboBox>(form, "comboBoxFormat").SelectedIndex = 2;
				TestSupport.Find<ComboBox>(form, "comboBoxSizeMethod").SelectedIndex = (int)WayOfDecideImageSize.MetricByWidth;
				TestSupport.Find<CheckBox>(form, "checkBoxDeleteOnClose").Checked = true;
				form.Location = new Point(50, 60);
				form.Close();
				return true;
			});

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
				TestSupport.Find<ComboBox>(form, "comboBoxSizeMethod").SelectedIndex = (int)WayOfDecideImageSize.TrimByAspectRatioAndResize;
				TestSupport.Find<ComboBox>(form, "comboBoxFormat").SelectedIndex = 3;

				Drop(form, TestSupport.WritePicture(sourceFolder, "wide.png", 300, 100), TestSupport.WritePicture(sourceFolder, "tall.png", 100, 300));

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
				sizes.SetSelected(9, true);
				TestSupport.Find<Button>(editor, "buttonDelete").PerformClick();
				Assert.Equal(8, mainCtrl.Configuration.PresetOfSizeOfConvertedImage.Count);
				Assert.DoesNotContain(new Size(128, 128), mainCtrl.Configuration.PresetOfSizeOfConvertedImage);
				Assert.Equal(8, sizes.Items.Count);
				editor.Close();
			}
			MainControl saved = new MainControl();
			saved.Load();
			Assert.Equal(mainCtrl.Configuration.PresetOfSizeOfConvertedImage, saved.Configuration.PresetOfSizeOfConvertedImage);

			using (PresetEditForm editor = new PresetEditForm(mainCtrl))
			{
				editor.Show();
				TestSupport.Find<Button>(editor, "buttonAddDefaults").PerformClick();
				Assert.Equal(10, TestSupport.Find<ListBox>(editor, "listBoxSize").Items.Count);
			}

			mainCtrl.Configuration.SizeOfFrameOfConvertedImage = new Size(700, 500);
			using (MainForm form = new MainForm(mainCtrl))
			{
				form.Show();
				ComboBox presets = TestSupport.Find<ComboBox>(form, "comboBoxPreset");
				presets.SelectedIndex = presets.Items.Count - 2;
				Assert.Equal(new Size(700, 500), mainCtrl.Configuration.PresetOfSizeOfConvertedImage[4]);
				Assert.Equal(new Size(700, 500), presets.SelectedItem);
				Assert.Equal(13, presets.Items.Count);
			}
		}

		[Fact]
		public void CloseDeletesTheConvertedPicturesWhenConfirmed()
		{
			MainControl mainCtrl = TestSupport.NewMainControl(saveFolder);
			mainCtrl.Configuration.DeleteConvertedImageWhenApplicationClosed = true;
			MainForm form = new MainForm(mainCtrl);
			form.Show();
			Drop(form, TestSupport.WritePicture(sourceFolder, "one.png", 30, 30), TestSupport.WritePicture(sourceFolder, "two.png", 30, 30));
			Assert.Equal(2, Directory.GetFiles(saveFolder).Length);

			TestSupport.Answer(form.Close, DialogResult.No);
			Assert.True(form.Visible);
			Assert.Equal(2, Directory.GetFiles(saveFolder).Length);

			TestSupport.Answer(form.Close, DialogResult.Yes);
			Assert.False(Directory.Exists(saveFolder));
		}

		[Fact]
		public void WindowOffTheWorkingAreaIsMovedJustInside()
		{
			Rectangle area = Screen.PrimaryScreen.WorkingArea;

			Rectangle moved = BetterWindowRectangleCalculate.GetBetterWindowRectangle(new Rectangle(area.Right - 50, area.Bottom - 50, 200, 100));

			Assert.Equal(new Rectangle(area.Right - 200, area.Bottom - 100, 200, 100), moved);
		}
	}
}
