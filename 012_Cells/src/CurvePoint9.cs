internal sealed partial class CurvePoint9 : CurvePointBase
{
	protected override IPoint CreateCopy()
	{
		FieldContext curve = null;
		return new CurvePoint9(curve, brqv(), brqw());
	}

	/// <summary>
	/// Adds two points held as x, y and a single z; when brre() holds for either operand the other
	/// is returned, and the same instance is sent to Double.
	/// </summary>
	public override IPoint AddDistinct(IPoint other)
	{
		if (brre())
		{
			return other;
		}
		if (other.brre())
		{
			return this;
		}
		if ((object)this == (object)other)
		{
			return Double();
		}
		FieldContext curve = brqt();
		FieldElement6 x1 = (FieldElement6)brqz();
		FieldElement6 y1 = (FieldElement6)brra();
		FieldElement6 x2 = (FieldElement6)other.brqz();
		FieldElement6 y2 = (FieldElement6)other.brra();
		FieldElement6 z1 = (FieldElement6)brrb()[0];
		FieldElement6 z2 = (FieldElement6)other.brrb()[0];
		uint[] extended = ArrayHelper2.alps();
		uint[] temp1 = ArrayHelper2.alpr();
		uint[] temp2 = ArrayHelper2.alpr();
		uint[] temp3 = ArrayHelper2.alpr();
		bool z1IsOne = z1.llg();
		uint[] u2;
		uint[] s2;
		// When z1 is one the other point's x and y are used directly; otherwise u2 and s2 are
		// derived from z1 and those coordinates in scratch buffers, and the block below does the
		// same for z2 and this point.
		if (z1IsOne)
		{
			u2 = x2.avbt;
			s2 = y2.avbt;
		}
		else
		{
			s2 = temp2;
			FieldArithmetic3.SquareElement(z1.avbt, s2);
			u2 = temp1;
			FieldArithmetic3.ModularMultiply(s2, x2.avbt, u2);
			FieldArithmetic3.ModularMultiply(s2, z1.avbt, s2);
			FieldArithmetic3.ModularMultiply(s2, y2.avbt, s2);
		}
		bool z2IsOne = z2.llg();
		uint[] u1;
		uint[] s1;
		if (z2IsOne)
		{
			u1 = x1.avbt;
			s1 = y1.avbt;
		}
		else
		{
			s1 = temp3;
			FieldArithmetic3.SquareElement(z2.avbt, s1);
			u1 = extended;
			FieldArithmetic3.ModularMultiply(s1, x1.avbt, u1);
			FieldArithmetic3.ModularMultiply(s1, z2.avbt, s1);
			FieldArithmetic3.ModularMultiply(s1, y1.avbt, s1);
		}
		// h comes from u1 and u2, and r from s1 and s2; r may reuse temp1 because u2, which can
		// live there, has already been read.
		uint[] h = ArrayHelper2.alpr();
		FieldArithmetic3.AddModulo(u1, u2, h);
		uint[] r = temp1;
		FieldArithmetic3.AddModulo(s1, s2, r);
		// A zero h with a zero r is handed to Double; a zero h alone yields curve.ltx().
		if (ArrayHelper2.alps(h))
		{
			if (ArrayHelper2.alps(r))
			{
				return Double();
			}
			return curve.ltx();
		}
		// Scratch arrays are recycled from here on: temp2, temp3, extended, g and h are each
		// overwritten or wrapped into a result element only after their last read, so reordering
		// these calls can corrupt inputs still needed.
		uint[] hSquared = temp2;
		FieldArithmetic3.SquareElement(h, hSquared);
		uint[] g = ArrayHelper2.alpr();
		FieldArithmetic3.ModularMultiply(hSquared, h, g);
		uint[] v = temp2;
		FieldArithmetic3.ModularMultiply(hSquared, u1, v);
		FieldArithmetic3.NegateElement(g, g);
		ArrayHelper2.alpu(s1, g, extended);
		FieldArithmetic3.AddCarry(ArrayHelper2.alps(v, v, g), g);
		FieldElement6 x3 = new FieldElement6(temp3);
		FieldArithmetic3.SquareElement(r, x3.avbt);
		FieldArithmetic3.AddModulo(x3.avbt, g, x3.avbt);
		FieldElement6 y3 = new FieldElement6(g);
		FieldArithmetic3.AddModulo(v, x3.avbt, y3.avbt);
		FieldArithmetic3.ReduceProduct(y3.avbt, r, extended);
		FieldArithmetic3.ReduceDoubleWidth(extended, y3.avbt);
		FieldElement6 z3 = new FieldElement6(h);
		// The multiplication by z1 or z2 is skipped when that z is one, saving a field
		// multiplication per operand.
		if (!z1IsOne)
		{
			FieldArithmetic3.ModularMultiply(z3.avbt, z1.avbt, z3.avbt);
		}
		if (!z2IsOne)
		{
			FieldArithmetic3.ModularMultiply(z3.avbt, z2.avbt, z3.avbt);
		}
		FieldElement2[] zs = new FieldElement2[1] { (FieldElement2)z3 };
		return new CurvePoint9(curve, (FieldElement2)x3, (FieldElement2)y3, zs, brrf());
	}

	/// <summary>
	/// Doubles the point with the same scratch-buffer reuse as AddDistinct; a y for which llf()
	/// holds gives curve.ltx().
	/// </summary>
	public override IPoint Double()
	{
		if (brre())
		{
			return this;
		}
		FieldContext curve = brqt();
		FieldElement6 y1 = (FieldElement6)brra();
		if (y1.llf())
		{
			return curve.ltx();
		}
		FieldElement6 x1 = (FieldElement6)brqz();
		FieldElement6 z1 = (FieldElement6)brrb()[0];
		uint[] t1 = ArrayHelper2.alpr();
		uint[] t2 = ArrayHelper2.alpr();
		uint[] ySquared = ArrayHelper2.alpr();
		FieldArithmetic3.SquareElement(y1.avbt, ySquared);
		uint[] t = ArrayHelper2.alpr();
		FieldArithmetic3.SquareElement(ySquared, t);
		bool z1IsOne = z1.llg();
		uint[] z1Squared = z1.avbt;
		if (!z1IsOne)
		{
			z1Squared = t2;
			FieldArithmetic3.SquareElement(z1.avbt, z1Squared);
		}
		FieldArithmetic3.AddModulo(x1.avbt, z1Squared, t1);
		uint[] m = t2;
		FieldArithmetic3.MultiplyReduce(x1.avbt, z1Squared, m);
		FieldArithmetic3.ModularMultiply(m, t1, m);
		FieldArithmetic3.AddCarry(ArrayHelper2.alps(m, m, m), m);
		// s is computed in place over ySquared, whose value is no longer needed once t holds its
		// square.
		uint[] s = ySquared;
		FieldArithmetic3.ModularMultiply(ySquared, x1.avbt, s);
		FieldArithmetic3.AddCarry(ShiftOps.ypu(8, s, 2, 0u), s);
		FieldArithmetic3.AddCarry(ShiftOps.yps(8, t, 3, 0u, t1), t1);
		FieldElement6 x3 = new FieldElement6(t);
		FieldArithmetic3.SquareElement(m, x3.avbt);
		FieldArithmetic3.AddModulo(x3.avbt, s, x3.avbt);
		FieldArithmetic3.AddModulo(x3.avbt, s, x3.avbt);
		FieldElement6 y3 = new FieldElement6(s);
		FieldArithmetic3.AddModulo(s, x3.avbt, y3.avbt);
		FieldArithmetic3.ModularMultiply(y3.avbt, m, y3.avbt);
		FieldArithmetic3.AddModulo(y3.avbt, t1, y3.avbt);
		FieldElement6 z3 = new FieldElement6(m);
		FieldArithmetic3.IncrementElement(y1.avbt, z3.avbt);
		if (!z1IsOne)
		{
			FieldArithmetic3.ModularMultiply(z3.avbt, z1.avbt, z3.avbt);
		}
		return new CurvePoint9(curve, (FieldElement2)x3, (FieldElement2)y3, new FieldElement2[1] { (FieldElement2)z3 }, brrf());
	}

	/// <summary>
	/// Returns Double().AddDistinct(other), twice this point plus other, with shortcuts for the
	/// same instance (Triple), brre() on either side, and a y for which llf() holds.
	/// </summary>
	public override IPoint Add(IPoint other)
	{
		if ((object)this == (object)other)
		{
			return Triple();
		}
		if (brre())
		{
			return other;
		}
		if (other.brre())
		{
			return Double();
		}
		if (brra().llf())
		{
			return other;
		}
		return Double().AddDistinct(other);
	}

	/// <summary>
	/// Computed as Double() plus this point; brre() or a y with llf() returns the point unchanged.
	/// </summary>
	public override IPoint Triple()
	{
		if (brre())
		{
			return this;
		}
		if (brra().llf())
		{
			return this;
		}
		return Double().AddDistinct((IPoint)this);
	}

	/// <summary>
	/// Keeps x, the z array and brrf(), replacing only y with brra().lln().
	/// </summary>
	public override IPoint ToAffine()
	{
		if (brre())
		{
			return this;
		}
		return new CurvePoint9(brqt(), brqz(), brra().lln(), brrb(), brrf());
	}
}
