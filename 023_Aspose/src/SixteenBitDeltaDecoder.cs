/// <summary>
/// Decodes pixels stored as four 16-bit channel deltas by keeping running sums of red, green, blue
/// and alpha in fields across calls. DecodePixels adds each delta to its sum, undoes alpha
/// premultiplication, scales each channel to 8 bits and packs the result into an ARGB int.
/// AccumulateDeltas advances the sums in the same way without producing output. The sums persist
/// until ResetAccumulators zeroes them, so calls must follow source order.
/// </summary>
internal sealed class SixteenBitDeltaDecoder : PixelDecoderBase
{
    private readonly int bytesPerPixel;

    private readonly bool isLittleEndian;

    private int red;

    private int green;

    private int blue;

    private int alpha;

    public SixteenBitDeltaDecoder(int bitsPerPixel, int height, int stride, IntRect boundsRect, ByteOrder endian)
        : base(bitsPerPixel, height, stride, boundsRect)
    {
        // A 64-bit pixel gives a step of 8 bytes between pixels.
        bytesPerPixel = bitsPerPixel / 8;
        isLittleEndian = endian == ByteOrder.LittleEndian;
    }

    protected override void DecodePixels(object destination, ref int destinationIndex, byte[] source, int sourceIndex, int limit, int count)
    {
        int num = red;
        int num2 = green;
        int num3 = blue;
        int num4 = alpha;
        bool flag = isLittleEndian;
        // This factor is 255/65535, so a 16-bit value of 65535 scales to 255.
        float num5 = 0.0038910506f;
        int[] array = (int[])destination;
        for (int i = 0; i < count; i++)
        {
            int num6;
            int num7;
            int num8;
            int num9;
            if (flag)
            {
                // In little-endian order the second byte is the high byte, so bytes 0x34, 0x12
                // give 0x1234.
                num6 = (source[sourceIndex + 1] << 8) | source[sourceIndex];
                num7 = (source[sourceIndex + 3] << 8) | source[sourceIndex + 2];
                num8 = (source[sourceIndex + 5] << 8) | source[sourceIndex + 4];
                num9 = (source[sourceIndex + 7] << 8) | source[sourceIndex + 6];
            }
            else
            {
                num6 = (source[sourceIndex] << 8) | source[sourceIndex + 1];
                num7 = (source[sourceIndex + 2] << 8) | source[sourceIndex + 3];
                num8 = (source[sourceIndex + 4] << 8) | source[sourceIndex + 5];
                num9 = (source[sourceIndex + 6] << 8) | source[sourceIndex + 7];
            }

            // The sums wrap modulo 65536, so 0xFFFF plus a delta of 2 gives 1.
            num = unchecked(num + num6) & 0xFFFF;
            num2 = unchecked(num2 + num7) & 0xFFFF;
            num3 = unchecked(num3 + num8) & 0xFFFF;
            num4 = unchecked(num4 + num9) & 0xFFFF;
            int num10;
            int num11;
            int num12;
            // Divides the channels by alpha, scaled to 16 bits. With alpha 32768 the factor is
            // about 2, so red 16384 becomes about 32768; zero alpha skips the division.
            if (num4 != 0)
            {
                float num13 = (float)ushort.MaxValue / (float)num4;
                num10 = (int)((float)num * num13 + 0.5);
                num11 = (int)((float)num2 * num13 + 0.5);
                num12 = (int)((float)num3 * num13 + 0.5);
            }
            else
            {
                num10 = num;
                num11 = num2;
                num12 = num3;
            }

            num10 = (int)((float)num10 * num5 + 0.5f);
            num11 = (int)((float)num11 * num5 + 0.5f);
            num12 = (int)((float)num12 * num5 + 0.5f);
            int num14 = (int)((float)num4 * num5 + 0.5f);
            // The clamps matter when a channel exceeds alpha. For example, red 40000 with alpha
            // 20000 gives about 131070, which scales to about 510 and is cut to 255.
            if (num10 > 255)
            {
                num10 = 255;
            }

            if (num11 > 255)
            {
                num11 = 255;
            }

            if (num12 > 255)
            {
                num12 = 255;
            }

            if (num14 > 255)
            {
                num14 = 255;
            }

            // Alpha goes in the top byte, then red, green and blue.
            int num15 = (num14 << 24) | (num10 << 16) | (num11 << 8) | num12;
            array[destinationIndex++] = num15;
            sourceIndex += bytesPerPixel;
        }

        // Writes the sums back so the next call continues from this pixel.
        red = num;
        green = num2;
        blue = num3;
        alpha = num4;
    }

    /// <summary>
    /// Parses and sums exactly as DecodePixels does, so skipped pixels still keep later decoded
    /// values correct.
    /// </summary>
    protected override void AccumulateDeltas(byte[] source, int sourceIndex, int limit, int count)
    {
        int num = red;
        int num2 = green;
        int num3 = blue;
        int num4 = alpha;
        bool flag = isLittleEndian;
        for (int i = 0; i < count; i++)
        {
            int num5;
            int num6;
            int num7;
            int num8;
            if (flag)
            {
                num5 = (source[sourceIndex + 1] << 8) | source[sourceIndex];
                num6 = (source[sourceIndex + 3] << 8) | source[sourceIndex + 2];
                num7 = (source[sourceIndex + 5] << 8) | source[sourceIndex + 4];
                num8 = (source[sourceIndex + 7] << 8) | source[sourceIndex + 6];
            }
            else
            {
                num5 = (source[sourceIndex] << 8) | source[sourceIndex + 1];
                num6 = (source[sourceIndex + 2] << 8) | source[sourceIndex + 3];
                num7 = (source[sourceIndex + 4] << 8) | source[sourceIndex + 5];
                num8 = (source[sourceIndex + 6] << 8) | source[sourceIndex + 7];
            }

            num = unchecked(num + num5) & 0xFFFF;
            num2 = unchecked(num2 + num6) & 0xFFFF;
            num3 = unchecked(num3 + num7) & 0xFFFF;
            num4 = unchecked(num4 + num8) & 0xFFFF;
            sourceIndex += bytesPerPixel;
        }

        red = num;
        green = num2;
        blue = num3;
        alpha = num4;
    }

    protected override void ResetAccumulators()
    {
        alpha = 0;
        red = 0;
        green = 0;
        blue = 0;
    }
}
