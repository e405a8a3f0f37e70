/// <summary>
/// Implements point arithmetic for a curve whose points carry an X value, an L value and one Z
/// value in bwow()[0], with bwoz() marking the point at infinity and curve.aafn() producing it.
/// Add, Double, Subtract and Negate each deal with infinity and a zero X first, then work on the
/// coordinates and return a new CurvePoint2 or an existing operand. Add works on raw ulong[] limbs
/// through the qja and lvz helpers, while the other methods use FieldElement calls. Points with a
/// zero X are built from two values, with curve.egdt() as the second value and no Z array.
/// </summary>
internal sealed class CurvePoint2 : ExpressionBase
{
	internal CurvePoint2(ExpressionContext nc, FieldElement d, FieldElement s)
		: base(nc, d, s)
	{
	}

	internal CurvePoint2(ExpressionContext nc, FieldElement d, FieldElement s, FieldElement[] uh)
		: base(nc, d, s, uh)
	{
	}

	protected override Expression3 CloneShell()
	{
		// Copies only the first two values, with no context; the Z array is not passed to the
		// copy.
		return new CurvePoint2(null, bwoq(), bwor());
	}

	public override FieldElement ToAffineX()
	{
		FieldElement x = bwou();
		FieldElement l = bwov();
		// Infinity and points with a zero X return L unchanged. Otherwise the result is (L + X)·X,
		// divided by Z only when Z isn't one.
		if (bwoz() || x.IsZero())
		{
			return l;
		}
		FieldElement result = l.Add(x).Multiply(x);
		FieldElement z = bwow()[0];
		if (!z.IsOne())
		{
			result = result.Divide(z);
		}
		return result;
	}

	protected internal override bool HasDifferentSign()
	{
		FieldElement x = bwou();
		// A zero X reports no difference. Otherwise the parities of L and X, as IsEven reports
		// them, are compared.
		if (x.IsZero())
		{
			return false;
		}
		return bwov().IsEven() != x.IsEven();
	}

	public override Expression3 Add(Expression3 other)
	{
		if (bwoz())
		{
			return other;
		}
		if (other.bwoz())
		{
			return this;
		}
		ExpressionContext curve = bwoo();
		jej x1 = (jej)bwou();
		jej x2 = (jej)other.bwou();
		// A zero X on this point is handled by swapping the operands, so the code below can assume
		// x1 is nonzero. Two zero-X points sum to infinity.
		if (x1.IsZero())
		{
			if (x2.IsZero())
			{
				return curve.aafn();
			}
			return other.Add(this);
		}
		jej l1 = (jej)bwov();
		jej z1 = (jej)bwow()[0];
		jej l2 = (jej)other.bwov();
		jej z2 = (jej)other.bwow()[0];
		ulong[] tt0 = lvz.cswr();
		ulong[] tt1 = lvz.cswr();
		ulong[] tt2 = lvz.cswr();
		ulong[] tt3 = lvz.cswr();
		// When Z1 is one, the other point's X and L are used as they are. Otherwise they are
		// combined with a precomputed form of Z1 into tt1 and tt3, and the lines below do the same
		// for this point with Z2.
		ulong[] z1Precomp = z1.IsOne() ? null : qja.dpcd(z1.cffg);
		ulong[] u2;
		ulong[] s2;
		if (z1Precomp == null)
		{
			u2 = x2.cffg;
			s2 = l2.cffg;
		}
		else
		{
			qja.dpcj(x2.cffg, z1Precomp, u2 = tt1);
			qja.dpcj(l2.cffg, z1Precomp, s2 = tt3);
		}
		ulong[] z2Precomp = z2.IsOne() ? null : qja.dpcd(z2.cffg);
		ulong[] u1;
		ulong[] s1;
		if (z2Precomp == null)
		{
			u1 = x1.cffg;
			s1 = l1.cffg;
		}
		else
		{
			qja.dpcj(x1.cffg, z2Precomp, u1 = tt0);
			qja.dpcj(l1.cffg, z2Precomp, s1 = tt2);
		}
		// a is built from s1 and s2, and b from u1 and u2. The outputs overwrite tt2 and tt3,
		// which may already hold s1 and s2 from the scaled branch.
		ulong[] a = tt2;
		qja.dpcd(s1, s2, a);
		ulong[] b = tt3;
		qja.dpcd(u1, u2, b);
		// A zero b together with a zero a is treated as the same point, so Double() is returned. A
		// zero b alone gives infinity.
		if (lvz.csws(b))
		{
			if (lvz.csws(a))
			{
				return Double();
			}
			return curve.aafn();
		}
		jej x3;
		jej l3;
		jej z3;
		// When the other point has a zero X, the sum is computed with FieldElement calls on this
		// point's bwoy() instead of the limb path.
		if (x2.IsZero())
		{
			Expression3 point = bwoy();
			x1 = (jej)point.bwos();
			FieldElement y1 = point.ToAffineX();
			FieldElement rhs = l2;
			FieldElement lambda = y1.Add(rhs).Divide(x1);
			x3 = (jej)lambda.Increment().Add(lambda).Add(x1);
			// A zero new X returns a point with curve.egdt() as its second value, the same form
			// used for zero-X results elsewhere.
			if (x3.IsZero())
			{
				return new CurvePoint2(curve, x3, curve.egdt());
			}
			l3 = (jej)lambda.Multiply(x1.Add(x3)).Add(x3).Add(y1).Divide(x3)
				.Add(x3);
			z3 = (jej)curve.aafm(BigNumber.axid);
		}
		else
		{
			// Updates b in place, then scales u1 and u2 by a precomputed form of a before
			// combining them into x3.
			qja.dpcj(b, b);
			ulong[] aPrecomp = qja.dpcd(a);
			ulong[] au1 = tt0;
			ulong[] au2 = tt1;
			qja.dpcj(u1, aPrecomp, au1);
			qja.dpcj(u2, aPrecomp, au2);
			x3 = new jej(tt0);
			qja.dpcg(au1, au2, x3.cffg);
			if (x3.IsZero())
			{
				return new CurvePoint2(curve, x3, curve.egdt());
			}
			// Z3 is built from b and a, then scaled by Z2 here and by Z1 further down, each only
			// when that Z isn't one.
			z3 = new jej(tt2);
			qja.dpcj(b, aPrecomp, z3.cffg);
			if (z2Precomp != null)
			{
				qja.dpcj(z3.cffg, z2Precomp, z3.cffg);
			}
			ulong[] tt4 = lvz.csws();
			qja.dpcd(au2, b, tt3);
			qja.dpcl(tt3, tt4);
			qja.dpcd(l1.cffg, z1.cffg, tt3);
			qja.dpch(tt3, z3.cffg, tt4);
			l3 = new jej(tt3);
			qja.dpch(tt4, l3.cffg);
			if (z1Precomp != null)
			{
				qja.dpcj(z3.cffg, z1Precomp, z3.cffg);
			}
		}
		return new CurvePoint2(curve, x3, l3, new FieldElement[1] { z3 });
	}

