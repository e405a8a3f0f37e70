/*
 * Keeps the header, byte source and optional palette for derived classes, which read them through
 * protected accessors. ComputeOffsets turns an image region into the starting byte and bit shift
 * of its first row, the bytes per row and the signed step between rows.
 */
using System;

internal class EncodingLayout : StreamBase
{
    private readonly ColorPalette3 palette;

    private readonly BitmapInfoHeader header;

    private readonly ByteSource source;

    private readonly ColorIndexMapper indexMapper;

    /// <summary>
    /// A null source throws. A null palette is allowed, but then no ColorIndexMapper is created and
    /// GetInnerWrapper returns null.
    /// </summary>
    protected EncodingLayout(BitmapInfoHeader header, ByteSource source, ColorPalette3 palette)
    {
        if (source is null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405867350));
        }
        this.header = header;
        this.source = source;
        this.palette = palette;
        if (palette is not null)
        {
            indexMapper = new ColorIndexMapper(palette);
        }
    }

    public int BitsPerPixel()
    {
        return header.jju();
    }

    public bool IsPacked()
    {
        return header.jjx();
    }

    protected ColorPalette3 GetInner()
    {
        return palette;
    }

    protected ColorPalette3 GetInnerWrapper()
    {
        return indexMapper;
    }

    protected BitmapInfoHeader GetFormat()
    {
        return header;
    }

    protected ByteSource GetLayout()
    {
        return source;
    }

    protected internal FileHeaderStruct ComputeOffsets(ImageRegion region)
    {
        FileHeaderStruct result = default(FileHeaderStruct);

        // With region.n() 3 and header.jju() 4 there are 12 bits, giving ByteOffset 1 and BitShift
        // 4. A width of 5 gives 20 bits, lastByte 3 and SpanBytes 2.
        int startBits = region.n() * header.jju();
        result.ByteOffset = startBits / 8;
        result.BitShift = startBits % 8;
        int width = region.b();
        int widthInBits = width * header.jju();
        long lastByte = (widthInBits - 1) / 8 + 1;
        int stride = header.jkg();
        result.SpanBytes = (int)(lastByte - result.ByteOffset);
        // A region as wide as header.jjt() takes the full stride per row and counts as aligned. A
        // narrower region is aligned only when its bit width is a multiple of 8.
        if (width == header.jjt())
        {
            lastByte = stride;
            result.IsByteAligned = true;
        }
        else
        {
            result.IsByteAligned = (widthInBits & 7) == 0;
        }

        result.RowBytes = (int)(lastByte - result.ByteOffset);
        // header.v() is added after SpanBytes and RowBytes are taken, so those two values stay
        // relative to the row start.
        result.ByteOffset += header.v();
        // When header.jka() is non-negative, rows count from the end. With jka() 10, region.B() 2
        // and stride 8, the offset grows by 56 and the step is -8.
        if (header.jka() >= 0)
        {
            result.ByteOffset += (header.jka() - 1 - region.B()) * stride;
            result.ByteStep = (long)(-stride);
        }
        else
        {
            result.ByteOffset += region.B() * stride;
            result.ByteStep = stride;
        }

        return result;
    }

    protected internal struct FileHeaderStruct
    {
        public long ByteOffset;

        public long ByteStep;

        public int RowBytes;

        public int BitShift;

        public bool IsByteAligned;

        public int SpanBytes;
    }
}
