/*
 * Represents a value modulo a fixed modulus that is read from the string table when the class
 * loads. The value is held as a uint array made by ElementArrays and processed by FieldArithmetic.
 * Each arithmetic method writes into a newly created array and returns a new element. Binary
 * operations cast the other operand to FieldElement2, so passing another IFieldElement type throws
 * InvalidCastException.
 */
using System;

/// <summary>
/// Element of a prime field whose value is stored as six 32-bit words.
/// </summary>
internal sealed class FieldElement2 : FieldElementBase
{
	public static readonly BigNumber2 Modulus = new BigNumber2(1, HexCodec.EncodeHexBytes(StringTable.GetString(1245976906)));

	protected internal readonly uint[] words;

	public FieldElement2(BigNumber2 value)
	{
		// Only values in [0, Modulus) are accepted. Null, negative or too-large values raise
		// ArgumentException.
		if (value == null || value.GetSign() < 0 || value.CompareTo(Modulus) >= 0)
			throw new ArgumentException(StringTable.GetString(1246136469), StringTable.GetString(1246136423));

		words = FieldArithmetic.FromBigInteger(value);
	}

	public FieldElement2()
	{
		words = ElementArrays.Create();
	}

	/// <summary>
	/// Keeps the given array itself rather than a copy, so the caller must not modify it
	/// afterwards.
	/// </summary>
	protected internal FieldElement2(uint[] value)
	{
		words = value;
	}

	public override bool IsZero
	{
		get { return ElementArrays.IsZero(words); }
	}

	public override bool IsOne
	{
		get { return ElementArrays.IsOne(words); }
	}

	public override bool IsOdd()
	{
		// Oddness is read from bit 0 of the stored words.
		return ElementArrays.GetBit(words, 0) == 1u;
	}

	public override BigNumber2 ToBigInteger()
	{
		return ElementArrays.ToBigInteger(words);
	}

	public override string FieldName
	{
		get { return StringTable.GetString(1246136412); }
	}

	public override int GetBitLength
	{
		get { return Modulus.GetBitLength(); }
	}

	public override IFieldElement Add(IFieldElement other)
	{
		uint[] result = ElementArrays.Create();
		FieldArithmetic.Add(words, ((FieldElement2)other).words, result);
		return new FieldElement2(result);
	}

	public override IFieldElement Twice()
	{
		uint[] result = ElementArrays.Create();
		FieldArithmetic.AddOne(words, result);
		return new FieldElement2(result);
	}

	public override IFieldElement Subtract(IFieldElement other)
	{
		uint[] result = ElementArrays.Create();
		FieldArithmetic.Subtract(words, ((FieldElement2)other).words, result);
		return new FieldElement2(result);
	}

	public override IFieldElement Multiply(IFieldElement other)
	{
		uint[] result = ElementArrays.Create();
		FieldArithmetic.Multiply(words, ((FieldElement2)other).words, result);
		return new FieldElement2(result);
	}

	/// <summary>
	/// Division multiplies this value by the inverse of the divisor.
	/// </summary>
	public override IFieldElement Divide(IFieldElement other)
	{
		uint[] result = ElementArrays.Create();
		FieldArithmetic.Invert(((FieldElement2)other).words, result);
		FieldArithmetic.Multiply(result, words, result);
		return new FieldElement2(result);
	}

	public override IFieldElement Halve()
	{
		uint[] result = ElementArrays.Create();
		FieldArithmetic.Negate(words, result);
		return new FieldElement2(result);
	}

	public override IFieldElement Reduce()
	{
		uint[] result = ElementArrays.Create();
		FieldArithmetic.Square(words, result);
		return new FieldElement2(result);
	}

	public override IFieldElement Square()
	{
		uint[] result = ElementArrays.Create();
		FieldArithmetic.Invert(words, result);
		return new FieldElement2(result);
	}

	/// <summary>
	/// Zero and one are their own roots, so this instance is returned for them. For any other
	/// value, x is raised to a fixed exponent through a chain of squarings and multiplications. The
	/// candidate is accepted only if its square equals x; otherwise null means x has no square root
	/// here.
	/// </summary>
	public override IFieldElement Sqrt()
	{
		uint[] value = words;
		if (ElementArrays.IsZero(value) || ElementArrays.IsOne(value))
			return this;

		// pow3 holds x^3. Each runN holds x raised to N consecutive one bits: run3 is x^7 and run6
		// is x^63. Later values reuse buffers whose old content is no longer needed, so names such
		// as run6 and run8 refer to one array.
		uint[] pow3 = ElementArrays.Create();
		FieldArithmetic.Square(value, pow3);
		FieldArithmetic.Multiply(pow3, value, pow3);

		uint[] run3 = ElementArrays.Create();
		FieldArithmetic.Square(pow3, run3);
		FieldArithmetic.Multiply(run3, value, run3);

		uint[] run6 = ElementArrays.Create();
		FieldArithmetic.SquareN(run3, 3, run6);
		FieldArithmetic.Multiply(run6, run3, run6);

		uint[] run8 = run6;
		FieldArithmetic.SquareN(run6, 2, run8);
		FieldArithmetic.Multiply(run8, pow3, run8);

		uint[] run16 = pow3;
		FieldArithmetic.SquareN(run8, 8, run16);
		FieldArithmetic.Multiply(run16, run8, run16);

		uint[] run19 = run8;
		FieldArithmetic.SquareN(run16, 3, run19);
		FieldArithmetic.Multiply(run19, run3, run19);

		uint[] run35 = ElementArrays.Create();
		FieldArithmetic.SquareN(run19, 16, run35);
		FieldArithmetic.Multiply(run35, run16, run35);

		uint[] run70 = run16;
		FieldArithmetic.SquareN(run35, 35, run70);
		FieldArithmetic.Multiply(run70, run35, run70);

		uint[] run140 = run35;
		FieldArithmetic.SquareN(run70, 70, run140);
		FieldArithmetic.Multiply(run140, run70, run140);

		uint[] run159 = run70;
		FieldArithmetic.SquareN(run140, 19, run159);
		FieldArithmetic.Multiply(run159, run19, run159);

		// Shifts in further runs so the exponent in binary reads 159 ones, a zero, 19 ones, then
		// 0111, then 000111, then a final 0.
		uint[] root = run159;
		FieldArithmetic.SquareN(root, 20, root);
		FieldArithmetic.Multiply(root, run19, root);
		FieldArithmetic.SquareN(root, 4, root);
		FieldArithmetic.Multiply(root, run3, root);
		FieldArithmetic.SquareN(root, 6, root);
		FieldArithmetic.Multiply(root, run3, root);
		FieldArithmetic.Square(root, root);

		// check reuses the buffer of run3, which is not needed after the last multiply.
		uint[] check = run3;
		FieldArithmetic.Square(root, check);

		if (!ElementArrays.Equal(value, check))
			return null;

		return new FieldElement2(root);
	}

	public override bool Equals(object obj)
	{
		return EqualsTyped(obj as FieldElement2);
	}

	public override bool EqualsElement(IFieldElement other)
	{
		return EqualsTyped(other as FieldElement2);
	}

	public bool EqualsTyped(FieldElement2 other)
	{
		// The same reference is equal. Null or another type is not equal. Otherwise the words are
		// compared.
		if (ReferenceEquals(this, other))
			return true;
		if (other == null)
			return false;
		return ElementArrays.Equal(words, other.words);
	}

	public override int GetHashCode()
	{
		// The hash mixes the modulus hash with a hash of the six words, so equal elements hash
		// alike.
		return Modulus.GetHashCode() ^ ByteUtil.ComputeHash(words, 0, 6);
	}
}
