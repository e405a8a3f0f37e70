/*
 * Unpacks 4-bit pixel values into one byte each and passes them, with the other arguments
 * unchanged, to the wrapped IRenderOptions2. Each row starts on a fresh source byte, high nibble
 * first. Dark colour mode keeps the raw 0–15 value; otherwise the value is multiplied by 17 to
 * span 0–255.
 */
using System;
using ZenviNor;

internal sealed class FourBitUnpacker : IRenderOptions2
{
    private readonly bool isDarkColorMode;
    private readonly IRenderOptions2 inner;

    public FourBitUnpacker(bool isDarkColor, IRenderOptions2 decoderInternal)
    {
        isDarkColorMode = isDarkColor;
        inner = decoderInternal;
    }

    public void Process(ZenviNor.Rectangle bounds, byte[] colors, ZenviNor.Point bitmapOffset, ZenviNor.Point source)
    {
        Process(bounds, colors, bitmapOffset, source, null);
    }

    public void Process(ZenviNor.Rectangle bounds, byte[] colors, ZenviNor.Point bitmapOffset, ZenviNor.Point source, EntityAppearance maskedColor)
    {
        int i, j;
        byte[] arrayNew;
        int width = bounds.Width;
        bool isDarkColor = isDarkColorMode;
        arrayNew = new byte[colors.Length << 0x01];
        int colorOffset = 0;
        i = 0;
        for (int y = 0; y < bounds.Height; y++)
        {
            j = 0;
            int colorSet = 0;
            for (int x = 0; x < width; x++)
            {
                if (j <= 0)
                {
                    colorSet = colors[colorOffset++];
                    // j = 5 gives shift 4 (high nibble), then j = 1 gives shift 0 (low nibble),
                    // then j = -3 forces the next byte to be read.
                    j = 5;
                }
                int color = ((colorSet >> (j - 1)) & 0x0F);
                j -= 0x04;
                if (isDarkColor)
                {
                    arrayNew[i++] = (byte)color;
                }
                else
                {
                    arrayNew[i++] = (byte)System.Math.Floor(color * 17.0 + 0.5);
                }
            }
        }

        if (i < arrayNew.Length)
        {
            // Width 3, height 2 and four source bytes give 8 slots, of which 6 are written, so the
            // array is trimmed to 6.
            System.Array.Resize(ref arrayNew, i);
        }

        inner.Process(bounds, arrayNew, bitmapOffset, source, maskedColor);
    }
}
