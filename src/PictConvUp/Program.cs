using Calrero.Remote.Ipc;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Windows.Forms;

namespace PictConvUp
{
	internal static class Program
	{
		/// <summary>
		/// アプリケーションのメイン エントリ ポイント
		/// </summary>
		/// <param name="args">The pictures to convert, as Windows passes those dropped on the program's icon.</param>
		[STAThread]
		static void Main(string[] args)
		{
			// Full paths, as a drop gives them, and as a running start needs them.
			args = Array.ConvertAll(args, Path.GetFullPath);
			// One running program per user: the first start publishes the receiver, and a later
			// one hands its files to it and ends.
			string domainName = typeof(Program).Assembly.GetName().Name + "_" + Environment.UserName;
			string objectName = nameof(ConvertRequestReceiver);
			ConvertRequestReceiver receiver = new ConvertRequestReceiver();
			try
			{
				IpcServerClass.SetIpcDomain(domainName);
				IpcServerClass.RegistObjectToServer(receiver, objectName);
			}
			// The name is taken by a running start. Under Mono the secured channel cannot be
			// registered, and a taken socket fails inside the channel's reflective construction.
			catch (Exception e) when (e is RemotingException || e is TargetInvocationException)
			{
				try
				{
					IpcClientClass.GetInstanceFromServer<ConvertRequestReceiver>(domainName, objectName).ConvertFiles(args);
					return;
				}
				// No start answers, or under Mono the client channel cannot be registered either:
				// this start runs alone.
				catch (Exception e2) when (e2 is RemotingException || e2 is TypeInitializationException)
				{
				}
			}

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			MainControl mainCtrl = new MainControl();
			mainCtrl.Load();
			MainForm mainForm = new MainForm(mainCtrl);
			receiver.MainForm = mainForm;
			mainForm.Shown += (sender, e) => mainForm.ConvertFiles(args);
			Application.Run(mainForm);
		}
	}
}
