/// <summary>
/// A pair of 16-bit unsigned values.
/// </summary>
internal sealed class PointU16 : GlyphContext
{
    /// <summary>
    /// The first value
    /// </summary>
    private ushort first;

    /// <summary>
    /// The second value
    /// </summary>
    private ushort second;

    /// <summary>
    /// Initializes a new instance of the <see cref="PointU16" /> class
    /// </summary>
    /// <param name="first">The first value</param>
    /// <param name="second">The second value</param>
    public PointU16(ushort first, ushort second)
    {
        SetFirst(first);
        SetSecond(second);
    }

    /// <summary>
    /// Gets the first value
    /// </summary>
    /// <returns>The first value</returns>
    public ushort GetFirst()
    {
        return first;
    }

    /// <summary>
    /// Sets the first value
    /// </summary>
    /// <param name="first">The first value</param>
    public void SetFirst(ushort first)
    {
        this.first = first;
    }

    /// <summary>
    /// Gets the second value
    /// </summary>
    /// <returns>The second value</returns>
    public ushort GetSecond()
    {
        return second;
    }

    /// <summary>
    /// Sets the second value
    /// </summary>
    /// <param name="second">The second value</param>
    public void SetSecond(ushort second)
    {
        this.second = second;
    }
}
