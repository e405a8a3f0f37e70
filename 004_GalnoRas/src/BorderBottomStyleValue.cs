/*
 * Stores a CSS border-bottom-style value in one byte: codes below 10 hold a BorderStyle4 value,
 * and 10, 11 and 12 stand for the keywords inherit, initial and unset. Revision turns the byte
 * into its CSS text, and both Serialize overloads pass the property name and that text to
 * CssWriter. Equality, the operators and the hash code all compare only the byte.
 */
using System;
using System.Diagnostics;
using System.IO;

internal struct BorderBottomStyleValue : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<BorderBottomStyleValue>
{
    public const string Name = "border-bottom-style";

    /// <summary>
    /// Every member reads this one byte code, and the range checks in IsStable, IsStyleDefined and
    /// Revision decide which of the two meanings it has.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte rawValue;

    private BorderBottomStyleValue(byte value)
    {
        rawValue = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderBottomStyleValue Default = FromStyle(BorderStyle4.None);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderBottomStyleValue Inherit = new BorderBottomStyleValue(10);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderBottomStyleValue Initial = new BorderBottomStyleValue(11);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderBottomStyleValue Unset = new BorderBottomStyleValue(12);

    public string Version()
    {
        return Name;
    }

    public bool IsDeprecated()
    {
        return false;
    }

    public ValueKind Origin()
    {
        return default(ValueKind);
    }

    public bool HashKey()
    {
        return rawValue == 0;
    }

    public bool IsStable()
    {
        // True only for the three keyword codes 10 to 12, such as Inherit, and never for a
        // concrete style.
        return rawValue >= 10 && rawValue <= 12;
    }

    public bool IsStyleDefined()
    {
        return rawValue < 10;
    }

    public BorderStyle4 ToStyleValue()
    {
        // Keywords have no BorderStyle4 counterpart, so Inherit (10) reaches the throw below.
        if (IsStyleDefined())
            return BorderStyle4.FromValue(rawValue);

        throw new InvalidOperationException("Current value is not a style-defined");
    }

    public string Revision()
    {
        if (rawValue < 10)
            return BorderStyle4.FromValue(rawValue).ToCssName();
        if (rawValue == 10)
            return "inherit";
        if (rawValue == 11)
            return "initial";
        if (rawValue == 12)
            return "unset";

        // Only a byte above 12 gets here. FromStyle stores GetValue without a check, so style
        // codes must stay below 10 or they read back as keywords or fail here.
        throw new InvalidOperationException($"Unexpected value '{rawValue}' has occurred");
    }

    public string Serialize(FormatOptions style)
    {
        return CssWriter.WriteProperty(Name, Revision(), style);
    }

    public void Serialize(FormatOptions style, TextWriter writer)
    {
        CssWriter.WriteProperty(Name, Revision(), style, writer);
    }

    public bool Equals(BorderBottomStyleValue other)
    {
        return rawValue == other.rawValue;
    }

    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Boxes the argument for the object overload, so only another BorderBottomStyleValue with
        // the same byte counts as equal.
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        return obj is BorderBottomStyleValue value && Equals(value);
    }

    public override int GetHashCode()
    {
        return rawValue.GetHashCode();
    }

    public static bool operator ==(BorderBottomStyleValue a, BorderBottomStyleValue b)
    {
        return a.rawValue == b.rawValue;
    }

    public static bool operator !=(BorderBottomStyleValue a, BorderBottomStyleValue b)
    {
        return !(a.rawValue == b.rawValue);
    }

    public static BorderBottomStyleValue FromStyle(BorderStyle4 value)
    {
        return new BorderBottomStyleValue(value.GetValue());
    }
}
