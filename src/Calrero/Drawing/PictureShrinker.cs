/*
 * Scales an image to a requested size or percentage with GDI+. The result is 32-bit ARGB only when
 * the source has alpha and alpha is not forced off, and 24-bit RGB otherwise. The percentage
 * overloads compute the target size and fall through to the Size overload, which allocates the
 * result and hands it to DrawToNewImage. That helper first copies the source into a larger work
 * bitmap whose border repeats the edge pixels. It then draws only the original region into the
 * result, using the caller's interpolation mode.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Calrero.Drawing
{
	/// <summary>
	/// 画像を縮小するクラス
	/// </summary>
	internal static class PictureShrinker
	{
		#region 縮小
		/// <summary>
		/// 画像を縮小するメソッド
		/// </summary>
		/// <param name="toConvert">縮小する画像</param>
		/// <param name="percentage">縮小比率 (0-100)</param>
		/// <param name="interpolation">補完方法</param>
		/// <returns>縮小された画像 失敗した場合はInvalidOperationExceptionが発生する</returns>
		public static Bitmap Convert(Image toConvert, float percentage, InterpolationMode interpolation)
			=> Convert(toConvert, percentage, interpolation, forceDisavleAlpha: false);

		/// <summary>
		/// 画像を縮小するメソッド
		/// </summary>
		/// <param name="toConvert">縮小する画像</param>
		/// <param name="percentage">縮小比率 (0-100)</param>
		/// <param name="interpolation">補完方法</param>
		/// <param name="forceDisavleAlpha">アルファチャンネルを強制的に無効にするならtrue</param>
		/// <returns>縮小された画像 失敗した場合はInvalidOperationExceptionが発生する</returns>
		/// <exception cref="ArgumentNullException"><paramref name="toConvert" />がnullの場合</exception>
		public static Bitmap Convert(Image toConvert, float percentage, InterpolationMode interpolation,
			bool forceDisavleAlpha)
		{
			if (toConvert is null)
			{
				throw new ArgumentNullException(nameof(toConvert));
			}

			// Each side is scaled and truncated: a 301x200 image at 50 gives (int)150.5 = 150 by
			// 100. A value above 100 enlarges the image, and very small results can reach 0, which
			// the Bitmap constructor rejects with an exception.
			return Convert(toConvert,
				new Size(
					(int)(toConvert.Width * percentage / 100),
					(int)(toConvert.Height * percentage / 100)),
				interpolation,
				forceDisavleAlpha);
		}

		/// <summary>
		/// 画像を縮小するメソッド
		/// </summary>
		/// <param name="toConvert">縮小する画像</param>
		/// <param name="outputSize">縮小後のサイズ</param>
		/// <param name="interpolation">補完方法</param>
		/// <returns>縮小された画像 失敗した場合はInvalidOperationExceptionが発生する</returns>
		public static Bitmap Convert(Image toConvert, Size outputSize, InterpolationMode interpolation)
			=> Convert(toConvert, outputSize, interpolation, forceDisavleAlpha: false);

		/// <summary>
		/// 画像を縮小するメソッド
		/// </summary>
		/// <param name="toConvert">縮小する画像</param>
		/// <param name="outputSize">縮小後のサイズ</param>
		/// <param name="interpolation">補完方法</param>
		/// <param name="forceDisavleAlpha">アルファチャンネルを強制的に無効にするならtrue</param>
		/// <returns>縮小された画像 失敗した場合はInvalidOperationExceptionが発生する</returns>
		/// <exception cref="ArgumentNullException"><paramref name="toConvert" />がnullの場合</exception>
		public static Bitmap Convert(Image toConvert, Size outputSize, InterpolationMode interpolation,
			bool forceDisavleAlpha)
		{
			// Declared outside the try so the catch can dispose a bitmap that was already
			// allocated when drawing fails.
			Bitmap newImg = null;
			try
			{
				// Checked again because this overload is public and can be called directly.
				if (toConvert is null)
				{
					throw new ArgumentNullException(nameof(toConvert));
				}

				PixelFormat pixelFormat;
				// forceDisavleAlpha takes precedence over the source format, so a transparent
				// source then gets a 24-bit RGB result without an alpha channel.
				if (forceDisavleAlpha == false &&
				    Image.IsAlphaPixelFormat(toConvert.PixelFormat))
				{
					// 元画像の状態に応じて、Format32bppArgb(アルファ値有)かFormat24bppRgb(アルファ値無)であるかを決定する
					pixelFormat = PixelFormat.Format32bppArgb;
				}
				else
				{
					pixelFormat = PixelFormat.Format24bppRgb;
				}

				newImg = new Bitmap(outputSize.Width, outputSize.Height, pixelFormat);

				DrawToNewImage(toConvert, newImg, interpolation);
			}
			catch
			{
				// Only the result bitmap is owned here; toConvert is left to the caller, and the
				// original exception is rethrown unchanged.
				newImg?.Dispose();
				throw;
			}

			return newImg;
		}

		/// <summary>
		/// 描画
		/// </summary>
		/// <param name="toConvert">縮小する画像</param>
		/// <param name="newImg">縮小後画像</param>
		/// <param name="interpolation">補完方法</param>
		private static void DrawToNewImage(Image toConvert, Bitmap newImg, InterpolationMode interpolation)
		{
			// 上下左右にそれぞれ100px分の枠を追加した作業用画像を作成してみる
			const int buffer = 100;

			// The work bitmap is the source plus 100 pixels on every side, so 300x200 becomes
			// 500x400. No pixel format is given, so it gets the Bitmap default of 32-bit ARGB.
			using (var buffImg = new Bitmap(
				       width: toConvert.Width + buffer * 2,
				       height: toConvert.Height + buffer * 2))
			{
				// Filling the border with copies of the outer rows, columns and corner pixels
				// makes interpolation that reaches past the image edge read edge colours instead
				// of empty transparent pixels, which keeps a dark or faded fringe off the result.
				using (var gr = Graphics.FromImage(buffImg))
				{
					// バッファ画像上のピクセル位置調整を「半ピクセルオフセット」モードに
					gr.PixelOffsetMode = PixelOffsetMode.Half;

					// Compositing処理は、単純なコピーのみを行う
					gr.CompositingMode = CompositingMode.SourceCopy;

					// バッファ画像を拡大する際には「補完しない」という特殊モードを適用
					gr.InterpolationMode = InterpolationMode.NearestNeighbor;

					// 真ん中に、縮小前画像と全く同じ画像を配置
					gr.DrawImage(toConvert, new Rectangle(buffer, buffer, toConvert.Width, toConvert.Height));

					// 上辺部分は、原画の最上段を横方向にストレッチさせてから上端の100px分に貼り付ける
					gr.DrawImage(toConvert,
						new Rectangle(buffer, 0, toConvert.Width, buffer),
						new Rectangle(0, 0, toConvert.Width, 1),
						GraphicsUnit.Pixel);

					// 下辺部分は、原画の最下段を横方向にストレッチさせてから下端の100px分に貼り付ける
					gr.DrawImage(toConvert,
						new Rectangle(buffer, buffImg.Height - buffer, toConvert.Width, buffer),
						new Rectangle(0, toConvert.Height - 1, toConvert.Width, 1),
						GraphicsUnit.Pixel);

					// 左辺部分は、原画の最左列を直下方向にストレッチさせてから左端の100px分に貼り付ける
					gr.DrawImage(toConvert,
						new Rectangle(0, buffer, buffer, toConvert.Height),
						new Rectangle(0, 0, 1, toConvert.Height),
						GraphicsUnit.Pixel);

					// 右辺部分は、原画の最右列を直下方向にストレッチさせてから右端の100px分に貼り付ける
					gr.DrawImage(toConvert,
						new Rectangle(buffImg.Width - buffer, buffer, buffer, toConvert.Height),
						new Rectangle(toConvert.Width - 1, 0, 1, toConvert.Height),
						GraphicsUnit.Pixel);

					// 左上角
					gr.DrawImage(toConvert,
						new Rectangle(0, 0, buffer, buffer),
						new Rectangle(0, 0, 1, 1),
						GraphicsUnit.Pixel);

					// 右上角
					gr.DrawImage(toConvert,
						new Rectangle(buffImg.Width - buffer, 0, buffer, buffer),
						new Rectangle(toConvert.Width - 1, 0, 1, 1),
						GraphicsUnit.Pixel);

					// 左下角
					gr.DrawImage(toConvert,
						new Rectangle(0, buffImg.Height - buffer, buffer, buffer),
						new Rectangle(0, toConvert.Height - 1, 1, 1),
						GraphicsUnit.Pixel);

					// 右下角
					gr.DrawImage(toConvert,
						new Rectangle(buffImg.Width - buffer, buffImg.Height - buffer, buffer, buffer),
						new Rectangle(toConvert.Width - 1, toConvert.Height - 1, 1, 1),
						GraphicsUnit.Pixel);
				}

				// この完成した作業用画像を、縮小版画像にコピーする
				using (var g = Graphics.FromImage(newImg))
				{
					// 背景色などは全く関知せず、そのままコピーを行う
					g.CompositingMode = CompositingMode.SourceCopy;

					// 補間モード、引数に指示があったものを適用
					g.InterpolationMode = interpolation;

					// 座標指定時の原則は「左上隅」基準だが、これを「中央」基準に変更
					g.PixelOffsetMode = PixelOffsetMode.Half;

					// The source rectangle starts at (100,100) with the original size, so only the
					// original pixels map onto the output; the border is read only by
					// interpolation near the edges.
					g.DrawImage(buffImg,
						new Rectangle(0, 0, newImg.Size.Width, newImg.Size.Height),
						new Rectangle(buffer, buffer, toConvert.Width, toConvert.Height),
						GraphicsUnit.Pixel);
				}
			}
		}
		#endregion
	}
}
