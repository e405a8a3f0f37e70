/*
 * Represents an element of a binary field of degree 131 as an array of 64-bit words, and carries
 * out its arithmetic through BinaryFieldMath2 and ArrayOps3. Each operation allocates a fresh
 * result array and wraps it in a new instance, except Half, and SquareTimes with a count below 1,
 * which return this. Operands are cast to Gf2mFieldElement, so elements of another class make the
 * cast throw. The fused methods build an unreduced sum of products in a 5-word buffer and reduce
 * it once at the end.
 */
using System;

internal sealed class Gf2mFieldElement : FieldElementBase
{
    /// <summary>
    /// The protected constructor stores the given array itself, so the caller must not change it
    /// afterwards.
    /// </summary>
    protected internal readonly ulong[] Words;

    public Gf2mFieldElement(BigNumber2 value)
    {
        // Only non-negative values of at most 131 bits are accepted; null or anything else raises
        // ArgumentException before decoding.
        if (value == null || value.GetSign() < 0 || value.GetBitLength() > 131)
        {
            throw new ArgumentException(StringPool.Lookup(-188358614), StringPool.Lookup(-188358626));
        }
        Words = BinaryFieldMath2.Decode(value);
    }

    public Gf2mFieldElement()
    {
        Words = ArrayOps3.Create();
    }

    protected internal Gf2mFieldElement(ulong[] words)
    {
        Words = words;
    }

    public override bool IsOne()
    {
        return ArrayOps3.IsOne(Words);
    }

    public override bool IsZero()
    {
        return ArrayOps3.IsZero(Words);
    }

    public override bool IsOdd()
    {
        // Only the lowest bit of the first word is tested.
        return (Words[0] & 1ul) != 0ul;
    }

    public override BigNumber2 Value()
    {
        return ArrayOps3.ToBigNumber(Words);
    }

    public override string Text()
    {
        return StringPool.Lookup(-188358429);
    }

    public override int BitLength()
    {
        return 131;
    }

    public override FieldElement2 Add(FieldElement2 other)
    {
        ulong[] result = ArrayOps3.Create();
        BinaryFieldMath2.XorTriple(Words, ((Gf2mFieldElement)other).Words, result);
        return new Gf2mFieldElement(result);
    }

    public override FieldElement2 Inverse()
    {
        ulong[] result = ArrayOps3.Create();
        BinaryFieldMath2.SetOne(Words, result);
        return new Gf2mFieldElement(result);
    }

    /// <summary>
    /// Returns exactly what Add returns for the same operand.
    /// </summary>
    public override FieldElement2 Subtract(FieldElement2 other)
    {
        return Add(other);
    }

    public override FieldElement2 Multiply(FieldElement2 other)
    {
        ulong[] result = ArrayOps3.Create();
        BinaryFieldMath2.MultiplyElements(Words, ((Gf2mFieldElement)other).Words, result);
        return new Gf2mFieldElement(result);
    }

    public override FieldElement2 MulAdd(FieldElement2 first, FieldElement2 second, FieldElement2 third)
    {
        return MulSub(first, second, third);
    }

    public override FieldElement2 MulSub(FieldElement2 first, FieldElement2 second, FieldElement2 third)
    {
        ulong[] own = Words;
        ulong[] firstWords = ((Gf2mFieldElement)first).Words;
        ulong[] secondWords = ((Gf2mFieldElement)second).Words;
        ulong[] thirdWords = ((Gf2mFieldElement)third).Words;
        ulong[] extended = ShiftOps.Allocate(5);
        // Both products accumulate in the same extended buffer before a single reduction. MulAdd
        // delegates here, so it gives the same result.
        BinaryFieldMath2.MultiplyThenXor(own, firstWords, extended);
        BinaryFieldMath2.MultiplyThenXor(secondWords, thirdWords, extended);
        ulong[] result = ArrayOps3.Create();
        BinaryFieldMath2.ReduceFieldElement(extended, result);
        return new Gf2mFieldElement(result);
    }

