/*
 * Holds the CSS border-collapse value as a byte index into five fixed instances. Index 0 is
 * separate and 1 is collapse, the property's own keywords, while 2 to 4 are the CSS-wide inherit,
 * initial and unset. Keyword turns the index into text, which the serializing methods pass with
 * the property name to HtmlSerializer. Equality and hashing compare only that byte.
 */
using System;
using System.IO;

internal struct BorderCollapse2 : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<BorderCollapse2>
{
    public const string Name = "border-collapse";

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte value;

    private BorderCollapse2(byte index)
    {
        value = index;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BorderCollapse2 Separate = new BorderCollapse2(0);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BorderCollapse2 Collapse = new BorderCollapse2(1);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BorderCollapse2 Inherit = new BorderCollapse2(2);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BorderCollapse2 Initial = new BorderCollapse2(3);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BorderCollapse2 Unset = new BorderCollapse2(4);

    public string PropertyName()
    {
        return "border-collapse";
    }

    public bool IsValid()
    {
        return true;
    }

    public bool IsInitialValue()
    {
        // Only index 0 (separate, the CSS initial value) counts; the Initial keyword at index 3
        // returns false.
        return value == 0;
    }

    public bool IsCssWideKeyword()
    {
        return value >= 2 && value <= 4;
    }

    public CssValueKind ValueKind()
    {
        return CssValueKind.Keyword;
    }

    public string Keyword()
    {
        switch (value)
        {
            case 0:
                return "separate";
            case 1:
                return "collapse";
            case 2:
                return "inherit";
            case 3:
                return "initial";
            case 4:
                return "unset";
            default:
                // Only an index outside 0 to 4 reaches this. default(BorderCollapse2) holds 0 and
                // reads as separate.
                throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));
        }
    }

    public string ToCssString(IStringAttributes attributes)
    {
        return HtmlSerializer.FormatCssDeclaration(PropertyName(), Keyword(), attributes);
    }

    public void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(PropertyName(), Keyword(), attributes, writer);
    }

    public bool Equals(BorderCollapse2 other)
    {
        return value == other.value;
    }

    bool IEquatable<IValueItem>.Equals(IValueItem other)
    {
        // Boxes the item and defers to Equals(object), so any IValueItem that is not a
        // BorderCollapse2 compares unequal.
        return Equals((object)other);
    }

    public override bool Equals(object o)
    {
        if (Validator.IsNull(o))
        {
            return false;
        }

        return o is BorderCollapse2 other && Equals(other);
    }

    public override int GetHashCode()
    {
        // Uses the same single byte as Equals, so equal values always hash alike.
        return value.GetHashCode();
    }

    public static bool operator==(BorderCollapse2 a, BorderCollapse2 b)
    {
        return a.Equals(b);
    }

    public static bool operator!=(BorderCollapse2 a, BorderCollapse2 b)
    {
        return !a.Equals(b);
    }

    /// <summary>
    /// Parses only the property's own keywords, ignoring case. For example, "COLLAPSE" gives
    /// Collapse, while "inherit", "unset" or unknown text gives null.
    /// </summary>
    public static BorderCollapse2? TryFromKeyword(string keyword)
    {
        if ("separate".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return BorderCollapse2.Separate;
        }

        if ("collapse".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return BorderCollapse2.Collapse;
        }

        return null;
    }
}
