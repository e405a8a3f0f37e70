/// <summary>
/// Expands rows of 16-bit little-endian pixels into 3-byte red, green, blue output. Each row is
/// read from sourceOffset + SourceStride × row and written to destinationOffset + row ×
/// destinationStride. FilterForward reads a 5-5-5 layout (red in bits 10–14, green in 5–9, blue in
/// 0–4, bit 15 ignored); FilterInverse reads 5-6-5 (red in 11–15, green in 5–10, blue in 0–4). Each
/// field is scaled by 255/31 or 255/63 and rounded by adding 0.5 before the byte cast. A 5-bit 16
/// gives 131.61 + 0.5, stored as 132, 31 gives 255.5, stored as 255, and a 6-bit 32 becomes 130.
/// </summary>
internal sealed class Rgb16Decoder3 : ScanlineFilter
{
    private const double FiveBitScale = 8.225806451612904;

    private const double SixBitScale = 4.0476190476190474;

    protected override void FilterForward(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + SourceStride * row;
            int target = row * destinationStride + destinationOffset;
            int position = 0;
            for (int x = 0; x < width; x++)
            {
                int pixel = source[rowStart + position] | source[rowStart + position + 1] << 8;
                byte red = (byte)(FiveBitScale * ((pixel & 0x7C00) >> 10) + 0.5);
                byte green = (byte)(FiveBitScale * ((pixel & 0x03E0) >> 5) + 0.5);
                byte blue = (byte)(FiveBitScale * (pixel & 0x001F) + 0.5);
                destination[target++] = red;
                destination[target++] = green;
                destination[target++] = blue;
                position += 2;
            }
        }
    }

    protected override void FilterInverse(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + SourceStride * row;
            int target = row * destinationStride + destinationOffset;
            int position = 0;
            for (int x = 0; x < width; x++)
            {
                int pixel = source[rowStart + position] | source[rowStart + position + 1] << 8;
                byte red = (byte)(FiveBitScale * ((pixel & 0xF800) >> 11) + 0.5);
                byte green = (byte)(SixBitScale * ((pixel & 0x07E0) >> 5) + 0.5);
                byte blue = (byte)(FiveBitScale * (pixel & 0x001F) + 0.5);
                destination[target++] = red;
                destination[target++] = green;
                destination[target++] = blue;
                position += 2;
            }
        }
    }
}
