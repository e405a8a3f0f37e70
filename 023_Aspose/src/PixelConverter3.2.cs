/*
 * Resamples one Bitmap3 into another in two separable passes, using fixed-point weights from two
 * RowSource objects. ConvertImage walks the target rows. For each one, it runs ResampleRow on
 * every source row the vertical taps still need and stores the result in a RowRingBuffer.
 * ResampleColumn then combines the buffered rows into one target row. The ring holds only as many
 * rows as vertical.d() returns, so older rows are overwritten as new ones arrive.
 */
using System;

internal sealed class PixelConverter3
{
    public PixelConverter3()
    {
    }

    public static void ConvertImage(Bitmap3 source, RowSource horizontal, RowSource vertical, Bitmap3 target)
    {
        int targetRow,
            sourceRow;
        RowRingBuffer ring;
        int firstTap;
        int[] offsets;
        bool hasAlpha = !source.d();
        int skip;
        int ringCapacity = vertical.d();
        int tapCount,
            ringSize,
            targetRows;
        short[] weights;
        int targetOffset,
            weightOffset;
        vertical.d(0, out firstTap, out tapCount, out weightOffset);
        sourceRow = firstTap;
        // horizontal.v() is rounded up to a multiple of 16, so 100 becomes 112; the ring then
        // allots 4 bytes per pixel.
        int stride = horizontal.v() + 15 & -16;
        ringSize = ringCapacity;
        ring = new RowRingBuffer(stride, ringSize, firstTap);
        for (targetRows = vertical.v(), targetRow = 0; targetRow < targetRows; targetRow++)
        {
            weights = vertical.d(targetRow, out firstTap, out tapCount, out weightOffset);
            // sourceRow only moves forward, so each source row is resampled once even when
            // neighbouring target rows share taps.
            for (; sourceRow < firstTap + tapCount; sourceRow++)
            {
                ResampleRow(hasAlpha, source.jkp(), source.BU2iFd(0, sourceRow), horizontal, ring.GetBuffer(), ring.AdvanceRow());
            }

            targetOffset = target.BU2iFd(0, targetRow);
            int firstBufferedRow;
            int[] allOffsets = ring.GetRowOffsets(out firstBufferedRow);
            // Offsets come back oldest first, starting at firstBufferedRow, so skipping firstTap -
            // firstBufferedRow entries makes offsets[0] the row firstTap. With a ring of 4 after
            // rows 0 to 5, firstBufferedRow is 2, and firstTap 3 gives skip 1.
            skip = firstTap - firstBufferedRow;
            offsets = new int[allOffsets.Length - skip];
            Array.Copy(allOffsets, skip, offsets, 0, offsets.Length);
            ResampleColumn(hasAlpha, weights, weightOffset, tapCount, ring.GetBuffer(), offsets, horizontal.v(), target.jkp(), targetOffset);
        }
    }

    private static void ResampleColumn(bool hasAlpha, short[] weights, int weightOffset, int tapCount, byte[] rows, int[] rowOffsets, int width, int[] target, int targetOffset)
    {
        for (int x = 0; x < width; x++)
        {
            int pixelOffset = x*4;
            int[] sums = new int[4];
            int tap;
            short weight;
            for (tap = 0; tap < tapCount; tap++)
            {
                weight = weights[weightOffset + tap];
                sums[0] += weight*rows[rowOffsets[tap] + pixelOffset];
                sums[1] += weight*rows[rowOffsets[tap] + pixelOffset + 1];
                sums[2] += weight*rows[rowOffsets[tap] + pixelOffset + 2];
                if (hasAlpha)
                {
                    sums[3] += weight*rows[rowOffsets[tap] + pixelOffset + 3];
                }
            }

            // Weights carry 14 fraction bits, so a single weight of 16384 returns the input byte
            // unchanged. The shift drops the fraction, and Clamp bounds the result.
            sums[0] >>= 14;
            sums[1] >>= 14;
            sums[2] >>= 14;
            if (hasAlpha)
            {
                sums[3] >>= 14;
            }

            byte blue = Clamp(sums[0]);
            byte green = Clamp(sums[1]);
            byte red = Clamp(sums[2]);
            byte alpha = 255;
            if (hasAlpha)
            {
                alpha = Clamp(sums[3]);
                // Alpha is raised to at least the largest colour byte, so no colour value exceeds
                // it; without alpha, the output alpha is 255.
                byte maxColor = Math.Max(blue, Math.Max(green, red));
                if (alpha < maxColor)
                {
                    alpha = maxColor;
                }
            }

            target[x + targetOffset] = ArithmeticHelper.d(alpha, red, green, blue);
        }
    }

