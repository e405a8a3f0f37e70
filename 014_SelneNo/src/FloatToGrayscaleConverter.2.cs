using System;

/// <summary>
/// Each 4-byte float becomes one truncated byte followed by two 128 bytes.
/// </summary>
internal sealed class FloatToGrayscaleConverter : PixelConverterBase
{
    protected override void ConvertPixels(byte[] data, int offset, int bitOffset, int width, int scanLinesCount, byte[] unpackedData, int unpackedOffset, int rowStride)
    {
        int destinationPosition = 0;
        // Walks the whole data array, ignoring offset, width and row arguments; data length should
        // be a multiple of 4.
        for (int position = 0; position < data.Length; position += 4)
        {
            unpackedData[destinationPosition] = (byte)BitConverter.ToSingle(data, position);
            unpackedData[destinationPosition + 1] = 128;
            unpackedData[destinationPosition + 2] = 128;
            destinationPosition += 3;
        }
    }
}
