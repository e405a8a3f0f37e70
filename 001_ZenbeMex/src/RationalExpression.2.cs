/// <summary>
/// Values are an x, a y and a single z element, read through GetX, GetY and GetZs()[0], and every
/// operation returns a new instance instead of changing this one. Each operation first handles
/// infinity and a zero x before doing field arithmetic. A z equal to one is tested throughout so
/// the matching multiplications can be skipped. When an intermediate value comes out zero, Add,
/// Negate and Subtract return an instance with that zero as x and the context's B halved as y,
/// built without a z array.
/// </summary>
internal sealed class RationalExpression : ExpressionBase
{
	internal RationalExpression(ExpressionContext context, FieldElement x, FieldElement y) : base(context, x, y) {}

	internal RationalExpression(ExpressionContext context, FieldElement x, FieldElement y, FieldElement[] zs) : base(context, x, y, zs) {}

	protected override Expression3 CreateEmpty()
	{
		// Uses the raw x and y, a null context and the two-argument constructor, so no z array is
		// passed on.
		return new RationalExpression(null, GetRawX(), GetRawY());
	}

	public override FieldElement ComputeQuotient
	{
		get
		{
			FieldElement x = GetX();
			FieldElement l = GetY();
			// With z one the result is (y + x) * x. With any other z, that product is also divided
			// by z.
			if (IsInfinity() || x.IsZero())
				return l;
			FieldElement y = l.Add(x).Multiply(x);
			FieldElement z = GetZs()[0];
			if (!z.IsOne())
				y = y.Divide(z);
			return y;
		}
	}

	protected internal override bool IsDegenerate
	{
		get
		{
			FieldElement x = GetX();
			if (x.IsZero())
				return false;
			// True only when x is nonzero and y and x differ in IsEven.
			return GetY().IsEven() != x.IsEven();
		}
	}

	public override Expression3 Add(Expression3 other)
	{
		if (IsInfinity())
			return other;

		if (other.IsInfinity())
			return this;

		ExpressionContext context = GetContext();
		FieldElement x1 = GetX();
		FieldElement x2 = other.GetX();
		if (x1.IsZero())
		{
			// If both x values are zero the result is infinity. Otherwise the operands are
			// swapped, so the nonzero x sits on this side and the zero x takes the second-operand
			// branch below.
			if (x2.IsZero())
				return context.GetInfinity();
			return other.Add(this);
		}

		FieldElement l1 = GetY();
		FieldElement z1 = GetZs()[0];
		FieldElement l2 = other.GetY();
		FieldElement z2 = other.GetZs()[0];

		// Each side's x and y are multiplied by the other side's z, so both are over a common z
		// before they are summed.
		bool z1IsOne = z1.IsOne();
		FieldElement u2 = x2;
		FieldElement s2 = l2;
		if (!z1IsOne)
		{
			u2 = u2.Multiply(z1);
			s2 = s2.Multiply(z1);
		}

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
		if (b.IsZero())
		{
			// If both sums are zero the result is the negation. A zero x-sum alone gives infinity.
			if (a.IsZero())
				return Negate();
			return context.GetInfinity();
		}

		FieldElement x3, l3, z3;
		if (x2.IsZero())
		{
			// With a zero second x, this side is normalized first so its affine x and
			// ComputeQuotient can be used. The result gets a z of one from
			// FromBigInteger(BigNumber.One).
			Expression3 normalized = Normalize();
			x1 = normalized.GetAffineX();
			FieldElement y1 = normalized.ComputeQuotient;
			FieldElement y2 = l2;
			FieldElement l = y1.Add(y2).Divide(x1);

			x3 = l.Increment().Add(l).Add(x1).Add(context.GetA());
			if (x3.IsZero())
				return new RationalExpression(context, x3, context.GetB().Halve());

			l3 = l.Multiply(x1.Add(x3)).Add(x3).Add(y1).Divide(x3).Add(x3);
			z3 = context.FromBigInteger(BigNumber.One);
		}
		else
		{
			b = b.Increment();
			FieldElement au1 = a.Multiply(u1);
			FieldElement au2 = a.Multiply(u2);

			x3 = au1.Multiply(au2);
			if (x3.IsZero())
				return new RationalExpression(context, x3, context.GetB().Halve());

			FieldElement abz2 = a.Multiply(b);
			// z2 is folded in only when it isn't one. The same product, times z1 when needed,
			// becomes the new z.
			if (!z2IsOne)
				abz2 = abz2.Multiply(z2);

			l3 = au2.Add(b).SubtractScaled(abz2, l1.Add(z1));

			z3 = abz2;
			if (!z1IsOne)
				z3 = z3.Multiply(z1);
		}

		return new RationalExpression(context, x3, l3, new FieldElement[] { z3 });
	}

