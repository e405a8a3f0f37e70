/*
 * A small value type for the page-break-after keyword, where one byte selects one of ten fixed
 * instances, from Auto (0) to Unset (9). ToKeyword maps the byte back to its keyword text.
 * ToCssString and WriteCss pass that keyword, with the property name, to HtmlSerializer for
 * output. TryFromKeyword goes the other way, from text to value, ignoring case. Equality and
 * hashing use only the byte, so any two copies of the same static instance compare equal.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

internal struct PageBreakValue : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<PageBreakValue>
{
    public const string Name = "page-break-after";

    /// <summary>
    /// Keyword index: 0–6 are the property's own keywords and 7–9 the CSS-wide ones. The
    /// constructor is private, so only the static fields set it, and default(PageBreakValue) holds
    /// 0 and therefore acts as Auto.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte value;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PageBreakValue Auto = new PageBreakValue(0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PageBreakValue Always = new PageBreakValue(1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PageBreakValue Avoid = new PageBreakValue(2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PageBreakValue Left = new PageBreakValue(3);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PageBreakValue Right = new PageBreakValue(4);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PageBreakValue Recto = new PageBreakValue(5);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PageBreakValue Verso = new PageBreakValue(6);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PageBreakValue Inherit = new PageBreakValue(7);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PageBreakValue Initial = new PageBreakValue(8);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PageBreakValue Unset = new PageBreakValue(9);

    [SpecialName]
    public string PropertyName()
    {
        return "page-break-after";
    }

    [SpecialName]
    public bool IsValid()
    {
        return false;
    }

    [SpecialName]
    public CssValueKind ValueKind()
    {
        return CssValueKind.Keyword;
    }

    [SpecialName]
    public bool IsAuto()
    {
        if (value == 0)
        {
            return true;
        }
        return false;
    }

    [SpecialName]
    public bool IsCssWideKeyword()
    {
        // Only Inherit, Initial and Unset pass both bounds; for example, value 8 returns true and
        // value 6 returns false.
        if (value >= 7)
        {
            if (value <= 9)
            {
                return true;
            }
        }
        return false;
    }

    [SpecialName]
    public string ToKeyword()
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
        // Reached only for a byte outside 0–9, which none of the static instances hold.
        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.value));
    }

    public string ToCssString(IStringAttributes attributes)
    {
        return HtmlSerializer.FormatCssDeclaration("page-break-after", this.ToKeyword(), attributes);
    }

    public void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration("page-break-after", this.ToKeyword(), attributes, writer);
    }

    public bool Equals(PageBreakValue other)
    {
        return value == other.value;
    }

    bool IEquatable<IValueItem>.Equals(IValueItem other)
    {
        // Boxes the argument and defers to the object overload, so only a PageBreakValue with the
        // same byte matches.
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        // A boxed PageBreakValue is unboxed and compared by byte; any other type gives false.
        if (obj is PageBreakValue)
        {
            return Equals((PageBreakValue)obj);
        }
        return false;
    }

    public override int GetHashCode()
    {
        return this.value.GetHashCode();
    }

    public static bool operator ==(PageBreakValue left, PageBreakValue right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(PageBreakValue left, PageBreakValue right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Matches the seven property-specific keywords case-insensitively, so "AVOID" gives Avoid. The
    /// texts inherit, initial and unset, a null keyword and any other text all give null.
    /// </summary>
    public static PageBreakValue? TryFromKeyword(string keyword)
    {
        if ("auto".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return new PageBreakValue?(PageBreakValue.Auto);
        }
        if ("always".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return new PageBreakValue?(PageBreakValue.Always);
        }
        if ("avoid".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return new PageBreakValue?(PageBreakValue.Avoid);
        }
        if ("left".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return new PageBreakValue?(PageBreakValue.Left);
        }
        if ("right".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return new PageBreakValue?(PageBreakValue.Right);
        }
        if ("recto".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return new PageBreakValue?(PageBreakValue.Recto);
        }
        if ("verso".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return new PageBreakValue?(PageBreakValue.Verso);
        }
        return null;
    }

    /// <summary>
    /// Private, so the only instances are the ten static fields and the default value.
    /// </summary>
    private PageBreakValue(byte value)
    {
        this.value = value;
    }
}