    public override FieldElement2 Divide(FieldElement2 divisor)
    {
        return Multiply(divisor.Square());
    }

    public override FieldElement2 Half()
    {
        return this;
    }

    public override FieldElement2 Double()
    {
        ulong[] result = ArrayOps3.Create();
        BinaryFieldMath2.SquareElement(Words, result);
        return new Gf2mFieldElement(result);
    }

    public override FieldElement2 MulAddPair(FieldElement2 first, FieldElement2 second)
    {
        return MulSubPair(first, second);
    }

    /// <summary>
    /// Writes SquareAndMultiply of this element into the extended buffer, accumulates first with
    /// second there through MultiplyThenXor, then reduces once. MulAddPair delegates here.
    /// </summary>
    public override FieldElement2 MulSubPair(FieldElement2 first, FieldElement2 second)
    {
        ulong[] own = Words;
        ulong[] firstWords = ((Gf2mFieldElement)first).Words;
        ulong[] secondWords = ((Gf2mFieldElement)second).Words;
        ulong[] extended = ShiftOps.Allocate(5);
        BinaryFieldMath2.SquareAndMultiply(own, extended);
        BinaryFieldMath2.MultiplyThenXor(firstWords, secondWords, extended);
        ulong[] result = ArrayOps3.Create();
        BinaryFieldMath2.ReduceFieldElement(extended, result);
        return new Gf2mFieldElement(result);
    }

    /// <summary>
    /// A count below 1 returns this instance rather than a copy. Larger counts go to
    /// SquareRepeatedly in one call.
    /// </summary>
    public override FieldElement2 SquareTimes(int count)
    {
        if (count < 1)
        {
            return this;
        }
        ulong[] result = ArrayOps3.Create();
        BinaryFieldMath2.SquareRepeatedly(Words, count, result);
        return new Gf2mFieldElement(result);
    }

    public override FieldElement2 SquareRoot()
    {
        ulong[] result = ArrayOps3.Create();
        BinaryFieldMath2.ChainedSquareMultiply(Words, result);
        return new Gf2mFieldElement(result);
    }

    public override bool HasSquareRoot()
    {
        return true;
    }

    public override int LegendreSymbol()
    {
        return (int)BinaryFieldMath2.ComputeTraceBit(Words);
    }

    public override FieldElement2 Square()
    {
        ulong[] result = ArrayOps3.Create();
        BinaryFieldMath2.Invert(Words, result);
        return new Gf2mFieldElement(result);
    }

    public override FieldElement2 Negate()
    {
        ulong[] result = ArrayOps3.Create();
        BinaryFieldMath2.ProcessBlockWithModulus(Words, result);
        return new Gf2mFieldElement(result);
    }

    public int FirstReductionTerm()
    {
        return 3;
    }

    public int FieldDegree()
    {
        return 131;
    }

    public int SecondReductionTerm()
    {
        return 2;
    }

    public int ThirdReductionTerm()
    {
        return 3;
    }

    public int FourthReductionTerm()
    {
        return 8;
    }

    public override bool Equals(object other)
    {
        return IsEqualTo(other as Gf2mFieldElement);
    }

    public override bool IsSameAs(FieldElement2 other)
    {
        return IsEqualTo(other as Gf2mFieldElement);
    }

    /// <summary>
    /// Reference equality short-circuits the check. Null, which includes an object of another type
    /// passed in through Equals, is unequal. Otherwise the word arrays are compared by
    /// ArrayOps3.AreEqual.
    /// </summary>
    public bool IsEqualTo(Gf2mFieldElement other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }
        if (other == null)
        {
            return false;
        }
        return ArrayOps3.AreEqual(Words, other.Words);
    }

    public override int GetHashCode()
    {
        return 131832 ^ ByteUtil.HashWords(Words, 0, 3);
    }
}
