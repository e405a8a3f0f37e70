/*
 * Represents an element modulo the fixed Modulus as an array of uint words. Add through Square
 * each allocate a result array with ArrayOps3.qjf(), fill it through ArrayOps2 or ModularMath
 * routines, and wrap it in a new instance. Every binary operation casts its argument, so operands
 * must be FieldElement5 instances. Negate chains many of these calls over reused buffers, and
 * equality and hashing work on the words.
 */
using System;

internal sealed class FieldElement5
    : FieldElementBase2
{
    protected internal readonly uint[] Words;

    public FieldElement5(BigNumber2 value)
    {
        // Rejects null, a value whose anwl() is negative, and a value whose anwc comparison
        // against Modulus returns zero or more; only values that pass all three checks reach the
        // word conversion.
        if (value == null || value.anwl() < 0 || value.anwc(Modulus) >= 0)
            throw new ArgumentException(StringPool.Lookup(-188354576), StringPool.Lookup(-188354650));

        this.Words = ArrayOps2.byqs(value);
    }

    public FieldElement5()
    {
        this.Words = ArrayOps3.qjf();
    }

    protected internal FieldElement5(uint[] words)
    {
        // Keeps the given array itself without copying it, so callers pass a freshly filled result
        // array that nothing else writes to.
        this.Words = words;
    }
    public static readonly BigNumber2 Modulus = new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188322980)));

    public override bool IsZero()
    {
        return ArrayOps3.qjg(Words);
    }

    public override bool IsOne()
    {
        return ArrayOps3.qjf(Words);
    }

    public override bool IsOdd()
    {
        return ArrayOps3.qjf(Words, 0) == 1u;
    }

    public override BigNumber2 Value()
    {
        return ArrayOps3.qjh(Words);
    }

    public override string Text()
    {
        return StringPool.Lookup(-188354645);
    }

    public override int BitLength()
    {
        // Reports Modulus's anwa(), not anything derived from this element's words, so every
        // instance gives the same answer.
        return Modulus.anwa();
    }

    public override FieldElement2 Add(FieldElement2 b)
    {
        uint[] z = ArrayOps3.qjf();
        // Casting b throws InvalidCastException when b is another FieldElement2 subtype; the same
        // holds for Subtract, Multiply and Divide.
        ArrayOps2.byqs(Words, ((FieldElement5)b).Words, z);
        return new FieldElement5(z);
    }

    public override FieldElement2 Inverse()
    {
        uint[] z = ArrayOps3.qjf();
        ArrayOps2.byqs(Words, z);
        return new FieldElement5(z);
    }

    public override FieldElement2 Subtract(FieldElement2 b)
    {
        uint[] z = ArrayOps3.qjf();
        ArrayOps2.byqw(Words, ((FieldElement5)b).Words, z);
        return new FieldElement5(z);
    }

    public override FieldElement2 Multiply(FieldElement2 b)
    {
        uint[] z = ArrayOps3.qjf();
        ArrayOps2.byqu(Words, ((FieldElement5)b).Words, z);
        return new FieldElement5(z);
    }

    public override FieldElement2 Divide(FieldElement2 b)
    {
        uint[] z = ArrayOps3.qjf();
        // z first receives the result computed from the divisor's words; then byqu combines it
        // with this element's words, with z passed as both input and output.
        ModularMath.ModularInverse(ArrayOps2.byqp, ((FieldElement5)b).Words, z);
        ArrayOps2.byqu(z, Words, z);
        return new FieldElement5(z);
    }

    public override FieldElement2 Half()
    {
        uint[] z = ArrayOps3.qjf();
        ArrayOps2.byqu(Words, z);
        return new FieldElement5(z);
    }

    public override FieldElement2 Double()
    {
        uint[] z = ArrayOps3.qjf();
        ArrayOps2.byqw(Words, z);
        return new FieldElement5(z);
    }

    public override FieldElement2 Square()
    {
        uint[] z = ArrayOps3.qjf();
        ModularMath.ModularInverse(ArrayOps2.byqp, Words, z);
        return new FieldElement5(z);
    }

    /**
     * return a sqrt root - the routine verifies that the calculation returns the right value - if
     * none exists it returns null.
     */
    public override FieldElement2 Negate()
    {
        uint[] x1 = this.Words;
        // Zero, and any value for which qjf(x1) holds, is returned unchanged before any work is
        // done.
        if (ArrayOps3.qjg(x1) || ArrayOps3.qjf(x1))
            return this;

        uint[] t1 = ArrayOps3.qjf();
        ArrayOps2.byqw(x1, t1);
        ArrayOps2.byqu(t1, x1, t1);

        uint[] t2 = ArrayOps3.qjf();
        ArrayOps2.byqw(t1, t2);
        ArrayOps2.byqu(t2, x1, t2);

        uint[] t3 = ArrayOps3.qjf();
        ArrayOps2.byqs(t2, 3, t3);
        ArrayOps2.byqu(t3, t2, t3);

        // Later temporaries reuse earlier arrays once those are no longer read, so only four
        // arrays are allocated; reordering the steps could overwrite a value that is still needed.
        uint[] t4 = t3;
        ArrayOps2.byqs(t3, 2, t4);
        ArrayOps2.byqu(t4, t1, t4);

        uint[] t5 = t1;
        ArrayOps2.byqs(t4, 8, t5);
        ArrayOps2.byqu(t5, t4, t5);

        uint[] t6 = t4;
        ArrayOps2.byqs(t5, 3, t6);
        ArrayOps2.byqu(t6, t2, t6);

        uint[] t7 = ArrayOps3.qjf();
        ArrayOps2.byqs(t6, 16, t7);
        ArrayOps2.byqu(t7, t5, t7);

        uint[] t8 = t5;
        ArrayOps2.byqs(t7, 35, t8);
        ArrayOps2.byqu(t8, t7, t8);

        uint[] t9 = t7;
        ArrayOps2.byqs(t8, 70, t9);
        ArrayOps2.byqu(t9, t8, t9);

        uint[] t10 = t8;
        ArrayOps2.byqs(t9, 19, t10);
        ArrayOps2.byqu(t10, t6, t10);

        uint[] t11 = t10;
        ArrayOps2.byqs(t11, 20, t11);
        ArrayOps2.byqu(t11, t6, t11);

        ArrayOps2.byqs(t11, 4, t11);
        ArrayOps2.byqu(t11, t2, t11);

        ArrayOps2.byqs(t11, 6, t11);
        ArrayOps2.byqu(t11, t2, t11);

        ArrayOps2.byqw(t11, t11);

        // t12 reuses t2's array, which works only because t2 is last read just above.
        uint[] t12 = t2;
        ArrayOps2.byqw(t11, t12);

        // The candidate is accepted only if passing it through byqw reproduces x1 word for word.
        if (!ArrayOps3.qji(x1, t12))
            return null;

        return new FieldElement5(t11);
    }

    public override bool Equals(object obj)
    {
        return IsSameValue(obj as FieldElement5);
    }

    public override bool IsSameAs(FieldElement2 other)
    {
        return IsSameValue(other as FieldElement5);
    }

    public bool IsSameValue(FieldElement5 other)
    {
        // Reference equality short-circuits. Null gives false, including any non-FieldElement5
        // object passed through Equals. Otherwise qji compares the word arrays.
        if ((object)this == (object)other)
            return true;
        if (null == other)
            return false;
        return ArrayOps3.qji(Words, other.Words);
    }

    public override int GetHashCode()
    {
        // Combines the Modulus hash with a hash of the words taken with arguments 0 and 6, so
        // equal words give equal hashes.
        return Modulus.GetHashCode() ^ ByteUtil.mha(Words, 0, 6);
    }
}
