/// <summary>
/// Converts 16-bit gray rows to 15-bit RGB pixels.
/// </summary>
internal sealed class Rgb555Converter : PixelConverterBase
{
    /// <summary>
    /// The divider mapping a byte value to five bits.
    /// </summary>
    private const double FiveBitDivider = 8.225806451612904;

    public Rgb555Converter()
    {
    }

    protected override void ConvertRow(byte[] source, int sourceOffset, int unused, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < rows; row++)
        {
            int sourceRowStart = sourceOffset + rowStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte gray = source[x * 2 + sourceRowStart];
                int channel = 31 & (int)(gray / FiveBitDivider + 0.5);
                int packed = channel | channel << 5 | channel << 10;
                destination[destinationIndex++] = (byte)packed;
                destination[destinationIndex++] = (byte)((packed & 0xFF00) >> 8);
            }
        }
    }
}
