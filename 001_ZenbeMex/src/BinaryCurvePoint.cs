/// <summary>
/// Point on a binary-field elliptic curve held as x, lambda and a single z coordinate, with the
/// stored y slot carrying lambda rather than y. Add, Twice, TwicePlus and Negate work on these raw
/// values and return new points. Infinity and the point with x zero are handled as special cases,
/// and the x-zero point stores y directly, built as (0, √b). YCoord and CompressionYTilde recover
/// y-related information from lambda, and Detach hands out an affine copy with no curve attached.
/// </summary>
internal sealed class BinaryCurvePoint : CurveBase
{
	internal BinaryCurvePoint(CurveContext owner, IFieldElement xStart, IFieldElement xLimit)
		: base(owner, xStart, xLimit)
	{
	}

	internal BinaryCurvePoint(CurveContext owner, IFieldElement xStart, IFieldElement xLimit, IFieldElement[] xUpto)
		: base(owner, xStart, xLimit, xUpto)
	{
	}

	protected override TreeNode4 Detach()
	{
		// Builds the copy from affine x and y with a null curve, so the result carries no z and no
		// curve context.
		return new BinaryCurvePoint(null, GetAffineX(), GetAffineY());
	}

	public override IFieldElement YCoord
	{
		get
		{
			IFieldElement x = GetRawX();
			IFieldElement lambda = GetRawY();
			// Infinity and the x-zero point already hold their y value in the lambda slot, so it
			// is returned as is.
			if (IsInfinity() || x.IsZero())
			{
				return lambda;
			}
			// Recovers y as (lambda + x)·x, then divides by z only when z differs from one, which
			// skips a field division for normalized points.
			IFieldElement y = lambda.Add(x).Multiply(x);
			IFieldElement z = GetRawZ()[0];
			if (!z.IsOne())
			{
				y = y.Divide(z);
			}
			return y;
		}
	}

	protected internal override bool CompressionYTilde
	{
		get
		{
			IFieldElement x = GetRawX();
			if (x.IsZero())
			{
				return false;
			}
			// The tilde bit records whether the lowest bits of lambda and x differ; the x-zero
			// point always yields false.
			return GetRawY().TestBitZero() != x.TestBitZero();
		}
	}

	public override TreeNode4 Add(TreeNode4 other)
	{
		if (IsInfinity())
		{
			return other;
		}
		if (other.IsInfinity())
		{
			return this;
		}
		CurveContext curve = GetCurve();
		IFieldElement x1 = GetRawX();
		IFieldElement x2 = other.GetRawX();
		// Swapping operands keeps any x-zero point in the second position, where the x2-zero
		// branch below handles it. Two x-zero points cancel to infinity.
		if (x1.IsZero())
		{
			if (x2.IsZero())
			{
				return curve.GetInfinity();
			}
			return other.Add(this);
		}
		IFieldElement l1 = GetRawY();
		IFieldElement z1 = GetRawZ()[0];
		IFieldElement l2 = other.GetRawY();
		IFieldElement z2 = other.GetRawZ()[0];
		bool z1IsOne = z1.IsOne();
		IFieldElement u2 = x2;
		IFieldElement s2 = l2;
		// Cross-multiplying by the other point's z puts both x and lambda over a common
		// denominator; the step is skipped when that z is one.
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
		IFieldElement b = s1.Add(s2);
		IFieldElement a = u1.Add(u2);
		// In a binary field addition is subtraction, so a zero a means equal x. If lambda is also
		// equal it is the same point and Twice is used; otherwise the points are negatives and the
		// sum is infinity.
		if (a.IsZero())
		{
			if (b.IsZero())
			{
				return Twice();
			}
			return curve.GetInfinity();
		}
		IFieldElement x3;
		IFieldElement l3;
		IFieldElement z3;
		// Adding the x-zero point: this point is normalized so the sum can be formed in affine
		// terms, which gives a result with z equal to one.
		if (x2.IsZero())
		{
			TreeNode4 normalized = Normalize();
			IFieldElement normalizedX = normalized.GetX();
			IFieldElement normalizedY = normalized.YCoord;
			IFieldElement lambda = normalizedY.Add(l2).Divide(normalizedX);
			x3 = lambda.Square().Add(lambda).Add(normalizedX).Add(curve.GetA());
			// A zero x result is the x-zero point, rebuilt explicitly with y = √b.
			if (x3.IsZero())
			{
				return new BinaryCurvePoint(curve, x3, curve.GetB().Sqrt());
			}
			l3 = lambda.Multiply(normalizedX.Add(x3)).Add(x3).Add(normalizedY).Divide(x3).Add(x3);
			z3 = curve.FromBigInteger(BigNumber2.One);
		}
		else
		{
			a = a.Square();
			IFieldElement bu1 = b.Multiply(u1);
			IFieldElement bu2 = b.Multiply(u2);
			x3 = bu1.Multiply(bu2);
			// A zero x3 is again the x-zero point, rebuilt with y = √b instead of carrying
			// projective values.
			if (x3.IsZero())
			{
				return new BinaryCurvePoint(curve, x3, curve.GetB().Sqrt());
			}
			IFieldElement product = b.Multiply(a);
			if (!z2IsOne)
			{
				product = product.Multiply(z2);
			}
			l3 = bu2.Add(a).SquarePlusProduct(product, l1.Add(z1));
			z3 = product;
			if (!z1IsOne)
			{
				z3 = z3.Multiply(z1);
			}
		}
		return new BinaryCurvePoint(curve, x3, l3, new IFieldElement[1] { z3 });
	}

