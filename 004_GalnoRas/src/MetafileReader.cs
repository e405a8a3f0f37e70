/*
 * Reads the headers of a WMF, placeable WMF or EMF-family metafile from a stream and works out its
 * frame in pixels. The constructor detects the kind, reads the headers from position 0 and then
 * computes the bounds, in that order, because each step uses what the one before it set. Later
 * calls only read this stored state. The kind decides which header answers size, unit and frame
 * queries, and dataEndPosition marks where record data starts after the headers.
 */
using System;
using System.Drawing;
using System.IO;

internal sealed class MetafileReader
{
    /// <summary>
    /// GetStream returns this same instance, and ReadHeaders leaves its Position at the end of the
    /// headers.
    /// </summary>
    private readonly Stream stream;
    private readonly Size defaultSize;
    private readonly MetafileKind kind;
    private Rectangle bounds;
    /// <summary>
    /// Read only for the WMF kinds; for EMF-family readers GetRecordCount returns 0 instead of
    /// using it.
    /// </summary>
    private FontTableEntry recordHeader;
    private WmfPlaceableHeader placeableHeader;
    private PageGeometry pageGeometry;
    private int dataEndPosition;

    public static readonly Size DefaultSize = new Size(1280, 1024);

    internal MetafileReader(Stream stream, Size size)
    {
        this.stream = stream;
        this.defaultSize = size;
        this.kind = ImageDecoder.DetectMetafileKind(stream);
        // Streams the decoder cannot classify are rejected before any header is read.
        if (this.kind == MetafileKind.Unknown)
        {
            throw new InvalidOperationException("Unknown metafile type.");
        }

        this.ReadHeaders();
        this.bounds = this.ComputeBounds();
    }

    private void ReadHeaders()
    {
        this.stream.Position = 0L;
        BinaryReader reader = new BinaryReader(this.stream);
        if (this.IsEmfFamily())
        {
            this.pageGeometry = new PageGeometry();
            this.pageGeometry.ReadHeader(reader);
        }
        else
        {
            // A placeable WMF has an extra header ahead of the standard WMF header, so that header
            // is read first.
            if (this.IsPlaceable())
            {
                this.placeableHeader = new WmfPlaceableHeader();
                this.placeableHeader.Read(reader);
            }

            this.recordHeader = new FontTableEntry();
            this.recordHeader.ReadRecord(reader);
        }

        // The position right after the headers, where record data begins.
        this.dataEndPosition = (int)this.stream.Position;
    }

    private Rectangle ComputeBounds()
    {
        Rectangle result;
        switch (this.kind)
        {
            case MetafileKind.Wmf:
                result = this.MeasureBounds();
                // An empty measured frame falls back to the constructor's size; with DefaultSize
                // passed in, that is 1280x1024.
                if (result.IsEmpty)
                {
                    result = new Rectangle(Point.Empty, this.defaultSize);
                }
                break;
            case MetafileKind.PlaceableWmf:
                result = this.placeableHeader.HasArea()
                    ? this.placeableHeader.GetBounds()
                    : new Rectangle(Point.Empty, this.defaultSize);
                break;
            case MetafileKind.Emf:
            case MetafileKind.EmfPlusDual:
            case MetafileKind.EmfPlusOnly:
                result = this.pageGeometry.GetPixelBounds();
                break;
            default:
                throw new InvalidOperationException("Unknown metafile type.");
        }

        // An empty result, such as EMF pixel bounds with zero width, becomes a 1x1 rectangle at
        // the same origin, so the stored frame is never empty.
        if (result.IsEmpty)
        {
            result = new Rectangle(result.X, result.Y, 1, 1);
        }

        return result;
    }

    private Rectangle MeasureBounds()
    {
        // bounds holds the default frame while the player runs; the constructor then overwrites it
        // with the value ComputeBounds returns.
        this.bounds = new Rectangle(Point.Empty, this.defaultSize);
        LayoutContext2 context = new LayoutContext2(DefaultFontProvider.GetInstance());
        context.SetPageSize(this.bounds.Size);
        // Plays the records against a page of the default size and rounds the player's float
        // bounds to whole pixels.
        MetafilePlayer player = new MetafilePlayer(this, context);
        return Rectangle.Round(player.GetBounds());
    }

    internal Stream GetStream()
    {
        return this.stream;
    }

    internal int GetDataEndPosition()
    {
        return this.dataEndPosition;
    }

    internal MetafileKind GetMetafileType()
    {
        return this.kind;
    }

    internal bool IsPlaceable()
    {
        return this.kind == MetafileKind.PlaceableWmf;
    }

