/*
 * Combines points stored as a brqz value, a brra value and the first brrb() entry, building every
 * result as a new CurvePoint with the brqt context and the brrf value. Each operation first
 * settles brre points and points whose brqz tests llf. Where a z value passes llg, the llk steps
 * by that z are skipped. Subtract reuses Negate and Add when the other point does not fit its own
 * formula.
 */
using System.Runtime.CompilerServices;

internal sealed partial class CurvePoint : NumericBase {

	protected override IPoint CreateCopy() {
		// The copy uses the two-value constructor with a null context, so it carries no brrb array
		// and no brrf value.
		return new CurvePoint(null, brqv(), brqw());
	}
	
	[SpecialName]
	public override FieldElement2 Denominator() {
		FieldElement2 x = brqz();
		FieldElement2 l = brra();
		// For a brre point or an llf x, l is returned as is. Otherwise l and x are combined, and
		// llm with z is applied only when z fails llg.
		if (brre() || x.llf()) {
			return l;
		}
		FieldElement2 y = l.lli(x).llk(x);
		FieldElement2 z = brrb()[0];
		if (!z.llg()) {
			y = y.llm(z);
		}
		return y;
	}

	[SpecialName]
	protected internal override bool HasDistinctX() {
		FieldElement2 x = brqz();
		if (x.llf()) {
			return false;
		}
		// An llf x counts as not distinct; otherwise the llh results of l and x are compared.
		return brra().llh() != x.llh();
	}

	public override IPoint Add(IPoint other) {
		if (brre()) {
			return other;
		}
		if (other.brre()) {
			return this;
		}
		FieldContext context = brqt();
		FieldElement2 x1 = brqz();
		FieldElement2 x2 = other.brqz();
		if (x1.llf())
		{
			if (x2.llf()) {
				return context.ltx();
			}
			// The operands are swapped. The other point's x is known not to be llf here, so the
			// nested call does not come back to this branch.
			return other.Add(this);
		}
		FieldElement2 l1 = brra();
		FieldElement2 z1 = brrb()[0];
		FieldElement2 l2 = other.brra();
		FieldElement2 z2 = other.brrb()[0];
		bool z1IsOne = z1.llg();
		FieldElement2 u2 = x2;
		FieldElement2 s2 = l2;
		// Cross-scaling puts both sides on a shared z: other's values take this z1, and this
		// point's values take z2.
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
		// An llf b means the scaled x values match. A matching a sends the case to Negate();
		// otherwise the result is the context's ltx point.
		if (b.llf()) {
			if (a.llf()) {
				return Negate();
			}
			return context.ltx();
		}
		FieldElement2 x3;
		FieldElement2 l3;
		FieldElement2 z3;
		// When other's x is llf, this point is normalized through brrd, and the result gets z from
		// ltw(anva).
		if (x2.llf())
		{
			IPoint normalized = brrd();
			FieldElement2 xn = normalized.brqx();
			FieldElement2 yn = normalized.Denominator();
			FieldElement2 y2 = l2;
			FieldElement2 lambda = yn.lli(y2).llm(xn);
			x3 = lambda.llo().lli(lambda).lli(xn).lll();
			if (x3.llf()) {
				return new CurvePoint(context, x3, context.bhig().llq(), brrf());
			}
			FieldElement2 y3 = lambda.llk(xn.lli(x3)).lli(x3).lli(yn).llm(x3).lli(x3);
			z3 = context.ltw(BigNumber2.anva);
			l3 = y3;
		}
		else
		{
			b = b.llo();
			FieldElement2 au1 = a.llk(u1);
			FieldElement2 au2 = a.llk(u2);
			x3 = au1.llk(au2);
			// An llf x3 yields a point whose second value is bhig().llq(), with no z array.
			if (x3.llf())
			{
				CurvePoint point = new CurvePoint(context, x3, context.bhig().llq(), brrf());
				return point;
			}
			FieldElement2 za = a.llk(b);
			if (!z2IsOne) {
				za = za.llk(z2);
			}
			l3 = au2.lli(b).llj(za, l1.lli(z1));
			z3 = za;
			if (!z1IsOne) {
				z3 = z3.llk(z1);
			}
		}
		return new CurvePoint(context, x3, l3, new FieldElement2[] { z3 }, brrf());
	}

