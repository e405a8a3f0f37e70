/*
 * Holds a field element as an array of uint words bounded by Modulus and implements the
 * FieldElementBase operations by delegating to ElementCodec. Each arithmetic method takes an
 * output array from ArrayCopier.aqbk(), has ElementCodec fill it, and wraps it through the
 * array-taking constructor. A second operand must itself be a BinaryFieldElement2 because it is
 * cast directly. Equality and hashing depend only on the words.
 */
using System;

internal sealed class BinaryFieldElement2 : FieldElementBase
{
	/// <summary>
	/// Exclusive upper bound checked by the BigNumber2 constructor; it also feeds GetDimension and
	/// every hash code.
	/// </summary>
	public static readonly BigNumber2 Modulus = new BigNumber2(1, HexCodec.EncodeHexBytes(StringTable.cgza(1245976494)));

	protected internal readonly uint[] words;

	public override bool IsZero()
	{
		return ArrayCopier.aqbl(words);
	}

	public override bool IsOne()
	{
		return ArrayCopier.aqbk(words);
	}

	public override bool IsOddValue()
	{
		return ArrayCopier.aqbk(words, 0) == 1;
	}

	public override BigNumber2 ToBigInteger()
	{
		return ArrayCopier.aqbm(words);
	}

	public override string GetFieldName()
	{
		return StringTable.cgza(1246138070);
	}

	public override int GetDimension()
	{
		return Modulus.eugp();
	}

	public BinaryFieldElement2(BigNumber2 value)
		: base()
	{
		// Rejects null, a value whose eugz() is below zero, and any value not strictly below
		// Modulus; passing Modulus itself throws ArgumentException.
		if (value == null || value.eugz() < 0 || value.CompareTo(Modulus) >= 0)
		{
			throw new ArgumentException(StringTable.cgza(1246138127), StringTable.cgza(1246138073));
		}
		words = ElementCodec.adai(value);
	}

	public BinaryFieldElement2()
	{
		words = ArrayCopier.aqbk();
	}

	/// <summary>
	/// Stores the given array reference without copying, so the caller must not modify it
	/// afterwards; the arithmetic methods hand over their output arrays this way.
	/// </summary>
	protected internal BinaryFieldElement2(uint[] values)
	{
		words = values;
	}

	public override IFieldElement Multiply(IFieldElement other)
	{
		uint[] array = ArrayCopier.aqbk();
		// The cast throws InvalidCastException when other is a different IFieldElement
		// implementation.
		ElementCodec.adai(words, ((BinaryFieldElement2)other).words, array);
		return new BinaryFieldElement2(array);
	}

	public override IFieldElement Square()
	{
		uint[] array = ArrayCopier.aqbk();
		ElementCodec.adai(words, array);
		return new BinaryFieldElement2(array);
	}

	public override IFieldElement Add(IFieldElement other)
	{
		uint[] array = ArrayCopier.aqbk();
		ElementCodec.adan(words, ((BinaryFieldElement2)other).words, array);
		return new BinaryFieldElement2(array);
	}

	public override IFieldElement Subtract(IFieldElement other)
	{
		uint[] array = ArrayCopier.aqbk();
		ElementCodec.adak(words, ((BinaryFieldElement2)other).words, array);
		return new BinaryFieldElement2(array);
	}

	public override IFieldElement Divide(IFieldElement other)
	{
		uint[] array = ArrayCopier.aqbk();
		ElementCodec.adak(((BinaryFieldElement2)other).words, array);
		ElementCodec.adak(array, words, array);
		return new BinaryFieldElement2(array);
	}

	public override IFieldElement Sqrt()
	{
		uint[] array = ArrayCopier.aqbk();
		ElementCodec.adal(words, array);
		return new BinaryFieldElement2(array);
	}

	public override IFieldElement Negate()
	{
		uint[] array = ArrayCopier.aqbk();
		ElementCodec.adan(words, array);
		return new BinaryFieldElement2(array);
	}

	public override IFieldElement Cube()
	{
		uint[] array = ArrayCopier.aqbk();
		ElementCodec.adak(words, array);
		return new BinaryFieldElement2(array);
	}

	public override IFieldElement Invert()
	{
		uint[] array = words;
		// Zero and one are returned as this without running the chain below.
		if (ArrayCopier.aqbl(array) || ArrayCopier.aqbk(array))
		{
			return this;
		}
		// zz is scratch shared by every step, while y and array2 take turns as outputs; calls with
		// an integer argument (2, 4, 8, 16, 32, 96, 94) alternate with calls combining two arrays.
		uint[] zz = ArrayCopier.aqbl();
		uint[] array2 = ArrayCopier.aqbk();
		uint[] y = ArrayCopier.aqbk();
		ElementCodec.adam(array, y, zz);
		ElementCodec.adai(y, array, y, zz);
		ElementCodec.adai(y, 2, array2, zz);
		ElementCodec.adai(array2, y, array2, zz);
		ElementCodec.adai(array2, 4, y, zz);
		ElementCodec.adai(y, array2, y, zz);
		ElementCodec.adai(y, 8, array2, zz);
		ElementCodec.adai(array2, y, array2, zz);
		ElementCodec.adai(array2, 16, y, zz);
		ElementCodec.adai(y, array2, y, zz);
		ElementCodec.adai(y, 32, y, zz);
		ElementCodec.adai(y, array, y, zz);
		ElementCodec.adai(y, 96, y, zz);
		ElementCodec.adai(y, array, y, zz);
		ElementCodec.adai(y, 94, y, zz);
		// The last step derives array2 from y with itself; unless that equals the original words
		// the method returns null, so callers must check for null.
		ElementCodec.adai(y, y, array2, zz);
		if (!ArrayCopier.aqbm(array, array2))
		{
			return null;
		}
		return new BinaryFieldElement2(y);
	}

	public override bool Equals(object obj)
	{
		return this.EqualsElement(obj as BinaryFieldElement2);
	}

	public override bool IsEqualTo(IFieldElement other)
	{
		return this.EqualsElement(other as BinaryFieldElement2);
	}

	public bool EqualsElement(BinaryFieldElement2 other)
	{
		if (this == other)
		{
			return true;
		}
		if (other == null)
		{
			return false;
		}
		return ArrayCopier.aqbm(words, other.words);
	}

	public override int GetHashCode()
	{
		return Modulus.GetHashCode() ^ ByteUtil.bxfu(words, 0, 8);
	}
}
