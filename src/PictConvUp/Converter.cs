/*
 * Turns a source image into a cropped or resized copy in the configured save folder, and
 * separately saves the clipboard image as PNG. Convert loads the file through ImageLoader and
 * takes the output extension and optional extra setting from ChangeExtensionsAndCheckExtraConfig.
 * DoConvert then crops and sizes the pixels from the shared configuration, and ImageFileWriter
 * encodes the result. GetBetterFullPath finds a free output name by adding a numbered suffix.
 * Convert holds a static lock while choosing and creating that file, so concurrent conversions
 * cannot claim the same name.
 */
using Calrero.Drawing;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace PictConvUp
{
    class Converter
    {
        private MainControl mainCtrl;
        private ImageFileWriter imageSaver;
        /// <summary>
        /// Lets the target-extension setting be split only at its first slash; see
        /// ChangeExtensionsAndCheckExtraConfig.
        /// </summary>
        private readonly char[] slashSeparators = new char[] { '/' };

        /// <summary>
        /// Static, so every Converter instance shares it. Convert holds it only from choosing a
        /// free file name until that file has been created.
        /// </summary>
        private static object convertedFileNameDefinitionLock = new object();

        /// <summary>
        /// Filename patterns of the GDI+ BMP encoder, each with a leading '*', or null when no BMP
        /// encoder is found. Convert uses them to drop alpha when the output is BMP.
        /// </summary>
        private string[] bmpExts;

        public Converter(MainControl mainCtrl)
        {
            this.mainCtrl = mainCtrl;
            // Captured once as a string, so later changes to the controller's SavePath do not
            // affect this instance.
            ConvertedPictureSaveLocation = mainCtrl.SavePath;
            imageSaver = new ImageFileWriter();
            bmpExts = Array.Find(ImageCodecInfo.GetImageEncoders(), (i) => i.FormatID == ImageFormat.Bmp.Guid)?.FilenameExtension?.Split(';');
        }

        public string ConvertedPictureSaveLocation { get; private set; }

        /// <summary>
        /// Creates the save folder and any missing parents. Any failure is ignored, so a folder
        /// that cannot be created only shows up as an error from a later write.
        /// </summary>
        public void CreateDirectoryOfConvertedSaveLocation()
        {
            try
            {
                Directory.CreateDirectory(ConvertedPictureSaveLocation);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns the written path, or null when the clipboard reports no image or yields no
        /// bitmap data. The image is redrawn into a 24-bit buffer, so transparency is dropped. It
        /// is always written as PNG because the .png name selects the PNG writer, which ignores the
        /// JPEG quality.
        /// </summary>
        public string WriteOutFromClipBoard()
        {
            string path = null;
            if (EnableToReadClipBoardImage)
            {
                using (Image fromCB = (Bitmap)(Clipboard.GetData(DataFormats.Bitmap)))
                {
                    if (fromCB == null)
                    {
                        return null;
                    }
                    Bitmap buffer = new Bitmap(fromCB.Size.Width, fromCB.Size.Height, PixelFormat.Format24bppRgb);
                    try
                    {
                        using (Graphics g = Graphics.FromImage(buffer))
                        {
                            g.DrawImageUnscaled(fromCB, Point.Empty);
                        }
                        DateTime now = DateTime.Now;
                        // The name is 'CB', then two-digit year (Year % 100), month and day, a
                        // dash, then two-digit hour, minute and second. Two grabs within the same
                        // second get a numbered suffix from GetBetterFullPath.
                        string toConvName = string.Format(CultureInfo.InvariantCulture, "CB{0:D2}{1:D2}{2:D2}-{3:D2}{4:D2}{5:D2}.png", now.Year % 100, now.Month, now.Day, now.Hour, now.Minute, now.Second);
                        path = GetBetterFullPath(toConvName);
                        byte jpegQuality = mainCtrl.Configuration.JpegConvertQuality;
                        imageSaver.SaveImageToFile(buffer, path, null, jpegQuality);
                    }
                    finally
                    {
                        buffer?.Dispose();
                    }
                }
            }
            return path;
        }

        public bool EnableToReadClipBoardImage
        {
            get
            {
                return Clipboard.ContainsImage();
            }
        }

        /// <summary>
        /// Returns the full path actually written. It may differ from the source name in folder, in
        /// extension (from settings or the PNG fallback) and by a numbered suffix. A missing source
        /// throws FileNotFoundException and undecodable data throws NotSupportedException;
        /// ConvErrorMessageBoxShow turns both into short messages.
        /// </summary>
        public string Convert(string path, InterpolationMode interpolation)
        {
            string savePath = null;
            if (!File.Exists(path))
            {
                throw new FileNotFoundException(null, path);
            }
            using (FileStream originalFile = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                Image fromLocalFile = null;
                try
                {
                    try
                    {
                        fromLocalFile = ImageLoader.LoadImageFromFileStream(originalFile, Path.GetExtension(path) ?? "");

                    }
                    catch (Exception e) when (e is OutOfMemoryException || e is ArgumentException)
                    {
                        // OutOfMemoryException and ArgumentException are re-thrown as
                        // NotSupportedException. The error box then shows the resource message
                        // instead of a full stack trace.
                        throw new NotSupportedException(Properties.Resources.ConvertErrorMessageReadBadImageData, e);
                    }

                    bool forceDisableAlpha = false;
                    string toConvDir = Path.GetDirectoryName(path);
                    string toConvName = Path.GetFileNameWithoutExtension(path);
                    string toConvExt = Path.GetExtension(path);
                    string forceExtraConfig = null;
                    // Only the name and extension of savePath count later, because
                    // GetBetterFullPath puts the file in the save folder, not next to the source.
                    // The extension becomes the configured one when that setting is valid.
                    savePath = ChangeExtensionsAndCheckExtraConfig(Path.Combine(toConvDir, toConvName + toConvExt), out _, out forceExtraConfig);
                    toConvExt = Path.GetExtension(savePath);

                    //無理やり処理で透過チャネルを無視する
                    if (bmpExts != null && Array.Exists(bmpExts, (i) => string.Equals(i.TrimStart('*'), toConvExt, StringComparison.OrdinalIgnoreCase)))
                    {
                        forceDisableAlpha = true;
                    }
                    using (Bitmap outputImage = DoConvert(fromLocalFile, interpolation, forceDisableAlpha))
                    {
                        byte jpegQuality = mainCtrl.Configuration.JpegConvertQuality;
                        bool useDefaultForExtension = false;
                        string pathCreating = savePath;
                        string extraConfig = forceExtraConfig;
                        // PNG and WebP have their own writers, and any other extension needs a
                        // matching GDI+ encoder. Without one, the output falls back to .png and
                        // the extra setting is dropped. For example, a target of '.xyz' with no
                        // encoder writes 'name.png'.
                        switch (toConvExt.ToLowerInvariant())
                        {
                            case ImageFileWriter.defaultTargetTypeExtension://.png
                            case ".webp":
                                //コード化されてるので書き込みok
                                break;
                            default:
                                if (ImageFileWriter.GetImageCodecByExtension(toConvExt) == null)
                                {
                                    useDefaultForExtension = true;
                                }
                                break;
                        }
                        if (useDefaultForExtension)
                        {
                            pathCreating = Path.ChangeExtension(pathCreating, ImageFileWriter.defaultTargetTypeExtension);
                            extraConfig = null;
                        }
                        //ファイル名が占有される前にロックする
                        bool lockTaken = false;
                        try
                        {
                            // The lock covers both GetBetterFullPath and file creation. Checking
                            // File.Exists and then creating is two steps, so without the lock two
                            // threads could both find 'a.png' free and write the same file.
                            System.Threading.Monitor.Enter(convertedFileNameDefinitionLock, ref lockTaken);
                            pathCreating = GetBetterFullPath(pathCreating);
                            bool writeSuccess = false;
                            try
                            {
                                // FileMode.Create claims the name on disk, so the lock can be
                                // released before the encode. From here writeSuccess is true,
                                // meaning a file exists that must be removed if anything below
                                // fails.
                                using (FileStream writeStream = new FileStream(pathCreating, FileMode.Create, FileAccess.Write))
                                {
                                    writeSuccess = true;
                                    //ロックを解除しておく
                                    if (lockTaken)
                                    {
                                        try
                                        {
                                            System.Threading.Monitor.Exit(convertedFileNameDefinitionLock);
                                            lockTaken = false;
                                        }
                                        catch (System.Threading.SynchronizationLockException)
                                        {
                                            lockTaken = false;
                                            throw;
                                        }
                                    }
                                    imageSaver.SaveImageToFile(outputImage, writeStream, Path.GetExtension(pathCreating), extraConfig, jpegQuality);
                                    writeStream.Flush();
                                }
                            }
                            catch
                            {
                                // Deletes only a file this call created. A failed delete is
                                // ignored, so the original exception is the one that propagates.
                                if (writeSuccess)
                                {
                                    try
                                    {
                                        System.IO.File.Delete(pathCreating);
                                    }
                                    catch
                                    {

                                    }
                                }
                                throw;
                            }
                        }
                        finally
                        {
                            // lockTaken is still true here only when the stream was never opened,
                            // for example when GetBetterFullPath or the FileStream constructor
                            // threw.
                            if (lockTaken)
                            {
                                try
                                {
                                    System.Threading.Monitor.Exit(convertedFileNameDefinitionLock);
                                    lockTaken = false;
                                }
                                catch (System.Threading.SynchronizationLockException)
                                {
                                    lockTaken = false;
                                }
                            }
                        }
                        savePath = pathCreating;
                    }
                }
                finally
                {
                    fromLocalFile?.Dispose();
                }
            }
            return savePath;
        }

        /// <param name="path">変更したい拡張子を取得</param>
        /// <param name="extraConfig">追加的に解析すべき設定があるなら入る。通常ならnullとなる</param>
        /// <param name="isDefaultConfig">標準設定が与えられているか。これによってextraConfigが解析されるかが決まる</param>
        public string ChangeExtensionsAndCheckExtraConfig(string path, out bool isDefaultConfig, out string extraConfig)
        {
            string dir = Path.GetDirectoryName(path);
            string name = Path.GetFileNameWithoutExtension(path);
            string ext = Path.GetExtension(path);

            // The ToConvertExtension setting has the form 'extension' or 'extension/extra'. The
            // part before the first slash is used only if it starts with '.' and contains no other
            // dot; it then replaces the extension and isDefaultConfig becomes false. Example:
            // '.webp/lossy' on 'dir\b.jpg' gives 'dir\b.webp' with extraConfig 'lossy'. 'webp' or
            // '.tar.gz' leave the path unchanged, with isDefaultConfig true.
            string toConvertInfo = mainCtrl.Configuration.ToConvertExtension;

            isDefaultConfig = true;
            extraConfig = null;
            if (!string.IsNullOrEmpty(toConvertInfo))
            {
                // The limit of two parts keeps any further slashes inside extraConfig, so
                // '.webp/a/b' gives 'a/b'.
                string[] spl = toConvertInfo.Split(slashSeparators, 2);
                if (spl[0].StartsWith("."))
                {
                    if (spl[0].IndexOf(".", 1) < 0)//拡張子を先頭以外で使ってない
                    {
                        ext = spl[0];

                        isDefaultConfig = false;
                        if (spl.Length >= 2)//スラッシュの続きにまともな文字が入ってることが確定した
                        {
                            extraConfig = spl[1];
                        }
                    }
                }
            }

            return Path.Combine(dir, name + ext);
        }

        /// <summary>
        /// Keeps only the file name of its argument and places it in the save folder. If that name
        /// is taken, it tries name(1), name(2) and so on until one is free, so 'a.png' becomes
        /// 'a(1).png'. Nothing reserves the returned name, so callers that run at the same time
        /// must serialize, as Convert does.
        /// </summary>
        private string GetBetterFullPath(string fileName)
        {
            string fullPath = null;
            string name = Path.GetFileName(fileName);
            string nameNE = Path.GetFileNameWithoutExtension(name);
            string ext = Path.GetExtension(name);
            fullPath = Path.Combine(ConvertedPictureSaveLocation, nameNE + ext);
            int number = 1;
            while (File.Exists(fullPath))
            {
                fullPath = Path.Combine(ConvertedPictureSaveLocation, nameNE + "(" + number.ToString() + ")" + ext);
                number++;
            }
            return fullPath;
        }

        /// <summary>
        /// Builds a new bitmap from source without disposing source, which stays with the caller.
        /// Trim modes first crop to the frame's aspect ratio; then the size mode picks the output
        /// size, and PictureShrinker.Convert produces the pixels. The temporary crop buffer is
        /// disposed in every case, and a partial result is disposed before the exception is
        /// rethrown.
        /// </summary>
        public Bitmap DoConvert(Image source, InterpolationMode interpolation, bool forceDisableAlpha)
        {
            Bitmap result = null;
            Image fromLocalFile = source;
            Bitmap cutBuffer = null;
            Size calcedSize = new Size();
            Size frameSize = mainCtrl.Configuration.SizeOfFrameOfConvertedImage;

            try
            {
                //指定した比率で切り抜く
                switch (mainCtrl.Configuration.WayOfDecideImageSize)
                {
                    case WayOfDecideImageSize.TrimByAspectRatioNotResize:
                    case WayOfDecideImageSize.TrimByAspectRatioAndResize:
                        // The crop is the largest box with the frame's aspect ratio that fits in
                        // the image, because the intersection keeps the smaller width and smaller
                        // height. Example: a 1000×500 image and a 400×400 frame (ratio 1) give
                        // 500×500 and 1000×1000, so the crop is 500×500. Centered alignment then
                        // starts at x = 250, y = 0.
                        decimal frameRatio = (decimal)frameSize.Width / frameSize.Height;
                        Size preCalcSize1 = new Size((int)(fromLocalFile.Height * frameRatio), fromLocalFile.Height);
                        Size preCalcSize2 = new Size(fromLocalFile.Width, (int)(fromLocalFile.Width / frameRatio));
                        Size cutSize = Rectangle.Intersect(
                            new Rectangle(Point.Empty, preCalcSize1),
                            new Rectangle(Point.Empty, preCalcSize2)).Size;
                        int startLeft;
                        switch (mainCtrl.Configuration.TrimAlignHorizonal)
                        {
                            case HorizontalPosition.Left:
                                startLeft = 0;
                                break;
                            case HorizontalPosition.Right:
                                startLeft = fromLocalFile.Width - cutSize.Width;
                                break;
                            default:
                                startLeft = (fromLocalFile.Width - cutSize.Width) / 2;
                                break;
                        }
                        int startTop;
                        switch (mainCtrl.Configuration.TrimAlignVertical)
                        {
                            case VerticalPosition.Top:
                                startTop = 0;
                                break;
                            case VerticalPosition.Bottom:
                                startTop = fromLocalFile.Height - cutSize.Height;
                                break;
                            default:
                                startTop = (fromLocalFile.Height - cutSize.Height) / 2;
                                break;
                        }
                        Rectangle cutRect = new Rectangle(new Point(startLeft, startTop), cutSize);

                        // The crop keeps an alpha channel only when the source pixel format has
                        // one.
                        PixelFormat cutImgFormat = Image.IsAlphaPixelFormat(fromLocalFile.PixelFormat) ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb;
                        cutBuffer = new Bitmap(cutRect.Width, cutRect.Height, cutImgFormat);
                        //解像度の付与をしてみる
                        float horizontalResolution = fromLocalFile.HorizontalResolution;
                        float verticalResolution = fromLocalFile.VerticalResolution;
                        // DPI is copied onto the crop only when both values are nonzero.
                        if (horizontalResolution != 0 && verticalResolution != 0)
                        {
                            cutBuffer.SetResolution(horizontalResolution, verticalResolution);
                        }

                        using (Graphics g = Graphics.FromImage(cutBuffer))
                        {
                            g.DrawImage(fromLocalFile, new Rectangle(Point.Empty, cutRect.Size), cutRect, GraphicsUnit.Pixel);
                        }
                        // From here on, fromLocalFile means the cropped image, so the size rules
                        // below measure the crop and not the original.
                        fromLocalFile = cutBuffer;
                        break;
                    default:
                        break;
                }
                if (!mainCtrl.Configuration.AllowMagnifyingSizeOfImage)
                {
                    // Clamps each frame side to the matching image side on its own. For example, a
                    // 1920×1080 frame on an 800×600 image becomes 800×600.
                    frameSize = Rectangle.Intersect(new Rectangle(Point.Empty, frameSize), new Rectangle(Point.Empty, fromLocalFile.Size)).Size;
                }
                bool convertResolution = false;
                switch (mainCtrl.Configuration.WayOfDecideImageSize)
                {
                    case WayOfDecideImageSize.IgnoreAspectRatio:
                    case WayOfDecideImageSize.TrimByAspectRatioAndResize:
                        calcedSize.Width = frameSize.Width;
                        calcedSize.Height = frameSize.Height;
                        break;
                    // Cover: one side matches the frame and the other meets or exceeds it, with no
                    // cropping. Example: a 1000×500 image into 400×400 gives width 400 and height
                    // 200; that is too short, so height becomes 400 and width 800.
                    case WayOfDecideImageSize.FillAllRangeOfFrame:
                        calcedSize.Width = frameSize.Width;
                        calcedSize.Height = (int)(calcedSize.Width * ((double)fromLocalFile.Height / fromLocalFile.Width));
                        if (calcedSize.Height < frameSize.Height)
                        {
                            calcedSize.Height = frameSize.Height;
                            calcedSize.Width = (int)(calcedSize.Height * ((double)fromLocalFile.Width / fromLocalFile.Height));
                        }
                        break;
                    // Contain: the whole image fits inside the frame. Example: a 1000×500 image
                    // into 400×400 gives height 400 and width 800; that is too wide, so width
                    // becomes 400 and height 200.
                    case WayOfDecideImageSize.PutAllRangeOfImageInFrame:
                        calcedSize.Height = frameSize.Height;
                        calcedSize.Width = (int)(calcedSize.Height * ((double)fromLocalFile.Width / fromLocalFile.Height));
                        if (frameSize.Width < calcedSize.Width)
                        {
                            calcedSize.Width = frameSize.Width;
                            calcedSize.Height = (int)(calcedSize.Width * ((double)fromLocalFile.Height / fromLocalFile.Width));
                        }
                        break;
                    // Keeps the image size, cropped or not. Only these modes copy the DPI onto the
                    // result afterwards.
                    case WayOfDecideImageSize.DontConvert:
                    case WayOfDecideImageSize.TrimByAspectRatioNotResize:
                        calcedSize = fromLocalFile.Size;
                        convertResolution = true;
                        break;
                    // Width comes from the frame and height follows in proportion, with the
                    // fraction truncated. For example, a 1000×750 image at width 400 gives height
                    // 300.
                    case WayOfDecideImageSize.MetricByWidth:
                        calcedSize.Width = frameSize.Width;
                        if (!mainCtrl.Configuration.AllowMagnifyingSizeOfImage && fromLocalFile.Width < calcedSize.Width)
                        {
                            calcedSize.Width = fromLocalFile.Width;
                        }
                        calcedSize.Height = (int)(calcedSize.Width * ((double)fromLocalFile.Height / fromLocalFile.Width));
                        break;
                    case WayOfDecideImageSize.MetricByHeight:
                        calcedSize.Height = frameSize.Height;
                        if (!mainCtrl.Configuration.AllowMagnifyingSizeOfImage && fromLocalFile.Height < calcedSize.Height)
                        {
                            calcedSize.Height = fromLocalFile.Height;
                        }
                        calcedSize.Width = (int)(calcedSize.Height * ((double)fromLocalFile.Width / fromLocalFile.Height));
                        break;
                    // Any other mode leaves calcedSize at 0×0, which is passed to PictureShrinker
                    // as it is.
                    default:
                        break;
                }
                result = PictureShrinker.Convert(fromLocalFile, calcedSize, interpolation, forceDisableAlpha);
                //解像度の付与
                if (convertResolution)
                {
                    float horizontalResolution = fromLocalFile.HorizontalResolution;
                    float verticalResolution = fromLocalFile.VerticalResolution;
                    if (horizontalResolution != 0 && verticalResolution != 0)
                    {
                        result.SetResolution(horizontalResolution, verticalResolution);
                    }
                }
            }
            catch
            {
                result?.Dispose();
                throw;
            }
            finally
            {
                cutBuffer?.Dispose();
            }
            return result;
        }
    }
}
