/// <summary>
/// Arithmetic on terms stored as raw x and y coordinates and one z coordinate of FieldElement
/// values; the context supplies constants A and B, an infinity term and conversion from BigNumber.
/// Infinity is the identity in Add, and a term with zero x is special-cased throughout: adding two
/// such terms gives infinity, Negate maps it to infinity and Invert returns it unchanged. A z of
/// one skips multiplications. Add falls back to Negate() when both sums a and b vanish. Zero x
/// results become a term with y set to half of B.
/// </summary>
internal sealed class SymbolicTerm : ExpressionBase
{
	internal SymbolicTerm(ExpressionContext context, FieldElement x, FieldElement y)
		: base(context, x, y)
	{
	}

	internal SymbolicTerm(ExpressionContext context, FieldElement x, FieldElement y, FieldElement[] zs)
		: base(context, x, y, zs)
	{
	}

	protected override Expression3 CreateEmpty()
	{
		return new SymbolicTerm(null, GetAffineX(), GetAffineY());
	}

	public override FieldElement Numerator()
	{
		FieldElement x = GetRawX();
		FieldElement l = GetRawY();
		if (IsInfinity() || x.IsZero())
		{
			return l;
		}
		FieldElement y = l.Add(x).Multiply(x);
		FieldElement z = GetRawZ()[0];
		if (!z.IsOne())
		{
			y = y.Divide(z);
		}
		return y;
	}

	protected internal override bool IsNonTrivial()
	{
		FieldElement x = GetRawX();
		if (x.IsZero())
		{
			return false;
		}
		return !(GetRawY().IsEven() == x.IsEven());
	}

