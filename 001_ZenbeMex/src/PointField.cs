/*
 * Element of a binary field with 409-bit values, stored as an array of 64-bit words and operated
 * on through Sect409Field helpers. Each arithmetic method writes its result into a freshly created
 * word array and wraps it in a new PointField. Addition is XOR, which makes subtraction equal to
 * addition and negation the identity. The fused forms collect two terms in one wide buffer and
 * reduce once, and division multiplies by the inverse.
 */
using System;

internal sealed class PointField : PowerBase
{
    /// <summary>
    /// Word array holding the element, with TestBit reading bit 0 of word 0; other PointField
    /// instances read this array directly during arithmetic.
    /// </summary>
    protected internal readonly ulong[] coordinates;
    /// <summary>
    /// Rejects null, negative values and values longer than 409 bits with ArgumentException; a
    /// 410-bit number, for example, is refused.
    /// </summary>
    public PointField(BigNumber2 x)
    {
        if (x == null || x.Sign() < 0 || x.BitLength() > 409)
        {
            throw new ArgumentException(StringTable.Get(1246137375), StringTable.Get(1246135275));
        }
        coordinates = Sect409Field.NewElement(x);
    }
    public PointField()
    {
        coordinates = WordArrays.Create();
    }
    /// <summary>
    /// Stores the given array without copying it, so the caller must not change it afterwards.
    /// </summary>
    protected internal PointField(ulong[] x)
    {
        coordinates = x;
    }

    public override bool IsZero()
    {
        return WordArrays.IsZero(coordinates);
    }

    public override bool IsOne()
    {
        return WordArrays.IsOne(coordinates);
    }

    /// <summary>
    /// True when the lowest bit of the element is set.
    /// </summary>
    public override bool TestBit()
    {
        return (coordinates[0] & 1L) != 0;
    }

    public override BigNumber2 Value()
    {
        return WordArrays.ToBigNumber(coordinates);
    }

    public override string Name()
    {
        return StringTable.Get(1246135264);
    }

    public override int FieldSize()
    {
        return 409;
    }

    /// <summary>
    /// Casts the other element to PointField, so passing any other field element type throws
    /// InvalidCastException.
    /// </summary>
    public override IFieldElement Add(IFieldElement b)
    {
        ulong[] result = WordArrays.Create();
        Sect409Field.XorVectors(coordinates, ((PointField)b).coordinates, result);
        return new PointField(result);
    }

    public override IFieldElement AddOne()
    {
        ulong[] result = WordArrays.Create();
        Sect409Field.AddOne(coordinates, result);
        return new PointField(result);
    }

    /// <summary>
    /// Under XOR every element is its own negative, so subtracting equals adding;
    /// MultiplyMinusProduct and SquareMinusProduct rely on the same fact.
    /// </summary>
    public override IFieldElement Subtract(IFieldElement b)
    {
        return Add(b);
    }

    public override IFieldElement Multiply(IFieldElement b)
    {
        ulong[] result = WordArrays.Create();
        Sect409Field.Multiply(coordinates, ((PointField)b).coordinates, result);
        return new PointField(result);
    }

    public override IFieldElement MultiplyMinusProduct(IFieldElement b, IFieldElement x, IFieldElement y)
    {
        return MultiplyPlusProduct(b, x, y);
    }

    /// <summary>
    /// Computes a*b + x*y by putting both products into the same 13-word buffer, then a single
    /// Reduce brings the result back to field size.
    /// </summary>
    public override IFieldElement MultiplyPlusProduct(IFieldElement b, IFieldElement x, IFieldElement y)
    {
        ulong[] ax = coordinates;
        ulong[] bx = ((PointField)b).coordinates;
        ulong[] xx = ((PointField)x).coordinates;
        ulong[] yx = ((PointField)y).coordinates;
        ulong[] wide = ArrayOps.Create(13);
        Sect409Field.MultiplyReduce(ax, bx, wide);
        Sect409Field.MultiplyReduce(xx, yx, wide);
        ulong[] result = WordArrays.Create();
        Sect409Field.Reduce(wide, result);
        return new PointField(result);
    }

    public override IFieldElement Divide(IFieldElement b)
    {
        return Multiply(b.Invert());
    }

    /// <summary>
    /// Returns the same instance because x XOR x is zero, so every element is its own negative.
    /// </summary>
    public override IFieldElement Negate()
    {
        return this;
    }

    public override IFieldElement Square()
    {
        ulong[] result = WordArrays.Create();
        Sect409Field.Square(coordinates, result);
        return new PointField(result);
    }

    public override IFieldElement SquareMinusProduct(IFieldElement x, IFieldElement y)
    {
        return SquarePlusProduct(x, y);
    }

    /// <summary>
    /// CopyElement first places this element's data in the 13-word buffer, then the x*y product
    /// goes into the same buffer, and one Reduce produces the result.
    /// </summary>
    public override IFieldElement SquarePlusProduct(IFieldElement x, IFieldElement y)
    {
        ulong[] ax = coordinates;
        ulong[] xx = ((PointField)x).coordinates;
        ulong[] yx = ((PointField)y).coordinates;
        ulong[] wide = ArrayOps.Create(13);
        Sect409Field.CopyElement(ax, wide);
        Sect409Field.MultiplyReduce(xx, yx, wide);
        ulong[] result = WordArrays.Create();
        Sect409Field.Reduce(wide, result);
        return new PointField(result);
    }

    /// <summary>
    /// A pow below 1, such as 0 or -3, returns this instance unchanged; otherwise SquareRepeated is
    /// applied pow times into a new array.
    /// </summary>
    public override IFieldElement SquarePow(int pow)
    {
        if (pow < 1)
        {
            return this;
        }
        ulong[] result = WordArrays.Create();
        Sect409Field.SquareRepeated(coordinates, pow, result);
        return new PointField(result);
    }

    public override IFieldElement Power()
    {
        ulong[] result = WordArrays.Create();
        Sect409Field.PowerSquared(coordinates, result);
        return new PointField(result);
    }

    public override bool IsIdentity()
    {
        return true;
    }

    public override int DiscreteLogBit()
    {
        return (int)Sect409Field.GetLowBit(coordinates);
    }

    public override IFieldElement Invert()
    {
        ulong[] result = WordArrays.Create();
        Sect409Field.Invert(coordinates, result);
        return new PointField(result);
    }

    public override IFieldElement Sqrt()
    {
        ulong[] result = WordArrays.Create();
        Sect409Field.MultiplyWide(coordinates, result);
        return new PointField(result);
    }

    public int Degree()
    {
        return 2;
    }

    public int FieldBits()
    {
        return 409;
    }

    public int Pentanomial()
    {
        return 87;
    }

    public int Term1()
    {
        return 0;
    }

    public int Term2()
    {
        return 0;
    }

    /// <summary>
    /// Equality compares the word arrays, and a non-PointField object becomes null and compares
    /// unequal.
    /// </summary>
    public override bool Equals(object obj)
    {
        return EqualsField(obj as PointField);
    }

    public override bool IsEqualTo(IFieldElement obj)
    {
        return EqualsField(obj as PointField);
    }

    public bool EqualsField(PointField other)
    {
        if (this == other)
        {
            return true;
        }
        if (other == null)
        {
            return false;
        }
        return WordArrays.AreEqual(coordinates, other.coordinates);
    }

    /// <summary>
    /// Hashes the first seven words with a fixed seed, so elements that are equal under EqualsField
    /// always give equal hashes.
    /// </summary>
    public override int GetHashCode()
    {
        return 4090087 ^ ByteUtil.Hash(coordinates, 0, 7);
    }
}
