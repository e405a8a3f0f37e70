/// <summary>
/// Keeps the smallest of the observed values, and observations without a number count as 0.
/// GetResult returns that minimum, or NumberValue.Zero when nothing was observed, and ClearState
/// forgets the stored value.
/// </summary>
internal sealed class MaxCollector : Accumulator
{
    private bool _hasValue;
    private double _value;

    public override void ClearState(int first, int second)
    {
        _hasValue = false;
    }

    public override Cell2 GetResult()
    {
        if (_hasValue)
        {
            return new NumberValue(_value);
        }
        return NumberValue.Zero;
    }

    protected override bool IsSupported()
    {
        return false;
    }

    protected override bool IsZeroOrBelow()
    {
        if (_hasValue)
        {
            // Returns false before any value is observed, even though the result would then be
            // zero.
            return _value <= 0d;
        }
        return false;
    }

    protected override Cell2 Observe()
    {
        if (_hasValue)
        {
            // Treated as an observed 0: after 5 the stored value becomes 0, while after -2 it
            // stays -2.
            if (_value > 0d)
            {
                _value = 0d;
            }
        }
        else
        {
            _hasValue = true;
            _value = 0d;
        }
        return BoolValue.True;
    }

    protected override Cell2 ObserveInt(int value)
    {
        return Observe();
    }

    protected override Cell2 ObserveValue(double value, bool flag)
    {
        if (_hasValue)
        {
            // Keeps only a smaller value; for example, 3 followed by 7 leaves 3.
            if (value < _value)
            {
                _value = value;
            }
        }
        else
        {
            _hasValue = true;
            _value = value;
        }
        return BoolValue.True;
    }

    protected override Cell2 ObserveDouble(double value, int flag)
    {
        return ObserveValue(value, false);
    }
}
