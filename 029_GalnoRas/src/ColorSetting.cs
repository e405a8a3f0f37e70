/*
 * Wraps a CssColor as a CSS value. The color's jmv() result is cached at construction, so
 * IsKeyword does not call it again. The text comes from the color's ToString.
 */
using System;

internal struct ColorSetting : ICssValue, IEquatable<ColorSetting>
{
    private readonly bool isKeyword;
    private readonly CssColor color;
    public ColorSetting(CssColor value)
    {
        isKeyword = value.jmv();
        color = value;
    }
    public static readonly ColorSetting Default = new ColorSetting(CssColor.Transparent2);
    public CssProperty GetProperty()
    {
        return CssProperty.Width;
    }
    public bool IsKeyword()
    {
        return isKeyword;
    }
    public String GetText()
    {
        return color.ToString();
    }
    public CssColor GetColor()
    {
        return color;
    }
    public override String ToString()
    {
        return GetText();
    }
    public bool Equals(ColorSetting other)
    {
        // Both the cached flag and the color must match.
        return isKeyword == other.isKeyword && color == other.color;
    }
    public override bool Equals(object obj)
    {
        if (Validation.IsNull(obj))
        {
            return false;
        }
        return obj is ColorSetting && Equals((ColorSetting)obj);
    }
    public override int GetHashCode()
    {
        // XOR of the two hashes, consistent with Equals comparing both fields.
        return isKeyword.GetHashCode() ^ color.GetHashCode();
    }
    public static bool operator ==(ColorSetting left, ColorSetting right)
    {
        return left.Equals(right);
    }
    public static bool operator !=(ColorSetting left, ColorSetting right)
    {
        return !left.Equals(right);
    }
}
