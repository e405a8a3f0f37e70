/*
 * Represents a value modulo FieldOrder as a word array. Each arithmetic method allocates a fresh
 * array, lets PrimeFieldMath fill it, and wraps it in a new instance, so the operands are left
 * unchanged. Operands are cast to this type, so mixing in another FieldElement type throws
 * InvalidCastException. Equality and hashing go by the word arrays.
 */
using System;

internal sealed class BinaryFieldElement4 : SimpleObjectBase
{
    /// <summary>
    /// The protected constructor stores the caller's array as given, so later writes to that array
    /// change this element.
    /// </summary>
    protected internal readonly uint[] words;

    public BinaryFieldElement4(BigNumber value)
    {
        // The valid range is 0 up to, but not including, FieldOrder; FieldOrder itself is
        // rejected.
        if (value == null || value.GetSign() < 0 || value.CompareTo(FieldOrder) >= 0)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077773616), StringTable2.Lookup(-2077773598));
        }

        this.words = PrimeFieldMath.FromBigNumber(value);
    }

    public BinaryFieldElement4()
    {
        this.words = BigIntArithmetic.Create();
    }

    protected internal BinaryFieldElement4(uint[] words)
    {
        this.words = words;
    }

    /// <summary>
    /// The modulus is parsed as a positive number from hex text held in the string table.
    /// </summary>
    public static readonly BigNumber FieldOrder = new BigNumber(1, NumberParser2.DecodeHex(StringTable2.Lookup(-2077921351)));

    public override bool IsZero()
    {
        return BigIntArithmetic.IsZero(this.words);
    }

    public override bool IsOne()
    {
        return BigIntArithmetic.IsOne(this.words);
    }

    public override bool IsEven()
    {
        return BigIntArithmetic.GetBit(this.words, 0) == 1u;
    }

    public override BigNumber GetNumber()
    {
        return BigIntArithmetic.ToBigNumber(this.words);
    }

    public override string ToHexText()
    {
        return StringTable2.Lookup(-2077773025);
    }

    /// <summary>
    /// The length is the modulus's bit length, not this value's.
    /// </summary>
    public override int GetBitLength()
    {
        return FieldOrder.GetBitLength();
    }

    public override FieldElement Add(FieldElement b)
    {
        uint[] z = BigIntArithmetic.Create();
        PrimeFieldMath.Add(this.words, ((BinaryFieldElement4)b).words, z);

        return new BinaryFieldElement4(z);
    }

    public override FieldElement Negate()
    {
        uint[] z = BigIntArithmetic.Create();
        PrimeFieldMath.AddOne(this.words, z);

        return new BinaryFieldElement4(z);
    }

    public override FieldElement Subtract(FieldElement b)
    {
        uint[] z = BigIntArithmetic.Create();
        PrimeFieldMath.Subtract(this.words, ((BinaryFieldElement4)b).words, z);

        return new BinaryFieldElement4(z);
    }

    public override FieldElement Multiply(FieldElement b)
    {
        uint[] z = BigIntArithmetic.Create();
        PrimeFieldMath.Multiply(this.words, ((BinaryFieldElement4)b).words, z);

        return new BinaryFieldElement4(z);
    }

    public override FieldElement Divide(FieldElement b)
    {
        uint[] z = BigIntArithmetic.Create();
        // z takes the inverse of b and is then both input and output of the multiply by this
        // value.
        PrimeFieldMath.Invert(((BinaryFieldElement4)b).words, z);
        PrimeFieldMath.Multiply(z, this.words, z);

        return new BinaryFieldElement4(z);
    }

    public override FieldElement Square()
    {
        uint[] z = BigIntArithmetic.Create();
        PrimeFieldMath.Negate(this.words, z);

        return new BinaryFieldElement4(z);
    }

    public override FieldElement Increment()
    {
        uint[] z = BigIntArithmetic.Create();
        PrimeFieldMath.Square(this.words, z);

        return new BinaryFieldElement4(z);
    }

    public override FieldElement Invert()
    {
        uint[] z = BigIntArithmetic.Create();
        PrimeFieldMath.Invert(this.words, z);

        return new BinaryFieldElement4(z);
    }

    public override FieldElement Halve()
    {
        uint[] x = this.words;
        // Zero and one come back unchanged, because each equals its own square.
        if (BigIntArithmetic.IsZero(x) || BigIntArithmetic.IsOne(x))
        {
            return this;
        }

        // An addition chain of squarings and multiplies raises x to a fixed power. Arrays are
        // reused once their value is spent: a1 reuses x2, x8 reuses x4, t3 reuses t2, and z reuses
        // t1.
        uint[] x2 = BigIntArithmetic.Create();
        PrimeFieldMath.Square(x, x2);
        PrimeFieldMath.Multiply(x2, x, x2);
        uint[] x4;
        uint[] t1 = BigIntArithmetic.Create();
        PrimeFieldMath.SquareN(x2, 2, t1);
        PrimeFieldMath.Multiply(t1, x2, t1);
        x4 = BigIntArithmetic.Create();
        PrimeFieldMath.SquareN(t1, 2, x4);
        PrimeFieldMath.Multiply(x4, x2, x4);
        uint[] a1 = x2;
        PrimeFieldMath.SquareN(x4, 6, a1);
        PrimeFieldMath.Multiply(a1, x4, a1);
        uint[] t2 = BigIntArithmetic.Create();
        PrimeFieldMath.SquareN(a1, 12, t2);
        PrimeFieldMath.Multiply(t2, a1, t2);
        uint[] a3 = a1;
        PrimeFieldMath.SquareN(t2, 6, a3);
        PrimeFieldMath.Multiply(a3, x4, a3);
        uint[] x8 = x4;
        PrimeFieldMath.Square(a3, x8);
        PrimeFieldMath.Multiply(x8, x, x8);
        uint[] t3 = t2;
        PrimeFieldMath.SquareN(x8, 31, t3);
        // z2_127 shares a3's array and keeps the product, while t3 keeps the shifted value for the
        // next steps.
        uint[] z2_127 = a3;
        PrimeFieldMath.Multiply(t3, x8, z2_127);

        PrimeFieldMath.SquareN(t3, 32, t3);
        PrimeFieldMath.Multiply(t3, z2_127, t3);
        PrimeFieldMath.SquareN(t3, 62, t3);
        PrimeFieldMath.Multiply(t3, z2_127, t3);

        PrimeFieldMath.SquareN(t3, 4, t3);
        // t1 still holds its early intermediate here; it is overwritten only when reused as z
        // below, so moving that reuse earlier would break this step.
        PrimeFieldMath.Multiply(t3, t1, t3);
        PrimeFieldMath.SquareN(t3, 32, t3);
        PrimeFieldMath.Multiply(t3, x, t3);
        PrimeFieldMath.SquareN(t3, 62, t3);

        uint[] z = t1;
        PrimeFieldMath.Square(t3, z);

        // The candidate is kept only if its square equals the input; otherwise null is returned.
        if (!BigIntArithmetic.Equal(x, z))
        {
            return null;
        }

        return new BinaryFieldElement4(t3);
    }

    public override bool Equals(object other)
    {
        return this.IsEqualTo(other as BinaryFieldElement4);
    }

    public override bool EqualsValue(FieldElement other)
    {
        return this.IsEqualTo(other as BinaryFieldElement4);
    }

    public bool IsEqualTo(BinaryFieldElement4 other)
    {
        // The same reference counts as equal, and null counts as unequal. Equals(object) also gets
        // null from the cast for any other type.
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (null == other)
        {
            return false;
        }

        return BigIntArithmetic.Equal(this.words, other.words);
    }

    public override int GetHashCode()
    {
        // Mixes the modulus hash with a hash over words 0 to 7.
        return FieldOrder.GetHashCode() ^ ByteArrayHelper.ComputeHashCode(this.words, 0, 8);
    }
}
