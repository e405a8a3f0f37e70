internal sealed class GrayToYuvConverter2 : PixelFormatConverter
{
    protected override void ConvertPixels(byte[] src, int srcOff, int srcRowStride, int w, int h, byte[] dst, int dstOff, int dstRowStride)
    {
        // Walks each row two bytes at a time from srcOff and the source row length DestStride, and
        // writes 3 bytes per pixel at dstOff and dstRowStride.
        for (int y = 0; y < h; y++)
        {
            int dp = y * dstRowStride + dstOff;
            int sp = srcOff + DestStride * y;
            for (int x = 0; x < w; x++)
            {
                dst[dp] = src[sp];
                // Chroma 128 is the neutral midpoint, so the output stays gray.
                dst[dp + 1] = 128;
                dst[dp + 2] = 128;
                dp += 3;
                sp += 2;
            }
        }
    }

}
