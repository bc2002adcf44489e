/*
 * Moves a window rectangle back onto a screen when part of it falls outside every working area;
 * otherwise it returns the rectangle unchanged.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Calrero.Forms{
	static class BetterWindowRectangleCalculate{
		public static Rectangle GetBetterWindowRectangle(Rectangle formRectangle){
			//どこかに表示されるなら大丈夫。

			//表示エリア全面積から、各表示エリアに対して重合する面積を引く。
			//その面積が0以下である場合、表示エリア外にウィンドウが来ていると判断
			long windowArea = formRectangle.Width * formRectangle.Height;

			// Overlapping screens subtract the shared part twice, so the remainder can go
			// negative. It stays positive only when some of the window is uncovered. For example,
			// an 800x600 window with 100 px past the right edge of the only screen leaves 480000 -
			// 420000 = 60000, so it is moved.
			foreach( var screen in Screen.AllScreens ){
				var intersected = Rectangle.Intersect(formRectangle, screen.WorkingArea);

				windowArea -= intersected.Width * intersected.Height;
			}

			//エラー処理・外ならここに来るはずなので、
			if( windowArea > 0 ){
				return CalcBetterWindowLocation(formRectangle);
			}

			return formRectangle;
		}

		//表示エリア内にウィンドウを収まるように計算し返す
		private static Rectangle CalcBetterWindowLocation(Rectangle window){
			// WinForms returns the working area of the screen nearest the rectangle.
			var workingArea = Screen.GetWorkingArea(window);

			//サイズがWorkingAreaより大きい場合
			if( window.Width > workingArea.Width ){
				// The size is clamped first so that the right and bottom shifts below cannot push
				// the left or top edge past the working area.
				window.Width = workingArea.Width;
			}

			if( window.Height > workingArea.Height ){
				window.Height = workingArea.Height;
			}

			//ウィンドウの左位置がWorkingArea外の場合
			if( window.Left < workingArea.Left ){
				window.X = workingArea.Left;
			}

			//ウィンドウの右位置がWorkingArea外の場合
			if( window.Right > workingArea.Right ){
				// Rectangle.Right already excludes its last pixel, so the window ends at the edge.
				window.X = workingArea.Right - window.Width;
			}

			//ウィンドウの上位置がWorkingArea外の場合
			if( window.Top < workingArea.Top ){
				window.Y = workingArea.Top;
			}

			//ウィンドウの下位置がWorkingArea外の場合
			if( window.Bottom > workingArea.Bottom ){
				window.Y = workingArea.Bottom - window.Height;
			}

			// Rectangle is a struct, so only this local copy was changed.
			return window;
		}
	}
}
