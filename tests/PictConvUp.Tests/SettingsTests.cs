/*
 * Checks how MainControl loads, saves and checks the configuration. Loading without a file gives
 * defaults, saving keeps changes, and any configuration that ConfigChecker rejects on load falls
 * back to all defaults. Tests reach the settings file at its fixed path under ApplicationData and
 * edit it directly to feed in bad values. The preset list is also checked for how OptimizePresets
 * removes empty and repeated sizes and orders the rest.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace PictConvUp.Tests
{
	public class SettingsTests
	{
		/// <summary>
		/// The ten presets a fresh configuration starts with, already in ascending area from 16384
		/// to 8847360.
		/// </summary>
		private static readonly Size[] defaultPresets =
		{
			new Size(128, 128), new Size(256, 256), new Size(512, 512), new Size(640, 480), new Size(800, 600),
			new Size(1024, 768), new Size(1280, 800), new Size(1366, 768), new Size(1920, 1080), new Size(4096, 2160),
		};

		private static string SettingsFile =>
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Calrero", "PictConvUp", "Config.xml");

		[Fact]
		public void LoadWithoutFileGivesDefaultsAndSaveKeepsChanges()
		{
			MainControl first = TestSupport.NewMainControl();
			Assert.Equal(defaultPresets, first.Configuration.PresetOfSizeOfConvertedImage);
			Assert.True(first.Configuration.InitializedPresetSize);
			// NewMainControl deleted the settings folder, so these values come from loading with
			// no file.
			Assert.Equal(new Size(1024, 768), first.Configuration.SizeOfFrameOfConvertedImage);

			first.Configuration.ToConvertExtension = ".webp/lossy";
			first.Configuration.WayOfDecideImageSize = WayOfDecideImageSize.MetricByHeight;
			first.Configuration.PresetOfSizeOfConvertedImage.RemoveAt(0);
			first.Save();
			Assert.True(File.Exists(SettingsFile));
			// After a save the settings file exists and no .tmp file is left next to it.
			Assert.False(File.Exists(Path.ChangeExtension(SettingsFile, ".tmp")));

			MainControl second = new MainControl();
			second.Load();
			Assert.Equal(".webp/lossy", second.Configuration.ToConvertExtension);
			Assert.Equal(WayOfDecideImageSize.MetricByHeight, second.Configuration.WayOfDecideImageSize);
			Assert.Equal(defaultPresets.Skip(1), second.Configuration.PresetOfSizeOfConvertedImage);
		}

		[Fact]
		public void LoadOfSettingsThatConfigCheckerRejectsGivesDefaults()
		{
			MainControl mainCtrl = TestSupport.NewMainControl();
			mainCtrl.Configuration.JpegConvertQuality = 10;
			mainCtrl.Save();
			string xml = File.ReadAllText(SettingsFile);
			// Setting the frame width to 0 gives a file that loads but fails the check.
			File.WriteAllText(SettingsFile, xml.Replace("<Width>1024</Width>", "<Width>0</Width>"));

			mainCtrl.Load();

			// A rejected file resets every setting, so quality returns to 75 even though the saved
			// 10 was itself valid.
			Assert.Equal(75, mainCtrl.Configuration.JpegConvertQuality);
			Assert.Equal(new Size(1024, 768), mainCtrl.Configuration.SizeOfFrameOfConvertedImage);
			Assert.Equal(defaultPresets, mainCtrl.Configuration.PresetOfSizeOfConvertedImage);
		}

		[Fact]
		public void ConfigCheckerRejectsNullTextsAndUndefinedChoices()
		{
			Assert.Throws<ArgumentException>(() => ConfigChecker.CheckConfig(new Config { ManualySetPathOfSavingConvertedImage = null }));
			// 3 is a value the enum does not define, and the checker is expected to throw for it,
			// as it does for a null text.
			Assert.Throws<ArgumentException>(() => ConfigChecker.CheckConfig(new Config { TrimAlignHorizonal = (HorizontalPosition)3 }));
			// A default Config must pass without throwing.
			ConfigChecker.CheckConfig(new Config());
		}

		[Fact]
		public void OptimizePresetsDropsEmptyAndRepeatedSizesAndSortsByArea()
		{
			MainControl mainCtrl = TestSupport.NewMainControl();
			// The input has a preset with zero width, a repeated 800 x 600, and two sizes of equal
			// area (200 x 200 and 400 x 100, both 40000).
			mainCtrl.Configuration.PresetOfSizeOfConvertedImage = new[]
			{
				new Size(800, 600), new Size(0, 100), new Size(200, 200), new Size(400, 100), new Size(800, 600),
			}.ToList();

			mainCtrl.OptimizePresets();

			// The zero-width size and the repeat are gone, and 800 x 600 (480000) sorts last. 400
			// x 100 is expected before 200 x 200, so equal areas do not keep their input order.
			Assert.Equal(new[] { new Size(400, 100), new Size(200, 200), new Size(800, 600) }, mainCtrl.Configuration.PresetOfSizeOfConvertedImage);
		}
	}
}
