/*
 * Wraps a raster image for loading, grayscale detection, JPEG saving, pixel reads and content
 * hashing. A grayscale flag is set once per image, at construction or load, and later steers the
 * JPEG color mode. Ownership decides disposal: only an owned image and stream are released. Pixel
 * reads go through callback loaders that the image feeds region by region.
 */
using System;

using System.IO;
using SelneNo;

internal sealed class RasterImageSource : ImageSource, IDisposable
{
    #region Private Variables

    private RasterImage raster;
    /// <summary>
    /// When false, ReleaseAll leaves the image and stream alone and keeps the references.
    /// </summary>
    private bool _rasterImageOwned;
    private Stream _dataStream;
    private bool _isGrayscale;
    /// <summary>
    /// Caches the content id, so the hash or random id is computed only once per instance.
    /// </summary>
    private Guid? _imageGuid;
    #endregion

    #region Constructor

    public RasterImageSource(RasterImage img, bool rasterImageOwned)
    {
        raster = img;
        _rasterImageOwned = rasterImageOwned;
        // A null image skips the format check, leaving the grayscale flag false.
        if (img != null)
        {
            SetFormat();
        }
    }

    #endregion

    #region Private Members

    private void ReleaseAll()
    {
        if (_rasterImageOwned)
        {
            if (raster != null)
            {
                raster.Dispose();
                raster = null;
            }

            if (_dataStream != null)
            {
                _dataStream.Dispose();
                _dataStream = null;
            }
        }
    }

    /// <summary>
    /// Check the image format.
    /// </summary>
    private void SetFormat()
    {
        // Sets the grayscale flag from header data where the format allows it. GIF is never
        // flagged. Unlisted formats decode and scan every pixel.
        switch (raster.FileFormat)
        {
            case FileFormat.Bmp:
                _isGrayscale = raster.RawDataFormat == PixelDataFormat.Grayscale;
                break;
            case FileFormat.Jpeg:
                _isGrayscale = raster.BitsPerPixel == 8;
                break;
            case FileFormat.Gif:
                _isGrayscale = false;
                break;
            case FileFormat.Png:
                // Indexed 8-bit PNGs hold palette entries, not gray levels, so they are excluded.
                _isGrayscale = raster.BitsPerPixel == 8 && !(raster.RawDataFormat.IsIndexed);
                break;
            default:
                _isGrayscale = ImageIsGrayscale();
                break;
        }
    }

    private bool ImageIsGrayscale()
    {
        var loader = new GrayscaleChecker();
        raster.LoadPartialArgb32Pixels(raster.Bounds, loader);
        return loader.IsAllGray();
    }

    #region BWLogic

    /// <summary>
    /// Checks that red, green and blue match in every ARGB pixel, ignoring alpha. A failure
    /// latches, so later chunks are skipped and the result stays false. If no chunk arrives, the
    /// result is also false.
    /// </summary>
    private sealed class GrayscaleChecker : IPartialArgb32PixelLoader
    {
        private bool _colorError = false;
        private bool _blackAndWhite = false;

        public bool IsAllGray()
        {
            return _blackAndWhite;
        }

        private void BlackAndWhite(bool value)
        {
            _blackAndWhite = value;
        }

        public void Process(SelneNo.Rectangle rectangle, int[] args, Point start, Point end)
        {
            if (_colorError)
                return;

            bool result = true;
            for (int index = 0; index < args.Length; index++)
            {
                int color = args[index];

                // Shifts and byte casts pull out the channels: 0xFF808080 yields 0x80 three times
                // and counts as gray, while 0xFF808081 does not.
                byte r = (byte)(color >> 16);
                byte g = (byte)(color >> 8);
                byte b = (byte)(color >> 0);

                result &= r == g && g == b;

                if (result == false)
                {
                    BlackAndWhite(false);
                    _colorError = true;
                    return;
                }
            }

            // Each fully gray chunk sets the result true; it can only turn false through the latch
            // above.
            BlackAndWhite(true);
        }
    }

    #endregion

    private sealed class PixelForwarder : IPartialArgb32PixelLoader
    {
        private readonly IRegionWriter _writer;

        public PixelForwarder(IRegionWriter writer)
        {
            _writer = writer;
        }

