/*
 * Turns three-byte pixels into four-byte pixels by reversing the three channel bytes and appending
 * an alpha byte of 255. Rows are found on their own in both buffers, through dcig in the source
 * and destinationStride in the destination, so each destination row needs room for 4 × width
 * bytes.
 */
namespace SelneNo
{
    /// <summary>
    /// Converts 24-bit BGR pixels to 32-bit RGBA with an opaque alpha channel.
    /// </summary>    
    internal sealed class BgrToRgba32Converter : PixelConverter2
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="BgrToRgba32Converter"/> class.
        /// </summary>
        public BgrToRgba32Converter()
        {
        }

        protected override void ConvertRow12(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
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
                    var first = source[sourceIndex++];
                    var second = source[sourceIndex++];
                    var third = source[sourceIndex++];
                    // Source bytes 10, 20, 30 become 30, 20, 10, 255, and the constant fourth byte
                    // makes every output pixel fully opaque.
                    destination[destinationIndex++] = third;
                    destination[destinationIndex++] = second;
                    destination[destinationIndex++] = first;
                    destination[destinationIndex++] = 255;
                }
            }
        }
    }
}
