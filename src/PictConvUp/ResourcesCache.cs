/*
 * Reads each bitmap and the icon once from Properties.Resources and exposes them as static
 * properties, so every later read returns the same instance. Four lookup methods map a
 * VerticalPosition or HorizontalPosition to the matching trim image, one pair for the no-resize
 * set and one for the resize set. Each lookup falls back to a single image for every value other
 * than its two named edges.
 */
using System.Drawing;

namespace PictConvUp
{
	internal static class ResourcesCache
	{
		/// <summary>
		/// The static constructor runs once before the first member access, so all properties are
		/// filled before any lookup returns one.
		/// </summary>
		static ResourcesCache()
		{
			DontConvert = Properties.Resources.DontConvert;
			FillAllRangeOfFrameTate = Properties.Resources.FillAllRangeOfFrameTate;
			FillAllRangeOfFrameYoko = Properties.Resources.FillAllRangeOfFrameYoko;
			IgnoreAspectRatioTate = Properties.Resources.IgnoreAspectRatioTate;
			IgnoreAspectRatioYoko = Properties.Resources.IgnoreAspectRatioYoko;
			PutAllRangeOfImageInFrameTate = Properties.Resources.PutAllRangeOfImageInFrameTate;
			PutAllRangeOfImageInFrameYoko = Properties.Resources.PutAllRangeOfImageInFrameYoko;
			// The icon property is filled from Icon_PictConvUp_2_2, whose name differs from the
			// property's.
			PictConvUpIcon = Properties.Resources.Icon_PictConvUp_2_2;
			// Properties named NoSizeChange are filled from resources named NoResize, so a search
			// by resource name will not find the property.
			TrimByAspectRatioNoSizeChangeTate = Properties.Resources.TrimByAspectRatioNoResizeTate;
			TrimByAspectRatioNoSizeChangeLeft = Properties.Resources.TrimByAspectRatioNoResizeLeft;
			TrimByAspectRatioNoSizeChangeRight = Properties.Resources.TrimByAspectRatioNoResizeRight;
			TrimByAspectRatioNoSizeChangeYoko = Properties.Resources.TrimByAspectRatioNoResizeYoko;
			TrimByAspectRatioNoSizeChangeTop = Properties.Resources.TrimByAspectRatioNoResizeTop;
			TrimByAspectRatioNoSizeChangeBottom = Properties.Resources.TrimByAspectRatioNoResizeBottom;
			// Likewise, the AndSizeChange properties come from the AndResize resources.
			TrimByAspectRatioAndSizeChangeTate = Properties.Resources.TrimByAspectRatioAndResizeTate;
			TrimByAspectRatioAndSizeChangeLeft = Properties.Resources.TrimByAspectRatioAndResizeLeft;
			TrimByAspectRatioAndSizeChangeRight = Properties.Resources.TrimByAspectRatioAndResizeRight;
			TrimByAspectRatioAndSizeChangeYoko = Properties.Resources.TrimByAspectRatioAndResizeYoko;
			TrimByAspectRatioAndSizeChangeTop = Properties.Resources.TrimByAspectRatioAndResizeTop;
			TrimByAspectRatioAndSizeChangeBottom = Properties.Resources.TrimByAspectRatioAndResizeBottom;
		}

		/// <summary>
		/// Setters are private, so only the static constructor assigns these properties.
		/// </summary>
		public static Bitmap DontConvert { get; private set; }
		public static Bitmap FillAllRangeOfFrameTate { get; private set; }
		public static Bitmap FillAllRangeOfFrameYoko { get; private set; }
		public static Bitmap IgnoreAspectRatioTate { get; private set; }
		public static Bitmap IgnoreAspectRatioYoko { get; private set; }
		public static Bitmap PutAllRangeOfImageInFrameTate { get; private set; }
		public static Bitmap PutAllRangeOfImageInFrameYoko { get; private set; }
		/// <summary>
		/// The no-resize set has six images: Tate and Yoko, which serve as fallbacks, plus one for
		/// each edge.
		/// </summary>
		public static Bitmap TrimByAspectRatioNoSizeChangeTate { get; private set; }
		public static Bitmap TrimByAspectRatioNoSizeChangeLeft { get; private set; }
		public static Bitmap TrimByAspectRatioNoSizeChangeRight { get; private set; }
		public static Bitmap TrimByAspectRatioNoSizeChangeYoko { get; private set; }
		public static Bitmap TrimByAspectRatioNoSizeChangeTop { get; private set; }
		public static Bitmap TrimByAspectRatioNoSizeChangeBottom { get; private set; }

