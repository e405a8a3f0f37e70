/// <summary>
/// This is a mutable value type whose bytes all default to zero. A setter called on a copy, such as
/// a value returned from a property or a readonly field, changes only that copy. The getters are
/// readonly and do not copy defensively.
/// </summary>
internal struct RgbTriplet
{
    private byte firstByte;
    private byte secondByte;
    private byte thirdByte;

    /// <summary>
    /// Gets the first byte.
    /// </summary>
    /// <value>The first byte.</value>
    public readonly byte GetFirstByte()
    {
        return firstByte;
    }

    /// <summary>
    /// Sets the first byte.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetFirstByte(byte value)
    {
        firstByte = value;
    }

    /// <summary>
    /// Gets the second byte.
    /// </summary>
    /// <value>The second byte.</value>
    public readonly byte GetSecondByte()
    {
        return secondByte;
    }

    /// <summary>
    /// Sets the second byte.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetSecondByte(byte value)
    {
        secondByte = value;
    }

    /// <summary>
    /// Gets the third byte.
    /// </summary>
    /// <value>The third byte.</value>
    public readonly byte GetThirdByte()
    {
        return thirdByte;
    }

    /// <summary>
    /// Sets the third byte.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetThirdByte(byte value)
    {
        thirdByte = value;
    }
}
