/*
 * Decodes a bit-packed raster that arrives in byte chunks of any size, writing runs of whole
 * pixels through WritePixels. It tracks an absolute bit position in an image whose rows are padded
 * to whole bytes. ReadBytes first drops bytes it must skip, then finishes a pixel split over the
 * previous chunk, then hands the rest to ProcessBytes. With a non-empty view rectangle,
 * ProcessBytes jumps over hidden pixels through AdvanceToVisible and OnFill. Leftover bytes are
 * kept by StorePending until the next ReadBytes or Decode, and every public call is also passed to
 * a chained next filter.
 */
using System;
using System.Collections.Generic;

internal abstract class RasterRowWriter : StripDecompressor
{

    private readonly int BitsPerPixel;

    private readonly int Width;

    private readonly int Height;

    /// <summary>
    /// Bits per stored row, rounded up to a whole byte, and RowPadding is the unused tail. With
    /// width 10 and 3 bits per pixel a row holds 30 bits, so RowBits is 32 and RowPadding is 2.
    /// </summary>
    private readonly long RowBits;

    private readonly long RowPadding;

    /// <summary>
    /// Bytes carried between calls, in one of two forms. It is either a private copy starting at 0
    /// that holds less than one pixel, or the caller's own buffer from PendingOffset to
    /// PendingLength. The second form is used when output space ran out while whole pixels were
    /// left, and then that buffer must stay unchanged until Decode drains it.
    /// </summary>
    private IList<byte> Pending;

    private int PendingLength;

    private int PendingOffset;

    private int PendingBitOffset;

    private long PendingBits;

    /// <summary>
    /// Whole bytes still to be dropped before decoding goes on. Used to pass over rows above the
    /// view and the hidden rest of a row.
    /// </summary>
    private int SkipBytes;

    /// <summary>
    /// Bit position of the next pixel inside ViewRect. AdvanceToVisible works it out again only
    /// once BitPosition has reached it.
    /// </summary>
    private long NextVisible;

    private ZenviNor.Rectangle ViewRect;

    private int BytesRead;

    /// <summary>
    /// Absolute bit offset of the next undecoded pixel from the start of the image. The row is this
    /// value divided by RowBits, and the column is the remainder divided by BitsPerPixel.
    /// </summary>
    private long BitPosition;

    private StripDecompressor NextFilter;

    /// <summary>
    /// Multiplier applied to each byte advance in ProcessBytes. It is set through SetIndex and
    /// copied to every filter in the chain.
    /// </summary>
    private int Step;

    protected abstract void WritePixels(ref int offset, IList<byte> data, int start, int bitOffset, int count);

    protected RasterRowWriter(int bitsPerPixel, int width, int height, ZenviNor.Rectangle viewRect)
    {
        Width = width;
        Height = height;
        long rowLength = (long)Width * bitsPerPixel;
        RowPadding = (8L - rowLength % 8L) % 8L;
        RowBits = (rowLength + 7L) / 8L * 8L;
        BitsPerPixel = bitsPerPixel;
        ViewRect = viewRect;
        // Rows above the view are skipped as whole bytes: a view top of 5 with 32-bit rows skips
        // 20 bytes.
        SkipBytes = (int)(ViewRect.Top * RowBits / 8L);
    }

    /// <summary>
    /// With RowBits 32 and 3 bits per pixel, BitPosition 70 gives row 2. The remainder 70 % 32 is
    /// 6, and 6 / 3 gives column 2.
    /// </summary>
    public ZenviNor.Point GetPoint()
    {
        int row = (int)(BitPosition / RowBits);
        return new ZenviNor.Point((int)(BitPosition % RowBits / BitsPerPixel), row);
    }

    public int GetIndex()
    {
        return BytesRead;
    }

    public bool HasPendingData()
    {
        return Pending != null;
    }

    public int GetStep()
    {
        return Step;
    }

    /// <summary>
    /// Sets Step, not BytesRead, and passes the value down the chain.
    /// </summary>
    public void SetIndex(int value)
    {
        Step = value;
        if (NextFilter != null)
            NextFilter.SetIndex(value);
    }

    protected int GetBitsPerPixel()
    {
        return BitsPerPixel;
    }

