/*
 * Reads two-byte 5-5-5 pixels and writes one gray byte for each. Each pixel is assembled low byte
 * first, and its three five-bit fields are widened to 0–255 and weighted into gray, while bit 15
 * is ignored. Rows are found through dcig in the source and destinationStride in the destination.
 */
namespace SelneNo
{
    /// <summary>
    /// Converts 16-bit RGB555 pixels to 8-bit grayscale.
    /// </summary>    
    internal sealed class Rgb555ToGrayscaleConverter : PixelConverter2
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="Rgb555ToGrayscaleConverter"/> class.
        /// </summary>
        public Rgb555ToGrayscaleConverter()
        {
        }

        protected override void ConvertRow5(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
        {
            for (int row = 0; row < height; row++)
            {
                int byteOffset, column, pixel;
                int rowStart = sourceOffset + dcig * row;
                int destinationIndex = (row * destinationStride) + destinationOffset;
                byteOffset = 0;
                for (column = 0; column < width; column++)
                {
                    pixel = source[rowStart + byteOffset] | (source[rowStart + byteOffset + 1] << 8);
                    // Bits 10–14 get the 0.2126 weight. A field of 31 gives 255.0 + 0.5, which
                    // truncates to 255, and a field of 0 gives 0.
                    byte red = (byte)((8.225806451612904 * ((pixel & 0x7C00) >> 10)) + 0.5);
                    byte green = (byte)((8.225806451612904 * ((pixel & 0x3E0) >> 5)) + 0.5);
                    byte blue = (byte)((8.225806451612904 * (pixel & 0x1F)) + 0.5);
                    destination[destinationIndex++] = (byte)(red * 0.2126 + green * 0.7152 + blue * 0.0722);
                    byteOffset += 2;
                }
            }
        }
    }
}
