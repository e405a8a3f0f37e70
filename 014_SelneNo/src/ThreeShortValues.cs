/// <summary>
/// Holds three independent short values. Each starts at zero and changes only through its setter.
/// No range checks are applied.
/// </summary>
internal sealed class ThreeShortValues
{
    #region Fields

    private short first;
    private short second;
    private short third;

    #endregion

    #region Properties

    /// <summary>
    /// Gets the first value.
    /// </summary>
    public short GetFirstValue()
    {
        return first;
    }

    /// <summary>
    /// Sets the first value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetFirstValue(short value)
    {
        first = value;
    }

    /// <summary>
    /// Gets the second value.
    /// </summary>
    public short GetSecondValue()
    {
        return second;
    }

    /// <summary>
    /// Sets the second value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetSecondValue(short value)
    {
        second = value;
    }

    /// <summary>
    /// Gets the third value.
    /// </summary>
    public short GetThirdValue()
    {
        return third;
    }

    /// <summary>
    /// Sets the third value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetThirdValue(short value)
    {
        third = value;
    }
    #endregion
}
