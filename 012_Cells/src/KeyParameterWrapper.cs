/*
 * Represents an element of the binary field of characteristic 2 and degree 233 as an array of
 * 64-bit words, with every arithmetic step delegated to BinaryFieldArithmetic4 and returned as a
 * new wrapper. Results go into fresh arrays from ArrayHelper2.alpt, and the fused operations
 * gather their products in a scratch array from alpu before one Reduce. Since addition and
 * subtraction coincide in characteristic 2, Subtract, MulAdd and MulAddPair forward to their
 * counterparts. Operands are cast to KeyParameterWrapper, so passing another element type throws
 * InvalidCastException.
 */
using System;

internal sealed class KeyParameterWrapper : FieldElementBase
{
	protected internal readonly ulong[] words;

	public override bool IsOne() => ArrayHelper2.alpr(words);

	public override bool IsZero() => ArrayHelper2.alps(words);

	public override bool IsOdd() => (words[0] & 1ul) != 0ul;

	public override BigNumber2 Value() => ArrayHelper2.alpt(words);

	[System.Runtime.CompilerServices.SpecialName]
	public override string Text()
	{
		return StringPool.Lookup(-188357887);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int BitLength()
	{
		// This is the fixed field degree, not the bit length of this element's value.
		return 233;
	}

	public override FieldElement2 Add(FieldElement2 a)
	{
		ulong[] array = ArrayHelper2.alpt();
		BinaryFieldArithmetic4.AddWords4(words, ((KeyParameterWrapper)a).words, array);
		return new KeyParameterWrapper(array);
	}

	public override FieldElement2 Inverse()
	{
		ulong[] array = ArrayHelper2.alpt();
		BinaryFieldArithmetic4.CopyWithOne(words, array);
		return new KeyParameterWrapper(array);
	}

	public override FieldElement2 Subtract(FieldElement2 a)
	{
		return Add(a);
	}

	public override FieldElement2 Multiply(FieldElement2 a)
	{
		ulong[] array = ArrayHelper2.alpt();
		BinaryFieldArithmetic4.Multiply(words, ((KeyParameterWrapper)a).words, array);
		return new KeyParameterWrapper(array);
	}

	public override FieldElement2 MulAdd(FieldElement2 a, FieldElement2 b, FieldElement2 e)
	{
		return MulSub(a, b, e);
	}

	public override FieldElement2 MulSub(FieldElement2 a, FieldElement2 b, FieldElement2 e)
	{
		// Computes this·a + b·e by accumulating both products into tt and reducing only once into
		// z, instead of two Multiply calls and an Add.
		ulong[] ax = words;
		ulong[] bx = ((KeyParameterWrapper)a).words;
		ulong[] xx = ((KeyParameterWrapper)b).words;
		ulong[] yx = ((KeyParameterWrapper)e).words;
		ulong[] tt = ArrayHelper2.alpu();
		BinaryFieldArithmetic4.MultiplyAndAdd(ax, bx, tt);
		BinaryFieldArithmetic4.MultiplyAndAdd(xx, yx, tt);
		ulong[] z = ArrayHelper2.alpt();
		BinaryFieldArithmetic4.Reduce(tt, z);
		return new KeyParameterWrapper(z);
	}

	public override FieldElement2 Divide(FieldElement2 a)
	{
		// Square in this class calls BinaryFieldArithmetic4.Invert, so the divisor passes through
		// that routine before the multiplication.
		return Multiply(a.Square());
	}

	public override FieldElement2 Half()
	{
		return this;
	}

	public override FieldElement2 Double()
	{
		ulong[] array = ArrayHelper2.alpt();
		BinaryFieldArithmetic4.Square(words, array);
		return new KeyParameterWrapper(array);
	}

	public override FieldElement2 MulAddPair(FieldElement2 a, FieldElement2 b)
	{
		return MulSubPair(a, b);
	}

	public override FieldElement2 MulSubPair(FieldElement2 a, FieldElement2 b)
	{
		ulong[] ax = words;
		ulong[] xx = ((KeyParameterWrapper)a).words;
		ulong[] yx = ((KeyParameterWrapper)b).words;
		ulong[] tt = ArrayHelper2.alpu();
		// Same single-reduction scheme as MulSub, with the first product replaced by this squared.
		BinaryFieldArithmetic4.SquareAndAdd(ax, tt);
		BinaryFieldArithmetic4.MultiplyAndAdd(xx, yx, tt);
		ulong[] z = ArrayHelper2.alpt();
		BinaryFieldArithmetic4.Reduce(tt, z);
		return new KeyParameterWrapper(z);
	}

	public override FieldElement2 SquareTimes(int a)
	{
		// Counts of zero or below return this same instance rather than a copy.
		if (a < 1)
		{
			return this;
		}
		ulong[] array = ArrayHelper2.alpt();
		BinaryFieldArithmetic4.SquareRepeated(words, a, array);
		return new KeyParameterWrapper(array);
	}

	public override FieldElement2 SquareRoot()
	{
		ulong[] array = ArrayHelper2.alpt();
		BinaryFieldArithmetic4.RaiseToPower(words, array);
		return new KeyParameterWrapper(array);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool HasSquareRoot()
	{
		return true;
	}

	public override int LegendreSymbol()
	{
		// Returns the trace bit from GetTraceBit cast to int.
		uint result = BinaryFieldArithmetic4.GetTraceBit(words);
		return (int)result;
	}

	public override FieldElement2 Square()
	{
		ulong[] array = ArrayHelper2.alpt();
		BinaryFieldArithmetic4.Invert(words, array);
		return new KeyParameterWrapper(array);
	}

	public override FieldElement2 Negate()
	{
		ulong[] array = ArrayHelper2.alpt();
		BinaryFieldArithmetic4.ExpandAndReduce(words, array);
		return new KeyParameterWrapper(array);
	}

	public KeyParameterWrapper(BigNumber2 a)
	{
		// Rejects null and any value for which anwl() is negative or anwa() exceeds 233, with an
		// ArgumentException.
		if (a == null || a.anwl() < 0 || a.anwa() > 233)
		{
			throw new ArgumentException(StringPool.Lookup(-188357816), StringPool.Lookup(-188357828));
		}
		words = BinaryFieldArithmetic4.ReadElement(a);
	}

	public KeyParameterWrapper()
	{
		words = ArrayHelper2.alpt();
	}

	/// <summary>
	/// The array is kept by reference, not copied, so the caller must not change it afterwards; the
	/// class's own methods pass freshly allocated arrays.
	/// </summary>
	protected internal KeyParameterWrapper(ulong[] a)
	{
		words = a;
	}

	public int GetCharacteristic()
	{
		return 2;
	}

	public int GetDimension()
	{
		return 233;
	}

	public int GetMiddleExponent()
	{
		// Degree 233, middle exponent 74 and both pentanomial terms 0 describe the trinomial x^233
		// + x^74 + 1.
		return 74;
	}

	public int GetPentanomialK1()
	{
		return 0;
	}

	public int GetPentanomialK2()
	{
		return 0;
	}

	public override bool Equals(object a)
	{
		return ValueEquals(a as KeyParameterWrapper);
	}

	public override bool IsSameAs(FieldElement2 a)
	{
		return ValueEquals(a as KeyParameterWrapper);
	}

	public bool ValueEquals(KeyParameterWrapper a)
	{
		// Identity is checked first and null second, before the word arrays are compared.
		if (this == a)
		{
			return true;
		}
		if (a == null)
		{
			return false;
		}
		return ArrayHelper2.alps(words, a.words);
	}

	public override int GetHashCode()
	{
		// Four 64-bit words cover 256 bits, enough for all 233 bits, and the hash over them is
		// mixed with a fixed constant.
		return 2330074 ^ ByteUtil.mha(words, 0, 4);
	}
}
