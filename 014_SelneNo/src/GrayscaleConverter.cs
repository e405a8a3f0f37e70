/// <summary>
/// Converts count packed RGB integers, read from rgbPos onward, into luminance bytes written from
/// grayPos onward; the top byte of each integer is ignored.
/// </summary>
internal sealed class GrayscaleConverter : IBlockDecoder
{
    // RGB -> gray : luminance [0..255]
    // lightness = 0.2989 * R + 0.587 * G + 0.114 * B
    public void DecodeBlock(int width, int[] rgbData, int rgbPos, int count, byte[] grayData, int grayPos, int stride)
    {
        int rgb, r, g, b;

        for (int i = 0; i < count; i++)
        {
            rgb = rgbData[rgbPos++];
            r = (rgb >> 16) & 0xff;
            g = (rgb >> 8) & 0xff;
            b = rgb & 0xff;

            // Adding 0.5 rounds before the cast truncates; white gives 254.97 + 0.5, which is
            // stored as 255.
            byte l = (byte)((0.2989 * r) + (0.587 * g) + (0.114 * b) + 0.5);
            grayData[grayPos++] = l;
        }
    }
}
