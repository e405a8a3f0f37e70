/// <summary>
/// Applies one in-place averaging step to a block of 16-bit samples laid out in rows of stride
/// values. The first pass writes each row's adjacent pair sums into that row's left half. The
/// second pass averages vertical pairs of those sums into the top-left quarter.
/// </summary>
internal sealed class HaarTransform : ISampleWriter
{
    public void WriteShortRun(short[] data, int offset, int length, int stride)
    {
        int rowStart;
        int source;
        int lowerRow;
        int row;
        int column;
        int rows = length / stride;
        int halfWidth = stride >> 1;
        int halfHeight = rows >> 1;
        rowStart = offset;
        for (row = 0; row < rows; row++)
        {
            column = 0;
            source = 0;
            while (column < halfWidth)
            {
                data[rowStart + column] = (short)(data[rowStart + source] + data[rowStart + source + 1]);
                column++;
                source += 2;
            }
            rowStart += stride;
        }
        rowStart = offset;
        lowerRow = offset;
        for (column = 0; column < halfHeight; column++)
        {
            for (source = 0; source < halfWidth; source++)
            {
                // The shift binds after the addition, so this is the 2x2 sum divided by four,
                // rounded toward negative infinity: samples 1,2 over 3,4 give pair sums 3 and 7,
                // then (3+7)>>2 = 2.
                data[rowStart + source] = (short)(data[lowerRow + source] + data[lowerRow + stride + source] >> 2);
            }
            rowStart += stride;
            lowerRow += stride << 1;
        }
    }
}
