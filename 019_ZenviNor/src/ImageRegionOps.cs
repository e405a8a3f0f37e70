/*
 * Copies a block of bytes out of a source image into a destination buffer, filling every block
 * position that falls outside the image with the nearest edge value. The block may lie partly or
 * wholly beyond the image; it is first clamped so at least one row and column overlap, then the
 * overlapping columns are copied row by row, and finally each row is widened leftward and
 * rightward.
 */
using System.Collections.Generic;

internal static class ImageRegionOps
{
    public static void CopyWithEdgeExtension(
        byte[] destination,
        int sourceOffset,
        IList<byte> source,
        int destinationStride,
        int sourceStride,
        int blockWidth,
        int blockHeight,
        int x,
        int y,
        int imageWidth,
        int imageHeight)
    {
        int destinationOffset = 0;

        if (y >= imageHeight)
        {
            // A block starting below the image is moved up so its first row is the image's last;
            // with imageHeight 8 and y 10, the source moves back 3 rows and y becomes 7.
            sourceOffset += (imageHeight - 1 - y) * sourceStride;
            y = imageHeight - 1;
        }
        else if (y <= -blockHeight)
        {
            // A block wholly above the image is moved down so only its last row overlaps row 0;
            // with blockHeight 4 and y -6, the source moves 3 rows forward and y becomes -3.
            sourceOffset += (1 - blockHeight - y) * sourceStride;
            y = 1 - blockHeight;
        }

        if (x >= imageWidth)
        {
            // The same clamping as for rows, applied to columns.
            sourceOffset += imageWidth - 1 - x;
            x = imageWidth - 1;
        }
        else if (x <= -blockWidth)
        {
            sourceOffset += 1 - blockWidth - x;
            x = 1 - blockWidth;
        }

        // With y -2, blockHeight 4 and imageHeight 8, firstRow is 2 and lastRow is 4, so two rows
        // repeat the top image row and two are copied.
        int firstRow = MathUtil3.Max(0, -y);
        int firstColumn = MathUtil3.Max(0, -x);
        int lastRow = MathUtil3.Min(blockHeight, imageHeight - y);
        int lastColumn = MathUtil3.Min(blockWidth, imageWidth - x);
        int rowLength = lastColumn - firstColumn;

        // Points the source at the first image byte inside the block and the destination at the
        // first copied column.
        sourceOffset += firstRow * sourceStride + firstColumn;
        destinationOffset += firstColumn;

        int row = 0;

        // Rows above the image repeat its first row.
        for (; row < firstRow; row++)
        {
            // The source offset is not advanced, so the same first image row fills each of these
            // rows.
            MemoryUtility.CopyList<byte>(source, sourceOffset, destination, destinationOffset, rowLength);
            destinationOffset += destinationStride;
        }

        for (; row < lastRow; row++)
        {
            MemoryUtility.CopyList<byte>(source, sourceOffset, destination, destinationOffset, rowLength);
            sourceOffset += sourceStride;
            destinationOffset += destinationStride;
        }

        // Rows below the image repeat its last row.
        sourceOffset -= sourceStride;
        // The stride subtracted above points back at the last copied row, which fills the
        // remaining rows.
        for (; row < blockHeight; row++)
        {
            MemoryUtility.CopyList<byte>(source, sourceOffset, destination, destinationOffset, rowLength);
            destinationOffset += destinationStride;
        }

        // Extend every row to the left and right edges of the block.
        destinationOffset -= blockHeight * destinationStride + firstColumn;
        // The destination is back at column 0 of the block's first row; the loop consumes
        // blockHeight, which is not read again.
        while (blockHeight-- != 0)
        {
            for (int column = 0; column < firstColumn; column++)
            {
                // Left padding repeats the first copied value of the row; right padding repeats
                // the last.
                destination[destinationOffset + column] = destination[destinationOffset + firstColumn];
            }

            for (int column = lastColumn; column < blockWidth; column++)
            {
                destination[destinationOffset + column] = destination[destinationOffset + lastColumn - 1];
            }

            destinationOffset += destinationStride;
        }
    }

    public static void ClearBuffer(IList<byte> buffer, int offset, int stride, int height)
    {
    }
}
