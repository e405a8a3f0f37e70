/// <summary>
/// Converts rows of 4-byte pixels into 3-byte pixels through the ekmy table, skipping each pixel's
/// fourth byte. Source rows are ctpw bytes apart.
/// </summary>
internal sealed class LookupTableRgbConverter : LookupConverterBase
{
    public LookupTableRgbConverter()
    {
    }

    protected override void ConvertRows(
      byte[] source,
      int sourceOffset,
      int startBit,
      int width,
      int height,
      byte[] destination,
      int destinationOffset,
      int destinationStride)
    {
        for (int row = 0; row < height; ++row)
        {
            int rowStart = sourceOffset + this.ctpw * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            int sourceIndex = rowStart;
            for (int column = 0; column < width; ++column)
            {
                int first = (int) source[sourceIndex++];
                int second = (int) source[sourceIndex++];
                int third = (int) source[sourceIndex++];
                ++sourceIndex;
                // Each output byte sums three ekmy entries, one for each input byte at its own
                // 256-entry offset. Because + binds tighter than >>, the sum is shifted right by
                // 16 only after all three are added, dropping 16 low bits.
                destination[destinationIndex++] = (byte) (this.ekmy[first] + this.ekmy[second + 256] + this.ekmy[third + 512] >> 16);
                destination[destinationIndex++] = (byte) (this.ekmy[first + 768] + this.ekmy[second + 1024] + this.ekmy[third + 1280] >> 16);
                destination[destinationIndex++] = (byte) (this.ekmy[first + 1280] + this.ekmy[second + 1536] + this.ekmy[third + 1792] >> 16);
            }
        }
    }
}
