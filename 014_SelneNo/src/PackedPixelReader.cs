/*
 * Unpacks rows of fixed-width packed pixels, which arrive in arbitrary byte chunks, into a target
 * buffer, optionally clipped to an output rectangle. ReadRecord first skips bytes above the
 * rectangle and then completes a pixel split across chunks. ProcessPixels then copies visible runs
 * through CopyPixels, using SkipToVisible to jump hidden ones. bitPosition is the absolute bit in
 * the image, with rows padded to whole bytes. Bits that cannot be written yet stay in a backlog
 * for WriteRecord.
 */
using System;

internal abstract class PackedPixelReader : IGraphicsState
{
    private readonly int bitsPerPixel;
    private readonly int imageWidth;
    private readonly int imageHeight;
    /// <summary>
    /// Row length in bits rounded up to a whole byte; paddingBits is the difference from the
    /// unpadded row.
    /// </summary>
    private readonly long strideBits;
    private readonly long paddingBits;
    /// <summary>
    /// Bytes left from an earlier chunk. This is either a private copy holding less than one pixel,
    /// or, when the target filled up, the caller's own array with backlogOffset..backlogLength as
    /// the unread range.
    /// </summary>
    private byte[] backlog;
    private int backlogLength;
    private int backlogOffset;
    private int backlogBitOffset;
    private long storedBits;
    /// <summary>
    /// Whole bytes still to be discarded before pixels matter, such as the rows above
    /// outputBounds.Top.
    /// </summary>
    private int bytesToSkip;
    /// <summary>
    /// Bit position of the next visible pixel when outputBounds is set; SkipToVisible never
    /// advances past it.
    /// </summary>
    private long nextBitPosition;
    private SelneNo.Rectangle outputBounds;
    private int position1D;
    private long bitPosition;
    private int level;
    private uint colorBits;

    protected abstract void CopyPixels(object target, ref int pos, byte[] src, int from, int bitOffset, int count);

    /// <summary>
    /// For width 10 at 3 bits, rowBits is 30, paddingBits is (8 - 6) % 8 = 2 and strideBits is 32,
    /// so a Top of 1 skips 4 bytes.
    /// </summary>
    protected PackedPixelReader(int newBitDepth, int imageWidth, int imageHeight, SelneNo.Rectangle newOutputBounds)
    {
        this.imageWidth = imageWidth;
        this.imageHeight = imageHeight;

        long rowBits = (long)this.imageWidth * newBitDepth;
        this.paddingBits = (8 - rowBits % 8) % 8;
        this.strideBits = ((rowBits + 7) / 8) * 8;

        this.bitsPerPixel = newBitDepth;

        this.outputBounds = newOutputBounds;
        this.bytesToSkip = (int)(this.outputBounds.Top * this.strideBits / 8);
    }

    public SelneNo.Point Position
    {
        get
        {
            int y = (int)(this.bitPosition / this.strideBits);
            return new SelneNo.Point((int)(this.bitPosition % this.strideBits / this.bitsPerPixel), y);
        }
    }

    public int Position1DCoord
    {
        get { return this.position1D; }
    }

    protected int BitsPerPixel()
    {
        return this.bitsPerPixel;
    }

    public bool IsEnabled()
    {
        return this.backlog != null;
    }

    public int GetLevel()
    {
        return this.level;
    }

    public void SetLevel(int value)
    {
        this.level = value;
    }

    public uint GetColorBits()
    {
        return this.colorBits;
    }

    public void SetColorBits(uint value)
    {
        this.colorBits = value;
    }

    /// <summary>
    /// Drains a backlog holding at least one full pixel, as left when the target filled mid-chunk;
    /// count serves as the target capacity here.
    /// </summary>
    public void WriteRecord(object target, int count, ref int pos)
    {
        if (this.backlog != null && this.storedBits >= this.bitsPerPixel)
        {
            this.ProcessPixels(target, count, ref pos, this.backlog, this.backlogOffset, this.backlogLength);
        }
    }

    /// <summary>
    /// Jumps to pixel (x, y) and cancels any pending byte skip.
    /// </summary>
    public void SetOrigin(int x, int y)
    {
        this.bitPosition = y * this.strideBits + (long)x * this.bitsPerPixel;
        this.bytesToSkip = 0;
    }

