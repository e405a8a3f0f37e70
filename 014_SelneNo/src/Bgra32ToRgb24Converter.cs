/// <summary>
/// Turns 4-byte pixels into 3-byte pixels, row by row. The first three source bytes are written in
/// reverse order and the fourth is skipped, so B,G,R,A becomes R,G,B. Source rows advance by
/// sourceStride, output rows by destinationStride, and width pixels are written per row.
/// </summary>
internal sealed class Bgra32ToRgb24Converter : PixelConverterBase
{
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int y = 0; y < height; y++)
        {
            int target = y * destinationStride + destinationOffset;
            int position = sourceOffset + sourceStride * y;
            for (int x = 0; x < width; x++)
            {
                byte first = source[position++];
                byte second = source[position++];
                byte third = source[position++];
                position++;
                destination[target++] = third;
                destination[target++] = second;
                destination[target++] = first;
            }
        }
    }
}
