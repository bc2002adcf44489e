/*
 * Runs a delegate on the thread that owns a control, marshalling through Invoke only when the
 * caller is on a different thread.
 */
using System;
using System.Windows.Forms;

namespace Calrero.Forms{
	static class FormThreadUtility{
		/// <summary>
		/// 指定されたコントロールのスレッドに実行を委任することに関して、デリゲートを直接実行、
		/// またはInvokeを実行するように切り替える。
		/// </summary>
		/// <param name="targetControl">対象コントロール</param>
		/// <param name="toRunOnUiThread">実行するメソッド</param>
		public static void InvokeOrDirectAutoSelect(Control targetControl, Action toRunOnUiThread){
			if( targetControl.InvokeRequired ){
				// Invoke blocks until the delegate finishes on the UI thread.
				targetControl.Invoke(toRunOnUiThread);
			}else{
				toRunOnUiThread();
			}
		}
	}
}
