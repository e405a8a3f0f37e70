/*
 * Holds a value of a 131-bit field as an array of 64-bit words and does the FieldElement
 * arithmetic by passing those arrays to static lmw routines. Every operation gets a fresh result
 * array from ArrayUtil2.eior() and wraps it in a new instance, so the receiver's Bits stay as they
 * were. Subtract reuses Add, Negate returns the instance itself and AddProduct reuses
 * SubtractProduct, so addition acts as its own inverse. The multiply-and-add operations collect
 * their terms in a five-word scratch buffer from BitOps.cefk(5) and turn it into the result with
 * one final call.
 */
using System;

internal sealed class BinaryFieldElement : mmv
{
    /// <summary>
    /// This array is the one handed to the protected constructor, not a copy, so whoever supplies
    /// that array must not change it afterwards.
    /// </summary>
    protected internal readonly ulong[] Bits;

    public BinaryFieldElement(BigNumber x)
    {
        // Only values whose eugz() is not negative and whose eugp() is at most 131 are accepted;
        // 131 is the number GetFieldSize reports. A null value fails the first test before either
        // call is made.
        if (x == null || x.eugz() < 0 || x.eugp() > 131)
            throw new ArgumentException(StringTable.cgza(1246137811), StringTable.cgza(1246137775));

        this.Bits = lmw.cput(x);
    }

    public BinaryFieldElement()
    {
        this.Bits = ArrayUtil2.eior();
    }

    protected internal BinaryFieldElement(ulong[] x)
    {
        this.Bits = x;
    }

    public override bool IsZero()
    {
        return ArrayUtil2.eiop(Bits);
    }

    public override bool IsOne()
    {
        return ArrayUtil2.eioq(Bits);
    }

    public override bool IsOdd()
    {
        // Only the lowest bit of the first word is read.
        return (Bits[0] & 1UL) != 0UL;
    }

    public override BigNumber ToBigInteger()
    {
        return ArrayUtil2.eior(Bits);
    }

    public override string GetFieldName()
    {
        return StringTable.cgza(1246137764);
    }

    public override int GetFieldSize()
    {
        return 131;
    }

    public override FieldElement Add(FieldElement b)
    {
        ulong[] z = ArrayUtil2.eior();
        lmw.cput(Bits, ((BinaryFieldElement)b).Bits, z);
        return new BinaryFieldElement(z);
    }

    public override FieldElement Square()
    {
        ulong[] z = ArrayUtil2.eior();
        lmw.cput(Bits, z);
        return new BinaryFieldElement(z);
    }

    public override FieldElement Subtract(FieldElement b)
    {
        return Add(b);
    }

    public override FieldElement Multiply(FieldElement b)
    {
        ulong[] z = ArrayUtil2.eior();
        lmw.cpuw(Bits, ((BinaryFieldElement)b).Bits, z);
        return new BinaryFieldElement(z);
    }

    public override FieldElement MultiplyAdd(FieldElement b, FieldElement x, FieldElement y)
    {
        return MultiplyAddReduce(b, x, y);
    }

    public override FieldElement MultiplyAddReduce(FieldElement b, FieldElement x, FieldElement y)
    {
        ulong[] ax = this.Bits, bx = ((BinaryFieldElement)b).Bits;
        ulong[] xx = ((BinaryFieldElement)x).Bits, yx = ((BinaryFieldElement)y).Bits;

        // Both products are written into the same buffer tt, and z is built from tt only after the
        // second call, so these calls must stay in this order.
        ulong[] tt = BitOps.cefk(5);
        lmw.cpux(ax, bx, tt);
        lmw.cpux(xx, yx, tt);

        ulong[] z = ArrayUtil2.eior();
        lmw.cpux(tt, z);
        return new BinaryFieldElement(z);
    }

    public override FieldElement Divide(FieldElement b)
    {
        return Multiply(b.Cube());
    }

    public override FieldElement Negate()
    {
        return this;
    }

    public override FieldElement Invert()
    {
        ulong[] z = ArrayUtil2.eior();
        lmw.cpuz(Bits, z);
        return new BinaryFieldElement(z);
    }

    public override FieldElement AddProduct(FieldElement x, FieldElement y)
    {
        return SubtractProduct(x, y);
    }

    public override FieldElement SubtractProduct(FieldElement x, FieldElement y)
    {
        ulong[] ax = this.Bits;
        ulong[] xx = ((BinaryFieldElement)x).Bits, yx = ((BinaryFieldElement)y).Bits;

        ulong[] tt = BitOps.cefk(5);
        // cpvb first loads this element's words into tt. The product of x and y then goes into the
        // same buffer before tt is turned into z.
        lmw.cpvb(ax, tt);
        lmw.cpux(xx, yx, tt);

        ulong[] z = ArrayUtil2.eior();
        lmw.cpux(tt, z);
        return new BinaryFieldElement(z);
    }

    public override FieldElement MultiplyByInt(int pow)
    {
        // Any pow below 1, such as 0 or -2, returns this same instance without calling lmw.
        if (pow < 1)
            return this;

        ulong[] z = ArrayUtil2.eior();
        lmw.cput(Bits, pow, z);
        return new BinaryFieldElement(z);
    }

    public override FieldElement Half()
    {
        ulong[] z = ArrayUtil2.eior();
        lmw.cpuv(Bits, z);
        return new BinaryFieldElement(z);
    }

    public override bool IsCanonical()
    {
        return true;
    }

    public override int ToInt()
    {
        return (int)lmw.cput(Bits);
    }

    public override FieldElement Cube()
    {
        ulong[] z = ArrayUtil2.eior();
        lmw.cpuw(Bits, z);
        return new BinaryFieldElement(z);
    }

    public override FieldElement Quartic()
    {
        ulong[] z = ArrayUtil2.eior();
        lmw.cpuy(Bits, z);
        return new BinaryFieldElement(z);
    }

    /// <summary>
    /// These getters and the ones below return fixed constants that do not depend on Bits.
    /// </summary>
    public int GetTermOne()
    {
        return 3;
    }

    public int GetDegree()
    {
        return 131;
    }

    public int GetTermTwo()
    {
        return 2;
    }

    public int GetTermThree()
    {
        return 3;
    }

    public int GetCofactor()
    {
        return 8;
    }

    public override bool Equals(object obj)
    {
        return EqualsField(obj as BinaryFieldElement);
    }

    public override bool IsEqualTo(FieldElement other)
    {
        return EqualsField(other as BinaryFieldElement);
    }

    public bool EqualsField(BinaryFieldElement other)
    {
        // A reference match returns true at once. A null other returns false; the as casts in
        // Equals and IsEqualTo also give null for an object of a different type.
        if ((object)this == other)
            return true;
        if (null == other)
            return false;
        return ArrayUtil2.eioq(Bits, other.Bits);
    }

    public override int GetHashCode()
    {
        // The hash combines ArrayComparer.bxfu over Bits with the fixed value 131832 by XOR, so it
        // depends only on the array that EqualsField compares.
        return 131832 ^ ArrayComparer.bxfu(Bits, 0, 3);
    }
}
