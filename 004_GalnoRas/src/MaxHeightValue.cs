/*
 * Represents a CSS max-height value as a tagged struct. A byte kind selects none (0), an explicit
 * length (1), or inherit, initial or unset (2 to 4), and the length field matters only for kind 1.
 * The kind drives the flag properties and the Revision text, which is passed with the property
 * name to CssWriter.vqd. Equality and hashing compare both fields.
 */
using System;
using System.Diagnostics;
using System.IO;

internal struct MaxHeightValue : IIdentityItem, IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<MaxHeightValue>
{
    public const string Name = "max-height";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte _kind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 _length;

    private MaxHeightValue(byte value)
    {
        _kind = value;
        // Keyword kinds all store the same length, so two equal keywords compare equal and hash
        // alike even though both fields are compared.
        _length = CssLength2.aasc;
    }

    private MaxHeightValue(CssLength2 length)
    {
        _kind = 1;
        _length = length;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly MaxHeightValue None = new MaxHeightValue(0);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly MaxHeightValue Inherit = new MaxHeightValue(2);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly MaxHeightValue Initial = new MaxHeightValue(3);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly MaxHeightValue Unset = new MaxHeightValue(4);

    public string Version => Name;

    public bool IsDeprecated => false;

    public ValueKind Origin => ValueKind.MaxHeight;

    /// <summary>
    /// HashKey is true only for none, IsStable only for the three keywords, and IsEqual only for an
    /// explicit length.
    /// </summary>
    public bool HashKey => _kind == 0;

    public bool IsStable => _kind >= 2 && _kind <= 4;

    public bool IsEqual => _kind == 1;

    /// <summary>
    /// Throws for every kind except 1, so check IsEqual before reading the length.
    /// </summary>
    public CssLength2 Key => _kind == 1 ? _length : throw new InvalidOperationException("Current value is not a length-defined");

    public string Revision
    {
        get
        {
            switch (_kind)
            {
                case 0: return "none";
                case 1: return _length.ToString();
                case 2: return "inherit";
                case 3: return "initial";
                case 4: return "unset";
            }
            // Only a kind outside 0 to 4 reaches here; the constructors shown set only 0 to 4.
            throw new InvalidOperationException($"Unexpected value '{_kind}' has occurred");
        }
    }

    public string ToString(FormatOptions collection) => CssWriter.vqd(Name, Revision, collection);

    public void ToString(FormatOptions collection, TextWriter writer) => CssWriter.vqd(Name, Revision, collection, writer);

    public bool Equals(MaxHeightValue other) => _kind == other._kind && _length == other._length;

    /// <summary>
    /// Binds to Equals(object), so the result is true only when other is a boxed MaxHeightValue
    /// with the same kind and length.
    /// </summary>
    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other) => Equals(other);

    public override bool Equals(object obj) => obj is MaxHeightValue && Equals((MaxHeightValue)obj);

    public override int GetHashCode()
    {
        // The kind hash is multiplied by 397 and XORed with the length hash; unchecked lets the
        // product wrap instead of throwing.
        unchecked { return (_kind.GetHashCode() * 397) ^ _length.GetHashCode(); }
    }

    public static bool operator ==(MaxHeightValue left, MaxHeightValue right) => left.Equals(right);

    public static bool operator !=(MaxHeightValue left, MaxHeightValue right) => !left.Equals(right);

    public static MaxHeightValue FromLength(CssLength2 length)
    {
        // Lengths whose aasi() result is zero are rejected, so FromLength never builds a kind-1
        // value from them.
        if (length.aasi() == 0)
        {
            throw new ArgumentOutOfRangeException(nameof(length));
        }

        return new MaxHeightValue(length);
    }
}
