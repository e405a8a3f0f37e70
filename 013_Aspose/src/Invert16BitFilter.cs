/// <summary>
/// Inverts 16-bit samples in place by replacing each value v with 65535 - v. Bytes are read and
/// written in the configured byte order. Each pixel takes bitsPerPixel/8 bytes and holds half as
/// many samples. For example, 48 bits gives 6 bytes and 3 samples, and 24 bits gives 3 bytes and 1
/// sample, leaving the third byte untouched. Little-endian bytes 0x34,0x12 form 4660 and become
/// 60875, written back as 0xCB,0xED. After each call, processed grows by count.
/// </summary>
internal sealed class Invert16BitFilter : OffsetBase
{
    private readonly int bytesPerPixel;
    private readonly int samplesPerPixel;
    private readonly bool littleEndian;

    public Invert16BitFilter(int bitsPerPixel, int startOffset, int length, BlockRegion region, ByteOrder byteOrder)
        : base(bitsPerPixel, startOffset, length, region)
    {
        bytesPerPixel = bitsPerPixel / 8;
        littleEndian = byteOrder == ByteOrder.LittleEndian;
        samplesPerPixel = this.bytesPerPixel / 2;
    }

    protected override void InvertPixels(ref int processed, byte[] data, int offset, int length, int count)
    {
        int pixel;
        int sample;
        int value;
        if (littleEndian)
        {
            for (pixel = 0; pixel < count; pixel++)
            {
                sample = 0;
                for (; sample < samplesPerPixel; sample++)
                {
                    value = (ushort)((data[offset + 2 * sample + 1] << 8) | data[offset + 2 * sample]);
                    value = (ushort)(65535 - value);
                    data[offset + 2 * sample + 1] = (byte)(value >> 8);
                    data[offset + 2 * sample] = (byte)value;
                }
                offset += bytesPerPixel;
            }
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                sample = 0;
                for (; sample < samplesPerPixel; sample++)
                {
                    value = (ushort)((data[offset + 2 * sample] << 8) | data[offset + 2 * sample + 1]);
                    value = (ushort)(65535 - value);
                    data[offset + 2 * sample] = (byte)(value >> 8);
                    data[offset + 2 * sample + 1] = (byte)value;
                }
                offset += bytesPerPixel;
            }
        }
        processed += count;
    }
}
