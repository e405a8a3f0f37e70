/// <summary>
/// Converts 24-bit pixels to 32-bit pixels with an opaque alpha channel
/// </summary>
internal sealed class RgbToRgbaConverter2 : RowConverterBase
{
    /// <summary>
    /// Converts 24-bit pixels to 32-bit pixels with an opaque alpha channel
    /// </summary>
    /// <param name="srcBytes">The src bytes array of input data.</param>
    /// <param name="srcOffset">The src offset.</param>
    /// <param name="srcBitOffset">The src offset in bits.</param>
    /// <param name="srcWidth">The active source's width in pixels.</param>
    /// <param name="srcHeight">The source's height in pixels.</param>
    /// <param name="dstBytes">The destination pixels array.</param>
    /// <param name="dstOffset">The destination offset.</param>
    /// <param name="dstStride">The destination stride.</param>
    protected override void ConvertRows(
        byte[] srcBytes, int srcOffset, int srcBitOffset, int srcWidth, int srcHeight, byte[] dstBytes, int dstOffset,
        int dstStride)
    {
        for (int rowIndex = 0; rowIndex < srcHeight; rowIndex++)
        {
            int srcRow;
            int dstRow;

            srcRow = srcOffset + this._srcStrideInBytes * rowIndex;
            dstRow = rowIndex * dstStride + dstOffset;
            int localSrcChannel = srcRow;
            for (int colIndex = 0; colIndex < srcWidth; colIndex++)
            {
                dstBytes[dstRow++] = srcBytes[localSrcChannel++];
                dstBytes[dstRow++] = srcBytes[localSrcChannel++];
                dstBytes[dstRow++] = srcBytes[localSrcChannel++];
                dstBytes[dstRow++] = 255;
            }
        }
    }
}
