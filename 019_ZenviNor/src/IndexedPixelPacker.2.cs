/// <summary>
/// Packs 32-bit pixels into palette indices, several indices per byte.
/// </summary>
internal sealed class IndexedPixelPacker : PixelEncoderBase
{
    /// <summary>
    /// Maps each pixel to the nearest palette color and packs the indices row by row.
    /// </summary>
    protected override void PackPixelRows(byte[] source, int sourceOffset, int count, int width, int rows, byte[] destination, int destinationOffset, int destinationStride, int startShift)
    {
        // Converts each row of four-byte source pixels into palette indices and ORs them into the
        // field bshd, writing a destination byte whenever the shift drops below zero or the row
        // ends. Source rows advance by bvhn bytes and destination rows by destinationStride, so
        // every row starts on a fresh byte at startShift.
        int sourceIndex;
        for (int row = 0; row < rows; row++)
        {
            int shift; int column; int colorIndex; int destinationIndex;
            int rowStart = (sourceOffset) + (bvhn) * (row);
            destinationIndex = row * (destinationStride) + (destinationOffset);
            shift = (startShift);
            for (column = 0; column < (width); column++)
            {
                sourceIndex = (column * bslr) + (rowStart);
                byte b0 = source[sourceIndex++];
                byte b1 = source[sourceIndex++];
                byte b2 = source[sourceIndex++];
                byte b3 = source[sourceIndex];
                // The first byte read becomes the lowest eight bits.
                int argb = ((b3) << 24) | ((b2) << 16) | ((b1) << 8) | (b0);
                colorIndex = (bslo).GetNearestColorIndex(argb);

                // Indices above bsln are replaced with bvhx.
                if (colorIndex > bsln) {
                    colorIndex = bvhx;
                }

                byte packed = (byte)(colorIndex << shift);

                bshd |= (packed);

                shift -= (bvhj);

                // Flushing at the last column keeps a partly filled byte from spilling into the
                // next row; bshd is cleared so the next byte starts empty.
                if (shift < (0) || column + 1 == width)
                {
                    shift = (bslp);
                    destination[destinationIndex++] = (bshd);
                    bshd = 0;
                }
            }
        }
    }
}
