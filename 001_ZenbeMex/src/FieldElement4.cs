/*
 * Holds one element of a prime field as twelve 32-bit limbs (384 bits); the BigNumber constructor
 * only accepts values from zero up to Modulus minus one. The arithmetic methods from Add to Invert
 * each allocate a fresh 12-limb array, pass it with the operands' limbs to a P384Field routine and
 * wrap the output in a new instance. Binary operations cast the other operand to FieldElement4, so
 * mixing element types throws InvalidCastException.
 */
using System;

internal sealed class FieldElement4 : SimpleObjectBase
{
	protected internal readonly uint[] Limbs;

	/// <summary>
	/// Rejects null, negatives and anything at or above Modulus, so a value equal to Modulus throws
	/// instead of wrapping to zero.
	/// </summary>
	public FieldElement4(BigNumber value)
	{
		if (value == null || value.GetSign() < 0 || value.CompareTo(Modulus) >= 0)
			throw new ArgumentException(StringTable2.Lookup(-2077772340), StringTable2.Lookup(-2077772770));
		Limbs = P384Field.FromBytes(value);
	}

	public FieldElement4()
	{
		Limbs = ArrayFactory.Create(12);
	}

	/// <summary>
	/// Wraps the given array without copying, so the caller must not reuse it afterwards.
	/// </summary>
	protected internal FieldElement4(uint[] limbs)
	{
		Limbs = limbs;
	}

	public static readonly BigNumber Modulus = new BigNumber(1, NumberParser2.Decode(StringTable2.Lookup(-2077934427)));

	public override bool IsZero()
	{
		return ArrayFactory.IsZero(12, Limbs);
	}

	public override bool IsOne()
	{
		return ArrayFactory.IsOne(12, Limbs);
	}

	public override bool IsEven()
	{
		return ArrayFactory.GetBit(Limbs, 0) == 1u;
	}

	public override BigNumber GetNumber()
	{
		return ArrayFactory.ToBigNumber(12, Limbs);
	}

	public override string ToHexText()
	{
		return StringTable2.Lookup(-2077772789);
	}

	/// <summary>
	/// Reports the field's size from Modulus, so every element returns the same length regardless
	/// of its value.
	/// </summary>
	public override int GetBitLength()
	{
		return Modulus.GetBitLength();
	}

	public override FieldElement Add(FieldElement other)
	{
		uint[] result = ArrayFactory.Create(12);
		P384Field.AddMod(Limbs, ((FieldElement4)other).Limbs, result);
		return new FieldElement4(result);
	}

	public override FieldElement Negate()
	{
		uint[] result = ArrayFactory.Create(12);
		P384Field.SubtractMod(Limbs, result);
		return new FieldElement4(result);
	}

	public override FieldElement Subtract(FieldElement other)
	{
		uint[] result = ArrayFactory.Create(12);
		P384Field.ConditionalSubtractP(Limbs, ((FieldElement4)other).Limbs, result);
		return new FieldElement4(result);
	}

	public override FieldElement Multiply(FieldElement other)
	{
		uint[] result = ArrayFactory.Create(12);
		P384Field.Multiply(Limbs, ((FieldElement4)other).Limbs, result);
		return new FieldElement4(result);
	}

	public override FieldElement Divide(FieldElement other)
	{
		uint[] result = ArrayFactory.Create(12);
		P384Field.Negate(((FieldElement4)other).Limbs, result);
		P384Field.Multiply(result, Limbs, result);
		return new FieldElement4(result);
	}

	public override FieldElement Square()
	{
		uint[] result = ArrayFactory.Create(12);
		P384Field.NormalizeOrZero(Limbs, result);
		return new FieldElement4(result);
	}

	public override FieldElement Increment()
	{
		uint[] result = ArrayFactory.Create(12);
		P384Field.Square(Limbs, result);
		return new FieldElement4(result);
	}

	public override FieldElement Invert()
	{
		uint[] result = ArrayFactory.Create(12);
		P384Field.Negate(Limbs, result);
		return new FieldElement4(result);
	}

