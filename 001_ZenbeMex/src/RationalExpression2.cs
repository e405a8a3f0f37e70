/// <summary>
/// Immutable expression with projective arithmetic over field elements.
/// </summary>
internal sealed class RationalExpression2 : ExpressionBase
{
	#region Construction.

	/// <summary>
	/// Stores a point as x, a second value that the code treats as lambda, and one z coordinate,
	/// and implements addition, doubling, double-then-add and negation on that form. Each operation
	/// reads the stored values through the Unchecked getters and ZCoordsInternal()[0], branches on
	/// infinity and on zero x, and returns a new instance with a fresh one-element z array. A zero
	/// x, or a zero result x, is handled apart from the general formulas and gives x = 0 with y set
	/// to the curve's B coefficient Halve(). AddPoint defers to Twice when both sums vanish.
	/// </summary>
	internal RationalExpression2(ExpressionContext aCurve, FieldElement aX, FieldElement aY)
	:
	base(aCurve, aX, aY)
	{
	}

	/// <summary>
	/// Only element 0 of the z array is read or written by the operations in this class.
	/// </summary>
	internal RationalExpression2(ExpressionContext aCurve, FieldElement aX, FieldElement aY, FieldElement[] aZs)
	:
	base(aCurve, aX, aY, aZs)
	{
	}

	#endregion

	#region Math.

	/// <summary>
	/// Builds a new instance from the affine x and y and passes null as the context.
	/// </summary>
	protected override Expression3 DoublePoint()
	{
		return new RationalExpression2(null, this.GetAffineX(), this.GetAffineY());
	}

	/// <summary>
	/// y is recovered as (lambda + x) * x, divided by z unless z is one; at infinity or when x is
	/// zero, the stored second value is returned unchanged.
	/// </summary>
	public override FieldElement GetY()
	{
		FieldElement x = GetXUnchecked();
		FieldElement lambda = GetYUnchecked();
		if (IsInfinity() || x.IsZero()) return lambda;
		FieldElement y = lambda.Add(x).Multiply(x);
		FieldElement z = ZCoordsInternal()[0];
		if (!z.IsOne()) y = y.Divide(z);
		return y;
	}

	/// <summary>
	/// A point with zero x is never reported as compressed; otherwise the result is true when
	/// lambda and x differ in IsEven, for example x even and lambda odd.
	/// </summary>
	protected internal override bool IsCompressed()
	{
		FieldElement x = GetXUnchecked();
		if (x.IsZero()) return false;
		return !(GetYUnchecked().IsEven() == x.IsEven());
	}

	public override Expression3 AddPoint(Expression3 other)
	{
		// Infinity acts as the identity, so if either operand is infinity the other is returned
		// unchanged.
		if (this.IsInfinity()) return other;
		if (other.IsInfinity()) return this;
		ExpressionContext curve = this.GetCurve();
		FieldElement x1 = GetXUnchecked();
		FieldElement x2 = other.GetXUnchecked();
		// When x1 is zero the operands are swapped so that the x2-zero branch handles the case;
		// two zero x values give infinity.
		if (x1.IsZero())
		{
			if (x2.IsZero()) return curve.GetInfinity();
			return other.AddPoint(this);
		}
		FieldElement l1 = GetYUnchecked();
		FieldElement z1 = ZCoordsInternal()[0];
		FieldElement l2 = other.GetYUnchecked();
		FieldElement z2 = other.ZCoordsInternal()[0];
		// Each side's values are multiplied by the other side's z so both share a common scale; a
		// multiplication by a z equal to one is skipped.
		bool z1IsOne = z1.IsOne();
		FieldElement u2 = z1IsOne ? x2 : x2.Multiply(z1);
		FieldElement s2 = z1IsOne ? l2 : l2.Multiply(z1);
		bool z2IsOne = z2.IsOne();
		FieldElement u1 = x1;
		FieldElement s1 = l1;
		if (!z2IsOne)
		{
			u1 = u1.Multiply(z2);
			s1 = s1.Multiply(z2);
		}
		FieldElement a = s1.Add(s2);
		FieldElement b = u1.Add(u2);
		// A zero b means the scaled x values match; if a is also zero the points coincide and
		// Twice() is returned, otherwise the result is infinity.
		if (b.IsZero())
		{
			if (a.IsZero()) return this.Twice();
			return curve.GetInfinity();
		}
		FieldElement x3;
		FieldElement l3;
		FieldElement z3;
		// When the other point has zero x, the sum is computed from this point's normalized
		// coordinates and ends with z set to one.
		if (x2.IsZero())
		{
			Expression3 normalized = this.Normalize();
			x1 = normalized.GetX();
			FieldElement y1 = normalized.GetY();
			FieldElement y2 = l2;
			FieldElement lambda = y1.Add(y2).Divide(x1);
			x3 = lambda.Increment().Add(lambda).Add(x1).Add(curve.GetCoefficientA());
			// A zero x3 gives the special point with x = 0 and y = B.Halve().
			if (x3.IsZero()) return new RationalExpression2(curve, x3, curve.GetCoefficientB().Halve());
			l3 = lambda.Multiply(x1.Add(x3)).Add(x3).Add(y1).Divide(x3).Add(x3);
			z3 = curve.ToFieldElement(BigNumber.One);
		}
		else
		{
			// General case: x3 = (a*u1)*(a*u2), z3 = a*b scaled by each z that is not one, and l3
			// combines a*u2, b, abz2 and l1 + z1.
			b = b.Increment();
			FieldElement au1 = a.Multiply(u1);
			FieldElement au2 = a.Multiply(u2);
			x3 = au1.Multiply(au2);
			if (x3.IsZero()) return new RationalExpression2(curve, x3, curve.GetCoefficientB().Halve());
			FieldElement abz2 = a.Multiply(b);
			if (!z2IsOne) abz2 = abz2.Multiply(z2);
			l3 = au2.Add(b).SubtractScaled(abz2, l1.Add(z1));
			z3 = abz2;
			if (!z1IsOne) z3 = z3.Multiply(z1);
		}
		return new RationalExpression2(curve, x3, l3, new FieldElement[]
		{
			z3
		});
	}

