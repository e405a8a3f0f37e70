/// <summary>
/// Maps three-byte pixels to palette indices and packs several indices into each output byte. The
/// indices are filled from bit position startShift downward. A byte is flushed when the shift goes
/// negative or the row ends.
/// </summary>
internal sealed class Rgb24ToPaletteConverter : IndexedRowConverter2
{
    /// <summary>
    /// Holds the byte being filled. It is reset to zero after each flush, so every row starts from
    /// an empty byte.
    /// </summary>
    private byte rez;

    protected override void ConvertRowIndexed(byte[] inputArray, int srcIndex, int srcStride, int width, int height, byte[] dst,
        int dstIndex, int dstStride, int startShift)
    {
        int j, b;
        int red = 0, green = 0, blue = 0;
        int col;
        int cleft = 0;
        int indDst = 0;
        for (j = 0; j < height; j++)
        {
            int ind = srcIndex + DestStride * j;
            indDst = j * dstStride + dstIndex;
            cleft = startShift;
            int indTemp;
            for (b = 0; b < width; b++)
            {
                indTemp = ind;
                blue = inputArray[indTemp++];
                green = inputArray[indTemp++];
                red = inputArray[indTemp];
                // Builds an opaque ARGB value for the palette lookup. For example, red 0x12, green
                // 0x34 and blue 0x56 give 0xFF123456.
                col = unchecked((int)0xff000000) | (red << 16) | (green << 8) | blue;
                int colorIndex = bitReader.GetNearestColorIndex(col);
                // Any index the palette lookup returns above maxColorIndex is replaced by
                // Threshold.
                if (colorIndex > maxColorIndex)
                {
                    colorIndex = Threshold;
                }
                // The cast to byte drops any bits shifted past bit 7.
                byte c = (byte)(colorIndex << cleft);
                rez |= c;
                cleft -= SourceBitsPerPixel;
                // For example, with 4 bits per pixel and startShift 4, the first pixel fills bits
                // 4–7 and the second fills bits 0–3. The shift then reaches -4 and the byte is
                // written. A row ending mid-byte also writes the partial byte.
                if (cleft < 0 || b + 1 == width)
                {
                    cleft = unusedBits;
                    dst[indDst++] = rez;
                    rez = 0;
                }
                ind += sourceBytesPerPixel;
            }
        }
    }
}
