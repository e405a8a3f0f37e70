/// <summary>
/// Maps 16-bit little-endian 5-5-5 pixels to palette indices and packs several indices into each
/// output byte. Each channel is first expanded to 0–255, then looked up as an opaque ARGB colour.
/// The indices are then filled from bit position startShift downward.
/// </summary>
internal sealed class Rgb555ToPaletteConverter : IndexedRowConverter2
{
    /// <summary>
    /// Holds the byte being filled. It is cleared after every flush, including at the end of each
    /// row.
    /// </summary>
    private byte rez;

    protected override void ConvertRowIndexed(byte[] inputArray, int srcIndex, int srcStride, int width, int height, byte[] dst,
        int dstIndex, int dstStride, int startShift)
    {
        int j, buf;
        for (j = 0; j < height; j++)
        {
            int ind = srcIndex + DestStride * j;
            int indDst = j * dstStride + dstIndex;
            int cleft = startShift;
            for (int x8 = 0; x8 < width; x8++)
            {
                int ofset = x8 * sourceBytesPerPixel;
                // Each pixel sits sourceBytesPerPixel bytes after the previous one and is read low
                // byte first.
                buf = inputArray[ind + ofset] | (inputArray[ind + ofset + 1] << 8);

                int red = (int)((((buf & 0x7c00) >> 10) * 8.225806451612904) + 0.5);
                int green = (int)((((buf & 0x3e0) >> 5) * 8.225806451612904) + 0.5);
                int blue = (int)(((buf & 0x1f) * 8.225806451612904) + 0.5);

                // For example, the 5-bit channels 31, 0, 16 expand to 255, 0, 132 and give
                // 0xFFFF0084.
                int col = ((unchecked((int)0xff000000)) | (red << 16) | (green << 8) | blue);
                int colorIndex = bitReader.GetNearestColorIndex(col);
                if (colorIndex > maxColorIndex)
                {
                    colorIndex = Threshold;
                }
                byte c = (byte)(colorIndex << cleft);
                rez |= c;
                cleft -= SourceBitsPerPixel;
                // The byte is written once its bits are used up or the row ends. The shift then
                // restarts at unusedBits, not at startShift.
                if (cleft < 0 || x8 + 1 == width)
                {
                    cleft = unusedBits;
                    dst[indDst++] = rez;
                    rez = 0;
                }
            }
        }
    }
}
