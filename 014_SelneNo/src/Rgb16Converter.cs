/// <summary>
/// Both directions read little-endian 16-bit pixels and write three bytes per pixel, in the order
/// B, G, R. FilterForward reads 5-5-5 fields, with red in bits 10-14 and bit 15 ignored.
/// FilterInverse reads 5-6-5 fields, with red in bits 11-15 and green in bits 5-10. Each field is
/// scaled to 0..255 and rounded by adding 0.5 before truncation. A 5-bit value of 16 gives 131.6 +
/// 0.5, so 132, and a 6-bit value of 32 gives 129.5 + 0.5, so 130.
/// </summary>
internal sealed class Rgb16Converter : ScanlineFilter
{
    protected override void FilterForward(byte[] sourceArray, int sourceIndex, int stripesCount, int stripeWidth, int stripeHeight, byte[] destArray, int destIndex, int stripeSize)
    {
        int find;
        int i, j;
        for (j = 0; j < stripeHeight; j++)
        {
            int sindex = sourceIndex + TargetStride * j;
            find = j * stripeSize + destIndex;
            for (i = 0; i < stripeWidth; i++)
            {
                int p = i * 2;
                int pixel = sourceArray[sindex + p] | sourceArray[sindex + p + 1] << 8;
                byte r = (byte)(255.0 / 31 * ((pixel & 0x7C00) >> 10) + 0.5);
                byte g = (byte)(255.0 / 31 * ((pixel & 0x3E0) >> 5) + 0.5);
                byte b = (byte)(255.0 / 31 * (pixel & 0x1F) + 0.5);

                destArray[find++] = b;
                destArray[find++] = g;
                destArray[find++] = r;
            }
        }
    }
    protected override void FilterInverse(byte[] sourceArray, int sourceIndex, int stripesCount, int stripeWidth, int stripeHeight, byte[] destArray, int destIndex, int stripeSize)
    {
        int find;
        int i, j;
        for (j = 0; j < stripeHeight; j++)
        {
            int sindex = sourceIndex + TargetStride * j;
            find = j * stripeSize + destIndex;
            for (i = 0; i < stripeWidth; i++)
            {
                int p = i * 2;
                int pixel = sourceArray[sindex + p] | sourceArray[sindex + p + 1] << 8;
                byte r = (byte)(255.0 / 31 * ((pixel & 0xF800) >> 11) + 0.5);
                byte g = (byte)(255.0 / 63 * ((pixel & 0x7E0) >> 5) + 0.5);
                byte b = (byte)(255.0 / 31 * (pixel & 0x1F) + 0.5);

                destArray[find++] = b;
                destArray[find++] = g;
                destArray[find++] = r;
            }
        }
    }
}
