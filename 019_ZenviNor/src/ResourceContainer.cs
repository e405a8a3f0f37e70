/// <summary>
/// Holds an AffineMatrix7 shape and an array of FloatArrayBase items, with helpers that view the
/// first or second item as a specific buffer type.
/// </summary>
internal sealed class ResourceContainer : ArrayHolderBase
{
    private AffineMatrix7 shape;

    private FloatArrayBase[] items;

    public AffineMatrix7 GetShape()
    {
        return shape;
    }
    public void SetShape(AffineMatrix7 value)
    {
        shape = value;
    }
    public FloatArrayBase[] GetItems()
    {
        return items;
    }
    public void SetItems(FloatArrayBase[] value)
    {
        items = value;
    }
    /// <summary>
    /// Yields null when items is null or item 0 is of another type; an empty array makes the index
    /// throw.
    /// </summary>
    public PixelBuffer7 GetFirstItemAsSud()
    {
        if (items != null)
        {
            return GetItems()[0] as PixelBuffer7;
        }
        return null;
    }
    /// <summary>
    /// The length check makes a one-item array return null rather than throw.
    /// </summary>
    public SampleBuffer7 GetSecondItemAsWyw()
    {
        if (items != null && items.Length > 1)
        {
            return GetItems()[1] as SampleBuffer7;
        }
        return null;
    }
    public SampleBuffer7 GetFirstItemAsWyw()
    {
        if (items != null)
        {
            return GetItems()[0] as SampleBuffer7;
        }
        return null;
    }
}
