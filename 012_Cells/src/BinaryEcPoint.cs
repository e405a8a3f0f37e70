internal sealed partial class BinaryEcPoint : CurvePointBase
{
	/// <summary>
	/// The copy is built from the affine X and Y only, with null passed as the curve, so it carries
	/// no Z coordinate.
	/// </summary>
	protected override IPoint Clone()
	{
		return new BinaryEcPoint(null, GetAffineX(), GetAffineY());
	}
	
	/// <summary>
	/// Adds in projective form: each point's X and Y are brought to the other's scale with Z
	/// squared and Z cubed, the differences h and r pick out the special cases, and the result gets
	/// a Z built from h and both inputs' Z.
	/// </summary>
	public override IPoint Add(IPoint s)
	{
		if (IsInfinity())
		{
			return s;
		}
		if (s.IsInfinity())
		{
			return this;
		}
		if (this == s)
		{
			return Twice();
		}
		FieldContext curve = GetCurve();
		FieldElement8 x1 = (FieldElement8)GetRawX();
		FieldElement8 y1 = (FieldElement8)GetRawY();
		FieldElement8 x2 = (FieldElement8)s.GetRawX();
		FieldElement8 y2 = (FieldElement8)s.GetRawY();
		// Only the first Z coordinate is used, and results are built with a single Z as well.
		FieldElement8 z1 = (FieldElement8)GetRawZs()[0];
		FieldElement8 z2 = (FieldElement8)s.GetRawZs()[0];
		// ext, t2, t3 and t4 are scratch buffers that hold several values in turn, so the order of
		// steps matters: each one is overwritten only after its earlier value (u1, u2, s2, s1) has
		// been used.
		uint[] ext = BigIntHelper.CreateExt();
		uint[] t2 = BigIntHelper.Create();
		uint[] t3 = BigIntHelper.Create();
		uint[] t4 = BigIntHelper.Create();
		bool z1IsOne = z1.IsOne();
		uint[] u2;
		uint[] s2;
		// When Z1 is one, the other point's coordinates need no scaling and are used in place,
		// which skips one squaring and three multiplications.
		if (z1IsOne)
		{
			u2 = x2.Limbs;
			s2 = y2.Limbs;
		}
		else
		{
			// Squares Z1 and multiplies that by x2, then multiplies the square by Z1 again and by
			// y2, so s2 comes from y2 times Z1 cubed.
			s2 = t3;
			FieldArithmetic.SquareReduced(z1.Limbs, s2);
			u2 = t2;
			FieldArithmetic.MultiplyModulo(s2, x2.Limbs, u2);
			FieldArithmetic.MultiplyModulo(s2, z1.Limbs, s2);
			FieldArithmetic.MultiplyModulo(s2, y2.Limbs, s2);
		}
		bool z2IsOne = z2.IsOne();
		uint[] u1;
		uint[] s1;
		if (z2IsOne)
		{
			u1 = x1.Limbs;
			s1 = y1.Limbs;
		}
		else
		{
			// The same scaling in the other direction: x1 and y1 are scaled by Z2 squared and Z2
			// cubed.
			s1 = t4;
			FieldArithmetic.SquareReduced(z2.Limbs, s1);
			u1 = ext;
			FieldArithmetic.MultiplyModulo(s1, x1.Limbs, u1);
			FieldArithmetic.MultiplyModulo(s1, z2.Limbs, s1);
			FieldArithmetic.MultiplyModulo(s1, y1.Limbs, s1);
		}
		uint[] h = BigIntHelper.Create();
		FieldArithmetic.ConditionalSubtract(u1, u2, h);
		uint[] r = t2;
		FieldArithmetic.ConditionalSubtract(s1, s2, r);
		// A zero h means both points share an x after scaling. A zero r as well means they are the
		// same point, so it is doubled; otherwise they are opposites and the sum is infinity. This
		// also covers equal points that the earlier this == s test lets through.
		if (BigIntHelper.IsZero(h))
		{
			if (BigIntHelper.IsZero(r))
			{
				return Twice();
			}
			return curve.GetInfinity();
		}
		uint[] hSquared = t3;
		FieldArithmetic.SquareReduced(h, hSquared);
		uint[] g = BigIntHelper.Create();
		FieldArithmetic.MultiplyModulo(hSquared, h, g);
		uint[] v = t3;
		FieldArithmetic.MultiplyModulo(hSquared, u1, v);
		// g holds h cubed negated, and ext gets s1 times it as a double-width product, which is
		// folded into y3 only in the last two steps.
		FieldArithmetic.Negate(g, g);
		BigIntHelper.Multiply(s1, g, ext);
		FieldArithmetic.MultiplyByScalar(BigIntHelper.AddBothTo(v, v, g), g);
		FieldElement8 x3 = new FieldElement8(t4);
		FieldArithmetic.SquareReduced(r, x3.Limbs);
		FieldArithmetic.ConditionalSubtract(x3.Limbs, g, x3.Limbs);
		FieldElement8 y3 = new FieldElement8(g);
		FieldArithmetic.ConditionalSubtract(v, x3.Limbs, y3.Limbs);
		FieldArithmetic.MultiplyReduced(y3.Limbs, r, ext);
		FieldArithmetic.Square(ext, y3.Limbs);
		// z3 reuses h's buffer and then picks up each input Z that is not one.
		FieldElement8 z3 = new FieldElement8(h);
		if (!z1IsOne)
		{
			FieldArithmetic.MultiplyModulo(z3.Limbs, z1.Limbs, z3.Limbs);
		}
		if (!z2IsOne)
		{
			FieldArithmetic.MultiplyModulo(z3.Limbs, z2.Limbs, z3.Limbs);
		}
		return new BinaryEcPoint(curve, x3, y3, new FieldElement2[]{z3}, IsCompressed());
	}
	
	/// <summary>
	/// Doubles in projective form. A point with zero y is its own negative, so doubling it gives
	/// infinity.
	/// </summary>
	public override IPoint Twice()
	{
		if (IsInfinity())
		{
			return this;
		}
		FieldContext curve = GetCurve();
		FieldElement8 y1 = (FieldElement8)GetRawY();
		if (y1.IsZero())
		{
			return curve.GetInfinity();
		}
		FieldElement8 x1 = (FieldElement8)GetRawX();
		FieldElement8 z1 = (FieldElement8)GetRawZs()[0];
		uint[] y1Squared = BigIntHelper.Create();
		FieldArithmetic.SquareReduced(y1.Limbs, y1Squared);
		uint[] t = BigIntHelper.Create();
		FieldArithmetic.SquareReduced(y1Squared, t);
		uint[] m = BigIntHelper.Create();
		FieldArithmetic.SquareReduced(x1.Limbs, m);
		// m is built from x1 squared alone; no curve coefficient term enters it.
		FieldArithmetic.MultiplyByScalar(BigIntHelper.AddBothTo(m, m, m), m);
		uint[] s = y1Squared;
		FieldArithmetic.MultiplyModulo(y1Squared, x1.Limbs, s);
		// s is x1 times y1 squared, shifted up 2 bits, and t1 is y1 to the fourth, shifted up 3
		// bits, which scales them by 4 and 8.
		FieldArithmetic.MultiplyByScalar(ShiftOps.ShiftUpBits(7, s, 2, 0u), s);
		uint[] t1 = BigIntHelper.Create();
		FieldArithmetic.MultiplyByScalar(ShiftOps.ShiftUpBitsTo(7, t, 3, 0u, t1), t1);
		FieldElement8 x3 = new FieldElement8(t);
		FieldArithmetic.SquareReduced(m, x3.Limbs);
		// x3 is m squared less s twice; y3 is then m times (s minus x3), less t1.
		FieldArithmetic.ConditionalSubtract(x3.Limbs, s, x3.Limbs);
		FieldArithmetic.ConditionalSubtract(x3.Limbs, s, x3.Limbs);
		FieldElement8 y3 = new FieldElement8(s);
		FieldArithmetic.ConditionalSubtract(s, x3.Limbs, y3.Limbs);
		FieldArithmetic.MultiplyModulo(y3.Limbs, m, y3.Limbs);
		FieldArithmetic.ConditionalSubtract(y3.Limbs, t1, y3.Limbs);
		// z3 reuses m's buffer, which is no longer needed once y3 is done. It is derived from y1
		// and multiplied by Z1 unless Z1 is one.
		FieldElement8 z3 = new FieldElement8(m);
		FieldArithmetic.SubtractSmall(y1.Limbs, z3.Limbs);
		if (!z1.IsOne())
		{
			FieldArithmetic.MultiplyModulo(z3.Limbs, z1.Limbs, z3.Limbs);
		}
		return new BinaryEcPoint(curve, x3, y3, new FieldElement2[]{z3}, IsCompressed());
	}
	
	/// <summary>
	/// Returns twice this point plus b, with shortcuts: equal operands go to Triple, an infinite
	/// this gives b, and an infinite b gives Twice.
	/// </summary>
	public override IPoint Combine(IPoint b)
	{
		if (this == b)
		{
			return Triple();
		}
		if (IsInfinity())
		{
			return b;
		}
		if (b.IsInfinity())
		{
			return Twice();
		}
		FieldElement2 by2 = GetRawY();
		// With zero y, twice this point is infinity, so the result is just b.
		if (by2.IsZero())
		{
			return b;
		}
		return Twice().Add(b);
	}
	
	public override IPoint Triple()
	{
		// With zero y, doubling gives infinity, so three times the point is the point itself.
		if (IsInfinity() || GetRawY().IsZero())
		{
			return this;
		}
		return Twice().Add(this);
	}
	
	/// <summary>
	/// Rebuilds the point on the same curve from its affine coordinates, so the result carries no Z
	/// scaling.
	/// </summary>
	public override IPoint Normalize()
	{
		if (IsInfinity())
		{
			return this;
		}
		return new BinaryEcPoint(GetCurve(), GetAffineX(), GetAffineY());
	}
}
