namespace SelneNo
{
    /// <summary>
    /// Walks the requested source rows in 2-byte steps and writes 3 bytes per step.
    /// </summary>
    internal sealed class GrayToYcbcrExpander : PixelRowConverterBase
    {
        protected override void ConvertRows(
          byte[] source,
          int sourceOffset,
          int bitOffset,
          int width,
          int rowCount,
          byte[] destination,
          int destinationOffset,
          int destinationStride)
        {
            // Each source row starts this.ackr bytes after the previous one; each destination row
            // starts at its stride.
            for (int row = 0; row < rowCount; row++)
            {
                int destinationIndex = destinationOffset + row * destinationStride;
                int sourceIndex = sourceOffset + this.ackr * row;
                for (int x = 0; x < width; x++)
                {
                    destination[destinationIndex] = source[sourceIndex];
                    // 128 is neutral chroma, so the YCbCr output stays gray.
                    destination[destinationIndex + 1] = (byte) 128;
                    destination[destinationIndex + 2] = (byte) 128;
                    destinationIndex += 3;
                    sourceIndex += 2;
                }
            }
        }
    }
}
