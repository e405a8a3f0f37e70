/// <summary>
/// Turns rows of little-endian 16-bit pixels into two-byte grey-plus-alpha output, reading red from
/// bits 10–14, green from 5–9 and blue from 0–4; bit 15 is ignored.
/// </summary>
internal sealed class Rgb565Converter : PixelConverter4
{
  public Rgb565Converter()
  {
  }

  protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
  {
    for (int row = 0; row < height; ++row)
    {
      // Input rows advance by the stride field u, output rows by destinationStride.
      int rowStart = sourceOffset + this.u * row;
      int target = row * destinationStride + destinationOffset;
      int byteOffset = 0;
      for (int column = 0; column < width; ++column)
      {
        int pixel = (int) source[rowStart + byteOffset] | (int) source[rowStart + byteOffset + 1] << 8;
        // Each 5-bit channel is scaled to 0–255 and rounded: 31 gives 31 × 8.2258 + 0.5 = 255.5,
        // truncated to 255, and 0 stays 0.
        byte red = (byte) (8.225806451612904 * (double) ((pixel & 31744) >> 10) + 0.5);
        byte green = (byte) (8.225806451612904 * (double) ((pixel & 992) >> 5) + 0.5);
        byte blue = (byte) (8.225806451612904 * (double) (pixel & 31) + 0.5);
        // Grey is a weighted sum of the channels, truncated to a byte. Alpha is always 255.
        destination[target++] = (byte) (0.2126 * (double) red + 0.7152 * (double) green + 0.0722 * (double) blue);
        destination[target++] = byte.MaxValue;
        byteOffset += 2;
      }
    }
  }
}
