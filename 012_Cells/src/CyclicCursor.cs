using System;

internal sealed class CyclicCursor : Cursor2
{
    private readonly int step;
    private int position;

    /// <summary>
    /// Initializes a new instance of the CyclicCursor class.
    /// </summary>
    /// <param name="sheet">Sheet to work with.</param>
    /// <param name="startRow">Row's range start point.</param>
    /// <param name="endRow">Row's range end point.</param>
    /// <param name="startColumn">Columns's range start point.</param>
    /// <param name="endColumn">Columns's range end point.</param>
    /// <param name="top">Step between positions.</param>
    internal CyclicCursor(CursorContext sheet, int startRow, int endRow, int startColumn, int endColumn, int top)
        : base(sheet, startRow, endRow, startColumn, endColumn)
    {
        this.step = top;
        // The position sits one step before its first target, so the first Advance lands on it.
        // Example: endRow 10, top 2 starts at 8 and the first Advance returns 10.
        this.position = endRow - top;
    }

    /// <summary>
    /// Moves current position down.
    /// </summary>
    public override int Advance()
    {
        position += step;
        // Past the upper bound the result is encoded as -position - 1, which is always negative,
        // even at position 0, so callers can tell it from a valid row.
        if (position > bqpq)
            // Out of range
            return -position - 1;
        return position;
    }

    /// <summary>
    /// Moves current position to the cell with specified row index.
    /// </summary>
    public override void SeekTo(int index)
    {
        if (index <= this.bqpm)
        {
            position = bqpp - step;
            return;
        }
        else if (index == this.bqpn)
        {
            position = bqpq - step;
            return;
        }
        else if (this.bqpn > -1 && index > this.bqpn)
        {
            position = bqpq;
            return;
        }
        else
        {
            // A negative search result is decoded the same way as in Advance, -r - 1, and then
            // backed off one step so the next Advance lands on the found row.
            position = bqpo.mwt(index, bqpp, bqpq);
            if (position < 0) position = -position - 1;
            position -= step;
        }
    }

    /// <summary>
    /// Sets inner pointer to specified index.
    /// </summary>
    public override void ClampTo(int index)
    {
        // The index is clamped into [bqpp, bqpq]. Below the range the next Advance yields bqpp,
        // and above it the next Advance runs out of range.
        if (index < bqpp)
            position = bqpp - step;
        else if (index > bqpq)
            position = bqpq;
        else
            position = index - step;
    }

    /// <summary>
    /// Sets inner pointer to the begin.
    /// </summary>
    public override void ResetToStart()
    {
        position = bqpp - step;
    }

    /// <summary>
    /// Analyses an index that can be negative.
    /// If it is negative then point index was searched in order decrement.
    /// </summary>
    /// <param name="index">Index to analyse.</param>
    protected override void SetPosition(int index)
    {
        // A negative index is the -i - 1 encoding. Example: -5 decodes to 4, and backing off one
        // step makes the next Advance return 4.
        if (index < 0)
            // point index was searched in order decrement
            position = -index - 1 - step;
        else
            position = index;
    }
}
