/*
 * Models a CSS min-width value as an immutable struct. A kind byte selects either a length (0) or
 * one of the keywords auto, inherit, initial and unset (1 to 4), and the length field is only
 * meaningful for kind 0. Keyword values are shared static fields, while lengths are built through
 * FromLength, which rejects some inputs. Revision produces the CSS text, and both Serialize
 * overloads pass it with the property name to CssWriter.
 */
using System;
using System.Diagnostics;
using System.IO;

internal struct MinWidthValue : IIdentityItem, IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<MinWidthValue>
{
    public const string Name = "min-width";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte kind;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 length;

    private MinWidthValue(byte kind)
    {
        this.kind = kind;
        this.length = CssLength2.aasc;
    }

    private MinWidthValue(CssLength2 length)
    {
        this.kind = 0;
        this.length = length;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly MinWidthValue Length = new MinWidthValue((byte)0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly MinWidthValue Auto = new MinWidthValue((byte)1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly MinWidthValue Inherit = new MinWidthValue((byte)2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly MinWidthValue Initial = new MinWidthValue((byte)3);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly MinWidthValue Unset = new MinWidthValue((byte)4);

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
        return ValueKind.MinWidth;
    }

    /// <summary>
    /// Keywords always give false; for a length the result comes from its aash().
    /// </summary>
    public bool HashKey()
    {
        if (kind == 0)
        {
            return this.length.aash();
        }

        return false;
    }

    /// <summary>
    /// True only for inherit, initial and unset, which are kinds 2 to 4.
    /// </summary>
    public bool IsStable()
    {
        if (this.kind >= 2)
        {
            return this.kind <= 4;
        }

        return false;
    }

    public bool IsEqual()
    {
        return this.kind == 0;
    }

    /// <summary>
    /// Throws for every keyword kind, so callers should check IsEqual first.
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
            case 0:
                return length.ToString();
            case 1:
                return "auto";
            case 2:
                return "inherit";
            case 3:
                return "initial";
            case 4:
                return "unset";
        }

        // Reached only when kind lies outside 0 to 4, which none of the constructors shown
        // produce.
        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", kind));
    }

    public string Serialize(FormatOptions options)
    {
        return CssWriter.vqd(Name, this.Revision(), options);
    }

    public void Serialize(FormatOptions options, TextWriter writer)
    {
        CssWriter.vqd(Name, this.Revision(), options, writer);
    }

    /// <summary>
    /// Goes through Equals(object), so the result is true only when the other item is a boxed
    /// MinWidthValue with the same kind and length.
    /// </summary>
    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        return this.Equals((object)other);
    }

    public bool Equals(MinWidthValue other)
    {
        if (this.kind == other.kind)
        {
            return this.length == other.length;
        }

        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj != null)
        {
            if (!(obj is MinWidthValue))
            {
                return false;
            }

            return this.Equals((MinWidthValue)obj);
        }

        return false;
    }

    public override int GetHashCode()
    {
        // Example: kind 1 gives 1 * 397 = 397, which is then XORed with the length hash. Both
        // fields feed the hash just as both feed Equals, so equal values hash alike.
        return kind.GetHashCode() * 397 ^ length.GetHashCode();
    }

    public static bool operator ==(MinWidthValue left, MinWidthValue right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(MinWidthValue left, MinWidthValue right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Negative lengths are rejected. So is a length whose aash() is false while aasi() is zero.
    /// </summary>
    public static MinWidthValue FromLength(CssLength2 length)
    {
        if (length.aass())
        {
            throw new ArgumentOutOfRangeException("length", "Negative values make the declaration invalid.");
        }

        if (!length.aash() && length.aasi() == 0)
        {
            throw new ArgumentOutOfRangeException("length");
        }

        return new MinWidthValue(length);
    }
}