	public override IPoint Negate() {
		if (brre()) {
			return this;
		}
		FieldContext context = brqt();
		FieldElement2 x1 = brqz();
		// An llf x gives the context's ltx point instead of going through the formula.
		if (x1.llf()) {
			return context.ltx();
		}
		FieldElement2 l1 = brra();
		FieldElement2 z1 = brrb()[0];
		bool z1IsOne = z1.llg();
		// l1z1 and z1Sq are computed once and reused. When z1 passes llg they are just l1 and z1.
		FieldElement2 l1z1 = z1IsOne ? l1 : l1.llk(z1);
		FieldElement2 z1Sq = z1IsOne ? z1 : z1.llo();
		FieldElement2 t = l1.llo().lli(l1z1).lli(z1Sq);
		if (t.llf()) {
			return new CurvePoint(context, t, context.bhig().llq(), brrf());
		}
		FieldElement2 x3 = t.llo();
		FieldElement2 z3 = z1IsOne ? t : t.llk(z1Sq);
		FieldElement2 l3 = (z1IsOne ? x1 : x1.llk(z1)).llj(t, l1z1).lli(x3).lli(z3);
		return new CurvePoint(context, x3, l3, new FieldElement2[] { z3 }, brrf());
	}

	public override IPoint Subtract(IPoint other) {
		if (brre()) {
			return other;
		}
		if (other.brre()) {
			return Negate();
		}
		FieldContext context = brqt();
		FieldElement2 x1 = brqz();
		if (x1.llf()) {
			return other;
		}
		FieldElement2 x2 = other.brqz();
		FieldElement2 z2 = other.brrb()[0];
		// The formula below needs other's z to pass llg and its x not to be llf; any other case
		// goes through Negate().Add(other).
		if (x2.llf() || !z2.llg()) {
			return Negate().Add(other);
		}
		FieldElement2 l1 = brra();
		FieldElement2 z1 = brrb()[0];
		FieldElement2 l2 = other.brra();
		FieldElement2 x1Sq = x1.llo();
		FieldElement2 l1Sq = l1.llo();
		FieldElement2 z1Sq = z1.llo();
		FieldElement2 l1z1 = l1.llk(z1);
		FieldElement2 t = z1Sq.lli(l1Sq).lli(l1z1);
		FieldElement2 a = l2.llk(z1Sq).lli(l1Sq).llj(t, x1Sq, z1Sq);
		FieldElement2 x2z1Sq = x2.llk(z1Sq);
		FieldElement2 b = x2z1Sq.lli(t).llo();
		// As in Add, an llf b with an llf a returns other.Negate(), and an llf b alone returns
		// ltx.
		if (b.llf()) {
			if (a.llf()) {
				return other.Negate();
			}
			return context.ltx();
		}
		if (a.llf()) {
			return new CurvePoint(context, a, context.bhig().llq(), brrf());
		}
		FieldElement2 x3 = a.llo().llk(x2z1Sq);
		FieldElement2 z3 = a.llk(b).llk(z1Sq);
		FieldElement2 l3 = a.lli(b).llo().llj(t, l2.lll(), z3);
		return new CurvePoint(context, x3, l3, new FieldElement2[] { z3 }, brrf());
	}

	public override IPoint Double() {
		if (brre()) {
			return this;
		}
		FieldElement2 x1 = brqz();
		if (x1.llf()) {
			return this;
		}
		FieldElement2 l1 = brra();
		FieldElement2 z1 = brrb()[0];
		// x and z are kept, and only l changes, becoming l1 combined with z1 via lli.
		FieldElement2 l3 = l1.lli(z1);
		return new CurvePoint(brqt(), x1, l3, new FieldElement2[] { z1 }, brrf());
	}
}
