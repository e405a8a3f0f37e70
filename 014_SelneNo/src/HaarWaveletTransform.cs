/// <summary>
/// Downsamples a block of shorts in place by two in each direction. The first pass replaces the
/// left half of each row with sums of adjacent horizontal pairs. The second pass adds each pair of
/// rows into the top half and divides the four-sample sum by four. The rounding term alternates
/// between 1 and 2 across columns.
/// </summary>
internal sealed class HaarWaveletTransform : ISampleWriter {
    public void WriteShortRun(short[] samples, int offset, int count, int stride) {
        int row, column, target, source, input, rowIndex, pairIndex, rounding;
        int rows = count / stride;
        int halfWidth = stride >> 1;
        int halfRows = rows >> 1;
        row = offset;
        for (rowIndex = 0; rowIndex < rows; rowIndex++) {
            target = 0;
            source = 0;
            while (target < halfWidth) {
                samples[row + target] = (short)(samples[row + source] + samples[row + source + 1]);
                target++;
                source += 2;
            }
            row += stride;
        }

        row = offset;
        input = offset;
        for (pairIndex = 0; pairIndex < halfRows; pairIndex++) {
            rounding = 1;
            for (column = 0; column < halfWidth; column++) {
                samples[row + column] = (short)((samples[input + column] + samples[input + stride + column] + rounding) >> 2);
                rounding ^= 3;
            }

            row += stride;
            input += stride << 1;
        }
    }
}
