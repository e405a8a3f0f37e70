/*
 * Copies rowCount rows of rowLength bytes unchanged; source rows start TargetStride bytes apart,
 * while destination rows are packed back to back.
 */
using System;

internal sealed class DirectConverter : PixelRowConverter3
{
    protected override void CopyBlocks(byte[] source, int sourceOffset, int width, int unused, int rowCount, byte[] destination, int destinationOffset,
        int rowLength)
    {
        for (int row = 0; row < rowCount; row++)
        {
            int sourceIndex = sourceOffset + TargetStride * row;
            int destinationIndex = row * rowLength + destinationOffset;
            Array.Copy(source, sourceIndex, destination, destinationIndex, rowLength);
        }
    }
}
