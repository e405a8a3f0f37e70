/*
 * Reverses the byte order of three-byte pixels, so the first and third channels trade places while
 * the middle byte stays. Each row is addressed on its own, so either buffer can carry padding past
 * its last pixel.
 */
namespace SelneNo
{
    /// <summary>
    /// Converts 24-bit pixels, swapping the first and third channels.
    /// </summary>    
    internal sealed class BgrToRgbConverter : PixelConverter2
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="BgrToRgbConverter"/> class.
        /// </summary>
        public BgrToRgbConverter()
        {
        }

        protected override void ConvertRow2(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
        {
            int destinationIndex, sourceIndex, row, column;
            var stride = dcig;
            for (row = 0; row < height; row++)
            {
                // Source rows lie dcig bytes apart starting at sourceOffset, while destination
                // rows use destinationStride, so the two buffers may have different row lengths.
                var rowStart = sourceOffset + stride * row;
                destinationIndex = row * destinationStride + destinationOffset;
                sourceIndex = rowStart;
                for (column = 0; column < width; column++)
                {
                    var first = source[sourceIndex++];
                    var second = source[sourceIndex++];
                    var third = source[sourceIndex++];
                    // A source pixel 10, 20, 30 is written as 30, 20, 10.
                    destination[destinationIndex++] = third;
                    destination[destinationIndex++] = second;
                    destination[destinationIndex++] = first;
                }
            }
        }
    }
}
