/*
 * Saves a GDI+ bitmap as PNG through libpng, using abstract bindings that a subclass for the
 * process bitness supplies. Save creates the write and info structs and registers managed
 * callbacks so that libpng's output goes into the target stream. It then sets the header and pHYs,
 * points libpng at the locked bitmap rows, and writes the image in one call. The callbacks find
 * the stream again through the IO object stored in the write struct, and libpng errors surface as
 * exceptions thrown from the error callback. The finally block releases the row table, the bitmap
 * lock and the structs, then keeps the delegates alive until libpng can no longer call them.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace Calrero.Drawing
{
	/// <summary>
	/// libpngのエラー・警告コールバック (png_error_ptr)
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void LibpngErrorCallBack(IntPtr pngStructPtr, [MarshalAs(UnmanagedType.LPStr)] string message);

	/// <summary>
	/// libpngの書き込みコールバック (png_rw_ptr)
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void LibpngWriteCallback(IntPtr pngStructPtr, IntPtr data, UIntPtr length);

	/// <summary>
	/// libpngのフラッシュコールバック (png_flush_ptr)
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void LibpngFlushCallback(IntPtr pngStructPtr);

	/// <summary>
	/// Values are the PNG colour type codes written in the IHDR chunk; Save uses only Rgb and
	/// RgbAlpha.
	/// </summary>
	internal enum LibpngColorType
	{
		Gray = 0,
		Rgb = 2,
		Palette = 3,
		GrayAlpha = 4,
		RgbAlpha = 6,
	}

	internal enum LibpngInterlaceType
	{
		None = 0,
		Adam7 = 1,
	}

	internal enum LibpngCompressionType
	{
		Default = 0,
	}

	internal enum LibpngFilterType
	{
		Default = 0,
	}

	/// <summary>
	/// Bits passed to png_write_png; Bgr has libpng swap the red and blue bytes of each pixel as it
	/// writes.
	/// </summary>
	[Flags]
	internal enum LibpngTransform
	{
		Identity = 0x0000,
		Bgr = 0x0080,
	}

	/// <summary>
	/// Unit byte of the pHYs chunk; with Meter, the resolution values are pixels per metre.
	/// </summary>
	internal enum LibpngResolutionUnit
	{
		Unknown = 0,
		Meter = 1,
	}

	/// <summary>
	/// Writes PNG through libpng; the subclass for the process bitness binds the library.
	/// </summary>
	internal abstract class LibpngWriter : PngImageWriter
	{
		/// <summary>
		/// Writes 8-bit RGB, or RGBA when the bitmap has alpha, with the bitmap's resolution in
		/// pHYs. A libpng error raises LibpngWriterException, and a struct that libpng cannot
		/// create raises LibpngWriterFatalException.
		/// </summary>
		public override void Save(Bitmap toSaveImage, Stream targetStream, Parameters parameters)
		{
			// Alpha decides both the colour type and the locked pixel format, so the bytes per
			// pixel handed to libpng (4 or 3) match the header.
			bool alpha = Image.IsAlphaPixelFormat(toSaveImage.PixelFormat);
			Size size = toSaveImage.Size;
			// libpng keeps the function pointers while the write struct lives, so the delegates
			// are held here until it is destroyed.
			LibpngErrorCallBack errorCallback = OnError;
			LibpngErrorCallBack warningCallback = OnWarning;
			LibpngWriteCallback writeCallback = OnWrite;
			LibpngFlushCallback flushCallback = OnFlush;
			// All handles start empty so that the finally block releases only what was created
			// before any failure.
			IntPtr writeStructPtr = IntPtr.Zero;
			IntPtr infoStructPtr = IntPtr.Zero;
			IntPtr rowPointers = IntPtr.Zero;
			BitmapData bitmapData = null;
			try
			{
				// The bound library's own version string is passed, so the version check at
				// creation compares the library with itself; no error object is given.
				writeStructPtr = LibpngCreateWriteStruct(LibpngGetLibpngVer(IntPtr.Zero), null, errorCallback, warningCallback);
				if (writeStructPtr == IntPtr.Zero)
				{
					throw new LibpngWriterFatalException("png_create_write_struct");
				}
				infoStructPtr = LibpngCreateInfoStruct(writeStructPtr);
				if (infoStructPtr == IntPtr.Zero)
				{
					throw new LibpngWriterFatalException("png_create_info_struct");
				}

				// The stream becomes the IO object that OnWrite and OnFlush read back from the
				// write struct.
				LibpngSetWriteDelegate(writeStructPtr, targetStream, writeCallback, flushCallback);
				LibpngSetIhdr(writeStructPtr, infoStructPtr, size, 8, alpha ? LibpngColorType.RgbAlpha : LibpngColorType.Rgb,
					LibpngInterlaceType.None, LibpngCompressionType.Default, LibpngFilterType.Default);
				LibpngSetPhys(writeStructPtr, infoStructPtr, ToPixelsPerMeter(toSaveImage.HorizontalResolution),
					ToPixelsPerMeter(toSaveImage.VerticalResolution), LibpngResolutionUnit.Meter);

				// Locking with a fixed format makes GDI+ convert any source format, indexed ones
				// included, into 3 or 4 bytes per pixel in blue-green-red(-alpha) order. The lock
				// must stay held until the write ends, because libpng reads straight from this
				// memory.
				bitmapData = toSaveImage.LockBits(new Rectangle(Point.Empty, size), ImageLockMode.ReadOnly,
					alpha ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb);
				// The row table comes from libpng's allocator, so it is released with LibpngFree.
				// Each entry points at one scan line: with a stride of 1200, row 2 starts at Scan0
				// + 2400.
				rowPointers = LibpngMalloc(writeStructPtr, IntPtr.Size * size.Height);
				for (int y = 0; y < size.Height; y++)
				{
					Marshal.WriteIntPtr(rowPointers, y * IntPtr.Size, bitmapData.Scan0 + y * bitmapData.Stride);
				}
				LibpngSetRows(writeStructPtr, infoStructPtr, rowPointers);

				// GDI+ keeps pixels in BGR(A) order; the transform writes them as RGB(A).
				LibpngWritePng(writeStructPtr, infoStructPtr, LibpngTransform.Bgr);
			}
			finally
			{
				if (rowPointers != IntPtr.Zero)
				{
					// Freed before the write struct is destroyed, since LibpngFree needs the
					// struct that allocated the table.
					LibpngFree(writeStructPtr, rowPointers);
				}
				if (bitmapData != null)
				{
					toSaveImage.UnlockBits(bitmapData);
				}
				if (writeStructPtr != IntPtr.Zero)
				{
					// Destroys the info struct together with the write struct; an info struct is
					// only created after the write struct, so this one check covers both.
					LibpngDestroyWriteStruct(ref writeStructPtr, ref infoStructPtr);
				}
				// The delegates stay reachable until libpng is destroyed; without this, the
				// collector could reclaim them once their last use in the try block is past, while
				// libpng still holds pointers to them.
				GC.KeepAlive(errorCallback);
				GC.KeepAlive(warningCallback);
				GC.KeepAlive(writeCallback);
				GC.KeepAlive(flushCallback);
			}
		}

		/// <summary>
		/// Divides by the metres in an inch and rounds: 96 dpi gives 96 / 0.0254 = 3779.5, stored
		/// as 3780; 72 dpi gives 2835.
		/// </summary>
		private static int ToPixelsPerMeter(float dotsPerInch) => (int)Math.Round(dotsPerInch / 0.0254);

		/// <summary>
		/// libpng must not get control back from its error callback, so the exception unwinds
		/// out of libpng to Save.
		/// </summary>
		private void OnError(IntPtr pngStructPtr, string message)
		{
			throw new LibpngWriterException(message);
		}

		/// <summary>
		/// Warnings are dropped so libpng carries on writing.
		/// </summary>
		private void OnWarning(IntPtr pngStructPtr, string message)
		{
		}

		/// <summary>
		/// Copies libpng's unmanaged chunk of output into a managed buffer, then appends it to the
		/// stream stored as the IO object.
		/// </summary>
		private void OnWrite(IntPtr pngStructPtr, IntPtr data, UIntPtr length)
		{
			byte[] buffer = new byte[(int)length];
			Marshal.Copy(data, buffer, 0, buffer.Length);
			((Stream)LibpngGetIOObject(pngStructPtr)).Write(buffer, 0, buffer.Length);
		}

		private void OnFlush(IntPtr pngStructPtr)
		{
			((Stream)LibpngGetIOObject(pngStructPtr)).Flush();
		}

		// libpng get
		protected abstract string LibpngGetLibpngVer(IntPtr readOrWriteStructPtr);

		// libpng struct create/destroy
		protected abstract IntPtr LibpngCreateWriteStruct(string version, object errorObject,
			LibpngErrorCallBack errorDelegate, LibpngErrorCallBack warnDelegate);

		protected abstract IntPtr LibpngCreateInfoStruct(IntPtr readOrWriteStructPtr);

		protected abstract void LibpngDestroyWriteStruct(ref IntPtr readOrWriteStructPtr, ref IntPtr infoStructPtr);

		// libpng other
		protected abstract void LibpngFree(IntPtr readOrWriteStructPtr, IntPtr memoryPtr);

		// libpng get_ptr
		protected abstract object LibpngGetErrorObject(IntPtr readOrWriteStructPtr);

		protected abstract object LibpngGetIOObject(IntPtr readOrWriteStructPtr);

		protected abstract IntPtr LibpngMalloc(IntPtr readOrWriteStructPtr, int size);

		// libpng set ...
		protected abstract void LibpngSetIhdr(IntPtr readOrWriteStructPtr, IntPtr infoStructPtr, Size size, int depth,
			LibpngColorType colorType,
			LibpngInterlaceType interlaceType, LibpngCompressionType compressionType, LibpngFilterType filterType);

		protected abstract void LibpngSetRows(IntPtr readOrWriteStructPtr, IntPtr infoStructPtr, IntPtr firstDataPtr);

		protected abstract void LibpngSetWriteDelegate(IntPtr writeStructPtr, object ioObject,
			LibpngWriteCallback writeCallback,
			LibpngFlushCallback flushCallback);

		protected abstract void LibpngWriteEnd(IntPtr readOrWriteStructPtr, IntPtr infoStructPtr);

		protected abstract void LibpngWritePng(IntPtr readOrWriteStructPtr, IntPtr infoStructPtr,
			LibpngTransform transform);

		protected abstract void LibpngSetPhys(IntPtr readOrWriteStructPtr, IntPtr infoStructPtr, int resolutionX,
			int resolutionY, LibpngResolutionUnit unitType);
	}
}
