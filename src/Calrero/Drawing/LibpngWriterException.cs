/*
 * Defines the exceptions raised for libpng failures. Their Message joins two parts: a heading line
 * and then the text given to the constructor. The heading is in Japanese when the current thread's
 * UI culture has the two-letter name "ja", and in English otherwise; the fatal variant swaps in
 * its own heading.
 */
using System;
using System.Text;
using System.Threading;

namespace Calrero.Drawing
{
	/// <summary>
	/// libpngで発生した例外を表すクラスです。
	/// </summary>
	public class LibpngWriterException : Exception
	{
		public LibpngWriterException(string message) : this(message, null)
		{
		}

		/// <summary>
		/// Passes null to the base constructor, so Exception's own message stays unused; the text
		/// is kept in baseMessage for the Message override.
		/// </summary>
		public LibpngWriterException(string message, Exception innerException) : base(null, innerException)
		{
			this.baseMessage = message;
		}

		private string baseMessage;

		public override string Message
		{
			get
			{
				StringBuilder builder = new StringBuilder();
				// The null-conditional chain turns a missing culture into null, which does not
				// equal "ja", so the English heading is used.
				if (Thread.CurrentThread.CurrentUICulture?.TwoLetterISOLanguageName?.ToLowerInvariant() ==
				    "ja")
				{
					builder.AppendLine("libpngでエラーが発生しました。");
				}
				else
				{
					builder.AppendLine("Error occured from libpng.");
				}

				builder.Append(this.baseMessage);
				return builder.ToString();
			}
		}
	}
	
	/// <summary>
	/// libpngで発生した致命的な例外を表すクラスです。
	/// </summary>
	public class LibpngWriterFatalException : LibpngWriterException
	{
		public LibpngWriterFatalException(string message) : this(message, null)
		{
		}

		/// <summary>
		/// The text is handed to the base constructor and also kept in this class's own private
		/// baseMessage, which is what this Message override appends.
		/// </summary>
		public LibpngWriterFatalException(string message, Exception innerException) : base(message, innerException)
		{
			this.baseMessage = message;
		}

		private string baseMessage;

		public override string Message
		{
			get
			{
				StringBuilder builder = new StringBuilder();
				if (Thread.CurrentThread.CurrentUICulture?.TwoLetterISOLanguageName?.ToLowerInvariant() ==
				    "ja")
				{
					builder.AppendLine("libpngで重大なエラーが発生しました。");
				}
				else
				{
					builder.AppendLine("Fatal error occured from libpng.");
				}

				builder.Append(this.baseMessage);
				return builder.ToString();
			}
		}
	}
}
