/*
 * Reads a bit-packed pixel stream row by row while tracking a bit position, and hands pixels to
 * subclass hooks. InvertPixels receives pixels that are output, and Encode and Reset receive
 * pixels that are passed over. Each row is padded to whole bytes. A non-empty region limits
 * output, with SkipToRegion moving the position over data outside it. Bytes that end inside a
 * pixel, or that remain once maxPixels is reached, are held as pending data until the next Write
 * or Flush. Write, Flush, SetPosition and SeekRow are also forwarded down a chain of attached
 * sinks.
 */
using System;

internal abstract class OffsetBase : Jt
{
	private readonly int width;
	private readonly int height;
	/// <summary>
	/// Row length in bits, rounded up to a whole byte; positions are in bits, so row is position /
	/// rowBits.
	/// </summary>
	private readonly long rowBits;
	private readonly long paddingBits;
	/// <summary>
	/// Bytes carried between calls; Flush passes pendingLength as the end index, so it equals a
	/// length only when pendingOffset is 0.
	/// </summary>
	private byte[] pending;
	private int pendingLength;
	private int pendingOffset;
	private int pendingBitOffset;
	private long pendingBits;
	/// <summary>
	/// Bytes still to drop before pixels are read; Write skips only while this is positive.
	/// </summary>
	private int skipBytes;
	/// <summary>
	/// Bit position up to which SkipToRegion skips; WritePixels emits region pixels only once
	/// position equals it.
	/// </summary>
	private long limit;
	private BlockRegion region;
	private long position;
	/// <summary>
	/// Next sink in the chain; Attach appends new sinks after the last one.
	/// </summary>
	private Jt next;
	private int level;
	private int bytesWritten;
	private readonly int bitsPerPixel;
	protected abstract void InvertPixels(ref int count, byte[] data, int offset, int bitOffset, int pixels);
	protected OffsetBase(int bitsPerPixel, int width, int height, BlockRegion region)
	{
	    this.region = region;
	    this.width = width;
	    this.height = height;
	    long bits = ((long)this.width) * ((long)bitsPerPixel);
	    // Example: width 5 at 3 bits per pixel gives 15 bits, so paddingBits is 1 and rowBits is
	    // 16.
	    this.paddingBits = (8L - (bits % 8L)) % 8L;
	    this.rowBits = ((bits + 7L) / 8L) * 8L;
	    this.bitsPerPixel = bitsPerPixel;
	    // Bytes covering region.B() whole rows are dropped before reading starts.
	    this.skipBytes = (int)((((long)this.region.B()) * this.rowBits) / 8L);
	}
	public ColorBuffer Position
	{
	    get
	    {
	        int row = (int)(this.position / this.rowBits);
	        return new ColorBuffer((int)((this.position % this.rowBits) / (long)this.BitsPerPixel()), row);
	    }
	}
	public int BytesWritten
	{
	    get
	    {
	        return this.bytesWritten;
	    }
	}
	private void SetBytesWritten(int value)
	{
	    this.bytesWritten = value;
	}
	public bool HasPending
	{
	    get
	    {
	        return this.pending != null;
	    }
	}
	public int Level
	{
	    get
	    {
	        return this.level;
	    }
	    set
	    {
	        // Negative values throw, 0 is raised to 1, and the result is copied down the chain.
	        if (value >= 0)
	        {
	            value = System.Math.Max(1, value);
	            this.level = value;
	            if (this.next != null)
	            {
	                this.next.Level = value;
	            }
	        }
	        else
	        {
	            throw new System.ArgumentOutOfRangeException(StringTable.d(2013436542));
	        }
	    }
	}
	protected int BitsPerPixel()
	{
	    return this.bitsPerPixel;
	}
	public void Flush(int maxPixels, ref int count)
	{
	    int start = count;
	    // Only pending data holding at least one whole pixel is emitted; a partial pixel waits for
	    // more bytes from Write.
	    if ((this.pending != null) && (this.pendingBits >= (long)this.BitsPerPixel()))
	    {
	        this.WritePixels(maxPixels, ref count, this.pending, this.pendingOffset, this.pendingLength);
	    }
	    if (this.next != null)
	    {
	        // The next sink gets count as it was on entry, so the caller's count reflects only
	        // this sink's pixels.
	        this.next.Flush(maxPixels, ref start);
	    }
	}
	public void SetPosition(int x, int y)
	{
	    this.position = ((long)y) * this.rowBits + ((long)x) * ((long)this.BitsPerPixel());
	    // An explicit position cancels any remaining skip.
	    this.skipBytes = 0;
	    if (this.next != null)
	    {
	        this.next.SetPosition(x, y);
	    }
	}
	public void Attach(Jt sink)
	{
	    // A null sink is ignored; otherwise the sink is appended at the chain's end and takes this
	    // sink's Level.
	    if (sink == null)
	    {
	        return;
	    }
	    if (this.next == null)
	    {
	        this.next = sink;
	        sink.Level = this.Level;
	    }
	    else
	    {
	        this.next.Attach(sink);
	    }
	}
	public void SeekRow(int row)
	{
	    this.position = ((long)row) * this.rowBits;
	    // The skip covers the rows from row up to region.B(); for a later row the count is zero or
	    // negative, which Write treats as nothing to skip.
	    this.skipBytes = (int)((((long)this.region.B() - (long)row) * this.rowBits) / 8L);
	    if (this.next != null)
	    {
	        this.next.SeekRow(row);
	    }
	}
	public void Write(byte[] data, int length, int maxPixels, ref int count)
	{
	    int pixels, read, index, column;
	    byte[] merged;
	    int skipped;
	    long taken;
	    int row;
	    long needed, total;
	    int encoded;
	    int start = count;
	    if ((maxPixels - count) <= 0)
	    {
	        throw new System.ArgumentOutOfRangeException(StringTable.d(2013436517), StringTable.d(2013436520));
	    }
	    if (length < 0)
	    {
	        throw new System.ArgumentOutOfRangeException(StringTable.d(2013436449), StringTable.d(2013436436));
	    }
	    read = 0;
	    // Skipping and completing a pending pixel never both happen in one call; any bytes left
	    // over go to WritePixels.
	    if (this.skipBytes > 0)
	    {
	        skipped = System.Math.Min(length, this.skipBytes);
	        read += skipped;
	        this.position += skipped * 8;
	        this.skipBytes -= skipped;
	    }
	    else if (this.pending != null)
	    {
	        // Pending data here must be a partial pixel. Whole pixels left over after maxPixels
	        // was reached must first be drained by Flush, or the else branch throws.
	        if (this.pendingBits < (long)this.BitsPerPixel())
	        {
	            // Only enough bytes to finish one pixel are merged: with 12 bits per pixel and 4
	            // pending bits, needed is (12 - 4 + 7) / 8 = 1.
	            needed = (this.BitsPerPixel() - this.pendingBits + 7) / 8;
	            taken = System.Math.Min((long)length - (long)read, needed);
	            total = this.pendingLength + taken;
	            merged = new byte[total];
	            index = 0;
	            for (; index < this.pendingLength; index++)
	            {
	                merged[index] = this.pending[index];
	            }
	            for (; index < total; index++)
	            {
	                merged[index] = data[read++];
	                this.pendingLength++;
	            }
	            this.pending = merged;
	            this.pendingBits += taken * 8;
	            // If the data ran out before the pixel was complete, the merged bytes stay pending
	            // for the next Write.
	            if (taken == needed)
	            {
	                row = (int)(this.position / this.rowBits);
	                column = (int)((this.position % this.rowBits) / (long)this.BitsPerPixel());
	                pixels = (int)(this.pendingBits / (long)this.BitsPerPixel());
	                // The count of completed pixels is capped at the row end, or at region.b()
	                // when a region is set.
	                if (this.region.IsEmpty)
	                {
	                    pixels = System.Math.Min(this.width - column, pixels);
	                }
	                else
	                {
	                    pixels = System.Math.Min(this.region.b() - column, pixels);
	                }
	                if (column == 0)
	                {
	                    this.Reset();
	                }
	                // Columns before region.n() go to Encode and are not counted; later columns
	                // are emitted through InvertPixels.
	                if (column < this.region.n())
	                {
	                    encoded = System.Math.Min(this.region.n() - column, pixels);
	                    this.Encode(merged, this.pendingOffset, this.pendingBitOffset, encoded);
	                    this.position += ((long)encoded) * ((long)this.BitsPerPixel());
	                }
	                else
	                {
	                    pixels = System.Math.Min(pixels, maxPixels - count);
	                    this.InvertPixels(ref count, merged, this.pendingOffset, this.pendingBitOffset, pixels);
	                    column += pixels;
	                    // Reaching the last column moves position to the next row's start, jumping
	                    // over the padding bits.
	                    if (column == this.width)
	                    {
	                        ++row;
	                        this.position = row * this.rowBits;
	                    }
	                    else
	                    {
	                        this.position += ((long)pixels) * ((long)this.BitsPerPixel());
	                    }
	                }
	                // When the joined pixel ends inside a byte, that byte also holds the next
	                // pixel's first bits, so read steps back one and WritePixels reads it again.
	                if ((this.position % 8) > 0)
	                {
	                    --read;
	                }
	                this.pending = null;
	                this.pendingOffset = 0;
	                this.pendingLength = 0;
	                this.pendingBitOffset = 0;
	                this.pendingBits = 0L;
	            }
	        }
	        else
	        {
	            throw new CodecException2(StringTable.d(2013436661));
	        }
	    }
	    if (read < length)
	    {
	        this.WritePixels(maxPixels, ref count, data, read, length);
	    }
	    // Every byte passed in is counted, including bytes that were skipped.
	    this.SetBytesWritten(this.BytesWritten + length);
	    if (this.next != null)
	    {
	        this.next.Write(data, length, maxPixels, ref start);
	    }
	}
	protected virtual void Reset()
	{
	}
	protected virtual void Encode(byte[] data, int offset, int bitOffset, int pixels)
	{
	}
	private void WritePixels(int maxPixels, ref int count, byte[] data, int offset, int end)
	{
	    int column, pixels, bitOffset;
	    long available;
	    int row = (int)(this.position / this.rowBits);
	    column = (int)((this.position % this.rowBits) / (long)this.BitsPerPixel());
	    // Past the last row or column nothing is read, and pending is left unchanged.
	    if ((row < this.height) && (column < this.width))
	    {
	        bitOffset = (int)(this.position % 8);
	        available = (((long)end - (long)offset) * 8 - bitOffset);
	        while ((available >= (long)this.BitsPerPixel()) && (count < maxPixels) && (row < this.height))
	        {
	            pixels = 0;
	            // Without a region, each step takes the rest of the row. With a region,
	            // SkipToRegion first moves past data outside it, and pixels are taken only once
	            // position has reached limit.
	            if (this.region.IsEmpty)
	            {
	                pixels = System.Math.Min(this.width - column, (int)(available / (long)this.BitsPerPixel()));
	            }
	            else
	            {
	                this.SkipToRegion(data, ref offset, available, ref column, ref row);
	                if (this.position == this.limit)
	                {
	                    bitOffset = (int)(this.position % 8);
	                    pixels = this.CountPixels((long)offset, (long)end, (long)bitOffset, column);
	                }
	            }
	            pixels = System.Math.Min(pixels, maxPixels - count);
	            if (pixels > 0)
	            {
	                if (column == 0)
	                {
	                    this.Reset();
	                }
	                this.InvertPixels(ref count, data, offset, bitOffset, pixels);
	                // Only fully consumed bytes are counted (floored), so a byte that still holds
	                // the next pixel's first bits is kept.
	                var consumed = (int)((((long)pixels) * ((long)this.BitsPerPixel()) + bitOffset) / 8);
	                offset += consumed;
	                column += pixels;
	                this.position += ((long)pixels) * ((long)this.BitsPerPixel());
	                if (column == this.width)
	                {
	                    column = 0;
	                    ++row;
	                    // At row end the partly used last byte is stepped over. For example, width
	                    // 5 at 3 bits consumes 15 bits as 1 byte, ++offset makes it 2, and
	                    // position lands on 16.
	                    if (this.paddingBits > 0)
	                    {
	                        ++offset;
	                        this.position += this.paddingBits;
	                    }
	                }
	            }
	            bitOffset = (int)(this.position % 8);
	            available = ((long)end - (long)offset) * 8 - bitOffset;
	        }
	        // Leftover bytes become pending while rows remain; after the last row they are
	        // dropped.
	        if (row < this.height)
	        {
	            this.StorePending(data, offset, end, bitOffset, available, column, row);
	        }
	        else
	        {
	            this.pending = null;
	        }
	    }
	}
	private void SkipToRegion(byte[] data, ref int offset, long available, ref int column, ref int row)
	{
	    // Inside the region there is nothing to skip, so limit is pinned to the current position.
	    if (this.region.d(column, row))
	    {
	        this.limit = this.position;
	        return;
	    }
	    // A new limit is picked only once the old one is reached. Above the region it is region
	    // row B() at column n(). Below it, or on its last row past column n(), it is the image
	    // end. Otherwise it is column n() of this row or of the next row.
	    if (this.position >= this.limit)
	    {
	        if (row < this.region.B())
	        {
	            this.limit = ((long)this.region.B()) * this.rowBits + ((long)this.region.n()) * this.BitsPerPixel();
	        }
	        else if (row >= this.region.m())
	        {
	            this.limit = this.height * this.rowBits;
	        }
	        else if (column < this.region.n())
	        {
	            this.limit = row * this.rowBits + ((long)this.region.n()) * this.BitsPerPixel();
	        }
	        else if ((row + 1) == this.region.m())
	        {
	            this.limit = this.height * this.rowBits;
	        }
	        else
	        {
	            this.limit = (row + 1) * this.rowBits + ((long)this.region.n()) * this.BitsPerPixel();
	        }
	    }
	    // Whole rows are skipped first, then the rest of the current row, then whole pixels, each
	    // step capped at limit; offset advances by the whole bytes crossed.
	    long target = System.Math.Min(this.position + (available / this.rowBits) * this.rowBits, this.limit);
	    available -= (target - this.position);
	    int newRow, newColumn;
	    long aligned;
	    int skipped;
	    if (((target % this.rowBits) + available) >= this.rowBits)
	    {
	        long rest = this.rowBits - (target % this.rowBits);
	        aligned = System.Math.Min(target + rest, this.limit);
	        available -= (aligned - target);
	        target = aligned;
	    }
	    target = System.Math.Min(target + (available / this.BitsPerPixel()) * this.BitsPerPixel(), this.limit);
	    newRow = (int)(target / this.rowBits);
	    newColumn = (int)((target % this.rowBits) / this.BitsPerPixel());
	    skipped = (int)((target / 8) - (this.position / 8));
	    offset = offset + skipped;
	    // When skipping stops mid-row, inside the region's rows and before region.b(), the skipped
	    // pixels of that row still go to Encode; Reset runs first if the row is new or the skip
	    // began at column 0.
	    if (newRow >= this.region.B() && newRow < this.region.m() && newColumn < this.region.b() && newColumn > 0)
	    {
	        if (row < newRow)
	        {
	            // Steps offset back to the landing row's first byte so Encode sees that row from
	            // column 0.
	            int rowStart = (int)((target - newRow * this.rowBits) / 8);
	            this.Reset();
	            this.Encode(data, offset - rowStart, 0, newColumn);
	        }
	        else
	        {
	            if (column == 0)
	            {
	                this.Reset();
	            }
	            this.Encode(data, offset - skipped, (int)(this.position % 8), newColumn - column);
	        }
	    }
	    column = newColumn;
	    row = newRow;
	    this.position = target;
	}
	private int CountPixels(long start, long end, long bitOffset, int column)
	{
	    // Whole pixels that fit after bitOffset, capped at the columns left before region.b().
	    int fit = (int)(((end - start) * 8 - bitOffset) / this.BitsPerPixel());
	    int remaining = this.region.b() - column;
	    return System.Math.Min(fit, remaining);
	}
	private void StorePending(byte[] data, int offset, int end, int bitOffset, long available, int column, int row)
	{
	    if (end == offset)
	    {
	        this.pending = null;
	        this.pendingLength = 0;
	        this.pendingOffset = 0;
	        this.pendingBitOffset = 0;
	        this.pendingBits = 0L;
	        return;
	    }
	    if (available < this.BitsPerPixel())
	    {
	        // A partial pixel outside the region is dropped, and skipBytes is set to the bytes
	        // left in the row, so the next Write skips them.
	        if ((!this.region.IsEmpty) && (!this.region.d(column, row)) && ((row < this.region.B()) || (row >= this.region.m()) || (column >= this.region.b())))
	        {
	            this.position += available;
	            this.skipBytes = (int)((this.rowBits - (this.position % this.rowBits)) / 8);
	            this.pending = null;
	            this.pendingLength = 0;
	            this.pendingOffset = 0;
	            this.pendingBitOffset = 0;
	            this.pendingBits = 0L;
	            return;
	        }
	        // Otherwise the partial bytes are copied into their own array at offset 0, so Write
	        // can merge more bytes onto them.
	        this.pendingLength = end - offset;
	        this.pending = new byte[this.pendingLength];
	        for (int i = 0; i < this.pendingLength; i++)
	        {
	            this.pending[i] = data[offset++];
	        }
	        this.pendingOffset = 0;
	        this.pendingBitOffset = bitOffset;
	        this.pendingBits = available;
	        return;
	    }
	    if (available >= this.BitsPerPixel())
	    {
	        // At least one whole pixel is left, so maxPixels stopped the loop. The caller's array
	        // is kept by reference with end stored as the length, so it must stay unchanged until
	        // Flush consumes it.
	        this.pendingLength = end;
	        this.pending = data;
	        this.pendingOffset = offset;
	        this.pendingBitOffset = bitOffset;
	        this.pendingBits = available;
	    }
	}
}
