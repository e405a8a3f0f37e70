/// <summary>
/// Colour source that keeps separate red, green and blue components plus a fill brush value, and
/// answers the ColorSource overrides from them: an opaque ARGB value built from the components, the
/// stored brush, a solid dash style and a fixed kind byte.
/// </summary>
internal sealed class ArgbColorSource : ColorSource
{
    private DrawableKind fillBrush;
    internal DrawableKind GetFillBrush()
    {
        {
            return fillBrush;
        }
    }
    internal void SetFillBrush(DrawableKind value)
    {
        fillBrush = value;
    }
    private int red;
    internal int GetRed()
    {
        {
            return red;
        }
    }
    internal void SetRed(int value)
    {
        red = value;
    }
    private int green;
    internal int GetGreen()
    {
        {
            return green;
        }
    }
    internal void SetGreen(int value)
    {
        green = value;
    }
    private int blue;
    internal int GetBlue()
    {
        {
            return blue;
        }
    }
    internal void SetBlue(int value)
    {
        blue = value;
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override int GetEmptyArgb()
    {
        // Alpha is fixed at 255, so the colour is always fully opaque; the setters accept any int,
        // with no range check here.
        return ZenviNor.Color.FromArgb(255, GetRed(), GetGreen(), GetBlue()).ToArgb();
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override DrawableKind CreateBrushSource()
    {
        {
            return GetFillBrush();
        }
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override DashStyle CreatePen()
    {
        return DashStyle.Solid;
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override byte GetKind()
    {
        // Returns the character code of '~', which is 126.
        return global::System.Convert.ToByte('~');
    }
}
