/// <summary>
/// Expands two-byte gray pixels into three-byte pixels by copying the first byte of each source
/// pixel into all three output channels; the second source byte is skipped. Source rows step by the
/// source stride and destination rows by dstStride.
/// </summary>
internal sealed class GrayToRgbConverter : RowConverterBase
{
    protected override void ConvertRows(
        byte[] srcBytes, int srcOffset, int srcBitOffset, int srcWidth, int srcHeight, byte[] dstBytes, int dstOffset,
        int dstStride)
    {
        int dstRow;
        for (int rowIndex = 0; rowIndex < srcHeight; rowIndex++)
        {
            int localSrcChannel;
            int srcRow = srcOffset + this._srcStrideInBytes * rowIndex;
            dstRow = rowIndex * dstStride + dstOffset;
            for (int colIndex = 0; colIndex < srcWidth; colIndex++)
            {
                localSrcChannel = colIndex * 2 + srcRow;
                byte srcByte = srcBytes[localSrcChannel];
                dstBytes[dstRow++] = srcByte;
                dstBytes[dstRow++] = srcByte;
                dstBytes[dstRow++] = srcByte;
            }
        }
    }
}
