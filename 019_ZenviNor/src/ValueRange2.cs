/// <summary>
/// A range with a start and length fixed at construction, plus a current start, length and offset
/// that setters change. ContainsValue checks only the initial span, widened on both sides by the
/// CadSettings max value; its second clause handles a negative initial length. ClampToRange adds
/// the offset, then moves a result that falls outside the current span back inside by the
/// tolerance. For example, with start 0, length 10, offset 2 and tolerance 0.01, x = 9 gives 11 and
/// returns 9.99, and x = -5 gives -3 and returns 0.01. A negative length mirrors this, with start
/// as the upper end.
/// </summary>
internal sealed class ValueRange2 : RangeBase, CollectionItem
{
    private double initialStart;
    private double start;
    private double length;
    private double offset;
    private double initialLength;

    public ValueRange2(double b, double gap)
    {
        initialStart = b;
        initialLength = gap;
        start = b;
        length = gap;
    }

    public double GetInitialStart()
    {
        return initialStart;
    }

    public double GetInitialLength()
    {
        return initialLength;
    }

    public double GetStart()
    {
        return start;
    }

    public void SetStart(double b)
    {
        start = b;
    }

    public double GetOffset()
    {
        return offset;
    }

    public void SetOffset(double bias)
    {
        offset = bias;
    }

    public double GetLength()
    {
        return length;
    }

    public void SetLength(double gap)
    {
        length = gap;
    }

    public bool ContainsValue(double x)
    {
        return (x >= (initialStart - CadSettings.GetInstance().GetMaxValue()) && x <= (initialStart + initialLength + CadSettings.GetInstance().GetMaxValue())) || (x <= initialStart + CadSettings.GetInstance().GetMaxValue() && x >= initialStart + initialLength - CadSettings.GetInstance().GetMaxValue());
    }

    public double ClampToRange(double x)
    {
        var result = x + offset;
        if (length > 0)
        {
            if (result > start + length)
            {
                result = start + length - CadSettings.GetInstance().GetTolerance();
            }

            else
            {
                if (result < start)
                {
                    result = start + CadSettings.GetInstance().GetTolerance();
                }
            }
        }

        else
        {
            if (result < start + length)
            {
                result = start + length + CadSettings.GetInstance().GetTolerance();
            }

            if (result > start)
            {
                result = start - CadSettings.GetInstance().GetTolerance();
            }
        }

        return result;
    }
}
