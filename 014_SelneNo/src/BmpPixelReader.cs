/// <summary>
/// Turns raw 4-byte pixels into packed ARGB ints and can overwrite their alpha bytes in place. Both
/// methods test the same condition: cynn().yla() is 0 and ykn() is exactly a 40-byte
/// BitmapInfoHeader. When it holds, each pixel's fourth byte is ignored and alpha becomes 255;
/// otherwise that byte is kept as alpha.
/// </summary>
internal sealed class BmpPixelReader : BmpImageLoaderBase
{
    public override void FillArgb32Pixels(int[] tmp, byte[] pixels, SelneNo.Rectangle frame, int stride)
    {
        // pixels must hold 4 * count bytes and tmp must hold count entries, since both loops step
        // four bytes per pixel.
        int count = frame.Width * frame.Height;
        int num = 0;
        int num2 = 0;
        // The GetType() test rejects subclasses of BitmapInfoHeader. Source byte order is blue,
        // green, red, so bytes 0A 14 1E 7F give 0xFF1E140A here.
        if (cynn().yla() == 0 && cynn().ykn().GetType() == typeof(SelneNo.FileFormats.Bmp.BitmapInfoHeader) && cynn().ykn().HeaderSize == 40)
        {
            for (int i = 0; i < count; i++)
            {
                byte b = pixels[num++];
                byte b2 = pixels[num++];
                byte b3 = pixels[num++];
                num++;
                int num3 = unchecked((int)0xFF000000) | (b3 << 16) | (b2 << 8) | b;
                tmp[num2++] = num3;
            }
        }
        else
        {
            for (int j = 0; j < count; j++)
            {
                byte b4 = pixels[num++];
                byte b5 = pixels[num++];
                byte b6 = pixels[num++];
                int num4 = (pixels[num++] << 24) | (b6 << 16) | (b5 << 8) | b4;
                tmp[num2++] = num4;
            }
        }
    }

    public override void PrepareRawData(byte[] pixels)
    {
        // This test must match FillArgb32Pixels; it writes 255 at indexes 3, 7, 11 and so on, and
        // leaves any trailing partial pixel alone.
        if (cynn().yla() == 0 && cynn().ykn().GetType() == typeof(SelneNo.FileFormats.Bmp.BitmapInfoHeader) && cynn().ykn().HeaderSize == 40)
        {
            for (int i = 3; i < pixels.Length; i += 4)
            {
                pixels[i] = byte.MaxValue;
            }
        }
    }
}
