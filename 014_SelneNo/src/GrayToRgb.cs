/// <summary>
/// Expands one gray byte per pixel into three identical bytes with no alpha byte. Source rows
/// advance by SourceStride and destination rows by destinationStride.
/// </summary>
internal sealed class GrayToRgb : PixelConverter
{
    protected override void ConvertBytes(byte[] source, int sourceOffset, int sourceLeft, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + SourceStride * row;
            int targetIndex = row * destinationStride + destinationOffset;
            for (int pixel = 0; pixel < width; pixel++)
            {
                byte gray = source[pixel + rowStart];
                destination[targetIndex++] = gray;
                destination[targetIndex++] = gray;
                destination[targetIndex++] = gray;
            }
        }
    }
}
