/*
 * Represents a CSS max-width value as either one of four keyword states or a defined length,
 * stored as a byte tag plus a length. Keyword values come from the static fields, and length
 * values come only from FromLength, which rejects a length whose unit is undefined. Revision turns
 * the tag into its text, and both ToString and WriteTo pass that text with Name to
 * CssWriter.FormatProperty. Equality and hashing use the tag and the length together.
 */
using System;
using System.Diagnostics;
using System.IO;

internal struct CssMaxWidth : IIdentityItem, IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<CssMaxWidth>
{
    public const string Name = "max-width";

    /// <summary>
    /// The numeric order of these tags matters, because IsStable tests the range 2 to 4 to pick out
    /// inherit, initial and unset.
    /// </summary>
    private const byte PUBLIC_NONE = 0;
    private const byte PRIVATE_DEFINED = 1;
    private const byte PUBLIC_INHERIT = 2;
    private const byte PUBLIC_INITIAL = 3;
    private const byte PUBLIC_UNSET = 4;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte _type;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 _length;

    private CssMaxWidth(byte type) {
        _type = type;
        // Keyword values store CssLength2.Empty so that two values with the same tag also match on
        // _length, which Equals and GetHashCode both compare.
        _length = CssLength2.Empty;
    }

    private CssMaxWidth(CssLength2 length) {
        _type = PRIVATE_DEFINED;
        _length = length;
    }

    // Setup static accessors of enumeration
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssMaxWidth None = new CssMaxWidth((byte)PUBLIC_NONE);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssMaxWidth Inherit = new CssMaxWidth((byte)PUBLIC_INHERIT);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssMaxWidth Initial = new CssMaxWidth((byte)PUBLIC_INITIAL);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssMaxWidth Unset = new CssMaxWidth((byte)PUBLIC_UNSET);

    public string Version() => CssMaxWidth.Name;

    public bool IsDeprecated() => false;

    public ValueKind Origin() => ValueKind.MaxWidth;

    /// <summary>
    /// True only for the none tag.
    /// </summary>
    public bool HashKey() => _type == PUBLIC_NONE;        
    /// <summary>
    /// For example, tag 3 (initial) gives true and tag 1 (defined) gives false.
    /// </summary>
    public bool IsStable() => _type >= PUBLIC_INHERIT && _type <= PUBLIC_UNSET;

    public bool IsEqual() => _type == PRIVATE_DEFINED;

    /// <summary>
    /// Callers should check IsEqual first, since any keyword value throws here.
    /// </summary>
    public CssLength2 Key() {
        if (IsEqual()) {
            return _length;
        }

        throw new InvalidOperationException("Current value is not a length-defined");
    }

    public string Revision() {
        switch (_type) {
            case PUBLIC_NONE:
                return "none";
            case PRIVATE_DEFINED:
                return _length.ToString();
            case PUBLIC_INHERIT:
                return "inherit";
            case PUBLIC_INITIAL:
                return "initial";
            case PUBLIC_UNSET:
                return "unset";
        }

        // Reached only when the tag is outside 0 to 4.
        throw new InvalidOperationException($"Unexpected value '{_type}' has occurred");
    }
    public string ToString(FormatOptions options) => CssWriter.FormatProperty(Name, Revision(), options);
    public void WriteTo(FormatOptions options, TextWriter writer) => CssWriter.FormatProperty(Name, Revision(), options, writer);

    public bool Equals(CssMaxWidth other) => _type == other._type && _length == other._length;
    /// <summary>
    /// Goes through the object overload, so any IVersionedItem that is not a CssMaxWidth compares
    /// as false.
    /// </summary>
    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other) => Equals((object)other);


    public override bool Equals(object obj) => obj is CssMaxWidth other && Equals(other);

    /// <summary>
    /// Uses the same two fields as Equals, so values that are equal always hash alike.
    /// </summary>
    public override int GetHashCode() => (_type.GetHashCode() * 397) ^ _length.GetHashCode();

    public static bool operator ==(CssMaxWidth a, CssMaxWidth b) => a.Equals(b);
    public static bool operator !=(CssMaxWidth a, CssMaxWidth b) => !a.Equals(b);

    public static CssMaxWidth FromLength(CssLength2 length) {
        // This keeps every defined value carrying a length with a known unit.
        if (length.GetUnitType() == CssLengthUnit.Undefined) {
            throw new ArgumentOutOfRangeException(nameof(length));
        }

        return new CssMaxWidth(length);
    }
}
