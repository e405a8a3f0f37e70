/*
 * Writes blocks of long values into a Bitmap3-backed image, storing rows bottom-up. WriteRow puts
 * the block geometry into a RowCopyState. It then copies the block in parallel: row by row into a
 * pixel list when one exists, otherwise column by column through seek-and-write calls under a
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

internal sealed class LongPixelWriter : BlockWriterBase
{
    public LongPixelWriter(int width, int height) :
        base(new Bitmap3(width, height))
    {
    }
    public override void WriteIndices(BlockRegion region, int[] indices, ColorBuffer first, ColorBuffer second)
    {
        throw new NotSupportedException();
    }
    public override void WriteRow(BlockRegion region, long[] values, ColorBuffer first, ColorBuffer second)
    {
        var state = new RowCopyState();
        state.Source = values;
        state.Owner = this;
        state.ImageHeight = kut().v();
        state.Stride = kut().GetWidth();
        state.RowCount = region.c();
        state.ColumnCount = region.t();
        state.Left = region.B();
        state.Top = region.n();
        state.Pixels = this.d();
        // The pixel list from d() is used when it is non-null; otherwise each value is written at
        // a computed byte offset.
        if (state.Pixels != null)
        {
            Parallel.For(0, state.RowCount, state.CopyRow);
        }
        else
        {
            Parallel.For(0, state.ColumnCount, state.WriteColumn);
        }
    }
    private sealed class RowCopyState
    {
        public int ImageHeight;
        public int Top;
        public int Stride;
        public int Left;
        public IList<long> Pixels;
        public long[] Source;
        public int RowCount;
        public int ColumnCount;
        public LongPixelWriter Owner;
        public RowCopyState()
        {
        }
        internal void CopyRow(int row)
        {
            // Rows are flipped vertically: with ImageHeight 10, Top 2 and row 0, the data lands in
            // stored row 7.
            int rowStart = (ImageHeight - (row + Top) - 1) * this.Stride;
            for (int column = 0; column < this.ColumnCount; column++)
            {
                int x = column + this.Left;
                // Source is column-major: with RowCount 4, row 1 of column 2 is element 9.
                this.Pixels[x + rowStart] = this.Source[row + column * this.RowCount];
            }
        }
        internal void WriteColumn(int column)
        {
            int row;
            int x = column + this.Left;
            int sourceStart = column * this.RowCount;
            for (row = 0; row < this.RowCount; row++)
            {
                int rowStart = (ImageHeight - (row + Top) - 1) * this.Stride;
                // Each long takes 8 bytes, so the byte offset is the pixel index times 8.
                int offset = (x + rowStart) * 8;
                // Seek and write share one position across all threads, so both run under the same
                // lock to keep each value at its own offset.
                lock (this.Owner.kus())
                {
                    this.Owner.kus().oziFd(offset, SeekMode.Begin);
                    this.Owner.kus().oziFd(BitConverter.GetBytes(this.Source[sourceStart + row]), 0, 8);
                }
            }
        }
    }
}
