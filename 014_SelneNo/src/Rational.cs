/*
 * Holds a fraction as two ushort parts, with value equality, a float conversion and byte packing.
 * Json.NET serializes only the two fields marked JsonProperty and rebuilds the object through the
 * JsonConstructor. Getters, setters and ToSingle lock a per-instance object, while equality,
 * hashing and Copy read the fields directly.
 */
using System;

using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class Rational : ICloneable
{
    /// <summary>
    /// Field initializers run before any constructor body, so the byte constructor sees offsets 0
    /// and 2. It takes the numerator from bytes 0-1 and the denominator from bytes 2-3, in
    /// BitConverter's machine byte order.
    /// </summary>
    private readonly int numeratorOffset;

    [JsonProperty]
    private ushort denominator;

    [JsonProperty]
    private ushort numerator;
    private readonly int denominatorOffset = 2;
    private readonly object syncRoot = new object();

    /// <summary>
    /// Empty is 0/0 and One is 1/1. Both are shared, and the Set methods change them in place.
    /// </summary>
    public static readonly Rational Empty = new Rational();

    public static readonly Rational One = new Rational(1, 1);

    [JsonConstructor]
    public Rational(ushort numerator = 0, ushort denominator = 0)
    {
        SetNumerator(numerator);
        SetDenominator(denominator);
    }

    public Rational(byte[] buffer)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312877965));
        }

        if (buffer.Length != 4)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312877952), StringDecoder.DecodeString(312877975) + 4.ToString() + StringDecoder.DecodeString(312537278));
        }

        SetNumerator(BitConverter.ToUInt16(buffer, numeratorOffset));
        SetDenominator(BitConverter.ToUInt16(buffer, denominatorOffset));
    }

    public float ToSingle()
    {
        lock (syncRoot)
        {
            // Equal parts return 1 directly, which also covers 0/0; that case would otherwise
            // divide to NaN. A nonzero numerator over 0 gives positive infinity.
            if (numerator == denominator)
            {
                return 1f;
            }

            return (float)numerator / (float)denominator;
        }
    }

    public ushort GetDenominator()
    {
        lock (syncRoot)
        {
            return denominator;
        }
    }

    public void SetDenominator(ushort value)
    {
        lock (syncRoot)
        {
            denominator = value;
        }
    }

    public ushort GetNumerator()
    {
        lock (syncRoot)
        {
            return numerator;
        }
    }

    public void SetNumerator(ushort value)
    {
        lock (syncRoot)
        {
            numerator = value;
        }
    }

    public static bool operator ==(Rational left, Rational right)
    {
        if ((object)left == null)
        {
            return (object)right == null;
        }

        if ((object)right == null)
        {
            return false;
        }

        return left.ValueEquals(right);
    }

    public static bool operator !=(Rational left, Rational right)
    {
        return !(left == right);
    }

    public override bool Equals(object obj)
    {
        if (obj is Rational)
        {
            return ValueEquals((Rational)obj);
        }

        return false;
    }

    public bool ValueEquals(Rational other)
    {
        // The comparison is part by part, not by reduced value, so 1/2 and 2/4 are unequal.
        if (numerator == other.numerator)
        {
            return denominator == other.denominator;
        }

        return false;
    }

    public override int GetHashCode()
    {
        // A ushort hashes to its own value, so 1/1 gives (391 + 1) * 23 + 1 = 9017.
        int hash = 391;
        return (hash + numerator.GetHashCode()) * 23 + denominator.GetHashCode();
    }

    public Rational Copy()
    {
        return new Rational(numerator, denominator);
    }

    public byte[] ToBytes()
    {
        // Packs the numerator first, then the denominator.
        return BinaryPacker.PackToBytes(new object[] { numerator, denominator });
    }

    object ICloneable.Clone()
    {
        return Copy();
    }
}
