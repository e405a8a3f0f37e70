/*
 * Represents an element of the prime field with modulus Order, holding its value as a uint[] in
 * Words and computing through FieldMath2, ModularMath and BitVectorOps. Every arithmetic method
 * takes a fresh buffer from BitVectorOps.bvox(), writes the result into it and wraps it in a new
 * element, so operands stay unchanged. Binary operations need the other operand to be a
 * FieldElement7 as well. Equality and hashing both rest on Words.
 */
using System;
using System.Security.Cryptography;

internal sealed class FieldElement7: FieldElementBase2
{
    /// <summary>
    /// The uint[] constructor shares this array without copying it, and no operation here writes
    /// into the Words of an existing element.
    /// </summary>
    protected internal readonly uint[] Words;
    public FieldElement7(BigNumber2 value)
    {
    // Throws ArgumentException when value is null, when anwl() is negative, or when anwc(Order) is
    // not negative.
    if(value == null || value.anwl() < 0 ||value.anwc(Order) >= 0) { throw new System.ArgumentException( StringPool.Lookup( -188354782), StringPool.Lookup( -188354800)); }
    Words = FieldMath2.Reduce(value);
    }

    public FieldElement7()
    {
        Words = BitVectorOps.bvox();
    }

    /// <summary>
    /// Takes the array as it is, so the caller must not change it afterwards.
    /// </summary>
    protected internal FieldElement7(uint[] words)
    {
        Words = words;
    }

