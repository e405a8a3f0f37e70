/// <summary>
/// A curve point over a binary field, kept in projective coordinates.
/// </summary>
internal sealed class CurvePoint2 : CurveBase
{
	internal CurvePoint2(CurveContext curve, IFieldElement x, IFieldElement y)
		: base(curve, x, y)
	{
	}

	internal CurvePoint2(CurveContext curve, IFieldElement x, IFieldElement y, IFieldElement[] zs)
		: base(curve, x, y, zs)
	{
	}

	protected override TreeNode4 CopyPoint()
	{
		// The copy carries this point's affine X and Y and a null curve.
		return new CurvePoint2(null, GetAffineX(), GetAffineY());
	}

	public override IFieldElement Slope()
	{
		IFieldElement x = GetRawX();
		IFieldElement lambda = GetRawY();
		if (IsInfinity() || x.IsZero())
			return lambda;

		// For a finite point with non-zero X, the result is (L + X)·X, divided by Z unless Z is
		// one. For X = 0, the stored Y is returned unchanged.
		IFieldElement y = lambda.Add(x).Multiply(x);
		IFieldElement z = GetRawZCoords()[0];
		if (!z.IsOne())
			y = y.Divide(z);

		return y;
	}

	protected internal override bool IsVertical()
	{
		IFieldElement x = GetRawX();
		if (x.IsZero())
			return false;

		// Compares the lowest bits of the raw Y and X. A point with zero X always gives false.
		return GetRawY().TestBitZero() != x.TestBitZero();
	}

	public override TreeNode4 Add(TreeNode4 other)
	{
		if (IsInfinity())
			return other;

		if (other.IsInfinity())
			return this;

		CurveContext curve = GetCurve();
		IFieldElement x1 = GetRawX();
		IFieldElement x2 = other.GetRawX();

		// When this point has zero X, the work is handed to the other point. If both X values are
		// zero, the sum is infinity.
		if (x1.IsZero())
		{
			if (x2.IsZero())
				return curve.GetInfinity();

			return other.Add(this);
		}

		IFieldElement l1 = GetRawY();
		IFieldElement z1 = GetRawZCoords()[0];
		IFieldElement l2 = other.GetRawY();
		IFieldElement z2 = other.GetRawZCoords()[0];

		bool z1IsOne = z1.IsOne();
		IFieldElement u2 = x2;
		IFieldElement s2 = l2;
		// Each side's coordinates are scaled by the other point's Z, so the sums a and b compare
		// the points without any division.
		if (!z1IsOne)
		{
			u2 = u2.Multiply(z1);
			s2 = s2.Multiply(z1);
		}

		bool z2IsOne = z2.IsOne();
		IFieldElement u1 = x1;
		IFieldElement s1 = l1;
		if (!z2IsOne)
		{
			u1 = u1.Multiply(z2);
			s1 = s1.Multiply(z2);
		}

		IFieldElement a = s1.Add(s2);
		IFieldElement b = u1.Add(u2);

		// When b is zero both points share an X. If a is also zero they are equal and the sum is a
		// doubling; otherwise they cancel to infinity.
		if (b.IsZero())
		{
			if (a.IsZero())
				return Double();

			return curve.GetInfinity();
		}

		IFieldElement x3, l3, z3;
		if (x2.IsZero())
		{
			// When the other point has zero X, this point is normalized to affine form, so the
			// result is built with Z equal to one.
			TreeNode4 p = Normalize();
			x1 = p.GetX();
			IFieldElement y1 = p.Slope();

			IFieldElement l = y1.Add(l2).Divide(x1);

			x3 = l.Square().Add(l).Add(x1).Add(curve.GetA());
			// An X of zero gives the point (0, √b), since the curve equation then reduces to y² =
			// b.
			if (x3.IsZero())
				return new CurvePoint2(curve, x3, curve.GetB().Sqrt());

			l3 = l.Multiply(x1.Add(x3)).Add(x3).Add(y1).Divide(x3).Add(x3);
			z3 = curve.FromBigInteger(BigNumber2.One);
		}
		else
		{
			b = b.Square();

			IFieldElement au1 = a.Multiply(u1);
			IFieldElement au2 = a.Multiply(u2);

			x3 = au1.Multiply(au2);
			if (x3.IsZero())
				return new CurvePoint2(curve, x3, curve.GetB().Sqrt());

			IFieldElement abz2 = a.Multiply(b);
			if (!z2IsOne)
				abz2 = abz2.Multiply(z2);

			l3 = au2.Add(b).SquarePlusProduct(abz2, l1.Add(z1));

			z3 = abz2;
			if (!z1IsOne)
				z3 = z3.Multiply(z1);
		}

		return new CurvePoint2(curve, x3, l3, new IFieldElement[] { z3 });
	}

