/// <summary>
/// Expands 8-bit grayscale samples into opaque 32-bit ARGB pixels.
/// </summary>
[Tag]
internal sealed class GrayscaleRowExpander : IIntBlockWriter
{
    // Methods
    public void WriteIntBlock(int row, int[] pixelRow, int startIndex, int count, byte[] compressedData, int compressedDataOffset, int compressedDataLength)
    {
        for (int i = 0; i < count; i++)
        {
            byte value = compressedData[compressedDataOffset++];
            // Alpha is forced to 255 and the gray byte repeats into red, green and blue, so 0x80
            // becomes 0xFF808080.
            pixelRow[startIndex++] = unchecked((int)0xff000000) | ((value << 0x10) | (value << 8) | value);
        }
    }
}