    public static readonly BigNumber2 Order = new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup( -188344496)));

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsZero()
    {
        return BitVectorOps.bvoy(Words);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsOne()
    {
        return BitVectorOps.bvox(Words);
    }

    public override bool IsOdd()
    {
        return BitVectorOps.bvox(Words, 0) == 1u;
    }

    public override BigNumber2 ToBigInteger()
    {
        return BitVectorOps.bvpb(Words);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Name()
    {
        return StringPool.Lookup( -188354587);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int BitLength()
    {
        // Depends only on Order, so every element reports the same length whatever its value.
        return Order.anwa();
    }

    public override FieldElement2 Add(FieldElement2 other)
    {
        uint[] result = BitVectorOps.bvox();
        // The cast throws InvalidCastException when other is a different FieldElement2 subtype;
        // Subtract, Multiply and Divide behave the same way.
        FieldMath2.AddMod(this.Words, ((FieldElement7) other).Words, result);
        return new FieldElement7(result);
    }

    public override FieldElement2 Square()
    {
        uint[] result = BitVectorOps.bvox();
        FieldMath2.AddModInPlace(this.Words, result);
        return new FieldElement7(result);
    }

    public override FieldElement2 Subtract(FieldElement2 other)
    {
        uint[] result = BitVectorOps.bvox();
        FieldMath2.SubModChecked(this.Words, ((FieldElement7) other).Words, result);
        return new FieldElement7(result);
    }

    public override FieldElement2 Multiply(FieldElement2 other)
    {
        uint[] result = BitVectorOps.bvox();
        FieldMath2.MultiplyMod(this.Words, ((FieldElement7) other).Words, result);
        return new FieldElement7(result);
    }

    public override FieldElement2 Divide(FieldElement2 other)
    {
        uint[] result = BitVectorOps.bvox();
        // result first holds the inverse of other's words. It is then multiplied in place by this
        // and ends up holding the quotient.
        ModularMath.ModularInverse(FieldMath2.amiz, ((FieldElement7) other).Words, result);
        FieldMath2.MultiplyMod(result, this.Words, result);
        return new FieldElement7(result);
    }

    public override FieldElement2 Cube()
    {
        uint[] result = BitVectorOps.bvox();
        FieldMath2.NegateMod(this.Words, result);
        return new FieldElement7(result);
    }

    public override FieldElement2 Double()
    {
        uint[] result = BitVectorOps.bvox();
        FieldMath2.SquareMod(this.Words, result);
        return new FieldElement7(result);
    }

    public override FieldElement2 Power()
    {
        uint[] result = BitVectorOps.bvox();
        ModularMath.ModularInverse(FieldMath2.amiz, this.Words, result);
        return new FieldElement7(result);
    }

    public override FieldElement2 Sqrt()
    {
        uint[] root;
        uint[] x1 = this.Words;
        // Zero and one, tested as in IsZero and IsOne, are their own roots, so this is returned
        // without computing anything.
        if (BitVectorOps.bvoy(x1) || BitVectorOps.bvox(x1))
        {
            return this;
        }
        // Each xN below holds x raised to 2^N − 1. For example, x2 = x²·x = x³, x3 = x2²·x = x⁷,
        // and x7 = x4 squared three times, times x3 = x^(15·8+7) = x^127.
        uint[] x3;
        uint[] x2 = BitVectorOps.bvox();
        FieldMath2.SquareMod(x1, x2);
        FieldMath2.MultiplyMod(x2, x1, x2);
        x3 = BitVectorOps.bvox();
        FieldMath2.SquareMod(x2, x3);
        FieldMath2.MultiplyMod(x3, x1, x3);
        uint[] x7;
        uint[] x14;
        uint[] x31;
        uint[] x62;
        uint[] x4 = BitVectorOps.bvox();
        FieldMath2.SquareMod(x3, x4);
        FieldMath2.MultiplyMod(x4, x1, x4);
        x7 = BitVectorOps.bvox();
        FieldMath2.SquareRepeated(x4, 3, x7);
        FieldMath2.MultiplyMod(x7, x3, x7);
        // Buffers are reused once their value has last been read. x4 becomes x14; x7, x14, x31 and
        // x62 become x17, x62, x124 and x127; later x2 becomes check. Reordering steps would
        // overwrite a value that is still needed.
        x14 = x4;
        FieldMath2.SquareRepeated(x7, 7, x14);
        FieldMath2.MultiplyMod(x14, x7, x14);
        uint[] x17 = x7;
        FieldMath2.SquareRepeated(x14, 3, x17);
        FieldMath2.MultiplyMod(x17, x3, x17);
        x31 = BitVectorOps.bvox();
        FieldMath2.SquareRepeated(x17, 14, x31);
        FieldMath2.MultiplyMod(x31, x14, x31);
        x62 = x14;
        FieldMath2.SquareRepeated(x31, 31, x62);
        FieldMath2.MultiplyMod(x62, x31, x62);
        uint[] x124 = x31;
        FieldMath2.SquareRepeated(x62, 62, x124);
        FieldMath2.MultiplyMod(x124, x62, x124);
        uint[] x127 = x62;
        FieldMath2.SquareRepeated(x124, 3, x127);
        FieldMath2.MultiplyMod(x127, x3, x127);
        root = x127;
        FieldMath2.SquareRepeated(root, 18, root);
        FieldMath2.MultiplyMod(root, x17, root);
        FieldMath2.SquareRepeated(root, 2, root);
        FieldMath2.MultiplyMod(root, x1, root);
        FieldMath2.SquareRepeated(root, 3, root);
        FieldMath2.MultiplyMod(root, x2, root);
        FieldMath2.SquareRepeated(root, 6, root);
        FieldMath2.MultiplyMod(root, x3, root);
        FieldMath2.SquareRepeated(root, 2, root);
        FieldMath2.MultiplyMod(root, x1, root);
        // The candidate is squared and compared with the input. When they differ, the element has
        // no square root and null is returned.
        uint[] check = x2;
        FieldMath2.SquareMod(root, check);
        if (!BitVectorOps.bvoz(x1, check))
        {
            return null;
        }
        return new FieldElement7(root);
    }

    public override bool Equals(object other)
    {
        // An object that isn't a FieldElement7 becomes null through the as cast and so compares
        // unequal.
        return IsSameAs(other as FieldElement7);
    }

    public override bool IsEqualTo(FieldElement2 other)
    {
        return IsSameAs(other as FieldElement7);
    }

    public bool IsSameAs(FieldElement7 other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }
        if (other == null)
        {
            return false;
        }
        return BitVectorOps.bvoz(Words, other.Words);
    }

    public override int GetHashCode()
    {
        // Equal Words give equal hashes, matching IsSameAs; Order is the same for every instance.
        return Order.GetHashCode() ^ ByteUtil.mha(Words, 0, 5);
    }
}