    /// <summary>
    /// Jumps to the start of row y; when y is below Top, bytesToSkip turns negative, which the &gt;
    /// 0 test in ReadRecord treats as no skip.
    /// </summary>
    public void SetFlags(int y)
    {
        this.bitPosition = y * this.strideBits;
        this.nextBitPosition = this.bitPosition;
        this.bytesToSkip = (int)(((long)this.outputBounds.Top - y) * this.strideBits / 8);
    }

    /// <summary>
    /// stride is the target capacity in pixels and pos the next index in it; count is the number of
    /// bytes of src to consume.
    /// </summary>
    public void ReadRecord(byte[] src, int count, object target, int stride, ref int pos)
    {
        if (target == null)
        {
            throw new System.ArgumentNullException("target");
        }

        if (stride - pos <= 0)
        {
            throw new System.ArgumentOutOfRangeException("pos", "Value must be less that consumer length.");
        }

        if (count < 0)
        {
            throw new System.ArgumentOutOfRangeException("count", "Count must be greater than 0");
        }

        int copyCount = 0;
        int lineOffset;
        int colOffset;
        byte[] buf;
        // While rows above the visible area remain, bytes are only counted off; any bytes of the
        // chunk beyond the skip are processed below.
        if (this.bytesToSkip > 0)
        {
            int toSkip = System.Math.Min(count, this.bytesToSkip);
            copyCount += toSkip;
            this.bitPosition += toSkip * 8;
            this.bytesToSkip -= toSkip;
        } else if (this.backlog != null)
        {
            // A backlog that already holds a whole pixel is not handled here and throws, so
            // WriteRecord must drain it before the next ReadRecord.
            if (this.storedBits < this.bitsPerPixel)
            {
                // Only as many bytes as complete one pixel are borrowed from src; with 12 bits per
                // pixel and 4 stored bits that is (12 - 4 + 7) / 8 = 1 byte.
                long bytesNeeded = (this.bitsPerPixel - this.storedBits + 7) / 8;
                long toCopy = System.Math.Min(count - copyCount, bytesNeeded);

                long len = this.backlogLength + toCopy;
                buf = new byte[len];
                for (lineOffset = 0; lineOffset < this.backlogLength; lineOffset++)
                {
                    buf[lineOffset] = this.backlog[lineOffset];
                }

                for (; lineOffset < len; lineOffset++)
                {
                    buf[lineOffset] = src[copyCount++];
                    this.backlogLength++;
                }

                this.backlog = buf;
                this.storedBits += toCopy * 8;

                if (toCopy == bytesNeeded)
                {
                    int backLogLine = (int)(this.bitPosition / this.strideBits);
                    colOffset = (int)(this.bitPosition % this.strideBits / this.bitsPerPixel);
                    int width = (int)(this.storedBits / this.bitsPerPixel);

                    width = this.outputBounds.IsEmpty ? System.Math.Min(this.imageWidth - colOffset, width) : System.Math.Min(this.outputBounds.Right - colOffset, width);

                    if (colOffset == 0)
                    {
                        this.OnNewRow();
                    }

                    // Pixels left of the visible area are reported through OnPixelRun and skipped
                    // instead of copied.
                    if (colOffset < this.outputBounds.Left)
                    {
                        int toSkip = System.Math.Min(this.outputBounds.Left - colOffset, width);
                        this.OnPixelRun(buf, this.backlogOffset, this.backlogBitOffset, toSkip);
                        this.bitPosition += toSkip * (long)this.bitsPerPixel;
                    } else
                    {
                        width = System.Math.Min(width, stride - pos);

                        this.CopyPixels(target, ref pos, buf, this.backlogOffset, this.backlogBitOffset, width);

                        colOffset += width;

                        if (colOffset == this.imageWidth)
                        {
                            backLogLine++;
                            this.bitPosition = backLogLine * this.strideBits;
                        } else
                        {
                            this.bitPosition += width * (long)this.bitsPerPixel;
                        }
                    }

                    // A partly used last byte is given back to src so ProcessPixels reads its
                    // remaining bits. At 3 bits, with 2 stored bits from bit 6 and one borrowed
                    // byte, 3 pixels use 9 bits, ending at bit 7, so that byte is read again.
                    if (this.bitPosition % 8 > 0)
                    {
                        copyCount--;
                    }

                    this.backlog = null;
                    this.backlogOffset = 0;
                    this.backlogLength = 0;
                    this.backlogBitOffset = 0;
                    this.storedBits = 0;
                }
            } else
            {
                throw new SelneNo.CoreExceptions.FrameworkException("Unexpectedly storedBits = " + this.storedBits + ", bitsPerPixel = " + this.bitsPerPixel + ".");
            }
        }

        // if bits left in src then process them
        if (copyCount < count)
        {
            this.ProcessPixels(target, stride, ref pos, src, copyCount, count);
        }

        this.position1D += count;
    }

