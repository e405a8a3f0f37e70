namespace SelneNo
{
    /// <summary>
    /// Turns every source byte into a 3-byte YCbCr sample with neutral chroma.
    /// </summary>
    internal sealed class GrayToYcbcrRowExpander : PixelRowConverterBase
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
            // The whole source array is walked. Width, rowCount and the offsets are not read.
            while (sourceIndex < source.Length)
            {
                destination[destinationIndex++] = source[sourceIndex];
                // 128 marks zero chroma, so the result stays gray.
                destination[destinationIndex++] = (byte) 128;
                destination[destinationIndex++] = (byte) 128;
                ++sourceIndex;
            }
        }
    }
}
