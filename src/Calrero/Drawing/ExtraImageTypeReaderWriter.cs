using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Calrero.Drawing
{
	/// <summary>
	/// Base of the writers for image types that need more than the built-in encoders.
	/// </summary>
	public abstract class ExtraImageTypeReaderWriter
	{
		/// <summary>
		/// Named options for a writer, such as "quality"; a writer ignores the names it does not
		/// know.
		/// </summary>
		public class Parameters : Dictionary<string, string>
		{
		}

		/// <summary>
		/// Writes the bitmap to the stream; parameters may be null.
		/// </summary>
		public abstract void Save(Bitmap toSaveImage, Stream targetStream, Parameters parameters);
	}
}
