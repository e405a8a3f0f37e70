/*
 * Represents a min-height value as an immutable struct that is either a length or one of four
 * keywords, encoded in the byte field kind. Keyword instances are the static fields built by the
 * private byte constructor; length instances come from FromLength, which validates the length
 * before calling the private length constructor. Revision turns kind into text, and the two
 * serializer overloads pass Name and that text to CssWriter.vqd. Equality and hashing use both
 * fields.
 */
using System;
using System.Diagnostics;

internal struct MinHeightValue : IIdentityItem, IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<MinHeightValue>
{
    public const string Name = "min-height";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly MinHeightValue Zero = new MinHeightValue((byte)0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly MinHeightValue Auto = new MinHeightValue((byte)1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly MinHeightValue Inherit = new MinHeightValue((byte)2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly MinHeightValue Initial = new MinHeightValue((byte)3);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly MinHeightValue Unset = new MinHeightValue((byte)4);

    /// <summary>
    /// 0 means length-defined, and 1 to 4 mean auto, inherit, initial and unset, as Revision maps
    /// them; any other value makes Revision throw.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte kind;

    /// <summary>
    /// Holds CssLength2.aasc for keyword values, so Equals and GetHashCode can use it for every
    /// kind.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 length;

    private MinHeightValue(byte kind)
    {
        this.kind = kind;
        this.length = CssLength2.aasc;
    }

    private MinHeightValue(CssLength2 length)
    {
        this.kind = 0;
        this.length = length;
    }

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
        return ValueKind.MinHeight;
    }

    /// <summary>
    /// True only for a length-defined value whose length reports aash(); every keyword value gives
    /// false.
    /// </summary>
    public bool HashKey()
    {
        return this.kind == 0 && this.length.aash();
    }

    /// <summary>
    /// True for inherit, initial and unset (kinds 2 to 4), and false for auto and for lengths.
    /// </summary>
    public bool IsStable()
    {
        return this.kind >= 2 && this.kind <= 4;
    }

    public bool IsEqual()
    {
        return this.kind == 0;
    }

    /// <summary>
    /// Callers must check IsEqual() first, because any keyword value, auto included, throws here.
    /// </summary>
    public CssLength2 Key()
    {
        if (this.IsEqual())
        {
            return this.length;
        }

        throw new InvalidOperationException("Current value is not a length-defined");
    }

    public string Revision()
    {
        switch (this.kind)
        {
            case 0: return this.length.ToString();
            case 1: return "auto";
            case 2: return "inherit";
            case 3: return "initial";
            case 4: return "unset";
        }

        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.kind));
    }

    public string __n8d0bb5cffad157a9be152011(FormatOptions options)
    {
        return CssWriter.vqd(Name, this.Revision(), options);
    }

    public void __n8d0bb5cffad157a9be152011(FormatOptions options, System.IO.TextWriter writer)
    {
        CssWriter.vqd(Name, this.Revision(), options, writer);
    }

    public bool Equals(MinHeightValue other)
    {
        return
            this.kind == other.kind &&
            this.length == other.length;
    }

    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Goes through the object overload, so the result is true only when other holds a
        // MinHeightValue with the same kind and length; null gives false.
        return this.Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (obj is MinHeightValue)
        {
            return this.Equals((MinHeightValue)obj);
        }

        return false;
    }

    public override int GetHashCode()
    {
        // Example: Auto has kind 1, so its hash is 397 XOR the hash of CssLength2.aasc, and
        // Inherit gives 794 XOR the same value.
        return 
            (this.kind.GetHashCode() * 397) ^ 
            this.length.GetHashCode();
    }
    
    public static bool operator ==(MinHeightValue left, MinHeightValue right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(MinHeightValue left, MinHeightValue right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Rejects a length for which aass() is true, and a length for which aash() is false while
    /// aasi() cast to byte is 0; only a length that passes both checks becomes a length-defined
    /// value.
    /// </summary>
    public static MinHeightValue FromLength(CssLength2 length)
    {
        if (length.aass())
        {
            throw new ArgumentOutOfRangeException("length", "Negative values make the declaration invalid.");
        }

        if (!length.aash() && (byte)length.aasi() == 0)
        {
            throw new ArgumentOutOfRangeException("length");
        }

        return new MinHeightValue(length);
    }
}
