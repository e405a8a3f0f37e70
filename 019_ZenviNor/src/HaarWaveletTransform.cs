/// <summary>
/// Halves a block of samples in each direction, in place. Adjacent pairs in each row are summed
/// into that row's left half, then vertical pairs of those sums are added and shifted right by two,
/// which leaves 2×2 averages in the top-left quarter.
/// </summary>
internal sealed class HaarWaveletTransform : IBufferWriter2
{
    public void WriteSamples(short[] samples, int offset, int length, int stride)
    {
        int rows = length / stride;
        int halfWidth = stride >> 1;
        int halfHeight = rows >> 1;

        int rowStart = offset;
        for (int row = 0; row < rows; row++)
        {
            for (int target = 0, source = 0; target < halfWidth; target++, source += 2)
            {
                samples[rowStart + target] = (short)(samples[rowStart + source] + samples[rowStart + source + 1]);
            }

            rowStart += stride;
        }

        int targetRow = offset;
        int sourceRow = offset;
        for (int row = 0; row < halfHeight; row++)
        {
            for (int column = 0; column < halfWidth; column++)
            {
                // Example: 1, 3 over 5, 7 gives (4 + 12) >> 2 = 4.
                samples[targetRow + column] = (short)((samples[sourceRow + column] + samples[sourceRow + stride + column]) >> 2);
            }

            targetRow += stride;
            sourceRow += stride << 1;
        }
    }
}
