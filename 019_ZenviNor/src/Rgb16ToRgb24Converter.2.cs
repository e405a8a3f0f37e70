/// <summary>
/// Expands rows of 2-byte pixels into 3-byte red, green, blue pixels, with one method for the 5-5-5
/// layout and one for 5-6-5.
/// </summary>
internal sealed class Rgb16ToRgb24Converter : Rgb16ConverterBase
{
    public Rgb16ToRgb24Converter()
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
            // byteOffset advances 2 bytes per pixel from the start of each row, and each row
            // starts at sourceOffset plus bdda bytes per row.
            int byteOffset = 0;
            for (int column = 0; column < width; ++column)
            {
                // Pixels are little-endian. Bytes 0x00, 0x7C give 0x7C00, so red 31 becomes 255
                // and green and blue stay 0.
                int pixel = (int) source[rowStart + byteOffset] | (int) source[rowStart + byteOffset + 1] << 8;
                byte red = (byte) (8.2258064516129039 * (double) ((pixel & 31744) >> 10) + 0.5);
                byte green = (byte) (8.2258064516129039 * (double) ((pixel & 992) >> 5) + 0.5);
                byte blue = (byte) (8.2258064516129039 * (double) (pixel & 31) + 0.5);
                destination[destinationIndex++] = red;
                destination[destinationIndex++] = green;
                destination[destinationIndex++] = blue;
                byteOffset += 2;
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
            int rowStart = sourceOffset + this.bdda * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            int byteOffset = 0;
            for (int column = 0; column < width; ++column)
            {
                // Same read for 5-6-5: bytes 0x00, 0xF8 give 0xF800, which here means red 255.
                int pixel = (int) source[rowStart + byteOffset] | (int) source[rowStart + byteOffset + 1] << 8;
                // Red sits in bits 11-15 here rather than 10-14.
                byte red = (byte) (8.2258064516129039 * (double) ((pixel & 63488) >> 11) + 0.5);
                // Green has six bits, so its scale is 255/63, and green 63 gives 255.
                byte green = (byte) (4.0476190476190474 * (double) ((pixel & 2016) >> 5) + 0.5);
                byte blue = (byte) (8.2258064516129039 * (double) (pixel & 31) + 0.5);
                destination[destinationIndex++] = red;
                destination[destinationIndex++] = green;
                destination[destinationIndex++] = blue;
                byteOffset += 2;
            }
        }
    }
}