    protected virtual void OnNewRow()
    {
    }

    /// <summary>
    /// Hook receiving pixels that are passed over rather than copied, given as a byte, a starting
    /// bit and a pixel count; empty by default.
    /// </summary>
    protected virtual void OnPixelRun(byte[] src, int offset, int bitOffset, int count)
    {

    }

    /// <summary>
    /// Copies pixels from src bytes from..to-1 while a whole pixel remains, the target has room and
    /// rows remain; whatever is left goes to StoreBacklog.
    /// </summary>
    private void ProcessPixels(object target, int stride, ref int pos, byte[] src, int from, int to)
    {
        int column, pixelCount, bitOffset;
        int pixelBits = this.BitsPerPixel();
        long toPixel;
        int row = (int)(this.bitPosition / this.strideBits);
        column = (int)(this.bitPosition % this.strideBits / pixelBits);

        if (row >= this.imageHeight)
        {
            return;
        }

        if (column >= this.imageWidth)
        {
            return;
        }

        // toPixel is the number of unread bits, since the first byte is entered at bitOffset.
        bitOffset = (int)(this.bitPosition % 8);
        toPixel = ((long)to - from) * 8L - bitOffset;
        while (toPixel >= pixelBits && pos < stride && row < this.imageHeight)
        {
            pixelCount = 0;
            if (this.outputBounds.IsEmpty)
            {
                pixelCount = System.Math.Min(this.imageWidth - column, (int)(toPixel / pixelBits));
            } else
            {
                // With clipping, hidden pixels are skipped first, and copying happens only once
                // bitPosition has landed exactly on the next visible pixel.
                this.SkipToVisible(src, ref from, toPixel, ref column, ref row);
                if (this.bitPosition == this.nextBitPosition)
                {
                    bitOffset = (int)(this.bitPosition % 8);
                    pixelCount = this.GetVisibleWidth(from, to, bitOffset, column);
                }
            }

            pixelCount = System.Math.Min(pixelCount, stride - pos);

            if (pixelCount > 0)
            {
                if (column == 0)
                {
                    this.OnNewRow();
                }

                this.CopyPixels(target, ref pos, src, from, bitOffset, pixelCount);
                from += (int)((pixelCount * (long)pixelBits + bitOffset) / 8);
                column = column + pixelCount;
                this.bitPosition = this.bitPosition + pixelCount * (long)pixelBits;

                if (column == this.imageWidth)
                {
                    column = 0;
                    row++;

                    // if not whole byte in one line we need align it
                    if (this.paddingBits > 0)
                    {
                        from++;
                        this.bitPosition = this.bitPosition + this.paddingBits;
                    }
                }
            }

            bitOffset = (int)(this.bitPosition % 8);
            toPixel = ((long)to - from) * 8L - bitOffset;
        }

        if (row < this.imageHeight)
        {
            this.StoreBacklog(src, from, to, bitOffset, toPixel, column, row);
        }
        else
        {
            backlog = null;
        }
    }

