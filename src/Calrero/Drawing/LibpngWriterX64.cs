/*
 * Binds the 64-bit Windows build of libpng16 through P/Invoke and implements LibpngWriter's
 * abstract Libpng* hooks as one-line forwards to the matching native functions. Every import uses
 * the cdecl convention and ANSI strings. The DLL is loaded from libPngDllFile on the first call
 * into any of them. The base class decides the order of calls; this class only adapts types, such
 * as splitting Size into width and height, widening the int size for png_malloc and copying the
 * returned version pointer into a managed string.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Calrero.Drawing
{
	internal class LibpngWriterX64 : LibpngWriter
	{
		/// <summary>
		/// Relative path handed to the runtime's native library loader; if no libpng16.dll is found
		/// there, the first native call throws DllNotFoundException.
		/// </summary>
		private const string libPngDllFile = "Lib_Win_x64\\libpng16.dll";

		/// <summary>
		/// Returns a pointer into libpng's static version text, which LibpngGetLibpngVer copies
		/// with PtrToStringAnsi.
		/// </summary>
		[DllImport(libPngDllFile,
			CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl,
			ExactSpelling = true, BestFitMapping = false, SetLastError = false,
			ThrowOnUnmappableChar = false)]
		private static extern IntPtr png_get_libpng_ver(IntPtr png_ptr);

		/// <summary>
		/// libpng compares the version string with its own and returns a null pointer on mismatch.
		/// errorObject is marshalled as a COM IUnknown pointer and comes back through
		/// png_get_error_ptr. The marshaller keeps the delegates alive only for this call, so the
		/// caller must hold references as long as libpng can invoke them.
		/// </summary>
		[DllImport(libPngDllFile,
			CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl,
			ExactSpelling = true, BestFitMapping = false, SetLastError = false,
			ThrowOnUnmappableChar = false)]
		private static extern IntPtr png_create_write_struct([MarshalAs(UnmanagedType.LPStr)] string version,
			[MarshalAs(UnmanagedType.IUnknown)] object errorObject,
			LibpngErrorCallBack errorDelegate,
			LibpngErrorCallBack warnDelegate);

		[DllImport(libPngDllFile,
			CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl,
			ExactSpelling = true, BestFitMapping = false, SetLastError = false,
			ThrowOnUnmappableChar = false)]
		private static extern IntPtr png_create_info_struct(IntPtr png_ptr);

		/// <summary>
		/// Both pointers are taken by ref so libpng can free the structs and reset the caller's
		/// variables to zero.
		/// </summary>
		[DllImport(libPngDllFile,
			CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl,
			ExactSpelling = true, BestFitMapping = false, SetLastError = false,
			ThrowOnUnmappableChar = false)]
		private static extern void png_destroy_write_struct(ref IntPtr png_write_struct, ref IntPtr png_info);

		[DllImport(libPngDllFile,
			CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl,
			ExactSpelling = true, BestFitMapping = false, SetLastError = false,
			ThrowOnUnmappableChar = false)]
		private static extern void png_free(IntPtr png_struct, IntPtr png_image_ptr);

		/// <summary>
		/// Hands back the error object registered at creation, unmarshalled from IUnknown into a
		/// managed object.
		/// </summary>
		[DllImport(libPngDllFile,
			CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl,
			ExactSpelling = true, BestFitMapping = false, SetLastError = false,
			ThrowOnUnmappableChar = false)]
		[return: MarshalAs(UnmanagedType.IUnknown)]
		private static extern object png_get_error_ptr(IntPtr readOrWriteStructPtr);

		[DllImport(libPngDllFile,
			CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl,
			ExactSpelling = true, BestFitMapping = false, SetLastError = false,
			ThrowOnUnmappableChar = false)]
		[return: MarshalAs(UnmanagedType.IUnknown)]
		private static extern object png_get_io_ptr(IntPtr png_ptr);

		/// <summary>
		/// The size goes out as an unsigned 64-bit value, matching size_t in a 64-bit process.
		/// </summary>
		[DllImport(libPngDllFile,
			CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl,
			ExactSpelling = true, BestFitMapping = false, SetLastError = false,
			ThrowOnUnmappableChar = false)]
		private static extern IntPtr png_malloc(IntPtr png_ptr, [MarshalAs(UnmanagedType.U8)] UInt64 size);

		/// <summary>
		/// Width and height are sent as unsigned 32-bit values and the four enums as 32-bit ints,
		/// so each enum's numeric values must equal libpng's PNG_* constants.
		/// </summary>
		[DllImport(libPngDllFile,
			CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl,
			ExactSpelling = true, BestFitMapping = false, SetLastError = false,
			ThrowOnUnmappableChar = false)]
		private static extern void png_set_IHDR(IntPtr png_ptr, IntPtr info_ptr,
			[MarshalAs(UnmanagedType.U4)] int width,
			[MarshalAs(UnmanagedType.U4)] int height,
			int bit_depth,
			[MarshalAs(UnmanagedType.I4)] LibpngColorType color_type,
			[MarshalAs(UnmanagedType.I4)] LibpngInterlaceType interlace_method,
			[MarshalAs(UnmanagedType.I4)] LibpngCompressionType compression_method,
			[MarshalAs(UnmanagedType.I4)] LibpngFilterType filter_method);

		/// <summary>
		/// row_pointers is the address of an array holding one pointer per image row; libpng reads
		/// the rows from it during png_write_png.
		/// </summary>
		[DllImport(libPngDllFile,
			CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl,
			ExactSpelling = true, BestFitMapping = false, SetLastError = false,
			ThrowOnUnmappableChar = false)]
		private static extern void png_set_rows(IntPtr png_ptr, IntPtr info_ptr, IntPtr row_pointers);

		/// <summary>
		/// Replaces libpng's default file output with these callbacks. io_ptr is returned by
		/// png_get_io_ptr, so the write callback can find its target stream object.
		/// </summary>
		[DllImport(libPngDllFile,
			CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl,
			ExactSpelling = true, BestFitMapping = false, SetLastError = false,
			ThrowOnUnmappableChar = false)]
		private static extern void png_set_write_fn(IntPtr png_ptr, [MarshalAs(UnmanagedType.IUnknown)] Object io_ptr,
			LibpngWriteCallback write_data_fn, LibpngFlushCallback output_flush_fn);

		[DllImport(libPngDllFile,
			CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl,
			ExactSpelling = true, BestFitMapping = false, SetLastError = false,
			ThrowOnUnmappableChar = false)]
		private static extern void png_write_end(IntPtr png_write_ptr, IntPtr info_ptr);

		/// <summary>
		/// param is reserved by libpng; LibpngWritePng always passes IntPtr.Zero.
		/// </summary>
		[DllImport(libPngDllFile,
			CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl,
			ExactSpelling = true, BestFitMapping = false, SetLastError = false,
			ThrowOnUnmappableChar = false)]
		private static extern void png_write_png(IntPtr png_write_ptr, IntPtr info_ptr,
			[MarshalAs(UnmanagedType.I4)] LibpngTransform transform, IntPtr param);

		/// <summary>
		/// The resolution values are pixels per unit, and unit_type selects the unit.
		/// </summary>
		[DllImport(libPngDllFile,
			CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl,
			ExactSpelling = true, BestFitMapping = false, SetLastError = false,
			ThrowOnUnmappableChar = false)]
		private static extern void png_set_pHYs(IntPtr png_ptr, IntPtr info_ptr,
			[MarshalAs(UnmanagedType.U4)] int res_x,
			[MarshalAs(UnmanagedType.U4)] int res_y,
			[MarshalAs(UnmanagedType.I4)] LibpngResolutionUnit unit_type);

		// libpng get
		protected override string LibpngGetLibpngVer(IntPtr readOrWriteStructPtr) =>
			Marshal.PtrToStringAnsi(png_get_libpng_ver(readOrWriteStructPtr));

		// libpng struct create/destroy
		protected override IntPtr LibpngCreateWriteStruct(string version, object errorObject,
			LibpngErrorCallBack errorDelegate, LibpngErrorCallBack warnDelegate) =>
			png_create_write_struct(version, errorObject, errorDelegate, warnDelegate);

		protected override IntPtr LibpngCreateInfoStruct(IntPtr readOrWriteStructPtr) =>
			png_create_info_struct(readOrWriteStructPtr);

		protected override void LibpngDestroyWriteStruct(ref IntPtr readOrWriteStructPtr, ref IntPtr infoStructPtr) =>
			png_destroy_write_struct(ref readOrWriteStructPtr, ref infoStructPtr);

		// libpng other
		protected override void LibpngFree(IntPtr readOrWriteStructPtr, IntPtr memoryPtr) =>
			png_free(readOrWriteStructPtr, memoryPtr);

		// libpng get_ptr
		protected override object LibpngGetErrorObject(IntPtr readOrWriteStructPtr) =>
			png_get_error_ptr(readOrWriteStructPtr);

		protected override object LibpngGetIOObject(IntPtr readOrWriteStructPtr) =>
			png_get_io_ptr(readOrWriteStructPtr);

		/// <summary>
		/// Converts the int to UInt64: a size of 1024 stays 1024, while in an unchecked context -1
		/// would become 18446744073709551615.
		/// </summary>
		protected override IntPtr LibpngMalloc(IntPtr readOrWriteStructPtr, int size) =>
			png_malloc(readOrWriteStructPtr, (UInt64)size);

		// libpng set ...
		protected override void LibpngSetIhdr(IntPtr readOrWriteStructPtr, IntPtr infoStructPtr, Size size, int depth,
			LibpngColorType colorType,
			LibpngInterlaceType interlaceType, LibpngCompressionType compressionType, LibpngFilterType filterType) =>
			png_set_IHDR(readOrWriteStructPtr, infoStructPtr, size.Width, size.Height, depth,
				colorType, interlaceType, compressionType, filterType);

		/// <summary>
		/// Attaches the row-pointer array to the info struct; the memory must stay valid until the
		/// image has been written.
		/// </summary>
		protected override void LibpngSetRows(IntPtr readOrWriteStructPtr, IntPtr infoStructPtr, IntPtr firstDataPtr) =>
			png_set_rows(readOrWriteStructPtr, infoStructPtr, firstDataPtr);

		protected override void LibpngSetWriteDelegate(IntPtr writeStructPtr, object ioObject,
			LibpngWriteCallback writeCallback,
			LibpngFlushCallback flushCallback) =>
			png_set_write_fn(writeStructPtr, ioObject, writeCallback, flushCallback);

		protected override void LibpngWriteEnd(IntPtr readOrWriteStructPtr, IntPtr infoStructPtr) =>
			png_write_end(readOrWriteStructPtr, infoStructPtr);

		/// <summary>
		/// Writes the whole image in one call from the rows set by LibpngSetRows, applying the
		/// transform flags, so the IHDR and rows must already be on infoStructPtr.
		/// </summary>
		protected override void LibpngWritePng(IntPtr readOrWriteStructPtr, IntPtr infoStructPtr,
			LibpngTransform transform) =>
			png_write_png(readOrWriteStructPtr, infoStructPtr, transform, IntPtr.Zero);

		protected override void LibpngSetPhys(IntPtr readOrWriteStructPtr, IntPtr infoStructPtr, int resolutionX,
			int resolutionY, LibpngResolutionUnit unitType) =>
			png_set_pHYs(readOrWriteStructPtr, infoStructPtr, resolutionX, resolutionY, unitType);
	}
}
