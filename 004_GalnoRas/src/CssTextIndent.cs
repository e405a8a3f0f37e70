using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;

/// <summary>
/// 'text-indent' property of type <see cref="CssLength2" />
/// </summary>
[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
internal struct CssTextIndent : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<CssTextIndent>
{
    /// <summary>
    /// Property name
    /// </summary>
    public const string Name = "text-indent";

    /// <summary>
    /// 0 means a length held in _length; 1, 2 and 3 are inherit, initial and unset.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte _kind;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 _length;

    /// <summary>
    /// 'text-indent' property value holding a length
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssTextIndent Length = new CssTextIndent(0);

    /// <summary>
    /// 'text-indent' property value 'inherit'
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssTextIndent Inherit = new CssTextIndent(1);

    /// <summary>
    /// 'text-indent' property value 'initial'
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssTextIndent Initial = new CssTextIndent(2);

    /// <summary>
    /// 'text-indent' property value 'unset'
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssTextIndent Unset = new CssTextIndent(3);

    private CssTextIndent(byte kind)
    {
        _kind = kind;
        // Keyword values always carry Zero as length, so their equality and hashing depend on the
        // kind alone.
        _length = CssLength2.Zero;
    }

    private CssTextIndent(CssLength2 length)
    {
        _kind = 0;
        _length = length;
    }

    /// <summary>
    /// Construct a value of property from a given <see cref="CssLength2" />
    /// </summary>
    /// <param name="length">Length to construct from</param>
    /// <returns>Constructed property value</returns>
    /// <exception cref="ArgumentOutOfRangeException">Value length is invalid.</exception>
    public static CssTextIndent FromLength(CssLength2 length)
    {
        // A unitless length is valid only as zero: unitless 0 is accepted, unitless 5 throws.
        if (length.GetLengthType() == CssLengthType.Unitless && !length.IsZero())
        {
            throw new ArgumentOutOfRangeException("value", length, "If unitless type, only zero value is permitted");
        }

        return new CssTextIndent(length);
    }

    [SpecialName]
    public string Version() => Name;

    [SpecialName]
    public bool IsDeprecated() => true;

    [SpecialName]
    public ValueKind Origin() => ValueKind.TextIndent;

    /// <summary>
    /// True only for a length value whose length reports IsComputedValue. Keywords always give
    /// false.
    /// </summary>
    [SpecialName]
    public bool HashKey() => _kind == 0 && _length.IsComputedValue();

    /// <summary>
    /// True exactly for the three keywords inherit, initial and unset.
    /// </summary>
    [SpecialName]
    public bool IsStable() => _kind >= 1 && _kind <= 3;

    /// <summary>
    /// Is property a length value
    /// </summary>
    /// <returns>Whether property is a value or not</returns>
    public bool IsLength() => _kind == 0;

    /// <summary>
    /// Gets value of the property
    /// </summary>
    /// <returns>Current value</returns>
    /// <exception cref="InvalidOperationException">Current value of the property is not a length</exception>
    public CssLength2 GetLength()
    {
        if (!this.IsLength())
        {
            throw new InvalidOperationException("Current value is not a length-defined");
        }

        return _length;
    }

    [SpecialName]
    public string Revision()
    {
        switch (_kind)
        {
            case 0: return _length.ToString();
            case 1: return "inherit";
            case 2: return "initial";
            case 3: return "unset";
            // Kinds outside 0 to 3 have no text form.
            default: throw new InvalidOperationException($"Unexpected value '{_kind}' has occurred");
        }
    }

    /// <summary>
    /// Converts to a valid CSS declaration with the static <see cref="Name" /> property name
    /// </summary>
    /// <param name="format">Format to apply</param>
    /// <returns>CSS declaration</returns>
    public string Serialize(FormatOptions format) => CssWriter.FormatDeclaration(Name, this.Revision(), format);

    /// <summary>
    /// Converts to a valid CSS declaration with the static <see cref="Name" /> property name
    /// </summary>
    /// <param name="format">Format to apply</param>
    /// <param name="output">
    /// <see cref="TextWriter" /> the declaration is written to
    /// </param>
    public void Serialize(FormatOptions format, TextWriter output) => CssWriter.FormatDeclaration(Name, this.Revision(), format, output);

    public bool Equals(CssTextIndent other)
    {
        return this._kind == other._kind && this._length == other._length;
    }

    /// <summary>
    /// Routes through Equals(object), so only another CssTextIndent can compare equal.
    /// </summary>
    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other) => Equals((object)other);

    [SuppressMessage("ReSharper", "BaseObjectEqualsIsObjectEquals", Justification = "Base implementation is overridden")]
    public override bool Equals(object obj)
    {
        if (ValueValidator.IsNull(obj))
        {
            return false;
        }

        // Needs a boxed CssTextIndent; any other type gives false.
        return obj is CssTextIndent && Equals((CssTextIndent)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Combines the same two fields that Equals compares, so equal values hash alike.
            // unchecked lets the multiply wrap instead of throwing.
            return (this._kind.GetHashCode() * 397) ^ this._length.GetHashCode();
        }
    }

    public static bool operator ==(CssTextIndent left, CssTextIndent right) => left.Equals(right);

    public static bool operator !=(CssTextIndent left, CssTextIndent right) => !left.Equals(right);
}
