/*
 * Represents the CSS writing-mode value as a byte code behind eight static instances: five layout
 * keywords plus inherit, initial and unset. The keyword method maps the code back to text for
 * ToCssString and WriteCss. Equality and hashing compare only the code, and TryFromKeyword parses
 * just the five layout keywords.
 */
using System;
using System.IO;

/// <summary>
/// Value of the CSS writing-mode property.
/// </summary>
internal struct WritingMode : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<WritingMode>
{
    public const string Name = "writing-mode";

    /// <summary>
    /// Codes 0 to 4 are the layout keywords and 5 to 7 the global ones; default(WritingMode) has
    /// code 0, which is HorizontalTb.
    /// </summary>
    private readonly byte value;

    private WritingMode(byte value)
    {
        this.value = value;
    }

    public static readonly WritingMode HorizontalTb = new WritingMode(0);
    public static readonly WritingMode VerticalRl = new WritingMode(1);
    public static readonly WritingMode VerticalLr = new WritingMode(2);
    public static readonly WritingMode SidewaysRl = new WritingMode(3);
    public static readonly WritingMode SidewaysLr = new WritingMode(4);
    public static readonly WritingMode Inherit = new WritingMode(5);
    public static readonly WritingMode Initial = new WritingMode(6);
    public static readonly WritingMode Unset = new WritingMode(7);

    public string PropertyName()
    {
        return Name;
    }

    public bool IsValid()
    {
        return true;
    }

    public CssValueKind __nfb9d046310cca442fefa2fb4()
    {
        return default(CssValueKind);
    }

    /// <summary>
    /// True only for HorizontalTb, the value with code 0.
    /// </summary>
    public bool __n9b037eefa6ad24a08c8fa0b7()
    {
        return value == 0;
    }

    /// <summary>
    /// True for codes 5 to 7, that is Inherit, Initial and Unset.
    /// </summary>
    public bool __n791e4493dbad0d69066f52db()
    {
        if (value < 5)
        {
            return false;
        }
        return value <= 7;
    }

    /// <summary>
    /// Codes outside 0 to 7 throw; the private constructor is only called here with codes 0 to 7.
    /// </summary>
    public string __n8b160fd812a032edac2bc60a()
    {
        switch (value)
        {
            case 0:
                return "horizontal-tb";
            case 1:
                return "vertical-rl";
            case 2:
                return "vertical-lr";
            case 3:
                return "sideways-rl";
            case 4:
                return "sideways-lr";
            case 5:
                return "inherit";
            case 6:
                return "initial";
            case 7:
                return "unset";
        }
        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));
    }

    public string ToCssString(IStringAttributes attributes)
    {
        // Both output methods pass the property name and the keyword from the switch above to
        // HtmlSerializer.
        return HtmlSerializer.FormatCssDeclaration(Name, __n8b160fd812a032edac2bc60a(), attributes);
    }

    public void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(Name, __n8b160fd812a032edac2bc60a(), attributes, writer);
    }

    public bool Equals(WritingMode other)
    {
        return value == other.value;
    }

    bool IEquatable<IValueItem>.Equals(IValueItem other)
    {
        // Boxing sends this through the object overload, so only another WritingMode with the same
        // code counts as equal.
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (Validator.IsNull(obj))
        {
            return false;
        }
        return obj is WritingMode other && Equals(other);
    }

    public override int GetHashCode()
    {
        return value.GetHashCode();
    }

    public static bool operator ==(WritingMode left, WritingMode right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(WritingMode left, WritingMode right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Matching ignores case. A null or unknown keyword, including inherit, initial and unset,
    /// returns null rather than throwing.
    /// </summary>
    public static WritingMode? TryFromKeyword(string keyword)
    {
        if ("horizontal-tb".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return HorizontalTb;
        }
        if ("vertical-rl".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return VerticalRl;
        }
        if ("vertical-lr".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return VerticalLr;
        }
        if ("sideways-rl".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return SidewaysRl;
        }
        if ("sideways-lr".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return SidewaysLr;
        }
        return null;
    }
}
