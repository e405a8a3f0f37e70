/// <summary>
/// Immutable two-float point tagged as ValueKind2.Point. The one-argument constructor sets Y to 0,
/// and ToString formats X and Y with CssMeasure.dayp as the provider.
/// </summary>
internal sealed class FloatPoint : ResourceHolder
{
    private readonly float x;
    private readonly float y;

    public FloatPoint(float x, float y)
        : base(ValueKind2.Point)
    {
        this.x = x;
        this.y = y;
    }

    public FloatPoint(float x)
        : this(x, 0)
    {
    }

    public float GetX()
    {
        return x;
    }

    public float GetY()
    {
        return y;
    }

    public override string ToString()
    {
        return string.Format(CssMeasure.dayp, StringTable.GetString(1523001026), GetX(), GetY());
    }
}
