/*
 * Implements arithmetic for a curve point that keeps an x value, a second coordinate from brra()
 * and one z value in the array from brrb(), and passes brrf() on to each point it builds. Add,
 * Double, Subtract and Negate first handle a point where brre() is true and a point whose x tests
 * true under llf(). They then run formulas that skip the products with z whenever llg() reports z
 * as one.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed partial class CurvePoint11 : NumericBase
{
	/// <summary>
	/// Builds the copy with a null context rather than brqt(), so only brqv() and brqw() carry
	/// over.
	/// </summary>
	protected override IPoint Clone()
	{
		FieldContext context = null;
		CurvePoint11 point = new CurvePoint11(context, brqv(), brqw());
		return point;
	}

	/// <summary>
	/// Returns lambda as stored for a brre() point or an llf() x; otherwise lambda goes through lli
	/// and llk with x, and llm with z runs only when z is not one.
	/// </summary>
	[SpecialName]
	public override FieldElement2 Slope()
	{
		FieldElement2 x = brqz();
		FieldElement2 lambda = brra();
		if (brre() || x.llf())
		{
			return lambda;
		}
		FieldElement2 result = lambda.lli(x).llk(x);
		FieldElement2 z = brrb()[0];
		if (!z.llg())
		{
			result = result.llm(z);
		}
		return result;
	}

	[SpecialName]
	protected internal override bool IsFinite()
	{
		FieldElement2 x = brqz();
		if (x.llf())
		{
			return false;
		}
		return !(brra().llh() == x.llh());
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
		FieldContext context = brqt();
		FieldElement2 x1 = brqz();
		FieldElement2 x2 = other.brqz();
		// Two points with llf() x values give context.ltx(); otherwise the call is repeated with
		// the operands swapped, so that the x2.llf() branch below handles this point as other.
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
		// Each side is scaled by the other point's z so the two can be compared; a z reported as
		// one skips its two llk calls.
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
		// A b under llf() means the scaled x values agree: if a does too, the inputs are treated
		// as one point and doubled, else context.ltx() is returned.
		if (b.llf())
		{
			if (a.llf())
			{
				return Double();
			}
			return context.ltx();
		}
		FieldElement2 x3;
		FieldElement2 l3;
		FieldElement2 z3;
		// Other has an llf() x here, so this point is normalized with brrd() and the result gets
		// the z built by ltw(BigNumber2.anva).
		if (x2.llf())
		{
			IPoint normalized = brrd();
			FieldElement2 px = normalized.brqx();
			FieldElement2 py = normalized.Slope();
			FieldElement2 l = py.lli(l2).llm(px);
			x3 = l.llo().lli(l).lli(px);
			// An llf() x3 yields a point with context.bhig() as its second coordinate and no z
			// array.
			if (x3.llf())
			{
				return new CurvePoint11(context, x3, context.bhig(), brrf());
			}
			l3 = l.llk(px.lli(x3)).lli(x3).lli(py).llm(x3).lli(x3);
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
				return new CurvePoint11(context, x3, context.bhig(), brrf());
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
		return new CurvePoint11(context, x3, l3, new FieldElement2[1] { z3 }, brrf());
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
		// When z is one, z itself stands in for its square and fourth power, saving the llo calls.
		FieldElement2 z1Sq = z1IsOne ? z1 : z1.llo();
		FieldElement2 t = z1IsOne ? l1.llo().lli(l1) : l1.lli(z1).llk(l1);
		if (t.llf())
		{
			return new CurvePoint11(context, t, context.bhig(), brrf());
		}
		FieldElement2 x3 = t.llo();
		FieldElement2 z3 = z1IsOne ? t : t.llk(z1Sq);
		FieldElement2 sum = l1.lli(x1).llo();
		FieldElement2 z1Quad = z1IsOne ? z1 : z1Sq.llo();
		return new CurvePoint11(context, x3, sum.lli(t).lli(z1Sq).llk(sum).lli(z1Quad)
			.lli(x3)
			.lli(z3), new FieldElement2[1] { z3 }, brrf());
	}

	/// <summary>
	/// The fallbacks show the result is twice this point plus other: other at brre() gives
	/// Double(), and a general other gives Double().Add(other).
	/// </summary>
	public override IPoint Subtract(IPoint other)
	{
		if (brre())
		{
			return other;
		}
		if (other.brre())
		{
			return Double();
		}
		FieldContext context = brqt();
		FieldElement2 x1 = brqz();
		if (x1.llf())
		{
			return other;
		}
		FieldElement2 x2 = other.brqz();
		FieldElement2 z2 = other.brrb()[0];
		// The combined formula below needs other to have a non-llf() x and a z equal to one; any
		// other case goes through Double().Add(other).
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
		FieldElement2 l2Plus1 = l2.lll();
		FieldElement2 a = l2Plus1.llk(z1Sq).lli(l1Sq).llj(t, x1Sq, z1Sq);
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
			return new CurvePoint11(context, a, context.bhig(), brrf());
		}
		FieldElement2 x3 = a.llo().llk(x2z1Sq);
		FieldElement2 z3 = a.llk(b).llk(z1Sq);
		FieldElement2 l3 = a.lli(b).llo().llj(t, l2Plus1, z3);
		return new CurvePoint11(context, x3, l3, new FieldElement2[1] { z3 }, brrf());
	}

	/// <summary>
	/// Keeps x and z and replaces only lambda, by lambda.lli(z); brre() points and points with an
	/// llf() x come back unchanged.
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
		FieldElement2 lambda = brra();
		FieldElement2 z = brrb()[0];
		return new CurvePoint11(brqt(), x, lambda.lli(z), new FieldElement2[1] { z }, brrf());
	}
}
