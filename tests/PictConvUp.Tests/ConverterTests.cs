/*
 * Checks the Converter that resizes and re-encodes pictures, in two ways. DoConvert works on an
 * in-memory Bitmap under each size rule, alignment and magnifying setting. Convert reads a file
 * and writes it into the configured save folder. Each test sets fields of mainCtrl.Configuration
 * before building a Converter, so the settings it reads are the ones that test chose. File tests
 * also check the free name picked on a repeat, the encoder chosen from the extension, and the
 * exceptions for missing or unreadable sources.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace PictConvUp.Tests
{
	public class ConverterTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test gets its own empty source and
		/// save folders.
		/// </summary>
		private readonly string sourceFolder = TestSupport.NewFolder();
		private readonly string saveFolder = TestSupport.NewFolder();
		private readonly MainControl mainCtrl;

		public ConverterTests()
		{
			// NewMainControl deletes the settings folder, loads defaults and points saving at
			// saveFolder, so configuration changes made by one test don't reach the next.
			mainCtrl = TestSupport.NewMainControl(saveFolder);
		}

		/// <summary>
		/// Converts in memory without writing a file, and disposes the result, keeping only its
		/// size.
		/// </summary>
		private Size ConvertedSize(Bitmap source)
		{
			using (Bitmap result = new Converter(mainCtrl).DoConvert(source, InterpolationMode.HighQualityBicubic, false))
			{
				return result.Size;
			}
		}

		/// <summary>
		/// With a 1000 x 500 source and a 300 x 300 frame: filling scales by 300/500 to 600 x 300.
		/// Fitting inside and MetricByWidth scale by 300/1000 to 300 x 150. MetricByHeight scales
		/// by 300/500. Trimming without resizing cuts to the frame's 1:1 shape on the 500 side.
		/// </summary>
		[Theory]
		[InlineData(WayOfDecideImageSize.DontConvert, 1000, 500)]
		[InlineData(WayOfDecideImageSize.IgnoreAspectRatio, 300, 300)]
		[InlineData(WayOfDecideImageSize.FillAllRangeOfFrame, 600, 300)]
		[InlineData(WayOfDecideImageSize.PutAllRangeOfImageInFrame, 300, 150)]
		[InlineData(WayOfDecideImageSize.MetricByWidth, 300, 150)]
		[InlineData(WayOfDecideImageSize.MetricByHeight, 600, 300)]
		[InlineData(WayOfDecideImageSize.TrimByAspectRatioNotResize, 500, 500)]
		[InlineData(WayOfDecideImageSize.TrimByAspectRatioAndResize, 300, 300)]
		public void EachSizeMethodGivesItsSize(WayOfDecideImageSize way, int width, int height)
		{
			mainCtrl.Configuration.SizeOfFrameOfConvertedImage = new Size(300, 300);
			mainCtrl.Configuration.WayOfDecideImageSize = way;
			using (Bitmap source = new Bitmap(1000, 500))
			{
				Assert.Equal(new Size(width, height), ConvertedSize(source));
			}
		}

		[Theory]
		[InlineData(HorizontalPosition.Left, VerticalPosition.Center, 1000, 500, "Red")]
		[InlineData(HorizontalPosition.Center, VerticalPosition.Center, 1000, 500, "Lime")]
		[InlineData(HorizontalPosition.Right, VerticalPosition.Center, 1000, 500, "Blue")]
		[InlineData(HorizontalPosition.Center, VerticalPosition.Top, 500, 1000, "Red")]
		[InlineData(HorizontalPosition.Center, VerticalPosition.Bottom, 500, 1000, "Blue")]
		public void TrimCutsAtTheAlignment(HorizontalPosition horizontal, VerticalPosition vertical, int width, int height, string cornerColor)
		{
			// No resize happens here, so the 100 x 100 frame only sets the square shape; the
			// result is the 500 x 500 square cut from the longer side.
			mainCtrl.Configuration.SizeOfFrameOfConvertedImage = new Size(100, 100);
			mainCtrl.Configuration.WayOfDecideImageSize = WayOfDecideImageSize.TrimByAspectRatioNotResize;
			mainCtrl.Configuration.TrimAlignHorizonal = horizontal;
			mainCtrl.Configuration.TrimAlignVertical = vertical;
			// Red in the first quarter, blue in the last, along the longer side.
			using (Bitmap source = new Bitmap(width, height, PixelFormat.Format24bppRgb))
			{
				using (Graphics g = Graphics.FromImage(source))
				{
					g.Clear(Color.Lime);
					// The longer side holds 250 red pixels at its start and 250 blue at its end. A
					// left or top cut keeps red at (5,5), a centre cut keeps only lime (pixels 250
					// to 749), and a right or bottom cut keeps blue at (495,495).
					Size quarter = width > height ? new Size(width / 4, height) : new Size(width, height / 4);
					g.FillRectangle(Brushes.Red, new Rectangle(Point.Empty, quarter));
					g.FillRectangle(Brushes.Blue, new Rectangle(new Point(width - quarter.Width, height - quarter.Height), quarter));
				}
				// Nearest-neighbour sampling blends no colours, so the sampled pixels keep the
				// exact fill colours.
				using (Bitmap result = new Converter(mainCtrl).DoConvert(source, InterpolationMode.NearestNeighbor, false))
				{
					Assert.Equal(new Size(500, 500), result.Size);
					Point corner = cornerColor == "Blue" ? new Point(495, 495) : new Point(5, 5);
					// ToArgb compares the packed values, since Color equality would also compare
					// the colour's name.
					Assert.Equal(Color.FromName(cornerColor).ToArgb(), result.GetPixel(corner.X, corner.Y).ToArgb());
				}
			}
		}

		[Fact]
		public void NothingGrowsPastTheSourceUnlessAllowed()
		{
			mainCtrl.Configuration.SizeOfFrameOfConvertedImage = new Size(300, 300);
			mainCtrl.Configuration.WayOfDecideImageSize = WayOfDecideImageSize.IgnoreAspectRatio;
			// The 100 x 50 source is smaller than the 300 x 300 frame on both sides, so every rule
			// here would have to enlarge it.
			using (Bitmap source = new Bitmap(100, 50))
			{
				Assert.Equal(new Size(100, 50), ConvertedSize(source));
				mainCtrl.Configuration.WayOfDecideImageSize = WayOfDecideImageSize.MetricByWidth;
				Assert.Equal(new Size(100, 50), ConvertedSize(source));
				// Once magnifying is allowed, MetricByWidth scales by 300/100 to 300 x 150; the
				// earlier calls kept the source size.
				mainCtrl.Configuration.AllowMagnifyingSizeOfImage = true;
				Assert.Equal(new Size(300, 150), ConvertedSize(source));
			}
		}

		[Fact]
		public void ConvertWritesTheConfiguredFormatUnderAFreeName()
		{
			string source = TestSupport.WritePicture(sourceFolder, "a.png", 64, 48);
			mainCtrl.Configuration.ToConvertExtension = ".jpg";
			Converter converter = new Converter(mainCtrl);

			// The second call on the same source must not overwrite a.jpg, so it is given the next
			// free name, a(1).jpg.
			string first = converter.Convert(source, InterpolationMode.HighQualityBicubic);
			string second = converter.Convert(source, InterpolationMode.HighQualityBicubic);

			Assert.Equal(Path.Combine(saveFolder, "a.jpg"), first);
			Assert.Equal(Path.Combine(saveFolder, "a(1).jpg"), second);
			using (Image written = Image.FromFile(first))
			{
				Assert.Equal(ImageFormat.Jpeg.Guid, written.RawFormat.Guid);
				Assert.Equal(new Size(64, 48), written.Size);
			}
		}

		[Fact]
		public void ExtensionWithoutEncoderIsWrittenAsPng()
		{
			// WritePicture always saves PNG data, so this .gif name only sets the output's base
			// name.
			string source = TestSupport.WritePicture(sourceFolder, "b.gif", 10, 10);
			// No encoder exists for this extension, so the test expects PNG data under a .png name
			// instead.
			mainCtrl.Configuration.ToConvertExtension = ".xyz";

			string written = new Converter(mainCtrl).Convert(source, InterpolationMode.HighQualityBicubic);

			Assert.Equal(Path.Combine(saveFolder, "b.png"), written);
			using (Image image = Image.FromFile(written))
			{
				Assert.Equal(ImageFormat.Png.Guid, image.RawFormat.Guid);
			}
		}

		[Fact]
		public void BmpOutputDropsAlpha()
		{
			// alpha: true gives a 32-bit ARGB source, so the test can check that the BMP written
			// has no alpha channel.
			string source = TestSupport.WritePicture(sourceFolder, "c.png", 10, 10, alpha: true);
			mainCtrl.Configuration.ToConvertExtension = ".bmp";

			string written = new Converter(mainCtrl).Convert(source, InterpolationMode.HighQualityBicubic);

			using (Image image = Image.FromFile(written))
			{
				Assert.False(Image.IsAlphaPixelFormat(image.PixelFormat));
			}
		}

		[Fact]
		public void JpegQualityChangesTheJpegWritten()
		{
			string source = TestSupport.WritePicture(sourceFolder, "d.png", 200, 150);
			mainCtrl.Configuration.ToConvertExtension = ".jpg";
			mainCtrl.Configuration.JpegConvertQuality = 10;
			// Each Convert gets a free name (d.jpg, then d(1).jpg), so both files stay on disk and
			// their lengths can be compared.
			long low = new FileInfo(new Converter(mainCtrl).Convert(source, InterpolationMode.HighQualityBicubic)).Length;
			mainCtrl.Configuration.JpegConvertQuality = 95;
			long high = new FileInfo(new Converter(mainCtrl).Convert(source, InterpolationMode.HighQualityBicubic)).Length;

			// The failure message shows both lengths; quality 95 is expected to give a file at
			// least twice the size of quality 10.
			Assert.True(low * 2 < high, low + " / " + high);
		}

		[Fact]
		public void MissingOrBadSourcesThrowForTheErrorBox()
		{
			Converter converter = new Converter(mainCtrl);
			string missing = Path.Combine(sourceFolder, "missing.png");
			string bad = Path.Combine(sourceFolder, "bad.png");
			File.WriteAllText(bad, "not a picture");

			// The missing path is expected back in FileName, and the unreadable file as a
			// NotSupportedException carrying the resource text.
			Assert.Equal(missing, Assert.Throws<FileNotFoundException>(() => converter.Convert(missing, InterpolationMode.HighQualityBicubic)).FileName);
			NotSupportedException notSupported = Assert.Throws<NotSupportedException>(() => converter.Convert(bad, InterpolationMode.HighQualityBicubic));
			Assert.Equal(Properties.Resources.ConvertErrorMessageReadBadImageData, notSupported.Message);
			// Neither failure may leave a partly written file in the save folder.
			Assert.Empty(Directory.GetFiles(saveFolder));
		}
	}
}