    /// <summary>
    /// Writes out pending data that already holds a whole pixel, using count as the output limit.
    /// The next filter gets the output offset as it was before this filter wrote anything.
    /// </summary>
    public void Decode(int count, ref int offset)
    {
        int nextOffset = offset;
        if (Pending != null)
        {
            if (PendingBits >= BitsPerPixel)
            {
                ProcessBytes(count, ref offset, Pending, PendingOffset, PendingLength);
            }
        }
        if (NextFilter != null)
            NextFilter.Decode(count, ref nextOffset);
    }

    public void Move(int x, int y)
    {
        BitPosition = y * RowBits + (long)x * BitsPerPixel;
        SkipBytes = 0;
        if (NextFilter != null)
            NextFilter.Move(x, y);
    }

    /// <summary>
    /// Adds the filter at the end of the chain and gives it the current step; a null filter is
    /// ignored.
    /// </summary>
    public void CopyFrom(StripDecompressor filter)
    {
        if (filter == null)
            return;
        if (NextFilter == null)
        {
            NextFilter = filter;
            filter.SetIndex(GetStep());
            return;
        }
        NextFilter.CopyFrom(filter);
    }

    /// <summary>
    /// Row 2 with a view top of 5 and 32-bit rows skips 12 bytes. For a row below the view top the
    /// result is not positive, so ReadBytes then skips nothing.
    /// </summary>
    public void Skip(int row)
    {
        BitPosition = row * RowBits;
        SkipBytes = (int)(((long)ViewRect.Top - row) * RowBits / 8L);
        if (NextFilter != null)
            NextFilter.Skip(row);
    }

