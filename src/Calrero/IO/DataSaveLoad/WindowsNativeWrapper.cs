/*
 * Declares the Win32 MoveFileEx import and two flag values for its dwFlags parameter.
 */
using System.Runtime.InteropServices;

namespace Calrero.IO.DataSaveLoad
{
	internal static class WindowsNativeWrapper
	{
		/// <summary>
		/// A false return means failure, and SetLastError lets Marshal.GetLastWin32Error read why.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		public static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, int dwFlags);
		public const int MOVEFILE_WRITE_THROUGH = 8;
		public const int MOVEFILE_REPLACE_EXISTING = 1;

	}
}
