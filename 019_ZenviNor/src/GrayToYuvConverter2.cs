internal sealed class GrayToYuvConverter2 : PixelFormatConverter
{
    protected override void ConvertPixels(byte[] src, int srcOff, int srcRowStride, int w, int h, byte[] dst, int dstOff, int dstRowStride)
    {
        int dp = 0;
        // Walks the whole source array two bytes at a time and ignores the offset, stride and size
        // arguments, so dst needs room for 3 bytes per 2 source bytes.
        for (int sp = 0; sp < src.Length;)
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
