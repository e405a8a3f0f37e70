/// <summary>
/// Expands 16-bit little-endian 5-5-5 pixels into 4-byte red, green, blue, alpha, with alpha always
/// 255 and bit 15 ignored. Each 5-bit field is scaled by 255/31 and rounded by adding 0.5 before
/// the byte cast, so 0 stays 0, 16 becomes 132 and 31 becomes 255. Rows start at sourceOffset +
/// TargetStride × row and destinationOffset + row × destinationStride.
/// </summary>
internal sealed class Rgb555ToRgbaDecoder : PixelRowConverter3
{
    private const double FiveBitScale = 8.225806451612904;

    protected override void ConvertScanLine(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + TargetStride * row;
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
                destination[target++] = 255;
                position += 2;
            }
        }
    }
}
