/*
 * Does point arithmetic for a curve whose points keep x, y and one z value as 12-word arrays,
 * using 24-word buffers for wide intermediate results. Add and Double build new points from the
 * curve context after handling brre() points, which Add treats as an identity. Subtract and
 * Normalize are built only from Double and Add and give twice this point plus another, and three
 * times this point. Negate keeps x and z and replaces y with brra().lln().
 */
using System;

internal sealed partial class CurvePoint2 : CurvePointBase
{
	/// <summary>
	/// Passes a null curve and keeps only brqv() and brqw().
	/// </summary>
	protected override IPoint Copy()
	{
		return new CurvePoint2(null, brqv(), brqw());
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
		// Adding a point to itself goes to Double.
		if (this == other)
		{
			return Double();
		}
		FieldContext curve = brqt();
		Coordinate x1 = (Coordinate)brqz();
		Coordinate y1 = (Coordinate)brra();
		Coordinate x2 = (Coordinate)other.brqz();
		Coordinate y2 = (Coordinate)other.brra();
		Coordinate z1 = (Coordinate)brrb()[0];
		Coordinate z2 = (Coordinate)other.brrb()[0];
		uint[] wide1 = bel.ypr(24);
		uint[] wide2 = bel.ypr(24);
		uint[] temp1 = bel.ypr(12);
		uint[] temp2 = bel.ypr(12);
		bool z1IsOne = z1.llg();
		uint[] u2;
		uint[] s2;
		// If z1 passes llg(), x2 and y2 are used as they are. Otherwise s2 is z1 squared, u2 is s2
		// times x2, and s2 is then multiplied by z1 and by y2.
		if (z1IsOne)
		{
			u2 = x2.atyr;
			s2 = y2.atyr;
		}
		else
		{
			s2 = temp1;
			cxv.ajra(z1.atyr, s2);
			u2 = wide2;
			cxv.ajqy(s2, x2.atyr, u2);
			cxv.ajqy(s2, z1.atyr, s2);
			cxv.ajqy(s2, y2.atyr, s2);
		}
		bool z2IsOne = z2.llg();
		uint[] u1;
		uint[] s1;
		if (z2IsOne)
		{
			u1 = x1.atyr;
			s1 = y1.atyr;
		}
		else
		{
			s1 = temp2;
			cxv.ajra(z2.atyr, s1);
			u1 = wide1;
			cxv.ajqy(s1, x1.atyr, u1);
			cxv.ajqy(s1, z2.atyr, s1);
			cxv.ajqy(s1, y1.atyr, s1);
		}
		uint[] h = bel.ypr(12);
		cxv.ajqz(u1, u2, h);
		uint[] r = bel.ypr(12);
		cxv.ajqz(s1, s2, r);
		// A zero h means the scaled x values match: if r is zero too, the points are the same and
		// Double is used; otherwise the result is curve.ltx().
		if (bel.ypv(12, h))
		{
			if (bel.ypv(12, r))
			{
				return Double();
			}
			return curve.ltx();
		}
		uint[] hSquared = temp1;
		cxv.ajra(h, hSquared);
		uint[] g = bel.ypr(12);
		cxv.ajqy(hSquared, h, g);
		uint[] v = temp1;
		cxv.ajqy(hSquared, u1, v);
		cxv.ajqy(g, g);
		bnv.abdv(s1, g, wide1);
		cxv.ajqw(bel.yps(12, v, v, g), g);
		Coordinate x3 = new Coordinate(temp2);
		cxv.ajra(r, x3.atyr);
		cxv.ajqz(x3.atyr, g, x3.atyr);
		Coordinate y3 = new Coordinate(g);
		cxv.ajqz(v, x3.atyr, y3.atyr);
		bnv.abdv(y3.atyr, r, wide2);
		cxv.ajqx(wide1, wide2, wide1);
		cxv.ajqz(wide1, y3.atyr);
		// z3 starts as h and is multiplied by each of z1 and z2 that fails llg().
		Coordinate z3 = new Coordinate(h);
		if (!z1IsOne)
		{
			cxv.ajqy(z3.atyr, z1.atyr, z3.atyr);
		}
		if (!z2IsOne)
		{
			cxv.ajqy(z3.atyr, z2.atyr, z3.atyr);
		}
		// The new point takes temp2, g and h, all allocated in this call, as its coordinate
		// arrays.
		return new CurvePoint2(curve, x3, y3, new FieldElement2[1] { z3 }, brrf());
	}

