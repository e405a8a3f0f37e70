/*
 * Reads the header of an image stream once, at construction, and answers size, resolution, bounds
 * and page questions from it. The constructor detects the format, rewinds the stream and reads
 * either the extended header for Format3/4/5 or an optional file header plus an info header for
 * Basic and Extended. It records the stream position after the header, then computes the bounds
 * and the bounds flag. Later getters switch on the format to choose which header to read. The
 * stream stays open and is shared with ImageBoundsCalculator, FieldCodeScanner and RecordParser3,
 * which receive this object. An unknown format throws in the constructor.
 */
using System;
using System.Drawing;
using System.IO;

/// <summary>
/// Represents a Windows DIB image.
/// </summary>
internal sealed class PageImageInfo
{
    // The stream position right after the header.
    private long position;

    private readonly bool hasImageBoundsFlag;
    private readonly Stream stream;
    private readonly System.Drawing.Size canvasSize;
    private readonly ImageFormat3 format;
    private System.Drawing.Rectangle bounds;

    /// <summary>
    /// Only the headers that match the format are assigned; the others stay null, so every access
    /// is guarded by a format check.
    /// </summary>
    private ImageInfoHeader infoHeader;
    private ImageFileHeader fileHeader;
    private ExtendedImageHeader extendedHeader;

    /// <summary>
    /// Initializes a new instance of the <see cref="PageImageInfo"/> class.
    /// </summary>
    /// <param name="diBytes">The dib bytes data.</param>
    public PageImageInfo(byte[] diBytes)
        : this(new MemoryStream(diBytes))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PageImageInfo"/> class.
    /// </summary>
    /// <param name="diStream">The DI(B|F) stream.</param>
    public PageImageInfo(Stream diStream) : this(diStream, DefaultCanvasSize)
    {
    }

    internal PageImageInfo(Stream diStream, System.Drawing.Size canvasSize)
    {
        stream = diStream;
        this.canvasSize = canvasSize;

        // Format detection must run first, because ReadHeader and ComputeBounds branch on it.
        // ReadHeader rewinds to 0 before reading, so detection may leave the stream at any
        // position.
        format = ByteTransform.DetectFormat(diStream);

        if (format == ImageFormat3.Unknown)
            throw new System.InvalidOperationException(StringTable.Get(1247104806));

        ReadHeader();
        // This order is required: the headers must be read before the bounds are computed, and the
        // bounds flag is computed last.
        bounds = ComputeBounds();
        hasImageBoundsFlag = ComputeImageBoundsFlag();
    }

    /// <summary>
    /// The default canvas size.
    /// </summary>
    public static readonly System.Drawing.Size DefaultCanvasSize = new System.Drawing.Size(1280, 1024);

    private void ReadHeader()
    {
        stream.Position = 0;

        // The reader is not disposed, since disposing a BinaryReader also closes the stream, which
        // later calls still use.
        BinaryReader reader = new BinaryReader(stream);

        if (IsModern())
        {
            extendedHeader = new ExtendedImageHeader();
            extendedHeader.Read(reader);
        }
        else
        {
            if (HasExtendedInfo())
                fileHeader = ImageFileHeader.Read(reader);

            infoHeader = new ImageInfoHeader();
            infoHeader.Read(reader);
        }

        // Saves the offset just past the header so that later readers of the stream can start
        // there.
        SetPosition(stream.Position);
    }

    private System.Drawing.Rectangle ComputeBounds()
    {
        System.Drawing.Rectangle rect;

        switch (format)
        {
            case ImageFormat3.Basic:
                rect = ComputeDefaultBounds();

                // Rectangle.IsEmpty is true only when X, Y, Width and Height are all zero, so only
                // an all-zero result falls back to the canvas.
                if (rect.IsEmpty)
                    rect = new System.Drawing.Rectangle(System.Drawing.Point.Empty, canvasSize);

                break;

            case ImageFormat3.Extended:
                // An Extended image uses the bounds from its file header if they are present,
                // otherwise the canvas size at the origin.
                rect = fileHeader.HasBounds() ? fileHeader.GetBounds() : new System.Drawing.Rectangle(System.Drawing.Point.Empty, canvasSize);
                break;

            case ImageFormat3.Format3:
            case ImageFormat3.Format4:
            case ImageFormat3.Format5:
                rect = extendedHeader.GetBounds();
                break;

            default:
                throw new System.InvalidOperationException(StringTable.Get(1247104806));
        }

        // A final all-zero rectangle becomes (0, 0, 1, 1), which keeps the later size and metrics
        // calculations away from zero sizes.
        if (rect.IsEmpty)
            rect = new System.Drawing.Rectangle(rect.X, rect.Y, 1, 1);

        return rect;
    }

    private System.Drawing.Rectangle ComputeDefaultBounds()
    {
        // Sets bounds to the canvas rectangle before the calculator runs, so the calculator sees
        // the canvas as the current bounds. The constructor then overwrites bounds with the
        // returned value.
        bounds = new System.Drawing.Rectangle(System.Drawing.Point.Empty, canvasSize);
        return System.Drawing.Rectangle.Round(ImageBoundsCalculator.Compute(this, bounds.Size));
    }

