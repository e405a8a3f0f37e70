/*
 * Holds the geometry for packing pixel rows into a byte buffer at a given bit depth. Each row is
 * padded up to a whole byte, and the byte where the region starts comes from the top of its
 * bounds. Subclasses supply PackRow, which writes count pixels starting at (x, y) and advances the
 * offset passed to it by reference.
 */
using System.Collections.Generic;
using Aspose.PSD;

internal abstract class BitmapRowPacker : ImageSourceBase4
{
    /// <summary>
    /// Bits per pixel
    /// </summary>
    private readonly int bitsPerPixel;
    /// <summary>
    /// Width
    /// </summary>
    private readonly int width;

    /// <summary>
    /// Height
    /// </summary>
    private readonly int height;

    /// <summary>
    /// Row stride in bits
    /// </summary>
    private readonly long rowStride;

    /// <summary>
    /// Padding in bits at row end
    /// </summary>
    private readonly long rowPadding;

    private IList<byte> buffer;

    private int rowIndex;

    private int columnIndex;

    private int channelIndex;

    private long regionStart;

    private int startOffset;

    private long position;
    private Rectangle bounds;
    private int state;

    private long bitPosition;

    private ImageSourceBase4 nextSource;

    private int pixelCount;

    protected BitmapRowPacker(int bitsPerPixel, int width, int height, Rectangle bounds)
    {
        this.width = width;
        this.height = height;
        // The long cast keeps wide rows at high bit depths from overflowing int before the
        // rounding below.
        long rowBits = (long)this.width * bitsPerPixel;
        // Bits needed to reach the next byte boundary: width 5 at 1 bit per pixel gives 5 row bits
        // and 3 padding bits.
        rowPadding = (8L - rowBits % 8L) % 8L;
        // Row length rounded up to whole bytes but kept in bits, so width 5 at 1 bit per pixel
        // gives 8.
        rowStride = (rowBits + 7L) / 8L * 8L;
        this.bitsPerPixel = bitsPerPixel;
        this.bounds = bounds;
        // Byte offset of the first row of the bounds: with Top 3 and an 8-bit stride this is 3.
        startOffset = (int)(this.bounds.Top * rowStride / 8L);
    }

    protected abstract void PackRow(ref int offset, IList<byte> data, int x, int y, int count);
}
