/// <summary>
/// Pairs a rectangle with an int array as plain mutable state. The constructor and the setters
/// store the given values as they are, with no copy and no check that the array matches the
/// rectangle.
/// </summary>
internal sealed class RasterRegion
{
    private ZenviNor.Rectangle _bounds;
    private int[] _values;

    public RasterRegion(int[] values, ZenviNor.Rectangle bounds)
    {
        SetBounds(bounds);
        SetValues(values);
    }

    public ZenviNor.Rectangle GetBounds()
    {
        return this._bounds;
    }

    public void SetBounds(ZenviNor.Rectangle bounds)
    {
        this._bounds = bounds;
    }

    public int[] GetValues()
    {
        return this._values;
    }

    public void SetValues(int[] values)
    {
        this._values = values;
    }
}
