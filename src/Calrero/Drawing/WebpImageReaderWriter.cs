/*
 * Reads and writes WebP images by moving pixels between GDI+ bitmaps and libwebp calls that a
 * subclass for the process bitness binds. Instance lazily creates one subclass object per process,
 * chosen by Environment.Is64BitProcess. Load buffers the whole stream, asks for the dimensions,
 * then decodes straight into a locked 32-bit bitmap. Save locks the bitmap, picks one of four
 * encoders by lossy or lossless and by alpha or none, and copies the encoder's buffer into the
 * stream before releasing it through the library's Free.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace Calrero.Drawing
{
	/// <summary>
	/// Reads and writes WebP through libwebp; the subclass for the process bitness binds the
	/// library. All callers share the single instance.
	/// </summary>
	public abstract class WebpImageReaderWriter : ExtraImageTypeReaderWriter
	{
		/// <summary>
		/// Guards the first creation of the instance.
		/// </summary>
		private static object lockOfCreateInstance = new object();

		private static WebpImageReaderWriter _instance;

		public static WebpImageReaderWriter Instance
		{
			get
			{
				if (_instance is null)
				{
					lock (lockOfCreateInstance)
					{
						// Checked again inside the lock, so two threads racing on first use create
						// only one object.
						if (_instance is null)
						{
							if (Environment.Is64BitProcess)
							{
								_instance = new LibWebpX64();
							}
							else
							{
								_instance = new LibWebpX86();
							}
						}
					}
				}

				return _instance;
			}
		}

		protected WebpImageReaderWriter()
		{
		}

		/// <summary>
		/// Decodes a whole WebP stream into a 32-bit ARGB bitmap. Data that is not WebP, or that
		/// fails to decode, raises ArgumentException, as Image.FromStream does for bad data.
		/// </summary>
		public unsafe Bitmap Load(Stream stream)
		{
			// The decoder takes one contiguous buffer, so the stream is read to its end first.
			byte[] data;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				stream.CopyTo(memoryStream);
				data = memoryStream.ToArray();
			}

			Bitmap bitmap = null;
			try
			{
				fixed (byte* dataPtr = data)
				{
					// The length is checked first because fixed on an empty array yields a null
					// pointer.
					if (data.Length == 0 || !GetInfo(dataPtr, (UIntPtr)data.Length, out int width, out int height))
					{
						throw new ArgumentException("The data is not a WebP image.");
					}

					// Format32bppArgb stores each pixel as blue, green, red and alpha bytes, which
					// is the BGRA layout the decoder writes.
					bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
					BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
					try
					{
						// The buffer size is stride times height: a 100 by 50 image has a stride
						// of 400 and gets 20000 bytes.
						if (DecodeBGRAInto(dataPtr, (UIntPtr)data.Length, (byte*)bitmapData.Scan0,
							    (UIntPtr)(bitmapData.Stride * height), bitmapData.Stride) == IntPtr.Zero)
						{
							throw new ArgumentException("The WebP image could not be decoded.");
						}
					}
					finally
					{
						bitmap.UnlockBits(bitmapData);
					}
				}
			}
			catch
			{
				// A bitmap created before a failure is disposed, so only a complete image reaches
				// the caller.
				bitmap?.Dispose();
				throw;
			}

			return bitmap;
		}

		/// <summary>
		/// Writes lossless WebP, or lossy WebP at the quality (0-100) given as "quality". The
		/// alpha channel is kept only when the bitmap has one.
		/// </summary>
		public override unsafe void Save(Bitmap toSaveImage, Stream targetStream, Parameters parameters)
		{
			string qualityText = null;
			// The mere presence of "quality" selects lossy encoding; without it, quality stays 0
			// and is not used.
			bool lossy = parameters != null && parameters.TryGetValue("quality", out qualityText);
			// The invariant culture makes "75.5" parse the same under every locale. Text that is
			// not a number throws here, before the bitmap is locked.
			float quality = lossy ? float.Parse(qualityText, CultureInfo.InvariantCulture) : 0;
			bool alpha = Image.IsAlphaPixelFormat(toSaveImage.PixelFormat);
			int width = toSaveImage.Width;
			int height = toSaveImage.Height;

			// The lock format gives 4 bytes per pixel in BGRA order with alpha and 3 in BGR order
			// without, matching the encoder chosen below.
			BitmapData bitmapData = toSaveImage.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly,
				alpha ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb);
			byte* output = null;
			try
			{
				byte* pixels = (byte*)bitmapData.Scan0;
				int stride = bitmapData.Stride;
				UIntPtr size;
				if (lossy)
				{
					size = alpha
						? EncodeBGRA(pixels, width, height, stride, quality, out output)
						: EncodeBGR(pixels, width, height, stride, quality, out output);
				}
				else
				{
					size = alpha
						? EncodeLosslessBGRA(pixels, width, height, stride, out output)
						: EncodeLosslessBGR(pixels, width, height, stride, out output);
				}

				// Either a zero size or no buffer means the encoder failed.
				if (size == UIntPtr.Zero || output == null)
				{
					throw new InvalidOperationException("The image could not be encoded as WebP.");
				}

				byte[] encoded = new byte[(int)size];
				Marshal.Copy((IntPtr)output, encoded, 0, encoded.Length);
				targetStream.Write(encoded, 0, encoded.Length);
			}
			finally
			{
				if (output != null)
				{
					// The encoded buffer is released through the library's Free, and the bitmap is
					// unlocked in every case, even after an exception.
					Free(output);
				}
				toSaveImage.UnlockBits(bitmapData);
			}
		}

		protected abstract unsafe bool GetInfo(byte* data, UIntPtr data_size, out int width, out int height);

		protected abstract unsafe IntPtr DecodeBGRAInto(byte* data, UIntPtr data_size, byte* output_buffer, UIntPtr output_buffer_size, int output_stride);

		protected abstract unsafe UIntPtr EncodeBGR(byte* bgr, int width, int height, int stride, float quality_factor, out byte* output);

		protected abstract unsafe UIntPtr EncodeBGRA(byte* bgra, int width, int height, int stride, float quality_factor, out byte* output);

		protected abstract unsafe UIntPtr EncodeLosslessBGR(byte* bgr, int width, int height, int stride, out byte* output);

		protected abstract unsafe UIntPtr EncodeLosslessBGRA(byte* bgra, int width, int height, int stride, out byte* output);

		protected abstract unsafe void Free(void* ptr);

		protected abstract int GetDecoderVersion();

		protected abstract int GetEncoderVersion();
	}
}