	public override TreeNode4 Twice()
	{
		if (IsInfinity())
		{
			return this;
		}
		IFieldElement x1 = GetRawX();
		// The x-zero point doubles to infinity, which agrees with Negate returning it unchanged.
		if (x1.IsZero())
		{
			return GetCurve().GetInfinity();
		}
		IFieldElement l1 = GetRawY();
		IFieldElement z1 = GetRawZ()[0];
		bool z1IsOne = z1.IsOne();
		IFieldElement l1z1 = (z1IsOne ? l1 : l1.Multiply(z1));
		IFieldElement z1Squared = (z1IsOne ? z1 : z1.Square());
		CurveContext curve = GetCurve();
		IFieldElement a = curve.GetA();
		IFieldElement aZ1Squared = (z1IsOne ? a : a.Multiply(z1Squared));
		// t = L² + L·Z + a·Z², with the z products skipped when z is one. A zero t means the
		// double is the x-zero point, and otherwise x3 = t² and z3 = t·Z².
		IFieldElement t = l1.Square().Add(l1z1).Add(aZ1Squared);
		if (t.IsZero())
		{
			return new BinaryCurvePoint(curve, t, curve.GetB().Sqrt());
		}
		IFieldElement x3 = t.Square();
		IFieldElement z3 = (z1IsOne ? t : t.Multiply(z1Squared));
		IFieldElement l3 = (z1IsOne ? x1 : x1.Multiply(z1)).SquarePlusProduct(t, l1z1).Add(x3)
			.Add(z3);
		return new BinaryCurvePoint(curve, x3, l3, new IFieldElement[1] { z3 });
	}

	public override TreeNode4 TwicePlus(TreeNode4 other)
	{
		if (IsInfinity())
		{
			return other;
		}
		if (other.IsInfinity())
		{
			return Twice();
		}
		CurveContext curve = GetCurve();
		IFieldElement x1 = GetRawX();
		// When this is the x-zero point, doubling it gives infinity, so 2P + Q is just Q.
		if (x1.IsZero())
		{
			return other;
		}
		IFieldElement x2 = other.GetRawX();
		IFieldElement z2 = other.GetRawZ()[0];
		// The combined formula needs the other point normalized (z one) and with nonzero x;
		// otherwise it falls back to Twice followed by Add.
		if (x2.IsZero() || !z2.IsOne())
		{
			return Twice().Add(other);
		}
		IFieldElement l1 = GetRawY();
		IFieldElement z1 = GetRawZ()[0];
		IFieldElement l2 = other.GetRawY();
		IFieldElement x1Squared = x1.Square();
		IFieldElement l1Squared = l1.Square();
		IFieldElement z1Squared = z1.Square();
		IFieldElement l1z1 = l1.Multiply(z1);
		IFieldElement t = curve.GetA().Multiply(z1Squared).Add(l1Squared).Add(l1z1);
		IFieldElement l2PlusOne = l2.AddOne();
		IFieldElement a = curve.GetA().Add(l2PlusOne).Multiply(z1Squared).Add(l1Squared)
			.MultiplyPlusProduct(t, x1Squared, z1Squared);
		IFieldElement x2z1Squared = x2.Multiply(z1Squared);
		IFieldElement b = x2z1Squared.Add(t).Square();
		// Zero b means 2P shares x with the other point. If a is also zero they are equal, so the
		// result is that point doubled; otherwise they cancel to infinity.
		if (b.IsZero())
		{
			if (a.IsZero())
			{
				return other.Twice();
			}
			return curve.GetInfinity();
		}
		if (a.IsZero())
		{
			return new BinaryCurvePoint(curve, a, curve.GetB().Sqrt());
		}
		IFieldElement x3 = a.Square().Multiply(x2z1Squared);
		IFieldElement z3 = a.Multiply(b).Multiply(z1Squared);
		IFieldElement l3 = a.Add(b).Square().MultiplyPlusProduct(t, l2PlusOne, z3);
		return new BinaryCurvePoint(curve, x3, l3, new IFieldElement[1] { z3 });
	}

	public override TreeNode4 Negate()
	{
		if (IsInfinity())
		{
			return this;
		}
		IFieldElement x = GetRawX();
		if (x.IsZero())
		{
			return this;
		}
		IFieldElement lambda = GetRawY();
		IFieldElement z = GetRawZ()[0];
		// Negation keeps x and z and adds z to lambda, which in affine terms turns lambda into
		// lambda + 1.
		return new BinaryCurvePoint(GetCurve(), x, lambda.Add(z), new IFieldElement[1] { z });
	}
}
