/*
 * Encodes pixels as 24-bit RGB, three bytes per pixel. Byte arrays are copied unchanged, while int
 * pixels are split into three bytes, most significant first, with the top byte dropped.
 */
using System;

/// <summary>
/// Represents Rgb24 image.
/// </summary>
internal sealed class PixelPacker24 : BitmapEncoderBase
{
    public PixelPacker24(ByteSink image)
    {
        this.bkp = image;
        this.bkq = PixelFormat2.GetRgb24();
    }

    /// <summary>
    /// Gets image type.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    protected override byte E2iFd()
    {
        return 3;
    }

    protected override void E2iFd(byte[] d, byte[] v)
    {
        // Array.Copy throws if v is shorter than d.
        System.Array.Copy(d, v, d.Length);
    }

    protected override void E2iFd(int[] d, int v, int c, byte[] t, int n = 0)
    {
        // Reads c ints from d starting at v and writes 3 * c bytes into t starting at n; e.g.
        // 0x12345678 yields 0x34, 0x56, 0x78.
        int num = n;
        int num2 = v;
        for (int i = 0; i < c; i++)
        {
            int num3 = d[num2++];
            t[num++] = (byte)(num3 >> 16);
            t[num++] = (byte)(num3 >> 8);
            t[num++] = (byte)num3;
        }
    }
}
