/*
 * Combines points stored as an x value from brqz, a second value from brra and one z value from
 * brrb()[0]. A point with brre true acts as neutral: Add returns the other operand, and Double and
 * Negate return it unchanged. Points whose x passes llf are special-cased in each method, and z
 * values passing llg let the formulas skip work. Nothing here assigns to the receiver.
 */
using System;

#pragma warning disable 1591

internal sealed partial class CurvePoint12 : NumericBase
{
	protected override IPoint Clone()
	{
		FieldContext context = null;
		return new CurvePoint12(context, brqv(), brqw());
	}

	public override FieldElement2 Normalize()
	{
		FieldElement2 x = brqz();
		FieldElement2 lambda = brra();
		// A neutral point, or one whose x passes llf, returns the second value unchanged.
		// Otherwise z is applied through llm only when it fails llg.
		if (brre() || x.llf())
		{
			return lambda;
		}
		FieldElement2 y = lambda.lli(x).llk(x);
		FieldElement2 z = brrb()[0];
		if (!z.llg())
		{
			y = y.llm(z);
		}
		return y;
	}

	protected internal override bool IsDistinctFrom()
	{
		FieldElement2 x = brqz();
		if (x.llf())
		{
			return false;
		}
		return brra().llh() != x.llh();
	}

	public override IPoint Add(IPoint other)
	{
		if (brre())
		{
			return other;
		}
		if (other.brre())
		{
			return this;
		}
		FieldElement2 x3;
		FieldContext context = brqt();
		FieldElement2 x1 = brqz();
		FieldElement2 x2 = other.brqz();
		// If this x passes llf, the operands are swapped so that the x2 branch below handles the
		// case. Two such points give context.ltx().
		if (x1.llf())
		{
			if (x2.llf())
			{
				return context.ltx();
			}
			return other.Add(this);
		}
		FieldElement2 l1 = brra();
		FieldElement2 z1 = brrb()[0];
		FieldElement2 l2 = other.brra();
		FieldElement2 z2 = other.brrb()[0];
		bool z1IsOne = z1.llg();
		FieldElement2 u2 = x2;
		FieldElement2 s2 = l2;
		if (!z1IsOne)
		{
			u2 = u2.llk(z1);
			s2 = s2.llk(z1);
		}
		bool z2IsOne = z2.llg();
		FieldElement2 u1 = x1;
		FieldElement2 s1 = l1;
		if (!z2IsOne)
		{
			u1 = u1.llk(z2);
			s1 = s1.llk(z2);
		}
		FieldElement2 a = s1.lli(s2);
		FieldElement2 b = u1.lli(u2);
		// When b and a both pass llf, Double() is returned. When b alone passes, context.ltx() is
		// returned.
		if (b.llf())
		{
			if (a.llf())
			{
				return Double();
			}
			return context.ltx();
		}
		FieldElement2 l3;
		FieldElement2 z3;
		// Here other's x passes llf: this point is normalised through brrd, and the result gets z
		// from context.ltw(BigNumber2.anva).
		if (x2.llf())
		{
			IPoint normalized = brrd();
			x1 = normalized.brqx();
			FieldElement2 y1 = normalized.Normalize();
			FieldElement2 lambda = y1.lli(l2).llm(x1);
			x3 = lambda.llo().lli(lambda).lli(x1);
			// An x3 that passes llf yields a point whose second value is context.bhig().
			if (x3.llf())
			{
				return new CurvePoint12(context, x3, context.bhig(), brrf());
			}
			l3 = lambda.llk(x1.lli(x3)).lli(x3).lli(y1).llm(x3).lli(x3);
			z3 = context.ltw(BigNumber2.anva);
		}
		else
		{
			b = b.llo();
			FieldElement2 au1 = a.llk(u1);
			FieldElement2 au2 = a.llk(u2);
			x3 = au1.llk(au2);
			if (x3.llf())
			{
				return new CurvePoint12(context, x3, context.bhig(), brrf());
			}
			FieldElement2 abz2 = a.llk(b);
			if (!z2IsOne)
			{
				abz2 = abz2.llk(z2);
			}
			l3 = au2.lli(b).llj(abz2, l1.lli(z1));
			z3 = abz2;
			if (!z1IsOne)
			{
				z3 = z3.llk(z1);
			}
		}
		return new CurvePoint12(context, x3, l3, new FieldElement2[] { z3 }, brrf());
	}

