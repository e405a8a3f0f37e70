internal sealed partial class CurvePoint13 : NumericBase
{
	/// <summary>
	/// The copy takes only brqv() and brqw() and gets a null FieldContext, not this point's brqt().
	/// </summary>
	protected override IPoint CloneWithOffset()
	{
		FieldContext context = null;
		return new CurvePoint13(context, brqv(), brqw());
	}

	/// <summary>
	/// Returns l as is when brre() holds or x passes llf(); otherwise it combines l with x through
	/// lli and llk, and applies llm with z only when z fails llg().
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public override FieldElement2 Slope()
	{
		FieldElement2 x = brqz();
		FieldElement2 l = brra();
		if (brre() || x.llf())
		{
			return l;
		}
		FieldElement2 slope = l.lli(x).llk(x);
		FieldElement2 z = brrb()[0];
		if (!z.llg())
		{
			slope = slope.llm(z);
		}
		return slope;
	}

	/// <summary>
	/// Returns false whenever x passes llf(), before brra() is read; otherwise it compares the
	/// llh() results of the two coordinates.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	protected internal override bool HasDifferentY()
	{
		FieldElement2 x = brqz();
		if (x.llf())
		{
			return false;
		}
		return !(brra().llh() == x.llh());
	}

	/// <summary>
	/// After the brre() shortcuts, each point's x and l are multiplied by the other point's z,
	/// skipped where that z passes llg(), so both sides share a common z before they are compared.
	/// </summary>
	public override IPoint Add(IPoint a)
	{
		if (brre())
		{
			return a;
		}
		if (a.brre())
		{
			return this;
		}
		FieldContext context = brqt();
		FieldElement2 x1 = brqz();
		FieldElement2 x2 = a.brqz();
		// Handing off to a.Add(this) means the rest of the method only sees an x1 that fails
		// llf().
		if (x1.llf())
		{
			if (x2.llf())
			{
				return context.ltx();
			}
			return a.Add(this);
		}
		FieldElement2 l1 = brra();
		FieldElement2 z1 = brrb()[0];
		FieldElement2 l2 = a.brra();
		FieldElement2 z2 = a.brrb()[0];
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
		FieldElement2 lambdaSum = s1.lli(s2);
		FieldElement2 xSum = u1.lli(u2);
		// An xSum that passes llf() gives Double() when lambdaSum also passes llf(), and
		// context.ltx() otherwise.
		if (xSum.llf())
		{
			if (lambdaSum.llf())
			{
				return Double();
			}
			return context.ltx();
		}
		FieldElement2 lambda;
		FieldElement2 x3;
		// When a's x passes llf(), the result is built from this point's brrd() and a new z from
		// context.ltw(BigNumber2.anva) instead of the general formula.
		if (x2.llf())
		{
			IPoint normalized = brrd();
			x1 = normalized.brqx();
			FieldElement2 y1 = normalized.Slope();
			FieldElement2 y2 = l2;
			lambda = y1.lli(y2).llm(x1);
			x3 = lambda.llo().lli(lambda).lli(x1);
			if (x3.llf())
			{
				return new CurvePoint13(context, x3, context.bhig(), brrf());
			}
			FieldElement2 newY = lambda.llk(x1.lli(x3)).lli(x3).lli(y1)
				.llm(x3)
				.lli(x3);
			FieldElement2 newZ = context.ltw(BigNumber2.anva);
			return new CurvePoint13(context, x3, newY, new FieldElement2[1] { newZ }, brrf());
		}
		xSum = xSum.llo();
		FieldElement2 productA = lambdaSum.llk(u1);
		FieldElement2 productB = lambdaSum.llk(u2);
		x3 = productA.llk(productB);
		if (x3.llf())
		{
			return new CurvePoint13(context, x3, context.bhig(), brrf());
		}
		FieldElement2 z3 = lambdaSum.llk(xSum);
		if (!z2IsOne)
		{
			z3 = z3.llk(z2);
		}
		FieldElement2 l3 = productB.lli(xSum).llj(z3, l1.lli(z1));
		FieldElement2 resultZ = z3;
		if (!z1IsOne)
		{
			resultZ = resultZ.llk(z1);
		}
		return new CurvePoint13(context, x3, l3, new FieldElement2[1] { resultZ }, brrf());
	}

	/// <summary>
	/// Returns this for brre() and context.ltx() when x passes llf(); z1Squared and z1Fourth fall
	/// back to z1 itself when z1 passes llg(), saving llo calls.
	/// </summary>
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
		FieldElement2 z1Squared = (z1IsOne ? z1 : z1.llo());
		FieldElement2 t = (z1IsOne ? l1.llo().lli(l1) : l1.lli(z1).llk(l1));
		if (t.llf())
		{
			return new CurvePoint13(context, t, context.bhig(), brrf());
		}
		FieldElement2 x3 = t.llo();
		FieldElement2 z3 = (z1IsOne ? t : t.llk(z1Squared));
		FieldElement2 sumSquared = l1.lli(x1).llo();
		FieldElement2 z1Fourth = (z1IsOne ? z1 : z1Squared.llo());
		FieldElement2 l3 = sumSquared.lli(t).lli(z1Squared).llk(sumSquared)
			.lli(z1Fourth)
			.lli(x3)
			.lli(z3);
		return new CurvePoint13(context, x3, l3, new FieldElement2[1] { z3 }, brrf());
	}

	/// <summary>
	/// Returns a when this point's brre() holds and Double() when a's does; if a's x passes llf()
	/// or a's z fails llg() it returns Double().Add(a), so the direct formula below only runs when
	/// a's z passes llg().
	/// </summary>
	public override IPoint Subtract(IPoint a)
	{
		if (brre())
		{
			return a;
		}
		if (a.brre())
		{
			return Double();
		}
		FieldContext context = brqt();
		FieldElement2 x1 = brqz();
		if (x1.llf())
		{
			return a;
		}
		FieldElement2 x2 = a.brqz();
		FieldElement2 z2 = a.brrb()[0];
		if (x2.llf() || !z2.llg())
		{
			return Double().Add(a);
		}
		FieldElement2 l1 = brra();
		FieldElement2 z1 = brrb()[0];
		FieldElement2 l2 = a.brra();
		FieldElement2 x1Squared = x1.llo();
		FieldElement2 l1Squared = l1.llo();
		FieldElement2 z1Squared = z1.llo();
		FieldElement2 l1z1 = l1.llk(z1);
		FieldElement2 t = l1Squared.lli(l1z1);
		FieldElement2 l2Plus1 = l2.lll();
		FieldElement2 numerator = l2Plus1.llk(z1Squared).lli(l1Squared).llj(t, x1Squared, z1Squared);
		FieldElement2 x2z1Squared = x2.llk(z1Squared);
		FieldElement2 denominator = x2z1Squared.lli(t).llo();
		// A denominator that passes llf() gives a.Double() if the numerator also passes, else
		// context.ltx().
		if (denominator.llf())
		{
			if (numerator.llf())
			{
				return a.Double();
			}
			return context.ltx();
		}
		if (numerator.llf())
		{
			return new CurvePoint13(context, numerator, context.bhig(), brrf());
		}
		FieldElement2 x3 = numerator.llo().llk(x2z1Squared);
		FieldElement2 z3 = numerator.llk(denominator).llk(z1Squared);
		FieldElement2 l3 = numerator.lli(denominator).llo().llj(t, l2Plus1, z3);
		return new CurvePoint13(context, x3, l3, new FieldElement2[1] { z3 }, brrf());
	}

	/// <summary>
	/// Keeps x and z and replaces the second coordinate with l.lli(z); a point with brre() or with
	/// an x that passes llf() is returned unchanged.
	/// </summary>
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
		FieldElement2 l = brra();
		FieldElement2 z = brrb()[0];
		return new CurvePoint13(brqt(), x, l.lli(z), new FieldElement2[1] { z }, brrf());
	}
}
