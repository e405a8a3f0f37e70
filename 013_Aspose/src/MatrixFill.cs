/*
 * Copies an int buffer into a block in parallel. FillParallel gathers the source rectangle's
 * geometry and a pointer into the buffer into a ParallelFillState, then runs one Parallel.For.
 * When d() returns a list, the loop goes row by row into that list; when it returns null, it goes
 * column by column and writes 4-byte values through iwb() under a lock.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

internal sealed class MatrixFill : BlockOperation
{
  public MatrixFill(int width, int stride)
    : base(new Bitmap3(width, stride))
  {
  }

  public override unsafe void FillParallel(
    BlockRegion sourceRectangle,
    int[] buffer,
    ColorBuffer sourcePaletteModified,
    ColorBuffer paletteModified)
  {
    MatrixFill.ParallelFillState state = new MatrixFill.ParallelFillState();
    state.Owner = this;
    this.iwc().v();
    state.RowStride = this.iwc().GetWidth();
    state.Stride = sourceRectangle.c();
    state.Width = sourceRectangle.t();
    state.ColumnOffset = sourceRectangle.B();
    state.RowOffset = sourceRectangle.n();
    state.Destination = this.d();
    // The Source pointer comes from this PinnedArray, which is disposed only after Parallel.For
    // has returned, so the pointer is used only while the wrapper is alive.
    PinnedArray<int> pinned = new PinnedArray<int>(buffer);
    try
    {
      state.Source = pinned.d();
      if (state.Destination != null)
      {
        // The return skips the column path once the list path has run.
        Parallel.For(0, state.Stride, new Action<int>(state.FillRow));
        return;
      }
      Parallel.For(0, state.Width, new Action<int>(state.FillColumn));
    }
    finally
    {
      ((IDisposable) pinned).Dispose();
    }
  }

  private sealed class ParallelFillState
  {
    public int RowOffset;
    public int RowStride;
    public int ColumnOffset;
    public IList<int> Destination;
    public int Stride;
    public int Width;
    public MatrixFill Owner;
    public unsafe int* Source;

    internal unsafe void FillRow(int row)
    {
      // The source is read column-major, with element (row, x) at row + x * Stride. Destination
      // indices are row-major and offset by RowOffset and ColumnOffset. With Stride 4, RowStride
      // 100, RowOffset 2 and ColumnOffset 3, row 1 and x 2 read source index 9 and write index
      // 305.
      int rowStart = (row + this.RowOffset) * this.RowStride;
      for (int x = 0; x < this.Width; ++x)
      {
        int column = x + this.ColumnOffset;
        this.Destination[column + rowStart] = this.Source[row + x * this.Stride];
      }
    }

    internal unsafe void FillColumn(int index)
    {
      int column = index + this.ColumnOffset;
      int sourceStart = index * this.Stride;
      for (int row = 0; row < this.Stride; ++row)
      {
        int rowStart = (row + this.RowOffset) * this.RowStride;
        // Each int takes 4 bytes, written in platform byte order by BitConverter. The lock keeps
        // each seek and its write together, so parallel iterations cannot interleave between them.
        int position = (column + rowStart) * 4;
        lock (this.Owner.iwb().qziFOpA56jOExLI92y0cACAWmu0T5M4())
        {
          this.Owner.iwb().oziFd((long) position, SeekMode.Begin);
          this.Owner.iwb().oziFd(BitConverter.GetBytes(this.Source[sourceStart + row]), 0, 4);
        }
      }
    }
  }
}
