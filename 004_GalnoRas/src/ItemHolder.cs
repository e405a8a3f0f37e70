/// <summary>
/// Holds an array of EllipticCurvePoint values and one primary point through plain getters and
/// setters. Nothing is copied or validated, so callers share the stored array.
/// </summary>
internal sealed class ItemHolder : ArrayHolderBase
{
    private EllipticCurvePoint[] items;
    private EllipticCurvePoint primary;

    internal EllipticCurvePoint[] GetItems()
    {
        return this.items;
    }

    internal void SetItems(EllipticCurvePoint[] v)
    {
        this.items = v;
    }

    internal EllipticCurvePoint GetPrimary()
    {
        return this.primary;
    }

    internal void SetPrimary(EllipticCurvePoint v)
    {
        this.primary = v;
    }
}
