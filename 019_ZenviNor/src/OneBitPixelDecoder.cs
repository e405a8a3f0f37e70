/*
 * Expands one-bit-per-pixel rows into ARGB values through the palette, reading bits most
 * significant first and starting at r.X's offset within its byte. Each output row is r.Width ints
 * and each source row is rs bytes; without a palette it throws NotSupportedException.
 */
using System;

internal sealed class OneBitPixelDecoder : BitmapRenderer
{
    public override void __n79bafe6f645ec60b09ddf84a(int[] a, byte[] b, ZenviNor.Rectangle r, int rs)
    {
        if (GetPalette() == null)
        {
            throw new NotSupportedException(ResourceStrings2.GetString(-923689510));
        }
        int num = 0;
        while (num < r.Height)
        {
            int num2 = r.Width * num;
            int num3 = rs * num;
            int num4 = 0;
            int num5 = 0;
            int num6 = 0;
            int num7 = r.X % 8;
            while (num6 < r.Width)
            {
                num5 = num3 + (num6 + num7) / 8;
                // With r.X=3, column 0 reads byte 0 at shift 4; column 5 gives shift −1, corrected
                // to 7, in byte 1.
                num4 = 7 - num6 % 8 - num7;
                if (num4 < 0)
                {
                    num4 += 8;
                }
                int icoClrIdx = (b[num5] >> num4) & 1;
                int argb32Color = GetPalette().GetArgb32Color(icoClrIdx);
                a[num2 + num6] = argb32Color;
                num6++;
            }
            num++;
        }
    }
}