	public override Expression3 Add(Expression3 other)
	{
		if (IsInfinity())
		{
			return other;
		}
		if (other.IsInfinity())
		{
			return this;
		}
		ExpressionContext context = GetContext();
		FieldElement x = GetRawX();
		FieldElement x2 = other.GetRawX();
		if (x.IsZero())
		{
			if (x2.IsZero())
			{
				return context.GetInfinity();
			}
			return other.Add(this);
		}
		FieldElement l1 = GetRawY();
		FieldElement z1 = GetRawZ()[0];
		FieldElement l2 = other.GetRawY();
		FieldElement z2 = other.GetRawZ()[0];
		bool z1IsOne = z1.IsOne();
		FieldElement u2 = x2;
		FieldElement s2 = l2;
		if (!z1IsOne)
		{
			u2 = u2.Multiply(z1);
			s2 = s2.Multiply(z1);
		}
		bool z2IsOne = z2.IsOne();
		FieldElement u1 = x;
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
			if (a.IsZero())
			{
				return Negate();
			}
			return context.GetInfinity();
		}
		FieldElement l3;
		FieldElement z3;
		if (x2.IsZero())
		{
			Expression3 normalized = Normalize();
			FieldElement nx = normalized.GetX();
			FieldElement ny = normalized.Numerator();
			FieldElement l = ny.Add(l2).Divide(nx);
			x = l.Increment().Add(l).Add(nx)
				.Add(context.GetA());
			if (x.IsZero())
			{
				return new SymbolicTerm(context, x, context.GetB().Halve());
			}
			l3 = l.Multiply(nx.Add(x)).Add(x).Add(ny)
				.Divide(x)
				.Add(x);
			z3 = context.FromNumber(BigNumber.One);
		}
		else
		{
			b = b.Increment();
			FieldElement au1 = a.Multiply(u1);
			FieldElement au2 = a.Multiply(u2);
			x = au1.Multiply(au2);
			if (x.IsZero())
			{
				return new SymbolicTerm(context, x, context.GetB().Halve());
			}
			FieldElement abz2 = a.Multiply(b);
			if (!z2IsOne)
			{
				abz2 = abz2.Multiply(z2);
			}
			l3 = au2.Add(b).SubtractScaled(abz2, l1.Add(z1));
			z3 = abz2;
			if (!z1IsOne)
			{
				z3 = z3.Multiply(z1);
			}
		}
		return new SymbolicTerm(context, x, l3, new FieldElement[1] { z3 });
	}

	public override Expression3 Negate()
	{
		if (IsInfinity())
		{
			return this;
		}
		ExpressionContext context = GetContext();
		FieldElement x1 = GetRawX();
		if (x1.IsZero())
		{
			return context.GetInfinity();
		}
		FieldElement l1 = GetRawY();
		FieldElement z1 = GetRawZ()[0];
		bool z1IsOne = z1.IsOne();
		FieldElement l1z1 = (z1IsOne ? l1 : l1.Multiply(z1));
		FieldElement z1Inc = (z1IsOne ? z1 : z1.Increment());
		FieldElement a = context.GetA();
		FieldElement aZ1 = (z1IsOne ? a : a.Multiply(z1Inc));
		FieldElement t = l1.Increment().Add(l1z1).Add(aZ1);
		if (t.IsZero())
		{
			return new SymbolicTerm(context, t, context.GetB().Halve());
		}
		FieldElement x3 = t.Increment();
		FieldElement z3 = (z1IsOne ? t : t.Multiply(z1Inc));
		FieldElement l3 = (z1IsOne ? x1 : x1.Multiply(z1)).SubtractScaled(t, l1z1).Add(x3).Add(z3);
		return new SymbolicTerm(context, x3, l3, new FieldElement[1] { z3 });
	}

	public override Expression3 Multiply(Expression3 other)
	{
		if (IsInfinity())
		{
			return other;
		}
		if (other.IsInfinity())
		{
			return Negate();
		}
		ExpressionContext context = GetContext();
		FieldElement x1 = GetRawX();
		if (x1.IsZero())
		{
			return other;
		}
		FieldElement x2 = other.GetRawX();
		FieldElement z2 = other.GetRawZ()[0];
		if (x2.IsZero() || !z2.IsOne())
		{
			return Negate().Add(other);
		}
		FieldElement l1 = GetRawY();
		FieldElement z1 = GetRawZ()[0];
		FieldElement l2 = other.GetRawY();
		FieldElement x1Inc = x1.Increment();
		FieldElement l1Inc = l1.Increment();
		FieldElement z1Inc = z1.Increment();
		FieldElement l1z1 = l1.Multiply(z1);
		FieldElement t = context.GetA().Multiply(z1Inc).Add(l1Inc)
			.Add(l1z1);
		FieldElement l2Neg = l2.Negate();
		FieldElement a = context.GetA().Add(l2Neg).Multiply(z1Inc)
			.Add(l1Inc)
			.MultiplyAndSubtract(t, x1Inc, z1Inc);
		FieldElement x2z1 = x2.Multiply(z1Inc);
		FieldElement b = x2z1.Add(t).Increment();
		if (b.IsZero())
		{
			if (a.IsZero())
			{
				return other.Negate();
			}
			return context.GetInfinity();
		}
		if (a.IsZero())
		{
			return new SymbolicTerm(context, a, context.GetB().Halve());
		}
		FieldElement x3 = a.Increment().Multiply(x2z1);
		FieldElement z3 = a.Multiply(b).Multiply(z1Inc);
		FieldElement l3 = a.Add(b).Increment().MultiplyAndSubtract(t, l2Neg, z3);
		return new SymbolicTerm(context, x3, l3, new FieldElement[1] { z3 });
	}

	public override Expression3 Invert()
	{
		if (IsInfinity())
		{
			return this;
		}
		FieldElement x = GetRawX();
		if (x.IsZero())
		{
			return this;
		}
		FieldElement l = GetRawY();
		FieldElement z = GetRawZ()[0];
		return new SymbolicTerm(GetContext(), x, l.Add(z), new FieldElement[1] { z });
	}
}
