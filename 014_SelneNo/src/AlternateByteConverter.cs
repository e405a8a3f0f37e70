/// <summary>
/// Copies every second input byte to the output.
/// </summary>
internal sealed class AlternateByteConverter : RowConverterBase
{
    ///<inheritdoc/>
    protected override void ConvertPixels(byte[] inData, int inOffset, int inSize, int outWidth, int outHeight, byte[] outData, int outPosition, int outCount)
    {
        int dataIndex = 0;
        int inputIndex = 0;

        // Keeps bytes 0, 2, 4 and so on until either buffer runs out.
        while (inputIndex < inData.Length && dataIndex < outData.Length)
        {
            outData[dataIndex++] = inData[inputIndex];
            inputIndex += 2;
        }
    }
}
