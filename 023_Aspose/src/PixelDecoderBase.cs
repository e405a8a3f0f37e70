/*
 * Unpacks bit-packed pixel rows, fed in byte packets of any size, into a destination through the
 * subclass's ConvertPixels. One bit position over the whole image, with rows padded to whole
 * bytes, tracks progress across calls. Unpack first skips bytes above the viewport, then completes
 * any sample split across the previous packet, then passes the rest to UnpackSequential. With a
 * non-empty viewport, SkipToBarrier jumps over bits outside it, and pixels left of it still reach
 * the Accumulate hooks. Bits short of a sample, or left over when the destination filled, are kept
 * for the next Unpack or Flush.
 */
using System;

/// <summary>
/// Base class for readers that unpack bit-packed pixel rows.
/// </summary>
internal abstract class PixelDecoderBase : StripBuffer
{
    private readonly int bitsPerSample;

    private readonly int width;

    private readonly int height;

    /// <summary>
    /// Row stride in bits, rounded up to whole bytes.
    /// </summary>
    private readonly long rowBits;

    private readonly long rowPadding;

    /// <summary>
    /// Leftover bytes from an earlier packet, or null when nothing is buffered; it is either a copy
    /// or the caller's own packet array, as SavePartial decides.
    /// </summary>
    private byte[] partialBytes;

    /// <summary>
    /// Exclusive end index of the buffered data within partialBytes.
    /// </summary>
    private int partialLength;

    private int partialOffset;

    private int partialBitOffset;

    private long partialBits;

    /// <summary>
    /// Bytes still to be dropped before any unpacking.
    /// </summary>
    private int skipBytes;

    /// <summary>
    /// Bit position where the next viewport pixel starts, or the image end when no viewport pixel
    /// remains.
    /// </summary>
    private long barrier;

    private IntRect viewport;

    private int bytesRead;

    /// <summary>
    /// Bit offset of the next unread bit, counted from the start of the first row.
    /// </summary>
    private long position;

    private int flags;

    private uint backColor;

    protected abstract void ConvertPixels(object dest, ref int destIndex, byte[] source, int offset, int bitOffset, int count);

    protected PixelDecoderBase(int bitsPerSample, int width, int height, IntRect viewport)
    {
        this.width = width;
        this.height = height;
        long bits = (long)this.width * (long)bitsPerSample;
        // Example: width 5 at 3 bits per sample is 15 bits, so rowPadding is 1 and rowBits is 16.
        this.rowPadding = (8L - bits % 8L) % 8L;
        this.rowBits = (bits + 7L) / 8L * 8L;
        this.bitsPerSample = bitsPerSample;
        this.viewport = viewport;
        // Rows above the viewport are dropped as whole bytes; e.g. Top 2 with rowBits 16 skips 4
        // bytes.
        this.skipBytes = (int)(this.viewport.Top * this.rowBits / 8L);
    }

    /// <summary>
    /// Gets the current pixel.
    /// </summary>
    public PackedPoint CurrentPixel
    {
        get
        {
            // Example: position 37 with rowBits 16 and 3-bit samples is row 37 / 16 = 2, column
            // (37 % 16) / 3 = 1.
            int row = (int)(this.position / this.rowBits);
            return new PackedPoint((int)((this.position % this.rowBits) / this.bitsPerSample), row);
        }
    }

    /// <summary>
    /// Gets the number of bytes passed to the reader.
    /// </summary>
    public int BytesRead
    {
        get { return this.bytesRead; }
    }

    /// <summary>
    /// Gets the bits per pixel (bits per sample).
    /// </summary>
    protected int GetBitsPerSample() { return this.bitsPerSample; }

    /// <summary>
    /// Gets a value indicating whether this instance has partial bits.
    /// </summary>
    public bool HasPartialBits
    {
        get { return this.partialBytes != null; }
    }

    /// <summary>
    /// Gets or sets the flags.
    /// </summary>
    public int Flags
    {
        get { return this.flags; }
        set { this.flags = value; }
    }

    /// <summary>
    /// Gets or sets the background color.
    /// </summary>
    public uint BackColor
    {
        get { return this.backColor; }
        set { this.backColor = value; }
    }

    public void Flush(object dest, int destLength, ref int destIndex)
    {
        // Drains only a buffer holding at least one whole sample, which is what remains when the
        // destination filled up.
        if (this.partialBytes != null && this.partialBits >= bitsPerSample)
            this.UnpackSequential(dest, destLength, ref destIndex, this.partialBytes, this.partialOffset, this.partialLength);
    }

    public void Seek(int x, int y)
    {
        this.position = (y * this.rowBits) + (x * (long)this.bitsPerSample);
        this.skipBytes = 0;
    }

