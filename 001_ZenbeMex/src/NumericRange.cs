/// <summary>
/// Holds a lower bound, an upper bound, a limit and a format key.
/// </summary>
internal sealed class NumericRange
{
    /// <summary>
    /// Lower and upper start as NaN, which compares false with everything; test them with
    /// double.IsNaN, not ==.
    /// </summary>
    double lower = double.NaN;
    double upper = double.NaN;
    /// <summary>
    /// The limit starts at double.MaxValue.
    /// </summary>
    double limit = 1.7976931348623157E+308;
    FormatKey state = new FormatKey();

    public NumericRange()
    {
    }

    internal FormatKey GetState()
    {
        return state;
    }

    internal void SetState(FormatKey value)
    {
        this.state = value;
    }

    internal double GetLower()
    {
        return lower;
    }

    internal void SetLower(double value)
    {
        lower = value;
    }

    internal double GetUpper()
    {
        return upper;
    }

    internal void SetUpper(double value)
    {
        upper = value;
    }

    internal double GetLimit()
    {
        return limit;
    }

    internal void SetLimit(double value)
    {
        limit = value;
    }

    /// <summary>
    /// Creates a shallow copy.
    /// </summary>
    /// <returns>A new cloned instance.</returns>
    internal NumericRange Clone()
    {
        // Fields are copied by assignment, so a later SetState or setter call on either copy
        // leaves the other unchanged.
        return (NumericRange)MemberwiseClone();
    }
}
