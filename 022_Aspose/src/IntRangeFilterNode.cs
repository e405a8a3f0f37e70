/// <summary>
/// Stores optional integer minimum, maximum and step values with plain getters and setters; null
/// means unset.
/// </summary>
internal sealed class IntRangeFilterNode : TokenNavigator
{
    private int? _minimum;

    private int? _maximum;

    private int? _step;

    public int? GetMinimum()
    {
        return _minimum;
    }

    public void SetMinimum(int? value)
    {
        _minimum = value;
    }

    public int? GetMaximum()
    {
        return _maximum;
    }

    public void SetMaximum(int? value)
    {
        _maximum = value;
    }

    public int? GetStep()
    {
        return _step;
    }

    public void SetStep(int? value)
    {
        _step = value;
    }

    /// <summary>
    /// The limit itself is excluded in both directions: ascending needs the value below it,
    /// descending needs it above.
    /// </summary>
    private bool IsWithin(int value, int limit, bool ascending)
    {
        if (ascending)
        {
            return value < limit;
        }

        return value > limit;
    }
}
