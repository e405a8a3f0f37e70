/*
 * Represents an element of the 521-bit prime field as 17 32-bit words, 544 bits in all. It
 * implements the field interface by handing each operation to BinaryArithmetic with a fresh
 * 17-word result array. Operations return new elements and never write to their operands, so
 * elements can be shared. Operands must be BinaryFieldElement4, or the casts throw.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class BinaryFieldElement4 : FieldElementBase
{
	/// <summary>
	/// The element's value; the protected constructor adopts the caller's array without copying it.
	/// </summary>
	protected internal readonly uint[] words;

	public BinaryFieldElement4(BigNumber2 value)
	{
		// Only values in [0, FieldOrder) are accepted; null, negative or too-large input throws
		// ArgumentException.
		if (value == null || value.GetSign() < 0 || value.CompareTo(FieldOrder) >= 0)
		{
			throw new ArgumentException(StringTable.GetString(1246137963), StringTable.GetString(1246137925));
		}
		words = BinaryArithmetic.FromBigInteger(value);
	}

	public BinaryFieldElement4()
	{
		// Zero element.
		words = ArrayOps.Create(17);
	}

	protected internal BinaryFieldElement4(uint[] x)
	{
		words = x;
	}

	/// <summary>
	/// The field modulus, parsed from hex text; it bounds constructor input and gives FieldSize.
	/// </summary>
	public static readonly BigNumber2 FieldOrder = new BigNumber2(1, HexCodec.EncodeHexBytes(StringTable.GetString(1245973454)));

	[SpecialName]
	public override bool IsZero()
	{
		return ArrayOps.IsZero(17, words);
	}

	[SpecialName]
	public override bool IsOne()
	{
		return ArrayOps.IsOne(17, words);
	}

	public override bool IsOdd()
	{
		return ArrayOps.GetBit(words, 0) == 1u;
	}

	public override BigNumber2 ToInteger()
	{
		return ArrayOps.ToBigInteger(17, words);
	}

	[SpecialName]
	public override string FieldName()
	{
		return StringTable.GetString(1246137906);
	}

	[SpecialName]
	public override int FieldSize()
	{
		return FieldOrder.GetBitLength();
	}

	public override IFieldElement Add(IFieldElement other)
	{
		uint[] z = ArrayOps.Create(17);
		BinaryArithmetic.Add(words, ((BinaryFieldElement4)other).words, z);
		return new BinaryFieldElement4(z);
	}

	public override IFieldElement Invert()
	{
		uint[] array = ArrayOps.Create(17);
		BinaryArithmetic.AddOne(words, array);
		return new BinaryFieldElement4(array);
	}

	public override IFieldElement Subtract(IFieldElement other)
	{
		uint[] z = ArrayOps.Create(17);
		BinaryArithmetic.Subtract(words, ((BinaryFieldElement4)other).words, z);
		return new BinaryFieldElement4(z);
	}

	public override IFieldElement Multiply(IFieldElement other)
	{
		uint[] z = ArrayOps.Create(17);
		BinaryArithmetic.Multiply(words, ((BinaryFieldElement4)other).words, z);
		return new BinaryFieldElement4(z);
	}

	public override IFieldElement Divide(IFieldElement divisor)
	{
		uint[] z = ArrayOps.Create(17);
		// Computes the divisor's inverse into z, then multiplies it by this element, writing the
		// product back into z.
		BinaryArithmetic.Inverse(((BinaryFieldElement4)divisor).words, z);
		BinaryArithmetic.Multiply(z, words, z);
		return new BinaryFieldElement4(z);
	}

	public override IFieldElement Cube()
	{
		uint[] array = ArrayOps.Create(17);
		BinaryArithmetic.Negate(words, array);
		return new BinaryFieldElement4(array);
	}

	public override IFieldElement SquareRoot()
	{
		uint[] array = ArrayOps.Create(17);
		BinaryArithmetic.Square(words, array);
		return new BinaryFieldElement4(array);
	}

	public override IFieldElement Square()
	{
		uint[] array = ArrayOps.Create(17);
		BinaryArithmetic.Inverse(words, array);
		return new BinaryFieldElement4(array);
	}

	public override IFieldElement TrySquareRoot()
	{
		uint[] array = words;
		// Zero and one return this element unchanged.
		if (ArrayOps.IsZero(17, array) || ArrayOps.IsOne(17, array))
		{
			return this;
		}
		// Scratch space reused by every squaring below.
		uint[] buffer = ArrayOps.Create(33);
		uint[] root = ArrayOps.Create(17);
		uint[] check = ArrayOps.Create(17);
		// Raises the value to 2^519 by 519 successive squarings, then squares that candidate and
		// compares it with the input; a mismatch returns null.
		BinaryArithmetic.SquareN(array, 519, root, buffer);
		BinaryArithmetic.Square(root, check, buffer);
		if (!ArrayOps.AreEqual(17, array, check))
		{
			return null;
		}
		return new BinaryFieldElement4(root);
	}

	public override bool Equals(object other)
	{
		return EqualsElement(other as BinaryFieldElement4);
	}

	public override bool IsEqualTo(IFieldElement other)
	{
		return EqualsElement(other as BinaryFieldElement4);
	}

	/// <summary>
	/// Checks the same instance first, then null, then compares all 17 words.
	/// </summary>
	public bool EqualsElement(BinaryFieldElement4 other)
	{
		if ((object)this == other)
		{
			return true;
		}
		if (other == null)
		{
			return false;
		}
		return ArrayOps.AreEqual(17, words, other.words);
	}

	public override int GetHashCode()
	{
		// Mixes the modulus hash with the hash of all 17 words, so elements equal under
		// EqualsElement hash alike.
		return FieldOrder.GetHashCode() ^ ByteUtil.ComputeHash(words, 0, 17);
	}
}
