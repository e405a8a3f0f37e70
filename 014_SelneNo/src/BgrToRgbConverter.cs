/// <summary>
/// Swaps the byte order of 24-bit BGR rows to RGB.
/// </summary>
internal sealed class BgrToRgbConverter : PixelRowConverter3
{
  protected override void ProcessRows(byte[] source, int sourceOffset, int sourceStride, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
  {
    // Source rows start TargetStride bytes apart, while destination rows use destinationStride.
    int stride = TargetStride;

    for (int row = 0; row < height; row++)
    {
      int sourceIndex = sourceOffset + stride * row;
      int destinationIndex = row * destinationStride + destinationOffset;

      // Pixels are 3 bytes with no gap between them inside a row; for example, bytes {1, 2, 3} are
      // written as {3, 2, 1}.
      for (int x = 0; x < width; x++)
      {
        byte blue = source[sourceIndex++];
        byte green = source[sourceIndex++];
        byte red = source[sourceIndex++];

        destination[destinationIndex++] = red;
        destination[destinationIndex++] = green;
        destination[destinationIndex++] = blue;
      }
    }
  }
}
