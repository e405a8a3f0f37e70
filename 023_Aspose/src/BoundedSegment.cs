/// <summary>
/// Keeps a fixed segment from start and size, plus a movable window (base, span) and an offset that
/// begin as start, size and zero. IsInRange tests a value against the fixed segment widened by
/// GlobalOptions.d().t() at both ends. ClampToRange shifts a value by the offset and keeps it
/// inside the window, moving it GlobalOptions.d().c() in from whichever edge it crossed.
/// </summary>
internal sealed class BoundedSegment : RangeBase2, IBoundedValue
{
    private double start;

    private double size;

    private double baseValue;

    private double span;

    private double offset;

    public BoundedSegment(double start, double size)
    {
        this.start = start;
        this.size = size;
        baseValue = start;
        span = size;
    }

    public double GetStart()
    {
        return start;
    }

    public double GetSize()
    {
        return size;
    }

    public double GetBase()
    {
        return baseValue;
    }

    public void SetBase(double value)
    {
        baseValue = value;
    }

    public double GetOffset()
    {
        return offset;
    }

    public void SetOffset(double value)
    {
        offset = value;
    }

    public double GetSpan()
    {
        return span;
    }

    public void SetSpan(double value)
    {
        span = value;
    }

    public bool IsInRange(double value)
    {
        if (value >= start - GlobalOptions.d().t() && value <= start + size + GlobalOptions.d().t())
        {
            return true;
        }
        // Covers a negative size, where start is the upper end: start 10 and size -4 accept 6 to
        // 10, widened the same way.
        if (value <= start + GlobalOptions.d().t() && value >= start + size - GlobalOptions.d().t())
        {
            return true;
        }
        return false;
    }

    public double ClampToRange(double value)
    {
        double result = value + offset;
        // Positive span: base 0, span 10, offset 2 and value 9 give 11, which exceeds 10 and
        // becomes 10 - c().
        if (span > 0.0)
        {
            if (result > baseValue + span)
            {
                result = baseValue + span - GlobalOptions.d().c();
            }
            else if (result < baseValue)
            {
                result = baseValue + GlobalOptions.d().c();
            }
        }
        else
        {
            // Zero or negative span: base + span is the lower edge and base the upper, and the two
            // checks run one after the other.
            if (result < baseValue + span)
            {
                result = baseValue + span + GlobalOptions.d().c();
            }
            if (result > baseValue)
            {
                result = baseValue - GlobalOptions.d().c();
            }
        }
        return result;
    }
}
