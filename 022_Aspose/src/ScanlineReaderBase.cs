using System;
using Aspose.PSD;

/// <summary>
/// Class ScanlineReaderBase.
/// Implements the <see cref="Aspose.PSD.DisposableObject" />
/// </summary>
/// <seealso cref="Aspose.PSD.DisposableObject" />
internal class ScanlineReaderBase : DisposableObject
{
    /// <summary>
    /// Base for readers that locate pixel rectangles inside bitmap row data. It keeps the header,
    /// stream and palette given at construction.
    /// </summary>
    private readonly BmpFile header;
    private readonly StreamContainer stream;
    private readonly IColorPalette palette;
    private readonly CachedColorPalette cachedPalette;

    /// <summary>
    /// Initializes a new instance of the <see cref="ScanlineReaderBase"/> class.
    /// </summary>
    /// <param name="header">The header.</param>
    /// <param name="sc">The sc.</param>
    /// <param name="palette">The palette.</param>
    protected ScanlineReaderBase(BmpFile header, StreamContainer sc, IColorPalette palette)
    {
        if (sc == null) throw new ArgumentNullException(StringTable.DecodeString(2109633191));

        this.header = header;
        this.stream = sc;
        this.palette = palette;
        // The cached palette exists only when a palette was supplied; otherwise both palette
        // getters return null.
        this.cachedPalette = palette != null ? new CachedColorPalette(palette) : null;
    }

    /// <summary>
    /// Determines whether [is image data compression available].
    /// </summary>
    /// <returns><c>true</c> if [is image data compression available]; otherwise, <c>false</c>.</returns>
    public bool IsCompressed()
    {
        return header.IsRleCompressionValid();
    }

    /// <summary>
    /// Gets the palette.
    /// </summary>
    /// <value>The palette.</value>
    protected IColorPalette GetPalette()
    {
        return palette;
    }

    protected IColorPalette GetCachedPalette()
    {
        return cachedPalette;
    }

    /// <summary>
    /// Gets the header.
    /// </summary>
    /// <value>The header.</value>
    protected BmpFile GetImageHeader()
    {
        return header;
    }

    /// <summary>
    /// Gets the stream.
    /// </summary>
    /// <returns>StreamContainer.</returns>
    protected internal StreamContainer GetStreamContainer()
    {
        return stream;
    }

    /// <summary>
    /// Calculates the bounds location.
    /// </summary>
    /// <param name="bounds">The bounds.</param>
    /// <returns>The location of the bounds in the stream.</returns>
    protected internal ScanlineBounds GetScanlineBounds(Rectangle bounds)
    {
        // Maps a pixel rectangle to byte positions in the stored rows. For example, at 4 bits per
        // pixel with Left=3 and Right=10: StartOffset=1, StartBit=4, end offset 5, ByteCount=4.
        var location = default(ScanlineBounds);
        var startBitIndex = bounds.Left * header.GetBitsPerPixel();
        location.StartOffset = startBitIndex / 8;
        location.StartBit = startBitIndex % 8;
        int rightBound = bounds.Right;
        int endBitIndex = rightBound * header.GetBitsPerPixel();
        // Rounds the end bit up to a whole byte, so a partial last byte is included.
        long endOffset = ((endBitIndex - 1) / 8) + 1;
        var stride = header.GetRowStride();

        location.ByteCount = (int)(endOffset - location.StartOffset);

        // A rectangle that reaches the image's right edge also takes the row padding up to the
        // stride.
        if (rightBound == header.GetWidth())
        {
            endOffset = stride;
            location.IsRowEnd = true;
        }
        else
        {
            // Otherwise the row end counts as reached only when the end falls on a byte boundary.
            location.IsRowEnd = (endBitIndex & 0x7) == 0;
        }

        location.EndByte = (int)(endOffset - location.StartOffset);
        location.StartOffset += header.GetPixelOffset();
        // A non-negative height means rows are stored bottom-up. Row Top then sits at
        // (Height-1-Top)*stride, and the next row lies one stride earlier, hence the negative
        // Stride.
        if (header.GetHeight() >= 0)
        {
            location.StartOffset += ((header.GetHeight() - 1) - bounds.Top) * stride;
            location.Stride = -stride;
        }
        else
        {
            location.StartOffset += bounds.Top * stride;
            location.Stride = stride;
        }

        return location;
    }

    /// <summary>
    /// Byte position and extent of a rectangle within the row data. Stride is signed by row order.
    /// </summary>
    protected internal struct ScanlineBounds
    {
        public long StartOffset;
        public long Stride;
        public int EndByte;
        public int StartBit;
        public bool IsRowEnd;
        public int ByteCount;
    }
}
