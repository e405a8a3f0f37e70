/*
 * An element of a binary field whose size is reported as 193, stored as an array of 64-bit words.
 * Each operation delegates to BinaryFieldMath3 and writes into a new array from
 * ArrayHelper2.alpt(), so the operands are not changed. Combined products are accumulated in a
 * wider alpu() buffer and reduced once with SquareReduce. Subtract calls Add, and Negate returns
 * the same instance, as fits a field of characteristic two. Add is a word-wise XOR.
 */
using System;

internal sealed class Gf2mElement : FieldElementBase
{
    /// <summary>
    /// Results take ownership of their arrays. The protected constructor stores the given array as
    /// is.
    /// </summary>
    protected internal readonly ulong[] values;
    public Gf2mElement(BigNumber2 bigInt)
    {
        // Rejects null, a negative anwl(), and anwa() above the field size of 193, all with
        // ArgumentException.
        if (bigInt == null || bigInt.anwl() < 0 || bigInt.anwa() > 193)
        {
            throw new ArgumentException(StringPool.Lookup(-188358522), StringPool.Lookup(-188357782));
        }
        values = BinaryFieldMath3.RandomElement(bigInt);
    }
    public Gf2mElement()
    {
        this.values = ArrayHelper2.alpt();
    }
    protected internal Gf2mElement(ulong[] x)
    {
        this.values = x;
    }
    public override sealed bool IsZero
    {
        get
        {
            return ArrayHelper2.alpr(this.values);
        }
    }
    public override sealed bool IsOne
    {
        get
        {
            return ArrayHelper2.alps(this.values);
        }
    }
    /// <summary>
    /// Reads only the lowest bit of word 0.
    /// </summary>
    public override bool TestBitZero()
    {
        return (this.values[0] & 1ul) != 0ul;
    }
    public override BigNumber2 ToBigInteger()
    {
        return ArrayHelper2.alpt(this.values);
    }
    public override string FieldName
    {
        get
        {
            return StringPool.Lookup(-188357761);
        }
    }
    public override int FieldSize
    {
        get
        {
            return 193;
        }
    }
    public override FieldElement2 Add(FieldElement2 b)
    {
        ulong[] z = ArrayHelper2.alpt();
        BinaryFieldMath3.XorField(this.values, ((Gf2mElement)b).values, z);
        return new Gf2mElement(z);
    }
    public override FieldElement2 AddOne()
    {
        ulong[] z = ArrayHelper2.alpt();
        BinaryFieldMath3.SetToOne(this.values, z);
        return new Gf2mElement(z);
    }
    public override FieldElement2 Subtract(FieldElement2 b)
    {
        return Add(b);
    }
    public override FieldElement2 Multiply(FieldElement2 b)
    {
        ulong[] z = ArrayHelper2.alpt();
        BinaryFieldMath3.MultiplyElements(this.values, ((Gf2mElement)b).values, z);
        return new Gf2mElement(z);
    }
    /// <summary>
    /// Same as the plus form, because subtraction equals addition here.
    /// </summary>
    public override FieldElement2 MultiplyMinusProduct(FieldElement2 b, FieldElement2 x, FieldElement2 y)
    {
        return MultiplyPlusProduct(b, x, y);
    }
    /// <summary>
    /// Computes this·b + x·y. Both unreduced products are accumulated into one wide buffer and
    /// reduced once.
    /// </summary>
    public override FieldElement2 MultiplyPlusProduct(FieldElement2 b, FieldElement2 x, FieldElement2 y)
    {
        ulong[] z = this.values;
        ulong[] bx = ((Gf2mElement)b).values;
        ulong[] xx = ((Gf2mElement)x).values;
        ulong[] yx = ((Gf2mElement)y).values;
        ulong[] ext = ArrayHelper2.alpu();
        BinaryFieldMath3.MultiplyAccumulate(z, bx, ext);
        BinaryFieldMath3.MultiplyAccumulate(xx, yx, ext);
        ulong[] result = ArrayHelper2.alpt();
        BinaryFieldMath3.SquareReduce(ext, result);
        return new Gf2mElement(result);
    }
    public override FieldElement2 Divide(FieldElement2 b)
    {
        return Multiply(b.Invert());
    }
    public override FieldElement2 Negate()
    {
        return this;
    }
    public override FieldElement2 Square()
    {
        ulong[] z = ArrayHelper2.alpt();
        BinaryFieldMath3.SquareElement(this.values, z);
        return new Gf2mElement(z);
    }
    public override FieldElement2 SquareMinusProduct(FieldElement2 x, FieldElement2 y)
    {
        return SquarePlusProduct(x, y);
    }
    /// <summary>
    /// Computes this² + x·y with the same single-reduction pattern.
    /// </summary>
    public override FieldElement2 SquarePlusProduct(FieldElement2 x, FieldElement2 y)
    {
        ulong[] z = this.values;
        ulong[] xx = ((Gf2mElement)x).values;
        ulong[] yx = ((Gf2mElement)y).values;
        ulong[] ext = ArrayHelper2.alpu();
        BinaryFieldMath3.SquareAndMultiply(z, ext);
        BinaryFieldMath3.MultiplyAccumulate(xx, yx, ext);
        ulong[] result = ArrayHelper2.alpt();
        BinaryFieldMath3.SquareReduce(ext, result);
        return new Gf2mElement(result);
    }
    public override FieldElement2 SquarePow(int e)
    {
        // For e < 1 (for example 0) the same instance is returned, not a copy.
        if (e < 1)
        {
            return this;
        }
        ulong[] z = ArrayHelper2.alpt();
        BinaryFieldMath3.SquarePower(this.values, e, z);
        return new Gf2mElement(z);
    }
    public override FieldElement2 SquareRoot()
    {
        ulong[] z = ArrayHelper2.alpt();
        BinaryFieldMath3.SquareRepeated(this.values, z);
        return new Gf2mElement(z);
    }
    public override bool HasSquareRoot
    {
        get
        {
            return true;
        }
    }
    public override int LegendreSymbol()
    {
        return (int)BinaryFieldMath3.LowBit(this.values);
    }
    public override FieldElement2 Invert()
    {
        ulong[] z = ArrayHelper2.alpt();
        BinaryFieldMath3.InvertElement(this.values, z);
        return new Gf2mElement(z);
    }
    public override FieldElement2 Sqrt()
    {
        ulong[] z = ArrayHelper2.alpt();
        BinaryFieldMath3.UnpackElement(this.values, z);
        return new Gf2mElement(z);
    }
    public int GetCoordinateCount()
    {
        return 2;
    }
    public int GetFieldBitLength()
    {
        return 193;
    }
    public int GetReductionDegree()
    {
        return 15;
    }
    public int GetPentanomialLow()
    {
        return 0;
    }
    public int GetPentanomialHigh()
    {
        return 0;
    }
    public override bool Equals(System.Object obj)
    {
        return EqualsElement(obj as Gf2mElement);
    }
    public override bool Equals(FieldElement2 other)
    {
        return EqualsElement((object)other as Gf2mElement);
    }
    /// <summary>
    /// Reference equality first, then a word-by-word comparison. Equals(object) with any other type
    /// passes null and returns false.
    /// </summary>
    public bool EqualsElement(Gf2mElement other)
    {
        if ((object)this == (object)other)
        {
            return true;
        }
        if (other == null)
        {
            return false;
        }
        return ArrayHelper2.alps(this.values, other.values);
    }
    /// <summary>
    /// Mixes a fixed constant with ByteUtil.mha over words 0–3, so equal word arrays hash the same.
    /// </summary>
    public override int GetHashCode()
    {
        return 1930015 ^ ByteUtil.mha(this.values, 0, 4);
    }
}
