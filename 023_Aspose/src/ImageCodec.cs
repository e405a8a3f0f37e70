/*
 * Writes 64-bit region values into bottom-up storage. They go either into the list from
 * IsDisposed() or, when that is null, into the fallback buffer as 8-byte encodings. Render with
 * int values always throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

internal sealed class ImageCodec : LazyDataSource
{
    public ImageCodec(int width, int height) : base(new DataSource2(width, height))
    {
    }

    public override void Render(IntRect region, int[] values, PackedPoint origin, PackedPoint offset)
    {
        throw new NotSupportedException();
    }

    public override void ReadLongValues(IntRect region, long[] values, PackedPoint origin, PackedPoint offset)
    {
        int height = GetDescriptor().v();
        int stride = GetDescriptor().GetWidth();

        int width = region.GetWidth();
        int rows = region.GetHeight();

        int top = region.Top();
        int left = region.Left();

        IList<long> data = IsDisposed();

        if (data is not null)
        {
            // Rows are written in parallel, and each rowIndex maps to its own flipped destination
            // row.
            Parallel.For(0, rows, rowIndex =>
            {
                int start = rowIndex * width;

                for (int column = 0; column < width; column++)
                {
                    // The row is flipped. With height 10, top 2 and rowIndex 0, the destination
                    // row is 7. With left 1, column 3 and stride 16, the index is 4 + 7*16 = 116.
                    int index = (column + left) + ((height - (rowIndex + top) - 1) * stride);

                    data[index] = values[start + column];
                }
            });
        }
        else
        {
            Parallel.For(0, rows, rowIndex =>
            {
                int start = rowIndex * width;

                for (int column = 0; column < width; ++column)
                {
                    int index = (column + left) + ((height - (rowIndex + top) - 1) * stride);
                    // Each value takes 8 bytes, so index 116 starts at byte 928.
                    int position = index * 8;

                    // The seek and write are two separate calls on one shared buffer. Without the
                    // lock, another row's thread could move the position between them.
                    lock (GetFallbackBuffer2())
                    {
                        GetFallbackBuffer2().sziFd((long)position, SeekMode.Begin);
                        // BitConverter.GetBytes yields the eight bytes in the machine's byte
                        // order.
                        GetFallbackBuffer2().sziFd(BitConverter.GetBytes(values[start + column]), 0, 8);
                    }
                }
            });
        }
    }
}
