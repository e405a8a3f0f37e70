/*
 * Adds and doubles elliptic-curve points held as X, Y and a single Z over P521FieldElement
 * coordinates, where X is scaled by Z squared and Y by Z cubed. kyl is the general addition and
 * falls back to kym, the doubling, when both inputs turn out to be the same point. kyn and pdr
 * chain kym and kyl to get twice this point plus another, and three times this point. Each path
 * works in scratch arrays from ShiftOps.ypr(17) that are reused as soon as a value is consumed, so
 * the order of the P521Field calls cannot be changed freely.
 */
using System;
internal sealed partial class BinaryCurvePoint3 : CurvePointBase
{
	protected override IPoint kyi()
	{
		return new BinaryCurvePoint3(null, brqv(), brqw());
	}

	public override IPoint kyl(IPoint other)
	{
		// A point for which brre() is true acts as the identity of the addition, so the other
		// operand comes back unchanged.
		if (brre())
		{
			return other;
		}
		if (other.brre())
		{
			return this;
		}
		// This is reference equality only; two distinct objects with equal coordinates are caught
		// later by the zero-difference test.
		if (this == other)
		{
			return kym();
		}
		FieldContext curve = brqt();
		P521FieldElement x1 = (P521FieldElement)brqz();
		P521FieldElement y1 = (P521FieldElement)brra();
		P521FieldElement x2 = (P521FieldElement)other.brqz();
		P521FieldElement y2 = (P521FieldElement)other.brra();
		P521FieldElement z1 = (P521FieldElement)brrb()[0];
		P521FieldElement z2 = (P521FieldElement)other.brrb()[0];
		uint[] array = ShiftOps.ypr(17);
		uint[] array2 = ShiftOps.ypr(17);
		uint[] array3 = ShiftOps.ypr(17);
		uint[] array4 = ShiftOps.ypr(17);
		bool z1IsOne = z1.IsOne();
		uint[] array5;
		uint[] array6;
		// With Z1 equal to one, X2·Z1² and Y2·Z1³ are just X2 and Y2, so the other point's own
		// word arrays are read directly and the later steps never write to them.
		if (z1IsOne)
		{
			array5 = x2.words;
			array6 = y2.words;
		}
		else
		{
			array6 = array3;
			P521Field.Square(z1.words, array6);
			array5 = array2;
			P521Field.MultiplyReduce(array6, x2.words, array5);
			P521Field.MultiplyReduce(array6, z1.words, array6);
			P521Field.MultiplyReduce(array6, y2.words, array6);
		}
		bool z2IsOne = z2.IsOne();
		uint[] array7;
		uint[] array8;
		if (z2IsOne)
		{
			array7 = x1.words;
			array8 = y1.words;
		}
		else
		{
			array8 = array4;
			P521Field.Square(z2.words, array8);
			array7 = array;
			P521Field.MultiplyReduce(array8, x1.words, array7);
			P521Field.MultiplyReduce(array8, z2.words, array8);
			P521Field.MultiplyReduce(array8, y1.words, array8);
		}
		uint[] array9 = ShiftOps.ypr(17);
		// array9 is X1·Z2² minus X2·Z1², and array10 is Y1·Z2³ minus Y2·Z1³; array10 can reuse
		// array2 because X2·Z1² is not read again.
		P521Field.Subtract(array7, array5, array9);
		uint[] array10 = array2;
		P521Field.Subtract(array8, array6, array10);
		// A zero X difference means the same affine x. If the Y difference is also zero the points
		// are equal and are doubled; otherwise they are opposite and curve.ltx() is returned.
		if (ShiftOps.ypv(17, array9))
		{
			if (ShiftOps.ypv(17, array10))
			{
				return kym();
			}
			return curve.ltx();
		}
		// array3 is free once Y2·Z1³ has been consumed, so it takes the squared X difference and
		// then, in place, that square times X1·Z2².
		uint[] array11 = array3;
		P521Field.Square(array9, array11);
		uint[] array12 = ShiftOps.ypr(17);
		P521Field.MultiplyReduce(array11, array9, array12);
		uint[] array13 = array3;
		P521Field.MultiplyReduce(array11, array7, array13);
		// array receives Y1·Z2³ times the cubed difference; any X1·Z2² it held was last read on
		// the line before.
		P521Field.MultiplyReduce(array8, array12, array);
		// X3 is built in array4, which is free because Y1·Z2³ was last read on the previous line.
		// Its value is the squared Y difference plus the cubed X difference, minus twice the
		// product kept in array3.
		P521FieldElement x3 = new P521FieldElement(array4);
		P521Field.Square(array10, x3.words);
		P521Field.Add(x3.words, array12, x3.words);
		P521Field.Subtract(x3.words, array13, x3.words);
		P521Field.Subtract(x3.words, array13, x3.words);
		// Y3 reuses the cubed-difference buffer once X3 is done with it, and becomes the Y
		// difference times (array3 minus X3) minus the value in array.
		P521FieldElement y3 = new P521FieldElement(array12);
		P521Field.Subtract(array13, x3.words, y3.words);
		P521Field.MultiplyReduce(y3.words, array10, array2);
		P521Field.Subtract(array2, array, y3.words);
		// Z3 is the X difference times Z1 and Z2, and any factor equal to one is skipped.
		P521FieldElement z3 = new P521FieldElement(array9);
		if (!z1IsOne)
		{
			P521Field.MultiplyReduce(z3.words, z1.words, z3.words);
		}
		if (!z2IsOne)
		{
			P521Field.MultiplyReduce(z3.words, z2.words, z3.words);
		}
		FieldElement2[] array14 = new FieldElement2[1];
		array14[0] = z3;
		return new BinaryCurvePoint3(curve, x3, y3, array14, brrf());
	}

