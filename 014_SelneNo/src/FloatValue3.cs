/// <summary>
/// Holds a float passed with PrimitiveKind.RotateByAngle to the base, and ToString wraps it in
/// braces using SizedStyleKey.Culture.
/// </summary>
internal sealed class FloatValue3 : ItemBase
{
    private readonly float _angle;

    public FloatValue3(float angle)
        : base(PrimitiveKind.RotateByAngle)
    {
        this._angle = angle;
    }

    public float GetValue()
    {
        return this._angle;
    }

    public override string ToString()
    {
        return string.Format(SizedStyleKey.Culture, "{{{0}}}", GetValue());
    }
}
