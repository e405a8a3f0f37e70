/*
 * Paints runs of 1-bit pixels into a byte buffer through a bit cursor that walks row by row inside
 * a left/right window. Start opens the next row. Skip writes the current Phase value over the part
 * of a run that falls inside the window. Move fills every bit up to a target row with a value
 * picked from a channel code. Skip and Move both add run lengths to the Histogram slot at Count,
 * and the cursor jumps over padding at the end of each buffer row.
 */
using System;

using SelneNo;

internal sealed class BitRowPainter : PhaseCycler, IBitState
{
    private readonly Int32 top;

    private readonly Int32 left;

    private readonly Int32 right;

    private readonly Int32 rowLength;

    private readonly Boolean inverted;

    private Int32 row;

    private Int32 column;

    private Int32 fillValue;

    private Byte[] buffer;

    private Rectangle bounds;

    private Int32 bitIndex;

    private Int32 bitCount;

    private Int32 targetRow;

    public BitRowPainter(Rectangle area, Int32 length, Int32 startRow, Boolean invert)
        : base(length, invert)
    {
        this.rowLength = length;
        this.top = area.Top;
        this.left = area.Left;
        this.right = area.Right;
        this.row = startRow;
        this.inverted = invert;
        this.fillValue = 0;
    }

    public Boolean IsEnabled()
    {
        return this.column == 0;
    }

    public Boolean IsSet()
    {
        return this.column >= this.rowLength;
    }

    public Int32 GetIndex()
    {
        return this.row;
    }

    public Boolean IsReady()
    {
        return this.bitIndex < this.bitCount;
    }

    public void Start()
    {
        this.row++;
        this.column = 0;
        this.Phase = 0;
        this.Histogram = new Int32[this.Histogram.Length];
        this.Count = 0;
    }

    public void Move(Int32 newRow, Int32 code)
    {
        // Credits the columns still left in this row to the current histogram slot, because Move
        // abandons the rest of the row.
        this.Histogram[this.Count] += this.rowLength - this.column;
        this.fillValue = (code != this.ChannelCodes[0]) ? 1 : 0;

        this.targetRow = newRow;
        this.FillToTarget();
    }

    public void Skip(Int32 count)
    {
        this.Histogram[this.Count] += Math.Min(count, this.rowLength - this.column);
        if (count <= 0)
        {
            return;
        }

        if (this.row >= this.top)
        {
            var span = count;

            // Clips the run to the window and then caps it at the bits left in the buffer; for
            // example, column 5, count 10, left 8 and right 12 give min(15,12) - max(5,8) = 4
            // bits.
            span = Math.Min(span + this.column, this.right) - Math.Max(this.column, this.left);
            span = Math.Min(this.bitCount - this.bitIndex, span);
            if (span > 0)
            {
                var end = this.bitIndex + span;
                while (this.bitIndex < end)
                {
                    this.WriteBit(this.Phase);
                    this.AdvanceBit();
                }
            }
        }

        this.column += count;
    }

    private void FillToTarget()
    {
        var currentRow = this.row;

        if (currentRow >= this.targetRow)
        {
            return;
        }

        var boundsTop = this.bounds.Top;

        var count = Math.Min((this.targetRow - boundsTop) * (this.right - this.left) - this.bitIndex, this.bitCount - this.bitIndex);
        for (var i = 0; i < count; i++)
        {
            this.WriteBit(this.fillValue);
            this.AdvanceBit();
        }

        this.row = (this.bitIndex / (this.right - this.left)) + boundsTop;
        this.column = (this.bitIndex % (this.right - this.left)) + this.bounds.Left;

        // Landing exactly on the first column of the target row means the row before it is
        // complete, so the cursor is parked at that row's end and the fill value resets to 0.
        if (this.column == this.bounds.Left && this.targetRow == this.row)
        {
            this.row--;
            this.column = this.rowLength;
            this.fillValue = 0;
        }
    }

    private void AdvanceBit()
    {
        this.bitIndex++;
        var stride = (this.buffer.Length / this.bounds.Height) * 8;

        // Stride is the number of bits per buffer row; for example, 40 bytes over height 10 gives
        // 32, so with Width 20, reaching bit 20 jumps to bit 32 and skips the padding.
        if (this.bitIndex % stride >= this.bounds.Width)
        {
            this.bitIndex = ((this.bitIndex / stride) + 1) * stride;
        }
    }

    private void WriteBit(Int32 value)
    {
        // With inverted set, a zero value sets the bit; bits fill each byte from the least
        // significant end.
        var set = this.inverted ? (value == 0) : (value > 0);

        var byteIndex = this.bitIndex / 8;
        var bitOffset = this.bitIndex % 8;

        if (set)
        {
            this.buffer[byteIndex] |= (Byte)(1 << bitOffset);
        }
        else
        {
            this.buffer[byteIndex] &= (Byte)(255 ^ (1 << bitOffset));
        }
    }
}
