/// <summary>
/// Immutable pair of horizontal and vertical floats. FromInts converts both integers through
/// UnitConverter.dpqx before storing them, and the Copy getters return the same values as the plain
/// getters. Zero is a shared static (0, 0) instance.
/// </summary>
internal sealed class FloatPair
{
    private readonly float horizontal;
    private readonly float vertical;

    internal FloatPair(float horizontal, float vertical)
    {
        this.horizontal = horizontal;
        this.vertical = vertical;
    }

    internal static FloatPair Zero = new FloatPair(0f, 0f);

    internal static FloatPair FromInts(int horizontal, int vertical)
    {
        float y = UnitConverter.dpqx(vertical);
        return new FloatPair(UnitConverter.dpqx(horizontal), y);
    }

    internal float GetHorizontal()
    {
        return horizontal;
    }

    internal float GetHorizontalCopy()
    {
        return GetHorizontal();
    }

    internal float GetVertical()
    {
        return vertical;
    }

    internal float GetVerticalCopy()
    {
        return GetVertical();
    }
}
