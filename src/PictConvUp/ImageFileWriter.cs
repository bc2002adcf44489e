/*
 * The path overloads create or overwrite the file and pass the stream to the stream overload,
 * which normalizes the extension and picks the writer. Converter also calls
 * GetImageCodecByExtension to decide whether an extension can be written or must fall back to PNG.
 * The single quality byte feeds both lossy WebP and the GDI+ JPEG encoder.
 */
using Calrero.Drawing;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace PictConvUp
{
    /// <summary>
    /// Writes a bitmap by extension: PNG and WebP through the Calrero writers, and any other
    /// format through a matching GDI+ encoder.
    /// </summary>
    class ImageFileWriter
    {
        internal const string defaultTargetTypeExtension = ".png";

        public void SaveImageToFile(Bitmap image, string savePath, string picTypeAdditionalInfo, byte jpegQuality)
        {
            SaveImageToFile(image, savePath, Path.GetExtension(savePath), picTypeAdditionalInfo, jpegQuality);
        }
        public void SaveImageToFile(Bitmap image, string savePath, string targetExtension, string picTypeAdditionalInfo, byte jpegQuality)
        {
            using (FileStream toWriteStream = new FileStream(savePath, FileMode.Create, FileAccess.Write))
            {
                SaveImageToFile(image, toWriteStream, targetExtension, picTypeAdditionalInfo, jpegQuality);
                toWriteStream.Flush();
            }
        }
        public void SaveImageToFile(Bitmap image, Stream toWriteStream, string targetExtension, string picTypeAdditionalInfo, byte jpegQuality)
        {
            // Adds a missing leading dot, so 'jpg' becomes '.jpg'. A null or empty extension
            // becomes '.', which matches no encoder and ends in NotSupportedException.
            if (string.IsNullOrEmpty(targetExtension) || !targetExtension.StartsWith(".", StringComparison.OrdinalIgnoreCase))
            {
                targetExtension = "." + targetExtension;
            }
            switch (targetExtension.ToLowerInvariant())
            {
                case defaultTargetTypeExtension://.png
                    PngImageWriter.Instance.Save(image, toWriteStream, null);
                    break;
                case ".webp":
                    // Only the extra setting 'lossy', in any case, adds a quality parameter, set
                    // to the decimal text of jpegQuality. Otherwise the parameter set is passed
                    // empty.
                    ExtraImageTypeReaderWriter.Parameters parameters = new ExtraImageTypeReaderWriter.Parameters();
                    if (picTypeAdditionalInfo?.Equals("lossy", StringComparison.OrdinalIgnoreCase) == true)
                    {
                        parameters["quality"] = jpegQuality.ToString();
                    }
                    WebpImageReaderWriter.Instance.Save(image, toWriteStream, parameters);
                    break;
                default:
                    SaveByDegaultImage(image, toWriteStream, targetExtension, jpegQuality);
                    break;
            }
        }

        /// <summary>
        /// Throws NotSupportedException, with the extension in its message, when no GDI+ encoder
        /// matches.
        /// </summary>
        private void SaveByDegaultImage(Bitmap image, Stream toWriteStream, string targetExtension, byte jpegQuality)
        {
            ImageCodecInfo imageInfo = GetImageCodecByExtension(targetExtension);
            if (imageInfo == null)
            {
                throw new NotSupportedException(string.Format(Properties.Resources.ConvertErrorMessageConvertedExtensionNotSupported, targetExtension ?? ""));
            }
            using (EncoderParameters ep = GetEncoderParamsFromImageCodecInfo(imageInfo, jpegQuality))
            {
                image.Save(toWriteStream, imageInfo, ep);
            }
        }

        private EncoderParameters GetEncoderParamsFromImageCodecInfo(ImageCodecInfo info, byte jpegQuality)
        {
            EncoderParameters encodePrms = null;
            if (info.FormatID == ImageFormat.Jpeg.Guid)
            {
                // Clamps to 0–100 because the byte can reach 255, so 200 becomes 100. Other codecs
                // get null parameters, which the caller's using block accepts.
                EncoderParameter quality = new EncoderParameter(Encoder.Quality, Math.Max(Math.Min((long)jpegQuality, 100), 0));
                encodePrms = new EncoderParameters(1);
                encodePrms.Param[0] = quality;
            }
            return encodePrms;
        }

        /// <summary>
        /// Compares '*.ext' case-insensitively with each semicolon-separated pattern of every
        /// installed encoder and returns the first match, or null; 'JPG' becomes '*.JPG'. A null
        /// extension throws ArgumentNullException.
        /// </summary>
        public static ImageCodecInfo GetImageCodecByExtension(string extension)
        {
            if (extension == null)
            {
                throw new ArgumentNullException(nameof(extension));
            }
            if (!extension.StartsWith(".", StringComparison.Ordinal))
            {
                extension = "." + extension;
            }
            extension = "*" + extension;
            ImageCodecInfo[] imageCodecInfos = ImageCodecInfo.GetImageEncoders();
            foreach (ImageCodecInfo info in imageCodecInfos)
            {
                foreach (string extPart in info.FilenameExtension.Split(';'))
                {
                    if (extPart.Equals(extension, StringComparison.OrdinalIgnoreCase))
                    {
                        return info;
                    }
                }
            }
            return null;
        }
    }
}
