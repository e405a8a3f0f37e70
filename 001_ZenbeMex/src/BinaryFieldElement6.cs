/*
 * Wraps a BitPolynomial together with the field's degree and exponent list. Each arithmetic result
 * is built as a new element carrying the same degree and exponents, with the bit work done by
 * BitPolynomial methods. Operands are cast straight to BinaryFieldElement6, so another
 * FieldElement type throws InvalidCastException. Matching degree and exponents is checked only by
 * CheckCompatible, which callers run separately. Subtraction and the add/subtract variants of the
 * fused operations each share one implementation.
 */
using System;

internal sealed class BinaryFieldElement6 : FieldElementBase
{
	private int basisType;
	private int degree;
	private int[] exponents;
	internal BitPolynomial Bits;

	internal BinaryFieldElement6(int degree, int[] exponents, BitPolynomial bits)
	{
		this.degree = degree;
		// A single exponent gives basisType 2 and any other count gives 3, e.g. {k} gives 2 and
		// {k1, k2, k3} gives 3.
		basisType = (exponents.Length == 1) ? 2 : 3;
		this.exponents = exponents;
		Bits = bits;
	}

	public override int GetSign()
	{
		return Bits.cuho();
	}

	public override bool IsOne()
	{
		return Bits.cuhl();
	}

	public override bool IsZero()
	{
		return Bits.cuhm();
	}

	public override bool IsEven()
	{
		return Bits.cuhp();
	}

	public override BigNumber GetNumber()
	{
		return Bits.cuhq();
	}

	public override string ToHexText()
	{
		return StringTable2.Lookup(-2077774430);
	}

	public override int GetBitLength()
	{
		return degree;
	}

	public static void CheckCompatible(FieldElement first, FieldElement second)
	{
		// Checks the type, then the basis type, then degree and exponents, each failure with its
		// own ArgumentException message.
		if (!(first is BinaryFieldElement6) || !(second is BinaryFieldElement6))
			throw new ArgumentException(StringTable2.Lookup(-2077774376));
		BinaryFieldElement6 left = (BinaryFieldElement6)first;
		BinaryFieldElement6 right = (BinaryFieldElement6)second;
		if (left.basisType != right.basisType)
			throw new ArgumentException(StringTable2.Lookup(-2077774823));
		if (left.degree != right.degree || !ByteArrayHelper.achx(left.exponents, right.exponents))
			throw new ArgumentException(StringTable2.Lookup(-2077774760));
	}

	public override FieldElement Add(FieldElement other)
	{
		BitPolynomial sum = Bits.cuhs();
		BinaryFieldElement6 right = (BinaryFieldElement6)other;
		sum.cuhl(right.Bits, 0);
		return new BinaryFieldElement6(degree, exponents, sum);
	}

	public override FieldElement Negate()
	{
		return new BinaryFieldElement6(degree, exponents, Bits.cuhr());
	}

	public override FieldElement Subtract(FieldElement other)
	{
		// Returns exactly what Add returns for the same operand.
		return Add(other);
	}

	public override FieldElement Multiply(FieldElement other)
	{
		return new BinaryFieldElement6(degree, exponents, Bits.cuhm(((BinaryFieldElement6)other).Bits, degree, exponents));
	}

	public override FieldElement MultiplyAndAdd(FieldElement b, FieldElement x, FieldElement y)
	{
		return MultiplyAndSubtract(b, x, y);
	}

	public override FieldElement MultiplyAndSubtract(FieldElement b, FieldElement x, FieldElement y)
	{
		BitPolynomial ab, bBits, yBits, xy;
		BitPolynomial aBits = Bits;
		bBits = ((BinaryFieldElement6)b).Bits;
		BitPolynomial xBits = ((BinaryFieldElement6)x).Bits;
		yBits = ((BinaryFieldElement6)y).Bits;
		ab = aBits.cuhp(bBits, degree, exponents);
		xy = xBits.cuhp(yBits, degree, exponents);
		// If cuhl reports a match between ab and either input's Bits, ab is replaced by ab.cuhs()
		// before the in-place cuhl calls below, so those calls modify the replacement rather than
		// that instance.
		if (BitPolynomial.cuhl(ref ab, ref aBits) || BitPolynomial.cuhl(ref ab, ref bBits))
			ab = ab.cuhs();
		ab.cuhl(xy, 0);
		// After xy is folded in at offset 0, the combined value goes through cuhl with the field's
		// degree and exponents.
		ab.cuhl(degree, exponents);
		return new BinaryFieldElement6(degree, exponents, ab);
	}

	public override FieldElement Divide(FieldElement other)
	{
		FieldElement inverse = other.Invert();
		return Multiply(inverse);
	}

	public override FieldElement Square()
	{
		return this;
	}

	public override FieldElement Increment()
	{
		return new BinaryFieldElement6(degree, exponents, Bits.cuhm(degree, exponents));
	}

	public override FieldElement AddScaled(FieldElement x, FieldElement y)
	{
		return SubtractScaled(x, y);
	}

	public override FieldElement SubtractScaled(FieldElement x, FieldElement y)
	{
		BitPolynomial aa, yBits, xy;
		BitPolynomial aBits = Bits;
		BitPolynomial xBits = ((BinaryFieldElement6)x).Bits;
		yBits = ((BinaryFieldElement6)y).Bits;
		aa = aBits.cuhp(degree, exponents);
		xy = xBits.cuhp(yBits, degree, exponents);
		if (BitPolynomial.cuhl(ref aa, ref aBits))
			aa = aa.cuhs();
		aa.cuhl(xy, 0);
		aa.cuhl(degree, exponents);
		return new BinaryFieldElement6(degree, exponents, aa);
	}

	public override FieldElement Power(int count)
	{
		if (count >= 1) {
			return new BinaryFieldElement6(degree, exponents, Bits.cuhl(count, degree, exponents));
		}
		return this;
	}

	public override FieldElement Invert()
	{
		return new BinaryFieldElement6(degree, exponents, Bits.cuhn(degree, exponents));
	}

	public override FieldElement Halve()
	{
		// Elements for which IsZero or IsOne holds are returned as they are; any other goes
		// through Power with degree − 1, e.g. degree 163 calls Power(162).
		if (!Bits.cuhm() && !Bits.cuhl())
			return Power(degree - 1);
		return this;
	}

	public int GetBasisType()
	{
		return basisType;
	}

	public int GetDegree()
	{
		return degree;
	}

	public int GetFirstExponent()
	{
		return exponents[0];
	}

	public int GetSecondExponent()
	{
		// Missing exponents read as 0, so exponents {k} report 0 for both the second and the
		// third.
		return exponents.Length < 2 ? 0 : exponents[1];
	}

	public int GetThirdExponent()
	{
		return exponents.Length < 3 ? 0 : exponents[2];
	}

	public override bool Equals(object @object)
	{
		BinaryFieldElement6 other = @object as BinaryFieldElement6;
		return other != null && EqualsElement(other);
	}

	public bool EqualsElement(BinaryFieldElement6 other)
	{
		if (ReferenceEquals(this, other))
			return true;
		return (degree == other.degree) && (basisType == other.basisType) && (ByteArrayHelper.achx(exponents, other.exponents)) && Bits.Equals(other.Bits);
	}

	public override int GetHashCode()
	{
		// Uses the same parts EqualsElement compares, except basisType, which follows from the
		// exponent count.
		return Bits.GetHashCode() ^ degree ^ ByteArrayHelper.achx(exponents);
	}
}
