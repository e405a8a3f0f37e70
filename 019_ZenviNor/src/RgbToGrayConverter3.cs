/// <summary>
/// Turns three bytes per pixel into two: a gray byte weighting the third source byte 0.2126, the
/// second 0.7152 and the first 0.0722, then 255. Bytes 10, 20, 30 give 21.
/// </summary>
internal sealed class RgbToGrayConverter3 : PixelFormatConverter
{
    protected override void ConvertPixels(byte[] src, int srcOff, int srcRowStride, int w, int h, byte[] dst, int dstOff, int dstRowStride)
    {
        int dp = 0;
        for (int y = 0; y < h; y++)
        {
            int sp = srcOff + DestStride * y;
            dp = dstOff + dstRowStride * y;
            for (int x = 0; x < w; ++x)
            {
                byte i0, i1, i2;
                i0 = src[sp++]; i1 = src[sp++]; i2 = src[sp++];
                dst[dp++] = (byte)(0.2126 * i2 + 0.7152 * i1 + 0.0722 * i0);
                dst[dp++] = 255;
            }
        }
    }
}