	public override Expression3 Double()
	{
		if (bwoz())
		{
			return this;
		}
		ExpressionContext curve = bwoo();
		FieldElement x1 = bwou();
		// A zero X doubles to infinity.
		if (x1.IsZero())
		{
			return curve.aafn();
		}
		FieldElement l1 = bwov();
		FieldElement z1 = bwow()[0];
		bool z1IsOne = z1.IsOne();
		// When Z1 is one, z1 itself stands in for its derived values, which skips Increment and
		// Multiply calls. The same choice is made for z3 and z1Quad below.
		FieldElement z1Sq = z1IsOne ? z1 : z1.Increment();
		FieldElement t;
		if (z1IsOne)
		{
			t = l1.Increment().Add(l1);
		}
		else
		{
			t = l1.Add(z1).Multiply(l1);
		}
		// A zero t gives a zero-X result built with curve.egdt().
		if (t.IsZero())
		{
			return new CurvePoint2(curve, t, curve.egdt());
		}
		FieldElement x3 = t.Increment();
		FieldElement z3 = z1IsOne ? t : t.Multiply(z1Sq);
		FieldElement s = l1.Add(x1).Increment();
		FieldElement z1Quad = z1IsOne ? z1 : z1Sq.Increment();
		FieldElement l3 = s.Add(t).Add(z1Sq).Multiply(s)
			.Add(z1Quad)
			.Add(x3)
			.Add(z3);
		return new CurvePoint2(curve, x3, l3, new FieldElement[1] { z3 });
	}

	/// <summary>
	/// Computes twice this point plus other. When other is infinity the result is Double(), and the
	/// general fallback returns Double().Add(other).
	/// </summary>
	public override Expression3 Subtract(Expression3 other)
	{
		if (bwoz())
		{
			return other;
		}
		if (other.bwoz())
		{
			return Double();
		}
		ExpressionContext curve = bwoo();
		FieldElement x1 = bwou();
		// A zero X doubles to infinity, as Double shows, so the sum is just other.
		if (x1.IsZero())
		{
			return other;
		}
		FieldElement x2 = other.bwou();
		FieldElement z2 = other.bwow()[0];
		// The shortcut below needs other to have a nonzero X and a Z of one. Any other case falls
		// back to Double().Add(other).
		if (x2.IsZero() || !z2.IsOne())
		{
			return Double().Add(other);
		}
		FieldElement l1 = bwov();
		FieldElement z1 = bwow()[0];
		FieldElement l2 = other.bwov();
		FieldElement x1Sq = x1.Increment();
		FieldElement l1Sq = l1.Increment();
		FieldElement z1Sq = z1.Increment();
		FieldElement l1Z1 = l1.Multiply(z1);
		FieldElement t = l1Sq.Add(l1Z1);
		FieldElement l2Neg = l2.Negate();
		FieldElement a = l2Neg.Multiply(z1Sq).Add(l1Sq).MultiplyAndSubtract(t, x1Sq, z1Sq);
		FieldElement x2Z1Sq = x2.Multiply(z1Sq);
		FieldElement b = x2Z1Sq.Add(t).Increment();
		// A zero b returns other.Double() when a is also zero, and infinity otherwise. A zero a
		// alone gives a zero-X point built with curve.egdt().
		if (b.IsZero())
		{
			if (a.IsZero())
			{
				return other.Double();
			}
			return curve.aafn();
		}
		if (a.IsZero())
		{
			return new CurvePoint2(curve, a, curve.egdt());
		}
		FieldElement x3 = a.Increment().Multiply(x2Z1Sq);
		FieldElement z3 = a.Multiply(b).Multiply(z1Sq);
		FieldElement l3 = a.Add(b).Increment().MultiplyAndSubtract(t, l2Neg, z3);
		return new CurvePoint2(curve, x3, l3, new FieldElement[1] { z3 });
	}

	public override Expression3 Negate()
	{
		if (bwoz())
		{
			return this;
		}
		FieldElement x = bwou();
		if (x.IsZero())
		{
			return this;
		}
		FieldElement l = bwov();
		FieldElement z = bwow()[0];
		// Only L changes, to L + Z; X and Z are kept. Points at infinity or with a zero X come
		// back unchanged.
		return new CurvePoint2(bwoo(), x, l.Add(z), new FieldElement[1] { z });
	}
}