    private bool ComputeImageBoundsFlag()
    {
        switch (format)
        {
            case ImageFormat3.Basic:
            case ImageFormat3.Extended:
                return true;

            case ImageFormat3.Format3:
                // Only Format3 decides its flag by scanning the image; Basic and Extended always
                // report true, and Format4 and Format5 report false.
                return FieldCodeScanner.ScanForMatch(this);

            default:
                return false;
        }
    }

    internal Stream GetStream()
    {
        return stream;
    }

    internal long GetPosition()
    {
        return position;
    }

    private void SetPosition(long value)
    {
        position = value;
    }

    internal ImageFormat3 GetFormat()
    {
        return format;
    }

    internal bool HasExtendedInfo()
    {
        return format == ImageFormat3.Extended;
    }

    internal bool IsFormat3()
    {
        return format == ImageFormat3.Format3;
    }

    internal bool IsFormat5()
    {
        return format == ImageFormat3.Format5;
    }

    internal bool IsFormat4()
    {
        return format == ImageFormat3.Format4;
    }

    internal bool IsFormat4Or5()
    {
        return IsFormat5() || IsFormat4();
    }

    internal bool IsModern()
    {
        return IsFormat3() || IsFormat4Or5();
    }

    internal float GetDpiX()
    {
        switch (format)
        {
            case ImageFormat3.Basic:
            case ImageFormat3.Extended:
                return GetHeaderDpi();

            case ImageFormat3.Format3:
            case ImageFormat3.Format4:
            case ImageFormat3.Format5:
                return extendedHeader.GetDpiX();

            default:
                throw new System.InvalidOperationException(StringTable.Get(1247104806));
        }
    }

    internal float GetDpiY()
    {
        switch (format)
        {
            case ImageFormat3.Basic:
            case ImageFormat3.Extended:
                return GetHeaderDpi();

            case ImageFormat3.Format3:
            case ImageFormat3.Format4:
            case ImageFormat3.Format5:
                return extendedHeader.GetDpiY();

            default:
                throw new System.InvalidOperationException(StringTable.Get(1247104806));
        }
    }

    internal float GetWidthInches()
    {
        // Returns the horizontal DPI as a ratio to 96, so 192 dpi gives 2.0. CreateMetrics passes
        // these ratios for Extended images.
        return GetDpiX() / 96.0f;
    }

    internal float GetHeightInches()
    {
        return GetDpiY() / 96.0f;
    }

    public System.Drawing.Rectangle GetBounds()
    {
        return bounds;
    }

    public System.Drawing.Size GetSize()
    {
        return GetBounds().Size;
    }

    public System.Drawing.SizeF GetPhysicalSize()
    {
        // Each axis is converted to inches with its own DPI, so an image with unequal horizontal
        // and vertical resolution gets a non-proportional physical size.
        return new System.Drawing.SizeF(
            (float) UnitConverter4.PixelsToInches(GetSize().Width, GetDpiX()),
            (float) UnitConverter4.PixelsToInches(GetSize().Height, GetDpiY()));
    }

    internal int GetPageCount()
    {
        // Modern formats report 0 pages, because they have no info header.
        if (IsModern())
            return 0;

        return infoHeader.GetCount();
    }

    private float GetHeaderDpi()
    {
        if (HasExtendedInfo())
            return fileHeader.GetDpi();

        // A Basic image has no file header, so it uses 96 dpi. This matches the 1.0 ratios that
        // CreateMetrics passes for Basic.
        return 96.0f;
    }

    /// <summary>
    /// Returns the pixel data, or null for the newer formats.
    /// </summary>
    public byte[] GetThumbnail()
    {
        return IsModern() ? null : RecordParser3.Parse(this);
    }

    internal ImageMetrics CreateMetrics()
    {
        switch (format)
        {
            case ImageFormat3.Format3:
            case ImageFormat3.Format4:
            case ImageFormat3.Format5:
                return extendedHeader.CreateMetrics();

            case ImageFormat3.Extended:
                return new ImageMetricsData(canvasSize, GetBounds().Location, GetSize(), GetWidthInches(), GetHeightInches());

            case ImageFormat3.Basic:
                // Unlike Extended, a Basic image is placed at the origin with unit ratios,
                // whatever its bounds location.
                return new ImageMetricsData(canvasSize, System.Drawing.PointF.Empty, GetSize(), 1.0f, 1.0f);

            default:
                throw new InvalidOperationException(StringTable.Get(1247104806));
        }
    }

    /// <summary>
    /// Returns the crop bounds.
    /// </summary>
    internal RectangleF GetCropBounds()
    {
        switch (format)
        {
            case ImageFormat3.Format3:
            case ImageFormat3.Format4:
            case ImageFormat3.Format5:
                return extendedHeader.GetCropBounds();

            default:
                // Basic and Extended return the integer bounds, widened to RectangleF.
                return bounds;
        }
    }

    internal bool HasImageBoundsFlag()
    {
        return hasImageBoundsFlag;
    }
}
