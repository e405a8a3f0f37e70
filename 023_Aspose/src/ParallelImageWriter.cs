/*
 * Copies a rectangle of 32-bit pixels into a bottom-up destination in parallel, with one task per
 * source row. Render packs the dimensions and offsets into a ParallelState, pins the pixel array,
 * and runs Parallel.For over the rows. The using block stays open until every row has finished, so
 * the raw pointer stays valid for the whole copy. When IsDisposed() yields a list, values go
 * straight into that list; otherwise each value is written as 4 bytes into the stream from
 * GetFallbackBuffer.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
#nullable disable

#nullable enable
    internal sealed class ParallelImageWriter : TileSourceBase
    {
      public ParallelImageWriter(int width, int height)
        : base(new DataSource2(width, height))
      {
      }

      public override unsafe void Render(IntRect area, int[] pixels, PackedPoint sourceOrigin, PackedPoint targetOrigin)
      {
        ParallelImageWriter.ParallelState state = new ParallelImageWriter.ParallelState();
        state.owner = this;
        DataSource2 firstSource = this.GetSource();
        // The value from v() is stored as height and used only for the vertical flip in the row
        // copies.
        state.height = firstSource.v();
        DataSource2 secondSource = this.GetSource();
        state.rowStride = secondSource.GetWidth();
        state.stripWidth = area.GetWidth();
        int rows = area.GetHeight();
        state.offsetY = area.Top();
        state.offsetX = area.Left();
        state.destination = (IList<int>) this.IsDisposed();
        using (PinnedArray<int> pinned = new PinnedArray<int>(pixels))
        {
          state.source = pinned.d();
          if (state.destination != null)
            Parallel.For(0, rows, new Action<int>(state.CopyRowToList));
          else
            Parallel.For(0, rows, new Action<int>(state.CopyRowToStream));
        }
      }

      private sealed class ParallelState
      {
        public int stripWidth;
        public int offsetX;
        public int height;
        public int offsetY;
        public int rowStride;
        public IList<int> destination;
        public ParallelImageWriter owner;
        public unsafe int* source;

        internal unsafe void CopyRowToList(int row)
        {
          // The target row is flipped. With height 100 and offsetY 10, source row 0 lands on row
          // 89, at index column + offsetX + 89 * rowStride.
          int rowStart = row * this.stripWidth;
          for (int column = 0; column < this.stripWidth; ++column)
            this.destination[column + this.offsetX + (this.height - (row + this.offsetY) - 1) * this.rowStride] = this.source[rowStart + column];
        }

        internal unsafe void CopyRowToStream(int row)
        {
          int rowStart = row * this.stripWidth;
          for (int column = 0; column < this.stripWidth; ++column)
          {
            int position = (column + this.offsetX + (this.height - (row + this.offsetY) - 1) * this.rowStride) * 4;
            // The lock keeps each seek together with its write, because all rows share one stream
            // position. The byte offset is the pixel index times 4, and BitConverter writes the
            // bytes in the machine's byte order.
            lock (this.owner.GetFallbackBuffer())
            {
              this.owner.GetFallbackBuffer().sziFd((long) position, SeekMode.Begin);
              this.owner.GetFallbackBuffer().sziFd(BitConverter.GetBytes(this.source[rowStart + column]), 0, 4);
            }
          }
        }
      }
    }
