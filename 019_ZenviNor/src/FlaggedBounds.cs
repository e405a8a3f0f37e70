/// <summary>
/// Bounds with a flag byte.
/// </summary>
internal sealed class FlaggedBounds : ShapeBase3
{
    #region Fields
    /// <summary>
    /// The bounds
    /// </summary>
    private ZenviNor.RectangleF bounds;
    #endregion
    #region Properties

    /// <summary>
    /// Gets the flag byte
    /// </summary>
    public byte GetFlagByte()
    {
        return this.ayyo();
    }

    /// <summary>
    /// Sets the flag byte
    /// </summary>
    /// <param name="value">The flag byte</param>
    public void SetFlagByte(byte value)
    {
        this.ayyq(value);
    }

    /// <summary>
    /// Gets whether flag 14 is set
    /// </summary>
    public bool IsEnabled()
    {
        // Flag 14 of the flag byte storage serves as the enabled state.
        return this.ayyn(14);
    }

    /// <summary>
    /// Sets flag 14
    /// </summary>
    /// <param name="value">Flag value</param>
    public void SetEnabled(bool value)
    {
        // Writes only flag 14. The other flags stored through the flag byte accessors keep their
        // values.
        this.ayyp(14, value);
    }

    /// <summary>
    /// Gets the bounds
    /// </summary>
    public ZenviNor.RectangleF GetBounds()
    {
        // RectangleF is a struct, so this returns a copy and changing it does not change the
        // stored bounds.
        return this.bounds;
    }

    /// <summary>
    /// Sets the bounds
    /// </summary>
    /// <param name="value">The bounds</param>
    public void SetBounds(ZenviNor.RectangleF value)
    {
        this.bounds = value;
    }
    #endregion
}
