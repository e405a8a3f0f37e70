/// <summary>
/// Immutable triple of floats tagged with the FloatTriple kind; ToString formats them in X, Y, Z
/// order through the CssMeasure.dayp format provider.
/// </summary>
internal sealed class FloatTripleRecord : ResourceHolder
{
    private readonly float x;
    private readonly float y;
    private readonly float z;
    public FloatTripleRecord(float x, float y, float z) : base(ValueKind2.FloatTriple)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public float GetX()
    {
        return x;
    }

    public float GetY()
    {
        return y;
    }

    public float GetZ()
    {
        return z;
    }

    public override string ToString()
    {
        return string.Format(CssMeasure.dayp, StringTable.GetString(1523001059), GetX(), GetY(), GetZ());
    }
}
