/// <summary>
/// Halves a block of 16-bit samples in both directions in place. Each row's adjacent pairs are
/// summed into the row's first half, then each pair of rows is summed and divided by four into the
/// first halfRows rows. This leaves a 2×2 box average in the top-left quadrant.
/// </summary>
internal sealed class HaarLiftingTransform : IShortWriter
{
    public void Write(short[] data, int offset, int length, int stride)
    {
        int rows = length / stride;
        int halfWidth = stride >> 1;
        int halfRows = rows >> 1;
        int rowStart = offset;
        for (int row = 0; row < rows; row++)
        {
            for (int target = 0, source = 0; target < halfWidth; target++, source += 2)
            {
                data[rowStart + target] = (short)(data[rowStart + source] + data[rowStart + source + 1]);
            }
            rowStart += stride;
        }
        int targetRow = offset;
        int sourceRow = offset;
        for (int pair = 0; pair < halfRows; pair++)
        {
            int rounding = 1;
            for (int column = 0; column < halfWidth; column++)
            {
                data[targetRow + column] = (short)((data[sourceRow + column] + data[sourceRow + stride + column] + rounding) >> 2);
                // Rounding alternates 1, 2, 1, … across columns because 1 xor 3 is 2. For example,
                // row sums 9 and 13 give (22 + 1) >> 2 = 5.
                rounding ^= 3;
            }
            targetRow += stride;
            sourceRow += stride << 1;
        }
    }
}
