/*
 * Represents one element of a binary field whose value is held in an array of 64-bit words and is
 * limited to 571 bits when built from a BigNumber2. Each arithmetic method creates a new word
 * array, passes the operands' words and that array to BinaryFieldArithmetic, and wraps the array
 * in a new element. The fused forms MultiplyAddProduct and MultiplyAndSquare add both terms into
 * one double-length array from CreateExt and reduce it once at the end. Each operand must be a
 * BinaryFieldElement, because every method casts its argument.
 */
using System;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;

	internal sealed class BinaryFieldElement : FieldElementBase
	{
	    /// <summary>
	    /// Holds the element's bits. The reference is readonly but the array contents are not, and
	    /// the ulong[] constructor stores the caller's array itself rather than a copy.
	    /// </summary>
	    protected internal readonly ulong[] Words;

	    public BinaryFieldElement(BigNumber2 x)
	    {
	        // Rejects null, negative values and anything longer than 571 bits. A value with bit
	        // length 572 throws, while 2^570, which has bit length 571, is accepted.
	        if (x == null || x.GetSign() < 0 || x.GetBitLength() > 571)
	        {
	            throw new ArgumentException(StringPool.Lookup(-188358096), StringPool.Lookup(-188357916));
	        }

	        this.Words = BinaryFieldArithmetic.FromBigInteger(x);
	    }

	    public BinaryFieldElement()
	    {
	        this.Words = WordArray2.Create();
	    }

	    /// <summary>
	    /// Takes the given array as the element's storage. Every arithmetic method here passes it a
	    /// newly created array.
	    /// </summary>
	    protected internal BinaryFieldElement(ulong[] x)
	    {
	        this.Words = x;
	    }

	    public override bool IsZero()
	    {
	        return WordArray2.IsZero(Words);
	    }

	    public override bool IsOne()
	    {
	        return WordArray2.IsOne(Words);
	    }

	    public override bool IsOdd()
	    {
	        return (Words[0] & 1UL) != 0UL;
	    }

	    public override BigNumber2 ToBigInteger()
	    {
	        return WordArray2.ToBigInteger(Words);
	    }

	    public override string FieldName()
	    {
	        return StringPool.Lookup(-188357911);
	    }

	    public override int FieldSize()
	    {
	        return 571;
	    }

	    public override FieldElement2 Add(FieldElement2 b)
	    {
	        ulong[] z = WordArray2.Create();
	        // The cast throws InvalidCastException if b is another FieldElement2 type. The same
	        // applies to every method below that casts its argument.
	        BinaryFieldArithmetic.Add(this.Words, ((BinaryFieldElement)b).Words, z);
	        return new BinaryFieldElement(z);
	    }

	    public override FieldElement2 Square()
	    {
	        ulong[] z = WordArray2.Create();
	        BinaryFieldArithmetic.Square(this.Words, z);
	        return new BinaryFieldElement(z);
	    }

	    public override FieldElement2 Subtract(FieldElement2 b)
	    {
	        // Subtraction is the same operation as addition here. This matches Negate returning
	        // the element unchanged: each element is its own additive inverse.
	        return this.Add(b);
	    }

	    public override FieldElement2 Multiply(FieldElement2 b)
	    {
	        ulong[] z = WordArray2.Create();
	        BinaryFieldArithmetic.Multiply(this.Words, ((BinaryFieldElement)b).Words, z);
	        return new BinaryFieldElement(z);
	    }

	    public override FieldElement2 AddProduct(FieldElement2 b, FieldElement2 c, FieldElement2 d)
	    {
	        // Delegates to MultiplyAddProduct, so this method also yields this·b + c·d.
	        return this.MultiplyAddProduct(b, c, d);
	    }

	    public override FieldElement2 MultiplyAddProduct(FieldElement2 b, FieldElement2 c, FieldElement2 d)
	    {
	        ulong[] z = this.Words;
	        ulong[] x = ((BinaryFieldElement)b).Words;
	        ulong[] y = ((BinaryFieldElement)c).Words;
	        ulong[] a = ((BinaryFieldElement)d).Words;
	        // Both products go into one extended-length accumulator and are reduced together, so
	        // only one Reduce call is made.
	        ulong[] aa = WordArray2.CreateExt();
	        BinaryFieldArithmetic.MultiplyAddToExt(z, x, aa);
	        BinaryFieldArithmetic.MultiplyAddToExt(y, a, aa);
	        ulong[] ab = WordArray2.Create();
	        BinaryFieldArithmetic.Reduce(aa, ab);
	        return new BinaryFieldElement(ab);
	    }

	    public override FieldElement2 Divide(FieldElement2 b)
	    {
	        // Division is multiplication by b's inverse, so a zero b behaves however Invert
	        // handles it.
	        return this.Multiply(b.Invert());
	    }

	    public override FieldElement2 Negate()
	    {
	        return this;
	    }

	    public override FieldElement2 SquareRoot2()
	    {
	        ulong[] z = WordArray2.Create();
	        BinaryFieldArithmetic.SquareRoot2(this.Words, z);
	        return new BinaryFieldElement(z);
	    }

	    public override FieldElement2 MultiplyAndAdd(FieldElement2 c, FieldElement2 d)
	    {
	        // Delegates to MultiplyAndSquare, which yields this² + c·d.
	        return this.MultiplyAndSquare(c, d);
	    }

	    public override FieldElement2 MultiplyAndSquare(FieldElement2 b, FieldElement2 c)
	    {
	        ulong[] z = this.Words;
	        ulong[] x = ((BinaryFieldElement)b).Words;
	        ulong[] y = ((BinaryFieldElement)c).Words;
	        ulong[] aa = WordArray2.CreateExt();
	        // The square of this and the product b·c share one extended accumulator, and a single
	        // Reduce brings the sum back to field size.
	        BinaryFieldArithmetic.SquareAddToExt(z, aa);
	        BinaryFieldArithmetic.MultiplyAddToExt(x, y, aa);
	        ulong[] ab = WordArray2.Create();
	        BinaryFieldArithmetic.Reduce(aa, ab);
	        return new BinaryFieldElement(ab);
	    }

	    public override FieldElement2 Power(int pow)
	    {
	        // A count below one returns this instance itself. For example, Power(0) and Power(-3)
	        // both leave the value as it is.
	        if (pow < 1)
	        {
	            return this;
	        }

	        ulong[] z = WordArray2.Create();
	        BinaryFieldArithmetic.SquareN(this.Words, pow, z);
	        return new BinaryFieldElement(z);
	    }

	    public override FieldElement2 SquareRoot()
	    {
	        ulong[] z = WordArray2.Create();
	        BinaryFieldArithmetic.SquareRoot(this.Words, z);
	        return new BinaryFieldElement(z);
	    }

	    public override bool HasSquareRoot()
	    {
	        // Reports true for every element without looking at Words.
	        return true;
	    }

	    public override int LegendreSymbol()
	    {
	        return (int)BinaryFieldArithmetic.Trace(this.Words);
	    }

	    public override FieldElement2 Invert()
	    {
	        ulong[] z = WordArray2.Create();
	        BinaryFieldArithmetic.Invert(this.Words, z);
	        return new BinaryFieldElement(z);
	    }

	    public override FieldElement2 HalfTrace()
	    {
	        ulong[] z = WordArray2.Create();
	        BinaryFieldArithmetic.HalfTrace(this.Words, z);
	        return new BinaryFieldElement(z);
	    }

	    public int GetRepresentationIndex()
	    {
	        return 3;
	    }

	    /// <summary>
	    /// Agrees with FieldSize and with the 571-bit limit the BigNumber2 constructor enforces.
	    /// </summary>
	    public int GetDegree()
	    {
	        return 571;
	    }

	    public int GetSecondExponent()
	    {
	        return 2;
	    }

	    public int GetThirdExponent()
	    {
	        return 5;
	    }

	    public int GetFourthExponent()
	    {
	        return 10;
	    }

	    public override bool Equals(object other)
	    {
	        // The as cast turns an argument of any other type into null, which ValueEquals reports
	        // as unequal.
	        return this.ValueEquals(other as BinaryFieldElement);
	    }

	    public override bool IsEqualTo(FieldElement2 other)
	    {
	        return this.ValueEquals(other as BinaryFieldElement);
	    }

	    public bool ValueEquals(BinaryFieldElement other)
	    {
	        if (this == other)
	        {
	            return true;
	        }

	        if (other == null)
	        {
	            return false;
	        }

	        return WordArray2.AreEqual(this.Words, other.Words);
	    }

	    public override int GetHashCode()
	    {
	        // Hashes words 0 through 8 and XORs the result with a fixed constant. Nine 64-bit
	        // words give 576 bits, enough for the 571 bits the constructor allows.
	        return 5711052 ^ ByteUtil.HashCode(this.Words, 0, 9);
	    }
	}
