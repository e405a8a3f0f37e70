/*
 * Represents the keyword values of the page-break-before CSS property as a one-byte code. Each
 * static instance carries a fixed code, and Keyword maps the code back to its text. ToCssString
 * and WriteCss pass that text with the property name to HtmlSerializer, while TryFromKeyword
 * parses text into one of the instances. Equality and hashing depend only on the code.
 */
using System;
using System.Diagnostics;
using System.IO;

internal struct PageBreakBefore : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<PageBreakBefore>
{
    public const string Name = "page-break-before";

    /// <summary>
    /// Holds a code from 0 to 9, in the order of the static instances below. The default struct
    /// value holds 0, so it equals Auto.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte value;

    private PageBreakBefore(byte value)
    {
        this.value = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PageBreakBefore Auto = new PageBreakBefore(0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PageBreakBefore Always = new PageBreakBefore(1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PageBreakBefore Avoid = new PageBreakBefore(2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PageBreakBefore Left = new PageBreakBefore(3);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PageBreakBefore Right = new PageBreakBefore(4);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PageBreakBefore Recto = new PageBreakBefore(5);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PageBreakBefore Verso = new PageBreakBefore(6);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PageBreakBefore Inherit = new PageBreakBefore(7);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PageBreakBefore Initial = new PageBreakBefore(8);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PageBreakBefore Unset = new PageBreakBefore(9);

    public string PropertyName
    {
        get { return Name; }
    }

    public bool IsValid
    {
        get { return false; }
    }

    public CssValueKind Kind
    {
        get { return default(CssValueKind); }
    }

    public bool IsAuto
    {
        get { return value == 0; }
    }

    /// <summary>
    /// Codes 7 to 9 are inherit, initial and unset, which TryFromKeyword never returns.
    /// </summary>
    public bool IsGlobalKeyword
    {
        get { return value >= 7 && value <= 9; }
    }

    public string Keyword
    {
        // Any code outside 0 to 9 falls through the switch to the exception.
        get
        {
            switch (value)
            {
                case 0:
                    return "auto";
                case 1:
                    return "always";
                case 2:
                    return "avoid";
                case 3:
                    return "left";
                case 4:
                    return "right";
                case 5:
                    return "recto";
                case 6:
                    return "verso";
                case 7:
                    return "inherit";
                case 8:
                    return "initial";
                case 9:
                    return "unset";
            }
            throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));
        }
    }

    /// <summary>
    /// Returns the declaration as a string, while WriteCss writes the same declaration to a writer.
    /// </summary>
    public string ToCssString(IStringAttributes attributes)
    {
        return HtmlSerializer.FormatCssDeclaration(Name, Keyword, attributes);
    }

    public void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(Name, Keyword, attributes, writer);
    }

    public bool Equals(PageBreakBefore other)
    {
        return value == other.value;
    }

    /// <summary>
    /// Routes through the object overload, so an item that is not a PageBreakBefore, or null,
    /// compares unequal.
    /// </summary>
    bool IEquatable<IValueItem>.Equals(IValueItem other)
    {
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        // An object of any other type, including another IValueItem, returns false here before the
        // unboxing cast.
        if (!(obj is PageBreakBefore))
        {
            return false;
        }
        return Equals((PageBreakBefore)obj);
    }

    public override int GetHashCode()
    {
        // Hashing the byte keeps hash codes consistent with Equals, which compares only that byte.
        return value.GetHashCode();
    }

    /// <summary>
    /// The operators use value equality through Equals, so Auto == default(PageBreakBefore) is
    /// true.
    /// </summary>
    public static bool operator ==(PageBreakBefore left, PageBreakBefore right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(PageBreakBefore left, PageBreakBefore right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Matching is ordinal and case-insensitive, so "AVOID" yields Avoid. Only the seven page
    /// keywords are recognised, so null, an unknown word or a global keyword such as "inherit"
    /// yields null.
    /// </summary>
    public static PageBreakBefore? TryFromKeyword(string keyword)
    {
        if ("auto".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Auto;
        }
        if ("always".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Always;
        }
        if ("avoid".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Avoid;
        }
        if ("left".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Left;
        }
        if ("right".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Right;
        }
        if ("recto".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Recto;
        }
        if ("verso".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Verso;
        }
        return null;
    }
}
