/*
 * Stores one CSS text-decoration-line value in a single byte. The top three bits give a kind: 0
 * none, 1 line flags, 2 inherit, 3 initial, 4 unset. The low three bits flag underline, overline
 * and line-through. Outside default(TextDecorationLine2), values come only from the static
 * instances, which TryFromKeyword, FromKeywords, FromFlags and FromLineType pick from. ToKeyword
 * turns the byte back into keyword text, which ToCssString and WriteCss pass to HtmlSerializer.
 * Equality and hashing compare the byte alone.
 */
using System;
using System.Diagnostics;
using System.IO;
using GalnoRas.Editor.HtmlCss.Css.Properties;

/// <summary>
/// The "text-decoration-line" property sets the kind of text decoration to use.
/// </summary>
/// <remarks>
/// The "text-decoration-line" property sets the kind of text decoration to use (like underline, overline, or line-through).
///
/// This property is actually a subset of the "text-decoration" shorthand property. We have separated it into a stand alone property. Watch out for browser compatibility.
/// </remarks>
/// <seealso>
/// https://developer.mozilla.org/en-US/docs/Web/CSS/text-decoration-line
/// </seealso>
internal struct TextDecorationLine2 : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<TextDecorationLine2>
{
    /// <summary> Name of the declaration in kebab case </summary>
    public const String Name = "text-decoration-line";

    /// <summary>
    /// Layout example: Underline is 0b_001__00_100 = 36. Shifting right by 5 gives kind 1, and bit
    /// 2 is set. The two middle bits are zero in every static instance.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte value;

    /// <summary>
    /// The constructor is private, so the static fields are the only non-default values.
    /// default(TextDecorationLine2) holds byte 0 and so compares equal to None.
    /// </summary>
    private TextDecorationLine2(byte value)
    {
        this.value = value;
    }

    /// <summary> Internal representation of 'none' keyword </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationLine2 None = new TextDecorationLine2(0b_000__00_000);

    /// <summary> Internal representation of 'underline' keyword </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationLine2 Underline = new TextDecorationLine2(0b_001__00_100);

    /// <summary> Internal representation of 'overline' keyword </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationLine2 Overline = new TextDecorationLine2(0b_001__00_010);

    /// <summary> Internal representation of 'line-through' keyword </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationLine2 LineThrough = new TextDecorationLine2(0b_001__00_001);

    /// <summary> Internal representation of 'underline overline' keywords </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationLine2 UnderlineOverline = new TextDecorationLine2(0b_001__00_110);

    /// <summary> Internal representation of 'underline line-through' keywords </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationLine2 UnderlineLineThrough = new TextDecorationLine2(0b_001__00_101);

    /// <summary> Internal representation of 'overline line-through' keywords </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationLine2 OverlineLineThrough = new TextDecorationLine2(0b_001__00_011);

    /// <summary> Internal representation of 'underline overline line-through' keywords </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationLine2 AllLines = new TextDecorationLine2(0b_001__00_111);

    /// <summary> Internal representation of 'inherit' keyword </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationLine2 Inherit = new TextDecorationLine2(0b_010_00_000);

    /// <summary> Internal representation of 'initial' keyword </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationLine2 Initial = new TextDecorationLine2(0b_011_00_000);

    /// <summary> Internal representation of 'unset' keyword </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationLine2 Unset = new TextDecorationLine2(0b_100_00_000);

    /// <summary>
    /// The shift drops the five low bits. For example, Inherit 0b_010_00_000 = 64 gives 64 &gt;&gt;
    /// 5 = 2, and None gives 0.
    /// </summary>
    private byte GetKind()
    {
        return (byte)(value >> 5);
    }

    private Boolean IsInherit()
    {
        return GetKind() == 0b_010;
    }

    private Boolean IsInitial()
    {
        return GetKind() == 0b_011;
    }

    private Boolean IsUnset()
    {
        return GetKind() == 0b_100;
    }

    public String PropertyName()
    {
        return Name;
    }

    public Boolean IsValid()
    {
        return false;
    }

    public CssValueKind GetValueKind()
    {
        return default(CssValueKind);
    }

    /// <summary>
    /// Only None has byte 0. Global values have a nonzero kind, and line values have a nonzero kind
    /// and flags, so both return false.
    /// </summary>
    public Boolean IsNone()
    {
        return value == 0;
    }