    /// <summary>
    /// count is the number of valid bytes in data, end is the output limit and offset is the output
    /// position. A call with no output room left is rejected before any byte is consumed.
    /// </summary>
    public void ReadBytes(IList<byte> data, int count, int end, ref int offset)
    {
        int nextOffset = offset;
        if (end - offset <= 0)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923763756), ResourceStrings2.GetString(-923763751));
        if (count < 0)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923763824), ResourceStrings2.GetString(-923763867));
        int consumed = 0;
        if (SkipBytes > 0)
        {
            int skipped = Math.Min(count, SkipBytes);
            consumed += skipped;
            BitPosition += skipped * 8;
            SkipBytes -= skipped;
        }
        else if (Pending != null)
        {
            if (PendingBits < BitsPerPixel)
            {
                // Works out the whole bytes still needed for one pixel: 24 bits per pixel with 8
                // pending bits needs (16 + 7) / 8 = 2 bytes. If the chunk is shorter, the bytes
                // are only merged, and the pixel waits for the next call.
                long needed = (BitsPerPixel - PendingBits + 7L) / 8L;
                long taken = Math.Min((long)count - consumed, needed);
                long size = PendingLength + taken;
                byte[] merged = new byte[size];
                int index = 0;
                for (; index < PendingLength; index++)
                    merged[index] = Pending[index];
                for (; index < size; index++)
                {
                    merged[index] = data[consumed++];
                    PendingLength++;
                }
                Pending = merged;
                PendingBits += taken * 8L;
                if (taken == needed)
                {
                    int row = (int)(BitPosition / RowBits);
                    int column = (int)(BitPosition % RowBits / BitsPerPixel);
                    int pixels = (int)(PendingBits / BitsPerPixel);
                    if (ViewRect.IsEmpty)
                        pixels = Math.Min(Width - column, pixels);
                    else
                        pixels = Math.Min(ViewRect.Right - column, pixels);
                    if (column == 0)
                        OnRowStart();
                    // Pixels to the left of the view are reported to OnFill and stepped over
                    // instead of being written.
                    if (column < ViewRect.Left)
                    {
                        int hidden = Math.Min(ViewRect.Left - column, pixels);
                        OnFill(merged, PendingOffset, PendingBitOffset, hidden);
                        BitPosition += (long)hidden * BitsPerPixel;
                    }
                    else
                    {
                        pixels = Math.Min(pixels, end - offset);
                        WritePixels(ref offset, merged, PendingOffset, PendingBitOffset, pixels);
                        column += pixels;
                        if (column == Width)
                        {
                            row++;
                            BitPosition = row * RowBits;
                        }
                        else
                        {
                            BitPosition += (long)pixels * BitsPerPixel;
                        }
                    }
                    // When the pixel ended partway through a byte, the last merged byte also holds
                    // the start of the next pixel. It is therefore handed back so it is read again
                    // from data.
                    if (BitPosition % 8L > 0L)
                        consumed--;
                    Pending = null;
                    PendingOffset = 0;
                    PendingLength = 0;
                    PendingBitOffset = 0;
                    PendingBits = 0L;
                }
            }
            else
            {
                // Pending data that already holds a whole pixel should have been drained by Decode
                // before more bytes arrive, so reaching this point is treated as an error.
                throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923763900));
            }
        }

        // The bytes from consumed up to count go through the normal row walk.
        if (consumed < count)
            ProcessBytes(end, ref offset, data, consumed, count);
        BytesRead += count;
        if (NextFilter != null)
            NextFilter.ReadBytes(data, count, end, ref nextOffset);
    }

    protected virtual void OnRowStart()
    {
    }

    protected virtual void OnFill(IList<byte> data, int start, int bitOffset, int count)
    {
    }

    /// <summary>
    /// Writes as many whole pixels from data[start..stop) as the output room and the image rows
    /// allow, one row segment at a time. Whatever is left is then parked by StorePending. Nothing
    /// is done once the position is past the last row or past the row width.
    /// </summary>
    private void ProcessBytes(int end, ref int offset, IList<byte> data, int start, int stop)
    {
        int row = (int)(BitPosition / RowBits);
        int column = (int)(BitPosition % RowBits / BitsPerPixel);
        int step = GetStep();
        if (row < Height)
        {
            if (column < Width)
            {
                int bitOffset = (int)(BitPosition % 8L);
                long bitsLeft = ((long)stop - start) * 8L - bitOffset;
                while (bitsLeft >= BitsPerPixel && offset < end && row < Height)
                {
                    int pixels = 0;
                    if (ViewRect.IsEmpty)
                    {
                        pixels = Math.Min(Width - column, (int)(bitsLeft / BitsPerPixel));
                    }
                    else
                    {
                        AdvanceToVisible(data, ref start, bitsLeft, ref column, ref row);
                        if (BitPosition == NextVisible)
                        {
                            bitOffset = (int)(BitPosition % 8L);
                            pixels = GetVisibleCount(start, stop, bitOffset, column);
                        }
                    }
                    pixels = Math.Min(pixels, end - offset);
                    if (pixels > 0)
                    {
                        if (column == 0)
                            OnRowStart();
                        WritePixels(ref offset, data, start, bitOffset, pixels);
                        // Only fully used bytes move start forward, and a partly used byte stays
                        // current with a new bit offset. At 4 bits per pixel, 3 pixels from bit
                        // offset 0 use 12 bits, move start one byte and leave a bit offset of 4.
                        int bytes = (int)(((long)pixels * BitsPerPixel + bitOffset) / 8L);
                        start += bytes * step;
                        column += pixels;
                        BitPosition += (long)pixels * BitsPerPixel;
                        if (column == Width)
                        {
                            column = 0;
                            row++;
                            // At the end of a row that has padding, the partly used last byte
                            // holds only padding, so start steps over it. Width 10 at 3 bits uses
                            // 30 of 32 bits: start moves 3 bytes with the pixels and one more
                            // here.
                            if (RowPadding > 0L)
                            {
                                start++;
                                BitPosition += RowPadding;
                            }
                        }
                    }
                    bitOffset = (int)(BitPosition % 8L);
                    bitsLeft = ((long)stop - start) * 8L - bitOffset;
                }
                if (row < Height)
                {
                    StorePending(data, start, stop, bitOffset, bitsLeft, column, row);
                }
                else
                {
                    Pending = null;
                }
            }
        }
    }

    /// <summary>
    /// Moves the position toward NextVisible as far as the available bits reach: first by whole
    /// rows, then to the end of the row, then by whole pixels. Start moves by the bytes crossed,
    /// and hidden pixels in view rows to the left of the view are reported to OnFill.
    /// </summary>
    private void AdvanceToVisible(IList<byte> data, ref int start, long bits, ref int column, ref int row)
    {
        if (ViewRect.Contains(column, row))
        {
            NextVisible = BitPosition;
            return;
        }
        if (BitPosition >= NextVisible)
        {
            // Picks the next target. Above the view it is the view's top-left pixel. Below the
            // view, or right of it on its last row, it is the image end. Left of the view on this
            // row it is the view's left edge on this row, and otherwise it is the view's left edge
            // on the next row.
            if (row < ViewRect.Top)
                NextVisible = ViewRect.Top * RowBits + ViewRect.Left * BitsPerPixel;
            else if (row >= ViewRect.Bottom)
                NextVisible = Height * RowBits;
            else if (column < ViewRect.Left)
                NextVisible = row * RowBits + ViewRect.Left * BitsPerPixel;
            else if (row + 1 == ViewRect.Bottom)
                NextVisible = Height * RowBits;
            else
                NextVisible = (row + 1) * RowBits + ViewRect.Left * BitsPerPixel;
        }
        long target = Math.Min(BitPosition + bits / RowBits * RowBits, NextVisible);
        bits -= target - BitPosition;
        if (target % RowBits + bits >= RowBits)
        {
            long toRowEnd = RowBits - target % RowBits;
            long next = Math.Min(target + toRowEnd, NextVisible);
            bits -= next - target;
            target = next;
        }
        target = Math.Min(target + bits / BitsPerPixel * BitsPerPixel, NextVisible);
        int newRow = (int)(target / RowBits);
        int newColumn = (int)(target % RowBits / BitsPerPixel);
        int advanced = (int)(target / 8L - BitPosition / 8L);
        start = start + advanced;
        // OnFill is called only when the landing point is within the view's rows and at a column
        // from 1 up to just before the right edge.
        if (newRow >= ViewRect.Top && newRow < ViewRect.Bottom && newColumn < ViewRect.Right && newColumn > 0)
        {
            if (row < newRow)
            {
                int rowBytes = (int)((target - newRow * RowBits) / 8L);
                OnRowStart();
                OnFill(data, start - rowBytes, 0, newColumn);
            }
            else
            {
                if (column == 0)
                    OnRowStart();
                OnFill(data, start - advanced, (int)(BitPosition % 8L), newColumn - column);
            }
        }
        column = newColumn;
        row = newRow;
        BitPosition = target;
    }

    /// <summary>
    /// Returns the smaller of the whole pixels left in the chunk and the pixels up to the view's
    /// right edge. For example, 4 bytes from bit offset 2 at 3 bits per pixel hold 10 pixels.
    /// Column 15 with a right edge of 20 allows 5 pixels, so the result is 5.
    /// </summary>
    private int GetVisibleCount(long start, long stop, long bitOffset, int column)
    {
        int available = (int)(((stop - start) * 8L - bitOffset) / BitsPerPixel);
        int visible = ViewRect.Right - column;
        return Math.Min(available, visible);
    }

    private void StorePending(IList<byte> data, int start, int stop, int bitOffset, long bits, int column, int row)
    {
        if (stop == start)
        {
            Pending = null;
            PendingLength = 0;
            PendingOffset = 0;
            PendingBitOffset = 0;
            PendingBits = 0L;
            return;
        }
        // Less than one pixel remains. It is kept only if this row can still give visible output;
        // otherwise the position moves past it and the rest of the row is skipped as whole bytes.
        if (bits < BitsPerPixel)
        {
            if (ViewRect.IsEmpty || ViewRect.Contains(column, row) || row >= ViewRect.Top && row < ViewRect.Bottom && column < ViewRect.Right)
            {
                PendingLength = (int)((long)stop - start);
                Pending = new byte[PendingLength];
                for (int index = 0; index < PendingLength; index++)
                    Pending[index] = data[start++];
                PendingOffset = 0;
                PendingBitOffset = bitOffset;
                PendingBits = bits;
                return;
            }
            BitPosition += bits;
            SkipBytes = (int)((RowBits - BitPosition % RowBits) / 8L);
            Pending = null;
            PendingLength = 0;
            PendingOffset = 0;
            PendingBitOffset = 0;
            PendingBits = 0L;
            return;
        }
        // Whole pixels remain because output room ran out, so the caller's buffer is kept by
        // reference and not copied.
        if (bits >= BitsPerPixel)
        {
            PendingLength = stop;
            Pending = data;
            PendingOffset = start;
            PendingBitOffset = bitOffset;
            PendingBits = bits;
        }
    }
}