	public override TreeNode4 Double()
	{
		if (IsInfinity())
			return this;

		CurveContext curve = GetCurve();
		IFieldElement x1 = GetRawX();
		// A point with zero X doubles to infinity here.
		if (x1.IsZero())
			return curve.GetInfinity();

		IFieldElement l1 = GetRawY();
		IFieldElement z1 = GetRawZCoords()[0];

		bool z1IsOne = z1.IsOne();
		IFieldElement l1z1 = z1IsOne ? l1 : l1.Multiply(z1);
		IFieldElement z1Sq = z1IsOne ? z1 : z1.Square();
		IFieldElement a = curve.GetA();
		IFieldElement aZ1Sq = z1IsOne ? a : a.Multiply(z1Sq);

		IFieldElement t = l1.Square().Add(l1z1).Add(aZ1Sq);
		// When t is zero, the result is the point (0, √b).
		if (t.IsZero())
			return new CurvePoint2(curve, t, curve.GetB().Sqrt());

		IFieldElement x3 = t.Square();
		IFieldElement z3 = z1IsOne ? t : t.Multiply(z1Sq);
		IFieldElement l3 = (z1IsOne ? x1 : x1.Multiply(z1)).SquarePlusProduct(t, l1z1).Add(x3).Add(z3);

		return new CurvePoint2(curve, x3, l3, new IFieldElement[] { z3 });
	}

	public override TreeNode4 Subtract(TreeNode4 other)
	{
		if (IsInfinity())
			return other;

		// The result matches Double().Add(other). The fallback below uses that sum directly
		// whenever the other point has zero X or a Z other than one, so the fast formulas always
		// see an affine other point.
		if (other.IsInfinity())
			return Double();

		CurveContext curve = GetCurve();
		IFieldElement x1 = GetRawX();
		// With zero X this point doubles to infinity, so the result is simply other.
		if (x1.IsZero())
			return other;

		IFieldElement x2 = other.GetRawX();
		IFieldElement z2 = other.GetRawZCoords()[0];
		if (x2.IsZero() || !z2.IsOne())
			return Double().Add(other);

		IFieldElement l1 = GetRawY();
		IFieldElement z1 = GetRawZCoords()[0];
		IFieldElement l2 = other.GetRawY();

		IFieldElement x1Sq = x1.Square();
		IFieldElement l1Sq = l1.Square();
		IFieldElement z1Sq = z1.Square();
		IFieldElement l1z1 = l1.Multiply(z1);

		IFieldElement t = curve.GetA().Multiply(z1Sq).Add(l1Sq).Add(l1z1);
		IFieldElement l2Plus1 = l2.AddOne();
		IFieldElement a = curve.GetA().Add(l2Plus1).Multiply(z1Sq).Add(l1Sq).MultiplyPlusProduct(t, x1Sq, z1Sq);
		IFieldElement x2z1Sq = x2.Multiply(z1Sq);
		IFieldElement b = x2z1Sq.Add(t).Square();

		if (b.IsZero())
		{
			if (a.IsZero())
				return other.Double();

			return curve.GetInfinity();
		}

		if (a.IsZero())
			return new CurvePoint2(curve, a, curve.GetB().Sqrt());

		IFieldElement x3 = a.Square().Multiply(x2z1Sq);
		IFieldElement z3 = a.Multiply(b).Multiply(z1Sq);
		IFieldElement l3 = a.Add(b).Square().MultiplyPlusProduct(t, l2Plus1, z3);

		return new CurvePoint2(curve, x3, l3, new IFieldElement[] { z3 });
	}

	public override TreeNode4 Negate()
	{
		if (IsInfinity())
			return this;

		IFieldElement x = GetRawX();
		if (x.IsZero())
			return this;

		IFieldElement l = GetRawY();
		IFieldElement z = GetRawZCoords()[0];
		// Negation keeps X and Z and replaces L with L + Z.
		return new CurvePoint2(GetCurve(), x, l.Add(z), new IFieldElement[] { z });
	}
}
