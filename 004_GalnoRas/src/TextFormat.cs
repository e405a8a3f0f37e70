/*
 * Holds a mutable text style made of six values (colour, weight, style, stretch, decoration and
 * font family), each with a getter and a setter. The only constructor takes all six values.
 * CloneFormat, which also backs ICloneable, copies them into a new instance. Equality compares all
 * six, matching the font family by ordinal comparison, and GetHashCode mixes the same six, so a
 * format used as a dictionary key or set member must not be changed through its setters.
 */
using System;
using System.Diagnostics;
using GalnoRas.Viewer.Drawing;

internal sealed class TextFormat : IEquatable<TextFormat>, ICloneable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string fontFamily;
    /// <summary>
    /// These initializers are overwritten, because the only constructor assigns every field from
    /// its arguments.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Argb32Color color = (Argb32Color)Rgb24Color.KnownColors.CssLevel1.Black;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FontWeight3 weight = FontWeight3.Normal;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FontStyle2 style = FontStyle2.Normal;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TextDecorationLine stretch = TextDecorationLine.None;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FontSize2 decoration = FontSize2.Medium;

    internal TextFormat(
        Argb32Color color,
        FontWeight3 weight,
        FontStyle2 style,
        TextDecorationLine stretch,
        FontSize2 decoration,
        string fontFamily)
    {
        this.color = color;
        this.weight = weight;
        this.style = style;
        this.stretch = stretch;
        this.decoration = decoration;
        this.fontFamily = fontFamily;
    }

    public Argb32Color GetColor()
    {
        return color;
    }

    public void SetColor(Argb32Color value)
    {
        color = value;
    }

    public FontWeight3 GetWeight()
    {
        return weight;
    }

    public void SetWeight(FontWeight3 value)
    {
        weight = value;
    }

    public FontStyle2 GetStyle()
    {
        return style;
    }

    public void SetStyle(FontStyle2 value)
    {
        style = value;
    }

    public TextDecorationLine GetStretch()
    {
        return stretch;
    }

    public void SetStretch(TextDecorationLine value)
    {
        stretch = value;
    }

    public FontSize2 GetDecoration()
    {
        return decoration;
    }

    public void SetDecoration(FontSize2 value)
    {
        decoration = value;
    }

    public string GetFontFamily()
    {
        return fontFamily;
    }

    public void SetFontFamily(string value)
    {
        fontFamily = value;
    }

    /// <summary>
    /// Passes the current six values to the constructor; later setter calls on either the original
    /// or the copy leave the other's fields as they were.
    /// </summary>
    public TextFormat CloneFormat()
    {
        return new TextFormat(color, weight, style,
            stretch, decoration, fontFamily);
    }

    object ICloneable.Clone()
    {
        return CloneFormat();
    }

    /// <summary>
    /// The same reference, including two nulls, is equal, and exactly one null is unequal.
    /// Otherwise all six fields must match, the family by case-sensitive ordinal comparison, so
    /// "Arial" and "arial" differ.
    /// </summary>
    private static bool AreEqual(TextFormat first, TextFormat second)
    {
        if ((object)first == (object)second)
        {
            return true;
        }
        if ((object)second == null || (object)first == null)
        {
            return false;
        }

        return first.stretch == second.stretch
               && first.decoration == second.decoration
               && first.style == second.style
               && first.color == second.color
               && first.weight == second.weight
               && string.Equals(first.fontFamily, second.fontFamily, StringComparison.Ordinal);
    }

    public bool Equals(TextFormat other)
    {
        return AreEqual(this, other);
    }

    public override bool Equals(object other)
    {
        if (ValueValidator.IsNull(other))
        {
            return false;
        }

        // Any object that is not a TextFormat is unequal; a TextFormat goes on to the
        // field-by-field comparison.
        return other is TextFormat && Equals((TextFormat)other);
    }

    /// <summary>
    /// Combines the same six values that AreEqual compares, so equal formats give equal codes.
    /// </summary>
    public override int GetHashCode()
    {
        // With unchecked, the multiply-add wraps on overflow instead of throwing; a null family
        // adds 0, which matches AreEqual treating two null families as equal.
        unchecked
        {
            int hash = 17;
            hash = hash * 31 + stretch.GetHashCode();
            hash = hash * 31 + decoration.GetHashCode();
            hash = hash * 31 + style.GetHashCode();
            hash = hash * 31 + color.GetHashCode();
            hash = hash * 31 + weight.GetHashCode();
            hash = hash * 31 + (fontFamily == null ? 0 : StringComparer.Ordinal.GetHashCode(fontFamily));
            return hash;
        }
    }
}
