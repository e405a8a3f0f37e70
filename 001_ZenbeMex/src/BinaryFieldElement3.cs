/*
 * Wraps a fixed-size uint word array that holds an integer from 0 to FieldOrder-1 and implements
 * the FieldElement operations by passing those words to ModularFieldMath. Every arithmetic method
 * except Halve writes into a fresh BigIntArithmetic.Create array and wraps it in a new instance.
 * FieldOrder is parsed once in the static constructor, and the BigNumber constructor range-checks
 * against it. Every binary operation casts its argument to this class, so mixing elements of
 * different field classes throws InvalidCastException. Halve builds a candidate through a fixed
 * chain of squarings and multiplications, then accepts it only if squaring it gives back the
 * input.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class BinaryFieldElement3 : SimpleObjectBase
{
    /// <summary>
    /// Shared by every instance: the constructor's range check, GetBitLength and GetHashCode all
    /// read it.
    /// </summary>
    public static readonly BigNumber FieldOrder;

    /// <summary>
    /// Stored by reference, so whoever passes an array to the protected constructor must not modify
    /// it afterwards.
    /// </summary>
    protected internal readonly uint[] words;

    static BinaryFieldElement3()
    {
        BinaryFieldElement3.FieldOrder = new BigNumber(1, NumberParser2.DecodeHex(StringTable2.Lookup(-2077935517)));
    }

    public BinaryFieldElement3(BigNumber x)
    {
        // Rejects null, negative values and anything equal to or above FieldOrder, so FieldOrder
        // itself throws while FieldOrder-1 is accepted; the null test comes first so the later
        // calls never see null.
        if (x == null || x.GetSign() < 0 || x.CompareTo(BinaryFieldElement3.FieldOrder) >= 0)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077772512), StringTable2.Lookup(-2077772430));
        }
        this.words = ModularFieldMath.DecodeFieldElement(x);
    }

    public BinaryFieldElement3()
    {
        this.words = BigIntArithmetic.Create();
    }

    /// <summary>
    /// Takes the array without copying; the arithmetic methods below rely on this by passing arrays
    /// they have just created.
    /// </summary>
    protected internal BinaryFieldElement3(uint[] x)
    {
        this.words = x;
    }

    [SpecialName]
    public override bool IsZero()
    {
        return BigIntArithmetic.IsZero(this.words);
    }

    [SpecialName]
    public override bool IsOne()
    {
        return BigIntArithmetic.IsOne(this.words);
    }

    public override bool IsEven()
    {
        return BigIntArithmetic.GetBit(this.words, 0) == 1;
    }

    public override BigNumber GetNumber()
    {
        return BigIntArithmetic.ToBigNumber(this.words);
    }

    [SpecialName]
    public override string ToHexText()
    {
        return StringTable2.Lookup(-2077772433);
    }

    [SpecialName]
    public override int GetBitLength()
    {
        // Returns the bit length of FieldOrder, which is the same for every element whatever its
        // value.
        return BinaryFieldElement3.FieldOrder.GetBitLength();
    }

    public override FieldElement Add(FieldElement x)
    {
        uint[] numArray = BigIntArithmetic.Create();
        // A FieldElement of another class makes the cast throw InvalidCastException, and a null x
        // fails when its words are read.
        ModularFieldMath.AddMod(this.words, ((BinaryFieldElement3)x).words, numArray);
        return new BinaryFieldElement3(numArray);
    }

    public override FieldElement Negate()
    {
        uint[] numArray = BigIntArithmetic.Create();
        ModularFieldMath.Canonicalize(this.words, numArray);
        return new BinaryFieldElement3(numArray);
    }

    public override FieldElement Subtract(FieldElement x)
    {
        uint[] numArray = BigIntArithmetic.Create();
        ModularFieldMath.SubtractWithCorrection(this.words, ((BinaryFieldElement3)x).words, numArray);
        return new BinaryFieldElement3(numArray);
    }

    public override FieldElement Multiply(FieldElement x)
    {
        uint[] numArray = BigIntArithmetic.Create();
        ModularFieldMath.MultiplyMod(this.words, ((BinaryFieldElement3)x).words, numArray);
        return new BinaryFieldElement3(numArray);
    }

    public override FieldElement Divide(FieldElement x)
    {
        uint[] numArray = BigIntArithmetic.Create();
        ModularFieldMath.NegateMod(((BinaryFieldElement3)x).words, numArray);
        // numArray is both an operand and the output of this call, so MultiplyMod has to tolerate
        // its output aliasing an input.
        ModularFieldMath.MultiplyMod(numArray, this.words, numArray);
        return new BinaryFieldElement3(numArray);
    }

    public override FieldElement Square()
    {
        uint[] numArray = BigIntArithmetic.Create();
        ModularFieldMath.NegateCanonical(this.words, numArray);
        return new BinaryFieldElement3(numArray);
    }

    public override FieldElement Increment()
    {
        uint[] numArray = BigIntArithmetic.Create();
        ModularFieldMath.SquareMod(this.words, numArray);
        return new BinaryFieldElement3(numArray);
    }

    public override FieldElement Invert()
    {
        uint[] numArray = BigIntArithmetic.Create();
        ModularFieldMath.NegateMod(this.words, numArray);
        return new BinaryFieldElement3(numArray);
    }

    public override FieldElement Halve()
    {
        uint[] value = this.words;
        // Zero and one come back as this same instance without running the chain.
        if (BigIntArithmetic.IsZero(value) || BigIntArithmetic.IsOne(value))
        {
            return this;
        }
        // temp is the wide scratch array shared by every step; each xN is an earlier value squared
        // repeatedly and then multiplied by another, e.g. x6 is x3 squared 3 times, then
        // multiplied by x3.
        uint[] temp = BigIntArithmetic.CreateExt();
        uint[] x2 = BigIntArithmetic.Create();
        ModularFieldMath.SquareModWithTemp(value, x2, temp);
        ModularFieldMath.MultiplyModWithTemp(x2, value, x2, temp);
        uint[] x3 = BigIntArithmetic.Create();
        ModularFieldMath.SquareModWithTemp(x2, x3, temp);
        ModularFieldMath.MultiplyModWithTemp(x3, value, x3, temp);
        uint[] x6 = BigIntArithmetic.Create();
        ModularFieldMath.SquareRepeatedWithTemp(x3, 3, x6, temp);
        ModularFieldMath.MultiplyModWithTemp(x6, x3, x6, temp);
        // Several names alias one array (x6, x9, x11, x44, x223 and result share one; x88 and x220
        // share another), so a buffer may be overwritten only after its last read: x11 is last
        // read building x22 before x44 overwrites it.
        uint[] x9 = x6;
        ModularFieldMath.SquareRepeatedWithTemp(x6, 3, x9, temp);
        ModularFieldMath.MultiplyModWithTemp(x9, x3, x9, temp);
        uint[] x11 = x9;
        ModularFieldMath.SquareRepeatedWithTemp(x9, 2, x11, temp);
        ModularFieldMath.MultiplyModWithTemp(x11, x2, x11, temp);
        uint[] x22 = BigIntArithmetic.Create();
        ModularFieldMath.SquareRepeatedWithTemp(x11, 11, x22, temp);
        ModularFieldMath.MultiplyModWithTemp(x22, x11, x22, temp);
        uint[] x44 = x11;
        ModularFieldMath.SquareRepeatedWithTemp(x22, 22, x44, temp);
        ModularFieldMath.MultiplyModWithTemp(x44, x22, x44, temp);
        uint[] x88 = BigIntArithmetic.Create();
        ModularFieldMath.SquareRepeatedWithTemp(x44, 44, x88, temp);
        ModularFieldMath.MultiplyModWithTemp(x88, x44, x88, temp);
        uint[] x176 = BigIntArithmetic.Create();
        ModularFieldMath.SquareRepeatedWithTemp(x88, 88, x176, temp);
        ModularFieldMath.MultiplyModWithTemp(x176, x88, x176, temp);
        uint[] x220 = x88;
        ModularFieldMath.SquareRepeatedWithTemp(x176, 44, x220, temp);
        ModularFieldMath.MultiplyModWithTemp(x220, x44, x220, temp);
        uint[] x223 = x44;
        ModularFieldMath.SquareRepeatedWithTemp(x220, 3, x223, temp);
        ModularFieldMath.MultiplyModWithTemp(x223, x3, x223, temp);
        uint[] result = x223;
        ModularFieldMath.SquareRepeatedWithTemp(result, 23, result, temp);
        ModularFieldMath.MultiplyModWithTemp(result, x22, result, temp);
        ModularFieldMath.SquareRepeatedWithTemp(result, 6, result, temp);
        ModularFieldMath.MultiplyModWithTemp(result, x2, result, temp);
        ModularFieldMath.SquareRepeatedWithTemp(result, 2, result, temp);
        // x2 can serve as the check buffer because its last read was the multiply just above.
        uint[] check = x2;
        ModularFieldMath.SquareModWithTemp(result, check, temp);
        // A candidate whose square differs from the input yields null, so callers must treat null
        // as no result.
        if (!BigIntArithmetic.AreEqual(value, check))
        {
            return null;
        }
        return new BinaryFieldElement3(result);
    }

    public override bool Equals(object x)
    {
        return this.EqualsValue(x as BinaryFieldElement3);
    }

    /// <summary>
    /// Both equality overloads use as, so another type or null reaches the typed overload's null
    /// branch and yields false.
    /// </summary>
    public override bool EqualsValue(FieldElement x)
    {
        return this.EqualsValue(x as BinaryFieldElement3);
    }

    public bool EqualsValue(BinaryFieldElement3 x)
    {
        if (ReferenceEquals(this, x))
        {
            return true;
        }
        if (x == null)
        {
            return false;
        }
        return BigIntArithmetic.AreEqual(this.words, x.words);
    }

    public override int GetHashCode()
    {
        // Equal word arrays give equal hashes and FieldOrder's hash is the same for every
        // instance, so the XOR keeps hashing consistent with EqualsValue.
        return BinaryFieldElement3.FieldOrder.GetHashCode() ^ ByteArrayHelper.ComputeHash(this.words, 0, 8);
    }
}
