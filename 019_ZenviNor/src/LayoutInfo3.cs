using Rectangle = ZenviNor.Rectangle;

/// <summary>
/// Holds layout information of a shape.
/// </summary>
internal sealed class LayoutInfo3 : ShapeBase2
{
    /// <summary>
    /// The bounds.
    /// </summary>
    private Rectangle bounds;
    /// <summary>
    /// The first index.
    /// </summary>
    private int firstIndex;
    /// <summary>
    /// The count.
    /// </summary>
    private int count;
    /// <summary>
    /// The stride.
    /// </summary>
    private int stride;
    /// <summary>
    /// The offset.
    /// </summary>
    private int offset;
    /// <summary>
    /// The parent.
    /// </summary>
    private LayoutWriter parent;

    /// <summary>
    /// Gets the bounds.
    /// </summary>
    public Rectangle GetBounds()
    {
        // Plain field holder; no setter checks its value or keeps fields consistent with each
        // other.
        return this.bounds;
    }

    /// <summary>
    /// Sets the bounds.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetBounds(Rectangle value)
    {
        this.bounds = value;
    }

    /// <summary>
    /// Gets the first index.
    /// </summary>
    public int GetFirstIndex()
    {
        return this.firstIndex;
    }

    /// <summary>
    /// Sets the first index.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetFirstIndex(int value)
    {
        // First index and count are stored as given, with no range check against the parent.
        this.firstIndex = value;
    }

    /// <summary>
    /// Gets the count.
    /// </summary>
    public int GetCount()
    {
        return this.count;
    }

    /// <summary>
    /// Sets the count.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetCount(int value)
    {
        this.count = value;
    }

    /// <summary>
    /// Gets the stride.
    /// </summary>
    public int GetStride()
    {
        return this.stride;
    }

    /// <summary>
    /// Sets the stride.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetStride(int value)
    {
        // Stride and offset are independent values; changing one never adjusts the other.
        this.stride = value;
    }

    /// <summary>
    /// Gets the offset.
    /// </summary>
    public int GetOffset()
    {
        return this.offset;
    }

    /// <summary>
    /// Sets the offset.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetOffset(int value)
    {
        this.offset = value;
    }

    /// <summary>
    /// Gets the parent.
    /// </summary>
    public LayoutWriter GetParent()
    {
        return this.parent;
    }

    /// <summary>
    /// Sets the parent.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetParent(LayoutWriter value)
    {
        // The parent link is not owned here and may stay null.
        this.parent = value;
    }
}
