/*
 * Binds the 32-bit Windows build of libpng16 through P/Invoke, with the same set of imports and
 * overrides as LibpngWriterX64 but a different DLL folder. Each abstract Libpng* hook of
 * LibpngWriter forwards to one cdecl, ANSI native function. The only adaptations are splitting
 * Size into width and height, widening the int size for png_malloc and copying the version pointer
 * into a managed string. The native library is loaded on the first call into any of the imports.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Calrero.Drawing
{
	internal class LibpngWriterX86 : LibpngWriter
	{
		/// <summary>
		/// Relative path handed to the runtime's native library loader; a missing or 64-bit DLL at
		/// that location makes the first native call fail to load.
		/// </summary>
		private const string libPngDllFile = "Lib_Win_x86\\libpng16.dll";

		/// <summary>
		/// Returns a pointer into libpng's static version text; the override copies it with
		/// Marshal.PtrToStringAnsi.
		/// </summary>
		[DllImport(libPngDllFile,
			CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl,
			ExactSpelling = true, BestFitMapping = false, SetLastError = false,
			ThrowOnUnmappableChar = false)]
		private static extern IntPtr png_get_libpng_ver(IntPtr png_ptr);

		/// <summary>
		/// libpng checks the version string against its own and returns a null pointer on mismatch.
		/// errorObject is marshalled as an IUnknown pointer and later recovered by
		/// png_get_error_ptr. The delegates are kept alive by the marshaller only during this call,
		/// so the caller must keep references while libpng may call them.
		/// </summary>
		[DllImport(libPngDllFile,
			CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl,
			ExactSpelling = true, BestFitMapping = false, SetLastError = false,
			ThrowOnUnmappableChar = false)]
		private static extern IntPtr png_create_write_struct(
			[MarshalAs(UnmanagedType.LPStr)] string version,
			[MarshalAs(UnmanagedType.IUnknown)] object errorObject,
			LibpngErrorCallBack errorDelegate,
			LibpngErrorCallBack warnDelegate);

		[DllImport(libPngDllFile,
			CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl,
			ExactSpelling = true, BestFitMapping = false, SetLastError = false,
			ThrowOnUnmappableChar = false)]
		private static extern IntPtr png_create_info_struct(IntPtr png_ptr);

		/// <summary>
		/// The ref parameters let libpng free both structs and zero the caller's pointer variables.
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
		/// Returns the object registered as errorObject at creation, unmarshalled back from
		/// IUnknown.
		/// </summary>
		[DllImport(libPngDllFile,
			CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl,
			ExactSpelling = true, BestFitMapping = false, SetLastError = false,
			ThrowOnUnmappableChar = false)]
		[return: MarshalAs(UnmanagedType.IUnknown)]
		private static extern object png_get_error_ptr(IntPtr readOrWriteStructPtr);

		/// <summary>
		/// Returns the io object given to png_set_write_fn, so a static write callback can reach
		/// its target.
		/// </summary>
		[DllImport(libPngDllFile,
			CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl,
			ExactSpelling = true, BestFitMapping = false, SetLastError = false,
			ThrowOnUnmappableChar = false)]
		[return: MarshalAs(UnmanagedType.IUnknown)]
		private static extern object png_get_io_ptr(IntPtr png_ptr);

		[DllImport(libPngDllFile,
			CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl,
			ExactSpelling = true, BestFitMapping = false, SetLastError = false,
			ThrowOnUnmappableChar = false)]
		private static extern IntPtr png_malloc(IntPtr png_ptr, [MarshalAs(UnmanagedType.U8)] UInt64 size);

		/// <summary>
		/// Width and height cross as unsigned 32-bit values and each enum as a 32-bit int, so the
		/// enum values must equal libpng's PNG_* constants.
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
		/// row_pointers must point to an array of per-row pointers; in this 32-bit process each
		/// entry is 4 bytes wide.
		/// </summary>
		[DllImport(libPngDllFile,
			CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl,
			ExactSpelling = true, BestFitMapping = false, SetLastError = false,
			ThrowOnUnmappableChar = false)]
		private static extern void png_set_rows(IntPtr png_ptr, IntPtr info_ptr, IntPtr row_pointers);

		/// <summary>
		/// Routes libpng's output through the managed write and flush callbacks instead of a C file
		/// handle.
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
		/// The reserved param argument is always IntPtr.Zero in LibpngWritePng.
		/// </summary>
		[DllImport(libPngDllFile,
			CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl,
			ExactSpelling = true, BestFitMapping = false, SetLastError = false,
			ThrowOnUnmappableChar = false)]
		private static extern void png_write_png(IntPtr png_write_ptr, IntPtr info_ptr,
			[MarshalAs(UnmanagedType.I4)] LibpngTransform transform, IntPtr param);

		/// <summary>
		/// res_x and res_y are pixels per unit, with the unit given by unit_type.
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
		/// Widens the int to UInt64 before the call; in an unchecked context -1 would become
		/// 18446744073709551615.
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
		/// The row array and rows must stay allocated until the image has been written.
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
		/// Writes the complete image from the attached rows in one call, so the IHDR and rows must
		/// already be set on infoStructPtr.
		/// </summary>
		protected override void LibpngWritePng(IntPtr readOrWriteStructPtr, IntPtr infoStructPtr,
			LibpngTransform transform) =>
			png_write_png(readOrWriteStructPtr, infoStructPtr, transform, IntPtr.Zero);

		protected override void LibpngSetPhys(IntPtr readOrWriteStructPtr, IntPtr infoStructPtr, int resolutionX,
			int resolutionY, LibpngResolutionUnit unitType) =>
			png_set_pHYs(readOrWriteStructPtr, infoStructPtr, resolutionX, resolutionY, unitType);
	}
}
