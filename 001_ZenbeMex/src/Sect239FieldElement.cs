/*
 * Element of a binary field of degree 239, stored as ulong words. Computed results go into a
 * buffer freshly allocated from BigIntArithmetic, are filled by a BinaryFieldMath3 routine and are
 * wrapped in a new element. Binary operations cast their argument to Sect239FieldElement, so
 * passing another FieldElement type throws InvalidCastException.
 */
using System;

#pragma warning disable

/// <exclude/>
internal sealed class Sect239FieldElement : FieldElementBase
{
	/// <exclude/>
	protected internal readonly ulong[] words;

	/// <summary>
	/// Rejects null, a negative axjm() or an axjc() above 239 before the value is turned into
	/// words.
	/// </summary>
	public Sect239FieldElement(BigNumber x)
	{
		if (x == null || x.axjm() < 0 || x.axjc() > 239)
		{
			throw new ArgumentException("value invalid for field element", "x");
		}
		this.words = BinaryFieldMath3.DecodeElement(x);
	}
	public Sect239FieldElement()
	{
		this.words = BigIntArithmetic.eblt();
	}
	/// <summary>
	/// Keeps the caller's array itself, so the caller must not change it afterwards; the arithmetic
	/// methods pass in arrays they have just allocated.
	/// </summary>
	protected internal Sect239FieldElement(ulong[] x)
	{
		this.words = x;
	}
	public override bool IsOne()
	{
		return BigIntArithmetic.eblr(words);
	}
	public override bool IsZero()
	{
		return BigIntArithmetic.ebls(words);
	}
	public override bool IsEven()
	{
		return (words[0] & 1UL) != 0;
	}
	public override BigNumber GetNumber()
	{
		return BigIntArithmetic.eblt(words);
	}
	public override string ToHexText()
	{
		return "sect163r2 Field";
	}
	public override int GetBitLength()
	{
		return 239;
	}
	public override FieldElement Add(FieldElement y)
	{
		ulong[] z = BigIntArithmetic.eblt();
		BinaryFieldMath3.Xor4(this.words, ((Sect239FieldElement)y).words, z);
		return new Sect239FieldElement(z);
	}
	public override FieldElement Negate()
	{
		ulong[] ga = BigIntArithmetic.eblt();
		BinaryFieldMath3.CopyWithUnit(words, ga);
		return new Sect239FieldElement(ga);
	}
	/// <summary>
	/// In characteristic 2, subtraction and addition are the same XOR, so Subtract reuses Add.
	/// </summary>
	public override FieldElement Subtract(FieldElement y)
	{
		return Add(y);
	}
	public override FieldElement Multiply(FieldElement y)
	{
		ulong[] z = BigIntArithmetic.eblt();
		BinaryFieldMath3.Multiply(words, ((Sect239FieldElement)y).words, z);
		return new Sect239FieldElement(z);
	}
	public override FieldElement MultiplyAndAdd(FieldElement b, FieldElement c, FieldElement x)
	{
		// For the same reason, adding and subtracting the product term coincide here.
		return MultiplyAndSubtract(b, c, x);
	}
	public override FieldElement MultiplyAndSubtract(FieldElement b, FieldElement c, FieldElement x)
	{
		ulong[] x1, reduced;
		ulong[] aw = this.words;
		ulong[] bw = ((Sect239FieldElement)b).words;
		ulong[] cw = ((Sect239FieldElement)c).words;
		ulong[] xw = ((Sect239FieldElement)x).words;
		// Both products are XORed into one eblu() buffer and reduced once, so a*b + c*x costs a
		// single Reduce instead of two.
		x1 = BigIntArithmetic.eblu();
		BinaryFieldMath3.MultiplyXor(aw, bw, x1);
		BinaryFieldMath3.MultiplyXor(cw, xw, x1);
		reduced = BigIntArithmetic.eblt();
		BinaryFieldMath3.Reduce(x1, reduced);
		return new Sect239FieldElement(reduced);
	}
	public override FieldElement Divide(FieldElement b)
	{
		// Division is multiplication by the inverse that b.Invert() returns.
		return Multiply(b.Invert());
	}
	public override FieldElement Square()
	{
		return this;
	}
	public override FieldElement Increment()
	{
		ulong[] z = BigIntArithmetic.eblt();
		BinaryFieldMath3.SquareReduced(words, z);
		return new Sect239FieldElement(z);
	}
	public override FieldElement AddScaled(FieldElement x, FieldElement y)
	{
		return SubtractScaled(x, y);
	}
	public override FieldElement SubtractScaled(FieldElement x, FieldElement y)
	{
		ulong[] pb = words;
		ulong[] xw = ((Sect239FieldElement)x).words;
		ulong[] yw = ((Sect239FieldElement)y).words;
		ulong[] tt = BigIntArithmetic.eblu();
		// Works like MultiplyAndSubtract, but seeds the buffer from this element through
		// SquareRawCopy before XORing in x*y, again with a single Reduce.
		BinaryFieldMath3.SquareRawCopy(pb, tt);
		BinaryFieldMath3.MultiplyXor(xw, yw, tt);
		ulong[] z = BigIntArithmetic.eblt();
		BinaryFieldMath3.Reduce(tt, z);
		return new Sect239FieldElement(z);
	}
	public override FieldElement Power(int w)
	{
		// Any w below 1, such as 0 or -3, returns this same instance without allocating.
		if (w < 1)
		{
			return this;
		}
		ulong[] z = BigIntArithmetic.eblt();
		BinaryFieldMath3.SquareRepeated(words, w, z);
		return new Sect239FieldElement(z);
	}
	public override FieldElement Cube()
	{
		ulong[] z = BigIntArithmetic.eblt();
		BinaryFieldMath3.Exponentiate(words, z);
		return new Sect239FieldElement(z);
	}
	public override bool IsBinaryField()
	{
		return true;
	}
	public override int Trace()
	{
		return (int)BinaryFieldMath3.GetLowBit(words);
	}
	public override FieldElement Invert()
	{
		ulong[] z = BigIntArithmetic.eblt();
		BinaryFieldMath3.Invert(words, z);
		return new Sect239FieldElement(z);
	}
	public override FieldElement Halve()
	{
		ulong[] y = BigIntArithmetic.eblt();
		BinaryFieldMath3.SquareCarry(words, y);
		return new Sect239FieldElement(y);
	}
	public int Characteristic()
	{
		return 2;
	}
	public int Degree()
	{
		return 239;
	}
	public int MiddleExponent()
	{
		return 158;
	}
	public int LowPower()
	{
		return 0;
	}
	public int ConstantPower()
	{
		return 0;
	}
	public override bool Equals(object x)
	{
		return this.ValueEquals(x as Sect239FieldElement);
	}
	public override bool EqualsValue(FieldElement x)
	{
		return this.ValueEquals(x as Sect239FieldElement);
	}
	public bool ValueEquals(Sect239FieldElement x)
	{
		// Reference equality returns true at once. A null argument, or another type turned into
		// null by the as casts in Equals and EqualsValue, gives false. Otherwise ebls compares the
		// word arrays.
		if (this == x)
		{
			return true;
		}
		if (x == null)
		{
			return false;
		}
		return BigIntArithmetic.ebls(words, x.words);
	}
	public override int GetHashCode()
	{
		// Equal elements have equal words, so they give the same achx value and therefore the same
		// hash.
		return 23900158 ^ ByteArrayHelper.achx(words, 0, 4);
	}
}