	public override IPoint Double()
	{
		if (brre())
		{
			return this;
		}
		FieldContext context = brqt();
		FieldElement2 x1 = brqz();
		if (x1.llf())
		{
			return context.ltx();
		}
		FieldElement2 l1 = brra();
		FieldElement2 z1 = brrb()[0];
		bool z1IsOne = z1.llg();
		FieldElement2 z1Sq = z1IsOne ? z1 : z1.llo();
		FieldElement2 t;
		if (z1IsOne)
		{
			t = l1.llo().lli(l1);
		}
		else
		{
			t = l1.lli(z1).llk(l1);
		}
		// A t passing llf yields a point with context.bhig() as its second value.
		if (t.llf())
		{
			return new CurvePoint12(context, t, context.bhig(), brrf());
		}
		FieldElement2 x3 = t.llo();
		FieldElement2 z3 = z1IsOne ? t : t.llk(z1Sq);
		FieldElement2 sumSq = l1.lli(x1).llo();
		FieldElement2 z1Pow4 = z1IsOne ? z1 : z1Sq.llo();
		FieldElement2 l3 = sumSq.lli(t).lli(z1Sq).llk(sumSq).lli(z1Pow4).lli(x3).lli(z3);
		return new CurvePoint12(context, x3, l3, new FieldElement2[] { z3 }, brrf());
	}

	/// <summary>
	/// The fallbacks show the result is this point doubled and then added to other. A neutral other
	/// gives Double(), and a general other gives Double().Add(other). The inline formulas cover
	/// only an other whose z passes llg.
	/// </summary>
	public override IPoint AddAffine(IPoint other)
	{
		if (brre())
		{
			return other;
		}
		if (other.brre())
		{
			return Double();
		}
		FieldElement2 a;
		FieldContext context = brqt();
		FieldElement2 x1 = brqz();
		if (x1.llf())
		{
			return other;
		}
		FieldElement2 x2 = other.brqz();
		FieldElement2 z2 = other.brrb()[0];
		// Other's x passing llf, or its z failing llg, leaves the inline formulas unusable, so the
		// two-step route is taken.
		if (x2.llf() || !z2.llg())
		{
			return Double().Add(other);
		}
		FieldElement2 l1 = brra();
		FieldElement2 z1 = brrb()[0];
		FieldElement2 l2 = other.brra();
		FieldElement2 x1Sq = x1.llo();
		FieldElement2 l1Sq = l1.llo();
		FieldElement2 z1Sq = z1.llo();
		FieldElement2 l1z1 = l1.llk(z1);
		FieldElement2 t = l1Sq.lli(l1z1);
		FieldElement2 l2PlusOne = l2.lll();
		a = l2PlusOne.llk(z1Sq).lli(l1Sq).llj(t, x1Sq, z1Sq);
		FieldElement2 x2z1Sq = x2.llk(z1Sq);
		FieldElement2 b = x2z1Sq.lli(t).llo();
		if (b.llf())
		{
			if (a.llf())
			{
				return other.Double();
			}
			return context.ltx();
		}
		if (a.llf())
		{
			return new CurvePoint12(context, a, context.bhig(), brrf());
		}
		FieldElement2 x3 = a.llo().llk(x2z1Sq);
		FieldElement2 z3 = a.llk(b).llk(z1Sq);
		FieldElement2 l3 = a.lli(b).llo().llj(t, l2PlusOne, z3);
		return new CurvePoint12(context, x3, l3, new FieldElement2[] { z3 }, brrf());
	}

	public override IPoint Negate()
	{
		if (brre())
		{
			return this;
		}
		FieldElement2 x = brqz();
		if (x.llf())
		{
			return this;
		}
		FieldElement2 lambda = brra();
		FieldElement2 z = brrb()[0];
		// Keeps x and z and combines the second value with z through lli.
		return new CurvePoint12(brqt(), x, lambda.lli(z), new FieldElement2[] { z }, brrf());
	}
}
