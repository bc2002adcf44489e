using System.Collections.Generic;

namespace PictConvUp
{
	/// <summary>
	/// 起動中に変換した画像の管理
	/// </summary>
	internal class ImageManagement
	{
		/// <summary>
		/// 変換済み画像情報リスト。古いものが先頭になる。
		/// </summary>
		public List<ConvertedImageInfo> ConvertedImageList { get; } = new List<ConvertedImageInfo>();
	}
}
