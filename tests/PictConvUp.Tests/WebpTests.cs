/*
 * Checks WebP saving and loading through the drawing library by saving generated pictures,
 * reloading them through TestSupport and comparing their sizes or pixels. ChunkOf reads the RIFF
 * header to show which encoding was written. xUnit creates a new instance for each test, so each
 * test gets its own folder and reusing "picture.webp" causes no clashes.
 */
using Calrero.Drawing;
using System;
using System.Drawing;
using System.IO;
using System.Text;
using Xunit;

namespace PictConvUp.Tests
{
	public class WebpTests
	{
		private readonly string folder = TestSupport.NewFolder();

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void LosslessWebpKeepsEveryPixel(bool alpha)
		{
			string path = Path.Combine(folder, "picture.webp");
			using (Bitmap source = TestSupport.NewPicture(40, 30, alpha))
			{
				// A null mode argument is expected to produce lossless output, which the VP8L
				// assertion after the loop confirms.
				new ImageFileWriter().SaveImageToFile(source, path, null, 75);
				using (Bitmap loaded = TestSupport.Load(path))
				{
					Assert.Equal(source.Size, loaded.Size);
					for (int y = 0; y < source.Height; y++)
					{
						for (int x = 0; x < source.Width; x++)
						{
							// ToArgb includes the alpha channel, so the alpha case also checks
							// that transparency survives exactly.
							Assert.Equal(source.GetPixel(x, y).ToArgb(), loaded.GetPixel(x, y).ToArgb());
						}
					}
				}
			}
			Assert.Equal("VP8L", ChunkOf(path));
		}

		[Fact]
		public void LossyWebpIsWrittenWithTheQualitySetting()
		{
			string path = Path.Combine(folder, "picture.webp");
			using (Bitmap source = TestSupport.NewPicture(40, 30, false))
			{
				new ImageFileWriter().SaveImageToFile(source, path, "lossy", 60);
			}
			Assert.Equal("VP8 ", ChunkOf(path));
			using (Bitmap loaded = TestSupport.Load(path))
			{
				Assert.Equal(new Size(40, 30), loaded.Size);
			}
		}

		[Fact]
		public void WebpNamedAsPngStillLoads()
		{
			// The file has a .png name but WebP content, so the load must work regardless of the
			// extension.
			string path = Path.Combine(folder, "picture.png");
			using (Bitmap source = TestSupport.NewPicture(20, 10, false))
			using (FileStream stream = File.Create(path))
			{
				WebpImageReaderWriter.Instance.Save(source, stream, null);
			}
			using (Bitmap loaded = TestSupport.Load(path))
			{
				Assert.Equal(new Size(20, 10), loaded.Size);
			}
		}

		[Fact]
		public void LoadOfDataThatIsNotWebpThrows()
		{
			// The RIFF and WEBP tags are valid, so the rejection has to come from checks past the
			// header.
			Assert.Throws<ArgumentException>(() => WebpImageReaderWriter.Instance.Load(new MemoryStream(Encoding.ASCII.GetBytes("RIFF1234WEBPnot really"))));
		}

		/// <summary>
		/// The first chunk of a WebP file: "VP8 " for lossy, "VP8L" for lossless.
		/// </summary>
		private static string ChunkOf(string path)
		{
			byte[] data = File.ReadAllBytes(path);
			Assert.Equal("RIFF", Encoding.ASCII.GetString(data, 0, 4));
			Assert.Equal("WEBP", Encoding.ASCII.GetString(data, 8, 4));
			// Bytes 4 to 7 hold the RIFF size, so the first chunk tag starts at offset 12.
			return Encoding.ASCII.GetString(data, 12, 4);
		}
	}
}
