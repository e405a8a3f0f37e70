/// <summary>
/// Scale value with record kind
/// </summary>
internal sealed class ScaleReader : ContextBase3
{
    private float scale;
    /// <summary>
    /// Gets the record kind.
    /// </summary>
    /// <returns></returns>
    public RecordKind4 GetMode()
    {
        // The raw kind is cast directly; values outside the enum are not checked.
        return (RecordKind4)this.GetRawKind();
    }

    /// <summary>
    /// Gets the scale
    /// </summary>
    /// <value>
    /// float value
    /// </value>
    public float GetScale()
    {
        // The scale is stored and returned as it is, with no range check.
        return this.scale;
    }

    /// <summary>
    /// Sets the scale
    /// </summary>
    /// <param name="value">float value</param>
    public void SetScale(float value)
    {
        this.scale = value;
    }
}
