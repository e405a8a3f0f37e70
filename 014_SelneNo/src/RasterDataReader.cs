/*
 * Base for readers of BMP pixel data. It keeps the header, the source stream and an optional
 * palette, and builds a CachedColorPalette from the palette when one is given. CalculateRowLayout
 * works out where a rectangle's rows lie in the stream. It gives the first row's byte offset, the
 * signed step between rows, and the byte and bit bounds of the requested columns.
 */
using System;
using SelneNo;

internal class RasterDataReader : DisposableObject
{
    private readonly BmpImageHeader header;
    private readonly StreamContainer streamContainer;
    private readonly IColorPalette palette;
    private readonly CachedColorPalette colorSpace;

    protected RasterDataReader(BmpImageHeader header, StreamContainer container, IColorPalette colorPalette)
    {
        if (container == null)
        {
            // A null container is rejected, but a null palette is allowed.
            throw new ArgumentNullException(StringTable.GetString(1522902071));
        }

        this.header = header;
        this.streamContainer = container;
        this.palette = colorPalette;
        if (colorPalette != null)
        {
            // With no palette, colorSpace stays null and GetPaletteAdapter returns null.
            this.colorSpace = new CachedColorPalette(colorPalette);
        }
    }

    public int GetBitsPerPixel()
    {
        return header.GetBitsPerPixel();
    }

    public Boolean IsPlanar()
    {
        return header.IsRle();
    }

    protected IColorPalette GetPalette()
    {
        return palette;
    }

    protected IColorPalette GetPaletteAdapter()
    {
        return colorSpace;
    }

    protected BmpImageHeader GetHeader()
    {
        return header;
    }

    protected StreamContainer GetStream()
    {
        return this.streamContainer;
    }

    protected internal RowLayout CalculateRowLayout(Rectangle r)
    {
        Int32 lineSize;
        Int64 size;
        RowLayout iv;
        iv = default(RowLayout);

        // Bit positions become a byte offset plus a shift inside that byte; e.g. 4 bpp with Left 3
        // gives bit 12, so offset 1 and shift 4.
        Int32 pixelStartBitNumber = r.Left * header.GetBitsPerPixel();
        iv.offset = pixelStartBitNumber / 8;
        iv.bitShift = pixelStartBitNumber % 8;

        Int32 pixelEndBitNumber = r.Right;
        Int32 realEndBitNumber = pixelEndBitNumber * header.GetBitsPerPixel();

        // This is the end byte, exclusive, with a partial byte rounded up; e.g. Right 10 at 4 bpp
        // gives bit 40, so (39/8)+1 = 5, and byteCount is then 4.
        size = (realEndBitNumber - 1) / 8 + 1;
        lineSize = header.GetRowStride();

        iv.byteCount = (Int32)(size - iv.offset);

        // A rectangle that reaches the row's end reads the whole stride, padding included, and
        // counts as aligned. Otherwise it is aligned only when it ends on a byte boundary.
        if (pixelEndBitNumber == header.GetWidth())
        {
            size = lineSize;
            iv.isEndAligned = true;
        }
        else
        {
            iv.isEndAligned = (realEndBitNumber & 7) == 0;
        }

        iv.readSize = (Int32)(size - iv.offset);
        iv.offset += header.GetPixelDataOffset();
        // A non-negative height means rows are stored bottom-up, so the first wanted row is
        // counted from the bottom and later rows step backwards; e.g. height 8, Top 2 and stride
        // 12 add 60 bytes and step by -12.
        if (header.GetHeight() >= 0)
        {
            iv.offset += (header.GetHeight() - 1 - r.Top) * lineSize;
            iv.lineStep = -lineSize;
        }
        else
        {
            iv.offset += r.Top * lineSize;
            iv.lineStep = lineSize;
        }

        return iv;
    }

    /// <summary>
    /// Result of CalculateRowLayout. The offset already includes the pixel data offset, and
    /// byteCount excludes the row padding that readSize may include.
    /// </summary>
    protected internal struct RowLayout
    {
        public Int64 offset;

        public Int64 lineStep;

        public Int32 readSize;

        public Int32 bitShift;

        public Boolean isEndAligned;

        public Int32 byteCount;
    }
}
