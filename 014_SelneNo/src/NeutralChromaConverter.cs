/// <summary>
/// Expands luminance samples into three-byte pixels with neutral chroma.
/// </summary>
internal sealed class NeutralChromaConverter : RowConverterBase
{
    ///<inheritdoc/>
    protected override void ConvertPixels(byte[] inData, int inOffset, int inSize, int outWidth, int outHeight, byte[] outData, int outPosition, int outCount)
    {
        int dataIndex = 0;
        int inputIndex = 0;

        // Only the first byte of each two-byte input sample is used; both chroma bytes are the
        // neutral midpoint 128.
        while (inputIndex < inData.Length && dataIndex <= outData.Length - 3)
        {
            outData[dataIndex++] = inData[inputIndex];
            outData[dataIndex++] = 128;
            outData[dataIndex++] = 128;
            inputIndex += 2;
        }
    }
}
