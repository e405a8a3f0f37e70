using System;

/// <summary>
/// Converts 32-bit floating-point samples into bytes.
/// </summary>
internal sealed class SingleChannelConverter : RowConverterBase
{
    ///<inheritdoc/>
    protected override void ConvertPixels(byte[] inData, int inOffset, int inSize, int outWidth, int outHeight, byte[] outData, int outPosition, int outCount)
    {
        // Rows are read at inOffset and the input row stride and written at outPosition and
        // outCount, one byte for each 4-byte float.
        for (int y = 0; y < outHeight; y++)
        {
            int inputIndex = inOffset + this.inputStride * y;
            int dataIndex = y * outCount + outPosition;
            for (int x = 0; x < outWidth; x++)
            {
                // The cast truncates each float and keeps the low 8 bits of the integer part.
                outData[dataIndex++] = (byte)BitConverter.ToSingle(inData, inputIndex);

                inputIndex += 4;
            }
        }
    }
}
