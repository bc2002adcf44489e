/*
 * Does the same job as the 64-bit binding but loads the 32-bit libwebp DLL. Each abstract hook of
 * WebpImageReaderWriter forwards its arguments unchanged to the native function of the same
 * purpose, and the int from WebPGetInfo becomes a bool. Buffers produced by the encoders belong to
 * libwebp and are freed through Free.
 */
using System;
using System.Runtime.InteropServices;

namespace Calrero.Drawing{
	class LibWebpX86 : WebpImageReaderWriter{
		/// <summary>
		/// The path is only the folder name and differs from the x64 class alone. A 32-bit DLL
		/// loads only into a 32-bit process.
		/// </summary>
		private const string libWebpDllFile = "Lib_Win_x86\\libwebp.dll";

		[DllImport(libWebpDllFile, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false, ExactSpelling = true)]
		private static extern int WebPGetDecoderVersion();

		/// <summary>
		/// size_t is 4 bytes in a 32-bit process, and UIntPtr follows that width, so the same
		/// signature fits both classes.
		/// </summary>
		[DllImport(libWebpDllFile, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false, ExactSpelling = true)]
		private unsafe static extern int WebPGetInfo(byte* data, UIntPtr data_size, out int width, out int height);

		/// <summary>
		/// Fills the caller's buffer with BGRA rows output_stride bytes apart. A zero result means
		/// decoding failed and the buffer contents are not usable.
		/// </summary>
		[DllImport(libWebpDllFile, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false, ExactSpelling = true)]
		private unsafe static extern IntPtr WebPDecodeBGRAInto(byte* data, UIntPtr data_size, byte* output_buffer, UIntPtr output_buffer_size, int output_stride);

		[DllImport(libWebpDllFile, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false, ExactSpelling = true)]
		private static extern int WebPGetEncoderVersion();

		/// <summary>
		/// The quality factor only affects the lossy encoders. A zero return means nothing was
		/// encoded and there is no output to free.
		/// </summary>
		[DllImport(libWebpDllFile, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false, ExactSpelling = true)]
		private unsafe static extern UIntPtr WebPEncodeBGRA(byte* bgra, int width, int height, int stride, float quality_factor, out byte* output);

		[DllImport(libWebpDllFile, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false, ExactSpelling = true)]
		private unsafe static extern UIntPtr WebPEncodeBGR(byte* bgra, int width, int height, int stride, float quality_factor, out byte* output);

		[DllImport(libWebpDllFile, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false, ExactSpelling = true)]
		private unsafe static extern UIntPtr WebPEncodeLosslessBGRA(byte* bgra, int width, int height, int stride, out byte* output);

		[DllImport(libWebpDllFile, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false, ExactSpelling = true)]
		private unsafe static extern UIntPtr WebPEncodeLosslessBGR(byte* bgra, int width, int height, int stride, out byte* output);

		/// <summary>
		/// Releases memory that libwebp allocated, such as the encoder output.
		/// </summary>
		[DllImport(libWebpDllFile, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false, ExactSpelling = true)]
		private unsafe static extern void WebPFree(void* ptr);

		protected override unsafe IntPtr DecodeBGRAInto(byte* data, UIntPtr data_size, byte* output_buffer, UIntPtr output_buffer_size, int output_stride){
			return WebPDecodeBGRAInto(data, data_size, output_buffer, output_buffer_size, output_stride);
		}

		protected override unsafe UIntPtr EncodeBGR(byte* bgr, int width, int height, int stride, float quality_factor, out byte* output){
			return WebPEncodeBGR(bgr, width, height, stride, quality_factor, out output);
		}

		protected override unsafe UIntPtr EncodeBGRA(byte* bgra, int width, int height, int stride, float quality_factor, out byte* output){
			return WebPEncodeBGRA(bgra, width, height, stride, quality_factor, out output);
		}

		protected override unsafe UIntPtr EncodeLosslessBGR(byte* bgr, int width, int height, int stride, out byte* output){
			return WebPEncodeLosslessBGR(bgr, width, height, stride, out output);
		}

		protected override unsafe UIntPtr EncodeLosslessBGRA(byte* bgra, int width, int height, int stride, out byte* output){
			return WebPEncodeLosslessBGRA(bgra, width, height, stride, out output);
		}

		protected override unsafe void Free(void* ptr){
			WebPFree(ptr);
		}

		protected override int GetDecoderVersion(){
			return WebPGetDecoderVersion();
		}

		protected override int GetEncoderVersion(){
			return WebPGetEncoderVersion();
		}

		protected override unsafe bool GetInfo(byte* data, UIntPtr data_size, out int width, out int height){
			return WebPGetInfo(data, data_size, out width, out height) != 0;
		}
	}
}
