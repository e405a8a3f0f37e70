/// <summary>
/// A cursor whose Position() moves _current back by _step on each call and returns it, or returns
/// -lowerBound - 1 once _current drops below lowerBound. The seek and Limit methods leave _current
/// one step past the wanted index, so the next Position() call returns that index.
/// </summary>
internal sealed class ForwardResult : Cursor2
{
    private readonly int _step;
    private int _current;

    internal ForwardResult(CursorContext context, int first, int second, int third, int start, int step)
        : base(context, first, second, third, start)
    {
        _step = step;
        // Starts one step ahead so that the first Position() call returns start.
        _current = start + step;
    }

    public override int Position()
    {
        _current -= _step;
        if (_current < lowerBound)
        {
            return -lowerBound - 1;
        }
        return _current;
    }

    public override void Position(int position)
    {
        if (position < minIndex)
        {
            // Before the range: with a positive step, the next Position() falls below lowerBound
            // and reports the end.
            _current = lowerBound;
            return;
        }
        if (position == minIndex)
        {
            _current = lowerBound + _step;
            return;
        }
        if (maxIndex > -1 && position >= maxIndex)
        {
            _current = upperBound + _step;
            return;
        }
        // A negative result is decoded as -result - 1, the insertion point. It is stored without
        // the extra step, so the next Position() returns the index just below that point.
        _current = source.BinarySearch(position, lowerBound, upperBound);
        if (_current < 0)
        {
            _current = -_current - 1;
            return;
        }
        _current += _step;
    }

    public override void Limit(int value)
    {
        // Clamps to lowerBound..upperBound. A value inside the range is used as-is, so the next
        // Position() returns it.
        if (value < lowerBound)
        {
            _current = lowerBound;
            return;
        }
        if (value > upperBound)
        {
            _current = upperBound + _step;
            return;
        }
        _current = value + _step;
    }

    public override void Limit()
    {
        // Places the cursor past the range so the next Position() returns upperBound.
        _current = upperBound + _step;
    }

    protected override void SyncToSource(int index)
    {
        // Decodes negative indexes the same way as Position(int) does.
        if (index < 0)
        {
            _current = -index - 1;
            return;
        }
        _current = index;
    }
}
