/// <summary>
/// Holds one ShapeGeometry3 value behind a plain getter and setter.
/// </summary>
internal sealed class ValueCarrier : ArrayHolderBase
{
    private ShapeGeometry3 geometry;

    public ShapeGeometry3 GetValue()
    {
        return geometry;
    }

    public void SetValue(ShapeGeometry3 value)
    {
        geometry = value;
    }
}