    internal bool IsEmf()
    {
        return this.kind == MetafileKind.Emf;
    }

    internal bool IsEmfPlusOnly()
    {
        return this.kind == MetafileKind.EmfPlusOnly;
    }

    internal bool IsEmfPlusDual()
    {
        return this.kind == MetafileKind.EmfPlusDual;
    }

    internal bool IsEmfPlusFamily()
    {
        return this.IsEmfPlusOnly() || this.IsEmfPlusDual();
    }

    internal bool IsEmfFamily()
    {
        return this.IsEmf() || this.IsEmfPlusFamily();
    }

    internal float GetLogicalWidth()
    {
        switch (this.kind)
        {
            case MetafileKind.Wmf:
            case MetafileKind.PlaceableWmf:
                // For the WMF kinds, the logical width is units per inch: the placeable header's
                // value, or 96 otherwise.
                return this.GetUnitsPerInch();
            case MetafileKind.Emf:
            case MetafileKind.EmfPlusDual:
            case MetafileKind.EmfPlusOnly:
                return this.pageGeometry.GetWidthMillimeters();
            default:
                throw new InvalidOperationException("Unknown metafile type.");
        }
    }

    internal float GetLogicalHeight()
    {
        switch (this.kind)
        {
            case MetafileKind.Wmf:
            case MetafileKind.PlaceableWmf:
                return this.GetUnitsPerInch();
            case MetafileKind.Emf:
            case MetafileKind.EmfPlusDual:
            case MetafileKind.EmfPlusOnly:
                return this.pageGeometry.GetHeightMillimeters();
            default:
                throw new InvalidOperationException("Unknown metafile type.");
        }
    }

    internal float GetWidthInches()
    {
        // Divides the logical width by 96; a placeable WMF with 1440 units per inch gives 15.
        return this.GetLogicalWidth() / 96f;
    }

    internal float GetHeightInches()
    {
        return this.GetLogicalHeight() / 96f;
    }

    public Rectangle GetBounds()
    {
        return this.bounds;
    }

    public Size GetSize()
    {
        return this.GetBounds().Size;
    }

    public SizeF GetSizeF()
    {
        Size size = this.GetSize();
        // Each pixel dimension is converted with the matching logical dimension as the second
        // argument.
        float width = (float)UnitConverter5.PixelsToPoints(size.Width, this.GetLogicalWidth());
        return new SizeF(width, (float)UnitConverter5.PixelsToPoints(size.Height, this.GetLogicalHeight()));
    }

    internal int GetRecordCount()
    {
        if (this.IsEmfFamily())
        {
            return 0;
        }

        return this.recordHeader.GetStoredValue();
    }

    private float GetUnitsPerInch()
    {
        if (this.IsPlaceable())
        {
            return this.placeableHeader.GetInch();
        }

        return 96f;
    }

    public byte[] GetContentBytes()
    {
        // EMF-family metafiles return null; WMF content is read by an EmbeddedDataReader built on
        // this reader.
        if (this.IsEmfFamily())
        {
            return null;
        }

        EmbeddedDataReader reader = new EmbeddedDataReader(this);
        return reader.GetBytes();
    }

    internal FrameDescriptor GetFrameData()
    {
        switch (this.kind)
        {
            case MetafileKind.Emf:
            case MetafileKind.EmfPlusDual:
            case MetafileKind.EmfPlusOnly:
                return this.pageGeometry.GetPageSize();
            case MetafileKind.PlaceableWmf:
                Rectangle frameBounds = this.GetBounds();
                // Uses the placeable frame's origin and the GetWidthInches and GetHeightInches
                // ratios; a plain WMF uses origin zero and ratios of 1.
                return new ScaleMapping(this.defaultSize, frameBounds.Location, this.GetSize(), this.GetWidthInches(), this.GetHeightInches());
            case MetafileKind.Wmf:
                return new ScaleMapping(this.defaultSize, PointF.Empty, this.GetSize(), 1f, 1f);
            default:
                throw new InvalidOperationException("Unknown metafile type.");
        }
    }

    internal RectangleF GetBoundsF()
    {
        switch (this.kind)
        {
            case MetafileKind.Emf:
            case MetafileKind.EmfPlusDual:
            case MetafileKind.EmfPlusOnly:
                // The EMF kinds take float bounds from the page header; the other kinds widen the
                // integer bounds.
                return this.pageGeometry.GetRelativeBounds();
            default:
                return this.bounds;
        }
    }

    internal bool IsWindowsMetafile()
    {
        return this.kind == MetafileKind.Wmf || this.kind == MetafileKind.PlaceableWmf;
    }
}
