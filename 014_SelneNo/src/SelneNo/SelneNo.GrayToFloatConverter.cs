/*
 * Converts three-byte pixels into one 4-byte float each, holding a weighted gray value on the
 * 0–255 scale rather than 0–1. Rows are found through dcig in the source and destinationStride in
 * the destination, so each destination row needs room for 4 × width bytes.
 */
namespace SelneNo
{
    using System;

    /// <summary>
    /// Converts 24-bit pixels to 32-bit floating point grayscale.
    /// </summary>    
    internal sealed class GrayToFloatConverter : PixelConverter2
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="GrayToFloatConverter"/> class.
        /// </summary>
        public GrayToFloatConverter()
        {
        }

        protected override void ConvertRow10(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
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
                    // The third, second and first bytes get the weights 0.2126, 0.7152 and 0.0722.
                    // BitConverter.GetBytes gives the float in the machine's byte order, and
                    // BlockCopy copies those bytes unchanged.
                    var bytes = BitConverter.GetBytes((red * 0.2126f) + (green * 0.7152f) + (blue * 0.0722f));
                    Buffer.BlockCopy(bytes, 0, destination, destinationIndex, bytes.Length);
                    destinationIndex += bytes.Length;
                }
            }
        }
    }
}
