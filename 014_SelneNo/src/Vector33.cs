/// <summary>
/// Immutable three-component float point tagged as PrimitiveKind.Point; ToString formats X, Y and Z
/// through a decoded format string with SizedStyleKey.Culture, so number formatting follows that
/// culture.
/// </summary>
internal sealed class Vector33 : ItemBase
{
    private readonly float _x;
    private readonly float _y;
    private readonly float _z;

    public Vector33(float x, float y, float z) : base(PrimitiveKind.Point)
    {
        _x = x;
        _y = y;
        _z = z;
    }
    public float GetX()
    {
        return _x;
    }
    public float GetY()
    {
        return _y;
    }
    public float GetZ()
    {
        return _z;
    }

    public override string ToString()
    {
        return string.Format(SizedStyleKey.Culture, StringDecoder.DecodeString(312638116), GetX(), GetY(), GetZ());
    }
}
