/*
 * Decodes an image stream by trying decoders in turn: GDI+ first and then WebP, or WebP first when
 * the extension hint is '.webp'. Each try starts from the same stream position, and the first
 * success is returned. If every decoder fails, the first exception is rethrown so its type reaches
 * Converter's error wrapping.
 */
using System;
using System.Drawing;
using System.IO;

namespace PictConvUp
{
    static class ImageLoader
    {
        private static Func<Stream, Bitmap>[] GetImageLoaders(string extensionHint)
        {
            // Null slots are skipped by the caller, so moving WebP into slot 0 reorders the list
            // without changing its length. The hint match ignores case.
            Func<Stream, Bitmap>[] result = new Func<Stream, Bitmap>[] { null, Default, Webp, };
            if (extensionHint?.ToLowerInvariant() == ".webp")
            {
                result[0] = result[2];
                result[2] = null;
            }
            return result;
        }
        public static Image LoadImageFromFileStream(Stream stream, string hintOfExtension)
        {
            MemoryStream memoryStream = null;
            if (!stream.CanRead)
            {
                throw new NotSupportedException();
            }
            try
            {
                long start;
                Stream readingStream;
                // A stream that cannot seek is copied into memory so every decoder can rewind to
                // the start. The finally block disposes that copy once a bitmap has been returned
                // or all decoders have failed.
                if (!stream.CanSeek)
                {
                    memoryStream = new MemoryStream();
                    stream.CopyTo(memoryStream);
                    memoryStream.Flush();
                    memoryStream.Position = 0;
                    start = 0;
                    readingStream = memoryStream;
                }
                else
                {
                    start = stream.Position;
                    readingStream = stream;
                }

                var loaders = GetImageLoaders(hintOfExtension);
                Exception firstException = null;

                foreach (var loader in loaders)
                {
                    readingStream.Position = start;
                    if (loader == null)
                    {
                        continue;
                    }
                    try
                    {
                        return loader.Invoke(readingStream);
                    }
                    catch (Exception e)
                    {
                        if (firstException == null)
                        {
                            firstException = e;
                        }
                    }
                }
                // The first error is reported, not the last. With a .webp hint, that is the WebP
                // decoder's failure.
                if (firstException != null)
                {
                    throw firstException;
                }
                throw new NotSupportedException();
            }
            finally
            {
                memoryStream?.Dispose();
            }
        }

        private static Bitmap Webp(Stream stream)
        {
            return Calrero.Drawing.WebpImageReaderWriter.Instance.Load(stream);
        }
        /// <summary>
        /// 引数のstreamはclose処理をしてません
        /// </summary>
        private static Bitmap Default(Stream stream)
        {
            // Copies the GDI+ image into a new Bitmap, so the result no longer depends on orig or
            // its stream; orig is disposed on leaving. The source DPI is carried over when both
            // values are nonzero.
            Bitmap bitmap = null;
            using (Image orig = Image.FromStream(stream))
            {
                try
                {
                    bitmap = new Bitmap(orig);
                    //解像度の考慮みたいな
                    float horizontalResolution = orig.HorizontalResolution;
                    float verticalResolution = orig.VerticalResolution;
                    if (horizontalResolution != 0 && verticalResolution != 0)
                    {
                        bitmap.SetResolution(horizontalResolution, verticalResolution);
                    }

                    return bitmap;
                }
                catch
                {
                    bitmap?.Dispose();
                    throw;
                }
            }
        }
    }
}