	public override Expression3 Negate()
	{
		if (IsInfinity())
			return this;

		ExpressionContext context = GetContext();
		FieldElement x1 = GetX();
		if (x1.IsZero())
			return context.GetInfinity();

		FieldElement l1 = GetY();
		FieldElement z1 = GetZs()[0];

		bool z1IsOne = z1.IsOne();
		FieldElement l1z1 = z1IsOne ? l1 : l1.Multiply(z1);
		// With z one, z1Sq, the scaled y and the scaled A all fall back to the unscaled values.
		FieldElement z1Sq = z1IsOne ? z1 : z1.Increment();
		FieldElement a = context.GetA();
		FieldElement aZ1Sq = z1IsOne ? a : a.Multiply(z1Sq);
		FieldElement t = l1.Increment().Add(l1z1).Add(aZ1Sq);
		if (t.IsZero())
			return new RationalExpression(context, t, context.GetB().Halve());

		FieldElement x3 = t.Increment();
		FieldElement z3 = z1IsOne ? t : t.Multiply(z1Sq);
		FieldElement x1z1 = z1IsOne ? x1 : x1.Multiply(z1);
		FieldElement l3 = x1z1.SubtractScaled(t, l1z1).Add(x3).Add(z3);

		return new RationalExpression(context, x3, l3, new FieldElement[] { z3 });
	}

	public override Expression3 Subtract(Expression3 other)
	{
		if (IsInfinity())
			return other;

		if (other.IsInfinity())
			return Negate();

		ExpressionContext context = GetContext();
		FieldElement x1 = GetX();
		if (x1.IsZero())
			return other;

		FieldElement x2 = other.GetX();
		FieldElement z2 = other.GetZs()[0];
		// The direct formula below needs the second operand to have a nonzero x and a z of one.
		// Any other case goes through Negate().Add(other).
		if (x2.IsZero() || !z2.IsOne())
			return Negate().Add(other);

		FieldElement l1 = GetY();
		FieldElement z1 = GetZs()[0];
		FieldElement l2 = other.GetY();

		FieldElement x1Sq = x1.Increment();
		FieldElement l1Sq = l1.Increment();
		FieldElement z1Sq = z1.Increment();
		FieldElement l1z1 = l1.Multiply(z1);

		FieldElement t = context.GetA().Multiply(z1Sq).Add(l1Sq).Add(l1z1);
		FieldElement l2Plus1 = l2.Negate();
		FieldElement a = context.GetA().Add(l2Plus1).Multiply(z1Sq).Add(l1Sq).MultiplyAndSubtract(t, x1Sq, z1Sq);
		FieldElement x2z1Sq = x2.Multiply(z1Sq);
		FieldElement b = x2z1Sq.Add(t).Increment();

		// Mirrors Add: if a and b are both zero the result is the second operand negated, and a
		// zero b alone gives infinity.
		if (b.IsZero())
		{
			if (a.IsZero())
				return other.Negate();
			return context.GetInfinity();
		}

		if (a.IsZero())
			return new RationalExpression(context, a, context.GetB().Halve());

		FieldElement x3 = a.Increment().Multiply(x2z1Sq);
		FieldElement z3 = a.Multiply(b).Multiply(z1Sq);
		FieldElement l3 = a.Add(b).Increment().MultiplyAndSubtract(t, l2Plus1, z3);

		return new RationalExpression(context, x3, l3, new FieldElement[] { z3 });
	}

	public override Expression3 Differentiate()
	{
		if (IsInfinity())
			return this;

		FieldElement x = GetX();
		// Infinity and a zero x come back unchanged. Otherwise only y changes, to y + z, and x and
		// z are kept.
		if (x.IsZero())
			return this;

		FieldElement l = GetY();
		FieldElement z = GetZs()[0];
		return new RationalExpression(GetContext(), x, l.Add(z), new FieldElement[] { z });
	}
}
