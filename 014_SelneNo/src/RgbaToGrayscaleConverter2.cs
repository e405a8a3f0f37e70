/// <summary>
/// Reduces four-byte pixels, read as blue, green, red plus an ignored fourth byte, to one gray byte
/// each. The value is 0.2126·R + 0.7152·G + 0.0722·B truncated by the cast, so white stays 255 and
/// a pure green of 255 gives 182.
/// </summary>
internal sealed class RgbaToGrayscaleConverter2 : RowConverterBase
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
            localSrcChannel = srcRow;
            for (int colIndex = 0; colIndex < srcWidth; colIndex++)
            {
                byte blue = srcBytes[localSrcChannel++];
                byte green = srcBytes[localSrcChannel++];
                byte red = srcBytes[localSrcChannel++];
                localSrcChannel++;
                dstBytes[dstRow++] = (byte)((0.2126d * red) + (0.7152d * green) + (0.0722d * blue));
            }
        }
    }
}
