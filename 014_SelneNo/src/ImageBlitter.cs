/*
 * Copies a block of lines from a source list into a destination array and fills any part outside
 * the source with copies of the nearest edge values. BlitRegion clamps the offsets so that at
 * least one source line and one byte overlap. It then copies the real lines and repeats the first
 * and last available lines for lines outside the source. Finally it pads each line's leading and
 * trailing bytes from its first and last copied byte.
 */
using System.Collections.Generic;

internal static class ImageBlitter
{
    #region Public methods
    /// <summary>
    /// Copies a clipped region line by line and repeats the edge values into the clipped parts.
    /// </summary>
    public static void BlitRegion(byte[] destination, int sourceOffset, IList<byte> source, int destinationStride, int sourceStride, int lineLength, int lineCount, int offsetY, int offsetX, int sourceHeight, int sourceWidth)
    {
        int destinationOffset = 0;

        // Example: offsetX 5 with sourceWidth 3 moves sourceOffset back three lines and sets
        // offsetX to 2, which leaves the last source line as the only real one.
        if (offsetX >= sourceWidth)
        {
            sourceOffset += (sourceWidth - 1 - offsetX) * sourceStride;
            offsetX = sourceWidth - 1;
        }
        else if (offsetX <= -lineCount)
        {
            sourceOffset += (1 - lineCount - offsetX) * sourceStride;
            offsetX = 1 - lineCount;
        }

        if (offsetY >= sourceHeight)
        {
            sourceOffset += sourceHeight - 1 - offsetY;
            offsetY = sourceHeight - 1;
        }
        else if (offsetY <= -lineLength)
        {
            sourceOffset += 1 - lineLength - offsetY;
            offsetY = 1 - lineLength;
        }

        int skippedLines = MathUtils.Max(0, -offsetX);
        int leadLength = MathUtils.Max(0, -offsetY);
        int endLine = MathUtils.Min(lineCount, sourceWidth - offsetX);
        int trailStart = MathUtils.Min(lineLength, sourceHeight - offsetY);
        int copyLength = trailStart - leadLength;

        sourceOffset += skippedLines * sourceStride + leadLength;
        destinationOffset += leadLength;

        int line = 0;
        for (; line < skippedLines; line++)
        {
            ArrayCopier.CopyList<byte>(source, sourceOffset, destination, destinationOffset, copyLength);
            destinationOffset += destinationStride;
        }

        for (; line < endLine; line++)
        {
            ArrayCopier.CopyList<byte>(source, sourceOffset, destination, destinationOffset, copyLength);
            sourceOffset += sourceStride;
            destinationOffset += destinationStride;
        }

        sourceOffset -= sourceStride;
        for (; line < lineCount; line++)
        {
            ArrayCopier.CopyList<byte>(source, sourceOffset, destination, destinationOffset, copyLength);
            destinationOffset += destinationStride;
        }

        destinationOffset -= lineCount * destinationStride + leadLength;
        while (lineCount-- != 0)
        {
            int index = 0;
            for (; index < leadLength; index++)
            {
                destination[destinationOffset + index] = destination[destinationOffset + leadLength];
            }

            index = trailStart;
            for (; index < lineLength; index++)
            {
                destination[destinationOffset + index] = destination[destinationOffset + trailStart - 1];
            }

            destinationOffset += destinationStride;
        }
    }

    public static void ClearRegion(IList<byte> data, int offset, int size, int reserved)
    {
    }
    #endregion
}