    /// <summary>
    /// Kinds 2 to 4 are inherit, initial and unset. Kind 0 (None) and kind 1 (line combinations)
    /// are not global.
    /// </summary>
    public Boolean IsGlobal()
    {
        byte kind = GetKind();
        return kind >= 0b_010 && kind <= 0b_100;
    }

    /// <summary>
    /// The kind check makes None and the global values report no underline. Shift binds tighter
    /// than &amp;, so this reads (value &gt;&gt; 2) &amp; 1. For UnderlineLineThrough
    /// 0b_001__00_101, bit 2 is 1.
    /// </summary>
    public Boolean HasUnderline()
    {
        if (GetKind() != 0b_001)
        {
            return false;
        }

        return (value >> 2 & 0b_1) == 0b_1;
    }

    /// <summary>
    /// Same kind check as HasUnderline, then bit 1 is tested. Overline 0b_001__00_010 gives 1 and
    /// Underline gives 0.
    /// </summary>
    public Boolean HasOverline()
    {
        if (GetKind() != 0b_001)
        {
            return false;
        }

        return (value >> 1 & 0b_1) == 0b_1;
    }

    /// <summary>
    /// Same kind check, then bit 0 is tested. LineThrough 0b_001__00_001 gives 1.
    /// </summary>
    public Boolean HasLineThrough()
    {
        if (GetKind() != 0b_001)
        {
            return false;
        }

        return (value & 0b_1) == 0b_1;
    }

    /// <summary>
    /// The low three bits are cast directly: AllLines gives 7 and Underline gives 4. None has kind
    /// 0, which is not global, so it casts to 0 instead of throwing.
    /// </summary>
    public TextDecorationLineType ToLineType()
    {
        // If declaration is in global state it also can have any type
        if (IsGlobal())
        {
            throw new InvalidOperationException("This declaration is in global state");
        }

        return (TextDecorationLineType)(byte)(value & 0b_111);
    }

    /// <summary>
    /// None is tested first because its flag bits are all clear and it would match no flag case
    /// below. The global kinds come next, since their flag bits are also zero. After that, each
    /// kind-1 flag combination maps to its keyword text.
    /// </summary>
    public String ToKeyword()
    {
        if (IsNone())
        {
            return "none";
        }

        if (IsInherit())
        {
            return "inherit";
        }

        if (IsInitial())
        {
            return "initial";
        }

        if (IsUnset())
        {
            return "unset";
        }

        Boolean underline = HasUnderline();
        Boolean overline = HasOverline();
        Boolean lineThrough = HasLineThrough();

        if (underline && !overline && !lineThrough)
        {
            return "underline";
        }

        if (!underline && overline && !lineThrough)
        {
            return "overline";
        }

        if (!underline && !overline && lineThrough)
        {
            return "line-through";
        }

        if (underline && overline && !lineThrough)
        {
            return "underline overline";
        }

        if (underline && !overline && lineThrough)
        {
            return "underline line-through";
        }

        if (!underline && overline && lineThrough)
        {
            return "overline line-through";
        }

        if (underline && overline && lineThrough)
        {
            return "underline overline line-through";
        }

        // Only a kind-1 byte with no flags, or a kind above 4, reaches this line. No static
        // instance has either form.
        throw new InvalidOperationException("Internal error - Invalid state of the 'text-decoration-line' instance");
    }

    /// <summary>
    /// Both serializers take their keyword from ToKeyword, so they produce the same text. Any
    /// exception from ToKeyword passes through to the caller.
    /// </summary>
    public String ToCssString(IStringAttributes attributes)
    {
        return HtmlSerializer.FormatCssDeclaration(Name, ToKeyword(), attributes);
    }

