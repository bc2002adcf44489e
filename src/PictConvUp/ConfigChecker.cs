using System;

namespace PictConvUp
{
	/// <summary>
	/// 読み込んだ設定の検査
	/// </summary>
	internal static class ConfigChecker
	{
		/// <summary>
		/// Throws ArgumentException when a loaded configuration cannot be used: a null list or
		/// string, an enum value that ExtDefine does not define, or a frame side below 1.
		/// </summary>
		public static void CheckConfig(Config config)
		{
			if (config.PresetOfSizeOfConvertedImage == null || config.ToConvertExtension == null ||
				config.ManualySetPathOfSavingConvertedImage == null)
			{
				throw new ArgumentException("A list or string setting is missing.");
			}
			CheckDefined(config.ActionWhenConvertImage);
			CheckDefined(config.WayOfDecideImageSize);
			CheckDefined(config.TrimAlignVertical);
			CheckDefined(config.TrimAlignHorizonal);
			CheckDefined(config.LocationToSaveConvertedImage);
			CheckDefined(config.ActionOfConvertWindowWhenConverted);
			if (config.SizeOfFrameOfConvertedImage.Width < 1 || config.SizeOfFrameOfConvertedImage.Height < 1)
			{
				throw new ArgumentException("The frame size must be at least 1x1.");
			}
		}

		private static void CheckDefined<T>(T value) where T : struct
		{
			if (!Enum.IsDefined(typeof(T), value))
			{
				throw new ArgumentException(typeof(T).Name + " has no value " + value + ".");
			}
		}
	}
}
