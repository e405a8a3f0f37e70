/*
 * Represents an element of the degree-571 field as an array of 64-bit words. Most operations take
 * a fresh ElementPool.cswr() array, let Sect571Field fill it, and wrap it in a new element, so the
 * operands keep their words. The combined multiply operations accumulate their products in a
 * csws() buffer and reduce once at the end. Equality and hashing look only at the words.
 */
using System;

internal sealed class Sect571FieldElement : FieldElementBase
{
    protected internal readonly ulong[] values;

    public Sect571FieldElement(BigNumber number)
    {
        // Rejects null, a number whose axjm() is below zero, and one whose axjc() exceeds 571,
        // before decoding it into words.
        if (number == null || number.axjm() < 0 || number.axjc() > 571)
            throw new ArgumentException("value must be within the range [0,571]", "x");

        this.values = Sect571Field.DecodeElement(number);
    }

    public Sect571FieldElement()
    {
        this.values = ElementPool.cswr();
    }

    protected internal Sect571FieldElement(ulong[] values)
    {
        // Keeps the given array as the element's state, so a caller must not change it afterwards;
        // most operations below pass their new result array here.
        this.values = values;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsOne()
    {
        return ElementPool.cswr(values);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsZero()
    {
        return ElementPool.csws(values);
    }

    public override bool IsEven()
    {
        return (values[0] & 1UL) != 0UL;
    }

    public override BigNumber GetNumber()
    {
        return ElementPool.cswt(values);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string ToHexText()
    {
        return "sect571k1";
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetBitLength()
    {
        return 571;
    }

    public override FieldElement Add(FieldElement other)
    {
        ulong[] result = ElementPool.cswr();
        // The cast throws InvalidCastException when other is a different FieldElement type; the
        // other two-operand methods cast the same way.
        Sect571Field.Add(values, ((Sect571FieldElement) other).values, result);
        return new Sect571FieldElement(result);
    }

    public override FieldElement Negate()
    {
        ulong[] result = ElementPool.cswr();
        Sect571Field.AddOne(values, result);
        return new Sect571FieldElement(result);
    }

    public override FieldElement Subtract(FieldElement other)
    {
        // Subtraction is the same as addition in a field of characteristic two, which is also why
        // the Add variants below delegate to the Subtract ones.
        return Add(other);
    }

    public override FieldElement Multiply(FieldElement other)
    {
        ulong[] result = ElementPool.cswr();
        Sect571Field.Multiply(values, ((Sect571FieldElement) other).values, result);
        return new Sect571FieldElement(result);
    }

    public override FieldElement MultiplyAndAdd(FieldElement b, FieldElement x, FieldElement y)
    {
        return MultiplyAndSubtract(b, x, y);
    }

    public override FieldElement MultiplyAndSubtract(FieldElement b, FieldElement x, FieldElement y)
    {
        ulong[] product;
        ulong[] result;
        ulong[] first = this.values;
        ulong[] second = ((Sect571FieldElement) b).values;
        ulong[] third = ((Sect571FieldElement) x).values;
        ulong[] fourth = ((Sect571FieldElement) y).values;
        // Both products go unreduced into one csws() buffer, which is then reduced once into the
        // cswr() result, giving this*b plus x*y.
        product = ElementPool.csws();
        Sect571Field.MultiplyAndAdd(first, second, product);
        Sect571Field.MultiplyAndAdd(third, fourth, product);
        result = ElementPool.cswr();
        Sect571Field.Reduce(product, result);
        return new Sect571FieldElement(result);
    }

    public override FieldElement Divide(FieldElement other)
    {
        return Multiply(other.Invert());
    }

    public override FieldElement Square()
    {
        return this;
    }

    public override FieldElement Increment()
    {
        ulong[] result = ElementPool.cswr();
        Sect571Field.ReduceCopy(values, result);
        return new Sect571FieldElement(result);
    }

    public override FieldElement AddScaled(FieldElement x, FieldElement y)
    {
        return SubtractScaled(x, y);
    }

    public override FieldElement SubtractScaled(FieldElement x, FieldElement y)
    {
        ulong[] first = values;
        ulong[] second = ((Sect571FieldElement) x).values;
        ulong[] third = ((Sect571FieldElement) y).values;
        ulong[] product = ElementPool.csws();
        // this is copied into the wide buffer first and x*y is accumulated onto it; one reduction
        // follows.
        Sect571Field.AssignElement(first, product);
        Sect571Field.MultiplyAndAdd(second, third, product);
        ulong[] result = ElementPool.cswr();
        Sect571Field.Reduce(product, result);
        return new Sect571FieldElement(result);
    }

    public override FieldElement Power(int count)
    {
        // A count below 1, including 0 and negatives, returns this same instance; otherwise the
        // words are squared count times, so count 3 squares three times.
        if (count < 1)
        {
            return this;
        }
        ulong[] result = ElementPool.cswr();
        Sect571Field.SquareRepeated(values, count, result);
        return new Sect571FieldElement(result);
    }

    public override FieldElement SquareRoot()
    {
        ulong[] result = ElementPool.cswr();
        Sect571Field.SquareRoot(values, result);
        return new Sect571FieldElement(result);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool SupportsInversion()
    {
        return true;
    }

    public override int GetTraceValue()
    {
        return (int)Sect571Field.Trace(values);
    }

    public override FieldElement Invert()
    {
        ulong[] result = ElementPool.cswr();
        Sect571Field.Invert(values, result);
        return new Sect571FieldElement(result);
    }

    public override FieldElement Halve()
    {
        ulong[] result = ElementPool.cswr();
        Sect571Field.SolveQuadratic(values, result);
        return new Sect571FieldElement(result);
    }

    public int GetRepresentation()
    {
        return 3;
    }

    public int GetDegree()
    {
        return 571;
    }

    public int GetExponentA()
    {
        return 2;
    }

    public int GetExponentB()
    {
        return 5;
    }

    public int GetExponentC()
    {
        return 10;
    }

    public override bool Equals(object other)
    {
        return IsEqualTo(other as Sect571FieldElement);
    }

    public override bool EqualsValue(FieldElement other)
    {
        return IsEqualTo(other as Sect571FieldElement);
    }

    public bool IsEqualTo(Sect571FieldElement other)
    {
        // The same instance is equal without comparing words; null, which is also what a
        // non-Sect571FieldElement argument becomes, gives false.
        if ((object) this == other)
        {
            return true;
        }
        if (other == null)
        {
            return false;
        }
        return ElementPool.csws(this.values, other.values);
    }

    public override int GetHashCode()
    {
        // Hashes words 0 to 8, the nine 64-bit words that 571 bits need (8*64 = 512 < 571 <= 576 =
        // 9*64), XORed with a fixed constant.
        return 5711052 ^ ByteArrayHelper.achx(this.values, 0, 9);
    }
}
