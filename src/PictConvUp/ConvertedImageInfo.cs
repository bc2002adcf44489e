namespace PictConvUp
{
	/// <summary>
	/// 変換済み画像の情報
	/// </summary>
	internal class ConvertedImageInfo
	{
		/// <param name="originalPath">変換前の画像へのパス</param>
		/// <param name="convertedPath">変換後の画像へのパス</param>
		public ConvertedImageInfo(string originalPath, string convertedPath)
		{
			OriginalPath = originalPath;
			ConvertedPath = convertedPath;
		}

		/// <summary>
		/// 変換前の画像へのパス
		/// </summary>
		public string OriginalPath { get; private set; }

		/// <summary>
		/// 変換後の画像へのパス
		/// </summary>
		public string ConvertedPath { get; private set; }
	}
}