		/// <summary>
		/// The resize set mirrors the no-resize set image for image.
		/// </summary>
		public static Bitmap TrimByAspectRatioAndSizeChangeTate { get; private set; }
		public static Bitmap TrimByAspectRatioAndSizeChangeLeft { get; private set; }
		public static Bitmap TrimByAspectRatioAndSizeChangeRight { get; private set; }
		public static Bitmap TrimByAspectRatioAndSizeChangeYoko { get; private set; }
		public static Bitmap TrimByAspectRatioAndSizeChangeTop { get; private set; }
		public static Bitmap TrimByAspectRatioAndSizeChangeBottom { get; private set; }

		/// <summary>
		/// No sizeの場合の垂直位置別 "最低限の処理" 画像の取得
		/// </summary>
		/// <param name="vertical">垂直位置</param>
		/// <returns></returns>
		public static Bitmap GetImageTrimByAspectRatioNoSizeChange(VerticalPosition vertical)
		{
			// Top and Bottom get their own images; every other vertical value falls back to the
			// Yoko image.
			switch (vertical)
			{
				case VerticalPosition.Top:
					return TrimByAspectRatioNoSizeChangeTop;
				case VerticalPosition.Bottom:
					return TrimByAspectRatioNoSizeChangeBottom;
				default:
					return TrimByAspectRatioNoSizeChangeYoko;
			}
		}

		/// <summary>
		/// No sizeの場合の水平位置別 "最低限の処理" 画像の取得
		/// </summary>
		/// <param name="horizontal">水平位置</param>
		/// <returns></returns>
		public static Bitmap GetImageTrimByAspectRatioNoSizeChange(HorizontalPosition horizontal)
		{
			// Left and Right get their own images; every other horizontal value falls back to the
			// Tate image, the reverse pairing of the vertical overload.
			switch (horizontal)
			{
				case HorizontalPosition.Left:
					return TrimByAspectRatioNoSizeChangeLeft;
				case HorizontalPosition.Right:
					return TrimByAspectRatioNoSizeChangeRight;
				default:
					return TrimByAspectRatioNoSizeChangeTate;
			}
		}

		/// <summary>
		/// Yes sizeの場合の垂直位置別 "最低限の処理" 画像の取得
		/// </summary>
		/// <param name="vertical">垂直位置</param>
		/// <returns></returns>
		public static Bitmap GetImageTrimByAspectRatioAndSizeChange(VerticalPosition vertical)
		{
			// Same mapping as the vertical no-resize lookup, drawn from the AndSizeChange set:
			// other values give the Yoko image.
			switch (vertical)
			{
				case VerticalPosition.Top:
					return TrimByAspectRatioAndSizeChangeTop;
				case VerticalPosition.Bottom:
					return TrimByAspectRatioAndSizeChangeBottom;
				default:
					return TrimByAspectRatioAndSizeChangeYoko;
			}
		}

		/// <summary>
		/// Yes sizeの場合の水平位置別 "最低限の処理" 画像の取得
		/// </summary>
		/// <param name="horizontal">水平位置</param>
		/// <returns></returns>
		public static Bitmap GetImageTrimByAspectRatioAndSizeChange(HorizontalPosition horizontal)
		{
			// Same mapping as the horizontal no-resize lookup, drawn from the AndSizeChange set:
			// other values give the Tate image.
			switch (horizontal)
			{
				case HorizontalPosition.Left:
					return TrimByAspectRatioAndSizeChangeLeft;
				case HorizontalPosition.Right:
					return TrimByAspectRatioAndSizeChangeRight;
				default:
					return TrimByAspectRatioAndSizeChangeTate;
			}
		}

		/// <summary>
		/// Assigned with the bitmaps in the static constructor, so reading only the icon still
		/// loads every image.
		/// </summary>
		public static Icon PictConvUpIcon { get; private set; }
	}
}
