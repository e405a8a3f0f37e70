/*
 * Unpacks rows of fixed-width, bit-packed samples from byte input that may arrive in chunks of any
 * size. Runs of whole samples go to the subclass's CopyPixels, and output can be limited to a
 * rectangular region. A single bit cursor, bitPosition, marks where the next sample starts; rows
 * are padded to byte boundaries, so each row spans rowBits bits. ReadBytes first skips bytes
 * before the region or completes a sample split across the previous chunk. DecodePixels then walks
 * the rest, using SeekRegion to pass over samples outside the region and StorePending to keep
 * leftover bits for the next call. Every positioning or read call is also forwarded to the chained
 * IRangeBuffer added through CopyFrom.
 */
using System;
using SelneNo;

internal abstract class PackedPixelDecoder : IRangeBuffer
{
    private readonly int width;
    private readonly int height;
    private readonly long rowBits;
    private readonly long rowPaddingBits;
    private byte[] pendingData;
    private int pendingLength;
    private int pendingOffset;
    private int pendingBitOffset;
    private long pendingBits;
    private long regionStart;
    private Rectangle region;
    private long bitPosition;
    private IRangeBuffer next;
    private int bufferLength;
    private int bytesProcessed;

    private readonly int bitsPerSample;
    private int bytesToSkip;

    /// <summary>
    /// Receives count samples starting at bit bitOffset of data[offset]. outputIndex is passed by
    /// reference, and the base class uses its updated value for later limit checks; count is
    /// already clamped to limit minus outputIndex.
    /// </summary>
    protected abstract void CopyPixels(
        ref int outputIndex, byte[] data, int offset, int bitOffset, int count);

