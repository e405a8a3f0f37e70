/*
 * Holds a numerator and a denominator as unsigned 16-bit values behind locked getters and setters,
 * built from two values or from four bytes. Equality and hashing use the two raw values without
 * reducing, so 1/2 and 2/4 differ.
 */
using System;

[Configuration(FormatKind.OptIn)]
internal sealed class UShortFraction : ICloneable
{
    /// <summary>
    /// Byte offsets into the four-byte array: numerator at 0, denominator at 2.
    /// </summary>
    private readonly int low = 0;
    private readonly int high = 2;

    private readonly object cloneLock = new object();

    [Serialized]
    private ushort denominator;
    [Serialized]
    private ushort numerator;

    [DefaultConstructor]
    public UShortFraction(ushort low = 0, ushort high = 0)
    {
        this.SetNumerator(low);
        this.SetDenominator(high);
    }

    public UShortFraction(byte[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        if (value.Length != 4)
        {
            throw new ArgumentOutOfRangeException("value", "Value must have " + 4.ToString() + " length");
        }

        // BitConverter reads in the machine's byte order, so bytes 01 00 02 00 give 1/2 on a
        // little-endian machine.
        this.SetNumerator(BitConverter.ToUInt16(value, this.low));
        this.SetDenominator(BitConverter.ToUInt16(value, this.high));
    }

    public static readonly UShortFraction Zero = new UShortFraction(0, 0);

    public static readonly UShortFraction One = new UShortFraction(1, 1);

    public float GetRatio()
    {
        lock (this.cloneLock)
        {
            // Equal parts return 1 directly, which also makes 0/0 yield 1 rather than NaN.
            if (numerator == denominator)
            {
                return 1;
            }

            // A zero denominator with a non-zero numerator gives positive infinity under float
            // division.
            return numerator / (float)denominator;
        }
    }

    public ushort GetDenominator()
    {
        lock (this.cloneLock)
        {
            return denominator;
        }
    }

    public void SetDenominator(ushort value)
    {
        lock (this.cloneLock)
        {
            this.denominator = value;
        }
    }

    public ushort GetNumerator()
    {
        lock (this.cloneLock)
        {
            return numerator;
        }
    }

    public void SetNumerator(ushort value)
    {
        lock (this.cloneLock)
        {
            this.numerator = value;
        }
    }

    public static bool operator ==(UShortFraction p, UShortFraction q)
    {
        // Two nulls are equal, and one null against a non-null is not; otherwise both fields must
        // match.
        if ((object)p == null)
        {
            return (object)q == null;
        }

        if ((object)q == null)
        {
            return (object)p == null;
        }

        return p.IsEqualTo(q);
    }

    public static bool operator !=(UShortFraction p, UShortFraction q)
    {
        return !(p == q);
    }

    public override bool Equals(object obj)
    {
        return obj is UShortFraction && this.IsEqualTo((UShortFraction) obj);
    }

    public bool IsEqualTo(UShortFraction p)
    {
        return numerator == p.numerator && denominator == p.denominator;
    }

    public override int GetHashCode()
    {
        // Combines both fields, so equal fractions, which have equal fields, hash alike.
        return ((391 + numerator.GetHashCode()) * 23) + denominator.GetHashCode();
    }

    public UShortFraction Copy()
    {
        return new UShortFraction(numerator, denominator);
    }

    public byte[] Serialize()
    {
        // Packs the numerator before the denominator.
        return BinaryPacker.PackBytes(new object[] {numerator, denominator});
    }

    object ICloneable.Clone()
    {
        return this.Copy();
    }
}
