/// <summary>
/// Unpacks pixels of four 16-bit samples each, in the given byte order, into one long per pixel.
/// The fourth sample is alpha. When alpha is nonzero, the other three are multiplied by 65535 /
/// alpha, rounded and capped at 0xFFFF. When alpha is zero, they are kept as read. The result holds
/// alpha in bits 48 to 63 and the first, second and third samples below it, 16 bits each. For
/// example, alpha 32768 and sample 16384 give 16384 * 65535 / 32768 + 0.5 = 32768. Each call writes
/// height pixels at data[n], advancing n and moving offset by bitsPerPixel / 8 per pixel.
/// </summary>
internal sealed class Rgba64SampleReader : PackedBitmapReader
{
    private readonly int pixelByteSize;
    private readonly bool islittleEndian;
    public Rgba64SampleReader(int bitsPerPixel, int width, int byteOrFill, ImageRegion plate, ByteOrder order) : base(bitsPerPixel, width, byteOrFill, plate)
    {
        pixelByteSize = bitsPerPixel / 8;
        islittleEndian = order == ByteOrder.LittleEndian;
    }
    protected override void UnpackSamples(object data, ref int n, System.Collections.Generic.IList<byte> source, int offset, int scanline, int height)
    {
        int i, j;
        int r1, g1, b1;
        int d1, x1;
        int h4;
        int hAlpha;
        float scale;


        long[] t = (long[])data;
        bool littleEndian = islittleEndian;

        for (j = 0; j < height; j++)
        {
            if (littleEndian)
            {
                h4 = (source[offset + 1] << 8) | source[offset];
                r1 = (source[offset + 3] << 8) | source[offset + 2];
                g1 = (source[offset + 5] << 8) | source[offset + 4];
                i = (source[offset + 7] << 8) | source[offset + 6];
            }
            else
            {
                h4 = (source[offset] << 8) | source[offset + 1];
                r1 = (source[offset + 2] << 8) | source[offset + 3];
                g1 = (source[offset + 4] << 8) | source[offset + 5];
                i = (source[offset + 6] << 8) | source[offset + 7];

            }

            if (i != 0)
            {
                scale = 65535.0f / i;
                b1 = (int)(h4 * scale + 0.5);
                d1 = (int)(r1 * scale + 0.5);
                x1 = (int)(g1 * scale + 0.5);
            }
            else
            {
                b1 = h4;
                d1 = r1;
                x1 = g1;
            }

            hAlpha = i;
            if (b1 > 0xffff)
            {
                b1 = 0xffff;
            }
            if (d1 > 0xffff)
            {
                d1 = 0xffff;
            }
            if (x1 > 0xffff)
            {
                x1 = 0xffff;
            }

            var pVar = ((long)hAlpha << 48) | ((long)b1 << 32) | ((long)d1 << 16) | (long)x1;

            t[n++] = pVar;

            offset = offset + this.pixelByteSize;


        }


    }
}
