using System;
using System.Windows.Forms;

namespace PictConvUp
{
	internal static class Program
	{
		/// <summary>
		/// アプリケーションのメイン エントリ ポイント
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			MainControl mainCtrl = new MainControl();
			mainCtrl.Load();
			Application.Run(new MainForm(mainCtrl));
		}
	}
}
