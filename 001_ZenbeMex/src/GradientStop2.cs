/// <summary>
/// Holds one gradient stop, made of a color value and a float position. A new stop starts with
/// ColorValue.Empty. AreEqual treats the same reference, or two nulls, as equal and fails when only
/// one side is null. Otherwise it compares colors with ColorValue.AreEqual and positions with
/// MathUtil.AreEqual. Clone makes a shallow memberwise copy.
/// </summary>
internal sealed class GradientStop2
{
    public GradientStop2()
    {
    }

    public GradientStop2(ColorValue alignment, float position)
    {
        mAlignment = alignment;
        mPosition = position;
    }

    public ColorValue Alignment
    {
        get { return mAlignment; }
        set { mAlignment = value; }
    }

    public float Position
    {
        get { return mPosition; }
        set { mPosition = value; }
    }

    public static bool AreEqual(GradientStop2 left, GradientStop2 right)
    {
        // similar objects
        if (ReferenceEquals(left, right))
            return true;

        if (left == null || right == null)
            return false;

        return ColorValue.AreEqual(left.Alignment, right.Alignment) &&
               MathUtil.AreEqual(left.Position, right.Position);
    }

    public GradientStop2 Clone()
    {
        return (GradientStop2)MemberwiseClone();
    }

    float mPosition;
    ColorValue mAlignment = ColorValue.Empty;
}
