/*
 * Holds the CSS border-right-style value in a single byte. Codes 0 to 9 stand for a BorderStyle4
 * value, and 10, 11 and 12 stand for the keywords inherit, initial and unset. Revision turns the
 * byte into CSS text, and the two serialization methods pass that text with the property name to
 * CssWriter.vqd. Equality and hashing use the byte alone, so two instances built from the same
 * style code compare equal.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

internal struct BorderRightStyle : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<BorderRightStyle>
{
    public const string Name = "border-right-style";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte _value;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderRightStyle DefaultStyle = FromStyle(BorderStyle4.avof);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderRightStyle Inherit = new BorderRightStyle(10);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderRightStyle Initial = new BorderRightStyle(11);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderRightStyle Unset = new BorderRightStyle(12);

    private BorderRightStyle(byte value)
    {
        _value = value;
    }

    [SpecialName]
    public string Version()
    {
        return Name;
    }

    [SpecialName]
    public bool IsDeprecated()
    {
        return false;
    }

    [SpecialName]
    public ValueKind Origin()
    {
        return ValueKind.Default;
    }

    [SpecialName]
    public bool HashKey()
    {
        return _value == 0;
    }

    [SpecialName]
    public bool IsStable()
    {
        // True only for the three keyword codes 10 to 12, and never for a BorderStyle4 code.
        if (_value >= 10)
        {
            return _value <= 12;
        }
        return false;
    }

    public bool IsStyleDefined()
    {
        if (_value >= 0)
        {
            return _value < 10;
        }
        return false;
    }

    public BorderStyle4 AsStyle()
    {
        // Keywords have no BorderStyle4 counterpart, so asking for one is an error; for example,
        // Inherit (code 10) throws here.
        if (!IsStyleDefined())
        {
            throw new InvalidOperationException(string.Format("Current value is not a style-defined", Array.Empty<object>()));
        }
        return BorderStyle4.FromValue(_value);
    }

    [SpecialName]
    public string Revision()
    {
        // Example: Initial holds 11, so it skips the style branch and the check for 10, and
        // returns "initial". A code of 3 returns the CSS name of BorderStyle4.FromValue(3).
        if (_value >= 0 && _value < 10)
        {
            return BorderStyle4.FromValue(_value).ToCssName();
        }
        if (_value == 10)
        {
            return "inherit";
        }
        if (_value == 11)
        {
            return "initial";
        }
        if (_value == 12)
        {
            return "unset";
        }
        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", _value));
    }

    public string __n8d0bb5cffad157a9be152011(FormatOptions options)
    {
        return CssWriter.vqd(Name, Revision(), options);
    }

    public void __n8d0bb5cffad157a9be152011(FormatOptions options, TextWriter target)
    {
        CssWriter.vqd(Name, Revision(), options, target);
    }

    public bool Equals(BorderRightStyle other)
    {
        return _value == other._value;
    }

    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Boxes the argument and defers to Equals(object), so only a BorderRightStyle with the
        // same code compares equal; any other IVersionedItem gives false.
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (!(obj is BorderRightStyle))
        {
            return false;
        }
        return Equals((BorderRightStyle)obj);
    }

    public override int GetHashCode()
    {
        return _value.GetHashCode();
    }

    public static bool operator ==(BorderRightStyle left, BorderRightStyle right)
    {
        return left._value == right._value;
    }

    public static bool operator !=(BorderRightStyle left, BorderRightStyle right)
    {
        return left._value != right._value;
    }

    public static BorderRightStyle FromStyle(BorderStyle4 style)
    {
        // The style's code is stored as it is; Revision and AsStyle treat it as a style only while
        // it is below 10.
        return new BorderRightStyle(style.GetValue());
    }
}
