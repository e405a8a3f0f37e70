/*
 * Represents one value of the CSS clear property as a single byte code, with nine shared instances
 * for codes 0 to 8. Keyword turns the code back into its text, and ToCssString and WriteCss pass
 * that text with the property name to the serializer. TryFromKeyword goes the other way, matching
 * case-insensitively. Equality and hashing rest only on the byte code, so a default-constructed
 * value has code 0 and equals None.
 */
using System;
using System.Diagnostics;
using System.IO;

internal struct ClearValue2 : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<ClearValue2>
{
    public const string Name = "clear";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte value;

    private ClearValue2(byte value)
    {
        this.value = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ClearValue2 None = new ClearValue2(0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ClearValue2 Left = new ClearValue2(1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ClearValue2 Right = new ClearValue2(2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ClearValue2 Both = new ClearValue2(3);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ClearValue2 InlineStart = new ClearValue2(4);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ClearValue2 InlineEnd = new ClearValue2(5);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ClearValue2 Inherit = new ClearValue2(6);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ClearValue2 Initial = new ClearValue2(7);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ClearValue2 Unset = new ClearValue2(8);

    public string PropertyName => Name;

    public bool IsValid => false;

    public CssValueKind Kind => CssValueKind.Keyword;

    public bool IsNone => value == 0;

    public bool IsCssWideKeyword => value >= 6 && value <= 8;

    /// <summary>
    /// Maps each code to its keyword, so Both (code 3) yields "both". A code outside 0 to 8 throws
    /// InvalidOperationException instead of returning text, and that also makes ToCssString and
    /// WriteCss throw.
    /// </summary>
    public string Keyword =>
        value == 0 ? "none" :
        value == 1 ? "left" :
        value == 2 ? "right" :
        value == 3 ? "both" :
        value == 4 ? "inline-start" :
        value == 5 ? "inline-end" :
        value == 6 ? "inherit" :
        value == 7 ? "initial" :
        value == 8 ? "unset" :
        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));

    public string ToCssString(IStringAttributes attributes)
    {
        return HtmlSerializer.FormatCssDeclaration(Name, Keyword, attributes);
    }

    public void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(Name, Keyword, attributes, writer);
    }

    public bool Equals(ClearValue2 other)
    {
        return value == other.value;
    }

    bool IEquatable<IValueItem>.Equals(IValueItem other)
    {
        // Boxing sends the comparison to the object override, so null or an IValueItem of any
        // other type is unequal.
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        // The type test comes before the unboxing cast, so a foreign type gives false rather than
        // an exception; a boxed ClearValue2 then compares codes.
        return obj is ClearValue2 && Equals((ClearValue2)obj);
    }

    public override int GetHashCode()
    {
        return value.GetHashCode();
    }

    public static bool operator ==(ClearValue2 left, ClearValue2 right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(ClearValue2 left, ClearValue2 right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Matches only the six non-wide keywords, ignoring case, so "LEFT" gives Left. Inherit,
    /// initial, unset, null or any other text give null.
    /// </summary>
    public static ClearValue2? TryFromKeyword(string keyword)
    {
        if ("none".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return None;
        }
        if ("left".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Left;
        }
        if ("right".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Right;
        }
        if ("both".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Both;
        }
        if ("inline-start".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return InlineStart;
        }
        if ("inline-end".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return InlineEnd;
        }
        return null;
    }
}
