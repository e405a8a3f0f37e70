/*
 * Turns three-byte pixels into two-byte gray-plus-alpha pixels. The channels are weighted into one
 * gray byte and an alpha of 255 follows, so each destination row needs 2 × width bytes. Rows are
 * found through dcig in the source and destinationStride in the destination.
 */
namespace SelneNo
{
    /// <summary>
    /// Converts 24-bit pixels to grayscale with an opaque alpha channel.
    /// </summary>    
    internal sealed class RgbToGrayscaleAlphaConverter : PixelConverter2
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="RgbToGrayscaleAlphaConverter"/> class.
        /// </summary>
        public RgbToGrayscaleAlphaConverter()
        {
        }

        protected override void ConvertRow14(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
        {
            for (int row = 0; row < height; row++)
            {
                int sourceIndex;
                int column;
                int rowStart = sourceOffset + dcig * row;
                int destinationIndex = (row * destinationStride) + destinationOffset;
                sourceIndex = rowStart;
                for (column = 0; column < width; column++)
                {
                    var blue = source[sourceIndex++];
                    var green = source[sourceIndex++];
                    var red = source[sourceIndex++];
                    // The third byte gets the weight 0.2126 and the first gets 0.0722. The cast
                    // truncates, so a pixel 0, 0, 255 stores 54 followed by 255.
                    destination[destinationIndex++] = (byte)(red * 0.2126 + green * 0.7152 + blue * 0.0722);
                    destination[destinationIndex++] = 255;
                }
            }
        }
    }
}
