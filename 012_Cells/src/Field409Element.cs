/*
 * Element of a degree-409 field over base 2, stored as an array of 64-bit limbs, where seven limbs
 * (448 bits) hold the 409 bits. Each arithmetic method allocates a fresh limb array with
 * FieldElements.CreateNarrow, fills it through a BinaryField409 routine and wraps it in a new
 * element. Operands are cast to Field409Element, so passing another FieldElement2 type throws
 * InvalidCastException. Equality and hashing work on the limb values.
 */
using System;

internal sealed class Field409Element : FieldElementBase
{
	protected internal readonly ulong[] limbs;

	public Field409Element(BigNumber2 bigInteger)
	{
		// Rejects a null value, one whose anwl() is negative, or one whose anwa() exceeds 409,
		// before it is converted to limbs.
		if (bigInteger == null || bigInteger.anwl() < 0 || bigInteger.anwa() > 409)
		{
			throw new ArgumentException(StringPool.Lookup(-188358034), StringPool.Lookup(-188358062));
		}
		limbs = BinaryField409.RandomElement(bigInteger);
	}

	public Field409Element()
	{
		limbs = FieldElements.CreateNarrow();
	}

	/// <summary>
	/// Keeps the given array itself as the limbs without copying it, so later writes to that array
	/// show through this element.
	/// </summary>
	protected internal Field409Element(ulong[] x)
	{
		limbs = x;
	}

	public override bool IsOne()
	{
		return FieldElements.IsOne(limbs);
	}

	public override bool IsZero()
	{
		return FieldElements.IsZero(limbs);
	}

	public override bool IsOdd()
	{
		return (limbs[0] & 1L) != 0;
	}

	public override BigNumber2 Value()
	{
		return FieldElements.ToBytes(limbs);
	}

	public override string Text()
	{
		return StringPool.Lookup(-188358105);
	}

	public override int BitLength()
	{
		return 409;
	}

	public override FieldElement2 Add(FieldElement2 b)
	{
		ulong[] array = FieldElements.CreateNarrow();
		BinaryField409.AddElements(limbs, ((Field409Element)b).limbs, array);
		return new Field409Element(array);
	}

	public override FieldElement2 Inverse()
	{
		ulong[] array = FieldElements.CreateNarrow();
		BinaryField409.CopyAndAddOne(limbs, array);
		return new Field409Element(array);
	}

	public override FieldElement2 Subtract(FieldElement2 b)
	{
		// In a field of characteristic 2, subtraction equals addition, so this reuses Add.
		return Add(b);
	}

	public override FieldElement2 Multiply(FieldElement2 b)
	{
		ulong[] array = FieldElements.CreateNarrow();
		BinaryField409.Multiply(limbs, ((Field409Element)b).limbs, array);
		return new Field409Element(array);
	}

	public override FieldElement2 MulAdd(FieldElement2 b, FieldElement2 c, FieldElement2 d)
	{
		return MulSub(b, c, d);
	}

	public override FieldElement2 MulSub(FieldElement2 b, FieldElement2 c, FieldElement2 d)
	{
		// Both MultiplyAdd calls write into the same 13-limb buffer, which is then passed once to
		// Reduce to give the seven-limb result. Thirteen limbs hold 832 bits, enough for a product
		// of two 409-bit values, which needs at most 817 bits.
		ulong[] x = limbs;
		ulong[] x2 = ((Field409Element)b).limbs;
		ulong[] x3 = ((Field409Element)c).limbs;
		ulong[] x4 = ((Field409Element)d).limbs;
		ulong[] array = ShiftOps.yps(13);
		BinaryField409.MultiplyAdd(x, x2, array);
		BinaryField409.MultiplyAdd(x3, x4, array);
		ulong[] array2 = FieldElements.CreateNarrow();
		BinaryField409.Reduce(array, array2);
		return new Field409Element(array2);
	}

	public override FieldElement2 Divide(FieldElement2 b)
	{
		return Multiply(b.Square());
	}

	public override FieldElement2 Half()
	{
		return this;
	}

	public override FieldElement2 Double()
	{
		ulong[] array = FieldElements.CreateNarrow();
		BinaryField409.Square(limbs, array);
		return new Field409Element(array);
	}
		
	public override FieldElement2 MulAddPair(FieldElement2 b, FieldElement2 c)
	{
		return MulSubPair(b, c);
	}

	public override FieldElement2 MulSubPair(FieldElement2 b, FieldElement2 c)
	{
		ulong[] x = limbs;
		ulong[] x2 = ((Field409Element)b).limbs;
		ulong[] y = ((Field409Element)c).limbs;
		// Follows the same pattern as MulSub: SquareAdd of this element and MultiplyAdd of b and c
		// share one wide buffer before a single Reduce.
		ulong[] array = ShiftOps.yps(13);
		BinaryField409.SquareAdd(x, array);
		BinaryField409.MultiplyAdd(x2, y, array);
		ulong[] array2 = FieldElements.CreateNarrow();
		BinaryField409.Reduce(array, array2);
		return new Field409Element(array2);
	}

	public override FieldElement2 SquareTimes(int k)
	{
		// A k below 1 returns this same instance rather than a copy.
		if (k < 1)
		{
			return this;
		}
		ulong[] array = FieldElements.CreateNarrow();
		BinaryField409.SquareRepeated(limbs, k, array);
		return new Field409Element(array);
	}

	public override FieldElement2 SquareRoot()
	{
		ulong[] array = FieldElements.CreateNarrow();
		BinaryField409.ExpPowerChain(limbs, array);
		return new Field409Element(array);
	}

	public override bool HasSquareRoot()
	{
		return true;
	}

	public override int LegendreSymbol()
	{
		return (int)BinaryField409.LowBit(limbs);
	}

	public override FieldElement2 Square()
	{
		ulong[] array = FieldElements.CreateNarrow();
		BinaryField409.Invert(limbs, array);
		return new Field409Element(array);
	}

	public override FieldElement2 Negate()
	{
		ulong[] array = FieldElements.CreateNarrow();
		BinaryField409.Deinterleave(limbs, array);
		return new Field409Element(array);
	}

	public int Base()
	{
		return 2;
	}

	public int FieldDegree()
	{
		return 409;
	}

	public int Cofactor()
	{
		return 87;
	}

	public int SmallestExponent()
	{
		return 0;
	}

	public int Offset()
	{
		return 0;
	}

	public override bool Equals(object obj)
	{
		return SameValue(obj as Field409Element);
	}

	public override bool IsSameAs(FieldElement2 other)
	{
		return SameValue(other as Field409Element);
	}

	public bool SameValue(Field409Element other)
	{
		// The same reference is equal without comparing limbs. A null is unequal, and that
		// includes an object of another type, which the as casts in Equals and IsSameAs turn into
		// null.
		if (this == other)
		{
			return true;
		}
		if (other == null)
		{
			return false;
		}
		return FieldElements.Equal(limbs, other.limbs);
	}

	public override int GetHashCode()
	{
		// Combines a fixed constant with a hash of the limbs from ByteUtil.mha.
		return 4090087 ^ ByteUtil.mha(limbs, 0, 7);
	}
}
