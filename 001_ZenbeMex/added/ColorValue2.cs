/// <summary>
/// A colour as one 32-bit ARGB value; the automatic colour is a separate value that carries no ARGB.
/// </summary>
internal sealed class ColorValue2
{    internal static readonly ColorValue2 Black = new ColorValue2(unchecked((int)0xFF000000));
    internal static readonly ColorValue2 Empty = new ColorValue2(0);

    internal static readonly ColorValue2 White = new ColorValue2(unchecked((int)0xFFFFFFFF));
    internal static readonly ColorValue2 Auto = new ColorValue2(0, true);

    private readonly int argb;
    private readonly bool auto;

    internal ColorValue2(int argb)
        : this(argb, false)
    {
    }

    private ColorValue2(int argb, bool auto)
    {
        this.argb = argb;
        this.auto = auto;
    }

    /// <summary>
    /// An opaque colour from its red, green and blue components.
    /// </summary>
    internal static ColorValue2 dicc(int red, int green, int blue)
    {
        return new ColorValue2(unchecked((int)0xFF000000) | (red & 0xFF) << 16 | (green & 0xFF) << 8 | (blue & 0xFF));
    }

    internal int GetRed() { return (argb >> 16) & 0xFF; }

    internal int GetGreen() { return (argb >> 8) & 0xFF; }

    internal int GetBlue() { return argb & 0xFF; }

    internal int ToArgb() { return argb; }

    internal bool IsAuto() { return auto; }

    internal bool IsEmpty() { return !auto && argb == 0; }

    public override bool Equals(object obj)
    {
        ColorValue2 other = obj as ColorValue2;
        return !ReferenceEquals(other, null) && argb == other.argb && auto == other.auto;
    }

    public override int GetHashCode() { return auto ? 1 : argb; }

    public static bool operator ==(ColorValue2 first, ColorValue2 second)
    {
        return ReferenceEquals(first, null) ? ReferenceEquals(second, null) : first.Equals(second);
    }

    public static bool operator !=(ColorValue2 first, ColorValue2 second)
    {
        return !(first == second);
    }
}
