/// <summary>
/// Expands rows of 2-byte pixels into 4-byte blue, green, red, alpha pixels with alpha fixed at
/// 255. One method decodes the 5-5-5 layout and the other the 5-6-5 layout.
/// </summary>
internal sealed class Rgb16ToBgra32Converter : Rgb16ConverterBase
{
    public Rgb16ToBgra32Converter()
    {
    }

    protected override void ConvertRgb555Rows(
      byte[] source,
      int sourceOffset,
      int startBit,
      int width,
      int height,
      byte[] destination,
      int destinationOffset,
      int destinationStride)
    {
        for (int row = 0; row < height; ++row)
        {
            int rowStart = sourceOffset + this.bdda * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; ++column)
            {
                int byteOffset = column * 2;
                // Each pixel is read little-endian from two bytes, column * 2 bytes into the row.
                int pixel = (int) source[rowStart + byteOffset] | (int) source[rowStart + byteOffset + 1] << 8;
                // Fields are scaled by 255/31 and rounded. Bytes 0x1F, 0x7C make 0x7C1F, giving
                // red 255, green 0 and blue 255, so the output bytes are 255, 0, 255, 255.
                byte red = (byte) (8.2258064516129039 * (double) ((pixel & 31744) >> 10) + 0.5);
                byte green = (byte) (8.2258064516129039 * (double) ((pixel & 992) >> 5) + 0.5);
                byte blue = (byte) (8.2258064516129039 * (double) (pixel & 31) + 0.5);
                destination[destinationIndex++] = blue;
                destination[destinationIndex++] = green;
                destination[destinationIndex++] = red;
                destination[destinationIndex++] = (byte) 255;
            }
        }
    }

    protected override void ConvertRgb565Rows(
      byte[] source,
      int sourceOffset,
      int startBit,
      int width,
      int height,
      byte[] destination,
      int destinationOffset,
      int destinationStride)
    {
        for (int row = 0; row < height; ++row)
        {
            // Source rows are bdda bytes apart and destination rows destinationStride bytes apart.
            int rowStart = sourceOffset + this.bdda * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; ++column)
            {
                int byteOffset = column * 2;
                int pixel = (int) source[rowStart + byteOffset] | (int) source[rowStart + byteOffset + 1] << 8;
                // In 5-6-5, red (bits 11-15) and blue (bits 0-4) are scaled by 255/31, and six-bit
                // green by 255/63. Pixel 0xFFFF gives 255 for every channel.
                byte red = (byte) (8.2258064516129039 * (double) ((pixel & 63488) >> 11) + 0.5);
                byte green = (byte) (4.0476190476190474 * (double) ((pixel & 2016) >> 5) + 0.5);
                byte blue = (byte) (8.2258064516129039 * (double) (pixel & 31) + 0.5);
                destination[destinationIndex++] = blue;
                destination[destinationIndex++] = green;
                destination[destinationIndex++] = red;
                destination[destinationIndex++] = (byte) 255;
            }
        }
    }
}