    /// <summary>
    /// Moves bitPosition toward nextBitPosition using at most the available bits: first whole rows,
    /// then up to the row boundary, then whole pixels. Each step is capped at the target, and from
    /// advances by the bytes crossed.
    /// </summary>
    private void SkipToVisible(byte[] src, ref int from, long bits, ref int column, ref int row)
    {
        if (this.outputBounds.Contains(column, row))
        {
            this.nextBitPosition = this.bitPosition;
            return;
        }

        // A new target is chosen only once the previous one is reached. With Left 2, Top 1,
        // strideBits 32 and 3 bits per pixel, row 0 targets 1 * 32 + 2 * 3 = 38. Rows below the
        // rectangle, or its last row past Right, target the image end.
        if (this.bitPosition >= this.nextBitPosition)
        {
            if (row < outputBounds.Top)
            {
                this.nextBitPosition = this.outputBounds.Top * this.strideBits + this.outputBounds.Left * this.bitsPerPixel;
            } else if (row >= outputBounds.Bottom)
            {
                this.nextBitPosition = this.imageHeight * this.strideBits;
            } else if (column < this.outputBounds.Left)
            {
                this.nextBitPosition = row * this.strideBits + this.outputBounds.Left * this.bitsPerPixel;
            } else if (row + 1 == this.outputBounds.Bottom)
            {
                this.nextBitPosition = this.imageHeight * this.strideBits;
            } else
            {
                this.nextBitPosition = (row + 1) * this.strideBits + outputBounds.Left * bitsPerPixel;
            }
        }

        long len = System.Math.Min(this.bitPosition + bits / this.strideBits * this.strideBits, this.nextBitPosition);
        bits -= (len - this.bitPosition);
        if (len % this.strideBits + bits >= this.strideBits)
        {
            long toAlignment = this.strideBits - len % this.strideBits;
            long newLen = System.Math.Min(len + toAlignment, this.nextBitPosition);
            bits -= (newLen - len);
            len = newLen;
        }

        len = System.Math.Min(len + bits / this.bitsPerPixel * this.bitsPerPixel, this.nextBitPosition);
        int newRow = (int)(len / this.strideBits);
        int newColumn = (int)(len % this.strideBits / this.bitsPerPixel);

        int len2 = (int)(len / 8 - this.bitPosition / 8);
        from += len2;

        // When the jump ends inside the visible rows but not at column 0, the pixels crossed in
        // that row are reported through OnPixelRun, counted from the row start if a row boundary
        // was crossed.
        if (newRow >= this.outputBounds.Top && newRow < this.outputBounds.Bottom && newColumn < this.outputBounds.Right && newColumn > 0)
        {
            if (row < newRow)
            {
                int bitOffset = (int)((len - newRow * this.strideBits) / 8);
                this.OnNewRow();

                this.OnPixelRun(src, from - bitOffset, 0, newColumn);
            } else
            {
                if (column == 0)
                {
                    this.OnNewRow();
                }

                this.OnPixelRun(src, from - len2, (int)(this.bitPosition % 8), newColumn - column);
            }
        }

        column = newColumn;
        row = newRow;
        this.bitPosition = len;
    }

    /// <summary>
    /// Whole pixels available in from..to, clipped so copying stops at outputBounds.Right.
    /// </summary>
    private int GetVisibleWidth(long from, long to, long bitOffset, int column)
    {
        int width = (int)(((to - from) * 8L - bitOffset) / this.bitsPerPixel);

        // align available width with the output bound
        int right = outputBounds.Right - column;
        return System.Math.Min(width, right);
    }

    /// <summary>
    /// Keeps the bits ProcessPixels could not write. When at least a pixel remains, the target was
    /// full, so the caller's array is referenced rather than copied and must stay unchanged until
    /// WriteRecord drains it.
    /// </summary>
    private void StoreBacklog(byte[] src, int from, int to, int bitOffs, long toPixel, int column, int row)
    {
        if (to == from)
        {
            backlog = null;
            backlogLength = 0;
            backlogOffset = 0;
            backlogBitOffset = 0;
            storedBits = 0;
            return;
        }

        if (toPixel >= bitsPerPixel)
        {
            backlogLength = to;
            backlog = src;
            backlogOffset = from;
            backlogBitOffset = bitOffs;
            storedBits = toPixel;
            return;
        }

        // A partial pixel is copied only while its position may still be visible; otherwise the
        // rest of the row is skipped through bytesToSkip.
        if (outputBounds.IsEmpty || outputBounds.Contains(column, row) || row >= outputBounds.Top && row < outputBounds.Bottom && column < outputBounds.Right)
        {
            backlogLength = (to - from);
            backlog = new byte[backlogLength];
            for (int i = 0; i < backlogLength; i++)
            {
                backlog[i] = src[from++];
            }

            backlogOffset = 0;
            backlogBitOffset = bitOffs;
            storedBits = toPixel;
        } else
        {
            bitPosition += toPixel;
            bytesToSkip = (int)((strideBits - bitPosition % strideBits) / 8);

            backlog = null;
            backlogLength = 0;
            backlogOffset = 0;
            backlogBitOffset = 0;
            storedBits = 0;
        }
    }
}
