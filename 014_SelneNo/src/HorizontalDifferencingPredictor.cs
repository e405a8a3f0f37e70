/*
 * Undoes horizontal differencing on 16-bit samples in place. Each two-byte value is read in the
 * TIFF byte order, added to a running ushort sum and replaced by that sum. The sum resets to 0
 * when a row starts and carries across CopyPixels calls in accumulator. Skipped pixels advance the
 * sum without writing. Addition wraps at 65536.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class HorizontalDifferencingPredictor : PackedPixelDecoder
{
    private readonly bool isLittleEndian;
    private ushort accumulator;

    public HorizontalDifferencingPredictor(int width, int bitsPerSample, int samplesPerPixel, Rectangle activeArea, TiffByteOrder byteOrder) : base(width, bitsPerSample, samplesPerPixel, activeArea)
    {
        isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
    }

    /// <summary>
    /// Example, little endian: bytes 10 00 then F5 FF give 16, then 16 + 65525 = 65541, which wraps
    /// to 5 and is written back as 05 00; startPos then advances by count.
    /// </summary>
    protected override void CopyPixels(ref int startPos, byte[] s, int offset, int p, int count)
    {
        ushort val = accumulator;
        if (isLittleEndian)
        {
            for (int i = 0; i < count; i++)
            {
                val = (ushort)(val + (s[offset] | (s[offset + 1] << 8)));
                s[offset] = (byte)val;
                s[offset + 1] = (byte)(val >> 8);
                offset += 2;
            }
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                val = (ushort)(val + (s[offset + 1] | (s[offset] << 8)));
                s[offset + 1] = (byte)val;
                s[offset] = (byte)(val >> 8);
                offset += 2;
            }
        }

        startPos = startPos + count;
        accumulator = val;

        return;
    }

    protected override void OnRowStart()
    {
        accumulator = 0;
        return;
    }

    /// <summary>
    /// Keeps the sum correct for pixels after a gap by adding the skipped values without changing
    /// data.
    /// </summary>
    protected override void OnPixelsSkipped(byte[] data, int offset, int predictor, int length)
    {
        ushort accum = accumulator;
        for (int i = 0; i < length; i++)
        {
            accum = (ushort)(accum + (isLittleEndian ? (data[offset] | (data[offset + 1] << 8)) : (data[offset + 1] | (data[offset] << 8))));
            offset += 2;
        }

        accumulator = accum;
    }
}
