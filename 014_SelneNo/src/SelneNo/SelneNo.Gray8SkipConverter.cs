namespace SelneNo
{
    /// <summary>
    /// Expands the first byte of each two-byte pixel into a gray RGB triplet.
    /// </summary>    
    internal sealed class Gray8SkipConverter : PixelConverter2
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="Gray8SkipConverter"/> class.
        /// </summary>
        public Gray8SkipConverter()
        {
        }

        /// <summary>
        /// Like GrayscaleExpander: the first byte of each two-byte pixel is repeated three times,
        /// and the second byte is skipped.
        /// </summary>
        protected override void ConvertRow13(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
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
                    var gray = source[sourceIndex++];
                    sourceIndex++;
                    destination[destinationIndex++] = gray;
                    destination[destinationIndex++] = gray;
                    destination[destinationIndex++] = gray;
                }
            }
        }
    }
}
