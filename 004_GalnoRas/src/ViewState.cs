/// <summary>
/// Mutable holder of start, extent, limit and an enabled flag. No relation between the values is
/// checked, so callers must keep them consistent.
/// </summary>
internal sealed class ViewState
{
    #region fields

    private int start;
    private int extent;
    private int limit;
    private bool enabled;
    /// <summary>
    /// Created once per instance. GetBuffer always returns this same object, so changes made
    /// through it are seen by every caller.
    /// </summary>
    private readonly gat<int> buffer = new gat<int>(false);

    #endregion

    /// <summary>Gets the start value.</summary>
    /// <returns>The start value.</returns>
    public int GetStart()
    {
        return this.start;
    }

    /// <summary>Sets the start value.</summary>
    /// <param name="value">The start value.</param>
    public void SetStart(int value)
    {
        this.start = value;
    }

    /// <summary>Gets the extent.</summary>
    /// <returns>The extent.</returns>
    public int GetExtent()
    {
        return this.extent;
    }

    /// <summary>Sets the extent.</summary>
    /// <param name="value">The extent.</param>
    public void SetExtent(int value)
    {
        this.extent = value;
    }

    /// <summary>Gets the limit.</summary>
    /// <returns>The limit.</returns>
    public int GetLimit()
    {
        return this.limit;
    }

    /// <summary>Sets the limit.</summary>
    /// <param name="value">The limit.</param>
    public void SetLimit(int value)
    {
        this.limit = value;
    }

    /// <summary>Gets the buffer.</summary>
    /// <returns>The buffer.</returns>
    public gat<int> GetBuffer()
    {
        return this.buffer;
    }

    /// <summary>Gets the enabled flag.</summary>
    /// <returns>The flag <see cref="System.Boolean"/>.</returns>
    public bool IsEnabled()
    {
        return this.enabled;
    }

    /// <summary>Sets the enabled flag.</summary>
    /// <param name="value">The flag <see cref="System.Boolean"/>.</param>
    public void SetEnabled(bool value)
    {
        this.enabled = value;
    }
}
