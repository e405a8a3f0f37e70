/// <summary>
/// Copies 4-byte pixels row by row, swapping the first and third bytes of each and leaving the
/// second and fourth in place, so B,G,R,A becomes R,G,B,A and the reverse. Source rows start
/// sourceStride apart and output rows destinationStride apart. Output bytes beyond width pixels are
/// not written.
/// </summary>
internal sealed class Bgra32Copier : PixelConverterBase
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
                byte fourth = source[position++];
                destination[target++] = third;
                destination[target++] = second;
                destination[target++] = first;
                destination[target++] = fourth;
            }
        }
    }
}
