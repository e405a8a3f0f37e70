/*
 * Base class for converters that copy a rectangle of pixels out of a packed or planar source and
 * write it in another pixel format. Initialize must run first: it stores the formats, palettes and
 * converters, works out bit and byte limits from the bounds, checks both pitches, and calls the
 * InitializeFormat hook. ReadPixels and ReadPlanarPixels clip the requested area to the bounds,
 * find the starting byte, and use CountBytesInRow to size each row. They then hand off to
 * ConvertRow, which each subclass supplies. The planar path first interleaves the channel planes
 * into one buffer and then takes the same route.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using System;

/// <summary>
/// Defines a strategy-base class for converting image pixel data between formats.
/// </summary>
internal abstract class PixelConverterBase
{
    /// <summary>
    /// All of these fields are filled in by Initialize and read by subclasses during conversion.
    /// </summary>
    public Rectangle bounds;
    public int lastBitIndex;
    public int lastByteIndex;
    public PixelDataFormat sourceFormat;
    public int stride;
    public int bitsPerPixel;
    public int firstBitIndex;
    public int firstByteIndex;
    public int sourceTop;
    public int rowStride;
    public int lastRowByteIndex;
    public PixelDataFormat targetFormat;
    public int targetBitsPerPixel;
    public int rowCount;
    public int pixelsPerByte;
    public IColorPalette sourcePalette;
    public IColorPalette targetPalette;
    public DitheringMethods ditheringMethod;
    public IIndexedColorConverter indexedConverter;
    public int targetOffset;
    public IColorConverter colorConverter;
    private int lastTargetByteIndex;
    private bool initialized;
    /// <summary>
    /// The caller's object from Initialize, kept for subclasses as it was passed.
    /// </summary>
    protected object state;

    public void Initialize(int count, int top, int outPitch, IColorPalette palette, PixelDataFormat outFormat, Rectangle region, IColorPalette outPalette, PixelDataFormat format, int pitch, DitheringMethods dithering, IIndexedColorConverter indexedColorConverter, IColorConverter converter, int offset, object userState)
    {
        rowCount = count;
        sourceTop = top;
        rowStride = outPitch;
        targetFormat = outFormat;
        bounds = region;
        stride = pitch;
        sourceFormat = format;
        bitsPerPixel = format.BitsPerPixel;
        // Bit and byte limits of the bounds' columns. For example, with Left 3, Right 10 and 4
        // bits per pixel, the bits run from 12 to 39 and the bytes from 1 to 4, so the input pitch
        // must be at least 4.
        firstBitIndex = bounds.Left * bitsPerPixel;
        lastBitIndex = bounds.Right * bitsPerPixel - 1;
        firstByteIndex = firstBitIndex / 8;
        lastByteIndex = lastBitIndex / 8;
        int requiredPitch = lastByteIndex - firstByteIndex + 1;
        this.state = userState;
        if (pitch < requiredPitch)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109577783), StringTable.DecodeString(2109577762) + requiredPitch + StringTable.DecodeString(2109577819));
        }
        targetBitsPerPixel = outFormat.BitsPerPixel;
        // Here count is multiplied by the output bits per pixel, so it acts as a pixel count. The
        // division rounds up: 10 pixels at 24 bits need 30 bytes.
        int requiredOutPitch = (targetBitsPerPixel * rowCount + 7) / 8;
        if (outPitch < requiredOutPitch)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109577604), StringTable.DecodeString(2109577762) + requiredOutPitch + StringTable.DecodeString(2109577651));
        }
        lastRowByteIndex = (count * bitsPerPixel - 1) / 8;
        lastTargetByteIndex = (bounds.Right * targetBitsPerPixel - 1) / 8;
        // This is integer division, so formats wider than 8 bits per pixel give 0.
        pixelsPerByte = 8 / bitsPerPixel;
        sourcePalette = palette;
        targetPalette = outPalette;
        ditheringMethod = dithering;
        indexedConverter = indexedColorConverter;
        targetOffset = offset;
        colorConverter = converter;
        // The hook runs after every field is set but before the instance counts as initialized, so
        // an exception from a subclass leaves both read methods throwing.
        this.InitializeFormat();
        initialized = true;
    }

    public int ReadPixels(Rectangle area, byte[] buffer, int bufferIndex, byte[] outBuffer, int outIndex)
    {
        if (!initialized)
        {
            throw new FrameworkException(StringTable.DecodeString(2109577723));
        }

        if (buffer == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109577477));
        }

        // This rejects a negative bufferIndex and any index at or beyond the end, so at least one
        // input byte is available.
        if (buffer.Length - bufferIndex <= 0 || buffer.Length - bufferIndex > buffer.Length)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109577520), StringTable.DecodeString(2109577535));
        }

        if (outBuffer == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109577560));
        }

        // Unlike the input check, this one allows outIndex to equal the length. Real capacity is
        // checked once the byte count is known.
        if (outBuffer.Length - outIndex < 0 || outBuffer.Length - outIndex > outBuffer.Length)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109577543), StringTable.DecodeString(2109577586));
        }

        int written = 0;
        int height;
        int width;
        int startBit;
        int bytesPerRow;
        int left;
        int areaLeft;
        int rowOffset;
        int columnOffset;
        int sourceIndex;
        string message;
        // Only the part of the area inside the bounds is converted. An empty intersection returns
        // 0 and writes nothing.
        Rectangle visible = Rectangle.Intersect(bounds, area);
        width = visible.Width;
        height = visible.Height;
        left = visible.Left;
        areaLeft = area.Left;
        if (width > 0 && height > 0)
        {
            startBit = left * targetBitsPerPixel;
            rowOffset = (visible.Top - area.Top) * rowStride;
            // The offset is measured from the area's left edge in output-format bytes. For
            // example, area.Left 0 and visible.Left 3 at 8 bits give startBit 24 and an offset of
            // 3 bytes.
            columnOffset = startBit / 8 - areaLeft * targetBitsPerPixel / 8;
            sourceIndex = columnOffset + rowOffset + bufferIndex;
            bytesPerRow = this.CountBytesInRow(startBit, width, height);
            written = bytesPerRow * height;
            // The whole output size is checked before ConvertRow writes anything, so a short
            // output buffer throws with nothing written.
            if (outBuffer.Length - outIndex < written)
            {
                message = string.Format(StringTable.DecodeString(2109577366), written, outBuffer.Length - outIndex);
                throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109577418), message);
            }

            this.ConvertRow(buffer, sourceIndex, startBit, width, height, outBuffer, outIndex, bytesPerRow);
        }

        return written;
    }

    public int ReadPlanarPixels(Rectangle area, byte[][] buffers, int bufferIndex, byte[] outBuffer, int outIndex, int planeStride)
    {
        if (!initialized)
        {
            throw new FrameworkException(StringTable.DecodeString(2109577723));
        }

        if (buffers == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109577457));
        }

        if (buffers[0].Length - bufferIndex <= 0 || buffers[0].Length - bufferIndex > buffers[0].Length)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109577468), StringTable.DecodeString(2109577535));
        }

        if (outBuffer == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109577451));
        }

        if (outBuffer.Length - outIndex < 0 || outBuffer.Length - outIndex > outBuffer.Length)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109577238), StringTable.DecodeString(2109577586));
        }

        int height;
        int width;
        int startBit;
        int written = 0;
        int bytesPerRow;
        Rectangle visible = Rectangle.Intersect(bounds, area);
        width = visible.Width;
        height = visible.Height;
        int left = visible.Left;
        int areaLeft = area.Left;
        if (width > 0 && height > 0)
        {
            startBit = left * targetBitsPerPixel;
            int rowOffset = (visible.Top - area.Top) * rowStride;
            int columnOffset = startBit / 8 - areaLeft * targetBitsPerPixel / 8;
            int sourceIndex = columnOffset + rowOffset + bufferIndex;
            bytesPerRow = this.CountBytesInRow(startBit, width, height);
            // The byte count is worked out the same way as in ReadPixels and returned after the
            // planes have been interleaved and converted.
            written = bytesPerRow * height;
            this.ExpandGrayscaleRegion(visible, buffers, sourceIndex, startBit, width, height, outBuffer, outIndex, bytesPerRow, planeStride);
        }

        return written;
    }

    protected static IColorPalette ExpandPalette(IColorPalette palette, int bits)
    {
        // Pads a palette that is too small for the given bit depth up to 2^bits entries. For
        // example, 4 bits with 10 entries gives 16 entries, and entries 10 to 15 are 0 because new
        // int arrays start zeroed. A palette that is already large enough comes back as the same
        // instance.
        int entriesNeeded = (int)Math.Pow(2, bits);
        IColorPalette result = palette;
        if (palette.EntriesCount < entriesNeeded)
        {
            int[] entries = palette.Argb32Entries;
            int[] expanded = new int[entriesNeeded];
            Array.Copy(entries, 0, expanded, 0, entries.Length);
            result = new ColorPalette(expanded);
        }

        return result;
    }

    protected byte[] ConvertIndexed(IIndexedColorConverter converter, PixelDataFormat fromFormat, PixelDataFormat toFormat, int firstValue, int secondValue)
    {
        // The work is done by a method reached through EmbeddedResourceHost. It receives this
        // instance and every argument, and its result is cast to byte[].
        return (byte[])EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "WDuqt;c6KT", new object[] { this, converter, fromFormat, toFormat, firstValue, secondValue });
    }

    protected virtual void ExpandGrayscaleRegion(Rectangle area, byte[][] buffers, int startIndex, int startBit, int width, int height, byte[] outBuffer, int outIndex, int bytesPerRow, int planeStride)
    {
        int column;
        int channel;
        int planeIndex;
        int interleavedIndex;
        int row;
        int channels = targetFormat.ChannelsCount;
        // A temporary buffer of rowStride bytes per row is filled and then converted in place of
        // the planes.
        byte[] interleaved = new byte[rowStride * height];
        planeIndex = startIndex + area.Top * planeStride;
        interleavedIndex = startIndex;
        for (row = 0; row < height; row++)
        {
            int index = interleavedIndex;
            for (column = 0; column < width; column++)
            {
                for (channel = 0; channel < channels; channel++)
                {
                    // One byte per channel is taken from each plane in turn. With 3 channels and 2
                    // pixels, a row becomes c0[p], c1[p], c2[p], c0[p+1], c1[p+1], c2[p+1].
                    interleaved[index++] = buffers[channel][planeIndex + column];
                }
            }

            // Planes advance by planeStride per row, while the interleaved buffer advances by
            // rowStride.
            planeIndex += planeStride;
            interleavedIndex += rowStride;
        }

        this.ConvertRow(interleaved, startIndex, startBit, width, height, outBuffer, outIndex, bytesPerRow);
    }

    protected virtual void InitializeFormat()
    {
    }

    protected int CountBytesInRow(int startBit, int width, int height)
    {
        int count;
        int ratio;
        // startBit is an output-format bit offset. Dividing by the output depth gives the pixel
        // index, and multiplying by the input depth turns it into an input bit. For example,
        // startBit 24 at 8 output bits and 4 input bits gives pixel 3, which is input bit 12 and
        // byte 1.
        int sourceBit = (startBit / targetBitsPerPixel) * bitsPerPixel;
        int firstByte = sourceBit / 8;
        int lastByte = (sourceBit + (width * bitsPerPixel) - 1) / 8;
        count = lastByte - firstByte + 1;
        // A row that covers every byte from 0 to lastRowByteIndex, when more than one row is read,
        // uses the full stride, so the padding between rows is counted too.
        if (firstByte == 0 && lastByte == lastRowByteIndex && height > 1)
        {
            count = stride;
        }
        else
        {
            ratio = targetBitsPerPixel / bitsPerPixel;
            if (ratio > 1)
            {
                int lastTargetByte;
                int lastTargetBit = startBit + (width * targetBitsPerPixel) - 1;
                lastTargetByte = lastTargetBit / 8;
                // When the output is a whole multiple of the input depth, one byte is dropped if
                // the last output byte falls before the end of its group and is not the last
                // output byte of the bounds. For example, with ratio 2, startBit 24 and width 4,
                // the last output byte is 6. Since 6 % 2 = 0 is less than 1, the count drops from
                // 3 to 2 unless 6 is that last byte.
                if ((lastTargetByte % ratio) < ratio - 1 && lastTargetByte != lastTargetByteIndex)
                {
                    count--;
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Implementations write height rows of width pixels into destination, starting at
    /// destinationIndex. bytesPerRow comes from CountBytesInRow.
    /// </summary>
    abstract protected void ConvertRow(byte[] source, int sourceIndex, int startBit, int width, int height, byte[] destination, int destinationIndex, int bytesPerRow);
}
