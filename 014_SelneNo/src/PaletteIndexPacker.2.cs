/// <summary>
/// Maps four-byte pixels to nearest palette indices: blue, green and red, plus a fourth byte placed
/// in the color's top byte. The indices are packed high bits first, BitsPerPixel each. Pixels are
/// addressed with a stride of BytesPerPixel, and every row restarts at firstShift. Indices above
/// MaxIndex become DefaultIndex. The byte is flushed when the shift goes negative or at the row's
/// last pixel, so rows end byte-aligned, and writing resumes at InitialShift. CurrentByte carries
/// between calls.
/// </summary>
internal sealed class PaletteIndexPacker : IndexedConverter
{
    protected override void PackIndexed(byte[] source, int sourceOffset, int sourceLeft, int width, int height, byte[] destination, int destinationOffset, int destinationStride, int firstShift)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + SourceStride * row;
            int targetIndex = row * destinationStride + destinationOffset;
            int shift = firstShift;
            for (int pixel = 0; pixel < width; pixel++)
            {
                int sourceIndex = pixel * BytesPerPixel + rowStart;
                byte blue = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte red = source[sourceIndex++];
                int color = source[sourceIndex] << 24 | red << 16 | green << 8 | blue;
                int colorIndex = PaletteMatcher.GetNearestColorIndex(color);
                if (colorIndex > MaxIndex)
                {
                    colorIndex = DefaultIndex;
                }

                CurrentByte |= (byte)(colorIndex << shift);
                shift -= BitsPerPixel;
                if (shift < 0 || pixel + 1 == width)
                {
                    shift = InitialShift;
                    destination[targetIndex++] = CurrentByte;
                    CurrentByte = 0;
                }
            }
        }
    }
}
