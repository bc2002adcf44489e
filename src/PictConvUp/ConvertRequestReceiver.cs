using Calrero.Forms;
using PictConvUp.Properties;
using System;
using System.Windows.Forms;

namespace PictConvUp
{
	/// <summary>
	/// Published by the first start, so that a later start can hand its pictures over to it.
	/// </summary>
	internal class ConvertRequestReceiver : MarshalByRefObject
	{
		public MainForm MainForm { get; set; }

		/// <summary>
		/// Converts the files through the main window, as a drop of them would, on its thread.
		/// </summary>
		public void ConvertFiles(string[] files)
		{
			if (MainForm.Finishing)
			{
				MessageBox.Show(Resources.MessageOfFinishingSoCantConvert, Application.ProductName);
				return;
			}
			FormThreadUtility.InvokeOrDirectAutoSelect(MainForm, () => MainForm.ConvertFiles(files));
		}

		/// <summary>
		/// Kept published while the program runs, instead of for the default five-minute lease.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
