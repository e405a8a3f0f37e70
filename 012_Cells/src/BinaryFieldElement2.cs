/*
 * Represents an element of a binary field as an array of ulong words and implements each field
 * operation by calling a FieldArithmetic2 helper on those words. Each operation allocates a fresh
 * result array from WordArray.blmg(), has the helper fill it, and wraps it in a new instance. The
 * methods that combine two products first accumulate into a wider buffer from WordArray.blmh() and
 * reduce only once at the end. Operands are cast to BinaryFieldElement2, so passing any other
 * FieldElement2 type throws InvalidCastException.
 */
using System;

internal sealed class BinaryFieldElement2 : FieldElementBase
{
    /// <summary>
    /// Holds the element's words. The protected constructor stores the array it is given by
    /// reference, so the instance shares that array with the caller.
    /// </summary>
    protected internal readonly ulong[] Words;
    public BinaryFieldElement2(BigNumber2 value)
    {
        // The null test comes first and || short-circuits, so anwl and anwa are only called on a
        // non-null value. Failing any of the tests throws ArgumentException.
        if (value == null || value.anwl() < 0 || value.anwa() > 113)
        {
            throw new ArgumentException(StringPool.Lookup(-188358560), StringPool.Lookup(-188358572));
        }

        Words = FieldArithmetic2.MultiplyScalar(value);
    }
    public BinaryFieldElement2()
    {
        Words = WordArray.blmg();
    }
    /// <summary>
    /// Takes the array by reference without copying it. Every operation below passes a freshly
    /// allocated array here, so results never share storage with each other.
    /// </summary>
    protected internal BinaryFieldElement2(ulong[] words)
    {
        Words = words;
    }
    public override bool IsZero()
    {
        return WordArray.blme(Words);
    }
    public override bool IsOne()
    {
        return WordArray.blmf(Words);
    }
    public override bool HasConstantTerm()
    {
        // Tests only the lowest bit of the first word: Words[0] = 0x3 gives true, and 0x2 gives
        // false.
        return (1uL & Words[0]) != 0;
    }
    public override BigNumber2 ToValue()
    {
        return WordArray.blmg(Words);
    }
    public override string FieldName()
    {
        return StringPool.Lookup(-188358567);
    }
    public override int Degree()
    {
        return 113;
    }
    public override FieldElement2 Add(FieldElement2 other)
    {
        ulong[] result = WordArray.blmg();
        FieldArithmetic2.XorTwoWords(Words, ((BinaryFieldElement2)other).Words, result);
        return new BinaryFieldElement2(result);
    }
    public override FieldElement2 Reduce()
    {
        ulong[] result = WordArray.blmg();
        FieldArithmetic2.SetConstantAndCopy(Words, result);
        return new BinaryFieldElement2(result);
    }
    public override FieldElement2 Subtract(FieldElement2 other)
    {
        // Subtraction is the same operation as Add here, so a.Subtract(b) and a.Add(b) give equal
        // results.
        return Add(other);
    }
    public override FieldElement2 Multiply(FieldElement2 other)
    {
        ulong[] result = WordArray.blmg();
        FieldArithmetic2.MultiplyField(Words, ((BinaryFieldElement2)other).Words, result);
        return new BinaryFieldElement2(result);
    }
    public override FieldElement2 MultiplyAdd(FieldElement2 first, FieldElement2 second, FieldElement2 third)
    {
        return SumOfProducts(first, second, third);
    }
    public override FieldElement2 SumOfProducts(FieldElement2 first, FieldElement2 second, FieldElement2 third)
    {
        // Both products go into one unreduced buffer from blmh(). ReduceField then runs once to
        // produce the blmg()-sized result, instead of reducing each product separately.
        ulong[] own = Words;
        ulong[] firstWords = ((BinaryFieldElement2)first).Words;
        ulong[] secondWords = ((BinaryFieldElement2)second).Words;
        ulong[] thirdWords = ((BinaryFieldElement2)third).Words;
        ulong[] product = WordArray.blmh();
        FieldArithmetic2.MultiplyAdd(own, firstWords, product);
        FieldArithmetic2.MultiplyAdd(secondWords, thirdWords, product);
        ulong[] result = WordArray.blmg();
        FieldArithmetic2.ReduceField(product, result);
        return new BinaryFieldElement2(result);
    }
    public override FieldElement2 Divide(FieldElement2 other)
    {
        // Division is multiplication by whatever other.Invert() returns.
        return Multiply(other.Invert());
    }
    public override FieldElement2 Normalize()
    {
        return this;
    }
    public override FieldElement2 SquareRoot3()
    {
        ulong[] result = WordArray.blmg();
        FieldArithmetic2.SquareField(Words, result);
        return new BinaryFieldElement2(result);
    }
    public override FieldElement2 Accumulate(FieldElement2 first, FieldElement2 second)
    {
        return ProductSum(first, second);
    }
    public override FieldElement2 ProductSum(FieldElement2 first, FieldElement2 second)
    {
        // Follows the same accumulate-then-reduce shape as SumOfProducts. The difference is that
        // this element's own words go through SquareXorInto rather than being multiplied with an
        // operand.
        ulong[] own = Words;
        ulong[] firstWords = ((BinaryFieldElement2)first).Words;
        ulong[] secondWords = ((BinaryFieldElement2)second).Words;
        ulong[] product = WordArray.blmh();
        FieldArithmetic2.SquareXorInto(own, product);
        FieldArithmetic2.MultiplyAdd(firstWords, secondWords, product);
        ulong[] result = WordArray.blmg();
        FieldArithmetic2.ReduceField(product, result);
        return new BinaryFieldElement2(result);
    }
    public override FieldElement2 SquareTimes(int count)
    {
        // A count of zero or less returns this same instance and allocates nothing. Otherwise the
        // count is passed to SquareNTimes.
        if (count < 1)
        {
            return this;
        }

        ulong[] result = WordArray.blmg();
        FieldArithmetic2.SquareNTimes(Words, count, result);
        return new BinaryFieldElement2(result);
    }
    public override FieldElement2 SquareRoot()
    {
        ulong[] result = WordArray.blmg();
        FieldArithmetic2.ExponentiateChain(Words, result);
        return new BinaryFieldElement2(result);
    }
    public override bool HasSquareRoot()
    {
        // Reports true for every element without looking at Words.
        return true;
    }
    public override int LegendreSymbol()
    {
        return (int)FieldArithmetic2.IsOdd(Words);
    }
    public override FieldElement2 Invert()
    {
        ulong[] result = WordArray.blmg();
        FieldArithmetic2.InvertField(Words, result);
        return new BinaryFieldElement2(result);
    }
    public override FieldElement2 HalfTrace()
    {
        ulong[] result = WordArray.blmg();
        FieldArithmetic2.DeinterleaveWords(Words, result);
        return new BinaryFieldElement2(result);
    }
    public int ReductionTermA()
    {
        return 2;
    }
    public int FieldDegree()
    {
        return 113;
    }
    public int ReductionTermB()
    {
        return 9;
    }
    public int ReductionTermC()
    {
        return 0;
    }
    public int ReductionTermD()
    {
        return 0;
    }
    public override bool Equals(object obj)
    {
        // The as operator yields null for any object that is not a BinaryFieldElement2, and
        // IsEqualTo treats null as unequal.
        return IsEqualTo(obj as BinaryFieldElement2);
    }
    public override bool EqualsElement(FieldElement2 other)
    {
        return IsEqualTo(other as BinaryFieldElement2);
    }
    public bool IsEqualTo(BinaryFieldElement2 other)
    {
        // Returns true early when this == other holds and false for null. Otherwise it compares
        // the two word arrays with WordArray.blmf.
        if (this == other)
        {
            return true;
        }

        if (other == null)
        {
            return false;
        }

        return WordArray.blmf(Words, other.Words);
    }
    public override int GetHashCode()
    {
        // Combines the constant 113009 by XOR with ByteUtil.mha applied to Words from index 0 with
        // count 2.
        return 113009 ^ ByteUtil.mha(Words, 0, 2);
    }
}
