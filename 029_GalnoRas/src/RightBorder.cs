/*
 * Holds a border-right shorthand as three parts: style, width and color. The default constructor
 * sets no style, thin width and the initial color. Setters throw ArgumentException on values that
 * report being keywords. Equality and hashing use all three parts. Serialization formats values
 * from width, style and color into one text, which MarkupWriter wraps under a looked-up name.
 */
using System;
using System.Linq;
using System.IO;
using System.Resources;


internal sealed class RightBorder : ITextNode, ITextSerializer, System.IEquatable<ITextNode>, System.IEquatable<RightBorder>
{
    public const string Name = "border-right";
    private BorderRightStyle style;
    private BorderRightWidth width;
    private BorderRightColorProperty color;
    public RightBorder()
    {
        style = BorderRightStyle.FromRuleValue(BorderStyle2.None);
        width = BorderRightWidth.Thin;
        color = BorderRightColorProperty.Initial;
    }

    public RightBorder(BorderRightStyle style, BorderRightWidth width, BorderRightColorProperty color)
    {
        this.style = style;
        this.width = width;
        this.color = color;
    }

    public string ComponentName()
    {
        return StringTable.Lookup(678569123);
    }

    public bool HasContent()
    {
        return false;
    }

    public ValueKind2 ValueCategory()
    {
        return ValueKind2.BorderRight;
    }

    /// <summary>
    /// True only when all three parts report true from __n93a392794062bd09e94b25ef.
    /// </summary>
    public bool IsDefaultValue()
    {
        return style.__n93a392794062bd09e94b25ef() && ((CssValue)width).__n93a392794062bd09e94b25ef() && ((CssValueBase)color).__n93a392794062bd09e94b25ef();
    }

    /// <summary>
    /// True only when every part reports a keyword.
    /// </summary>
    public bool IsKeyword()
    {
        return style.IsKeyword() && ((CssValue)width).__n54ebb04216a20dc5e29ebc0e() && ((CssValueBase)color).HasKeyword();
    }

    public BorderRightStyle GetStyle()
    {
        return style;
    }


    /// <summary>
    /// Rejects keyword styles, so the shorthand only holds concrete parts.
    /// </summary>
    public void SetStyle(BorderRightStyle value)
    {
        if (value.IsKeyword())
            throw new ArgumentException(string.Format(StringTable.Lookup(678590122), StringTable.Lookup(678575953)), StringTable.Lookup(678578454));
        style = value;
    }

    /// <summary>
    /// Returns the width part.
    /// </summary>
    public BorderRightWidth GetColor()
    {
        return width;
    }

    public void SetColor(BorderRightWidth value)
    {
        if (((CssValue)value).__n54ebb04216a20dc5e29ebc0e())
            throw new ArgumentException(string.Format(StringTable.Lookup(678590122), StringTable.Lookup(678575800)), StringTable.Lookup(678578531));
        width = value;
    }

    /// <summary>
    /// Returns the color part.
    /// </summary>
    public BorderRightColorProperty GetWidth()
    {
        return color;
    }

    public void SetWidth(BorderRightColorProperty value)
    {
        if (((CssValueBase)value).HasKeyword())
            throw new ArgumentException(string.Format(StringTable.Lookup(678590122), StringTable.Lookup(678575751)), StringTable.Lookup(678578552));
        color = value;
    }

    /// <summary>
    /// Only a standard style equal to None counts as not visible. A non-standard style is always
    /// treated as visible.
    /// </summary>
    public bool HasVisibleStyle()
    {
        return (!style.IsStandardValue()) || (style.ToRuleValue() != BorderStyle2.None);
    }

    public string GetValueText()
    {
        // The lookup pattern is filled with values from width, style and color, in that order.
        return string.Format(StringTable.Lookup(678578862), ((CssValue)width).__n54ebb04216a20dc5e29ebc0e(), style.__n54ebb04216a20dc5e29ebc0e(), ((CssValueBase)color).__n54ebb04216a20dc5e29ebc0e());
    }

    public string Serialize(LayoutState state)
    {
        return MarkupWriter.RenderTag(StringTable.Lookup(678569123), GetValueText(), state);
    }

    public void Serialize(LayoutState state, TextWriter writer)
    {
        MarkupWriter.WriteTag(StringTable.Lookup(678569123), GetValueText(), state, writer);
    }

    /// <summary>
    /// Two references to the same object, or two nulls, are equal. Exactly one null is not equal.
    /// Otherwise the three parts are compared with ==.
    /// </summary>
    private static bool AreEqual(RightBorder left, RightBorder right)
    {
        if ((object)left == (object)right) return true;
        if (((object)right == null) || ((object)left == null)) return false;
        return (left.style == right.style) && (left.width == right.width) && (left.color == right.color);
    }

    public bool Equals(RightBorder other)
    {
        return AreEqual(this, other);
    }

    bool System.IEquatable<ITextNode>.Equals(ITextNode other)
    {
        // Binds to the Equals(object) override, so any node that is not a RightBorder compares
        // unequal.
        return Equals(other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        RightBorder other = obj as RightBorder;
        return AreEqual(this, other);
    }

    public override int GetHashCode()
    {
        // Combines the parts with factor 31, and unchecked lets overflow wrap. EqualityComparer
        // gives 0 for a null part, so null parts do not throw.
        unchecked
        {
            int hash = System.Collections.Generic.EqualityComparer<BorderRightStyle>.Default.GetHashCode(this.style);
            hash = hash * 31 + System.Collections.Generic.EqualityComparer<BorderRightWidth>.Default.GetHashCode(this.width);
            hash = hash * 31 + System.Collections.Generic.EqualityComparer<BorderRightColorProperty>.Default.GetHashCode(this.color);
            return hash;
        }
    }

    public static bool operator==(RightBorder left, RightBorder right)
    {
        return AreEqual(left, right);
    }
    public static bool operator !=(RightBorder left, RightBorder right)
    {
        return !AreEqual(left, right);
    }


}
