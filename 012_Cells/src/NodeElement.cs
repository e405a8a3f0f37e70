/*
 * Implements point arithmetic on coordinates read as X from brqz(), Y from brra() and a third
 * value from brrb()[0]. Field steps are done on uint arrays through FieldMath3, with scratch
 * buffers from ArrayHelper2. Add scales each input's X and Y by the other's third coordinate
 * squared and cubed, takes their differences and builds the new coordinates from them, while
 * Double works from Y squared and X squared. Subtract and Normalize combine Double and Add, and
 * each non-shortcut result is a new NodeElement carrying this point's context and brrf() value.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

internal sealed partial class NodeElement : CurvePointBase
{
	protected override IPoint Generator()
	{
		return new NodeElement(null, this.brqv(), this.brqw());
	}

	/// <summary>
	///  Returns the sum of two values (<paramref name="na" />).
	/// </summary>
	/// <param name="na">value to add. </param>
	public override IPoint Add(IPoint na)
	{
		// When this point tests true for brre(), the other operand is returned unchanged, and the
		// next check does the reverse.
		if (this.brre())
		{
			return na;
		}
		if (na.brre())
		{
			return this;
		}
		if (this == na)
		{
			return this.Double();
		}
		FieldContext context = this.brqt();
		KeyItem primitive = (KeyItem)this.brqz();
		KeyItem primitive2 = (KeyItem)this.brra();
		KeyItem primitive3 = (KeyItem)na.brqz();
		KeyItem primitive4 = (KeyItem)na.brra();
		KeyItem primitive5 = (KeyItem)this.brrb()[0];
		KeyItem primitive6 = (KeyItem)na.brrb()[0];
		uint[] array = ArrayHelper2.alps();
		uint[] array2 = ArrayHelper2.alpr();
		uint[] array3 = ArrayHelper2.alpr();
		uint[] array4 = ArrayHelper2.alpr();
		bool flag = primitive5.llg();
		uint[] z;
		uint[] array7;
		// When this point's third coordinate (primitive5) passes llg(), na's X and Y are used as
		// they are. Otherwise na's X is multiplied by that coordinate squared and na's Y by it
		// cubed, with array7 holding the square before it is multiplied up.
		if (flag)
		{
			z = primitive3.anlv;
			array7 = primitive4.anlv;
		}
		else
		{
			array7 = array3;
			FieldMath3.Square(primitive5.anlv, array7);
			z = array2;
			FieldMath3.Multiply(array7, primitive3.anlv, z);
			FieldMath3.Multiply(array7, primitive5.anlv, array7);
			FieldMath3.Multiply(array7, primitive4.anlv, array7);
		}
		bool flag2 = primitive6.llg();
		uint[] array8;
		uint[] z2;
		// Same scaling the other way round: this point's X and Y are scaled by na's third
		// coordinate squared and cubed, unless that coordinate passes llg().
		if (flag2)
		{
			array8 = primitive.anlv;
			z2 = primitive2.anlv;
		}
		else
		{
			z2 = array4;
			FieldMath3.Square(primitive6.anlv, z2);
			array8 = array;
			FieldMath3.Multiply(z2, primitive.anlv, array8);
			FieldMath3.Multiply(z2, primitive6.anlv, z2);
			FieldMath3.Multiply(z2, primitive2.anlv, z2);
		}
		uint[] array9 = ArrayHelper2.alpr();
		FieldMath3.SubtractMod(array8, z, array9);
		uint[] array10 = array2;
		FieldMath3.SubtractMod(z2, array7, array10);
		// array9 is the difference of the scaled X values and array10 the difference of the scaled
		// Y values. Both zero means the points coincide and the result is Double; only the X
		// difference being zero returns context.ltx().
		if (ArrayHelper2.alps(array9))
		{
			if (ArrayHelper2.alps(array10))
			{
				return this.Double();
			}
			return context.ltx();
		}
		uint[] array11 = array3;
		FieldMath3.Square(array9, array11);
		uint[] array12 = ArrayHelper2.alpr();
		FieldMath3.Multiply(array11, array9, array12);
		uint[] y = array3;
		FieldMath3.Multiply(array11, array8, y);
		FieldMath3.Negate(array12, array12);
		// z2 is last read here; its buffer, array4, is handed to the new X value x afterwards.
		ArrayHelper2.alpu(z2, array12, array);
		FieldMath3.FromWord(ArrayHelper2.alps(y, y, array12), array12);
		KeyItem x = new KeyItem(array4);
		FieldMath3.Square(array10, x.anlv);
		FieldMath3.SubtractMod(x.anlv, array12, x.anlv);
		KeyItem w = new KeyItem(array12);
		FieldMath3.SubtractMod(y, x.anlv, w.anlv);
		FieldMath3.SubtractWide(w.anlv, array10, array);
		FieldMath3.ReduceWide(array, w.anlv);
		KeyItem z3 = new KeyItem(array9);
		// The new third coordinate starts as the X difference and picks up each input's third
		// coordinate only where that coordinate did not pass llg().
		if (!flag)
		{
			FieldMath3.Multiply(z3.anlv, primitive5.anlv, z3.anlv);
		}
		if (!flag2)
		{
			FieldMath3.Multiply(z3.anlv, primitive6.anlv, z3.anlv);
		}
		FieldElement2[] newscaledZ = new FieldElement2[] { z3 };
		return new NodeElement(context, x, w, newscaledZ, this.brrf());
	}

	/// <summary>
	///  Twice this point.
	/// </summary>
	public override IPoint Double()
	{
		if (this.brre())
		{
			return this;
		}
		FieldContext context = this.brqt();
		KeyItem primitive = (KeyItem)this.brra();
		// When Y tests true for llf(), the doubled point is context.ltx(), the same value Add
		// returns when only its X difference is zero.
		if (primitive.llf())
		{
			return context.ltx();
		}
		KeyItem primitive2 = (KeyItem)this.brqz();
		KeyItem primitive3 = (KeyItem)this.brrb()[0];
		uint[] array = ArrayHelper2.alpr();
		FieldMath3.Square(primitive.anlv, array);
		uint[] array2 = ArrayHelper2.alpr();
		FieldMath3.Square(array, array2);
		uint[] array3 = ArrayHelper2.alpr();
		FieldMath3.Square(primitive2.anlv, array3);
		FieldMath3.FromWord(ArrayHelper2.alps(array3, array3, array3), array3);
		uint[] array4 = array;
		FieldMath3.Multiply(array, primitive2.anlv, array4);
		FieldMath3.FromWord(ShiftOps.ypu(8, array4, 2, 0u), array4);
		uint[] array5 = ArrayHelper2.alpr();
		FieldMath3.FromWord(ShiftOps.yps(8, array2, 3, 0u, array5), array5);
		KeyItem x = new KeyItem(array2);
		FieldMath3.Square(array3, x.anlv);
		FieldMath3.SubtractMod(x.anlv, array4, x.anlv);
		FieldMath3.SubtractMod(x.anlv, array4, x.anlv);
		KeyItem w = new KeyItem(array4);
		FieldMath3.SubtractMod(array4, x.anlv, w.anlv);
		FieldMath3.Multiply(w.anlv, array3, w.anlv);
		FieldMath3.SubtractMod(w.anlv, array5, w.anlv);
		KeyItem z3 = new KeyItem(array3);
		FieldMath3.SubtractWithBorrow(primitive.anlv, z3.anlv);
		if (!primitive3.llg())
		{
			FieldMath3.Multiply(z3.anlv, primitive3.anlv, z3.anlv);
		}
		FieldElement2[] newscaledZ = new FieldElement2[] { z3 };
		return new NodeElement(context, x, w, newscaledZ, this.brrf());
	}

	public override IPoint Subtract(IPoint na)
	{
		// For distinct operands this returns Double().Add(na); a same-reference na is routed to
		// Normalize, and an na testing brre() yields Double() alone.
		if (this == na)
		{
			return this.Normalize();
		}
		if (this.brre())
		{
			return na;
		}
		if (na.brre())
		{
			return this.Double();
		}
		if (this.brra().llf())
		{
			return na;
		}
		return this.Double().Add(na);
	}

	public override IPoint Normalize()
	{
		if (this.brre() || this.brra().llf())
		{
			return this;
		}
		return this.Double().Add(this);
	}

	/// <summary>
	///  Returns value -this .
	/// </summary>
	public override IPoint Negate()
	{
		if (this.brre())
		{
			return this;
		}
		// Only Y changes, through lln(); X, the third-coordinate array and brrf() are passed
		// through.
		return new NodeElement(this.brqt(), this.brqz(), this.brra().lln(), this.brrb(), this.brrf());
	}
}
