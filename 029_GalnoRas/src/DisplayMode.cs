/*
 * Represents a three-valued CSS keyword as a byte behind private construction, so only Auto, Fixed
 * and Inherited exist. Keyword maps the byte to its text, and TryParseKeyword maps text back using
 * the same StringTable ids, so the two round-trip. Equality and hashing depend only on the byte.
 * WriteCss hands the boxed value to CssWriterHelper.
 */
using System;
using System.IO;

internal struct DisplayMode : ICssNode, IEquatable<ICssNode>, IEquatable<DisplayMode>
{
    /// <summary>
    /// 0, 1 and 2 are the only values the shown code creates, matching Auto, Fixed and Inherited in
    /// that order.
    /// </summary>
    private readonly byte _value;

    private DisplayMode(byte value)
    {
        _value = value;
    }

    public static readonly DisplayMode Auto = new DisplayMode(0);
    public static readonly DisplayMode Fixed = new DisplayMode(1);
    public static readonly DisplayMode Inherited = new DisplayMode(2);

    public void WriteCss(RenderSettings settings, TextWriter writer)
    {
        CssWriterHelper.Write((ICssNode)this, settings, writer);
    }

    public string ToCss
    {
        // Returns the same looked-up string for every instance, whatever the byte holds.
        get { return StringTable.Lookup(678606542); }
    }

    public string Keyword
    {
        get
        {
            switch (_value)
            {
                case 0:
                    return StringTable.Lookup(678474246);
                case 1:
                    return StringTable.Lookup(678606532);
                case 2:
                    return StringTable.Lookup(678606546);
                default:
                    throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), _value));
            }
        }
    }

    public static explicit operator byte(DisplayMode mode)
    {
        return mode._value;
    }

    public bool Equals(DisplayMode other)
    {
        return _value == other._value;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        // The is-check makes a boxed value of any other type compare unequal instead of throwing
        // on the cast.
        return obj is DisplayMode && Equals((DisplayMode)obj);
    }

    bool IEquatable<ICssNode>.Equals(ICssNode other)
    {
        // Only another boxed DisplayMode can be equal; other ICssNode implementations are always
        // unequal.
        return other is DisplayMode && Equals((DisplayMode)other);
    }

    public override int GetHashCode()
    {
        return _value.GetHashCode();
    }

    public static bool operator ==(DisplayMode left, DisplayMode right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(DisplayMode left, DisplayMode right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Returns null for blank or unrecognized input. Otherwise the input is trimmed and compared
    /// ordinally ignoring case, so surrounding spaces and any letter case still match.
    /// </summary>
    public static DisplayMode? TryParseKeyword(string keyword)
    {
        if (TextFlow.IsNullOrWhiteSpace(keyword))
        {
            return null;
        }
        string value = keyword.Trim();
        if (StringTable.Lookup(678474246).Equals(value, StringComparison.OrdinalIgnoreCase))
        {
            return Auto;
        }
        if (StringTable.Lookup(678606532).Equals(value, StringComparison.OrdinalIgnoreCase))
        {
            return Fixed;
        }
        if (StringTable.Lookup(678606546).Equals(value, StringComparison.OrdinalIgnoreCase))
        {
            return Inherited;
        }
        return null;
    }
}
