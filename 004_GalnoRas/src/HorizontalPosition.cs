using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Horizontal position: a keyword or a length.
/// </summary>
internal struct HorizontalPosition : IIdentityItem, IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<HorizontalPosition>
{
    /// <summary>
    /// Name.
    /// </summary>
    public const string Name = "right";

    /// <summary>
    /// Kind values: 0 auto, 1 length, 2 inherit, 3 initial, 4 unset. Revision and the predicates
    /// below depend on these numbers.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte _kind;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 _length;

    private HorizontalPosition(byte kind) : this()
    {
        _kind = kind;
        // Keywords always carry CssLength2.Zero, so two equal keywords compare and hash alike.
        _length = CssLength2.Zero;
    }

    private HorizontalPosition(CssLength2 length) : this()
    {
        // This is the only way to get kind 1; FromLength checks the unit first.
        _kind = 1;
        _length = length;
    }

    /// <summary>
    /// Pre-defined auto.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HorizontalPosition Auto = new HorizontalPosition((byte)0);

    /// <summary>
    /// Pre-defined inherit.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HorizontalPosition Inherit = new HorizontalPosition((byte)2);

    /// <summary>
    /// Pre-defined initial.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HorizontalPosition Initial = new HorizontalPosition((byte)3);

    /// <summary>
    /// Pre-defined unset.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HorizontalPosition Unset = new HorizontalPosition((byte)4);

    /// <summary>
    /// Returns the property name used when serializing.
    /// </summary>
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
        return ValueKind.HorizontalPosition;
    }

    public bool HashKey()
    {
        // True only for auto.
        return _kind == 0;
    }

    public bool IsStable()
    {
        // True only for inherit, initial and unset (kinds 2 to 4).
        return _kind >= 2 && _kind <= 4;
    }

    public bool IsEqual()
    {
        // True only for length-defined values.
        return _kind == 1;
    }

    public CssLength2 Key()
    {
        // Throws for keyword values, so check IsEqual first.
        return IsEqual() ? _length : throw new InvalidOperationException("Current value is not a length-defined");
    }

    public string Revision()
    {
        switch (_kind)
        {
            case 0:
                return "auto";
            case 1:
                return _length.ToString();
            case 2:
                return "inherit";
            case 3:
                return "initial";
            case 4:
                return "unset";
        }
        // Any kind outside 0 to 4 throws.
        throw new InvalidOperationException($"Unexpected value '{_kind}' has occurred");
    }

    /// <summary>
    /// Serializes the current value into a string using the specified format.
    /// </summary>
    /// <param name="format">CSS format.</param>
    /// <returns>The string value.</returns>
    public string Serialize(FormatOptions format)
    {
        // Writes the declaration under Name ("right") with the value from Revision, for example
        // "auto".
        return CssWriter.WriteValue(Name, Revision(), format);
    }

    /// <summary>
    /// Writes output.
    /// </summary>
    /// <param name="format">CSS format.</param>
    /// <param name="writer">Text writer.</param>
    public void Serialize(FormatOptions format, TextWriter writer)
    {
        CssWriter.WriteValue(Name, Revision(), format, writer);
    }

    /// <summary>
    /// Indicates whether the current value is equal to another one.
    /// </summary>
    /// <param name="other">An object to compare with this instance.</param>
    /// <returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
    public bool Equals(HorizontalPosition other)
    {
        // Both fields are compared. Equal keywords match because their lengths are always zero.
        return _kind == other._kind && _length == other._length;
    }

    /// <summary>
    /// Indicates whether the current value is equal to another object.
    /// </summary>
    /// <param name="other">An object to compare with this instance.</param>
    /// <returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Delegates to Equals(object), so an IVersionedItem of another type is never equal.
        return Equals((object)other);
    }

    /// <summary>
    /// Returns a value that indicates whether this instance is equal to a specified object.
    /// </summary>
    /// <param name="obj">An object to compare with this instance.</param>
    /// <returns>true if the object is an equal horizontal position; otherwise, false.</returns>
    public override bool Equals(object obj) => obj is HorizontalPosition && Equals((HorizontalPosition)obj);

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    /// <returns>A 32-bit signed integer hash code.</returns>
    public override int GetHashCode()
    {
        // The multiplier mixes the kind into the length hash, so a keyword and a zero length hash
        // differently.
        return (_kind.GetHashCode() * 397) ^ _length.GetHashCode();
    }

    /// <summary>
    /// Determines whether specified values are equal.
    /// </summary>
    /// <param name="a">The first value.</param>
    /// <param name="b">The second value.</param>
    /// <returns>True if specified values are equal.</returns>
    public static bool operator ==(HorizontalPosition a, HorizontalPosition b) => a.Equals(b);

    /// <summary>
    /// Determines whether specified values are not equal.
    /// </summary>
    /// <param name="a">The first value.</param>
    /// <param name="b">The second value.</param>
    /// <returns>True if specified values are not equal.</returns>
    public static bool operator !=(HorizontalPosition a, HorizontalPosition b) => !a.Equals(b);

    /// <summary>
    /// Creates new length-typed CSS value.
    /// </summary>
    /// <param name="length">The length value.</param>
    /// <returns>A new instance of <see cref="HorizontalPosition"/>.</returns>
    public static HorizontalPosition FromLength(CssLength2 length)
    {
        // A length with unit value 0 is rejected with ArgumentOutOfRangeException.
        if (length.GetUnit() == 0)
            throw new ArgumentOutOfRangeException(nameof(length));

        return new HorizontalPosition(length);
    }
}
