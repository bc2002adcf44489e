using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

// Forms and the settings file are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PictConvUp.Tests
{
	internal static class TestSupport
	{
		/// <summary>
		/// A MainControl loaded from an empty settings folder. The README's test command points HOME
		/// at a temporary folder, and this refuses to run against any other.
		/// </summary>
		public static MainControl NewMainControl(string saveFolder = null)
		{
			string settings = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Calrero", "PictConvUp");
			Assert.StartsWith(Path.GetTempPath(), settings);
			if (Directory.Exists(settings))
			{
				Directory.Delete(settings, true);
			}
			MainControl mainCtrl = new MainControl();
			mainCtrl.Load();
			if (saveFolder != null)
			{
				mainCtrl.Configuration.LocationToSaveConvertedImage = PathList.SelectManually;
				mainCtrl.Configuration.ManualySetPathOfSavingConvertedImage = saveFolder;
			}
			return mainCtrl;
		}

		public static string NewFolder()
		{
			string path = Path.Combine(Path.GetTempPath(), "pcu-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return path;
		}

		/// <summary>
		/// A picture whose pixels differ from each other, with alpha from 64 to 255 when asked.
		/// </summary>
		public static Bitmap NewPicture(int width, int height, bool alpha)
		{
			Bitmap bitmap = new Bitmap(width, height, alpha ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb);
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					bitmap.SetPixel(x, y, Color.FromArgb(alpha ? 64 + (x * 191 / width) : 255, x * 255 / width, y * 255 / height, (x + y) % 256));
				}
			}
			return bitmap;
		}

		public static string WritePicture(string folder, string name, int width, int height, bool alpha = false)
		{
			string path = Path.Combine(folder, name);
			using (Bitmap bitmap = NewPicture(width, height, alpha))
			{
				bitmap.Save(path, ImageFormat.Png);
			}
			return path;
		}

		public static Bitmap Load(string path)
		{
			using (FileStream stream = File.OpenRead(path))
			{
				return (Bitmap)ImageLoader.LoadImageFromFileStream(stream, Path.GetExtension(path));
			}
		}

		public static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}

		public static T OpenForm<T>() where T : Form
		{
			return Application.OpenForms.OfType<T>().SingleOrDefault();
		}

		/// <summary>
		/// Runs a call that shows a modal window, and meanwhile calls step on the UI thread every
		/// 50 ms until it returns true. A failed step closes every window and is rethrown.
		/// </summary>
		public static void Drive(Action showModal, Func<bool> step)
		{
			Exception failure = null;
			Stopwatch watch = Stopwatch.StartNew();
			using (Timer timer = new Timer { Interval = 50 })
			{
				timer.Tick += (sender, e) =>
				{
					try
					{
						if (step())
						{
							timer.Stop();
						}
						else if (watch.Elapsed > TimeSpan.FromSeconds(60))
						{
							throw new TimeoutException();
						}
					}
					catch (Exception exception)
					{
						timer.Stop();
						failure = exception;
						foreach (Form form in new List<Form>(Application.OpenForms.Cast<Form>()))
						{
							form.Dispose();
						}
					}
				};
				timer.Start();
				showModal();
			}
			if (failure != null)
			{
				throw failure;
			}
		}

		/// <summary>
		/// Answers the message box that showModal opens with the given result, and returns its
		/// message (kept in a field of Mono's message box window), once ready returns true if given.
		/// The box is made the active window meanwhile, as a window manager makes it.
		/// </summary>
		public static string Answer(Action showModal, DialogResult answer, Func<bool> ready = null)
		{
			string message = null;
			Drive(showModal, () =>
			{
				Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.GetType().Name.Contains("MessageBox"));
				if (box == null)
				{
					return false;
				}
				SetActiveWindow(box.Handle);
				if (ready != null && !ready())
				{
					return false;
				}
				message = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
				box.DialogResult = answer;
				return true;
			});
			SetActiveWindow(IntPtr.Zero);
			return message;
		}

		/// <summary>
		/// Names the window in the root window's _NET_ACTIVE_WINDOW, where a window manager names
		/// the active window and Mono's Form.ActiveForm reads it; IntPtr.Zero names none.
		/// </summary>
		private static void SetActiveWindow(IntPtr window)
		{
			IntPtr display = XOpenDisplay(null);
			XChangeProperty(display, XDefaultRootWindow(display), XInternAtom(display, "_NET_ACTIVE_WINDOW", false), (IntPtr)33, 32, 0, ref window, 1);
			XCloseDisplay(display);
		}

		[DllImport("libX11.so.6")]
		private static extern IntPtr XOpenDisplay(string name);

		[DllImport("libX11.so.6")]
		private static extern IntPtr XDefaultRootWindow(IntPtr display);

		[DllImport("libX11.so.6")]
		private static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);

		[DllImport("libX11.so.6")]
		private static extern int XChangeProperty(IntPtr display, IntPtr window, IntPtr property, IntPtr type, int format, int mode, ref IntPtr data, int count);

		[DllImport("libX11.so.6")]
		private static extern int XCloseDisplay(IntPtr display);

		/// <summary>
		/// Runs the UI thread's messages until done returns true, for at most 60 seconds, raising
		/// Idle after them as the program's message loop does.
		/// </summary>
		public static void WaitFor(Func<bool> done)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!done())
			{
				if (watch.Elapsed > TimeSpan.FromSeconds(60))
				{
					throw new TimeoutException();
				}
				Application.DoEvents();
				Application.RaiseIdle(EventArgs.Empty);
				System.Threading.Thread.Sleep(10);
			}
		}

		/// <summary>
		/// Waits until every progress window has finished and closed.
		/// </summary>
		public static void WaitForBatches()
		{
			WaitFor(() => !Application.OpenForms.OfType<ProgressForm>().Any());
		}
	}
}