    public void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(Name, ToKeyword(), attributes, writer);
    }

    /// <summary>
    /// The whole byte is compared, so kind and flags must both match.
    /// </summary>
    public Boolean Equals(TextDecorationLine2 other)
    {
        return value == other.value;
    }

    /// <summary>
    /// The call is forwarded through the object overload. Any IValueItem that is not a
    /// TextDecorationLine2 therefore compares unequal.
    /// </summary>
    Boolean IEquatable<IValueItem>.Equals(IValueItem other)
    {
        return Equals((object)other);
    }

    /// <summary>
    /// Any object that is not a TextDecorationLine2 returns false.
    /// </summary>
    public override Boolean Equals(object obj)
    {
        if (Validator.IsNull(obj))
        {
            return false;
        }

        if (obj is TextDecorationLine2)
        {
            return Equals((TextDecorationLine2)obj);
        }

        return false;
    }

    /// <summary>
    /// Hashing the same single byte that Equals compares keeps equal values in the same hash
    /// bucket.
    /// </summary>
    public override int GetHashCode()
    {
        return value.GetHashCode();
    }

    public static Boolean operator ==(TextDecorationLine2 first, TextDecorationLine2 second)
    {
        return first.Equals(second);
    }

    public static Boolean operator !=(TextDecorationLine2 first, TextDecorationLine2 second)
    {
        return !first.Equals(second);
    }

    /// <summary>
    /// The whole string is matched, ignoring case, and only in the listed word orders with single
    /// spaces. So "overline underline" returns null. The global keywords are not recognized here
    /// and also return null, as does a null keyword.
    /// </summary>
    public static TextDecorationLine2? TryFromKeyword(String keyword)
    {
        if ("none".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return None;
        }

        if ("underline".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Underline;
        }

        if ("overline".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Overline;
        }

        if ("line-through".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return LineThrough;
        }

        if ("underline overline".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return UnderlineOverline;
        }

        if ("underline line-through".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return UnderlineLineThrough;
        }

        if ("overline line-through".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return OverlineLineThrough;
        }

        if ("underline overline line-through".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return AllLines;
        }

        return null;
    }

    /// <summary>
    /// Only single-word keywords pass. A combined keyword such as "underline overline" returns
    /// false.
    /// </summary>
    public static Boolean IsDecorationKeyword(String keyword)
    {
        if (TextDirectionAlt.IsNullOrEmpty(keyword))
        {
            return false;
        }

        return "none".Equals(keyword, StringComparison.OrdinalIgnoreCase)
            || "underline".Equals(keyword, StringComparison.OrdinalIgnoreCase)
            || "overline".Equals(keyword, StringComparison.OrdinalIgnoreCase)
            || "line-through".Equals(keyword, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Each argument is matched whole and ignoring case. Argument order does not matter, duplicates
    /// collapse, and unknown or null arguments are ignored. For example, ("overline", null,
    /// "UNDERLINE") gives UnderlineOverline, and three unrecognized words give None.
    /// </summary>
    public static TextDecorationLine2 FromKeywords(String first, String second, String third)
    {
        Boolean underline = "underline".Equals(first, StringComparison.OrdinalIgnoreCase)
            || "underline".Equals(second, StringComparison.OrdinalIgnoreCase)
            || "underline".Equals(third, StringComparison.OrdinalIgnoreCase);
        Boolean overline = "overline".Equals(first, StringComparison.OrdinalIgnoreCase)
            || "overline".Equals(second, StringComparison.OrdinalIgnoreCase)
            || "overline".Equals(third, StringComparison.OrdinalIgnoreCase);
        Boolean lineThrough = "line-through".Equals(first, StringComparison.OrdinalIgnoreCase)
            || "line-through".Equals(second, StringComparison.OrdinalIgnoreCase)
            || "line-through".Equals(third, StringComparison.OrdinalIgnoreCase);

        return FromFlags(underline, overline, lineThrough);
    }

    /// <summary>
    /// The eight flag combinations each map to the static instance whose low bits read underline =
    /// 4, overline = 2 and line-through = 1. For example, (true, false, true) gives
    /// UnderlineLineThrough, 0b_001__00_101.
    /// </summary>
    public static TextDecorationLine2 FromFlags(Boolean underline, Boolean overline, Boolean lineThrough)
    {
        if (!underline && !overline && !lineThrough)
        {
            return None;
        }

        if (underline && !overline && !lineThrough)
        {
            return Underline;
        }

        if (!underline && overline && !lineThrough)
        {
            return Overline;
        }

        if (!underline && !overline && lineThrough)
        {
            return LineThrough;
        }

        if (underline && overline && !lineThrough)
        {
            return UnderlineOverline;
        }

        if (underline && !overline && lineThrough)
        {
            return UnderlineLineThrough;
        }

        if (!underline && overline && lineThrough)
        {
            return OverlineLineThrough;
        }

        if (underline && overline && lineThrough)
        {
            return AllLines;
        }

        throw new InvalidOperationException("Internal error - Unexpected combination of flags");
    }

    public static TextDecorationLine2 FromLineType(TextDecorationLineType type)
    {
        // The three flags of the line type are read and passed through the same mapping as
        // FromFlags, so equal flags yield the same instance.
        return FromFlags(type.IsUnderline, type.IsOverline, type.IsLineThrough);
    }
}
