/*
 * Copies rows unchanged, stepping the source by its own stride and the destination by dstStride.
 */
using System;

internal sealed class CopyConverter : RowConverterBase
{
    protected override void ConvertRows(
        byte[] srcBytes, int srcOffset, int srcBitOffset, int srcWidth, int srcHeight, byte[] dstBytes, int dstOffset,
        int dstStride)
    {
        int srcRow, dstRow;
        for (int rowIndex = 0; rowIndex < srcHeight; rowIndex++)
        {
            srcRow = srcOffset + this._srcStrideInBytes * rowIndex;
            dstRow = rowIndex * dstStride + dstOffset;
            // Each copy takes a full dstStride bytes, so every source row needs at least that many
            // bytes from its start.
            Array.Copy(srcBytes, srcRow, dstBytes, dstRow, dstStride);
        }
    }
}
