/*
 * Resizes a pixel raster in two separable passes, using 14-bit fixed-point weights from two run
 * tables. Each source row is resampled horizontally once into a ring of scratch rows. Each target
 * row is then blended vertically from the buffered rows its run names. Source rows are pulled in
 * only as far as the current run needs, so a run cannot reach back to rows that have already left
 * the ring.
 */
using System;

internal sealed class RowConverter
{
    public static void ConvertImage(PixelRaster source, SparseShortTable horizontal, SparseShortTable vertical, PixelRaster target)
    {
        bool hasAlpha = !source.IsOpaque();

        int maxLength = vertical.GetMaxLength();

        int start, count, weightOffset;
        vertical.GetRun(0, out start, out count, out weightOffset);
        int sourceRow = start;

        // Rounds the column count up to a multiple of 16: 100 columns give (100 + 15) & -16 = 112
        // pixel slots per scratch row.
        int bufferWidth = (horizontal.GetEntryCount() + 15) & -16;
        // The ring holds as many rows as the longest vertical run, and its row counter starts at
        // the first run's source row.
        ScratchBuffer buffer = new ScratchBuffer(bufferWidth, maxLength, start);

        int rows = vertical.GetEntryCount();

        for (int i = 0; i < rows; i++)
        {
            short[] weights = vertical.GetRun(i, out start, out count, out weightOffset);

            // sourceRow only grows, so rows shared by overlapping runs are resampled once; this
            // loop adds only the rows up to start + count.
            for (; sourceRow < start + count; sourceRow++)
            {
                ResampleRow(
                    hasAlpha,
                    source.GetIndices(),
                    source.ComputeIndex(0, sourceRow),
                    horizontal,
                    buffer.GetBuffer(),
                    buffer.AdvanceRow());
            }

            int targetOffset = target.ComputeIndex(0, i);

            int firstRow;
            int[] rowOffsets = buffer.GetRowOffsets(out firstRow);
            // firstRow is the source row in the oldest ring slot, and skipping start - firstRow
            // puts the run's rows first. With a 3-row ring after rows 0 and 1, firstRow is -1 and
            // skip 1 drops the unfilled slot.
            int skip = start - firstRow;
            int[] selectedOffsets = new int[rowOffsets.Length - skip];
            Array.Copy(rowOffsets, skip, selectedOffsets, 0, selectedOffsets.Length);

            BlendColumns(
                hasAlpha,
                weights,
                weightOffset,
                count,
                buffer.GetBuffer(),
                selectedOffsets,
                horizontal.GetEntryCount(),
                target.GetIndices(),
                targetOffset);
        }
    }

    private static void BlendColumns(
        bool hasAlpha,
        short[] weights,
        int weightOffset,
        int count,
        byte[] buffer,
        int[] rowOffsets,
        int width,
        int[] target,
        int targetOffset)
    {
        for (int p = 0; p < width; p++)
        {
            int q = p * 4;

            int[] sums = new int[4];

            int s;
            for (s = 0; s < count; s++)
            {
                short weight = weights[weightOffset + s];

                sums[0] += weight * buffer[rowOffsets[s] + q + 0];
                sums[1] += weight * buffer[rowOffsets[s] + q + 1];
                sums[2] += weight * buffer[rowOffsets[s] + q + 2];

                if (hasAlpha)
                    sums[3] += weight * buffer[rowOffsets[s] + q + 3];
            }

            // Weights are scaled by 2^14, so a run whose weights total 16384 reproduces its input;
            // the shift drops the fraction before clamping.
            sums[0] >>= 14;
            sums[1] >>= 14;
            sums[2] >>= 14;

            if (hasAlpha)
                sums[3] >>= 14;

            byte v = Clamp(sums[0]);
            byte w = Clamp(sums[1]);
            byte x = Clamp(sums[2]);
            byte y = 0xff;

            if (hasAlpha)
            {
                y = Clamp(sums[3]);
                // Clamping can leave a color channel above alpha, so alpha is raised to the
                // largest channel to keep every channel at or below it.
                byte z = Math.Max(v, Math.Max(w, x));
                if (y < z)
                    y = z;
            }

            // Arguments run in reverse byte order, so buffer byte 0 is passed last and alpha
            // first; without alpha the pixel is fully opaque.
            target[p + targetOffset] = ColorMath.ComposeArgb(y, x, w, v);
        }
    }

