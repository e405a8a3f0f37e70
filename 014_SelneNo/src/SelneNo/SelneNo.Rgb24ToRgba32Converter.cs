/*
 * Widens three-byte pixels to four bytes by copying the channels in their original order and
 * adding an alpha byte of 255. Source rows start dcig bytes apart and destination rows start
 * destinationStride bytes apart, so each destination row needs room for 4 × width bytes.
 */
namespace SelneNo
{
    /// <summary>
    /// Converts 24-bit pixels to 32-bit pixels with an opaque alpha channel.
    /// </summary>    
    internal sealed class Rgb24ToRgba32Converter : PixelConverter2
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="Rgb24ToRgba32Converter"/> class.
        /// </summary>
        public Rgb24ToRgba32Converter()
        {
        }

        protected override void ConvertRow8(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
        {
            int destinationIndex;
            int row = 0;
            for (; row < height; row++)
            {
                int sourceIndex, column;
                int rowStart = sourceOffset + dcig * row;
                destinationIndex = (row * destinationStride) + destinationOffset;
                for (column = 0; column < width; column++)
                {
                    // The source index is worked out again from the column each time, at three
                    // bytes per pixel, so column 2 of a row starts at rowStart + 6.
                    sourceIndex = column * 3 + rowStart;
                    var first = source[sourceIndex++];
                    var second = source[sourceIndex++];
                    var third = source[sourceIndex];
                    destination[destinationIndex++] = first;
                    destination[destinationIndex++] = second;
                    destination[destinationIndex++] = third;
                    destination[destinationIndex++] = 255;
                }
            }
        }
    }
}