	public override IPoint Double()
	{
		if (brre())
		{
			return this;
		}
		FieldContext curve = brqt();
		Coordinate y1 = (Coordinate)brra();
		// A y that passes llf() gives curve.ltx() instead of a doubled point.
		if (y1.llf())
		{
			return curve.ltx();
		}
		Coordinate x1 = (Coordinate)brqz();
		Coordinate z1 = (Coordinate)brrb()[0];
		uint[] m = bel.ypr(12);
		uint[] temp = bel.ypr(12);
		uint[] y1Squared = bel.ypr(12);
		cxv.ajra(y1.atyr, y1Squared);
		uint[] t = bel.ypr(12);
		cxv.ajra(y1Squared, t);
		bool z1IsOne = z1.llg();
		uint[] z1Squared = z1.atyr;
		if (!z1IsOne)
		{
			z1Squared = temp;
			cxv.ajra(z1.atyr, z1Squared);
		}
		cxv.ajqz(x1.atyr, z1Squared, m);
		uint[] a = temp;
		cxv.ajqw(x1.atyr, z1Squared, a);
		cxv.ajqy(a, m, a);
		cxv.ajqw(bel.yps(12, a, a, a), a);
		uint[] s = y1Squared;
		cxv.ajqy(y1Squared, x1.atyr, s);
		cxv.ajqw(bel.ypu(12, s, 2, 0u), s);
		cxv.ajqw(bel.yps(12, t, 3, 0u, m), m);
		Coordinate x3 = new Coordinate(t);
		cxv.ajra(a, x3.atyr);
		cxv.ajqz(x3.atyr, s, x3.atyr);
		cxv.ajqz(x3.atyr, s, x3.atyr);
		Coordinate y3 = new Coordinate(s);
		cxv.ajqz(s, x3.atyr, y3.atyr);
		cxv.ajqy(y3.atyr, a, y3.atyr);
		cxv.ajqz(y3.atyr, m, y3.atyr);
		Coordinate z3 = new Coordinate(a);
		// z3 comes from y1 alone and is multiplied by z1 only when z1 fails llg().
		cxv.ajrb(y1.atyr, z3.atyr);
		if (!z1IsOne)
		{
			cxv.ajqy(z3.atyr, z1.atyr, z3.atyr);
		}
		return new CurvePoint2(curve, x3, y3, new FieldElement2[1] { z3 }, brrf());
	}

	/// <summary>
	/// Returns Double().Add(other), twice this point plus other. When other is this point it
	/// returns Normalize, three times this point; when brra() passes llf() the doubled part is
	/// treated as vanishing, leaving other.
	/// </summary>
	public override IPoint Subtract(IPoint other)
	{
		if (this == other)
		{
			return Normalize();
		}
		if (brre())
		{
			return other;
		}
		if (other.brre())
		{
			return Double();
		}
		if (brra().llf())
		{
			return other;
		}
		return Double().Add(other);
	}

	/// <summary>
	/// Returns Double().Add(this), three times this point; brre() points and points whose brra()
	/// passes llf() come back unchanged.
	/// </summary>
	public override IPoint Normalize()
	{
		if (brre() || brra().llf())
		{
			return this;
		}
		return Double().Add(this);
	}

	public override IPoint Negate()
	{
		if (brre())
		{
			return this;
		}
		// Shares x, z and the curve with this point and replaces only y.
		return new CurvePoint2(brqt(), brqz(), brra().lln(), brrb(), brrf());
	}
}
