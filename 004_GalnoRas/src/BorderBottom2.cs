/*
 * Represents a CSS border-bottom shorthand value built from three parts: a style, a width and a
 * color. Each part can be read and replaced on its own, and the text methods join the parts into a
 * single value string. ToCssString and WriteCss pass the property name and that joined value to
 * HtmlSerializer. Equality compares the three parts, so two separate instances holding equal parts
 * are equal.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class BorderBottom2 : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<BorderBottom2>
{
    public const string Name = "border-bottom";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BorderBottomStyle borderStyle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BorderBottomWidth borderWidth;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BorderBottomColor borderColor;

    /// <summary>
    /// The default instance has style None, width Thin and color Preset1.
    /// </summary>
    public BorderBottom2()
    {
        borderStyle = BorderBottomStyle.FromStyle(BorderStyle3.None);
        borderWidth = BorderBottomWidth.Thin;
        borderColor = BorderBottomColor.Preset1;
    }

    public BorderBottom2(BorderBottomStyle style, BorderBottomWidth width, BorderBottomColor color)
    {
        borderStyle = style;
        borderWidth = width;
        borderColor = color;
    }

    [SpecialName]
    public string PropertyName()
    {
        return Name;
    }

    [SpecialName]
    public bool IsValid()
    {
        return false;
    }

    [SpecialName]
    public CssValueKind ValueKind()
    {
        return CssValueKind.BorderBottom;
    }

    /// <summary>
    /// True only when all three parts report IsInitial.
    /// </summary>
    [SpecialName]
    public bool IsInitial()
    {
        if (borderStyle.IsInitial() && borderWidth.IsInitial())
        {
            return borderColor.IsInitial();
        }

        return false;
    }

    [SpecialName]
    public bool IsGlobal()
    {
        if (borderStyle.IsGlobal() || borderWidth.IsGlobal())
        {
            return borderColor.IsGlobal();
        }

        return false;
    }

    public BorderBottomStyle GetBorderStyle()
    {
        return borderStyle;
    }

    /// <summary>
    /// A global value is rejected here, so a shorthand built through the setters never holds one in
    /// its style part. The width and color setters follow the same rule.
    /// </summary>
    public void SetBorderStyle(BorderBottomStyle value)
    {
        if (value.IsGlobal())
        {
            throw new ArgumentException(
                string.Format("Specified {0} should not contain a Global value", "border-bottom-style"), "value");
        }

        borderStyle = value;
    }

    public BorderBottomWidth GetBorderWidth()
    {
        return borderWidth;
    }

    public void SetBorderWidth(BorderBottomWidth value)
    {
        if (value.IsGlobal())
        {
            throw new ArgumentException(
                string.Format("Specified {0} should not contain a Global value", "border-bottom-width"), "value");
        }

        borderWidth = value;
    }

    public BorderBottomColor GetBorderColor()
    {
        return borderColor;
    }

    public void SetBorderColor(BorderBottomColor value)
    {
        if (value.IsGlobal())
        {
            throw new ArgumentException(
                string.Format("Specified {0} should not contain a Global value", "border-bottom-color"), "value");
        }

        borderColor = value;
    }

    /// <summary>
    /// Returns true when the style is not defined. When the style is defined, returns true for any
    /// style other than None.
    /// </summary>
    public bool IsNotSet()
    {
        if (borderStyle.IsStyleDefined())
        {
            return borderStyle.ToStyle() != BorderStyle3.None;
        }

        return true;
    }

    [SpecialName]
    public string ValueText()
    {
        // The parts are written as width, then style, then color. For example, the parts "thin",
        // "solid" and "red" give "thin solid red".
        string format = "{0} {1} {2}";
        string widthText = borderWidth.ValueText();
        string styleText = borderStyle.ValueText();
        string colorText = borderColor.ValueText();
        return string.Format(format, widthText, styleText, colorText);
    }

    public string ToCssString(IStringAttributes attributes)
    {
        string name = Name;
        string value = ValueText();
        IStringAttributes options = attributes;
        return HtmlSerializer.FormatCssDeclaration(name, value, options);
    }

    /// <summary>
    /// Produces the same declaration as ToCssString, but writes it to the given writer instead of
    /// returning a string.
    /// </summary>
    public void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        string name = Name;
        string value = ValueText();
        IStringAttributes options = attributes;
        TextWriter output = writer;
        HtmlSerializer.WriteCssDeclaration(name, value, options, output);
    }

    /// <summary>
    /// The reference check comes first, so two nulls compare equal. After that, a single null
    /// compares unequal, and two non-null values are compared part by part with each part's own ==
    /// operator.
    /// </summary>
    private static bool AreEqual(BorderBottom2 left, BorderBottom2 right)
    {
        if ((object) left == (object) right)
        {
            return true;
        }

        if ((object) right == null)
        {
            return false;
        }

        if ((object) left == null)
        {
            return false;
        }

        return left.borderStyle == right.borderStyle && left.borderWidth == right.borderWidth && left.borderColor == right.borderColor;
    }

    public bool Equals(BorderBottom2 other)
    {
        return AreEqual(this, other);
    }

    /// <summary>
    /// Goes through Equals(object), so any item that is not a BorderBottom2 compares unequal.
    /// </summary>
    bool IEquatable<IValueItem>.Equals(IValueItem other)
    {
        return Equals((object) other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (!(obj is BorderBottom2 other))
        {
            return false;
        }

        return AreEqual(this, other);
    }

    public override int GetHashCode()
    {
        // Combines the three part hashes by repeatedly multiplying by 31 and adding. The unchecked
        // block lets overflow wrap instead of throwing.
        unchecked
        {
            int hash = System.Collections.Generic.EqualityComparer<BorderBottomStyle>.Default.GetHashCode(this.borderStyle);
            hash = hash * 31 + System.Collections.Generic.EqualityComparer<BorderBottomWidth>.Default.GetHashCode(this.borderWidth);
            hash = hash * 31 + System.Collections.Generic.EqualityComparer<BorderBottomColor>.Default.GetHashCode(this.borderColor);
            return hash;
        }
    }

    public static bool operator ==(BorderBottom2 left, BorderBottom2 right)
    {
        return AreEqual(left, right);
    }

    public static bool operator !=(BorderBottom2 left, BorderBottom2 right)
    {
        return !AreEqual(left, right);
    }
}
