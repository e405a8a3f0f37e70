/*
 * Applies a windowed sum to pixels stored as four 16-bit lanes in each long, writing each scaled
 * sum back as a packed pixel. Prepare runs three steps in order. AccumulateEdges builds per-column
 * sums over the first window rows and per-row sums over the first window columns. SumCorner totals
 * the top-left window block. ApplyWindow starts from that corner total and updates it through the
 * row accumulator and column buffer as it moves over the region. When shift is not positive,
 * pixels are copied through unchanged.
 */
using System.Collections.Generic;

internal abstract class PlanarPackCodec : RasterSourceBase, IMatrixProvider<int[,]>
{
    private readonly int windowWidth;
    private readonly int windowHeight;
    private readonly int scale;
    private readonly int shift;

    [System.Runtime.CompilerServices.SpecialName]
    public abstract int[,] Matrix();

    public PlanarPackCodec(int windowWidth, int windowHeight, int scale, int shift) : base(new DefaultSink())
    {
        this.windowWidth = windowWidth;
        this.windowHeight = windowHeight;
        this.scale = scale;
        this.shift = shift;
    }

    protected override void Prepare(IList<long> source, IList<long> target)
    {
        ImageRegion region = ((CodecBase2)this).Options();
        GridPoint corner;
        long[] cornerSums;
        PlaneBuffer columnBuffer;
        HistogramDeltaAccumulator rowAccumulator;
        corner = this.AccumulateEdges(source, region, out columnBuffer, out rowAccumulator);
        cornerSums = this.SumCorner(source, region, corner);
        this.ApplyWindow(target, source, region, columnBuffer, rowAccumulator, cornerSums);
    }

    private GridPoint AccumulateEdges(IList<long> source, ImageRegion region, out PlaneBuffer columnBuffer, out HistogramDeltaAccumulator rowAccumulator)
    {
        int index, row, column;
        long[] rowSums;
        long pixel;
        // Four sums are kept per column and per row, one for each 16-bit lane, in order from bits
        // 48-63 down to bits 0-15; index column<<2 picks the first of the four.
        long[] columnSums = new long[region.c() << 2];
        rowSums = new long[region.t() << 2];
        long nextPixel;
        // The window is clipped to the region, so a window taller or wider than the image covers
        // all of it.
        int rows = this.windowHeight < region.t() ? this.windowHeight : region.t();
        int columns = windowWidth < region.c() ? windowWidth : region.c();
        int width = region.c();
        row = 0;
        int rowStart;
        for (; row < rows; row++)
        {
            rowStart = row*width;
            column = 0;
            for (; column < width; column++)
            {
                pixel = source[column + rowStart];
                index = column << 2;
                columnSums[index++] += (ushort) (pixel >> 48);
                columnSums[index++] += (ushort) (pixel >> 32);
                columnSums[index++] += (ushort) (pixel >> 16);
                columnSums[index] += (ushort) pixel;
                if (column < columns)
                {
                    index = row << 2;
                    rowSums[index++] += (ushort) (pixel >> 48);
                    rowSums[index++] += (ushort) (pixel >> 32);
                    rowSums[index++] += (ushort) (pixel >> 16);
                    rowSums[index] += (ushort) pixel;
                }
            }
        }

        int height = region.t();
        // Rows below the first window only add to the row sums, and only over the first window
        // columns, since the column sums cover just the top rows.
        row = rows;
        for (; row < height; row++)
        {
            rowStart = row*width;
            column = 0;
            for (; column < columns; column++)
            {
                nextPixel = source[column + rowStart];
                index = row << 2;
                rowSums[index++] += (ushort) (nextPixel >> 48);
                rowSums[index++] += (ushort) (nextPixel >> 32);
                rowSums[index++] += (ushort) (nextPixel >> 16);
                rowSums[index] += (ushort) nextPixel;
            }
        }

        columnBuffer = new PlaneBuffer(columnSums, region, source, this.windowHeight);
        rowAccumulator = new HistogramDeltaAccumulator(rowSums);
        return new GridPoint(columns, rows);
    }

    private long[] SumCorner(IList<long> source, ImageRegion region, GridPoint corner)
    {
        int index;
        long[] sums = new long[4];
        int row, column;
        long pixel;
        int width = region.c();
        for (row = 0; row < corner.GetY(); row++)
        {
            int rowStart = row*width;
            for (column = 0; column < corner.GetX(); column++)
            {
                pixel = source[column + rowStart];
                index = 0;
                sums[index++] += (ushort) (pixel >> 48);
                sums[index++] += (ushort) (pixel >> 32);
                sums[index++] += (ushort) (pixel >> 16);
                sums[index] += (ushort) pixel;
            }
        }

        return sums;
    }

    private void ApplyWindow(IList<long> target, IList<long> source, ImageRegion region, PlaneBuffer columnBuffer, HistogramDeltaAccumulator rowAccumulator, long[] cornerSums)
    {
        int column,
            row;
        long[] sums = new long[4];
        int width;
        int height = region.t();
        width = region.c();
        for (row = 0; row < height; row++)
        {
            // The corner sums change only while row + windowHeight stays below height - 1, so near
            // the bottom edge the rows reuse the last sums. Columns follow the same rule with
            // windowWidth.
            if (row > 0 && row + this.windowHeight < height - 1)
            {
                rowAccumulator.AccumulateDifferences(row - 1, row - 1 + this.windowHeight, cornerSums);
            }

            int rowStart = row*width;
            // Each row starts from a copy of the corner sums, so column updates never alter the
            // running total carried between rows.
            System.Array.Copy(cornerSums, 0, sums, 0, cornerSums.Length);
            for (column = 0; column < width; column++)
            {
                if (column > 0 && column + windowWidth < width - 1)
                {
                    columnBuffer.d(column - 1, column - 1 + windowWidth, sums);
                }

                if (this.shift > 0)
                {
                    // Each lane is multiplied by scale and shifted right by shift. With a 3x3
                    // window of lanes that are all 100, scale 7282 and shift 16, the sum 900 gives
                    // 900*7282 >> 16 = 100.
                    long channel0 = sums[0] * this.scale >> this.shift;
                    long channel1 = sums[1] * this.scale >> this.shift;
                    long channel2 = sums[2] * this.scale >> this.shift;
                    long channel3 = sums[3] * this.scale >> this.shift;
                    target[column + rowStart] = channel0 << 48 | channel1 << 32 | channel2 << 16 | channel3;
                }
                else
                {
                    target[column + rowStart] = source[column + row * width];
                }
            }

            columnBuffer.d();
        }
    }
}