        public void Process(SelneNo.Rectangle rectangle, int[] args, Point start, Point end)
        {
            // Forwards the pixel array unchanged, converting only the rectangle type.
            _writer.WriteRegion(args, new System.Drawing.Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height));
        }
    }

    #endregion

    #region Load and Save Methods

    public void LoadFromStream(Stream bitmapData)
    {
        // Releases any prior owned image first, then takes ownership of both the stream and the
        // image decoded from it; the stream is kept for hashing and later disposal.
        ReleaseAll();
        _rasterImageOwned = true;
        _dataStream = bitmapData;
        raster = (RasterImage)SelneNo.Image.Load(bitmapData);
        SetFormat();
    }

    public void SaveJpegRegion(Stream destStream, System.Drawing.Rectangle sourceRectangle, int jpegQuality)
    {
        var jpegOptions = new SelneNo.ImageOptions.JpegOptions() { Quality = jpegQuality };
        // Grayscale sources are saved with the grayscale JPEG color mode; others use the encoder
        // default.
        if (_isGrayscale)
        {
            jpegOptions.ColorType = SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Grayscale;
        }

        raster.Save(destStream, jpegOptions, new SelneNo.Rectangle(sourceRectangle.Left, sourceRectangle.Top, sourceRectangle.Width, sourceRectangle.Height));
    }


    public void SaveJpeg(Stream destStream, int jpegQuality)
    {
        SaveJpegRegion(destStream, GeometryConverter2.ToDrawing(raster.Bounds), jpegQuality);
    }
    #endregion

    #region Processing Methods

    public void ReadPartialPixels(IRegionWriter argb32BitsPerPixel, System.Drawing.Rectangle argb32BitsPerPixelSize)
    {
        var loader = new PixelForwarder(argb32BitsPerPixel);
        raster.LoadPartialArgb32Pixels(new SelneNo.Rectangle(argb32BitsPerPixelSize.Left, argb32BitsPerPixelSize.Top, argb32BitsPerPixelSize.Width, argb32BitsPerPixelSize.Height), loader);
    }

    public void ReadPixels(IRegionWriter argb32BitsPerPixel)
    {
        var loader = new PixelForwarder(argb32BitsPerPixel);
        raster.LoadPartialArgb32Pixels(raster.Bounds, loader);
    }

    #endregion

    #region Misc

    /// <summary>
    /// Loaded Image
    /// </summary>
    public bool HasImage()
    {
        return raster != null;
    }
    #endregion

    #region Parameters

    /// <summary>
    /// These properties read the image directly and throw NullReferenceException when none is
    /// loaded; check HasImage first.
    /// </summary>
    public int Height
    {
        get
        {
            return raster.Height;
        }
    }

    public int Width
    {
        get
        {
            return raster.Width;
        }
    }

    public double HorizontalResolution
    {
        get
        {
            return raster.HorizontalResolution;
        }
    }

    public double VerticalResolution
    {
        get
        {
            return raster.VerticalResolution;
        }
    }

    public Stream GetDataStream()
    {
        var streamContainer = raster?.DataStreamContainer;
        return streamContainer?.Stream;
    }

    public string FormatIndex
    {
        get
        {
            return raster.FileFormat.ToString().ToLower();
        }
    }

    public bool HasAlpha
    {
        get
        {
            return raster.HasAlpha;
        }
    }

    /// <summary>
    /// Returns null when there is no image, no palette, or an empty palette.
    /// </summary>
    public int[] GetPaletteArgb()
    {
        if (raster != null)
            if (raster.Palette != null)
                if (raster.Palette.EntriesCount > 0)
                    return raster.Palette.Argb32Entries;
        return null;
    }

    public bool IsGrayscale
    {
        get
        {
            return _isGrayscale;
        }
    }
    #endregion

    #region IDisposable Members

    /// <summary>
    /// Disposes nothing unless the instance owns its image and stream.
    /// </summary>
    public void Dispose()
    {
        ReleaseAll();
    }
    #endregion

    #region Equals

    /// <summary>
    /// For single-page images with a stream, hashes the whole stream from its start with MD5, whose
    /// 16-byte digest fits a Guid exactly, then restores the stream position; the stream must be
    /// seekable. Otherwise a random Guid is used, stable per instance but different between
    /// instances.
    /// </summary>
    public Guid ComputeContentId()
    {
        if (_imageGuid != null) return (Guid)_imageGuid;

        var gifImage = raster.Container;
        // Prefers the stream handed to LoadFromStream over the image's own container stream.
        var inStream = _dataStream ?? GetDataStream();

        if (!(gifImage is IMultipageImage) && (inStream != null))
        {
            var position = inStream.Position;
            inStream.Seek(0, SeekOrigin.Begin);

            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                _imageGuid = new Guid(md5.ComputeHash(inStream));
            }

            inStream.Position = position;
            return (Guid)_imageGuid;
        }
        else
        {
            _imageGuid = Guid.NewGuid();
            return (Guid)_imageGuid;
        }
    }

    /// <summary>
    /// Int32.GetHashCode returns the value itself, so this equals GetHashCode().
    /// </summary>
    public int GetHashKey()
    {
        return GetHashCode().GetHashCode();
    }
    #endregion
}