    private static void ResampleRow(
        bool hasAlpha,
        int[] pixels,
        int rowStart,
        SparseShortTable horizontal,
        byte[] buffer,
        int bufferOffset)
    {
        int[] k;
        int m, n, p;
        short q;

        int columns = horizontal.GetEntryCount();

        for (m = 0; m < columns; m++)
        {
            int start, count, weightOffset;
            short[] weights = horizontal.GetRun(m, out start, out count, out weightOffset);

            p = rowStart + start;

            k = new int[4];

            for (n = 0; n < count; n++)
            {
                q = weights[weightOffset + n];
                // Bytes 0 to 2 of each packed source int are weighted separately; without alpha,
                // the fourth byte of each slot is neither written nor read.
                k[0] += q * (byte)(pixels[p + n] >> 0);
                k[1] += q * (byte)(pixels[p + n] >> 8);
                k[2] += q * (byte)(pixels[p + n] >> 16);

                if (hasAlpha)
                    k[3] += q * (byte)(pixels[p + n] >> 24);
            }

            k[0] >>= 14;
            k[1] >>= 14;
            k[2] >>= 14;

            if (hasAlpha)
                k[3] >>= 14;

            buffer[bufferOffset + (m * 4) + 0] = Clamp(k[0]);
            buffer[bufferOffset + (m * 4) + 1] = Clamp(k[1]);
            buffer[bufferOffset + (m * 4) + 2] = Clamp(k[2]);

            if (hasAlpha)
                buffer[bufferOffset + (m * 4) + 3] = Clamp(k[3]);
        }
    }

    private static byte Clamp(int value)
    {
        // A single unsigned compare accepts 0..255. Negatives wrap to large values and fall
        // through, so -5 gives 0 and 300 gives 255.
        if ((uint)value < 256u)
            return (byte)value;

        return (byte)(value < 0 ? 0 : 255);
    }

    private sealed class ScratchBuffer
    {
        private readonly int rowStride;
        private readonly int rowCount;
        private readonly int[] offsets;

        private int currentRow;
        private int rowIndex;
        private readonly byte[] buffer;

        public ScratchBuffer(int width, int rows, int firstRow)
        {
            this.rowStride = width * 4;
            this.rowCount = rows;
            this.currentRow = 0;
            this.rowIndex = firstRow;
            this.buffer = new byte[this.rowStride * rows];
            this.offsets = new int[this.rowCount];
        }

        public byte[] GetBuffer()
        {
            return this.buffer;
        }

        /// <summary>
        /// Returns the slot to fill next and advances the ring, wrapping to slot 0 after the last
        /// one; rowIndex counts every row written.
        /// </summary>
        public int AdvanceRow()
        {
            int offset = this.currentRow * this.rowStride;

            this.rowIndex++;
            this.currentRow++;

            if (this.currentRow == this.rowCount)
                this.currentRow = 0;

            return offset;
        }

        public int[] GetRowOffsets(out int firstRow)
        {
            // Assumes a full ring, so firstRow is negative until enough rows are written; offsets
            // list slots from oldest to newest.
            firstRow = this.rowIndex - this.rowCount;

            int row = this.currentRow;

            for (int c = 0; c < this.rowCount; c++)
            {
                this.offsets[c] = row * this.rowStride;

                row++;

                if (row == this.rowCount)
                    row = 0;
            }

            return this.offsets;
        }
    }
}
