/*
 * An element of the integers modulo modulus, held as uint limbs and worked on through
 * FieldArithmetic3. Each operation writes into a fresh limb array and wraps it in a new
 * FieldElement2, so existing elements are left as they were. Operands are cast to FieldElement2,
 * so passing another FieldElement subclass throws InvalidCastException.
 */
using System;

internal sealed class FieldElement2 : SimpleObjectBase
{
	public static readonly BigNumber modulus = new BigNumber(1, NumberParser2.etry("fffffff1ffffffffffffffffffffbfffdffffffffffffffffe"));

	protected internal readonly uint[] limbs;

	public FieldElement2(BigNumber value)
	{
		// Rejects null, a value whose axjm() is negative and any value not below modulus, throwing
		// ArgumentException.
		if (value == null || value.axjm() < 0 || value.CompareTo(modulus) >= 0)
		{
			throw new ArgumentException("value invalid for GenericPolynomialExtensionField", "x");
		}
		limbs = FieldArithmetic3.czpe(value);
	}

	public FieldElement2()
	{
		limbs = ArrayUtil.crqs();
	}

	protected internal FieldElement2(uint[] limbs)
	{
		this.limbs = limbs;
	}

	public override bool IsZero()
	{
		return ArrayUtil.crqt(limbs);
	}

	public override bool IsOne()
	{
		return ArrayUtil.crqs(limbs);
	}

	public override bool IsEven()
	{
		return ArrayUtil.crqs(limbs, 0) == 1;
	}

	public override BigNumber GetNumber()
	{
		return ArrayUtil.crqu(limbs);
	}

	public override string ToHexText()
	{
		// Returns the same fixed text for every element, not its value.
		return "GF(p^d)";
	}

	public override int GetBitLength()
	{
		return modulus.axjc();
	}

	public override FieldElement Add(FieldElement other)
	{
		uint[] result = ArrayUtil.crqs();
		FieldArithmetic3.czpe(limbs, ((FieldElement2)other).limbs, result);
		return new FieldElement2(result);
	}

	public override FieldElement Negate()
	{
		uint[] result = ArrayUtil.crqs();
		FieldArithmetic3.czpe(limbs, result);
		return new FieldElement2(result);
	}

	public override FieldElement Subtract(FieldElement other)
	{
		uint[] result = ArrayUtil.crqs();
		FieldArithmetic3.czpi(limbs, ((FieldElement2)other).limbs, result);
		return new FieldElement2(result);
	}

	public override FieldElement Multiply(FieldElement other)
	{
		uint[] result = ArrayUtil.crqs();
		FieldArithmetic3.czpg(limbs, ((FieldElement2)other).limbs, result);
		return new FieldElement2(result);
	}

	/// <summary>
	/// Applies to the divisor the same two-argument czpg that Invert uses, then the three-argument
	/// form that Multiply uses with this element, writing back into result.
	/// </summary>
	public override FieldElement Divide(FieldElement other)
	{
		uint[] result = ArrayUtil.crqs();
		FieldArithmetic3.czpg(((FieldElement2)other).limbs, result);
		FieldArithmetic3.czpg(result, limbs, result);
		return new FieldElement2(result);
	}

	public override FieldElement Square()
	{
		uint[] result = ArrayUtil.crqs();
		FieldArithmetic3.czph(limbs, result);
		return new FieldElement2(result);
	}

	public override FieldElement Increment()
	{
		uint[] result = ArrayUtil.crqs();
		FieldArithmetic3.czpj(limbs, result);
		return new FieldElement2(result);
	}

	public override FieldElement Invert()
	{
		uint[] result = ArrayUtil.crqs();
		FieldArithmetic3.czpg(limbs, result);
		return new FieldElement2(result);
	}

	/// <summary>
	/// Zero and one are returned unchanged. Other inputs go through a fixed chain of czpe and czpg
	/// steps into candidate; czpj of candidate must reproduce the input, otherwise null is
	/// returned, so callers must handle null.
	/// </summary>
	public override FieldElement Halve()
	{
		uint[] value = limbs;
		if (ArrayUtil.crqt(value) || ArrayUtil.crqs(value))
		{
			return this;
		}
		uint[] candidate = ArrayUtil.crqs();
		uint[] temp = ArrayUtil.crqs();
		FieldArithmetic3.czpj(value, candidate);
		FieldArithmetic3.czpg(candidate, value, candidate);
		FieldArithmetic3.czpe(candidate, 2, temp);
		FieldArithmetic3.czpg(temp, candidate, temp);
		FieldArithmetic3.czpe(temp, 4, candidate);
		FieldArithmetic3.czpg(candidate, temp, candidate);
		FieldArithmetic3.czpe(candidate, 8, temp);
		FieldArithmetic3.czpg(temp, candidate, temp);
		FieldArithmetic3.czpe(temp, 16, candidate);
		FieldArithmetic3.czpg(candidate, temp, candidate);
		FieldArithmetic3.czpe(candidate, 32, temp);
		FieldArithmetic3.czpg(temp, candidate, temp);
		FieldArithmetic3.czpe(temp, 64, candidate);
		FieldArithmetic3.czpg(candidate, temp, candidate);
		FieldArithmetic3.czpe(candidate, 62, candidate);
		FieldArithmetic3.czpj(candidate, temp);
		if (!ArrayUtil.crqv(value, temp))
		{
			return null;
		}
		return new FieldElement2(candidate);
	}

	public override bool Equals(object other)
	{
		return EqualsField(other as FieldElement2);
	}

	public override bool EqualsValue(FieldElement other)
	{
		return EqualsField(other as FieldElement2);
	}

	public bool EqualsField(FieldElement2 other)
	{
		// The same reference short-circuits to true; other types arrive as null through the as
		// casts and compare unequal.
		if (this == other)
		{
			return true;
		}
		if (other == null)
		{
			return false;
		}
		return ArrayUtil.crqv(limbs, other.limbs);
	}

	/// <summary>
	/// Mixes the modulus hash with a hash of the limbs taken by ByteArrayHelper.achx with arguments
	/// 0 and 6, so equal limb arrays give equal hashes.
	/// </summary>
	public override int GetHashCode()
	{
		return modulus.GetHashCode() ^ ByteArrayHelper.achx(limbs, 0, 6);
	}
}
