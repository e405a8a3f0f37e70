/*
 * Wraps one GDI+ Bitmap so images loaded from bytes, streams or texture brushes can be measured,
 * resampled, cropped, colour-adjusted, split into raw pixel planes and saved as TIFF, PNG, JPEG or
 * BMP. Every constructor passes its bitmap through SetBitmap, which also records the ContentKind
 * from the raw format; later operations replace the bitmap field directly and dispose the bitmap
 * they replace. For vector or metafile sources, useDefaultResolution makes the resolution getters
 * report 96 dpi, and each save method first calls NormalizeResolution to write that value into the
 * bitmap itself. HasAlphaPixels stores its scan result in alphaState.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

/// <summary>
/// Represents <see cref="Image"/> wrapper that is used for importing, exporting and converting images.
/// </summary>
internal sealed class ImageWrapper : System.IDisposable {
    /// <summary>
    /// Guards Dispose2 so that repeated Dispose calls release the bitmap only once.
    /// </summary>
    private bool disposed = false;
    /// <summary>
    /// The wrapped image. ReleaseBitmap sets it to null, and so does any temporary wrapper that
    /// hands its bitmap to another owner, so later getters would throw NullReferenceException.
    /// </summary>
    private Bitmap bitmap;
    /// <summary>
    /// Taken from RawFormat only in SetBitmap. Operations that later swap the bitmap assign the
    /// field directly, so this keeps the kind of the image as it was loaded.
    /// </summary>
    private ContentKind format;
    /// <summary>
    /// When true, the resolution getters return 96 instead of the bitmap's own values. It stays
    /// true until NormalizeResolution writes 96 dpi into a copy of the bitmap.
    /// </summary>
    private bool useDefaultResolution;

    /// <summary>
    /// Creates a blank 32-bit ARGB image at 96 by 96 dpi through the chained constructors.
    /// </summary>
    public ImageWrapper(int width, int height)
        : this(width, height, 96, 96) {
    }

    public ImageWrapper(int width, int height, float horizontalResolution, float verticalResolution)
        : this(width, height, horizontalResolution, verticalResolution, PixelFormat.Format32bppArgb) {
    }

    /// <summary>
    /// Holds -1 before any scan, 1 once a pixel with alpha below 255 has been found, and 2 when the
    /// format cannot hold alpha. HasAlphaPixels tests bit 1, so the value 2 reads as false.
    /// </summary>
    private int alphaState = -1;

    public ImageWrapper(int width, int height, float horizontalResolution, float verticalResolution, PixelFormat pixelFormat) {
        // Indexed formats are promoted to 32-bit ARGB because DrawInto paints into the target
        // through Graphics.FromImage, which GDI+ does not allow on indexed bitmaps. CloneRegion
        // and Resample pass the source format through this constructor. GetCategory throws on any
        // format it does not list, so such a format fails here.
        if (GetCategory(pixelFormat) == PixelCategory.Indexed) {
            pixelFormat = PixelFormat.Format32bppArgb;
        }

        Bitmap image = new Bitmap(width, height, pixelFormat);
        image.SetResolution(horizontalResolution, verticalResolution);
        SetBitmap(image);
    }

    /// <summary>
    /// The MemoryStream is left open because a GDI+ bitmap built from a stream keeps reading it for
    /// its whole lifetime.
    /// </summary>
    public ImageWrapper(byte[] data) {
        LoadFromStream(new MemoryStream(data));
    }

    public ImageWrapper(Stream stream) {
        LoadFromStream(stream);
    }

    public ImageWrapper(ImageTextureBrush brush) {
        // Only texture brushes are accepted; any other brush type throws ArgumentException before
        // a bitmap is created.
        if (brush.GetBrushType() != Aspose.Drawing.DrBrushType.Texture) {
            throw new ArgumentException(StringTable.GetString(1522542887));
        }
        using (TextureBrush textureBrush = (TextureBrush)BrushConverter3.CreateBrush(brush)) {
            SetBitmap((Bitmap)textureBrush.Image);
            // The 96-dpi override applies when the brush's image data is detected as a vector
            // format or as a metafile.
            useDefaultResolution = (ImageFormatDetector.ReadImageInfo(brush.GetImageData()).IsVectorFormat() || ImageFormatDetector.IsMetafile(brush.GetImageData()));
        }
    }

    /// <summary>
    /// Used by SaveImage to wrap a caller's bitmap for a single save; the caller nulls the field
    /// afterwards, so the caller's image is never disposed.
    /// </summary>
    private ImageWrapper(Bitmap image) {
        SetBitmap(image);
    }

    private void LoadFromStream(Stream stream) {
        Bitmap image = new Bitmap(stream);
        // A bitmap with pixel format value 8207 is redrawn into a new Bitmap built from it, and
        // the decoded original is disposed. Any other format keeps the decoded bitmap, which stays
        // bound to the stream.
        if (image.PixelFormat == (PixelFormat)8207) {
            SetBitmap(new Bitmap((Image)image));
            image.Dispose();
        } else {
            SetBitmap(image);
        }
        useDefaultResolution = ImageFormatDetector.ReadImageInfo(stream).IsVectorFormat();
    }

    /// <summary>
    /// Does not dispose a previous bitmap; it is reached only from constructors, where the field is
    /// still null.
    /// </summary>
    private void SetBitmap(Bitmap image) {
        bitmap = image;
        format = ToContentKind(bitmap.RawFormat);
    }

    #region IDisposable Members

    public void Dispose() {
        Dispose2(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The disposing argument is not consulted, so the finalizer-style and explicit paths both
    /// release the bitmap.
    /// </summary>
    protected void Dispose2(bool disposing) {
        if (disposed) {
            return;
        }

        ReleaseBitmap();
        disposed = true;
    }

    #endregion IDisposable Members

    /// <summary>
    /// Public so that callers can drop the pixels early. After it runs, Dispose has no bitmap left
    /// to release, and any method that touches the bitmap throws.
    /// </summary>
    public void ReleaseBitmap() {
        if (bitmap != null) {
            bitmap.Dispose();
            bitmap = null;
        }
    }

    public int GetWidth() {
        return bitmap.Width;
    }

    public int GetHeight() {
        return bitmap.Height;
    }

    public float GetHorizontalResolution() {
        if (!useDefaultResolution) {
            return bitmap.HorizontalResolution;
        }

        return 96f;
    }

    public float GetVerticalResolution() {
        if (!useDefaultResolution) {
            return bitmap.VerticalResolution;
        }

        return 96f;
    }

    public ContentKind GetFormat() {
        return format;
    }

    /// <summary>
    /// The format is normalised first, so a 16-bit grayscale or 48-bit bitmap maps to 24bppRgb and
    /// reports Rgb, never Grayscale.
    /// </summary>
    public PixelCategory GetPixelCategory() {
        return GetCategory(NormalizePixelFormat(bitmap.PixelFormat));
    }

    public Bitmap GetBitmap() {
        return bitmap;
    }

    public void SetPixel(int x, int y, ArgbColor color) {
        bitmap.SetPixel(x, y, color.ToDrawingColor());
    }

    public int GetPixel(int x, int y) {
        // Returns the pixel as a packed 32-bit ARGB value, with alpha in the top byte.
        return bitmap.GetPixel(x, y).ToArgb();
    }

    /// <summary>
    /// Scales sourceRect of this image onto targetRect of the target with bicubic filtering. For
    /// example, a 100×50 source rectangle drawn into a 200×100 target rectangle is doubled. The
    /// target bitmap must not be indexed, because Graphics.FromImage rejects indexed bitmaps.
    /// </summary>
    public void DrawInto(Rectangle sourceRect, ImageWrapper target, Rectangle targetRect) {
        using (Graphics graphics = Graphics.FromImage((Image)target.bitmap)) {
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.DrawImage((Image)bitmap, targetRect, sourceRect, GraphicsUnit.Pixel);
        }
    }

    /// <summary>
    /// The new image is sized to the region and uses this image's reported resolution and pixel
    /// format, with indexed formats promoted to ARGB. The region is drawn at the new image's
    /// origin, and the caller owns and must dispose the result.
    /// </summary>
    public ImageWrapper CloneRegion(Rectangle region) {
        ImageWrapper result = new ImageWrapper(region.Width, region.Height, GetHorizontalResolution(), GetVerticalResolution(), bitmap.PixelFormat);
        DrawInto(region, result, result.GetBounds());
        return result;
    }

    /// <summary>
    /// Stretches the whole image to the given pixel size and records the new resolution in the
    /// result, which the caller owns.
    /// </summary>
    public ImageWrapper Resample(int width, int height, float horizontalResolution, float verticalResolution) {
        ImageWrapper result = new ImageWrapper(width, height, horizontalResolution, verticalResolution, bitmap.PixelFormat);
        DrawInto(GetBounds(), result, result.GetBounds());
        return result;
    }

    public Rectangle GetBounds() {
        return new Rectangle(0, 0, bitmap.Width, bitmap.Height);
    }

    /// <summary>
    /// File.Create overwrites any existing file. The file is closed once the encoder finishes, even
    /// if saving throws.
    /// </summary>
    public void Save(string path, ContentKind kind) {
        using (Stream stream = File.Create(path)) {
            Save(stream, kind);
        }
    }

    public void Save(Stream stream, ContentKind kind) {
        // TIFF is written with LZW compression and JPEG at quality 80. Emf, Wmf, Gif and Undefined
        // fall to the default branch and throw.
        switch (kind) {
            case ContentKind.Tiff:
                SaveAsTiff(stream, ImageCompression.Lzw);
                break;

            case ContentKind.Png:
                SaveAsPng(stream);
                break;

            case ContentKind.Jpeg:
                SaveAsJpeg(stream, 80);
                break;

            case ContentKind.Bmp:
                SaveAsBmp(stream);
                break;

            default:
                throw new InvalidOperationException(StringTable.GetString(1522542854));
        }
    }

    /// <summary>
    /// This permanently replaces the wrapped bitmap: first by NormalizeResolution when the 96-dpi
    /// override is on, then by ConvertTo24bpp when the format value is 8207.
    /// </summary>
    public void SaveAsJpeg(Stream stream, int quality) {
        NormalizeResolution();
        if (bitmap.PixelFormat == (PixelFormat)8207) {
            ConvertTo24bpp();
        }

        SaveJpeg(bitmap, stream, quality);
    }

    public void SaveAsPng(Stream stream) {
        NormalizeResolution();
        // On non-POSIX platforms the encoder output is written directly. Otherwise the PNG is
        // encoded into memory and then re-emitted with a resolution chunk inserted.
        if (!PlatformFlags2.IsPosixPlatform()) {
            SavePng(bitmap, stream);
            return;
        }

        Stream buffer = new MemoryStream();
        SavePng(bitmap, buffer);

        // NormalizeResolution has already cleared the override, so these getters return the
        // bitmap's own dpi.
        WritePngWithResolution(buffer, stream, GetHorizontalResolution(), GetVerticalResolution());
    }

    public void SaveAsBmp(Stream stream) {
        NormalizeResolution();
        SaveBmp(bitmap, stream);
    }

    public void SaveAsTiff(Stream stream, ImageCompression compression) {
        NormalizeResolution();

        // Only the first frame is written. The saver is disposed in the finally block even when
        // saving throws.
        TiffSaver saver = new TiffSaver();
        try {
            saver.SaveFirstFrame(bitmap, stream, compression, false);
        } finally {
            ((IDisposable)saver).Dispose();
        }
    }

    /// <summary>
    /// A GDI+ ExternalException on the first attempt triggers a retry from a fresh Bitmap copy of
    /// the image. The retry rewinds the stream to position 0, so the stream must be seekable and
    /// the output must start at its beginning.
    /// </summary>
    private static void SaveJpeg(Image image, Stream stream, int quality) {
        ImageCodecInfo codec = CodecLocator.GetEncoder(ImageFormat.Jpeg);
        EncoderParameters parameters = new EncoderParameters();
        parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
        try {
            image.Save(stream, codec, parameters);
        } catch (System.Runtime.InteropServices.ExternalException) {
            stream.Position = 0;
            Bitmap copy = new Bitmap(image);
            try {
                copy.Save(stream, codec, parameters);
            } finally {
                copy.Dispose();
            }
        }
    }

    private static void SavePng(Image image, Stream stream) {
        image.Save(stream, CodecLocator.GetEncoder(ImageFormat.Png), (System.Drawing.Imaging.EncoderParameters)null);
    }

    private static void SaveBmp(Image image, Stream stream) {
        image.Save(stream, CodecLocator.GetEncoder(ImageFormat.Bmp), (System.Drawing.Imaging.EncoderParameters)null);
    }

    /// <summary>
    /// Runs at most once per override. The copy receives 96 by 96 dpi, the old bitmap is disposed,
    /// and the flag is cleared so the getters then read the bitmap.
    /// </summary>
    private void NormalizeResolution() {
        if (useDefaultResolution) {
            Bitmap copy = CopyBitmap(bitmap);
            copy.SetResolution(96, 96);
            bitmap.Dispose();
            bitmap = copy;
            useDefaultResolution = false;
        }
    }

    /// <summary>
    /// Applies only on POSIX platforms and only to non-empty streams that start with the BMP
    /// signature. Any other input is returned as is, with its position unchanged.
    /// </summary>
    public static Stream RepairLegacyBmp(Stream stream) {
        if (!PlatformFlags2.IsPosixPlatform()) {
            return stream;
        }
        if (stream == null || stream.Length == 0) {
            return stream;
        }

        long position = stream.Position;
        // Reads 30 bytes of header and restores the position, so the later Image.FromStream starts
        // at the same place.
        byte[] header = new byte[30];
        stream.Read(header, 0, header.Length);
        stream.Position = position;

        if (!((header.Length != 0 && header[0] == (byte)'B') && (header[1] == (byte)'M'))) {
            return stream;
        }
        uint dataOffset = BitConverter.ToUInt16(header, 10);
        // In BMP layout, a header size of 12 marks the small core header, whose bit count sits at
        // offset 24 instead of 28. For example, a 40-byte info header stores 40 at bytes 14 to 17,
        // so the bit count is read at 28, and a value of 16 triggers the redraw.
        bool isCoreHeader = BitConverter.ToUInt32(header, 14) == 12;

        if (BitConverter.ToUInt16(header, isCoreHeader ? 24 : 28) == 16) {
            using (Image source = Image.FromStream(stream)) {
                using (Image target = (Image)source.Clone()) {
                    using (Graphics graphics = ImageFormatDetector.CreateGraphics(target)) {
                        // Rotate180FlipX flips the decoded source vertically before it is painted
                        // onto the unflipped clone. The data offset then picks the placements: two
                        // shifted draws for 54 and 70, one draw at the origin for 66, and no draw
                        // for any other offset.
                        source.RotateFlip(RotateFlipType.Rotate180FlipX);
                        switch (dataOffset) {
                            case 54:
                                graphics.DrawImage(source, new Point(-(source.Width - 6), -1));
                                graphics.DrawImage(source, new Point(6, 0));
                                break;

                            case 70:
                                graphics.DrawImage(source, new Point(source.Width - 8, 1));
                                graphics.DrawImage(source, new Point(-8, 0));
                                break;

                            case 66:
                                graphics.DrawImage(source, Point.Empty);
                                break;
                        }
                        // The redrawn clone is written as BMP into a new temporary-file stream,
                        // which replaces the caller's stream as the return value.
                        TempFileStream result = new TempFileStream();
                        SaveBmp(target, result);
                        return result;
                    }
                }
            }
        }

        return stream;
    }

    public ArgbColor[] GetPalette() {
        // Each palette entry is converted in order, so indices in ExtractIndexedData output refer
        // to positions in this array.
        Color[] entries = bitmap.Palette.Entries;
        ArgbColor[] result = new ArgbColor[entries.Length];
        for (int i = 0; i < entries.Length; i++) {
            result[i] = ArgbColor.FromDrawingColor(entries[i]);
        }

        return result;
    }

    public PixelBlockData ExtractPixelData(bool threshold, bool invertAlphaMask) {
        // Thresholding returns one-bit grayscale bytes from BitmapThresholder with a null alpha
        // plane and ignores invertAlphaMask.
        if (threshold) {
            BitmapThresholder thresholder = new BitmapThresholder();
            return new PixelBlockData(thresholder.ToBytes(bitmap), null, false, PixelCategory.Grayscale, 1);
        }
        BitmapData data = null;
        try {
            PixelFormat pixelFormat = NormalizePixelFormat(bitmap.PixelFormat);
            // Locking in the normalised format has GDI+ convert formats such as 48bpp or 16bpp
            // into the 24- or 32-bit layouts that the extractors read. The finally block unlocks
            // on every return and throw.
            data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, pixelFormat);
            PixelCategory category = GetCategory(pixelFormat);
            switch (category) {
                case PixelCategory.Rgb:
                    return ExtractRgbData(data, invertAlphaMask);

                case PixelCategory.Indexed:
                    bool hasAlpha = (bitmap.Palette.Flags & 1) == 1;
                    return ExtractIndexedData(data, hasAlpha);

                case PixelCategory.Grayscale:
                    throw new InvalidOperationException(StringTable.GetString(1522543086));

                default:
                    throw new InvalidOperationException(StringTable.GetString(1522543039));
            }
        } finally {
            if (data != null) {
                bitmap.UnlockBits(data);
            }
        }
    }

    /// <summary>
    /// Keeps the formats the extractors read directly. Sixteen-bit RGB, 48-bit and 16-bit grayscale
    /// become 24bppRgb; ARGB1555, 64-bit and every unlisted value become 32bppArgb. For example,
    /// Format48bppRgb returns Format24bppRgb.
    /// </summary>
    private static PixelFormat NormalizePixelFormat(PixelFormat pixelFormat) {
        switch (pixelFormat) {
            case PixelFormat.Format24bppRgb:
            case PixelFormat.Format32bppRgb:
            case PixelFormat.Format1bppIndexed:
            case PixelFormat.Format4bppIndexed:
            case PixelFormat.Format8bppIndexed:
            case PixelFormat.Format32bppPArgb:
            case PixelFormat.Format32bppArgb:
                return pixelFormat;

            case PixelFormat.Format16bppRgb555:
            case PixelFormat.Format16bppRgb565:
            case PixelFormat.Format48bppRgb:
                return PixelFormat.Format24bppRgb;

            case PixelFormat.Format16bppGrayScale:
                return PixelFormat.Format24bppRgb;

            case PixelFormat.Format16bppArgb1555:
            case PixelFormat.Format64bppPArgb:
            case PixelFormat.Format64bppArgb:
            default:
                return PixelFormat.Format32bppArgb;
        }
    }

    /// <summary>
    /// Groups pixel formats into indexed, RGB and grayscale. Any format not listed throws, and that
    /// includes callers such as the constructor and HasAlphaPixels.
    /// </summary>
    private static PixelCategory GetCategory(PixelFormat pixelFormat) {
        switch (pixelFormat) {
            case PixelFormat.Format1bppIndexed:
            case PixelFormat.Format4bppIndexed:
            case PixelFormat.Format8bppIndexed:
                return PixelCategory.Indexed;

            case PixelFormat.Format16bppRgb555:
            case PixelFormat.Format16bppRgb565:
            case PixelFormat.Format24bppRgb:
            case PixelFormat.Format32bppRgb:
            case PixelFormat.Format16bppArgb1555:
            case PixelFormat.Format32bppPArgb:
            case PixelFormat.Format48bppRgb:
            case PixelFormat.Format64bppPArgb:
            case PixelFormat.Format32bppArgb:
            case PixelFormat.Format64bppArgb:
                return PixelCategory.Rgb;

            case PixelFormat.Format16bppGrayScale:
                return PixelCategory.Grayscale;

            default:
                throw new InvalidOperationException(StringTable.GetString(1522542992));
        }
    }
    /// <summary>
    /// Produces a tightly packed plane of three bytes per pixel in R, G, B order, plus, for formats
    /// with alpha, one alpha byte per pixel. Memory holds B, G, R and then alpha or padding. For
    /// example, the 32bppArgb row 10,20,30,255, 0,0,0,128 yields rgb 30,20,10, 0,0,0 and alpha
    /// 255,128, with hasTransparency set.
    /// </summary>
    private static PixelBlockData ExtractRgbData(BitmapData data, bool invertAlphaMask)
    {
        switch (data.PixelFormat)
        {
            case PixelFormat.Format24bppRgb:
            case PixelFormat.Format32bppRgb:
            case PixelFormat.Format32bppPArgb:
            case PixelFormat.Format32bppArgb:
                break;
            default:
                throw new InvalidOperationException(StringTable.GetString(1522542708));
        }
        // A negative stride means a bottom-up layout, which the forward row walk cannot read.
        if (data.Stride < 0) {
            throw new InvalidOperationException(StringTable.GetString(1522542674));
        }

        byte[] rgb = new byte[data.Width * data.Height * 3];
        byte[] alpha;
        int rgbIndex;
        bool hasTransparency;
        long rowAddress;
        int row, column;
        byte value;

        // The Alpha flag is set for 32bppArgb and 32bppPArgb but not for 32bppRgb or 24bppRgb, so
        // these last two get an empty alpha array.
        bool hasAlphaChannel = (data.PixelFormat & PixelFormat.Alpha) != 0;
        alpha = new byte[hasAlphaChannel ? data.Width * data.Height : 0];
        hasTransparency = false;
        bool hasColor = false;
        rgbIndex = 0;
        int alphaIndex = 0;
        byte[] rowBuffer = new byte[data.Stride];
        rowAddress = data.Scan0.ToInt64();
        byte blue, green, red, alphaValue;
        // 32bppRgb uses four bytes per pixel with an unused fourth byte, which is skipped;
        // 24bppRgb has no such byte.
        bool hasPadding = data.PixelFormat == PixelFormat.Format32bppRgb;
        for (row = 0; row < data.Height; row++)
        {
            // Each whole stride is copied and the row address advances by the stride, so padding
            // at the end of a row is never read as pixels.
            System.Runtime.InteropServices.Marshal.Copy(new IntPtr(rowAddress), rowBuffer, 0, rowBuffer.Length);
            int offset = 0;
            for (column = 0; column < data.Width; column++)
            {
                blue = rowBuffer[offset++];
                green = rowBuffer[offset++];
                red = rowBuffer[offset++];
                rgb[rgbIndex + 2] = blue;
                rgb[rgbIndex + 1] = green;
                rgb[rgbIndex] = red;
                rgbIndex += 3;
                if (blue > 0 || green > 0 || red > 0) {
                    hasColor = true;
                }

                if (hasAlphaChannel)
                {
                    alphaValue = rowBuffer[offset++];
                    if (alphaValue < 255) {
                        hasTransparency = true;
                    }

                    alpha[alphaIndex++] = alphaValue;
                }
                else if (hasPadding)
                {
                    ++offset;
                }
            }
            rowAddress += data.Stride;
        }
        // When every pixel is black and some alpha is below 255, the alpha mask becomes the image.
        // Each channel gets alpha XOR 255, so alpha 128 becomes gray 127 and alpha 0 becomes white
        // 255; the alpha plane is then emptied. Without an alpha channel, hasTransparency stays
        // false and this never runs.
        if (invertAlphaMask && hasTransparency && !hasColor) {
            for (int i = 0; i < alpha.Length; i++) {
                value = (byte)(alpha[i] ^ 255);
                rgb[i * 3] = value;
                rgb[(i * 3) + 1] = value;
                rgb[(i * 3) + 2] = value;
            }

            alpha = new byte[0];
            hasTransparency = false;
        }

        return new PixelBlockData(rgb, alpha, hasTransparency, PixelCategory.Rgb, 8);
    }

    /// <summary>
    /// Copies packed palette indices row by row without unpacking them, and reports the bit depth
    /// so readers can split bytes into pixels.
    /// </summary>
    private static PixelBlockData ExtractIndexedData(BitmapData data, bool hasAlpha) {
        int bitsPerPixel;
        switch (data.PixelFormat) {
            case PixelFormat.Format1bppIndexed:
                bitsPerPixel = 1;
                break;

            case PixelFormat.Format4bppIndexed:
                bitsPerPixel = 4;
                break;

            case PixelFormat.Format8bppIndexed:
                bitsPerPixel = 8;
                break;

            default:
                throw new InvalidOperationException(StringTable.GetString(1522542708));
        }
        if (data.Stride < 0) {
            throw new InvalidOperationException(StringTable.GetString(1522542674));
        }

        // Bytes per row are rounded up: width 10 at 4 bits gives 40 bits, which is 5 bytes, and
        // width 10 at 1 bit gives 1.25, which rounds to 2 bytes.
        int rowLength = (int)Math.Ceiling(((float)data.Width * (float)bitsPerPixel) / 8.0f);
        byte[] indices = new byte[rowLength * data.Height];
        byte[] alpha = new byte[hasAlpha ? data.Width * data.Height : 0];
        int offset = 0;
        long rowAddress = data.Scan0.ToInt64();
        for (int row = 0; row < data.Height; row++) {
            // Only rowLength bytes are taken from each stride, so the output rows are tightly
            // packed.
            System.Runtime.InteropServices.Marshal.Copy(new IntPtr(rowAddress), indices, offset, rowLength);
            offset += rowLength;
            rowAddress += data.Stride;
        }

        return new PixelBlockData(indices, alpha, false, PixelCategory.Indexed, bitsPerPixel);
    }

    public static Image LoadImage(Stream stream) {
        // GDI+ keeps reading the stream for the image's lifetime, so the caller must leave it open
        // until the image is disposed.
        return Image.FromStream(stream);
    }

    /// <summary>
    /// Chooses the encoder from the image's raw format: metafiles are re-recorded as metafiles,
    /// JPEG stays JPEG, and everything else, including GIF, TIFF and unknown kinds, is written as
    /// PNG. Temporary wrappers are used, and their bitmap field is set to null afterwards so the
    /// caller's image is never disposed.
    /// </summary>
    public static void SaveImage(Image image, Stream stream) {
        Bitmap source = image as Bitmap;
        switch (ToContentKind(image.RawFormat)) {
            case ContentKind.Emf:
            case ContentKind.Wmf:
                SaveMetafile((Metafile)image, stream);
                break;

            case ContentKind.Jpeg:
                // CMYK images are saved from a copy, so the caller's image is never replaced or
                // disposed.
                bool isCmyk = image.PixelFormat == (PixelFormat)8207;
                // The private constructor leaves the 96-dpi override off, so NormalizeResolution
                // does nothing here. For format 8207, ConvertTo24bpp disposes the clone, and
                // ReleaseBitmap then disposes the converted bitmap.
                ImageWrapper jpegWrapper = new ImageWrapper(isCmyk ? (Bitmap)image.Clone() : source);
                jpegWrapper.SaveAsJpeg(stream, 80);
                if (isCmyk) {
                    jpegWrapper.ReleaseBitmap();
                }
                jpegWrapper.bitmap = null;
                break;

            case ContentKind.Png:
            case ContentKind.Gif:
            case ContentKind.Tiff:
            default:
                ImageWrapper pngWrapper = new ImageWrapper(source);
                pngWrapper.SaveAsPng(stream);
                pngWrapper.bitmap = null;
                break;
        }
    }

    /// <summary>
    /// A 1×1 bitmap carrying the metafile's resolution supplies the reference device context for
    /// recording an EMF plus EMF+ dual metafile into the stream. The source is drawn unscaled at
    /// its header bounds.
    /// </summary>
    private static void SaveMetafile(Metafile metafile, Stream stream) {
        using (ImageWrapper reference = new ImageWrapper(1, 1)) {
            reference.GetBitmap().SetResolution(metafile.HorizontalResolution, metafile.VerticalResolution);
            using (Graphics referenceGraphics = ImageFormatDetector.CreateGraphics(reference.GetBitmap())) {
                IntPtr hdc = referenceGraphics.GetHdc();
                try {
                    using (Metafile target = new Metafile(stream, hdc, EmfType.EmfPlusDual)) {
                        using (Graphics graphics = ImageFormatDetector.CreateGraphics(target)) {
                            Rectangle bounds = metafile.GetMetafileHeader().Bounds;
                            graphics.DrawImageUnscaled(metafile, bounds);
                        }
                        stream.Flush();
                    }
                } finally {
                    // The device context is released only after the recorded metafile is disposed,
                    // because recording needs the context to stay valid.
                    referenceGraphics.ReleaseHdc(hdc);
                }
            }
        }
    }

    /// <summary>
    /// Rewinds the in-memory PNG and copies the signature and each chunk unchanged: big-endian
    /// length, type, data and CRC. It inserts a resolution chunk just before the first chunk of one
    /// looked-up type, unless a chunk of another looked-up type has already appeared. The loop ends
    /// after copying the chunk that matches a third looked-up type.
    /// </summary>
    private static void WritePngWithResolution(Stream source, Stream target, double horizontalResolution, double verticalResolution) {
        source.Position = 0;

        BigEndianReader3 reader = new BigEndianReader3(source);
        var writer = new BinaryStreamWriter(target);

        byte[] signature = reader.ReadBytes(8);
        writer.WriteBytes(signature, 0, 8);

        bool resolutionWritten = false;
        string chunkType;

        do {
            uint length = reader.ReadBigUInt32();
            byte[] typeBytes = reader.ReadBytes(4);

            byte[] chunkData = reader.ReadBytes((int)length);
            uint crc = reader.ReadBigUInt32();

            chunkType = System.Text.Encoding.ASCII.GetString(typeBytes);

            if (chunkType == StringTable.GetString(1522885476)) {
                resolutionWritten = true;
            }

            if (chunkType == StringTable.GetString(1522542622) && resolutionWritten == false) {
                // The inserted chunk has a data length of 9: two 4-byte resolution values and a
                // 1-byte unit. The checksum covers the type and data bytes.
                writer.WriteUInt32(9);
                // Dots per inch divided by 0.0254 gives dots per metre, so 96 dpi becomes 3779.53,
                // which rounds to 3780. The trailing unit byte 1 marks these values as per metre.
                uint horizontal = Convert.ToUInt32(Math.Round(horizontalResolution / 0.0254));
                uint vertical = Convert.ToUInt32(Math.Round(verticalResolution / 0.0254));
                byte[] chunk = new byte[] {
                    0x70, 0x48, 0x59, 0x73,
                    (byte)(horizontal >> 24), (byte)(horizontal >> 16), (byte)(horizontal >> 8), (byte)horizontal,
                    (byte)(vertical >> 24), (byte)(vertical >> 16), (byte)(vertical >> 8), (byte)vertical,
                    1 };
                writer.WriteBytes(chunk, 0, 13);
                writer.WriteUInt32((uint)Crc32.Compute(chunk, 13));

                resolutionWritten = true;
            }

            writer.WriteUInt32(length);
            writer.WriteBytes(typeBytes, 0, 4);
            writer.WriteBytes(chunkData, 0, (int)length);
            writer.WriteUInt32(crc);
        }
        while (!(chunkType == StringTable.GetString(1522885481)));

        writer.Flush();
    }

    /// <summary>
    /// Redraws into a 24-bit wrapper of the same size and reported resolution, disposes the old
    /// bitmap, and takes over the converted one. The field is nulled on the temporary wrapper so it
    /// no longer owns the bitmap.
    /// </summary>
    private void ConvertTo24bpp() {
        ImageWrapper converted = new ImageWrapper(GetWidth(), GetHeight(), GetHorizontalResolution(), GetVerticalResolution(), PixelFormat.Format24bppRgb);
        Rectangle bounds = GetBounds();
        DrawInto(bounds, converted, bounds);
        bitmap.Dispose();
        bitmap = converted.bitmap;
        converted.bitmap = null;
    }

    /// <summary>
    /// Every output channel becomes half the sum of R, G and B, and alpha is kept. For example, R
    /// 0.2, G 0.4 and B 0.6 become 0.6 in each channel. ApplyAttributes disposes the previous
    /// bitmap.
    /// </summary>
    public void ApplyGrayscale() {
        using (ImageAttributes attributes = new ImageAttributes()) {
            attributes.SetColorMatrix(CreateAverageMatrix());
            bitmap = ApplyAttributes(bitmap, attributes);
        }
    }

    /// <summary>
    /// Pixels whose ARGB value falls inside the range become 0, which is fully transparent black;
    /// all others become opaque black. A non-ARGB bitmap is written into a new 32-bit ARGB wrapper,
    /// which then replaces it; an ARGB bitmap is rewritten in place, one row at a time.
    /// </summary>
    public void ApplyColorFilter(ColorRange range) {
        int column;
        int inside = 0;
        int outside = (int)System.Drawing.Color.Black.ToArgb();
        var target = bitmap.PixelFormat != PixelFormat.Format32bppArgb ? new ImageWrapper(GetWidth(), GetHeight(), GetHorizontalResolution(), GetVerticalResolution(), PixelFormat.Format32bppArgb) : this;
        int[] rowPixels = new int[bitmap.Width];

        Rectangle rowRect;
        rowRect = default(Rectangle);
        rowRect.Width = bitmap.Width;
        rowRect.Height = 1;
        bool done = false;
        int height;
        int row;
        for (height = bitmap.Height, row = 0; !done && row < height; ++row) {
            rowRect.Y = row;
            BitmapPixels.ReadPixels(bitmap, rowPixels, rowRect);
            for (column = 0; column < bitmap.Width; ++column) {
                rowPixels[column] = range.ContainsArgb(rowPixels[column]) ? inside : outside;
            }
            BitmapPixels.WritePixels(target.bitmap, rowPixels, rowRect);
        }
        if (this != target) {
            bitmap.Dispose();
            bitmap = target.bitmap;
            target.bitmap = null;
        }
    }

    public void ApplyAdjustment(AlignmentOptions options) {
        // Images that ImageFormatDetector judges too large are left untouched.
        if (ImageFormatDetector.IsTooLarge(bitmap.Width, bitmap.Height)) {
            return;
        }
        // In Indexed mode the levels are applied before thresholding, so contrast and brightness
        // decide which pixels pass; in other modes the colour conversion comes first. The vertical
        // alignment value is used as contrast and the horizontal value as brightness.
        if (options.GetAxis() == AxisKind.Indexed) {
            Bitmap adjusted = ApplyLevels(bitmap, options.GetVerticalAlignment(), options.GetHorizontalAlignment());
            bitmap = ApplyColorMode(adjusted, options.GetAxis());
        } else {
            Bitmap converted = ApplyColorMode(bitmap, options.GetAxis());
            bitmap = ApplyLevels(converted, options.GetVerticalAlignment(), options.GetHorizontalAlignment());
        }
    }

    /// <summary>
    /// AsIs returns the same bitmap. Indexed and Grayscale return a new bitmap and dispose the
    /// input through ApplyAttributes. Indexed adds a 0.5 threshold to the luminance matrix, which
    /// yields two-tone output.
    /// </summary>
    private static Bitmap ApplyColorMode(Bitmap image, AxisKind mode) {
        switch (mode) {
            case AxisKind.AsIs:
                return image;

            case AxisKind.Indexed:
                using (ImageAttributes thresholdAttributes = new ImageAttributes()) {
                    thresholdAttributes.SetColorMatrix(CreateLuminanceMatrix());
                    thresholdAttributes.SetThreshold(0.5f);
                    return ApplyAttributes(image, thresholdAttributes);
                }

            case AxisKind.Grayscale:
                using (ImageAttributes grayscaleAttributes = new ImageAttributes()) {
                    grayscaleAttributes.SetColorMatrix(CreateLuminanceMatrix());
                    return ApplyAttributes(image, grayscaleAttributes);
                }

            default:
                throw new InvalidOperationException(StringTable.GetString(1522542595));
        }
    }

    private static Bitmap ApplyLevels(Bitmap image, float contrast, float brightness) {
        // When AlignmentOptions treats both values as centred, the input bitmap is returned
        // unchanged and not copied.
        if (AlignmentOptions.IsHorizontallyCentered(brightness) && AlignmentOptions.IsVerticallyCentered(contrast)) {
            return image;
        }
        using (ImageAttributes attributes = new ImageAttributes()) {
            attributes.SetColorMatrix(CreateLevelsMatrix(contrast, brightness));
            return ApplyAttributes(image, attributes);
        }
    }

    /// <summary>
    /// Draws the source through the colour attributes into a new bitmap of the same size and
    /// resolution. The new Bitmap(width, height) is 32-bit ARGB. The source is disposed, so callers
    /// must use only the returned bitmap.
    /// </summary>
    private static Bitmap ApplyAttributes(Bitmap source, ImageAttributes attributes) {
        Bitmap result = new Bitmap(source.Width, source.Height);
        result.SetResolution(source.HorizontalResolution, source.VerticalResolution);
        using (Graphics graphics = ImageFormatDetector.CreateGraphics(result)) {
            graphics.DrawImage((Image)source, new Rectangle(0, 0, source.Width, source.Height), 0, 0, source.Width, source.Height, GraphicsUnit.Pixel,
                attributes);
        }
        source.Dispose();
        return result;
    }

    /// <summary>
    /// Contrast below 0.5 scales linearly (0.25 gives 0.5). Above 0.99 it gives 500. In between it
    /// follows 1.1·tan(π(c−0.5))+1, capped at 500, so 0.5 gives 1 and 0.75 gives 2.1. The offset
    /// added to R, G and B is scale·(brightness−1)+brightness: scale 1 with brightness 0.6 gives
    /// 0.2, and scale 2 with brightness 0.5 gives −0.5. Alpha is untouched.
    /// </summary>
    private static ColorMatrix CreateLevelsMatrix(float contrast, float brightness) {
        float scale;
        if (contrast < 0.5f) {
            scale = 2 * contrast;
        } else if (contrast > 0.99f) {
            scale = 500;
        } else {
            scale = Math.Min(1.1f * (float)Math.Tan(Math.PI * (contrast - 0.5f)) + 1, 500);
        }
        float offset = (scale * (brightness - 1f)) + brightness;
        return new ColorMatrix(new[]{
                    new[]
                    {
                        scale, 0f, 0f, 0f, 0f
                    }, new[]
                    {
                        0f, scale, 0f, 0f, 0f
                    }, new[]
                    {
                        0f, 0f, scale, 0f, 0f
                    }, new[]
                    {
                        0f, 0f, 0f, 1f, 0f
                    }, new[]
                    {
                        offset, offset, offset, 0f, 1f
                    }
                });
    }

    /// <summary>
    /// Each output colour channel becomes 0.3R + 0.59G + 0.11B, and the translation row adds 0.001
    /// to every channel, including alpha. For example, pure red gives 0.301 in R, G and B.
    /// </summary>
    private static ColorMatrix CreateLuminanceMatrix() {
        return new ColorMatrix(new[]{
                    new[]
                    {
                        0.3f, 0.3f, 0.3f, 0f, 0f
                    }, new[]
                    {
                        0.59f, 0.59f, 0.59f, 0f, 0f
                    }, new[]
                    {
                        0.11f, 0.11f, 0.11f, 0f, 0f
                    }, new[]
                    {
                        0f, 0f, 0f, 1f, 0f
                    }, new[]
                    {
                        0.001f, 0.001f, 0.001f, 0.001f, 0.001f
                    }
                });
    }

    private static ColorMatrix CreateAverageMatrix() {
        return new ColorMatrix(new[]{
                    new[]
                    {
                        0.5f, 0.5f, 0.5f, 0f, 0f
                    }, new[]
                    {
                        0.5f, 0.5f, 0.5f, 0f, 0f
                    }, new[]
                    {
                        0.5f, 0.5f, 0.5f, 0f, 0f
                    }, new[]
                    {
                        0f, 0f, 0f, 1f, 0f
                    }, new[]
                    {
                        0f, 0f, 0f, 0f, 1f
                    }
                });
    }

    /// <summary>
    /// Compares against the GDI+ ImageFormat values with Equals. Anything else, such as the
    /// MemoryBmp format of a bitmap created in memory with a width and height, maps to Undefined.
    /// </summary>
    private static ContentKind ToContentKind(ImageFormat imageFormat) {
        if (imageFormat.Equals(ImageFormat.Jpeg)) {
            return ContentKind.Jpeg;
        }

        if (imageFormat.Equals(ImageFormat.Png)) {
            return ContentKind.Png;
        }

        if (imageFormat.Equals(ImageFormat.Emf)) {
            return ContentKind.Emf;
        }

        if (imageFormat.Equals(ImageFormat.Wmf)) {
            return ContentKind.Wmf;
        }

        if (imageFormat.Equals(ImageFormat.Bmp)) {
            return ContentKind.Bmp;
        }

        if (imageFormat.Equals(ImageFormat.Gif)) {
            return ContentKind.Gif;
        }

        if (imageFormat.Equals(ImageFormat.Tiff)) {
            return ContentKind.Tiff;
        }

        return ContentKind.Undefined;
    }

    internal void FillTransparentPixels(ArgbColor color) {
        // Does nothing unless the format has alpha and HasAlphaPixels finds a pixel with alpha
        // below 255.
        if (!Image.IsAlphaPixelFormat(GetBitmap().PixelFormat)  || !HasAlphaPixels()) {
            return;
        }
        byte red = (byte)color.GetRed();
        byte green = (byte)color.GetGreen();
        byte blue = (byte)color.GetBlue();
        BitmapData data = null;
        try {
            // Bitmaps with 32 bits per pixel are locked in their own format, and all others are
            // converted to 32-bit ARGB for the lock, so each pixel spans four bytes.
            data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, (Image.GetPixelFormatSize(bitmap.PixelFormat) == 32) ? bitmap.PixelFormat : PixelFormat.Format32bppArgb);

            PixelCategory category = GetCategory(bitmap.PixelFormat);
            if (category == PixelCategory.Rgb) {
                int offset;
                byte[] rowBuffer = new byte[data.Stride];
                long rowAddress = data.Scan0.ToInt64();
                int row;
                byte pixelBlue, pixelGreen, pixelRed;
                for (row = 0; row < data.Height; ++row) {
                    System.Runtime.InteropServices.Marshal.Copy(new IntPtr(rowAddress), rowBuffer, 0, rowBuffer.Length);
                    offset = 0;
                    for (int column = 0; column < data.Width; ++column) {
                        pixelBlue = rowBuffer[offset++];
                        pixelGreen = rowBuffer[offset++];
                        pixelRed = rowBuffer[offset++];
                        // Only pixels with alpha exactly 0 are recoloured, and their alpha stays
                        // 0. After the four bytes B, G, R, A are read, offset−2 is red, offset−3
                        // green and offset−4 blue.
                        if (rowBuffer[offset++] == 0) {
                            if (pixelRed != red) {
                                rowBuffer[offset - 2] = red;
                            }
                            if (pixelGreen != green) {
                                rowBuffer[offset - 3] = green;
                            }
                            if (pixelBlue != blue) {
                                rowBuffer[offset - 4] = blue;
                            }
                        }
                    }
                    // The modified row is written back before moving on; the lock is opened in
                    // ReadWrite mode so these changes persist.
                    System.Runtime.InteropServices.Marshal.Copy(rowBuffer, 0, new IntPtr(rowAddress), rowBuffer.Length);
                    rowAddress += data.Stride;
                }
            }
        } finally {
            if (data != null) {
                bitmap.UnlockBits(data);
            }
        }
    }

    /// <summary>
    /// RGB formats without the Alpha flag record 2 straight away. Alpha formats are scanned row by
    /// row as packed ARGB values and stop at the first pixel whose top byte is not 0xFF; for
    /// example, 0x80FFFFFF records 1. A scan that finds no such pixel returns false and leaves
    /// alphaState at −1, so the next call scans again.
    /// </summary>
    public bool HasAlphaPixels() {
        if (alphaState != -1) {
            return (alphaState & 1) == 1;
        }
        PixelFormat pixelFormat = bitmap.PixelFormat;
        if (GetCategory(pixelFormat) == PixelCategory.Rgb) {
            if ((pixelFormat & PixelFormat.Alpha) == 0) {
                alphaState = 2;
                return false;
            }

            int[] rowPixels = new int[bitmap.Width];

            Rectangle rowRect;
            rowRect = default(Rectangle);
            rowRect.Width = bitmap.Width;
            rowRect.Height = 1;

            bool found = false;
            int height;
            int row;
            for (height = bitmap.Height, row = 0; !found && row < height; ++row) {
                rowRect.Y = row;
                BitmapPixels.ReadPixels(bitmap, rowPixels, rowRect);
                foreach (int pixel in rowPixels) {
                    if ((pixel & 0xff000000) != 0xff000000) {
                        alphaState = 1;
                        found = true;
                        break;
                    }
                }
            }

            return found;
        }
        alphaState = 2;
        return false;
    }

    /// <summary>
    /// Non-RGB formats are copied with new Bitmap(source). RGB bitmaps get a new bitmap of the same
    /// size and format, filled by copying each row's stride bytes, so the copy shares no memory
    /// with the source and the caller can dispose the source.
    /// </summary>
    private static Bitmap CopyBitmap(Bitmap source) {
        if (GetCategory(source.PixelFormat) != PixelCategory.Rgb) {
            return new Bitmap(source);
        }

        Bitmap copy = new Bitmap(source.Width, source.Height, source.PixelFormat);
        BitmapData sourceData = null;
        BitmapData targetData = null;
        try {
            sourceData = source.LockBits(new Rectangle(0, 0, source.Width, source.Height), ImageLockMode.ReadOnly, source.PixelFormat);
            targetData = copy.LockBits(new Rectangle(0, 0, copy.Width, copy.Height), ImageLockMode.WriteOnly, copy.PixelFormat);
            int stride;
            long sourceAddress, targetAddress;
            int row;
            byte[] buffer = new byte[sourceData.Stride];
            sourceAddress = sourceData.Scan0.ToInt64();
            targetAddress = targetData.Scan0.ToInt64();

            stride = sourceData.Stride;

            for (row = 0; row < sourceData.Height; ++row)
            {
                // Each row passes through a managed buffer because Marshal.Copy copies between
                // unmanaged memory and managed arrays, not directly between two pointers.
                System.Runtime.InteropServices.Marshal.Copy(new IntPtr(sourceAddress), buffer, 0, stride);
                System.Runtime.InteropServices.Marshal.Copy(buffer, 0, new IntPtr(targetAddress), stride);
                sourceAddress += stride;
                targetAddress += stride;
            }
        } finally {
            if (sourceData != null) {
                source.UnlockBits(sourceData);
            }

            if (targetData != null) {
                copy.UnlockBits(targetData);
            }
        }

        return copy;
    }
}
