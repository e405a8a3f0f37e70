/*
 * Expands 4-bit palette indices into 32-bit ARGB values for a rectangle: each source byte holds
 * two pixels, high nibble first, and each index is looked up in the palette. Source rows are
 * sourceLineSize bytes apart, while target rows are packed at rectangle.Width entries each.
 */
using System;
using ZenviNor;

internal sealed class FourBitPixelDecoder : BitmapRenderer
{
    [System.Runtime.CompilerServices.SpecialName]
    public override bool GetIsEmpty()
    {
        return false;
    }

    public override void __n79bafe6f645ec60b09ddf84a(int[] targetColors, byte[] sourceData, Rectangle rectangle, int sourceLineSize)
    {
        if (this.GetPalette() == null)
            throw new NotSupportedException(ResourceStrings2.GetString(-923689510));
        for (int y = 0; y < rectangle.Height; y++)
        {
            int targetIndex = rectangle.Width * y;
            int sourceIndex = sourceLineSize * y;

            int x = 0;
            int sourceSubIndex = 0;
            int shift = 0;
            int initialShift = rectangle.X % 2;

            for (; x < rectangle.Width; x++)
            {
                // For an even rectangle.X the first pixel takes the high nibble (shift 4). For an
                // odd X it takes the low nibble (shift 0); the next pixel, at x = 1, gives -4,
                // corrected to 4, and reads the byte at index (1 + 1) / 2 = 1.
                shift = (1 - x % 2 - initialShift) * 4;
                if (shift < 0)
                    shift += 8;
                // The source row begins at the byte that holds rectangle.X, so the byte index
                // counts the odd start, as OneBitPixelDecoder counts its bit offset.
                sourceSubIndex = (x + initialShift) / 2;

                int clutIndex = (sourceData[sourceIndex + sourceSubIndex] >> shift) & 15;

                targetColors[targetIndex + x] = this.GetPalette().GetArgb32Color(clutIndex);
            }
        }
    }
}
