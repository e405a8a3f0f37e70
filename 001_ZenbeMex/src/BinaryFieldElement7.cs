/*
 * Represents a field element whose value is kept as an array of 32-bit words in Bits. Each
 * arithmetic method allocates a fresh word array with BitVectorOps.Create, lets FieldArithmetic6
 * write the result into it, and wraps that array in a new instance, so the operands' arrays are
 * only read. Values enter through the BigNumber constructor, which range-checks against the shared
 * Modulus, or through the protected array constructor, which takes the array as given. Binary
 * methods cast their operand to BinaryFieldElement7, so an operand of another FieldElement type
 * throws InvalidCastException.
 */
using ZenbeMex;

internal sealed class BinaryFieldElement7 : SimpleObjectBase
{
    /// <summary>
    /// Holds the words produced by FieldArithmetic6.FromBigNumber or written by FieldArithmetic6.
    /// Equality compares this array, and GetHashCode hashes it together with Modulus's hash.
    /// </summary>
    protected internal readonly uint[] Bits;

    public BinaryFieldElement7(BigNumber value)
    {
        // Accepts only 0 <= value < Modulus. A null, negative or too-large value throws
        // ArgumentException before any conversion happens.
        if (value == null || value.GetSign() < 0 || value.CompareTo(Modulus) >= 0)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077772932), StringTable2.Lookup(-2077772914));
        }
        Bits = FieldArithmetic6.FromBigNumber(value);
    }

    public BinaryFieldElement7()
    {
        Bits = BitVectorOps.Create();
    }

    /// <summary>
    /// Stores the caller's array itself rather than a copy, so the caller must not change the array
    /// afterwards. The arithmetic methods below only pass arrays they have just filled.
    /// </summary>
    protected internal BinaryFieldElement7(uint[] bits)
    {
        Bits = bits;
    }

    /// <summary>
    /// Positive BigNumber (sign 1) parsed from a hex string in the string table. All instances
    /// share it for range checks, GetDegree and hashing.
    /// </summary>
    public static readonly BigNumber Modulus = new BigNumber(1, NumberParser2.ParseHex(StringTable2.Lookup(-2077946126)));

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsZero()
    {
        return BitVectorOps.IsZero(Bits);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsOne()
    {
        return BitVectorOps.IsOne(Bits);
    }

    public override bool IsOdd()
    {
        // Reads bit 0, the lowest-order bit of the stored value.
        return BitVectorOps.GetBit(Bits, 0) == 1u;
    }

    public override BigNumber GetFieldPolynomial()
    {
        return BitVectorOps.ToBigNumber(Bits);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Notation()
    {
        return StringTable2.Lookup(-2077772869);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetDegree()
    {
        // The degree is the bit length of Modulus, the same for every element, not the bit length
        // of this element's value.
        return Modulus.GetBitLength();
    }

    public override FieldElement Add(FieldElement other)
    {
        uint[] result = BitVectorOps.Create();
        FieldArithmetic6.Add(Bits, ((BinaryFieldElement7)other).Bits, result);
        return new BinaryFieldElement7(result);
    }

    public override FieldElement Square()
    {
        uint[] result = BitVectorOps.Create();
        FieldArithmetic6.AddOne(Bits, result);
        return new BinaryFieldElement7(result);
    }

    public override FieldElement Subtract(FieldElement other)
    {
        uint[] result = BitVectorOps.Create();
        FieldArithmetic6.Subtract(Bits, ((BinaryFieldElement7)other).Bits, result);
        return new BinaryFieldElement7(result);
    }

    public override FieldElement Multiply(FieldElement other)
    {
        uint[] result = BitVectorOps.Create();
        FieldArithmetic6.Multiply(Bits, ((BinaryFieldElement7)other).Bits, result);
        return new BinaryFieldElement7(result);
    }

    public override FieldElement Divide(FieldElement other)
    {
        uint[] result = BitVectorOps.Create();
        // Divides by inverting the divisor into result and then multiplying in place, with result
        // as both input and output. The dividend's Bits are only read.
        FieldArithmetic6.Invert(((BinaryFieldElement7)other).Bits, result);
        FieldArithmetic6.Multiply(result, Bits, result);
        return new BinaryFieldElement7(result);
    }

    public override FieldElement Cube()
    {
        uint[] result = BitVectorOps.Create();
        FieldArithmetic6.Negate(Bits, result);
        return new BinaryFieldElement7(result);
    }

    public override FieldElement Inverse()
    {
        uint[] result = BitVectorOps.Create();
        FieldArithmetic6.Square(Bits, result);
        return new BinaryFieldElement7(result);
    }

    public override FieldElement Double()
    {
        uint[] result = BitVectorOps.Create();
        FieldArithmetic6.Invert(Bits, result);
        return new BinaryFieldElement7(result);
    }

    public override FieldElement SquareRoot()
    {
        uint[] x1 = Bits;
        // Zero and one are their own square roots, so they return this without running the
        // exponent chain.
        if (BitVectorOps.IsZero(x1) || BitVectorOps.IsOne(x1))
        {
            return this;
        }

        // The chain builds x^(2^n - 1) for n = 2, 4, ..., 128 by squaring the previous power n/2
        // times and multiplying by it. For example, x2 = x^2 * x = x^3 = x^(2^2-1), and x4 =
        // x2^(2^2) * x2 = x^15.
        uint[] x2 = BitVectorOps.Create();
        FieldArithmetic6.Square(x1, x2);
        FieldArithmetic6.Multiply(x2, x1, x2);
        uint[] x4 = BitVectorOps.Create();
        FieldArithmetic6.SquareN(x2, 2, x4);
        FieldArithmetic6.Multiply(x4, x2, x4);

        // From here each new power is written into the array of a power that is no longer read.
        // Only the two arrays first named x2 and x4 serve as scratch; the variable names track
        // which exponent each array currently holds.
        uint[] x8 = x2;
        FieldArithmetic6.SquareN(x4, 4, x8);
        FieldArithmetic6.Multiply(x8, x4, x8);

        uint[] x16 = x4;
        FieldArithmetic6.SquareN(x8, 8, x16);
        FieldArithmetic6.Multiply(x16, x8, x16);

        uint[] x32 = x8;
        FieldArithmetic6.SquareN(x16, 16, x32);
        FieldArithmetic6.Multiply(x32, x16, x32);

        uint[] x64 = x16;
        FieldArithmetic6.SquareN(x32, 32, x64);
        FieldArithmetic6.Multiply(x64, x32, x64);

        uint[] x128 = x32;
        FieldArithmetic6.SquareN(x64, 64, x128);
        FieldArithmetic6.Multiply(x128, x64, x128);

        // x129 = x128^2 * x = x^(2^129 - 1).
        uint[] x129 = x64;
        FieldArithmetic6.Square(x128, x129);
        FieldArithmetic6.Multiply(x129, x1, x129);

        uint[] root = x129;
        // Squaring 29 more times in place gives root = x^((2^129 - 1) * 2^29).
        FieldArithmetic6.SquareN(root, 29, root);

        uint[] check = x128;
        // The candidate is accepted only if its square equals the input; otherwise the method
        // returns null, so callers must expect null for values that have no root.
        FieldArithmetic6.Square(root, check);

        if (!BitVectorOps.Equal(x1, check))
        {
            return null;
        }

        return new BinaryFieldElement7(root);
    }

    public override bool Equals(object obj)
    {
        // Any object that is not a BinaryFieldElement7 becomes null through as and compares
        // unequal.
        return ValueEquals(obj as BinaryFieldElement7);
    }

    public override bool IsEqualTo(FieldElement other)
    {
        return ValueEquals(other as BinaryFieldElement7);
    }

    public bool ValueEquals(BinaryFieldElement7 other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (other == null)
        {
            return false;
        }

        // Only the word arrays are compared, because Modulus is the same static value for every
        // instance.
        return BitVectorOps.Equal(Bits, other.Bits);
    }

    public override int GetHashCode()
    {
        return Modulus.GetHashCode() ^ ByteArrayHelper.ComputeHash(Bits, 0, 5);
    }
}