	public override IPoint kym()
	{
		if (brre())
		{
			return this;
		}
		FieldContext curve = brqt();
		P521FieldElement y1 = (P521FieldElement)brra();
		// A zero Y gives a vertical tangent, so doubling returns curve.ltx() before any field
		// arithmetic.
		if (y1.IsZero())
		{
			return curve.ltx();
		}
		P521FieldElement x1 = (P521FieldElement)brqz();
		P521FieldElement z1 = (P521FieldElement)brrb()[0];
		uint[] array = ShiftOps.ypr(17);
		uint[] array2 = ShiftOps.ypr(17);
		uint[] array3 = ShiftOps.ypr(17);
		P521Field.Square(y1.words, array3);
		uint[] array4 = ShiftOps.ypr(17);
		P521Field.Square(array3, array4);
		bool z1IsOne = z1.IsOne();
		// When Z1 is one its square is also one, so z1.words is used directly as Z1².
		uint[] array5 = z1.words;
		if (!z1IsOne)
		{
			array5 = array2;
			P521Field.Square(z1.words, array5);
		}
		// array holds X1 − Z1² and array2 holds X1 + Z1². Their product, passed through
		// ShiftOps.yps and Normalize, is the slope term in array6 that feeds both X3 and Y3.
		P521Field.Subtract(x1.words, array5, array);
		uint[] array6 = array2;
		P521Field.Add(x1.words, array5, array6);
		P521Field.MultiplyReduce(array6, array, array6);
		ShiftOps.yps(17, array6, array6, array6);
		P521Field.Normalize(array6);
		// array3 can be overwritten with Y1²·X1 because Y1² has already been squared into array4.
		uint[] array7 = array3;
		P521Field.MultiplyReduce(array3, x1.words, array7);
		ShiftOps.ypu(17, array7, 2, 0u);
		P521Field.Normalize(array7);
		ShiftOps.yps(17, array4, 3, 0u, array);
		P521Field.Normalize(array);
		// X3 is the slope term squared minus twice array7, written into array4 after its last use.
		P521FieldElement x3 = new P521FieldElement(array4);
		P521Field.Square(array6, x3.words);
		P521Field.Subtract(x3.words, array7, x3.words);
		P521Field.Subtract(x3.words, array7, x3.words);
		P521FieldElement y3 = new P521FieldElement(array7);
		P521Field.Subtract(array7, x3.words, y3.words);
		P521Field.MultiplyReduce(y3.words, array6, y3.words);
		P521Field.Subtract(y3.words, array, y3.words);
		// Z3 is 2·Y1, multiplied by Z1 unless Z1 is one, and is written into array6 after the
		// slope term's last use.
		P521FieldElement z3 = new P521FieldElement(array6);
		P521Field.Double(y1.words, z3.words);
		if (!z1IsOne)
		{
			P521Field.MultiplyReduce(z3.words, z1.words, z3.words);
		}
		FieldElement2[] array8 = new FieldElement2[1];
		array8[0] = z3;
		return new BinaryCurvePoint3(curve, x3, y3, array8, brrf());
	}

	public override IPoint kyn(IPoint other)
	{
		// Adding a point to its own double gives three times the point, which pdr computes.
		if (this == other)
		{
			return pdr();
		}
		if (brre())
		{
			return other;
		}
		if (other.brre())
		{
			return kym();
		}
		// With a zero Y, kym would return curve.ltx(), so the sum is just other; otherwise the
		// result is kym() followed by kyl(other).
		if (brra().IsZero())
		{
			return other;
		}
		return kym().kyl(other);
	}

	public override IPoint pdr()
	{
		// The identity and a zero-Y point are returned as they are; any other point is doubled and
		// then added to itself once more.
		if (brre() || brra().IsZero())
		{
			return this;
		}
		return kym().kyl(this);
	}

	public override IPoint kyo()
	{
		if (brre())
		{
			return this;
		}
		// The new point keeps X, the Z array and brrf(), and takes the square of Y.
		return new BinaryCurvePoint3(brqt(), brqz(), brra().Square(), brrb(), brrf());
	}
}
