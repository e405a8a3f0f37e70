/*
 * Represents the CSS page-break-inside property as an immutable one-byte keyword, with codes 0 to
 * 4 for auto, avoid, inherit, initial and unset. Equality, hashing and both operators compare only
 * that byte, and one switch turns the byte into keyword text for both serializers.
 */
using System;
using System.IO;

internal struct PageBreakInside : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<PageBreakInside>
{
    public const string Name = "page-break-inside";

    /// <summary>
    /// default(PageBreakInside) holds 0 and therefore equals Auto.
    /// </summary>
    private readonly byte value;

    private PageBreakInside(byte value)
    {
        this.value = value;
    }

    public static readonly PageBreakInside Auto = new PageBreakInside(0);
    public static readonly PageBreakInside Avoid = new PageBreakInside(1);
    public static readonly PageBreakInside Inherit = new PageBreakInside(2);
    public static readonly PageBreakInside Initial = new PageBreakInside(3);
    public static readonly PageBreakInside Unset = new PageBreakInside(4);

    public string PropertyName()
    {
        return Name;
    }

    public bool IsValid()
    {
        return false;
    }

    public CssValueKind __nfb9d046310cca442fefa2fb4()
    {
        return CssValueKind.Keyword;
    }

    public bool __n9b037eefa6ad24a08c8fa0b7()
    {
        // True only for code 0, auto, which includes default instances.
        return this.value == 0;
    }

    public bool __n791e4493dbad0d69066f52db()
    {
        // True for codes 2 to 4, the CSS-wide keywords inherit, initial and unset.
        return this.value >= 2 && this.value <= 4;
    }

    public string __n8b160fd812a032edac2bc60a()
    {
        switch (value)
        {
            case 0:
                return "auto";
            case 1:
                return "avoid";
            case 2:
                return "inherit";
            case 3:
                return "initial";
            case 4:
                return "unset";
            default:
                // Reachable only with a byte outside 0 to 4, which none of the five static
                // instances holds.
                throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));
        }
    }

    public string ToCssString(IStringAttributes attributes)
    {
        // Both serializers receive the property name and keyword text, for example
        // "page-break-inside" and "avoid".
        return HtmlSerializer.FormatCssDeclaration(Name, __n8b160fd812a032edac2bc60a(), attributes);
    }

    public void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(Name, __n8b160fd812a032edac2bc60a(), attributes, writer);
    }

    public bool Equals(PageBreakInside other)
    {
        return value == other.value;
    }

    bool IEquatable<IValueItem>.Equals(IValueItem other)
    {
        // Boxing routes the comparison through the object overload, so any IValueItem that is not
        // a PageBreakInside compares unequal.
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        return obj is PageBreakInside && Equals((PageBreakInside)obj);
    }

    public override int GetHashCode()
    {
        return value.GetHashCode();
    }

    public static bool operator ==(PageBreakInside left, PageBreakInside right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(PageBreakInside left, PageBreakInside right)
    {
        return !left.Equals(right);
    }
}