	public override Expression3 Twice()
	{
		// Doubling infinity returns infinity, and doubling a point with zero x also gives
		// infinity.
		if (this.IsInfinity()) return this;
		ExpressionContext curve = this.GetCurve();
		FieldElement x1 = GetXUnchecked();
		if (x1.IsZero()) return curve.GetInfinity();
		FieldElement l1 = GetYUnchecked();
		FieldElement z1 = ZCoordsInternal()[0];
		// When z1 is one, the z products collapse to l1, z1 and A, which saves multiplications.
		bool z1IsOne = z1.IsOne();
		FieldElement l1z1 = z1IsOne ? l1 : l1.Multiply(z1);
		FieldElement z1Squared = z1IsOne ? z1 : z1.Increment();
		FieldElement a = curve.GetCoefficientA();
		FieldElement aZ1Squared = z1IsOne ? a : a.Multiply(z1Squared);
		FieldElement t = l1.Increment().Add(l1z1).Add(aZ1Squared);
		// A zero t makes the result the x = 0 point with y = B.Halve().
		if (t.IsZero()) return new RationalExpression2(curve, t, curve.GetCoefficientB().Halve());
		FieldElement x3 = t.Increment();
		FieldElement z3 = z1IsOne ? t : t.Multiply(z1Squared);
		FieldElement l3 = (z1IsOne ? x1 : x1.Multiply(z1)).SubtractScaled(t, l1z1).Add(x3).Add(z3);
		return new RationalExpression2(curve, x3, l3, new FieldElement[]
		{
			z3
		});
	}



	public override Expression3 DoubleThenAdd(Expression3 other)
	{
		// Infinity on this side returns other, infinity on the other side reduces to a plain
		// doubling, and a zero x1 returns other.
		if (this.IsInfinity()) return other;
		if (other.IsInfinity()) return this.Twice();
		ExpressionContext curve = this.GetCurve();
		FieldElement x1 = GetXUnchecked();
		if (x1.IsZero()) return other;
		FieldElement x2 = other.GetXUnchecked();
		FieldElement z2 = other.ZCoordsInternal()[0];
		// The combined formula needs the other point to have a nonzero x and a z equal to one; any
		// other case falls back to Twice().AddPoint(other).
		if (x2.IsZero() || !z2.IsOne()) return this.Twice().AddPoint(other);
		FieldElement l1 = GetYUnchecked();
		FieldElement z1 = ZCoordsInternal()[0];
		FieldElement l2 = other.GetYUnchecked();
		FieldElement x1Squared = x1.Increment();
		FieldElement l1Squared = l1.Increment();
		FieldElement z1Squared = z1.Increment();
		FieldElement l1z1 = l1.Multiply(z1);
		FieldElement t = curve.GetCoefficientA().Multiply(z1Squared).Add(l1Squared).Add(l1z1);
		FieldElement l2Negated = l2.Negate();
		FieldElement a = curve.GetCoefficientA().Add(l2Negated).Multiply(z1Squared).Add(l1Squared).MultiplyAndSubtract(t, x1Squared, z1Squared);
		FieldElement x2z1Squared = x2.Multiply(z1Squared);
		FieldElement b = x2z1Squared.Add(t).Increment();
		// If b and a are both zero, other.Twice() is returned; a zero b alone gives infinity, and
		// a zero a alone gives the x = 0 point.
		if (b.IsZero())
		{
			if (a.IsZero()) return other.Twice();
			return curve.GetInfinity();
		}
		if (a.IsZero()) return new RationalExpression2(curve, a, curve.GetCoefficientB().Halve());
		FieldElement x3 = a.Increment().Multiply(x2z1Squared);
		FieldElement z3 = a.Multiply(b).Multiply(z1Squared);
		FieldElement l3 = a.Add(b).Increment().MultiplyAndSubtract(t, l2Negated, z3);
		return new RationalExpression2(curve, x3, l3, new FieldElement[]
		{
			z3
		});
	}
	/// <summary>
	/// Negation keeps x and z and replaces lambda with lambda + z; infinity and points with zero x
	/// are returned as they are.
	/// </summary>
	public override Expression3 Negate()
	{
		if (this.IsInfinity()) return this;
		FieldElement x = GetXUnchecked();
		if (x.IsZero()) return this;
		FieldElement lambda = GetYUnchecked();
		FieldElement z = ZCoordsInternal()[0];
		return new RationalExpression2(GetCurve(), x, lambda.Add(z), new FieldElement[]
		{
			z
		});
	}

	#endregion
}
