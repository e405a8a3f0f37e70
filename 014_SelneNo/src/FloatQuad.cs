/// <summary>
/// Holds an immutable set of four float edges, set once in the constructor and exposed only through
/// getters. The base is built with PrimitiveKind.Bitmap. ToString formats the values in left, top,
/// right, bottom order, using SizedStyleKey.Culture and a decoded format string.
/// </summary>
internal sealed class FloatQuad : ItemBase
{
    private readonly float bottom;
    private readonly float left;
    private readonly float top;
    private readonly float right;

    public FloatQuad(
        float left,
        float top,
        float right,
        float bottom)
            : base(PrimitiveKind.Bitmap)
    {
        this.left = left;
        this.top = top;
        this.right = right;
        this.bottom = bottom;
    }

    public float GetBottom()
    {
        return this.bottom;
    }

    public float GetLeft()
    {
        return this.left;
    }

    public float GetTop()
    {
        return this.top;
    }

    public float GetRight()
    {
        return this.right;
    }

    public override string ToString()
    {
        return string.Format(
            SizedStyleKey.Culture,
            StringDecoder.DecodeString(312638354),
            new object[] { this.GetLeft(), this.GetTop(), this.GetRight(), this.GetBottom() });
    }
}
