/*
 * Converts packed samples into 32-bit ARGB integers and reverses alpha premultiplication. Per
 * sample the reader's KtiFd(source, ref offset) yields four bytes, the fourth being alpha. Zero
 * alpha gives 0; otherwise each of the first three bytes is scaled by 255/alpha, rounded and
 * capped at 255. The result is packed as alpha<<24 | byte0<<16 | byte1<<8 | byte2. Row start and
 * raw row bytes are handed straight to the same reader.
 */
using System.Runtime.CompilerServices;

internal sealed class Argb32Decoder : PackedBitmapReader
{
    private readonly double maxAlpha;
    private readonly ByteStreamReader reader;

    public Argb32Decoder(int width, int height, int bitDepth, ImageRegion region, ByteStreamReader reader)
        : base(width, height, bitDepth, region)
    {
        this.reader = reader;
        // Holds 2^n − 1, where n is the fourth entry of the reader's parameterless KtiFd result;
        // for example 8 gives 255.
        this.maxAlpha = (1 << reader.KtiFd()[3]) - 1;
    }

    protected override void UnpackSamples(object destination, ref int index, System.Collections.Generic.IList<byte> source, int offset, int row, int count)
    {
        int[] array = (int[])destination;
        for (int i = 0; i < count; i++)
        {
            byte[] array2 = this.reader.KtiFd(source, ref offset);
            byte b = array2[3];
            if (b == 0)
            {
                array[index++] = 0;
                continue;
            }

            // Example: alpha 128 gives a factor of about 1.992, so byte 100 becomes (int)(199.2 +
            // 0.5) = 199. A byte above alpha, such as 200, reaches 398 and is capped at 255 below.
            float num = (float)(int)byte.MaxValue / b;
            int num2 = (int)(array2[0] * num + 0.5f);
            int num3 = (int)(array2[1] * num + 0.5f);
            int num4 = (int)(array2[2] * num + 0.5f);
            if (num2 > byte.MaxValue)
            {
                num2 = byte.MaxValue;
            }

            if (num3 > byte.MaxValue)
            {
                num3 = byte.MaxValue;
            }

            if (num4 > byte.MaxValue)
            {
                num4 = byte.MaxValue;
            }

            if (b > byte.MaxValue)
            {
                b = byte.MaxValue;
            }

            // An alpha of 128 or more lands in the sign bit, so such pixels come out as negative
            // ints.
            int num5 = (b << 24) | (num2 << 16);
            int num6 = num3 << 8;
            int num7 = num4;
            array[index++] = num5 | num6 | num7;
        }
    }

    protected override void BeginRow()
    {
        this.reader.KtiFd();
    }

    protected override void UnpackRowBytes(System.Collections.Generic.IList<byte> source, int offset, int count, int row)
    {
        this.reader.KtiFd(source, offset, count, row);
    }
}
