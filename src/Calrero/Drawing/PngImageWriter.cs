/*
 * Provides one lazily created, process-wide PNG writer. On Windows NT in an x86 or x64 process,
 * the first Instance access picks the matching libpng binding; elsewhere it uses DefaultPngWriter,
 * which saves through GDI+'s PNG encoder. Double-checked locking on lockOfCreateInstance makes
 * concurrent first calls build a single instance.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Calrero.Drawing
{
	public abstract class PngImageWriter : ExtraImageTypeReaderWriter
	{
		private static object lockOfCreateInstance = new object();

		private static PngImageWriter _instance;

		public static PngImageWriter Instance
		{
			get
			{
				if (_instance is null)
				{
					lock (lockOfCreateInstance)
					{
						if (_instance is null)
						{
							var os = Environment.OSVersion.Platform;
							// ProcessArchitecture reflects the running process rather than the OS,
							// so a 32-bit process on 64-bit Windows gets LibpngWriterX86.
							var architecture = RuntimeInformation.ProcessArchitecture;
							if (os == PlatformID.Win32NT)
							{
								// Windows OS
								switch (architecture)
								{
									case Architecture.X86:
										_instance = new LibpngWriterX86();
										break;
									case Architecture.X64:
										_instance = new LibpngWriterX64();
										break;
								}
							}

							// その他のOS、CPUの場合は標準APIで使用する
							if (_instance is null)
							{
								_instance = new DefaultPngWriter();
							}

							if (_instance is null)
							{
								string message;
								if (Thread.CurrentThread.CurrentUICulture?.TwoLetterISOLanguageName?.
									    ToLowerInvariant() == "ja")
								{
									message = "PNGはこの環境ではサポートされていません。";
								}
								else
								{
									message = "PNG is Not supported on this environment.";
								}

								throw new NotSupportedException(
									message + Environment.NewLine +
									$"OS:{os} Arch:{architecture}");
							}
						}
					}
				}

				return _instance;
			}
		}

		protected PngImageWriter()
		{
		}
	}

	internal class DefaultPngWriter : PngImageWriter
	{
		/// <summary>
		/// Encodes toSaveImage with Bitmap.Save's built-in PNG encoder and writes it into
		/// targetStream.
		/// </summary>
		public override void Save(Bitmap toSaveImage, Stream targetStream, Parameters parameters)
		{
			toSaveImage.Save(targetStream, System.Drawing.Imaging.ImageFormat.Png);
		}
	}
}
