/*
 * A field element bounded by the static Modulus, stored as a uint limb array. Each FieldElement2
 * operation is delegated to WordMath or ModularMath, and the result array from WordArray.blme() is
 * wrapped in a new FieldElement3. Binary operations cast the other operand to FieldElement3, so
 * any other element type throws InvalidCastException.
 */
using System;

internal sealed class FieldElement3 : FieldElementBase2
{
	public static readonly BigNumber2 Modulus = new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188345007)));

	protected internal readonly uint[] Limbs;

	/// <summary>
	/// Null, a value with negative anwl(), or a value whose anwc(Modulus) is not below zero throws
	/// ArgumentException. Only values that pass every check are turned into limbs.
	/// </summary>
	public FieldElement3(BigNumber2 value)
	{
		if (value == null || value.anwl() < 0 || value.anwc(Modulus) >= 0)
		{
			throw new ArgumentException(StringPool.Lookup(-188355378), StringPool.Lookup(-188355396));
		}
		Limbs = WordMath.bxta(value);
	}

	public FieldElement3()
	{
		Limbs = WordArray.blme();
	}

	/// <summary>
	/// The caller's array itself is kept, so later writes to it change this element.
	/// </summary>
	protected internal FieldElement3(uint[] limbs)
	{
		Limbs = limbs;
	}

	public override bool IsZero()
	{
		return WordArray.blmf(Limbs);
	}

	public override bool IsOne()
	{
		return WordArray.blme(Limbs);
	}

	public override bool IsOdd()
	{
		return WordArray.blme(Limbs, 0) == 1u;
	}

	public override BigNumber2 ToInteger()
	{
		return WordArray.blmg(Limbs);
	}

	public override string FieldName()
	{
		return StringPool.Lookup(-188355455);
	}

	public override int BitLength()
	{
		return Modulus.anwa();
	}

	public override FieldElement2 Add(FieldElement2 other)
	{
		uint[] result = WordArray.blme();
		WordMath.bxta(Limbs, ((FieldElement3)other).Limbs, result);
		return new FieldElement3(result);
	}

	public override FieldElement2 Double()
	{
		uint[] result = WordArray.blme();
		WordMath.bxta(Limbs, result);
		return new FieldElement3(result);
	}

	public override FieldElement2 Subtract(FieldElement2 other)
	{
		uint[] result = WordArray.blme();
		WordMath.bxte(Limbs, ((FieldElement3)other).Limbs, result);
		return new FieldElement3(result);
	}

	public override FieldElement2 Multiply(FieldElement2 other)
	{
		uint[] result = WordArray.blme();
		WordMath.bxtc(Limbs, ((FieldElement3)other).Limbs, result);
		return new FieldElement3(result);
	}

	/// <summary>
	/// The divisor is inverted into result, which is then multiplied by this element, with result
	/// as both input and output.
	/// </summary>
	public override FieldElement2 Divide(FieldElement2 other)
	{
		uint[] result = WordArray.blme();
		ModularMath.ModularInverse(WordMath.bxsx, ((FieldElement3)other).Limbs, result);
		WordMath.bxtc(result, Limbs, result);
		return new FieldElement3(result);
	}

	public override FieldElement2 Cube()
	{
		uint[] result = WordArray.blme();
		WordMath.bxtc(Limbs, result);
		return new FieldElement3(result);
	}

	public override FieldElement2 Square()
	{
		uint[] result = WordArray.blme();
		WordMath.bxte(Limbs, result);
		return new FieldElement3(result);
	}

	public override FieldElement2 Invert()
	{
		uint[] result = WordArray.blme();
		ModularMath.ModularInverse(WordMath.bxsx, Limbs, result);
		return new FieldElement3(result);
	}

	/// <summary>
	/// Zero and one are returned as they are. Otherwise a fixed chain of WordMath calls builds a
	/// candidate, reusing arrays through aliases (t4 is t2, t5 is t1, and so on). The candidate is
	/// squared with the same call Square uses, and if that square differs from the input, null
	/// means no root exists.
	/// </summary>
	public override FieldElement2 SquareRoot()
	{
		uint[] value = Limbs;
		if (WordArray.blmf(value) || WordArray.blme(value))
		{
			return this;
		}
		uint[] t1 = WordArray.blme();
		WordMath.bxte(value, t1);
		WordMath.bxtc(t1, value, t1);
		uint[] t2 = WordArray.blme();
		WordMath.bxta(t1, 2, t2);
		WordMath.bxtc(t2, t1, t2);
		uint[] t3 = WordArray.blme();
		WordMath.bxta(t2, 4, t3);
		WordMath.bxtc(t3, t2, t3);
		uint[] t4 = t2;
		WordMath.bxta(t3, 2, t4);
		WordMath.bxtc(t4, t1, t4);
		uint[] t5 = t1;
		WordMath.bxta(t4, 10, t5);
		WordMath.bxtc(t5, t4, t5);
		uint[] t6 = t3;
		WordMath.bxta(t5, 10, t6);
		WordMath.bxtc(t6, t4, t6);
		uint[] t7 = t4;
		WordMath.bxte(t6, t7);
		WordMath.bxtc(t7, value, t7);
		uint[] root = t7;
		WordMath.bxta(root, 95, root);
		uint[] check = t6;
		WordMath.bxte(root, check);
		if (!WordArray.blmh(value, check))
		{
			return null;
		}
		return new FieldElement3(root);
	}

	public override bool Equals(object other)
	{
		return HasSameValue(other as FieldElement3);
	}

	public override bool IsEqualTo(FieldElement2 other)
	{
		return HasSameValue(other as FieldElement3);
	}

	public bool HasSameValue(FieldElement3 other)
	{
		if (this == other)
		{
			return true;
		}
		if (other == null)
		{
			return false;
		}
		return WordArray.blmh(Limbs, other.Limbs);
	}

	/// <summary>
	/// Combines the Modulus hash with ByteUtil.mha over the limbs from 0 with 4, so elements that
	/// HasSameValue treats as equal hash alike.
	/// </summary>
	public override int GetHashCode()
	{
		return Modulus.GetHashCode() ^ ByteUtil.mha(Limbs, 0, 4);
	}
}
