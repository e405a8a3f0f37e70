/// <summary>
/// Holds an optional count and an optional scale as nullable values, null until set. The private
/// object-typed accessors box and unbox them; null gives null, but an object of another type, such
/// as a boxed int for the scale, throws InvalidCastException.
/// </summary>
internal sealed class OptionalMetrics : ComponentBase2
{
    private int? optionalCount;

    private double? optionalScale;

    public int? GetOptionalCount()
    {
        return optionalCount;
    }

    public void SetOptionalCount(int? value)
    {
        optionalCount = value;
    }

    public double? GetOptionalScale()
    {
        return optionalScale;
    }

    public void SetOptionalScale(double? value)
    {
        optionalScale = value;
    }

    private object GetOptionalCountObject()
    {
        return GetOptionalCount();
    }

    private void SetOptionalCountObject(object value)
    {
        SetOptionalCount((int?)value);
    }

    private object GetOptionalScaleObject()
    {
        return GetOptionalScale();
    }

    private void SetOptionalScaleObject(object value)
    {
        SetOptionalScale((double?)value);
    }
}
