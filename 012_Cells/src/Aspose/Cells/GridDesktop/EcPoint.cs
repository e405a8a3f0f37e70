/*
 * Point arithmetic for a point stored as x, lambda and a one-element z array of FieldElement2
 * values, with every field operation done through FieldElement2 methods and the FieldContext from
 * brqt(). Add, Double, Subtract and Negate each handle the brre() case and the case where x
 * satisfies llf() before any arithmetic. Each builds its result as a new EcPoint carrying the same
 * context and brrf() value, and each skips multiplications by z when z satisfies llg().
 */
namespace Aspose.Cells.GridDesktop;

internal sealed partial class EcPoint : NumericBase
{
	/// <summary>
	/// The copy is built with a null context and only the brqv() and brqw() values.
	/// </summary>
	protected override IPoint CreateCopy()
	{
		FieldContext context = null;
		return new EcPoint(context, brqv(), brqw());
	}

	/// <summary>
	/// Derives the result from lambda and x, with a final llm by z that is skipped when z satisfies
	/// llg().
	/// </summary>
	public override FieldElement2 GetXCoordinate()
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

	protected internal override bool IsDistinctFromNegation()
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
		FieldContext context = brqt();
		FieldElement2 x1 = brqz();
		FieldElement2 x2 = other.brqz();
		if (x1.llf())
		{
			if (x2.llf())
			{
				return context.ltx();
			}
			// Swapping the operands here means the rest of Add always runs with the receiver's x
			// failing llf().
			return other.Add(this);
		}
		FieldElement2 l1 = brra();
		FieldElement2 z1 = brrb()[0];
		FieldElement2 l2 = other.brra();
		FieldElement2 z2 = other.brrb()[0];
		bool z1IsOne = z1.llg();
		FieldElement2 u2 = x2;
		FieldElement2 s2 = l2;
		// Cross-scales the coordinates: the other point's x and lambda by z1, and this point's by
		// z2, so a and b combine values scaled by the same pair of z factors.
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
		if (x2.llf())
		{
			// When the other point's x satisfies llf(), this point is replaced by its brrd() form,
			// and the result's z is context.ltw(BigNumber2.anva).
			IPoint normalized = brrd();
			x1 = normalized.brqx();
			FieldElement2 y1 = normalized.GetXCoordinate();
			FieldElement2 lambda = y1.lli(l2).llm(x1);
			x3 = lambda.llo().lli(lambda).lli(x1).lli(context.bhif());
			if (x3.llf())
			{
				return new EcPoint(context, x3, context.bhig().llq(), brrf());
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
			// An x3 that satisfies llf() gives a result whose lambda is context.bhig().llq() and
			// which has no z array, as in Double and Subtract.
			if (x3.llf())
			{
				return new EcPoint(context, x3, context.bhig().llq(), brrf());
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
		return new EcPoint(context, x3, l3, new FieldElement2[1] { z3 }, brrf());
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
		// Precomputes l1z1, z1Squared and aZ1Squared, each falling back to an input when z1
		// satisfies llg().
		FieldElement2 l1z1 = (z1IsOne ? l1 : l1.llk(z1));
		FieldElement2 z1Squared = (z1IsOne ? z1 : z1.llo());
		FieldElement2 curveA = context.bhif();
		FieldElement2 aZ1Squared = (z1IsOne ? curveA : curveA.llk(z1Squared));
		FieldElement2 t = l1.llo().lli(l1z1).lli(aZ1Squared);
		if (t.llf())
		{
			return new EcPoint(context, t, context.bhig().llq(), brrf());
		}
		FieldElement2 x3 = t.llo();
		FieldElement2 z3 = (z1IsOne ? t : t.llk(z1Squared));
		FieldElement2 l3 = (z1IsOne ? x1 : x1.llk(z1)).llj(t, l1z1).lli(x3).lli(z3);
		return new EcPoint(context, x3, l3, new FieldElement2[1] { z3 }, brrf());
	}

	/// <summary>
	/// Returns other or a doubling when brre() holds on either side or this x satisfies llf(). When
	/// other's x satisfies llf() or its z fails llg(), it falls back to Double().Add(other), so the
	/// inline path only handles another point whose z satisfies llg().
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
		if (x2.llf() || !z2.llg())
		{
			return Double().Add(other);
		}
		FieldElement2 l1 = brra();
		FieldElement2 z1 = brrb()[0];
		FieldElement2 l2 = other.brra();
		FieldElement2 x1Squared = x1.llo();
		FieldElement2 l1Squared = l1.llo();
		FieldElement2 z1Squared = z1.llo();
		FieldElement2 l1z1 = l1.llk(z1);
		FieldElement2 t = context.bhif().llk(z1Squared).lli(l1Squared).lli(l1z1);
		FieldElement2 l2Plus1 = l2.lll();
		FieldElement2 a = context.bhif().lli(l2Plus1).llk(z1Squared).lli(l1Squared).llj(t, x1Squared, z1Squared);
		FieldElement2 x2z1Squared = x2.llk(z1Squared);
		FieldElement2 b = x2z1Squared.lli(t).llo();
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
			return new EcPoint(context, a, context.bhig().llq(), brrf());
		}
		FieldElement2 x3 = a.llo().llk(x2z1Squared);
		FieldElement2 z3 = a.llk(b).llk(z1Squared);
		FieldElement2 l3 = a.lli(b).llo().llj(t, l2Plus1, z3);
		return new EcPoint(context, x3, l3, new FieldElement2[1] { z3 }, brrf());
	}

	/// <summary>
	/// Keeps x and z and applies lli(z) to lambda; a brre() point, or one whose x satisfies llf(),
	/// is returned unchanged.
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
		return new EcPoint(brqt(), x, lambda.lli(z), new FieldElement2[1] { z }, brrf());
	}
}
