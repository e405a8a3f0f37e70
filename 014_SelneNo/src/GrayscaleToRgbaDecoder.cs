/// <summary>
/// Turns 2-byte grayscale samples into opaque 4-byte pixels. Only the first byte of each sample is
/// read and copied to red, green and blue, the second byte is skipped, and alpha is always 255. For
/// example, source bytes 90, 7 give 90, 90, 90, 255.
/// </summary>
internal sealed class GrayscaleToRgbaDecoder : PixelRowConverter3
{
    protected override void ConvertScanLine(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + TargetStride * row;
            int targetIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte gray = source[sourceIndex];
                destination[targetIndex++] = gray;
                destination[targetIndex++] = gray;
                destination[targetIndex++] = gray;
                destination[targetIndex++] = 255;
                sourceIndex += 2;
            }
        }
    }
}
