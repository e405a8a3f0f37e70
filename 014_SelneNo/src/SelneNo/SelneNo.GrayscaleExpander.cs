namespace SelneNo
{
    /// <summary>
    /// Expands the first byte of each two-byte pixel into a gray RGB triplet.
    /// </summary>    
    internal sealed class GrayscaleExpander : PixelConverter2
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="GrayscaleExpander"/> class.
        /// </summary>
        public GrayscaleExpander()
        {
        }

        /// <summary>
        /// Source pixels are two bytes wide; only the first byte is used, repeated into three
        /// output bytes.
        /// </summary>
        protected override void ConvertRow6(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
        {
            for (int row = 0; row < height; row++)
            {
                int rowStart = sourceOffset + dcig * row;
                int destinationIndex = (row * destinationStride) + destinationOffset;
                int sourceIndex = rowStart;
                for (int column = 0; column < width; column++)
                {
                    var gray = source[sourceIndex];
                    destination[destinationIndex++] = gray;
                    destination[destinationIndex++] = gray;
                    destination[destinationIndex++] = gray;
                    // Steps past the unused second byte of the pixel.
                    sourceIndex += 2;
                }
            }
        }
    }
}
