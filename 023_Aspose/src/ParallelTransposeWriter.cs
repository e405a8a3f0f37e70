/*
 * Copies a tile of int pixels, read column by column from the pinned array, into a target whose
 * rows and columns run backwards. A non-null list from IsDisposed() is filled directly in a
 * Parallel.For over rows. Otherwise each pixel goes as four bytes into the fallback buffer in a
 * Parallel.For over columns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

internal unsafe sealed class ParallelTransposeWriter : TileSourceBase
{
    public ParallelTransposeWriter(int width, int height) : base(new DataSource2(width, height))
    {

    }

    public unsafe override void Render(IntRect area, int[] pixels, PackedPoint destination, PackedPoint origin)
    {
        int totalRows = GetSource().v();
        int count = GetSource().GetWidth();
        // The area's width counts rows and its height counts columns, so the tile is transposed as
        // it is copied.
        int rowCount = area.GetWidth();
        int columnsCount = area.GetHeight();
        int columnOffset = area.Top();
        int rowOffset = area.Left();
        IList<int> array = IsDisposed();

        using (PinnedArray<int> pinned = new PinnedArray<int>(pixels))
        {
            int* ptr = pinned.d();

            if (array != null)
            {
                Parallel.For(0, rowCount, indexOfRow =>
                {
                    // The row is mirrored: with totalRows 10, rowOffset 2 and indexOfRow 0, the
                    // target row is 7, so it starts at 7 * count.
                    int rowStart = (totalRows - (indexOfRow + rowOffset) - 1) * count;
                    for (int columnIndex = 0; columnIndex < columnsCount; columnIndex++)
                    {
                        // The column is mirrored the same way: with count 8 and columnOffset 1,
                        // column 0 lands at index 6.
                        int restoredColumnIndex = count - (columnIndex + columnOffset) - 1;
                        array[restoredColumnIndex + rowStart] = ptr[indexOfRow + (columnIndex) * rowCount];
                    }
                });
                return;
            }

            Parallel.For(0, columnsCount, columnIndex =>
            {
                int restoredColumnIndex = count - (columnIndex + columnOffset) - 1;
                int sourceStart = columnIndex * rowCount;
                for (int indexOfRow = 0; indexOfRow < rowCount; indexOfRow++)
                {
                    int rowStart = (totalRows - (indexOfRow + rowOffset) - 1) * count;
                    // Multiplying by four turns the element index into a byte offset, since each
                    // pixel is written as four bytes.
                    int position = (restoredColumnIndex + rowStart) * 4;
                    // Iterations share the buffer's position, so each seek and its write must stay
                    // under one lock or another thread could move the position between them.
                    lock (GetFallbackBuffer().XziFOpA56jOExLI92y0cACAWmu0T5M4())
                    {
                        GetFallbackBuffer().sziFd((long)position, SeekMode.Begin);
                        GetFallbackBuffer().sziFd(BitConverter.GetBytes(ptr[sourceStart + indexOfRow]), 0, 4);
                    }
                }
            });
        }
    }
}
