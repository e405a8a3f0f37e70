/// <summary>
/// Holds a pair of FixedPointValue fields with plain get and set access and no checks.
/// </summary>
internal sealed class DualBuffer : ContextBase
{
    private FixedPointValue _first;
    private FixedPointValue _second;

    /// <summary>
    /// Gets the first value.
    /// </summary>
    public FixedPointValue GetFirst()
    {
        return this._first;
    }

    /// <summary>
    /// Sets the first value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetFirst(FixedPointValue value)
    {
        this._first = value;
    }

    /// <summary>
    /// Gets the second value.
    /// </summary>
    public FixedPointValue GetSecond()
    {
        return this._second;
    }

    /// <summary>
    /// Sets the second value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetSecond(FixedPointValue value)
    {
        this._second = value;
    }
}
