/// <summary>
/// Holds a pair of unsigned values.
/// </summary>
internal sealed class UIntPair
{
    /// <summary>
    /// Represents the first value
    /// </summary>
    private uint first;

    /// <summary>
    /// Represents the second value
    /// </summary>
    private uint second;

    /// <summary>
    /// Create instance of UIntPair
    /// </summary>
    /// <param name="canvasMask">First value</param>
    /// <param name="pixelMask">Second value</param>
    public UIntPair(uint canvasMask, uint pixelMask)
    {
        // Values are stored unchanged; no masking or validation.
        this.SetFirst(canvasMask);
        this.SetSecond(pixelMask);
    }

    /// <summary>
    /// Gets the first value
    /// </summary>
    public uint GetFirst()
    {
        return this.first;
    }

    /// <summary>
    /// Sets the first value
    /// </summary>
    /// <param name="value">The value</param>
    public void SetFirst(uint value)
    {
        // Both values are mutable after construction.
        this.first = value;
    }

    /// <summary>
    /// Gets the second value
    /// </summary>
    public uint GetSecond()
    {
        return this.second;
    }

    /// <summary>
    /// Sets the second value
    /// </summary>
    /// <param name="value">The value</param>
    public void SetSecond(uint value)
    {
        this.second = value;
    }
}
