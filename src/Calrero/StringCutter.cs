/*
 * Shortens a string to fit a pixel width by removing characters around its middle and inserting
 * "...", while keeping a fixed number of characters at each end.
 */
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace Calrero{
	static class StringCutter{
		/// <summary>
		/// A 1x1 bitmap gives a Graphics used only for text measurement, shared by all calls.
		/// </summary>
		private static Graphics g = Graphics.FromImage(new Bitmap(1,1));

		public static string CutString(string toCut, int width, Font baseFont, int mustKeepStart, int mustKeepEnd){
			if( toCut == null ){
				return null;
			}

			bool cutted = false;

			// The split point sits midway through the removable part. For length 20, keep start 4
			// and keep end 2, it is (20-2-4)/2+4 = 11.
			int strCenter = (toCut.Length-mustKeepEnd-mustKeepStart)/2 + mustKeepStart;

			var strBuilderLeft = new StringBuilder(toCut, 0, strCenter, 0);
			var strBuilderRight = new StringBuilder(toCut, strCenter, toCut.Length - strCenter, 0);

			// Once anything has been cut, the measurement includes "...". The loop stops when the
			// text fits or when neither side has removable characters left.
			while( TextRenderer.MeasureText(g, strBuilderLeft.ToString() + (cutted ? "..." : "") + strBuilderRight.ToString(), baseFont).Width > width &&
				(strBuilderLeft.Length > mustKeepStart || strBuilderRight.Length > mustKeepEnd) ){
				cutted = true;
				// Trims whichever side has more removable characters, and takes from the right on
				// a tie, so the cut stays centred.
				if( (strBuilderLeft.Length - mustKeepStart) > (strBuilderRight.Length - mustKeepEnd) ){
					strBuilderLeft.Remove(strBuilderLeft.Length-1,1);
				}else{
					strBuilderRight.Remove(0,1);
				}
			}

			return strBuilderLeft.ToString() + (cutted ? "..." : "") + strBuilderRight.ToString();
		}

		public static string CutString(string toCut, int width, Font baseFont){
			return CutString(toCut, width, baseFont, 0, 0);
		}
	}
}
