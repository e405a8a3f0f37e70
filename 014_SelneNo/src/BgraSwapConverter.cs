/// <summary>
/// Swaps the first and third bytes of each four-byte pixel and keeps the second and fourth in
/// place, so (10, 20, 30, 40) becomes (30, 20, 10, 40). Rows start at sourceIndex + row ×
/// SourceStride and destinationIndex + row × destinationStride, and bytes past width pixels in a
/// row are left untouched.
/// </summary>
internal sealed class BgraSwapConverter : RowConverterBase {
    protected override void SwapRedBlueWithAlpha(byte[] source, int sourceIndex, int startX, int width, int height, byte[] destination, int destinationIndex, int destinationStride) {
        for (int row = 0; row < height; row++) {
            int rowStart = sourceIndex + SourceStride * row;
            int target = row * destinationStride + destinationIndex;
            int position = rowStart;
            for (int column = 0; column < width; column++) {
                byte first = source[position++];
                byte second = source[position++];
                byte third = source[position++];
                byte alpha = source[position++];
                destination[target++] = third;
                destination[target++] = second;
                destination[target++] = first;
                destination[target++] = alpha;
            }
        }
    }
}
