/*
 * Holds a value modulo Modulus as an array of uint limbs and implements the FieldElement
 * operations through FieldMath. Each operation allocates a fresh limb array for its result and
 * wraps it in a new instance. Operands are cast to FieldElement5, so passing an element of another
 * FieldElement type throws InvalidCastException.
 */
using System;

internal sealed class FieldElement5 : SimpleObjectBase
{
    public static readonly BigNumber Modulus = new BigNumber(1,
        NumberParser2.Parse(StringTable2.Lookup(-2077948737)));
    public FieldElement5(BigNumber value)
    {
        // Only values in the range 0 to Modulus − 1 are accepted. Null, negative values and
        // anything at or above Modulus throw ArgumentException.
        if (value == null || value.GetSign() < 0 || value.CompareTo(Modulus)
            >= 0)
        {
            throw new ArgumentException(StringTable2.Lookup(
                -2077773180), StringTable2.Lookup(-2077773098));
        }
        limbs = FieldMath.FromBigNumber(value);
    }
    public FieldElement5()
    {
        limbs = LimbArray.Create();
    }
    /// <summary>
    /// Stores the caller's array itself without a range check, so callers must pass limbs already
    /// reduced below Modulus.
    /// </summary>
    protected internal FieldElement5(uint[] value)
    {
        limbs = value;
    }
    protected internal readonly uint[] limbs;
    /// <summary>
    /// Multiplier that Halve applies to its first candidate when that candidate's square does not
    /// match the input.
    /// </summary>
    private static readonly uint[] sqrtFactor = new uint[]
    {
        868209154u,
        3707425075u,
        579297866u,
        3280018344u,
        2824165628u,
        514782679u,
        2396984652u
    };

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsZero()
    {
        return LimbArray.IsZero(limbs);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsOne()
    {
        return LimbArray.IsOne(limbs);
    }
    public override bool IsEven()
    {
        return LimbArray.GetBit(limbs, 0) == 1U;
    }
    public override BigNumber GetNumber()
    {
        return LimbArray.ToBigNumber(limbs);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string ToHexText() => StringTable2.Lookup(-2077773117);

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetBitLength()
    {
        // Reports the bit length of Modulus, not of this element's value.
        return Modulus.GetBitLength();
    }
    public override FieldElement Add(FieldElement other)
    {
        uint[] result = LimbArray.Create();
        FieldMath.Add(limbs, ((FieldElement5)other).limbs, result);
        return new FieldElement5(result);
    }
    public override FieldElement Negate()
    {
        uint[] result = LimbArray.Create();
        FieldMath.AddOne(limbs, result);
        return new FieldElement5(result);
    }
    public override FieldElement Subtract(FieldElement other)
    {
        uint[] result = LimbArray.Create();
        FieldMath.Subtract(limbs, ((FieldElement5)other).limbs, result);
        return new FieldElement5(result);
    }
    public override FieldElement Multiply(FieldElement other)
    {
        uint[] result = LimbArray.Create();
        FieldMath.Multiply(limbs, ((FieldElement5)other).limbs, result);
        return new FieldElement5(result);
    }
    public override FieldElement Divide(FieldElement other)
    {
        uint[] result = LimbArray.Create();
        // Inverts the divisor into result, then multiplies that in place by this element's limbs.
        FieldMath.Invert(((FieldElement5)other).limbs, result);
        FieldMath.Multiply(result, limbs, result);
        return new FieldElement5(result);
    }
    public override FieldElement Square()
    {
        uint[] result = LimbArray.Create();
        FieldMath.Negate(limbs, result);
        return new FieldElement5(result);
    }
    public override FieldElement Increment()
    {
        uint[] result = LimbArray.Create();
        FieldMath.Square(limbs, result);
        return new FieldElement5(result);
    }
    public override FieldElement Invert()
    {
        uint[] result = LimbArray.Create();
        FieldMath.Invert(limbs, result);
        return new FieldElement5(result);
    }
    public override FieldElement Halve()
    {
        uint[] value = limbs;
        // Zero and one are returned as the same instance, since each squares to itself.
        if (LimbArray.IsZero(value) || LimbArray.IsOne(value))
        {
            return this;
        }
        uint[] t1 = LimbArray.Create();
        FieldMath.Square(value, t1);
        FieldMath.Multiply(t1, value, t1);
        // Several temporaries reuse an array whose earlier value is no longer read: t2 shares t1,
        // t6 shares t5, t7 shares t4, t8 shares t3, t10 shares t8, t11 shares t7, and check shares
        // t9. Reordering these steps could overwrite a value still needed, such as t2 and t6,
        // which are read again near the end.
        uint[] t2 = t1;
        FieldMath.Square(t1, t2);
        FieldMath.Multiply(t2, value, t2);
        uint[] t3 = LimbArray.Create();
        FieldMath.Square(t2, t3);
        FieldMath.Multiply(t3, value, t3);
        uint[] t4 = LimbArray.Create();
        FieldMath.SquareN(t3, 4, t4);
        FieldMath.Multiply(t4, t3, t4);
        uint[] t5 = LimbArray.Create();
        FieldMath.SquareN(t4, 3, t5);
        FieldMath.Multiply(t5, t2, t5);
        uint[] t6 = t5;
        FieldMath.SquareN(t5, 8, t6);
        FieldMath.Multiply(t6, t4, t6);
        uint[] t7 = t4;
        FieldMath.SquareN(t6, 4, t7);
        FieldMath.Multiply(t7, t3, t7);
        uint[] t8 = t3;
        FieldMath.SquareN(t7, 19, t8);
        FieldMath.Multiply(t8, t6, t8);
        uint[] t9 = LimbArray.Create();
        FieldMath.SquareN(t8, 42, t9);
        FieldMath.Multiply(t9, t8, t9);
        uint[] t10 = t8;
        FieldMath.SquareN(t9, 23, t10);
        FieldMath.Multiply(t10, t7, t10);
        uint[] t11 = t7;
        FieldMath.SquareN(t10, 84, t11);
        FieldMath.Multiply(t11, t9, t11);
        uint[] root = t11;
        FieldMath.SquareN(root, 20, root);
        FieldMath.Multiply(root, t6, root);
        FieldMath.SquareN(root, 3, root);
        FieldMath.Multiply(root, value, root);
        FieldMath.SquareN(root, 2, root);
        FieldMath.Multiply(root, value, root);
        FieldMath.SquareN(root, 4, root);
        FieldMath.Multiply(root, t2, root);
        FieldMath.Square(root, root);
        uint[] check = t9;
        FieldMath.Square(root, check);
        // The candidate is accepted only if its square equals the input exactly.
        if (LimbArray.AreEqual(value, check))
        {
            return new FieldElement5(root);
        }
        // The second candidate is the first one times sqrtFactor, checked the same way. If neither
        // squares back to the input, the result is null.
        FieldMath.Multiply(root, sqrtFactor, root);
        FieldMath.Square(root, check);
        if (LimbArray.AreEqual(value, check))
        {
            return new FieldElement5(root);
        }
        return null;
    }
    public override bool Equals(object other)
    {
        // Any argument that is not a FieldElement5, including null, compares unequal.
        return EqualsField(other as FieldElement5);
    }
    public override bool EqualsValue(FieldElement other)
    {
        return EqualsField((object)other as FieldElement5);
    }
    public bool EqualsField(FieldElement5 other)
    {
        if ((object)this == (object)other)
        {
            return true;
        }
        if (other == null)
        {
            return false;
        }
        return LimbArray.AreEqual(limbs, other.limbs);
    }
    public override int GetHashCode()
    {
        // Combines the hash of Modulus with a hash of the first seven limbs, so equal limbs give
        // equal hashes.
        return Modulus.GetHashCode() ^ ByteArrayHelper.HashRange(limbs, 0, 7);
    }
}
