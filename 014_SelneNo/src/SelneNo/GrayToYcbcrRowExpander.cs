namespace SelneNo
{
    /// <summary>
    /// Turns each byte of the requested source rows into a 3-byte YCbCr sample, chroma neutral.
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
            // Source rows are this.ackr bytes apart and destination rows destinationStride apart;
            // width bytes of each row are read.
            for (int row = 0; row < rowCount; ++row)
            {
                int destinationIndex = destinationOffset + row * destinationStride;
                int sourceIndex = sourceOffset + this.ackr * row;
                int sourceEnd = sourceIndex + width;
                while (sourceIndex < sourceEnd)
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
}
