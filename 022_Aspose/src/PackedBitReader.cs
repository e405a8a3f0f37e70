/*
 * Unpacks rows of fixed-width packed pixels that arrive in byte chunks of any size, keeping a bit
 * cursor, bitPosition, across calls. ReadInto first drops bytes above the region, then completes a
 * pixel split across the previous chunk, then hands the rest to Write. Write emits runs of whole
 * pixels through the abstract EmitRun, moves the cursor, and leaves unused bytes to StorePending
 * for the next call. When a region is set, PreparePoint jumps the cursor to the next position
 * inside it and passes skipped pixels of a region row to EmitRowBytes; BeginRow runs whenever
 * output starts at column 0.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;

internal abstract class PackedBitReader : IPositionCounter
{
    #region Fields
    private readonly int bitsPerPixel;
    private readonly int width;
    private readonly int height;
    private readonly long lineBits;
    private readonly long linePaddingBits;
    private IList<byte> pendingBytes;
    private int pendingCount;
    private int pendingStart;
    private int pendingBitOffset;
    private long pendingBits;
    private int bytesToSkip;
    private long targetPosition;
    private Rectangle region;
    private int processedCount;
    private long bitPosition;
    private int position;
    private uint unsignedPosition;
    #endregion

    #region Constructors
    protected PackedBitReader(int bitsPerPixel, int width, int height, Rectangle rectangle)
    {
        this.width = width;
        this.height = height;

        long pixelBitsLength = (long)this.width * bitsPerPixel;
        // Padding brings each row up to a whole byte: width 5 at 3 bits gives 15 pixel bits, so 1
        // padding bit and 16 line bits.
        this.linePaddingBits = (8 - (pixelBitsLength % 8)) % 8;
        this.lineBits = ((pixelBitsLength + 7) / 8) * 8;
        this.bitsPerPixel = bitsPerPixel;
        this.region = rectangle;
        // Rows above the region top are skipped as whole bytes: Top 2 with 16 line bits skips 4
        // bytes.
        this.bytesToSkip = (int)(this.region.Top * this.lineBits / 8);
    }
    #endregion

    #region Properties
    /// <summary>
    /// Row is bitPosition divided by the line bits, and column is the bit offset inside the row
    /// divided by the pixel size: bitPosition 37 with 16 line bits and 3 bits per pixel gives row
    /// 2, column 1.
    /// </summary>
    public Point Cursor => new Point(
                                    (int)((this.bitPosition % this.lineBits) / this.bitsPerPixel),
                                    (int)(this.bitPosition / this.lineBits));

    public int ProcessedCount => this.processedCount;

    public bool HasLine => !(pendingBytes == null);

    public uint UnsignedPosition => this.unsignedPosition;
    #endregion

    #region Methods
    protected int GetBitsPerPixel()
    {
        return this.bitsPerPixel;
    }

    public int ReadPosition()
    {
        return this.position;
    }

    public void SeekTo(int value)
    {
        this.position = value;
    }

    public void SeekToUnsigned(uint value)
    {
        this.unsignedPosition = value;
    }

    public void WriteFrom(object data, int end, ref int offset)
    {
        // Flushes bytes that StorePending kept because the output filled up, but only while they
        // still hold a whole pixel.
        if (this.pendingBytes != null && this.pendingBits >= this.bitsPerPixel)
        {
            this.Write(data, end, ref offset, this.pendingBytes, this.pendingStart, this.pendingCount);
        }
    }

    public void SeekRange(int x, int y)
    {
        bitPosition = (y * this.lineBits) + ((long)x * this.bitsPerPixel);
        this.bytesToSkip = 0;
    }

    public void WritePosition(int y)
    {
        bitPosition = y * this.lineBits;
        this.targetPosition = bitPosition;
        // The skip count runs from row y to the region top; when y is at or below Top it is zero
        // or negative, and ReadInto only skips while it is positive.
        bytesToSkip = (int)(((this.region.Top - (long)y) * this.lineBits) / 8);
    }

    public void ReadInto(IList<byte> source, int count, object data, int end, ref int offset)
    {
        if (data == null) throw new ArgumentNullException(nameof(data));
        if (end - offset <= 0) throw new ArgumentOutOfRangeException(nameof(end), @"The data array is too small.");
        if (count < 0) throw new ArgumentOutOfRangeException(nameof(count), @"The lenght of source array is unknown.");

        int baseOffset;
        int processed = 0;

        if (this.bytesToSkip > 0)
        {
            // Skipping takes at most this chunk; any remainder is skipped from later chunks, and
            // whatever is left of this chunk then goes to Write.
            int adv = Math.Min(count, this.bytesToSkip);

            processed += adv;
            this.bitPosition += (adv * 8);
            this.bytesToSkip -= adv;
        }
        else if (this.pendingBytes != null)
        {
            if (this.pendingBits < this.bitsPerPixel)
            {
                // Whole bytes still needed to finish the split pixel: 12 bits per pixel with 4
                // pending bits needs 1 more byte.
                long nextTake = (((this.bitsPerPixel - this.pendingBits) + 7L) / 8);

                long takes = Math.Min(count - processed, nextTake);

                long newlength = this.pendingCount + takes;
                IList<byte> list = new byte[newlength];

                int i;

                for (i = 0; i < this.pendingCount; i++)
                {
                    list[i] = this.pendingBytes[i];
                }

                for (; i < newlength; i++)
                {
                    list[i] = source[processed++];
                    this.pendingCount++;
                }

                this.pendingBytes = list;

                this.pendingBits += takes * 8;

                // The pixel is complete only if every needed byte was present; otherwise the
                // joined bytes stay pending and the whole chunk is used up.
                if (takes == nextTake)
                {
                    int cy = (int)(this.bitPosition / this.lineBits);
                    int cx = (int)((this.bitPosition % this.lineBits) / this.bitsPerPixel);
                    baseOffset = (int)(this.pendingBits / this.bitsPerPixel);

                    if (this.region.IsEmpty)
                    {
                        baseOffset = Math.Min(this.width - cx, baseOffset);
                    }
                    else
                    {
                        baseOffset = Math.Min(this.region.Right - cx, baseOffset);
                    }

                    if (cx == 0)
                    {
                        this.BeginRow();
                    }

                    // Pixels left of the region are reported to EmitRowBytes and advance the
                    // cursor, but are not written to data.
                    if (cx < this.region.Left)
                    {
                        int adv = Math.Min(this.region.Left - cx, baseOffset);

                        this.EmitRowBytes(list, this.pendingStart, this.pendingBitOffset, adv);

                        this.bitPosition += (long)adv * this.bitsPerPixel;
                    }
                    else
                    {
                        baseOffset = Math.Min(baseOffset, end - offset);

                        this.EmitRun(data, ref offset, list, this.pendingStart, this.pendingBitOffset, baseOffset);
                        cx += baseOffset;

                        // Reaching the row end moves the cursor to the next row start, which also
                        // steps over the padding bits.
                        if (cx == this.width)
                        {
                            cy++;
                            this.bitPosition = cy * this.lineBits;
                        }
                        else
                        {
                            this.bitPosition += ((long)baseOffset * this.bitsPerPixel);
                        }
                    }

                    // If the cursor stops inside a byte, that byte still holds bits of the next
                    // pixel, so it is counted back into the chunk for Write.
                    if (this.bitPosition % 8 > 0)
                    {
                        processed--;
                    }

                    this.pendingBytes = null;
                    this.pendingStart = 0;
                    this.pendingCount = 0;
                    this.pendingBitOffset = 0;
                    this.pendingBits = 0;
                }
            }
            else
            {
                // Pending data holding a whole pixel has to be flushed by WriteFrom before more
                // bytes come in; otherwise this throws.
                throw new FrameworkException("Internal error.");
            }
        }
        if (processed < count)
        {
            this.Write(data, end, ref offset, source, processed, count);
        }

        this.processedCount += count;
    }

    /// <summary>
    /// Hook run when a run of pixels starts at column 0; empty by default.
    /// </summary>
    protected virtual void BeginRow()
    {
    }

    /// <summary>
    /// Hook that receives pixels passed over outside the region; empty by default.
    /// </summary>
    protected virtual void EmitRowBytes(IList<byte> list, int index, int bits, int pixels)
    {
    }

    private void Write(object data, int end, ref int offset, IList<byte> chunk, int start, int last)
    {
        int cy = (int)(this.bitPosition / this.lineBits);
        int cx = (int)((this.bitPosition % this.lineBits) / this.bitsPerPixel);

        if (cy >= this.height || cx >= this.width)
        {
            return;
        }

        int firstBitOffset = (int)(this.bitPosition % 8);

        // Bits available from the cursor: 3 bytes with the cursor 5 bits into the first leaves 19
        // bits.
        long chunkBitsLength = (((long)last - start) * 8) - firstBitOffset;

        // Stops when less than one pixel is left, the output is full, or the last row is passed.
        while (chunkBitsLength >= this.bitsPerPixel && offset < end && cy < this.height)
        {
            int taken = 0;

            if (this.region.IsEmpty)
            {
                taken = Math.Min(this.width - cx, (int)(chunkBitsLength / this.bitsPerPixel));
            }
            else
            {
                this.PreparePoint(chunk, ref start, chunkBitsLength, ref cx, ref cy);

                if (this.bitPosition == this.targetPosition)
                {
                    firstBitOffset = (int)(this.bitPosition % 8);

                    taken = this.Take(start, last, firstBitOffset, cx);
                }
            }

            taken = Math.Min(taken, end - offset);

            if (taken > 0)
            {
                // Put current part of line to data
                if (cx == 0)
                {
                    this.BeginRow();
                }

                this.EmitRun(data, ref offset, chunk, start, firstBitOffset, taken);

                // Define amount of chunk that we were used
                var used = (int)((((long)taken * this.bitsPerPixel) + firstBitOffset) / 8);

                start += used * (this.ReadPosition() - (int)this.UnsignedPosition);

                cx += taken;
                this.bitPosition += (long)taken * this.bitsPerPixel;

                if (cx == this.width)
                {
                    cx = 0;
                    cy++;

                    if (this.linePaddingBits > 0)
                    {
                        start++;
                        this.bitPosition += this.linePaddingBits;
                    }
                }
            }

            firstBitOffset = (int)(this.bitPosition % 8);

            chunkBitsLength = (((long)last - start) * 8) - firstBitOffset;
        }

        // Whatever did not form a whole pixel inside the image is kept for the next call.
        if (cy < this.height)
        {
            this.StorePending(chunk, start, last, firstBitOffset, chunkBitsLength, cx, cy);
        }
        else
        {
            this.pendingBytes = null;
        }
    }

    private void PreparePoint(IList<byte> chunk, ref int start, long chunkBitsLength, ref int cx, ref int cy)
    {
        // Inside the region the target is the cursor itself and nothing is skipped.
        if (this.region.Contains(cx, cy))
        {
            this.targetPosition = this.bitPosition;
            return;
        }

        // move to the exact position
        if (this.bitPosition >= this.targetPosition)
        {
            if (cy < this.region.Top)
            {
                this.targetPosition = (this.region.Top * this.lineBits) + (this.region.Left * this.bitsPerPixel);
            }
            else if (cy >= this.region.Bottom)
            {
                this.targetPosition = this.height * this.lineBits;
            }
            else if (cx < this.region.Left)
            {
                this.targetPosition = (cy * this.lineBits) + (this.region.Left * this.bitsPerPixel);
            }
            else if (cy + 1 == this.region.Bottom)
            {
                this.targetPosition = this.height * this.lineBits;
            }
            else
            {
                this.targetPosition = ((cy + 1) * this.lineBits) + (this.region.Left * this.bitsPerPixel);
            }
        }

        // segment 1: from current position
        // to the end of partial chunk
        // might be 0 when we are in beginning of the chunk
        var rEnd = Math.Min(this.bitPosition + ((chunkBitsLength / this.lineBits) * this.lineBits), this.targetPosition);
        // First jumps over as many whole rows as the chunk holds, never past the target.
        chunkBitsLength -= (rEnd - this.bitPosition);

        // If the remaining bits reach the end of the current row, jumps to that row end, again
        // capped at the target.
        if ((rEnd % this.lineBits) + chunkBitsLength >= this.lineBits)
        {
            long toChunk = this.lineBits - (rEnd % this.lineBits);
            long jump = Math.Min(rEnd + toChunk, this.targetPosition);
            chunkBitsLength -= (jump - rEnd);
            rEnd = jump;
        }

        rEnd = Math.Min(rEnd + ((chunkBitsLength / this.bitsPerPixel) * this.bitsPerPixel), this.targetPosition);

        int line = (int)(rEnd / this.lineBits);
        int column = (int)((rEnd % this.lineBits) / this.bitsPerPixel);

        var shift = (int)((rEnd / 8) - (this.bitPosition / 8));
        start += shift;

        // Landing part way into a region row reports that row's skipped pixels to EmitRowBytes:
        // from the row start when a new row was entered, else from the old cursor.
        if (line >= this.region.Top && line < this.region.Bottom && column < this.region.Right && column > 0)
        {
            if (cy < line)
            {
                int tail = (int)((rEnd - (line * this.lineBits)) / 8);

                this.BeginRow();
                this.EmitRowBytes(chunk, start - tail, 0, column);
            }
            else
            {
                if (cx == 0)
                {
                    this.BeginRow();
                }

                this.EmitRowBytes(chunk, start - shift, (int)(this.bitPosition % 8), column - cx);
            }
        }

        cx = column;

        cy = line;

        this.bitPosition = rEnd;
    }

    private int Take(long start, long hi, long firstBitOffset, int cx)
    {
        // Whole pixels left in the chunk after the bit offset, capped by the pixels up to the
        // region's right edge.
        var taken = (int)((((hi - start) * 8) - firstBitOffset) / this.bitsPerPixel);
        var vacant = this.region.Right - cx;

        return Math.Min(taken, vacant);
    }

    private void StorePending(IList<byte> chunk, int start, int last, int bitOffset, long bitsLength, int cx, int cy)
    {
        if (last == start)
        {
            this.pendingBytes = null;
            this.pendingCount = 0;
            this.pendingStart = 0;
            this.pendingBitOffset = 0;
            this.pendingBits = 0;
            return;
        }

        if (bitsLength < this.bitsPerPixel)
        {
            // With no region, or with the cursor on a region row left of its right edge, the
            // partial pixel is copied into its own array so that ReadInto can append the next
            // bytes to it.
            if (this.region.IsEmpty || this.region.Contains(cx, cy) || (cy >= this.region.Top && cy < this.region.Bottom && cx < this.region.Right))
            {
                this.pendingCount = (int)((long)last - start);
                this.pendingBytes = new byte[this.pendingCount];
                for (int i = 0; i < this.pendingCount; i++)
                {
                    this.pendingBytes[i] = chunk[start++];
                }

                this.pendingStart = 0;
                this.pendingBitOffset = bitOffset;
                this.pendingBits = bitsLength;
            }
            else
            {
                // A partial pixel outside the region is passed over, and the rest of its row is
                // set to be skipped as whole bytes.
                this.bitPosition += bitsLength;
                this.bytesToSkip = (int)((this.lineBits - (this.bitPosition % this.lineBits)) / 8);

                this.pendingBytes = null;
                this.pendingCount = 0;
                this.pendingStart = 0;
                this.pendingBitOffset = 0;
                this.pendingBits = 0;
            }
        }
        else if (bitsLength >= this.bitsPerPixel)
        {
            // Whole pixels remain only when the output filled up; the chunk itself is kept with
            // pendingCount as its end index, so WriteFrom can resume from pendingStart.
            this.pendingCount = last;
            this.pendingBytes = chunk;
            this.pendingStart = start;
            this.pendingBitOffset = bitOffset;
            this.pendingBits = bitsLength;
        }
    }
    #endregion

    #region Abstracts
    /// <summary>
    /// Called with count pixels that begin bitOffset bits into chunk[start]; offset is passed by
    /// reference so that the output position the caller checks against end can move.
    /// </summary>
    protected abstract void EmitRun(object data, ref int offset, IList<byte> chunk, int start, int bitOffset, int count);
    #endregion
}
