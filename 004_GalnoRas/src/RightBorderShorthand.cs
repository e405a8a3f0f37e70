/*
 * Holds the three parts of a CSS border-right shorthand (style, width and color) and writes them
 * back as one declaration. HashKey and IsStable combine the parts and are true only when all three
 * parts report true. The setters refuse any part whose IsStable() is true, while the
 * three-argument constructor stores its arguments unchecked. Equality compares the three parts
 * with their == operators, and the hash code mixes the same three.
 */
using System;

internal sealed class RightBorderShorthand : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<RightBorderShorthand>
{
    public const string Name = "border-right";

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private BorderRightStyle style;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private BorderRightWidth width;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private RightColorValue color;

    /// <summary>
    /// Defaults are a none style, thin width and currentColor, so IsVisible reports a fresh
    /// instance as invisible.
    /// </summary>
    public RightBorderShorthand()
    {
        style = BorderRightStyle.FromStyle(BorderStyle4.None);
        width = BorderRightWidth.ThinWidth;
        color = RightColorValue.CurrentColor;
    }

    public RightBorderShorthand(BorderRightStyle style, BorderRightWidth width, RightColorValue color)
    {
        this.style = style;
        this.width = width;
        this.color = color;
    }

    public string Version()
    {
        return Name;
    }

    public bool IsDeprecated()
    {
        return false;
    }

    public ValueKind Origin()
    {
        return ValueKind.BorderRight;
    }

    public bool HashKey()
    {
        return style.HashKey() && width.HashKey() && color.HashKey();
    }

    public bool IsStable()
    {
        if (style.IsStable())
        {
            return width.IsStable() && color.IsStable();
        }

        return false;
    }

    public BorderRightStyle GetStyle()
    {
        return style;
    }

    public void SetStyle(BorderRightStyle value)
    {
        // A part whose IsStable() is true is rejected with ArgumentException and the old style is
        // kept; SetWidth and SetColor apply the same rule.
        if (value.IsStable())
        {
            throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", "border-right-style"), "value");
        }

        style = value;
    }

    public BorderRightWidth GetWidth()
    {
        return width;
    }

    public void SetWidth(BorderRightWidth value)
    {
        if (value.IsStable())
        {
            throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", "border-right-width"), "value");
        }

        width = value;
    }

    public RightColorValue GetColor()
    {
        return color;
    }

    public void SetColor(RightColorValue value)
    {
        if (value.IsStable())
        {
            throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", "border-right-color"), "value");
        }

        color = value;
    }

    public bool IsVisible()
    {
        // When the style holds a concrete BorderStyle4, only None makes the border invisible; a
        // style with no defined BorderStyle4 counts as visible.
        if (style.IsStyleDefined())
        {
            return !(style.AsStyle() == BorderStyle4.None);
        }

        return true;
    }

    public string Revision()
    {
        // The parts are joined by single spaces in width, style, color order, and both Serialize
        // overloads write this text under the name border-right.
        return string.Format("{0} {1} {2}", width.Revision(), style.Revision(), color.Revision());
    }

    public string Serialize(FormatOptions options)
    {
        return CssWriter.WriteProperty(Name, Revision(), options);
    }

    public void Serialize(FormatOptions options, System.IO.TextWriter writer)
    {
        CssWriter.WriteProperty(Name, Revision(), options, writer);
    }

    private static bool AreEqual(RightBorderShorthand left, RightBorderShorthand right)
    {
        // The same reference, including two nulls, is equal. A null right side is unequal, and a
        // null left with a non-null right falls through to false.
        if ((object)left == right)
        {
            return true;
        }

        if ((object)right == null)
        {
            return false;
        }

        if ((object)left != null && left.style == right.style && left.width == right.width)
        {
            return left.color == right.color;
        }

        return false;
    }

    public bool Equals(RightBorderShorthand other)
    {
        return AreEqual(this, other);
    }

    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // other is typed as IVersionedItem, so this resolves to Equals(object), which gives false
        // for any item that is not a RightBorderShorthand.
        return Equals(other);
    }

    public override bool Equals(object other)
    {
        return AreEqual(this, other as RightBorderShorthand);
    }

    public override int GetHashCode()
    {
        // The three parts are mixed by multiplying by 31, and unchecked lets the arithmetic wrap
        // on overflow instead of throwing.
        unchecked
        {
            int hash = System.Collections.Generic.EqualityComparer<BorderRightStyle>.Default.GetHashCode(this.style);
            hash = hash * 31 + System.Collections.Generic.EqualityComparer<BorderRightWidth>.Default.GetHashCode(this.width);
            hash = hash * 31 + System.Collections.Generic.EqualityComparer<object>.Default.GetHashCode(this.color);
            return hash;
        }
    }

    public static bool operator ==(RightBorderShorthand left, RightBorderShorthand right)
    {
        return AreEqual(left, right);
    }

    public static bool operator !=(RightBorderShorthand left, RightBorderShorthand right)
    {
        return !AreEqual(left, right);
    }
}
