/// <summary>
/// Copies the first three bytes of each four-byte pixel into a three-byte destination pixel and
/// drops the fourth. The bytes are read as blue, green, red and written back to the same positions,
/// so channel order is unchanged. The source advances four bytes and the destination three per
/// pixel.
/// </summary>
internal sealed class RgbaToBgrConverter : RowConverterBase
{
    protected override void ConvertRows(
        byte[] srcBytes, int srcOffset, int srcBitOffset, int srcWidth, int srcHeight, byte[] dstBytes, int dstOffset,
        int dstStride)
    {
        for (int rowIndex = 0; rowIndex < srcHeight; rowIndex++)
        {
            int dstRow;
            int rstRow = srcOffset + this._srcStrideInBytes * rowIndex;
            dstRow = rowIndex * dstStride + dstOffset;
            int localSrcChannel = rstRow;
            for (int colIndex = 0; colIndex < srcWidth; colIndex++)
            {
                byte blue = srcBytes[localSrcChannel];
                byte green = srcBytes[localSrcChannel + 1];
                byte red = srcBytes[localSrcChannel + 2];

                dstBytes[dstRow + 0] = blue;
                dstBytes[dstRow + 1] = green;
                dstBytes[dstRow + 2] = red;
                localSrcChannel += 4;
                dstRow += 3;
            }
        }
    }
}
