/*
 * Models a shorthand top-border value made of a style, a width and a color, and writes it out as
 * text under the name border-top. Its flag queries combine the three parts. The setters reject any
 * part whose IsStable() reports true. Revision joins the parts as width, style, color, and both
 * Serialize overloads use that text. Equality and hashing compare the three parts by value, and
 * the == and != operators use the same AreEqual logic as Equals.
 */
using System.IO;
using System.Diagnostics;

internal sealed class BorderTop2 : IVersionedItem, System.IEquatable<IVersionedItem>, System.IEquatable<BorderTop2>, ITextSerializer
{
    public const string Name = "border-top";
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BorderTopStyle style;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BorderWidth4 width;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BorderTopColor color;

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
        return ValueKind.BorderTop;
    }

    /// <summary>
    /// True only when all three parts report true; it stops at the first part that reports false.
    /// </summary>
    public bool HashKey()
    {
        if (!this.style.HashKey())
            return false;
        if (!this.width.HashKey())
            return false;
        return this.color.HashKey();
    }

    /// <summary>
    /// Same all-of rule as HashKey, applied to IsStable.
    /// </summary>
    public bool IsStable()
    {
        if (!this.style.IsStable())
            return false;
        if (!this.width.IsStable())
            return false;
        return this.color.IsStable();
    }

    /// <summary>
    /// Defaults are style None, width KeywordWidthA and color InitialValue.
    /// </summary>
    public BorderTop2()
    {
        this.style = BorderTopStyle.FromStyle(BorderStyle4.None);
        this.width = BorderWidth4.KeywordWidthA;
        this.color = BorderTopColor.InitialValue;
    }

    public BorderTop2(BorderTopStyle style, BorderWidth4 width, BorderTopColor color)
    {
        this.style = style;
        this.width = width;
        this.color = color;
    }

    public BorderTopStyle GetStyle()
    {
        return this.style;
    }

    public void SetBorderStyle(BorderTopStyle value)
    {
        // Any style whose IsStable() is true throws ArgumentException naming border-top-style, and
        // the current style is kept.
        if (value.IsStable())
            throw new global::System.ArgumentException(string.Format("Specified {0} should not contain a Global value", (object)"border-top-style"), "value");
        this.style = value;
    }

    public BorderWidth4 GetWidth()
    {
        return this.width;
    }

    public void SetBorderWidth(BorderWidth4 value)
    {
        if (value.IsStable())
            throw new global::System.ArgumentException(string.Format("Specified {0} should not contain a Global value", (object)"border-top-width"), "value");
        this.width = value;
    }

    public BorderTopColor GetColor()
    {
        return this.color;
    }

    public void SetBorderColor(BorderTopColor value)
    {
        if (value.IsStable())
            throw new global::System.ArgumentException(string.Format("Specified {0} should not contain a Global value", (object)"border-top-color"), "value");
        this.color = value;
    }

    /// <summary>
    /// True when the style is not defined; otherwise false only for BorderStyle4.None, so the
    /// default instance reports false.
    /// </summary>
    public bool IsSpecified()
    {
        if (!this.style.IsStyleDefined())
            return true;
        return this.style.ToStyleValue() != BorderStyle4.None;
    }

    public string Revision()
    {
        // Order is width, style, color, separated by single spaces.
        return string.Format("{0} {1} {2}", (object)this.width.Revision(), (object)this.style.Revision(), (object)this.color.Revision());
    }

    public string Serialize(FormatOptions options)
    {
        return CssWriter.Write(Name, this.Revision(), options);
    }

    public void Serialize(FormatOptions options, TextWriter writer)
    {
        CssWriter.Write(Name, this.Revision(), options, writer);
    }

    /// <summary>
    /// Same reference, including two nulls, is true; exactly one null is false; otherwise all three
    /// parts must be equal under ==.
    /// </summary>
    private static bool AreEqual(BorderTop2 left, BorderTop2 right)
    {
        if (object.ReferenceEquals((object)left, (object)right))
        {
            return true;
        }
        if (object.ReferenceEquals((object)right, (object)null))
        {
            return false;
        }
        return !object.ReferenceEquals((object)left, (object)null) && left.style == right.style && left.width == right.width && left.color == right.color;
    }

    public bool Equals(BorderTop2 other)
    {
        return AreEqual(this, other);
    }

    bool global::System.IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Goes through Equals(object), so an item that is not a BorderTop2 never compares equal.
        return this.Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        BorderTop2 other = obj as BorderTop2;
        return AreEqual(this, other);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Combines the three part hashes with multiplier 31 in unchecked arithmetic, so
            // overflow wraps; for example, part hashes 1, 2 and 3 give (1*31+2)*31+3 = 1026.
            int hash = System.Collections.Generic.EqualityComparer<BorderTopStyle>.Default.GetHashCode(this.style);
            hash = hash * 31 + System.Collections.Generic.EqualityComparer<BorderWidth4>.Default.GetHashCode(this.width);
            hash = hash * 31 + System.Collections.Generic.EqualityComparer<BorderTopColor>.Default.GetHashCode(this.color);
            return hash;
        }
    }

    public static bool operator ==(BorderTop2 obj, BorderTop2 other)
    {
        return AreEqual(obj, other);
    }

    public static bool operator !=(BorderTop2 obj, BorderTop2 other)
    {
        return !AreEqual(obj, other);
    }
}
