/*
 * Converts rows of four-byte pixels to one gray byte each. ConvertRow3 walks every row, finding it
 * in the source through dcig and in the destination through destinationStride. It weights three
 * channels into one value and skips the fourth byte of each pixel.
 */
namespace SelneNo
{
    /// <summary>
    /// Converts 32-bit BGR pixels to 8-bit grayscale.
    /// </summary>    
    internal sealed class Bgr32ToGrayscaleConverter : PixelConverter2
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="Bgr32ToGrayscaleConverter"/> class.
        /// </summary>
        public Bgr32ToGrayscaleConverter()
        {
        }

        protected override void ConvertRow3(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
        {
            for (int row = 0; row < height; row++)
            {
                int rowStart = sourceOffset + dcig * row;
                int destinationIndex = (row * destinationStride) + destinationOffset;
                int sourceIndex = rowStart;
                for (int column = 0; column < width; column++)
                {
                    var blue = source[sourceIndex++];
                    var green = source[sourceIndex++];
                    var red = source[sourceIndex++];
                    sourceIndex++;
                    // The weights apply to the third, second and first source bytes, and the cast
                    // truncates, so a pixel whose third byte is 255 and whose other two are 0
                    // gives 54.213 and stores 54.
                    destination[destinationIndex++] = (byte)(red * 0.2126 + green * 0.7152 + blue * 0.0722);
                }
            }
        }
    }
}
