/*
 * Holds a border-top-style value in one byte. Values 0 to 9 are border styles converted through
 * BorderStyle4, and 10, 11 and 12 are the inherit, initial and unset keywords. Revision turns the
 * byte into CSS text, and both Serialize overloads write that text under the property name through
 * CssWriter. Equality, the operators and hashing compare only the byte.
 */
using System;

using System.Diagnostics;
using System.Runtime.CompilerServices;

internal struct BorderTopStyle : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<BorderTopStyle>
{
    public const string Name = "border-top-style";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte _value;

    private BorderTopStyle(byte value) => _value = value;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderTopStyle Default = FromStyle(BorderStyle4.None);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderTopStyle Inherit = new BorderTopStyle(10);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderTopStyle Initial = new BorderTopStyle(11);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderTopStyle Unset = new BorderTopStyle(12);

    [SpecialName]
    public string Version() => Name;

    [SpecialName]
    public bool IsDeprecated() => false;

    [SpecialName]
    public ValueKind Origin() => ValueKind.Keyword;

    [SpecialName]
    public bool HashKey() => _value == 0;

    /// <summary>
    /// True for the three global keywords 10 to 12, and false for any border style.
    /// </summary>
    [SpecialName]
    public bool IsStable() => _value > 9;

    public bool IsStyleDefined() => _value >= 0 && _value <= 9;

    /// <summary>
    /// Throws for inherit, initial and unset, so callers should check IsStyleDefined first.
    /// </summary>
    public BorderStyle4 ToStyleValue() => IsStyleDefined() ? BorderStyle4.FromValue(_value) : throw new InvalidOperationException("Current value is not a style-defined");

    [System.Runtime.CompilerServices.SpecialName]
    public string Revision() =>
        _value >= 0 && _value <= 9 ? BorderStyle4.FromValue(_value).ToCssName() :
        _value == 10 ? "inherit" :
        _value == 11 ? "initial" :
        _value == 12 ? "unset" :
        throw new InvalidOperationException($"Unexpected value '{_value}' has occurred");

    public string Serialize(FormatOptions uat) => CssWriter.WriteProperty(Name, Revision(), uat);

    public void Serialize(FormatOptions uat, System.IO.TextWriter writer) => CssWriter.WriteProperty(Name, Revision(), uat, writer);

    public bool Equals(BorderTopStyle format) => _value == format._value;

    /// <summary>
    /// Goes through Equals(object), so an IVersionedItem of another type is unequal and a
    /// BorderTopStyle compares by its byte.
    /// </summary>
    bool IEquatable<IVersionedItem>.Equals(IVersionedItem format) => Equals((object)format);

    public override bool Equals(object obj) => obj is BorderTopStyle && Equals((BorderTopStyle)obj);

    public override int GetHashCode() => _value.GetHashCode();

    public static bool operator ==(BorderTopStyle a, BorderTopStyle b) => a._value == b._value;

    public static bool operator !=(BorderTopStyle a, BorderTopStyle b) => a._value != b._value;

    /// <summary>
    /// Stores whatever byte GetValue returns without a range check; Revision later reads 0 to 9 as
    /// a style.
    /// </summary>
    public static BorderTopStyle FromStyle(BorderStyle4 style) => new BorderTopStyle(style.GetValue());
}
