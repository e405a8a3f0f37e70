/// <summary>
/// Drops the fourth byte of each four-byte pixel, copying the first three bytes in their original
/// order into a three-byte destination pixel. Source pixels sit at colIndex × 4 from the row start,
/// and rows step by the source stride and dstStride.
/// </summary>
internal sealed class RgbaDropAlphaConverter : RowConverterBase
{
    protected override void ConvertRows(
        byte[] srcBytes, int srcOffset, int srcBitOffset, int srcWidth, int srcHeight, byte[] dstBytes, int dstOffset,
        int dstStride)
    {
        int srcRow, dstRow;
        for (int rowIndex = 0; rowIndex < srcHeight; rowIndex++)
        {
            int localSrcChannel;
            srcRow = srcOffset + this._srcStrideInBytes * rowIndex;
            dstRow = rowIndex * dstStride + dstOffset;
            for (int colIndex = 0; colIndex < srcWidth; colIndex++)
            {
                localSrcChannel = colIndex * 4 + srcRow;
                dstBytes[dstRow++] = srcBytes[localSrcChannel];
                dstBytes[dstRow++] = srcBytes[localSrcChannel + 1];
                dstBytes[dstRow++] = srcBytes[localSrcChannel + 2];
            }
        }
    }
}
