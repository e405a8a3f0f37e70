/// <summary>
/// Expands luminance samples into three-byte pixels with neutral chroma.
/// </summary>
internal sealed class NeutralChromaConverter : RowConverterBase
{
    ///<inheritdoc/>
    protected override void ConvertPixels(byte[] inData, int inOffset, int inSize, int outWidth, int outHeight, byte[] outData, int outPosition, int outCount)
    {
        // Only the first byte of each two-byte input sample is used; both chroma bytes are the
        // neutral midpoint 128. Rows are read at inOffset and the input row stride and written at
        // outPosition and outCount.
        for (int y = 0; y < outHeight; y++)
        {
            int inputIndex = inOffset + this.inputStride * y;
            int dataIndex = y * outCount + outPosition;
            for (int x = 0; x < outWidth; x++)
            {
                outData[dataIndex++] = inData[inputIndex];
                outData[dataIndex++] = 128;
                outData[dataIndex++] = 128;
                inputIndex += 2;
            }
        }
    }
}
