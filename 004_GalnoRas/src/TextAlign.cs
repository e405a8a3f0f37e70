/*
 * Models the CSS text-align property as a one-byte value with eleven shared instances, from Start
 * (0) to Unset (10). Keyword maps the byte to its CSS text, which ToCssString and WriteCss pass
 * with the property name to HtmlSerializer. TryFromKeyword maps text back for eight of the
 * keywords. Equality and hashing look only at the byte.
 */
using System;
using System.Diagnostics;
using System.IO;

// https://developer.mozilla.org/en-US/docs/Web/CSS/text-align
internal struct TextAlign : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<TextAlign>
{
    public const string Name = "text-align";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte _value;

    private TextAlign(byte value)
    {
        _value = value;
    }


    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextAlign Start = new TextAlign(0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextAlign End = new TextAlign(1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextAlign Left = new TextAlign(2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextAlign Right = new TextAlign(3);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextAlign Center = new TextAlign(4);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextAlign Justify = new TextAlign(5);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextAlign JustifyAll = new TextAlign(6);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextAlign MatchParent = new TextAlign(7);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextAlign Inherit = new TextAlign(8);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextAlign Initial = new TextAlign(9);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextAlign Unset = new TextAlign(10);

    public string PropertyName => Name;

    public bool IsValid => true;

    /// <summary>
    /// Returns the default CssValueKind for every instance, whatever the keyword.
    /// </summary>
    public CssValueKind Kind => default;

    /// <summary>
    /// Any byte outside 0 to 10 throws InvalidOperationException, so ToCssString and WriteCss throw
    /// as well.
    /// </summary>
    public string Keyword => _value switch
    {
        0 => "start",
        1 => "end",
        2 => "left",
        3 => "right",
        4 => "center",
        5 => "justify",
        6 => "justify-all",
        7 => "match-parent",
        8 => "inherit",
        9 => "initial",
        10 => "unset",
        _ => throw new InvalidOperationException($"Unexpected value '{_value}' has occurred")
    };

    /// <summary>
    /// True only for byte 0, which is Start or default(TextAlign); the Initial field (9) gives
    /// false here.
    /// </summary>
    public bool IsInitial => _value == 0;

    /// <summary>
    /// Covers bytes 8 to 10, that is Inherit, Initial and Unset.
    /// </summary>
    public bool IsInherited => _value is >= 8 and <= 10;

    public string ToCssString(IStringAttributes cfg)
    {
        return HtmlSerializer.FormatCssDeclaration(Name, Keyword, cfg);
    }

    public void WriteCss(IStringAttributes cfg, TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(Name, Keyword, cfg, writer);
    }

    public bool Equals(TextAlign other)
    {
        return _value == other._value;
    }

    bool IEquatable<IValueItem>.Equals(IValueItem other)
    {
        // Routes through the object overload, so any IValueItem that is not a TextAlign compares
        // unequal.
        return Equals((object)other);
    }

    public override bool Equals(object other)
    {
        // Rejects null before the type test.
        if (Validator.IsNull(other))
            return false;

        return other is TextAlign o && Equals(o);
    }

    /// <summary>
    /// Hashes only the byte, which matches Equals.
    /// </summary>
    public override int GetHashCode()
    {
        return _value.GetHashCode();
    }

    public static bool operator ==(TextAlign left, TextAlign right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(TextAlign left, TextAlign right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Matches case-insensitively, so "CENTER" gives Center. Returns null for inherit, initial,
    /// unset, any other text and a null keyword, because only the first eight keywords are checked.
    /// </summary>
    public static TextAlign? TryFromKeyword(string keyword)
    {
        if ("start".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            return Start;
        if ("end".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            return End;
        if ("left".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            return Left;
        if ("right".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            return Right;
        if ("center".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            return Center;
        if ("justify".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            return Justify;
        if ("justify-all".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            return JustifyAll;
        if ("match-parent".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            return MatchParent;

        return null;
    }
}
