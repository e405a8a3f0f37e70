/// <summary>
/// Converts 32-bit pixels to packed palette indexes. Each pixel is read rowBytes apart within a row
/// that starts TargetStride bytes after the last. It is taken as blue, green, red and alpha, then
/// mapped by packer to its nearest color index; indexes above maxColorIndex become
/// fallbackColorIndex. Indexes are ORed into packedByte from startShift downward by BitsPerPixel.
/// The byte is written and cleared when the shift goes negative or the row ends, and the shift then
/// restarts at unusedBits.
/// </summary>
internal sealed class IndexedBitPacker : BitPackingTransform
{
    protected override void TransformBlock(byte[] source, int sourceOffset, int startBit, int columns, int rows, byte[] destination, int destOffset, int destStride, int startShift)
    {
        int position;
        for (int row = 0; row < rows; row++)
        {
            int shift, column, colorIndex, destPosition;

            int rowStart = sourceOffset + TargetStride * row;
            destPosition = row * destStride + destOffset;
            shift = startShift;
            for (column = 0; column < columns; column++)
            {
                position = column * rowBytes + rowStart;

                byte blue = source[position++], green = source[position++], red = source[position++];
                int argb = (source[position] << 24) | (red << 16) | (green << 8) | blue;
                colorIndex = packer.GetNearestColorIndex(argb);
                if (colorIndex > maxColorIndex)
                {
                    colorIndex = fallbackColorIndex;
                }

                byte bits = (byte)(colorIndex << shift);
                packedByte |= bits;
                shift -= BitsPerPixel;
                if (shift < 0 || column + 1 == columns)
                {
                    shift = unusedBits;
                    destination[destPosition++] = packedByte;
                    packedByte = 0;
                }
            }
        }
    }
}