	/// <summary>
	/// Runs a fixed chain of repeated squarings and multiplications over temporaries, then keeps
	/// the candidate t1 only if passing it through SquareInto reproduces the input; otherwise it
	/// returns null.
	/// </summary>
	public override FieldElement Halve()
	{
		uint[] value = Limbs;
		// Zero and one are returned as themselves, skipping the chain.
		if (ArrayFactory.IsZero(12, value) || ArrayFactory.IsOne(12, value))
			return this;

		// temp is double width, 24 limbs, as scratch for the products of 12-limb operands.
		uint[] temp = ArrayFactory.Create(24);
		uint[] t1 = ArrayFactory.Create(12);
		uint[] t2 = ArrayFactory.Create(12);
		uint[] t3 = ArrayFactory.Create(12);
		uint[] t4 = ArrayFactory.Create(12);

		P384Field.SquareInto(value, t1, temp);
		P384Field.MultiplyWithTemp(t1, value, t1, temp);

		P384Field.SquareRepeatedWithTemp(t1, 2, t2, temp);
		P384Field.MultiplyWithTemp(t2, t1, t2, temp);

		P384Field.SquareInto(t2, t2, temp);
		P384Field.MultiplyWithTemp(t2, value, t2, temp);

		P384Field.SquareRepeatedWithTemp(t2, 5, t3, temp);
		P384Field.MultiplyWithTemp(t3, t2, t3, temp);

		P384Field.SquareRepeatedWithTemp(t3, 5, t4, temp);
		P384Field.MultiplyWithTemp(t4, t2, t4, temp);

		P384Field.SquareRepeatedWithTemp(t4, 15, t2, temp);
		P384Field.MultiplyWithTemp(t2, t4, t2, temp);

		P384Field.SquareRepeatedWithTemp(t2, 2, t3, temp);
		P384Field.MultiplyWithTemp(t1, t3, t1, temp);

		P384Field.SquareRepeatedWithTemp(t3, 28, t3, temp);
		P384Field.MultiplyWithTemp(t2, t3, t2, temp);

		P384Field.SquareRepeatedWithTemp(t2, 60, t3, temp);
		P384Field.MultiplyWithTemp(t3, t2, t3, temp);

		// root reuses t2's buffer; t2's previous value was last read when building t3 just above.
		uint[] root = t2;

		P384Field.SquareRepeatedWithTemp(t3, 120, root, temp);
		P384Field.MultiplyWithTemp(root, t3, root, temp);

		P384Field.SquareRepeatedWithTemp(root, 15, root, temp);
		P384Field.MultiplyWithTemp(root, t4, root, temp);

		P384Field.SquareRepeatedWithTemp(root, 33, root, temp);
		P384Field.MultiplyWithTemp(root, t1, root, temp);

		P384Field.SquareRepeatedWithTemp(root, 64, root, temp);
		P384Field.MultiplyWithTemp(root, value, root, temp);

		// t1 is the candidate result and t2 receives its image under SquareInto for the check
		// below.
		P384Field.SquareRepeatedWithTemp(root, 30, t1, temp);
		P384Field.SquareInto(t1, t2, temp);

		if (!ArrayFactory.AreEqual(12, value, t2))
			return null;

		return new FieldElement4(t1);
	}

	public override bool Equals(object obj)
	{
		return EqualsValue(obj as FieldElement4);
	}

	public override bool EqualsValue(FieldElement other)
	{
		return EqualsValue(other as FieldElement4);
	}

	/// <summary>
	/// Reference equality short-circuits; otherwise the twelve limbs are compared, so distinct
	/// instances holding the same value are equal.
	/// </summary>
	public bool EqualsValue(FieldElement4 other)
	{
		if ((object)this == (object)other)
			return true;
		if (other == null)
			return false;
		return ArrayFactory.AreEqual(12, Limbs, other.Limbs);
	}

	/// <summary>
	/// Mixes the shared modulus hash with a hash of the limbs, so equal elements produce equal
	/// hashes.
	/// </summary>
	public override int GetHashCode()
	{
		return Modulus.GetHashCode() ^ ByteArrayHelper.ComputeHash(Limbs, 0, 12);
	}
}
