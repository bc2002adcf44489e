/*
 * Holds the loaded Config for the main window and saves it through a DataSaveLoad of Config bound
 * to Config.xml and Config.tmp in the roaming settings directory. Load must run before anything
 * reads Configuration. It falls back to a fresh Config on any failure and adds the default size
 * presets the first time. Presets are kept free of zero sizes and duplicates, and are sorted by
 * area and then height through SizeCompare.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Calrero.IO;

namespace PictConvUp
{
	/// <summary>
	/// メインウィンドウのコントローラ
	/// </summary>
	internal class MainControl
	{
		private DataSaveLoad<Config> dsl;

		/// <summary>
		/// 設定
		/// </summary>
		public Config Configuration { get; set; }

		/// <summary>
		/// Default presets, listed in ascending area from 128x128 (16384) to 4096x2160 (8847360).
		/// </summary>
		private List<Size> defaltPresets = new List<Size>();

		private SuggestSettingDirectory suggestSettingDirectory = new SuggestSettingDirectory("Calrero", "PictConvUp");

		#region methods

		/// <summary>
		/// 初期化
		/// </summary>
		public MainControl()
		{
			dsl = new DataSaveLoad<Config>(Path.Combine(suggestSettingDirectory.RoamingSettingDirectoryFullPath, "Config.xml"),
			Path.Combine(suggestSettingDirectory.RoamingSettingDirectoryFullPath, "Config.tmp"));
			defaltPresets.Add(new Size(128, 128));
			defaltPresets.Add(new Size(256, 256));
			defaltPresets.Add(new Size(512, 512));
			defaltPresets.Add(new Size(640, 480));
			defaltPresets.Add(new Size(800, 600));
			defaltPresets.Add(new Size(1024, 768));
			defaltPresets.Add(new Size(1280, 800));
			defaltPresets.Add(new Size(1366, 768));
			defaltPresets.Add(new Size(1920, 1080));
			defaltPresets.Add(new Size(4096, 2160));
		}

		/// <summary>
		/// 設定の保存
		/// </summary>
		public void Save()
		{
			// Locking dsl keeps two saves from running at once. Any failure, including creating
			// the directory, is swallowed, so a failed save is silent.
			lock (dsl)
			{
				try
				{
					suggestSettingDirectory.CreateRoamingDirectory();
					dsl.Save(Configuration);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// 設定のロード
		/// </summary>
		public void Load()
		{
			try
			{
				Configuration = dsl.Load();
				ConfigChecker.CheckConfig(Configuration);
				OptimizePresets();
			}
			catch
			{
				// A fresh Config has InitializedPresetSize false, so the block below also adds the
				// defaults after a failed load.
				Configuration = new Config();
			}
			if (!Configuration.InitializedPresetSize)
			{
				AddDefaultsPreset();
				Configuration.InitializedPresetSize = true;
			}
		}

		/// <summary>
		/// デフォルトプリセットの追加
		/// </summary>
		public void AddDefaultsPreset()
		{
			Configuration.PresetOfSizeOfConvertedImage.AddRange(defaltPresets);
			OptimizePresets();
		}

		/// <summary>
		/// プリセットの最適化
		/// </summary>
		public void OptimizePresets()
		{
			List<Size> optimizedPresets = new List<Size>();
			foreach (var item in Configuration.PresetOfSizeOfConvertedImage)
			{
				// Only an exact zero width or height is dropped, so negative values are kept. A
				// repeated size is dropped after its first occurrence.
				if (item.Width != 0 && item.Height != 0 && !optimizedPresets.Contains(item))
				{
					optimizedPresets.Add(item);
				}
				// Sorting after each addition still leaves the final list ordered by SizeCompare.
				optimizedPresets.Sort(SizeCompare);
			}
			Configuration.PresetOfSizeOfConvertedImage = optimizedPresets;
		}

		/// <summary>
		/// 保存フォルダの取得
		/// </summary>
		public string SavePath {
			get
			{
				// MyPictures maps to a fixed subfolder of the user's Pictures folder. Any other
				// choice returns the manual path as stored, which may be empty.
				if (Configuration.LocationToSaveConvertedImage == PathList.MyPictures)
				{
					return Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), "PictConvUp Converted");
				}
				else
				{
					return Configuration.ManualySetPathOfSavingConvertedImage;
				}
			}
		}

		#endregion methods


		#region static methods

		/// <summary>
		/// サイズの比較
		/// </summary>
		/// <param name="x">比較対象１</param>
		/// <param name="y">比較対象２</param>
		/// <returns>比較結果の整数値が返る</returns>
		public static int SizeCompare(Size x, Size y)
		{
			// Orders by area, then by height. 640x480 (307200) comes before 800x600 (480000).
			// 512x256 and 256x512 both have area 131072, so the height difference 256 - 512 = -256
			// puts 512x256 first.
			int retVal = ((x.Width * x.Height) - (y.Width * y.Height));
			if (retVal == 0)
			{
				return x.Height - y.Height;
			}
			return retVal;
		}
		#endregion static methods
	}
}
