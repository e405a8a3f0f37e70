using System;

/// <summary>
/// Converts 32-bit floating-point samples into bytes.
/// </summary>
internal sealed class SingleChannelConverter : RowConverterBase
{
    ///<inheritdoc/>
    protected override void ConvertPixels(byte[] inData, int inOffset, int inSize, int outWidth, int outHeight, byte[] outData, int outPosition, int outCount)
    {
        int dataIndex = 0;
        int inputIndex = 0;

        while (inputIndex <= inData.Length - 4 && dataIndex < outData.Length)
        {
            // The cast truncates each float and keeps the low 8 bits of the integer part; trailing
            // bytes short of 4 are dropped.
            outData[dataIndex++] = (byte)BitConverter.ToSingle(inData, inputIndex);

            inputIndex += 4;
        }
    }
}
