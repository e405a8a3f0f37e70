namespace SelneNo
{
    /// <summary>
    /// Walks the whole source array in 2-byte steps and writes 3 bytes per step.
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
            int destinationIndex = 0;
            int sourceIndex = 0;
            // The loop runs to the end of source; width, rowCount and the offsets are not read.
            while (sourceIndex < source.Length)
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
