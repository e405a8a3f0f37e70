/*
 * Represents a value of the CSS bottom property as a small tagged struct. A kind byte selects
 * auto, an explicit length, or one of the global keywords inherit, initial and unset, and the
 * length field only matters when the kind is 1. Keyword values come from the static fields, while
 * length values are made only through FromLength. Serialization, equality and hashing all branch
 * on or combine that same kind byte.
 */
using System;
using System.IO;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal struct CssLengthValue : ICssLengthValue, IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<CssLengthValue>
{
    public const string Name = "bottom";

    /// <summary>
    /// Kind codes are 0 auto, 1 explicit length, 2 inherit, 3 initial and 4 unset; ValueString
    /// throws for any other code.
    /// </summary>
    private readonly byte kind;
    private readonly Length length;

    /// <summary>
    /// Keyword constructor; it fixes the length to UnitlessZero so two values of the same keyword
    /// compare and hash equal.
    /// </summary>
    private CssLengthValue(byte kind)
    {
        this.kind = kind;
        length = Length.UnitlessZero;
    }

    private CssLengthValue(Length length)
    {
        kind = 1;
        this.length = length;
    }

    public static readonly CssLengthValue Auto = new CssLengthValue((byte)0);

    public static readonly CssLengthValue Inherit = new CssLengthValue((byte)2);

    public static readonly CssLengthValue Initial = new CssLengthValue((byte)3);

    public static readonly CssLengthValue Unset = new CssLengthValue((byte)4);

    public string PropertyName()
    {
        return Name;
    }

    public bool IsValid()
    {
        return false;
    }

    public CssValueKind GetValueKind()
    {
        return CssValueKind.Bottom;
    }

    public bool IsDefault()
    {
        return kind == 0;
    }

    /// <summary>
    /// True only for kinds 2 through 4 (inherit, initial, unset); auto (0) and lengths (1) return
    /// false.
    /// </summary>
    public bool IsGlobalKeyword()
    {
        if (kind < 2)
        {
            return false;
        }
        return kind <= 4;
    }

    /// <summary>
    /// Tests for kind 1, the explicit-length case, whatever the length amount is; GetLength uses it
    /// as its guard.
    /// </summary>
    public bool IsZero()
    {
        return kind == 1;
    }

    public Length GetLength()
    {
        if (!IsZero())
        {
            throw new InvalidOperationException("Current value is not a length-defined");
        }
        return length;
    }

    public string ValueString()
    {
        switch (kind)
        {
            case 0:
                return "auto";
            case 1:
                return length.SerializeDefault();
            case 2:
                return "inherit";
            case 3:
                return "initial";
            case 4:
                return "unset";
        }
        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", kind));
    }

    /// <summary>
    /// Both this and WriteCss pair the fixed property name with ValueString, so an unknown kind
    /// throws here as well.
    /// </summary>
    public string ToCssString(IStringAttributes attributes)
    {
        return HtmlSerializer.FormatCssDeclaration(Name, ValueString(), attributes);
    }

    public void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(Name, ValueString(), attributes, writer);
    }

    public bool Equals(CssLengthValue other)
    {
        if (kind != other.kind)
        {
            return false;
        }
        return length == other.length;
    }

    /// <summary>
    /// Goes through Equals(object), so an IValueItem that is not a CssLengthValue gives false.
    /// </summary>
    bool IEquatable<IValueItem>.Equals(IValueItem other)
    {
        return Equals(other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (!(obj is CssLengthValue))
        {
            return false;
        }
        return Equals((CssLengthValue)obj);
    }

    /// <summary>
    /// Keyword values all share the same zero length, so their hash differs only through the kind.
    /// </summary>
    public override int GetHashCode()
    {
        return (kind.GetHashCode() * 397) ^ length.GetHashCode();
    }

    public static bool operator ==(CssLengthValue left, CssLengthValue right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(CssLengthValue left, CssLengthValue right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Rejects a length whose unit type is the enum default, so values built here carry a real
    /// unit.
    /// </summary>
    public static CssLengthValue FromLength(Length length)
    {
        if (length.UnitType == default)
        {
            throw new ArgumentOutOfRangeException("length");
        }
        return new CssLengthValue(length);
    }
}