    private static void ResampleRow(bool hasAlpha, int[] source, int sourceOffset, RowSource horizontal, byte[] rows, int rowOffset)
    {
        int[] sums;
        int x,
            tap,
            start;
        short weight;
        int width = horizontal.v();
        for (x = 0; x < width; x++)
        {
            short[] weights;
            int firstTap,
                tapCount,
                weightOffset;
            weights = horizontal.d(x, out firstTap, out tapCount, out weightOffset);
            start = sourceOffset + firstTap;
            sums = new int[4];
            for (tap = 0; tap < tapCount; tap++)
            {
                weight = weights[weightOffset + tap];
                // Byte 0 of the ring row takes bits 0-7 of the source int, up to byte 3 from bits
                // 24-31, and ResampleColumn reads them back in that order as blue, green, red and
                // alpha. Without alpha, byte 3 is left unwritten.
                sums[0] += weight*(byte) source[start + tap];
                sums[1] += weight*(byte) (source[start + tap] >> 8);
                sums[2] += weight*(byte) (source[start + tap] >> 16);
                if (hasAlpha)
                {
                    sums[3] += weight*(byte) (source[start + tap] >> 24);
                }
            }

            sums[0] >>= 14;
            sums[1] >>= 14;
            sums[2] >>= 14;
            if (hasAlpha)
            {
                sums[3] >>= 14;
            }

            rows[rowOffset + x*4] = Clamp(sums[0]);
            rows[rowOffset + x*4 + 1] = Clamp(sums[1]);
            rows[rowOffset + x*4 + 2] = Clamp(sums[2]);
            if (hasAlpha)
            {
                rows[rowOffset + x*4 + 3] = Clamp(sums[3]);
            }
        }
    }

    private static byte Clamp(int value)
    {
        // The unsigned cast turns negatives into huge values, so one test accepts 0 to 255;
        // otherwise -3 gives 0 and 300 gives 255.
        if ((uint) value < 256)
        {
            return (byte) value;
        }

        if (value < 0)
        {
            return 0;
        }

        return 255;
    }

    /// <summary>
    /// Fixed-size ring of rows, rowStride bytes each; current is the slot to fill next, and nextRow
    /// counts on from firstRow as rows are added.
    /// </summary>
    private sealed class RowRingBuffer
    {
        private readonly int rowStride;
        private readonly int rowCount;
        private readonly int[] offsets;
        private int current;
        private int nextRow;
        private readonly byte[] buffer;

        public RowRingBuffer(int width, int rowCount, int firstRow)
        {
            rowStride = width*4;
            this.rowCount = rowCount;
            this.current = 0;
            this.nextRow = firstRow;
            buffer = new byte[rowStride*rowCount];
            this.offsets = new int[this.rowCount];
        }

        public byte[] GetBuffer()
        {
            return buffer;
        }

        public int AdvanceRow()
        {
            // Returns the byte offset of the slot to fill and wraps current to 0 after the last
            // slot, so once the ring is full the oldest row is overwritten.
            int offset = this.current*rowStride;
            this.nextRow++;
            this.current++;
            if (this.current == this.rowCount)
            {
                this.current = 0;
            }

            return offset;
        }

        public int[] GetRowOffsets(out int firstRow)
        {
            // After wrapping, current points at the oldest slot, so listing from there runs oldest
            // to newest, and firstRow is the row in the first slot. The same offsets array is
            // refilled on each call, which is why ConvertImage copies it.
            firstRow = this.nextRow - this.rowCount;
            int slot = this.current;
            for (int index = 0; index < this.rowCount; index++)
            {
                this.offsets[index] = slot*rowStride;
                slot++;
                if (slot == this.rowCount)
                {
                    slot = 0;
                }
            }

            return this.offsets;
        }
    }
}