    public void SeekRow(int row)
    {
        this.position = row * this.rowBits;
        // The result is zero or negative once row is at or below viewport.Top, which turns
        // skipping off.
        this.skipBytes = (int)(((long)this.viewport.Top - (long)row) * this.rowBits / 8L);
    }

    public void Unpack(byte[] pixelPacket, int length, object dest, int destLength, ref int destIndex)
    {
        if (dest == null)
            throw new System.ArgumentNullException(ResourceCache.Lookup(596810056));

        if (destLength - destIndex <= 0)
            throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596809919), ResourceCache.Lookup(596809890));

        if (length < 0)
            throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596809982), ResourceCache.Lookup(596810222));

        int i = 0;   // Index in packet array

        if (this.skipBytes > 0)
        {
            // Skipping bytes before the viewport.

            int skipBytesCount = Math.Min(length, this.skipBytes);
            // Skipped bytes advance the position 8 bits each; if the packet ends inside the skip
            // region, the rest is skipped on the next call.
            i += skipBytesCount;
            this.position += skipBytesCount * 8;
            this.skipBytes -= skipBytesCount;
        }
        else if (this.partialBytes != null)
        {
            // Unpack rest of unsaved bits and resume.

            if (this.partialBits < bitsPerSample)
            {
                // Complete the buffered pixel with bytes from this packet
                long bytesRequired = (this.bitsPerSample - this.partialBits + 7L) / 8L;
                // Takes only the bytes that finish one sample, e.g. 12-bit samples with 4 bits
                // buffered need (12 - 4 + 7) / 8 = 1 byte. A shorter packet is buffered whole and
                // nothing is unpacked yet.
                long bytesToConsume = Math.Min((long)length - i, bytesRequired);
                // Save rest of packet to partial bits
                byte[] partial = new byte[this.partialLength + bytesToConsume];

                for (int j = 0; j < this.partialLength; j++)
                    partial[j] = this.partialBytes[j];
                for (int j = this.partialLength; j < partial.Length; j++)
                {
                    partial[j] = pixelPacket[i++];
                    this.partialLength++;
                }

                this.partialBytes = partial;
                this.partialBits += bytesToConsume * 8;

                if (bytesToConsume == bytesRequired)
                {
                    // Unpack buffered bits
                    int rowNumber = (int)(this.position / this.rowBits);
                    int colNumber = (int)((this.position % this.rowBits) / bitsPerSample);
                    int colCount = (int)(this.partialBits / bitsPerSample);

                    if (this.viewport.IsEmpty)
                        colCount = Math.Min(this.width - colNumber, colCount);
                    else
                        colCount = Math.Min(this.viewport.Right - colNumber, colCount);

                    if (colNumber == 0)
                        this.ResetAccumulator();

                    // Check left and right bounds
                    if (colNumber < this.viewport.Left)
                    {
                        // Columns to the left of the viewport
                        int colsUnpacked = Math.Min(this.viewport.Left - colNumber, colCount);
                        // Pixels left of the viewport only pass through Accumulate and advance the
                        // position; nothing is written to dest.
                        this.Accumulate(partial, this.partialOffset, this.partialBitOffset, colsUnpacked);
                        this.position += (colsUnpacked * (long)this.bitsPerSample);
                    }
                    else
                    {
                        // Unpack row data
                        colCount = Math.Min(colCount, destLength - destIndex);
                        this.ConvertPixels(dest, ref destIndex, partial, this.partialOffset, this.partialBitOffset, colCount);
                        colNumber += colCount;

                        // At a row's end the position jumps to the next row start, passing over
                        // the padding bits.
                        if (colNumber == this.width)
                        {
                            rowNumber++;
                            this.position = rowNumber * this.rowBits;
                        }
                        else
                        {
                            this.position += (colCount * (long)this.bitsPerSample);
                        }
                    }

                    // Test partial byte
                    if (this.position % 8 > 0) i--;

                    // Reset state
                    this.partialBytes = null;
                    // The partial state is cleared only after the position check above. That check
                    // steps i back one byte when the position ends mid-byte, so the sequential
                    // pass rereads the byte holding the next sample's first bits.
                    this.partialOffset = 0;
                    this.partialLength = 0;
                    this.partialBitOffset = 0;
                    this.partialBits = 0;
                }
            }
            else
            {
                // A buffer already holding a whole sample is drained by Flush; calling Unpack
                // before that throws.
                throw new DocumentStateException(ResourceCache.Lookup(596810191));
            }
        }

        // Sequential unpacking
        if (i < length)
        {
            this.UnpackSequential(dest, destLength, ref destIndex, pixelPacket, i, length);
        }

        // Counts the whole packet, including skipped and buffered bytes.
        this.bytesRead += length;
    }

    /// <summary>
    /// Empty hooks. ResetAccumulator runs at each row start and Accumulate receives pixels that are
    /// passed over, so an override can follow a row from column 0.
    /// </summary>
    protected virtual void ResetAccumulator() { }

    protected virtual void Accumulate(byte[] source, int index, int offset, int count) { }

    private void UnpackSequential(object dest, int destLength, ref int destIndex, byte[] source, int offset, int end)
    {
        int col;
        int bitOffset;
        int colCount;
        int colWidth = this.GetBitsPerSample();
        long pBits;

        // Past the last row or column nothing is unpacked, and the partial state is left
        // unchanged.
        int rowNumber = (int)(this.position / this.rowBits);
        col = (int)((this.position % this.rowBits) / colWidth);

        if (rowNumber >= this.height || col >= this.width)
            return;

        bitOffset = (int)(this.position % 8);
        // Bits available from the current bit to the packet end, e.g. 3 bytes starting at bit 5
        // give 24 - 5 = 19.
        pBits = ((long)end - offset) * 8 - bitOffset;

        while (pBits >= colWidth && destIndex < destLength && rowNumber < this.height)
        {
            colCount = 0;

            if (this.viewport.IsEmpty)
            {
                colCount = Math.Min(this.width - col, (int)(pBits / colWidth));
            }
            else
            {
                // SkipToBarrier may move position and offset past data outside the viewport; a run
                // is counted only when it lands exactly on the barrier.
                this.SkipToBarrier(source, ref offset, pBits, ref col, ref rowNumber);

                if (this.position == this.barrier)
                {
                    bitOffset = (int)(this.position % 8);
                    colCount = this.CountColumns(offset, end, bitOffset, col);
                }
            }

            // Clamped to the room left in dest; once dest is full the loop stops and the rest goes
            // to SavePartial.
            colCount = Math.Min(colCount, destLength - destIndex);

            if (colCount > 0)
            {
                if (col == 0)
                    this.ResetAccumulator();

                this.ConvertPixels(dest, ref destIndex, source, offset, bitOffset, colCount);

                // Whole bytes crossed: e.g. 3 samples of 4 bits starting at bit 4 give (12 + 4) /
                // 8 = 2, and the new bit offset is 0.
                int bytesUnpacked = (int)(((colCount * (long)colWidth) + (long)bitOffset) / 8);
                offset += bytesUnpacked;
                col += colCount; // Move to next column
                this.position += (colCount * (long)colWidth);

                if (col == this.width)
                {
                    col = 0;
                    rowNumber++;

                    // After a row's last sample, offset still points at the byte holding the
                    // padding bits, so one byte plus rowPadding bits reaches the next row. E.g.
                    // width 5 at 3 bits from bit 0: 15 / 8 = 1, plus 1 gives byte 2.
                    if (this.rowPadding > 0)
                    {
                        offset += 1;
                        this.position += this.rowPadding;
                    }
                }
            }

            bitOffset = (int)(this.position % 8);
            pBits = ((long)end - offset) * 8 - bitOffset;
        }

        if (rowNumber < this.height)
        {
            this.SavePartial(source, offset, end, bitOffset, pBits, col, rowNumber);
        }
        else
        {
            this.partialBytes = null;
        }
    }

    private void SkipToBarrier(byte[] source, ref int offset, long bits, ref int col, ref int row)
    {
        // Inside the viewport there is nothing to skip; setting the barrier to the position lets
        // the caller start a run.
        if (this.viewport.Contains(col, row))
        {
            this.barrier = this.position;
            return;
        }

        // A new barrier is chosen only after the old one is reached. E.g. viewport Left 2, Top 1
        // with rowBits 16 and 4-bit samples gives 1 * 16 + 2 * 4 = 24 from a row above.
        if (this.position >= this.barrier)
        {
            if (row < this.viewport.Top)
            {
                this.barrier = this.viewport.Top * this.rowBits + this.viewport.Left * (long)this.bitsPerSample;
            }
            else if (row >= this.viewport.Bottom)
            {
                // Below the viewport, or right of it on its last row, the barrier is the image
                // end, so all remaining data is passed over.
                this.barrier = this.height * this.rowBits;
            }
            else if (col < this.viewport.Left)
            {
                this.barrier = row * this.rowBits + this.viewport.Left * (long)this.bitsPerSample;
            }
            else if (row + 1 == this.viewport.Bottom)
            {
                this.barrier = this.height * this.rowBits;
            }
            else
            {
                this.barrier = (row + 1) * this.rowBits + this.viewport.Left * (long)this.bitsPerSample;
            }
        }

        // Jumps as many whole rows as the available bits cover, stopping at the barrier, and takes
        // the distance moved off bits.
        long newPos = Math.Min(this.position + (bits / this.rowBits) * this.rowBits, this.barrier);
        long delta = newPos - this.position;
        bits -= delta;

        // Adjust beginning
        if (newPos % this.rowBits + bits >= this.rowBits)
        {
            // If the remaining bits reach past the current row's end, the position moves to that
            // end first, or to the barrier if it is nearer.
            long bitsLeft = this.rowBits - (newPos % this.rowBits);
            long pos = Math.Min(newPos + bitsLeft, this.barrier);
            bits -= (pos - newPos);
            newPos = pos;
        }

        // Advances by whole samples only, so the position stays on a sample start.
        newPos = Math.Min(newPos + ((bits / bitsPerSample) * bitsPerSample), this.barrier);

        int rowNumber = (int)(newPos / this.rowBits);
        int newCol = (int)((newPos % this.rowBits) / bitsPerSample);
        // Byte distance moved, added to offset so it keeps pointing at the byte that holds the
        // position.
        int charPos = (int)((newPos / 8) - (this.position / 8));
        offset += charPos;

        // If the new position is in a viewport row, left of its right edge and past column 0, that
        // row's passed-over pixels are fed to Accumulate.
        if (rowNumber >= this.viewport.Top && rowNumber < this.viewport.Bottom && newCol < this.viewport.Right && newCol > 0)
        {
            if (row < rowNumber)
            {
                // Landed on a later row: offset minus bytesLeft is that row's first byte, and its
                // first newCol pixels are accumulated after a reset.
                int bytesLeft = (int)((newPos - (rowNumber * this.rowBits)) / 8);
                this.ResetAccumulator();
                this.Accumulate(source, offset - bytesLeft, 0, newCol);
            }
            else
            {
                if (col == 0)
                    this.ResetAccumulator();
                // Same row: feeds the pixels from the old column up to the new one, starting at
                // the old byte and bit.
                this.Accumulate(source, offset - charPos, (int)(this.position % 8), newCol - col);
            }
        }

        col = newCol;
        row = rowNumber;
        this.position = newPos;
    }

    private int CountColumns(long offset, long end, long bitOffset, int col)
    {
        // Whole samples left in the packet, capped at the columns before viewport.Right; e.g. 5
        // bytes at bit 0, 4-bit samples and 3 columns to the edge give 3.
        int count = (int)(((end - offset) * 8 - bitOffset) / bitsPerSample);
        int columnsToRight = this.viewport.Right - col;    // Columns in row to the right from col
        return Math.Min(count, columnsToRight);
    }

    private void SavePartial(byte[] sourceArea, int srcOffset, int byteOffset, int colOffset, long bitCount, int colCount, int rowCount)
    {
        if (byteOffset == srcOffset)
        {
            this.partialBytes = null;
            this.partialLength = 0;
            this.partialOffset = 0;
            this.partialBitOffset = 0; this.partialBits = 0;
        }
        else if (bitCount < bitsPerSample)
        {
            // Fewer bits than one sample remain; they are kept only if the sample they begin could
            // still be delivered or accumulated.
            if (this.viewport.IsEmpty || this.viewport.Contains(colCount, rowCount)
                || (rowCount >= this.viewport.Top && rowCount < this.viewport.Bottom && colCount < this.viewport.Right))
            {
                // Save as unprocessed part of packet
                this.partialLength = byteOffset - srcOffset;
                // Copied into a new array, so later writes to the packet array do not change the
                // buffered bits.
                this.partialBytes = new byte[this.partialLength];
                for (int i = 0; i < this.partialLength; i++)
                {
                    this.partialBytes[i] = sourceArea[srcOffset++];
                }
                this.partialOffset = 0;
                this.partialBitOffset = colOffset;
                this.partialBits = bitCount;
            }
            else
            {
                // Skip all packet
                this.position += bitCount;
                // Passing over the leftover bits ends on a byte boundary; the rest of the row is
                // then skipped as whole bytes.
                this.skipBytes = (int)((this.rowBits - (this.position % this.rowBits)) / 8);
                this.partialBytes = null;
                this.partialLength = 0;
                this.partialOffset = 0;
                this.partialBitOffset = 0;
                this.partialBits = 0;
            }
        }
        else if (bitCount >= bitsPerSample)
        {
            // With a whole sample or more left, the caller's own array is kept with its offsets,
            // so it must stay unchanged until Flush.
            this.partialLength = byteOffset;
            this.partialBytes = sourceArea;
            this.partialOffset = srcOffset;
            this.partialBitOffset = colOffset;
            this.partialBits = bitCount;
        }
    }
}
