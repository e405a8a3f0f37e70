/// <summary>
/// Read-only point with two float coordinates, tagged as a point primitive. ToString formats both
/// coordinates through a decoded format string using the shared style culture.
/// </summary>
internal sealed class FloatPoint2 : ItemBase {
    private readonly float xValue;
    private readonly float yValue;

    public FloatPoint2(float x, float y) : base(PrimitiveKind.Point)
    {
        xValue = x;
        yValue = y;
    }

    public float GetX()
    {
        return xValue;
    }

    public float GetY()
    {
        return yValue;
    }

    public override string ToString()
    {
        return string.Format(SizedStyleKey.Culture, StringDecoder.DecodeString(312638249), GetX(), GetY());
    }
}
