/*
 * Fills an Int32 buffer with run values for a rectangular area, row by row. SetValue appends a run
 * at the current column, records its clipped length in sampleCounts, and writes
 * primaryLimits[filtered] for the part that falls inside the left–right bounds. FillBuffer binds a
 * new target buffer and replays the runs already recorded for the current row when the rectangle
 * starts at that row. SetRange and FlushPending fill whole rows up to a target row with one
 * colour, then re-derive the row and column from how far the buffer got. StartNextRow must be
 * called between rows to clear the per-row counters.
 */
using System;
using Aspose.PSD;

internal sealed class RectangleScanIterator : AlternatingCounter, IRangeSetter
{
    private readonly int _top;
    private readonly int _left;
    private readonly int _right;
    /// <summary>
    /// Row width in columns; a row is full once _current reaches it.
    /// </summary>
    private readonly int _last;
    /// <summary>
    /// Current row; Advance returns it without changing it.
    /// </summary>
    private int _nextY;
    /// <summary>
    /// Column reached within the current row, counted from 0.
    /// </summary>
    private int _current;
    /// <summary>
    /// Row up to which FlushPending fills with _flushColor; pending only while _nextY is below it.
    /// </summary>
    private int _flushX;
    private Int32[] _target;
    private Rectangle _sourceBounds;
    /// <summary>
    /// Write position in _target, reset to 0 by FillBuffer.
    /// </summary>
    private int _nextX;
    private int _flushColor;

    public RectangleScanIterator(Rectangle bounds, int width, int y, bool hasFilter)
        : base(width, hasFilter)
    {
        this._last = width;
        this._top = bounds.Top;
        this._left = bounds.Left;
        this._right = bounds.Right;
        this._nextY = y;
        // Relies on the base constructor, which runs first, having filled primaryLimits.
        this._flushColor = primaryLimits[0];
    }

    public bool Phase()
    {
        return _current == 0;
    }

    public bool IsRowFull()
    {
        return _current >= this._last;
    }

    public bool IsSet()
    {
        return this._nextX < this._target.Length;
    }

    public int Advance()
    {
        return this._nextY;
    }


    public void FillBuffer(Int32[] target, Rectangle rect)
    {
        this._target = target;
        this._sourceBounds = rect;
        this._nextX = 0;
        FlushPending();
        // Replays only when this row is the rectangle's top and the row has already moved past
        // rect.Left, so output restarts from rect.Left.
        if (this._nextY == rect.Top && this._current > rect.Left)
        {
            var xTmp = rect.Left;
            var index = 0;
            var end = this._target.Length - this._nextX;
            var windStop = 0;
            // A local count of replayed run lengths, separate from the base class's filtered
            // field.
            var filtered = 0;
            for (var i = 0; i < sampleCounts.Length; i++)
            {
                var windLen = sampleCounts[i];
                var advanceTo = windStop + windLen;
                // Skips empty runs and runs that end at or before xTmp; e.g. with sampleCounts
                // [5,3] and rect.Left 2, the first run writes 3 values and the second writes 3
                // more.
                if (windLen > 0 && advanceTo > xTmp)
                {
                    var l = advanceTo - xTmp;
                    var end1 = Math.Min(l, end);
                    var pixelValue = primaryLimits[index];
                    for (var j = 0; j < end1; j++)
                    {
                        this._target[this._nextX++] = pixelValue;
                    }

                    end -= end1;
                    // Stops as soon as the buffer has no room left.
                    if (end <= 0)
                    {
                        return;
                    }

                    xTmp = advanceTo;
                }

                StepPhase(ref index);
                windStop = advanceTo;
                filtered += windLen;
                // Stops once the replayed lengths add up to the columns already consumed in this
                // row.
                if (filtered == this._current)
                {
                    return;
                }
            }
        }
    }

    public void StartNextRow()
    {
        this._nextY++;
        this._current = 0;
        this.filtered = 0;
        // A new zeroed array of the same length replaces the counts, so the runs of the previous
        // row cannot leak into this one.
        this.sampleCounts = new Int32[this.sampleCounts.Length];
        this.stepCount = 0;
    }

    public void SetRange(Int32 angle, Int32 j)
    {
        // Books the rest of the row to the current step before the flush target and colour are
        // recorded.
        this.sampleCounts[this.stepCount] += this._last - this._current;
        this._flushColor = j;
        this._flushX = angle;
        this.FlushPending();
    }

    public void SetValue(Int32 value)
    {
        // The recorded length is clipped to the columns left in the row, but _current below still
        // advances by the full value.
        this.sampleCounts[this.stepCount] += System.Math.Min(value, this._last - this._current);
        // Zero or negative runs add nothing to sampleCounts and do not move the column.
        if (value <= 0)
        {
            return;
        }

        // Rows above the area's top only advance the column and write nothing.
        if (this._nextY >= this._top)
        {
            int num = value;
            int num2 = num + this._current;
            num2 = System.Math.Min(num2, this._right);
            // Clips the run to [_left, _right); e.g. _left 10, _right 20, _current 5, value 10
            // gives end 15 and 5 values written for columns 10 to 14, while a run that ends before
            // _left yields a count of zero or less and writes nothing.
            num = num2 - System.Math.Max(this._current, this._left);
            num = Math.Min(this._target.Length - this._nextX, num);

            if (num > 0)
            {
                var pixelValue = primaryLimits[this.filtered];
                var index = this._nextX + num;
                while (this._nextX < index)
                {
                    this._target[this._nextX] = pixelValue;
                    this._nextX++;
                }
            }
        }

        this._current += value;
    }

    private void FlushPending()
    {
        // Nothing is pending once the current row has reached the flush row.
        if (this._nextY >= this._flushX)
        {
            return;
        }

        var top = this._sourceBounds.Top;
        // Counts the values covering every row from the rectangle's top up to, but not including,
        // _flushX, each row being _right - _left wide.
        var num = (this._flushX - top) * (this._right - this._left);
        var num2 = Math.Min(num - this._nextX, this._target.Length - this._nextX);
        var num3 = 0;
        while (num3 < num2)
        {
            this._target[this._nextX++] = this._flushColor;
            num3++;
        }

        // Row and column are recomputed from the write position; e.g. top 0, left 0, width 10 and
        // 30 values written give row 3, column 0.
        this._nextY = this._nextX / (this._right - this._left) + top;
        this._current = this._nextX % (this._right - this._left) + this._sourceBounds.Left;
        // Landing exactly at the start of the flush row moves back to the end of the previous row,
        // so that row reads as full and the colour resets to primaryLimits[0].
        if (this._current == 0 && this._flushX == this._nextY)
        {
            this._nextY--;
            this._current = this._last;
            this._flushColor = primaryLimits[0];
        }
    }
}