    protected PackedPixelDecoder(int stripWidth, int w, int h, Rectangle roi)
    {
        this.width = w;
        this.height = h;
        // Each row is padded to a whole byte. Width 10 at 1 bit per sample gives 10 bits, so
        // rowPaddingBits is (8 - 2) % 8 = 6 and rowBits is 16.
        long bitsperstrip = (long)this.width * (long)stripWidth;
        this.rowPaddingBits = (8L - bitsperstrip % 8L) % 8L;
        this.rowBits = (bitsperstrip + 7L) / 8L * 8L;

        this.bitsPerSample = stripWidth;
        this.region = roi;

        // Bytes before the region's top row are skipped before any decoding; Top 3 with rowBits 16
        // gives 6 bytes.
        this.bytesToSkip = (int)(this.region.Top * this.rowBits / 8L);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Point GetPosition()
    {
        // With rowBits 16, 4 bits per sample and bitPosition 40, this gives row 2 and column (40 %
        // 16) / 4 = 2.
        int y = (int)(this.bitPosition / this.rowBits);
        return new Point(
            (int)((this.bitPosition % this.rowBits) / GetBitsPerSample()),
            y);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetBytesProcessed()
    {
        return this.bytesProcessed;
    }

    private void SetBytesProcessed(int length)
    {
        this.bytesProcessed = length;
    }

    /// <summary>
    /// True while bits from an earlier chunk are held in pendingData, waiting to be completed or
    /// flushed.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsClosed()
    {
        return this.pendingData != null;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetLength()
    {
        return this.bufferLength;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetLength(int firstDataHeaderSize)
    {
        // Negative sizes throw; zero is raised to 1, and the accepted value is passed down the
        // chain.
        if (firstDataHeaderSize >= 0)
        {
            firstDataHeaderSize = Math.Max(1, firstDataHeaderSize);
            this.bufferLength = firstDataHeaderSize;

            if (this.next != null)
            {
                this.next.SetLength(firstDataHeaderSize);
            }
        }
        else
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312880355));
        }
    }

    protected int GetBitsPerSample()
    {
        return this.bitsPerSample;
    }

    /// <summary>
    /// Flushes held input only when it contains at least one whole sample; a partial sample stays
    /// pending until ReadBytes supplies the rest. The chained buffer receives the caller's original
    /// outputIndex, not the one advanced here.
    /// </summary>
    public void ReadInt(int limit, ref int outputIndex)
    {
        int nextOutputIndex;
        nextOutputIndex = outputIndex;

        if (this.pendingData != null)
        {
            if (this.pendingBits >= GetBitsPerSample())
            {
                DecodePixels(limit, ref outputIndex, this.pendingData, this.pendingOffset, this.pendingLength);
            }
        }

        if (this.next != null)
        {
            this.next.ReadInt(limit, ref nextOutputIndex);
        }
    }

    public void SetRange(int x, int y)
    {
        // Places the cursor at pixel (x, y) and cancels any pending skip of bytes before the
        // region, so the next input is read as starting at that pixel.
        this.bitPosition = y * this.rowBits + x * (long)GetBitsPerSample();
        this.bytesToSkip = 0;

        if (this.next != null)
        {
            this.next.SetRange(x, y);
        }
    }

    /// <summary>
    /// Appends buffer at the end of the chain, so repeated calls build a list instead of replacing
    /// next; the new tail takes this decoder's current length.
    /// </summary>
    public void CopyFrom(IRangeBuffer buffer)
    {
        if (buffer == null)
        {
            return;
        }

        if (this.next == null)
        {
            this.next = buffer;
            buffer.SetLength(GetLength());
        }
        else
        {
            this.next.CopyFrom(buffer);
        }
    }

    public void SetLimit(int row)
    {
        // Moves the cursor to the start of row and restarts region tracking there. bytesToSkip
        // becomes the bytes between row and the region's top: Top 5, row 2 and rowBits 16 give 6.
        // A row at or below Top gives zero or a negative value, which ReadBytes treats as nothing
        // to skip.
        this.bitPosition = row * this.rowBits;
        this.regionStart = this.bitPosition;
        this.bytesToSkip = (int)(((long)this.region.Top - row) * this.rowBits / 8L);

        if (this.next != null)
        {
            this.next.SetLimit(row);
        }
    }

    public void ReadBytes(byte[] input, int count, int limit, ref int outputIndex)
    {
        // Captured before this decoder advances outputIndex, so the chained buffer writes from the
        // same starting index.
        int nextOutputIndex = outputIndex;

        if (limit - outputIndex <= 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312880374), StringDecoder.DecodeString(312880269));
        }

