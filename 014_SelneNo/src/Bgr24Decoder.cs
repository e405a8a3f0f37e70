/// <summary>
/// Reorders 4-byte blue, green, red, extra pixels into 3-byte red, green, blue, dropping the fourth
/// byte. Rows start at sourceOffset + TargetStride × row and destinationOffset + row ×
/// destinationStride. For example, bytes 10, 20, 30, 255 become 30, 20, 10.
/// </summary>
internal sealed class Bgr24Decoder : PixelRowConverter3
{
    protected override void ConvertScanLine(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + TargetStride * row;
            int targetIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte blue = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte red = source[sourceIndex++];
                sourceIndex++;
                destination[targetIndex++] = red;
                destination[targetIndex++] = green;
                destination[targetIndex++] = blue;
            }
        }
    }
}
