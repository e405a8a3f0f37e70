/*
 * Unpacks rows of packed pixels, of any bit width, from input buffers that arrive in pieces, and
 * hands pixel runs to a subclass through WriteSpan, or to WriteRow for pixels skipped around the
 * read rectangle. A bit cursor (bitPosition) tracks the place in the image, with each row rounded
 * up to whole bytes. ApplyBuffer first drops bytes still to be skipped, then completes a pixel
 * split across buffers, then passes the rest to ProcessData, which keeps any leftover tail as
 * pending. Every Apply and SetLevel call is forwarded down a chain of stages added through
 * ApplyState, and each stage starts from the same output index. SetLevel or ApplyRange places the
 * cursor before data is fed.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;

internal abstract class BitRowStream : IStateMachine2
{
    private readonly int bitsPerPixel;
    private readonly int width;
    private readonly int height;
    /// <summary>
    /// Row length in bits, rounded up to a whole number of bytes, so every row starts byte-aligned.
    /// </summary>
    private readonly long rowBits;
    /// <summary>
    /// Unused bits at the end of each row, from 0 to 7.
    /// </summary>
    private readonly long rowPadding;
    /// <summary>
    /// Input bytes carried between calls: either a copied tail holding less than one pixel, or the
    /// caller's own list when output room ran out. pendingOffset, pendingBitOffset and pendingBits
    /// give where its data starts, the bit within that byte, and how many bits remain.
    /// </summary>
    private IList<byte> pending;
    private int pendingLength;
    private int pendingOffset;
    private int pendingBitOffset;
    private long pendingBits;
    /// <summary>
    /// Input bytes to drop before pixels are decoded, measured from the rows above bounds.Top.
    /// </summary>
    private int bytesToSkip;
    /// <summary>
    /// Bit position that SkipOutsideBounds is moving toward; it equals bitPosition while the cursor
    /// is inside bounds.
    /// </summary>
    private long targetPosition;
    private Rectangle bounds;
    private int bytesRead;
    private long bitPosition;
    /// <summary>
    /// Next stage in the chain; every Apply and SetLevel call is passed on to it.
    /// </summary>
    private IStateMachine2 nextStage;
    /// <summary>
    /// Set through ApplyValue; ProcessData multiplies its input byte advance by it.
    /// </summary>
    private int level;

    protected abstract void WriteSpan(ref int position, IList<byte> source, int offset, int bitOffset, int pixelCount);

    protected BitRowStream(int bitsPerPixel, int width, int height, Rectangle readBounds)
    {
        this.width = width;
        this.height = height;
        long rawRowBits = (long)this.width * bitsPerPixel;
        // Example: width 5 at 1 bit per pixel gives rawRowBits 5, padding 3 and rowBits 8; width 3
        // at 24 bits gives 72, 0 and 72.
        long rawRowBitPadding = (8 - rawRowBits % 8) % 8;
        rowBits = (rawRowBits + 7) / 8 * 8;
        rowPadding = rawRowBitPadding;
        this.bitsPerPixel = bitsPerPixel;

        this.bounds = readBounds;
        // Whole rows above the read rectangle are skipped as bytes, e.g. Top 2 with rowBits 64
        // gives 16 bytes.
        this.bytesToSkip = (int)(this.bounds.Top * rowBits / 8);
    }

    public Point GetPosition()
    {
        int y = (int)(bitPosition / rowBits);
        int x = (int)(bitPosition % rowBits / bitsPerPixel);
        return new Point(x, y);
    }
    
    public int GetBytesRead()
    {
        return this.bytesRead;
    }
    
    public bool HasPendingData()
    {
        return this.pending != null;
    }

    public int GetLevel()
    {
        return this.level;
    }

    /// <summary>
    /// Stores the value for this stage and, through the chain, for every later stage.
    /// </summary>
    public void ApplyValue(int value)
    {
        this.level = value;
        if (this.nextStage == null) return;
        this.nextStage.ApplyValue(value);
    }

    protected int GetBitsPerPixel()
    {
        return this.bitsPerPixel;
    }

    public void ApplyOffset(int direction, ref int length)
    {
        // The starting output index is kept so the next stage writes from the same place, not from
        // where this stage stopped.
        int pstart = length;
        // Only pending data holding at least one whole pixel is drained here; smaller tails wait
        // for the next ApplyBuffer. direction acts as the limit on the output index, and length is
        // the index that WriteSpan advances.
        if (this.pending != null && this.pendingBits >= this.bitsPerPixel)
        {
            this.ProcessData(direction, ref length, this.pending, this.pendingOffset, this.pendingLength);
        }

        if (this.nextStage != null)
        {
            this.nextStage.ApplyOffset(direction, ref pstart);
        }
    }

    public void ApplyRange(int x, int y)
    {
        // Moves the cursor straight to pixel (x, y) and cancels any skip, so the next bytes fed
        // are taken as starting at that pixel.
        this.bitPosition = y * rowBits + (long)x * this.bitsPerPixel;
        this.bytesToSkip = 0;
        if (this.nextStage != null)
        {
            this.nextStage.ApplyRange(x, y);
        }
    }

    /// <summary>
    /// Appends next at the end of the chain; the stage that first receives it hands it its current
    /// level.
    /// </summary>
    public void ApplyState(IStateMachine2 next)
    {
        if (next == null)
        {
            return;
        }

        if (this.nextStage == null)
        {
            this.nextStage = next;
            next.ApplyValue(this.GetLevel());
            return;
        }

        this.nextStage.ApplyState(next);
    }

    public void SetLevel(int invertibleValue)
    {
        // Puts the cursor at the start of row invertibleValue. bytesToSkip becomes the bytes
        // between that row and bounds.Top, e.g. Top 3, row 1, rowBits 16 gives 4 bytes; for rows
        // at or below Top it is zero or negative and skips nothing.
        this.bitPosition = invertibleValue * rowBits;
        this.targetPosition = this.bitPosition;
        this.bytesToSkip = (int)(((long)this.bounds.Top - invertibleValue) * rowBits / 8);
        if (this.nextStage != null)
        {
            this.nextStage.SetLevel(invertibleValue);
        }
    }

    /// <summary>
    /// Here offset acts as the count of valid bytes in source, length as the output limit and
    /// position as the output index that is advanced.
    /// </summary>
    public void ApplyBuffer(IList<byte> source, int offset, int length, ref int position)
    {
        // Kept so the next stage receives the same starting output index.
        int pStart = position;
        if (length - position <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109693971), StringTable.DecodeString(2109693982));
        }

        if (offset < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109694039), StringTable.DecodeString(2109694018));
        }

        int readed = 0;
        int newPos;

        // Skipping and completing pending data exclude each other within one call; if the buffer
        // is shorter than the skip, the rest carries over to the next call.
        if (this.bytesToSkip > 0)
        {
            newPos = Math.Min(offset, this.bytesToSkip);
            readed += newPos;
            this.bitPosition += newPos * 8;
            this.bytesToSkip -= newPos;
        }
        else if (this.pending != null)
        {
            if (this.pendingBits < this.bitsPerPixel)
            {
                // Bytes still needed to finish the split pixel: 24 bits per pixel with 8 pending
                // bits needs (16 + 7) / 8 = 2 bytes.
                long maxReadSize = (this.bitsPerPixel - this.pendingBits + 7) / 8;
                long realReadSize = Math.Min((long)offset - readed, maxReadSize);
                long newSize = this.pendingLength + realReadSize;
                // The pending bytes and the newly taken bytes are joined in one array so the pixel
                // can be read contiguously.
                byte[] tempRaw = new byte[newSize];

                int i;
                for (i = 0; i < this.pendingLength; i++)
                {
                    tempRaw[i] = this.pending[i];
                }

                for (; i < newSize; i++)
                {
                    tempRaw[i] = source[readed++];
                    this.pendingLength++;
                }

                this.pending = tempRaw;
                this.pendingBits += realReadSize * 8;

                // The pixel is emitted only once it is complete; otherwise the longer tail stays
                // pending and the whole buffer has been consumed.
                if (realReadSize == maxReadSize)
                {
                    int y = (int)(this.bitPosition / rowBits);
                    int x = (int)(this.bitPosition % rowBits / this.bitsPerPixel);
                    int bitcount = (int)(this.pendingBits / this.bitsPerPixel);
                    if (this.bounds.IsEmpty)
                    {
                        bitcount = Math.Min(this.width - x, bitcount);
                    }
                    else
                    {
                        bitcount = Math.Min(this.bounds.Right - x, bitcount);
                    }

                    if (x == 0)
                    {
                        this.BeginRow();
                    }

                    // Pixels left of bounds.Left go to WriteRow and only move the cursor; they use
                    // no output room.
                    if (x < this.bounds.Left)
                    {
                        int delta = Math.Min(this.bounds.Left - x, bitcount);
                        this.WriteRow(tempRaw, this.pendingOffset, this.pendingBitOffset, delta);
                        this.bitPosition += (long)delta * this.bitsPerPixel;
                    }
                    else
                    {
                        bitcount = Math.Min(bitcount, length - position);
                        this.WriteSpan(ref position, tempRaw, this.pendingOffset, this.pendingBitOffset, bitcount);
                        x += bitcount;
                        // After the row's last pixel the cursor jumps to the next row start,
                        // passing over the padding bits.
                        if (x == this.width)
                        {
                            y++;
                            this.bitPosition = y * rowBits;
                        }
                        else
                        {
                            this.bitPosition += (long)bitcount * this.bitsPerPixel;
                        }
                    }

                    // If the cursor stopped inside a byte, that byte also starts the next pixel,
                    // so it is handed back for ProcessData to read again.
                    if (this.bitPosition % 8 > 0)
                    {
                        readed--;
                    }

                    this.pending = null;
                    this.pendingOffset = 0;
                    this.pendingLength = 0;
                    this.pendingBitOffset = 0;
                    this.pendingBits = 0;
                }
            }
            else
            {
                // Reached when pending already holds a whole pixel; ApplyOffset is the call that
                // consumes such data.
                throw new FrameworkException(StringTable.DecodeString(2109694051));
            }
        }

        if (readed < offset)
        {
            // Arguments map as: length is the output limit, position the output index, readed the
            // first unread input byte and offset the end of input.
            this.ProcessData(length, ref position, source, readed, offset);
        }

        // The whole buffer length is counted, even when part of it was kept as pending.
        this.bytesRead += offset;
        if (this.nextStage != null)
        {
            // Every stage sees the same input buffer and starts from the output index this call
            // began with.
            this.nextStage.ApplyBuffer(source, offset, length, ref pStart);
        }
    }

    protected virtual void BeginRow() { }

    protected virtual void WriteRow(IList<byte> readOut, int readerPosition, int readerLineBit, int bitcount) { }

    /// <summary>
    /// Emits runs from source[position] up to availablePixelBits, which is a byte index, into
    /// output index length, stopping at direction. Nothing happens unless the cursor lies inside
    /// the image.
    /// </summary>
    private void ProcessData(int direction, ref int length, IList<byte> source, int position, int availablePixelBits)
    {
        int y = (int)(this.bitPosition / rowBits);
        int x = (int)(this.bitPosition % rowBits / this.bitsPerPixel);
        int in_dir = this.GetLevel();
        if (!(y >= this.height || x >= this.width))
        {
            int rowStart = (int)(this.bitPosition % 8);
            // Bits available from the current bit of source[position] to the end of input; 3 bytes
            // left with rowStart 4 gives 20 bits.
            long byteCount = ((long)availablePixelBits - position) * 8 - rowStart;
            // The loop emits pixel runs until the input runs out, the output count reaches
            // direction or the last row is done. Leftover bits within the image are stored as
            // pending for the next buffer.
            while (byteCount >= this.bitsPerPixel && length < direction && y < this.height)
            {
                int bitcount = 0;
                if (this.bounds.IsEmpty)
                {
                    //without bits realign
                    bitcount = Math.Min(this.width - x, (int)(byteCount / this.bitsPerPixel));
                }
                else
                {
                    //with bits realign
                    this.SkipOutsideBounds(source, ref position, byteCount, ref x, ref y);

                    // bitcount stays 0 until SkipOutsideBounds reaches its target, so such passes
                    // only move the cursor.
                    if (this.bitPosition == this.targetPosition)
                    {
                        rowStart = (int)(this.bitPosition % 8);
                        bitcount = this.CountPixels(position, availablePixelBits, rowStart, x);
                    }
                }

                bitcount = Math.Min(bitcount, direction - length);

                if (bitcount > 0)
                {
                    if (x == 0)
                    {
                        this.BeginRow();
                    }

                    this.WriteSpan(ref length, source, position, rowStart, bitcount);

                    // Whole input bytes covered by the run; a partly used last byte is not
                    // counted, so the next run starts in it. Example: 3 pixels of 4 bits from
                    // rowStart 4 give (12 + 4) / 8 = 2 bytes.
                    int readLength = (int)(((long)bitcount * this.bitsPerPixel + rowStart) / 8);
                    position += readLength * in_dir;

                    x += bitcount;
                    this.bitPosition += (long)bitcount * this.bitsPerPixel;

                    if (x == this.width)
                    {
                        x = 0;
                        y++;
                        // A padded row ends inside a byte that the division above left uncounted;
                        // stepping one byte and adding the padding bits brings the cursor to the
                        // next row's first byte. Example: width 5 at 1 bit gives readLength 0,
                        // position + 1 and bitPosition 5 + 3 = 8.
                        if (this.rowPadding > 0)
                        {
                            position++;
                            this.bitPosition += this.rowPadding;
                        }
                    }
                }

                rowStart = (int)(this.bitPosition % 8);
                byteCount = ((long)availablePixelBits - position) * 8 - rowStart;
            }

            // Leftover input is kept only while rows remain; past the last row it is dropped.
            if (y < this.height)
            {
                this.StorePending(source, position, availablePixelBits, rowStart, byteCount, x, y);
            }
            else
            {
                this.pending = null;
            }
        }

    }

    /// <summary>
    /// Moves the cursor over pixels outside bounds toward targetPosition as far as the available
    /// bits allow, updating position, x and y, and reports to WriteRow the pixels it crosses on
    /// rows inside bounds.
    /// </summary>
    private void SkipOutsideBounds(IList<byte> source, ref int position, long byteCount, ref int x, ref int y)
    {
        if (this.bounds.Contains(x, y))
        {
            //Block is inside layer bounds
            this.targetPosition = this.bitPosition;
            return;
        }

        // A new target is chosen only once the last one was reached; it is the next pixel where
        // bounds resume, or the image end when none remain. Example: bounds Left 2, Top 1, width 8
        // at 8 bits (rowBits 64), cursor at (0, 0): target is 1 * 64 + 2 * 8 = 80.
        if (this.bitPosition >= this.targetPosition)
        {
            if (y < this.bounds.Top)
            {
                /*Place is above current rect,
                move to top left*/
                this.targetPosition = this.bounds.Top * rowBits + this.bounds.Left * this.bitsPerPixel;
            }
            else if (y >= this.bounds.Bottom)
            {
                /*Place is below current bounds, don't need to read anything*/
                this.targetPosition = this.height * rowBits;
            }
            else if (x < this.bounds.Left)
            {
                /*Place is on same line as paste rect, but ends outside*/
                this.targetPosition = y * rowBits + this.bounds.Left * this.bitsPerPixel;
            }
            else
            {
                if (y + 1 == this.bounds.Bottom)
                {
                    this.targetPosition = this.height * rowBits;
                }
                else
                {
                    //Place is on same line as paste rect
                    this.targetPosition = (y + 1) * rowBits + this.bounds.Left * this.bitsPerPixel;
                }
            }
        }

        //new position in bits
        long newPos = Math.Min(this.bitPosition + (byteCount / rowBits * rowBits), this.targetPosition);

        // newPos has just moved by whole rows of the available bits, never past the target; the
        // bits used are taken off the remaining count.
        byteCount -= (newPos - this.bitPosition);

        // If the remaining bits reach the end of the current row, the cursor moves to the next row
        // start, again capped at the target.
        if (newPos % rowBits + byteCount >= rowBits)
        {
            long toDrop = rowBits - (newPos % rowBits);
            long np = Math.Min(newPos + toDrop, this.targetPosition);
            byteCount -= (np - newPos);
            newPos = np;
        }

        // Finally it moves by whole pixels, still capped at the target.
        newPos = Math.Min(newPos + (byteCount / this.bitsPerPixel * this.bitsPerPixel), this.targetPosition);

        int localY = (int)(newPos / rowBits);
        int localX = (int)(newPos % rowBits / this.bitsPerPixel);
        // Input advance in bytes, from the byte holding the old cursor to the byte holding the new
        // one.
        int delta = (int)((newPos / 8) - (this.bitPosition / 8));
        position = position + delta;
        // Crossed pixels are reported only when landing in a bounds row with localX above 0 and
        // below bounds.Right.
        if (localY >= this.bounds.Top && localY < this.bounds.Bottom && localX < this.bounds.Right && localX > 0)
        {
            //Entire line is inside
            if (y < localY)
            {
                // deltaC is the byte distance from the new row's start, so that row is written
                // from its first pixel up to localX.
                int deltaC = (int)((newPos - (localY * rowBits)) / 8);
                this.BeginRow();
                this.WriteRow(source, position - deltaC, 0, localX);
            }
            else
            {
                if (x == 0)
                {
                    this.BeginRow();
                }

                //Read up to newPos
                this.WriteRow(source, position - delta, (int)(this.bitPosition % 8), localX - x);
            }
        }

        x = localX;
        y = localY;
        this.bitPosition = newPos;
    }

    /// <summary>
    /// Whole pixels in the remaining input, capped so the run ends at bounds.Right.
    /// </summary>
    private int CountPixels(long position, long availablePixelBits, long rowStart, int x)
    {
        int bitcount = (int)(((availablePixelBits - position) * 8 - rowStart) / this.bitsPerPixel);
        int maxLine = this.bounds.Right - x;
        return Math.Min(bitcount, maxLine);
    }

    /// <summary>
    /// Here length is the input end, bitCount the bit offset within source[position] and bitMod the
    /// remaining bit count.
    /// </summary>
    private void StorePending(IList<byte> source, int position, int length, int bitCount, long bitMod, int x, int y)
    {
        if (position == length)
        {
            this.pending = null;
            this.pendingLength = 0;
            this.pendingOffset = 0;
            this.pendingBitOffset = 0;
            this.pendingBits = 0;
            return;
        }

        // A tail shorter than one pixel is copied into a new array, since source itself is not
        // kept in this case.
        if (bitMod < this.bitsPerPixel)
        {
            if (this.bounds.IsEmpty)
            {
                this.pendingLength = (int)(length - position);
                this.pending = new byte[this.pendingLength];
                for (int i = 0; i < this.pendingLength; i++)
                {
                    this.pending[i] = source[position++];
                }

                this.pendingOffset = 0;
                this.pendingBitOffset = bitCount;
                this.pendingBits = bitMod;
                return;
            }

            // With bounds set, the tail is kept only where it can still feed pixels on a bounds
            // row left of bounds.Right; otherwise its bits are passed over and the rest of the row
            // becomes bytes to skip.
            if (this.bounds.Contains(x, y) || y >= this.bounds.Top && y < this.bounds.Bottom && x < this.bounds.Right)
            {
                this.pendingLength = (int)(length - position);
                this.pending = new byte[this.pendingLength];
                for (int i = 0; i < this.pendingLength; i++)
                {
                    this.pending[i] = source[position++];
                }

                this.pendingOffset = 0;
                this.pendingBitOffset = bitCount;
                this.pendingBits = bitMod;
                return;
            }

            this.bitPosition += bitMod;
            // Example: rowBits 64 with the cursor at bit 40 of its row gives (64 - 40) / 8 = 3
            // bytes.
            this.bytesToSkip = (int)((rowBits - (this.bitPosition % rowBits)) / 8);
            this.pending = null;
            this.pendingLength = 0;
            this.pendingOffset = 0;
            this.pendingBitOffset = 0;
            this.pendingBits = 0;
        }

        // At least one pixel left means the loop stopped on the output limit; the caller's list is
        // kept by reference with its offset for ApplyOffset to drain.
        if (bitMod >= this.bitsPerPixel)
        {
            this.pendingLength = length;
            this.pending = source;
            this.pendingOffset = position;
            this.pendingBitOffset = bitCount;
            this.pendingBits = bitMod;
        }
    }

}