        if (count < 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312880306), StringDecoder.DecodeString(312880201));
        }

        var outputLength = 0;

        // While bytes before the region remain, this step only consumes them; any bytes of the
        // chunk past the skip still go to DecodePixels below.
        if (this.bytesToSkip > 0)
        {
            int remain = Math.Min(count, this.bytesToSkip);
            outputLength += remain;
            this.bitPosition += remain * 8;
            this.bytesToSkip -= remain;
        }
        else
        {
            if (this.pendingData != null)
            {
                // A held partial sample is completed first. tempRemain is the number of bytes
                // still needed: 12 bits per sample with 4 held gives (12 - 4 + 7) / 8 = 1 byte.
                // The held bytes start at index 0 here because StorePending copies partial samples
                // into a fresh array.
                if (this.pendingBits < GetBitsPerSample())
                {
                    long tempRemain = (GetBitsPerSample() - this.pendingBits + 7) / 8;
                    long remain = Math.Min(count - outputLength, tempRemain);
                    long length = this.pendingLength + remain;
                    byte[] newData = new byte[length];

                    int i;
                    for (i = 0; i < this.pendingLength; i++)
                    {
                        newData[i] = this.pendingData[i];
                    }

                    for (; i < length; i++)
                    {
                        newData[i] = input[outputLength++];
                        this.pendingLength++;
                    }

                    this.pendingData = newData;
                    this.pendingBits += remain * 8;

                    // The sample is decoded only once enough bytes have arrived; otherwise the
                    // enlarged pendingData waits for the next chunk.
                    if (remain == tempRemain)
                    {
                        int y = (int)(this.bitPosition / this.rowBits);
                        int column = (int)((this.bitPosition % this.rowBits) / GetBitsPerSample());
                        // x is the number of whole samples in the combined bits, capped at the
                        // pixels left in the row or before the region's right edge.
                        int x = (int)(this.pendingBits / GetBitsPerSample());

                        if (this.region.IsEmpty)
                        {
                            x = Math.Min(this.width - column, x);
                        }
                        else
                        {
                            x = Math.Min(this.region.Right - column, x);
                        }

                        if (column == 0)
                        {
                            OnRowStart();
                        }

                        // Samples left of the region are reported through OnPixelsSkipped and only
                        // move the cursor.
                        if (column < this.region.Left)
                        {
                            int v = Math.Min(this.region.Left - column, x);
                            OnPixelsSkipped(newData, this.pendingOffset, this.pendingBitOffset, v);
                            this.bitPosition += (long)v * GetBitsPerSample();
                        }
                        else
                        {
                            x = Math.Min(x, limit - outputIndex);
                            var intermediate = outputIndex;
                            CopyPixels(ref intermediate, newData, this.pendingOffset, this.pendingBitOffset, x);
                            outputIndex = intermediate;
                            column += x;

                            // Finishing the row moves the cursor to the start of the next row,
                            // which also steps over the row's padding bits.
                            if (column == this.width)
                            {
                                y++;
                                this.bitPosition = y * this.rowBits;
                            }
                            else
                            {
                                this.bitPosition += (long)x * GetBitsPerSample();
                            }
                        }

                        // If the completed sample ends mid-byte, that last byte also holds the
                        // start of the next sample. Stepping outputLength back one hands that byte
                        // back to DecodePixels.
                        if (this.bitPosition % 8 > 0)
                        {
                            outputLength--;
                        }

                        this.pendingData = null;
                        this.pendingOffset = 0;
                        this.pendingLength = 0;
                        this.pendingBitOffset = 0;
                        this.pendingBits = 0;
                    }
                }
                else
                {
                    // A held remainder that already holds a whole sample is not merged with new
                    // input; this throws, and ReadInt is the call that decodes such remainders.
                    throw new SelneNo.CoreExceptions.FrameworkException(StringDecoder.DecodeString(312880230));
                }
            }
        }

        // Decodes the remaining bytes from outputLength up to count. bytesProcessed still grows by
        // the full count, skipped bytes included.
        if (outputLength < count)
        {
            DecodePixels(limit, ref outputIndex, input, outputLength, count);
        }

        SetBytesProcessed(GetBytesProcessed() + count);

        if (this.next != null)
        {
            this.next.ReadBytes(input, count, limit, ref nextOutputIndex);
        }
    }

    protected virtual void OnRowStart()
    {
    }

    protected virtual void OnPixelsSkipped(byte[] input, int offset, int bitOffset, int count)
    {
    }

    /// <summary>
    /// i2 is the current byte index and i1 the end index of the input slice. Nothing happens once
    /// the cursor is past the last row or column.
    /// </summary>
    private void DecodePixels(int limit, ref int outputIndex, byte[] input, int i2, int i1)
    {
        int y = (int)(this.bitPosition / this.rowBits);
        int x = (int)(this.bitPosition % this.rowBits / GetBitsPerSample());

        if (y < this.height)
        {
            if (x < this.width)
            {
                int bitOffset = (int)(this.bitPosition % 8);
                // remain counts the usable bits from the cursor's bit within the current byte to
                // the end of the slice.
                long remain = (i1 - i2) * 8L - bitOffset;

                while (remain >= GetBitsPerSample() && outputIndex < limit && y < this.height)
                {
                    int length = 0;
                    if (this.region.IsEmpty)
                    {
                        length = Math.Min(this.width - x, (int)(remain / GetBitsPerSample()));
                    }
                    else
                    {
                        // With a region, SeekRegion first moves the cursor over samples outside
                        // it. Pixels are copied only when the cursor lands exactly on regionStart;
                        // otherwise length stays 0 and the loop retries with the reduced remain.
                        SeekRegion(input, ref i2, remain, ref x, ref y);

                        if (this.bitPosition == this.regionStart)
                        {
                            bitOffset = (int)(this.bitPosition % 8);
                            length = GetRegionPixelCount(i2, i1, bitOffset, x);
                        }
                    }

                    length = Math.Min(length, limit - outputIndex);

                    if (length > 0)
                    {
                        if (x == 0)
                        {
                            OnRowStart();
                        }

                        CopyPixels(ref outputIndex, input, i2, bitOffset, length);

                        // The bytes consumed include the starting bit offset: 3 samples of 4 bits
                        // starting at bit 4 advance (12 + 4) / 8 = 2 bytes.
                        int increment = (int)(((long)length * GetBitsPerSample() + bitOffset) / 8);
                        i2 += increment;

                        x += length;
                        this.bitPosition += (long)length * GetBitsPerSample();

                        if (x == this.width)
                        {
                            x = 0;
                            y++;

                            // At a row end, the padding bits finish the partly used byte, so one
                            // more byte is stepped over. Width 10 at 1 bit per sample advances 1
                            // byte for the samples and 1 for the padding, 16 bits in all.
                            if (this.rowPaddingBits > 0)
                            {
                                i2++;
                                this.bitPosition += this.rowPaddingBits;
                            }
                        }
                    }

                    bitOffset = (int)(this.bitPosition % 8);
                    remain = (i1 - i2) * 8L - bitOffset;
                }

                // Leftover bits are saved only while rows remain; after the last row, held data is
                // dropped.
                if (y < this.height)
                {
                    StorePending(input, i2, i1, bitOffset, remain, x, y);
                }
                else
                {
                    this.pendingData = null;
                }
            }
        }
    }

    /// <summary>
    /// Moves the cursor toward regionStart without passing it and without using more than main
    /// bits. Skipped pixels that fall within the region's rows are reported to the subclass.
    /// </summary>
    private void SeekRegion(byte[] data, ref int offset, long main, ref int column, ref int row)
    {
        // Inside the region nothing moves; regionStart is pinned to the cursor so DecodePixels can
        // copy from here.
        if (this.region.Contains(column, row))
        {
            this.regionStart = this.bitPosition;
            return;
        }

        // Once the cursor has reached the old target, the next entry point is chosen in this
        // order. Above the region, it is the region's top-left corner. Below it, or past the right
        // edge on its last row, it is the end of the image. Left of it, it is the current row's
        // Left edge; otherwise it is the next row's Left edge.
        if (this.bitPosition >= this.regionStart)
        {
            if (row < this.region.Top)
            {
                this.regionStart = (long)this.region.Top * this.rowBits + (long)this.region.Left * GetBitsPerSample();
            }
            else if (row >= this.region.Bottom)
            {
                this.regionStart = this.height * this.rowBits;
            }
            else if (column < this.region.Left)
            {
                this.regionStart = row * this.rowBits + (long)this.region.Left * GetBitsPerSample();
            }
            else if (row + 1 == this.region.Bottom)
            {
                this.regionStart = this.height * this.rowBits;
            }
            else
            {
                this.regionStart = (((long)row + 1) * this.rowBits) + ((long)this.region.Left * GetBitsPerSample());
            }
        }

        // The cursor advances by whole rows first, then to the row end if the rest of main crosses
        // it, then by whole samples; each step is capped at regionStart.
        long val = Math.Min(this.bitPosition + (main / this.rowBits) * this.rowBits, this.regionStart);
        main -= (val - this.bitPosition);

        if ((val % this.rowBits) + main >= this.rowBits)
        {
            long rowRemain = this.rowBits - val % this.rowBits;
            long rowEnd = Math.Min(val + rowRemain, this.regionStart);
            main -= (rowEnd - val);
            val = rowEnd;
        }

        val = Math.Min(val + (main / GetBitsPerSample()) * GetBitsPerSample(), this.regionStart);

        int y = (int)(val / this.rowBits);
        int x = (int)((val % this.rowBits) / GetBitsPerSample());

        // The byte offset moves by the number of byte boundaries crossed between the old and the
        // new cursor.
        int increment = (int)(val / 8 - this.bitPosition / 8);
        offset = offset + increment;

        // Skipped pixels are reported only when the new position lies within the region's rows,
        // left of Right and past column 0. A row change also signals OnRowStart, and the skipped
        // data then starts at that row's first byte.
        if (y >= this.region.Top && y < this.region.Bottom && x < this.region.Right && x > 0)
        {
            if (row < y)
            {
                int i1 = (int)((val - (y * this.rowBits)) / 8);
                OnRowStart();
                OnPixelsSkipped(data, offset - i1, 0, x);
            }
            else
            {
                if (column == 0)
                {
                    OnRowStart();
                }

                OnPixelsSkipped(data, offset - increment, (int)(this.bitPosition % 8), x - column);
            }
        }

        column = x;
        row = y;
        this.bitPosition = val;
    }

    /// <summary>
    /// Counts the whole samples between begin and end after the starting bit offset, capped at the
    /// pixels left before the region's right edge.
    /// </summary>
    private int GetRegionPixelCount(long begin, long end, long ending, int x)
    {
        int v = (int)(((end - begin) * 8 - ending) / GetBitsPerSample());
        int max = this.region.Right - x;
        return Math.Min(v, max);
    }

    private void StorePending(byte[] data, int offset, int end, int bitOffset, long i1, int x, int i2)
    {
        // All input was consumed, so nothing is held.
        if (end == offset)
        {
            this.pendingData = null;
            this.pendingLength = 0;
            this.pendingOffset = 0;
            this.pendingBitOffset = 0;
            this.pendingBits = 0;
            return;
        }

        // Fewer bits than one sample remain. If the cursor lies outside the region's rows or right
        // of Right, those bits are dropped and the rest of the row becomes bytesToSkip. Otherwise
        // the bytes are copied into a new array starting at index 0, which the partial-sample path
        // of ReadBytes relies on.
        if (i1 < GetBitsPerSample())
        {
            if (!this.region.IsEmpty && !this.region.Contains(x, i2) && !(i2 >= this.region.Top && i2 < this.region.Bottom && x < this.region.Right))
            {
                this.bitPosition += i1;
                this.bytesToSkip = (int)((this.rowBits - this.bitPosition % this.rowBits) / 8);

                this.pendingData = null;
                this.pendingLength = 0;
                this.pendingOffset = 0;
                this.pendingBitOffset = 0;
                this.pendingBits = 0;
                return;
            }

            this.pendingLength = (int)(end - offset);
            this.pendingData = new byte[this.pendingLength];
            for (int i3 = 0; i3 < this.pendingLength; i3++)
            {
                this.pendingData[i3] = data[offset++];
            }

            this.pendingOffset = 0;
            this.pendingBitOffset = bitOffset;
            this.pendingBits = i1;
            return;
        }

        // At least one whole sample remains, which happens when output space ran out. The caller's
        // array is kept by reference, with pendingLength set to the end index rather than a
        // length, matching how ReadInt passes pendingOffset and pendingLength to DecodePixels.
        // That array therefore has to stay unchanged until ReadInt drains it.
        if (i1 >= GetBitsPerSample())
        {
            this.pendingLength = end;
            this.pendingData = data;

            this.pendingOffset = offset;
            this.pendingBitOffset = bitOffset;
            this.pendingBits = i1;
        }
    }
}
