/*
 * Adds and doubles curve points held as X, Y and a single Z coordinate, each stored as a uint
 * array, with GaloisMath routines doing the element arithmetic. Add scales each point's X and Y by
 * values derived from the other point's Z, forms the differences h and r, and builds X3, Y3 and Z3
 * from them. Double follows the same pattern for one point. Scratch arrays from ArrayHelper2 are
 * reused for several intermediate values, so the order of steps decides which value each buffer
 * holds. Triple is Double followed by Add.
 */
using System;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

internal sealed partial class CurvePoint6 : CurvePointBase
{
	protected override IPoint Negate()
	{
		return new CurvePoint6(null, brqv(), brqw());
	}

	public override IPoint Add(IPoint other)
	{
		// A point for which brre() holds contributes nothing: the other operand is returned as is,
		// and the coordinate work below never sees it.
		if (this.brre())
		{
			return other;
		}
		if (other.brre())
		{
			return this;
		}
		if (this == other)
		{
			return this.Double();
		}
		FieldContext curve = this.brqt();
		ColorKindDescriptor x1 = (ColorKindDescriptor)this.brqz();
		ColorKindDescriptor y1 = (ColorKindDescriptor)this.brra();
		ColorKindDescriptor x2 = (ColorKindDescriptor)other.brqz();
		ColorKindDescriptor y2 = (ColorKindDescriptor)other.brra();
		ColorKindDescriptor z1 = (ColorKindDescriptor)this.brrb()[0];
		ColorKindDescriptor z2 = (ColorKindDescriptor)other.brrb()[0];
		// buffer1 holds u1, buffer2 holds u2 and then r, buffer3 holds s2, then hSquared, then v,
		// and buffer4 holds s1 and later becomes x3's storage; each buffer is overwritten only
		// after the last read of its earlier value, so reordering these steps would corrupt the
		// result.
		uint[] buffer1 = ArrayHelper2.alps();
		uint[] buffer2 = ArrayHelper2.alpr();
		uint[] buffer3 = ArrayHelper2.alpr();
		uint[] buffer4 = ArrayHelper2.alpr();
		// When z1 passes llg(), the other point's x and y are used directly as u2 and s2, skipping
		// the three field operations on z1; the same shortcut for z2 follows.
		bool z1IsOne = z1.llg();
		uint[] u2;
		uint[] s2;
		if (z1IsOne)
		{
			u2 = x2.cacl;
			s2 = y2.cacl;
		}
		else
		{
			s2 = buffer3;
			GaloisMath.bqmg(z1.cacl, s2);
			u2 = buffer2;
			GaloisMath.bqme(s2, x2.cacl, u2);
			GaloisMath.bqme(s2, z1.cacl, s2);
			GaloisMath.bqme(s2, y2.cacl, s2);
		}
		bool z2IsOne = z2.llg();
		uint[] u1;
		uint[] s1;
		if (z2IsOne)
		{
			u1 = x1.cacl;
			s1 = y1.cacl;
		}
		else
		{
			s1 = buffer4;
			GaloisMath.bqmg(z2.cacl, s1);
			u1 = buffer1;
			GaloisMath.bqme(s1, x1.cacl, u1);
			GaloisMath.bqme(s1, z2.cacl, s1);
			GaloisMath.bqme(s1, y1.cacl, s1);
		}
		uint[] h = ArrayHelper2.alpr();
		GaloisMath.bqmg(u1, u2, h);
		uint[] r = buffer2;
		GaloisMath.bqmg(s1, s2, r);
		// When h tests true under alps, both points give the same u value; r then decides between
		// doubling and returning curve.ltx().
		if (ArrayHelper2.alps(h))
		{
			if (ArrayHelper2.alps(r))
			{
				return this.Double();
			}
			return curve.ltx();
		}
		uint[] hSquared = buffer3;
		GaloisMath.bqmg(h, hSquared);
		uint[] g = ArrayHelper2.alpr();
		GaloisMath.bqme(hSquared, h, g);
		uint[] v = buffer3;
		GaloisMath.bqme(hSquared, u1, v);
		GaloisMath.bqme(g, g);
		ArrayHelper2.alpu(s1, g, buffer1);
		GaloisMath.bqmc(ArrayHelper2.alps(v, v, g), g);
		ColorKindDescriptor x3 = new ColorKindDescriptor(buffer4);
		GaloisMath.bqmg(r, x3.cacl);
		GaloisMath.bqmg(x3.cacl, g, x3.cacl);
		ColorKindDescriptor y3 = new ColorKindDescriptor(g);
		GaloisMath.bqmg(v, x3.cacl, y3.cacl);
		GaloisMath.bqmf(y3.cacl, r, buffer1);
		GaloisMath.bqmf(buffer1, y3.cacl);
		// z3 starts from h and picks up only the z factors that failed llg(), matching the
		// shortcuts taken above.
		ColorKindDescriptor z3 = new ColorKindDescriptor(h);
		if (!z1IsOne)
		{
			GaloisMath.bqme(z3.cacl, z1.cacl, z3.cacl);
		}
		if (!z2IsOne)
		{
			GaloisMath.bqme(z3.cacl, z2.cacl, z3.cacl);
		}
		return new CurvePoint6(curve, x3, y3, new FieldElement2[]
		{
			z3
		}, this.brrf());
	}

	public override IPoint Double()
	{
		if (this.brre())
		{
			return this;
		}
		FieldContext curve = this.brqt();
		ColorKindDescriptor y1 = (ColorKindDescriptor)this.brra();
		if (y1.llf())
		{
			return curve.ltx();
		}
		ColorKindDescriptor x1 = (ColorKindDescriptor)this.brqz();
		ColorKindDescriptor z1 = (ColorKindDescriptor)this.brrb()[0];
		uint[] buffer1 = ArrayHelper2.alpr();
		uint[] buffer2 = ArrayHelper2.alpr();
		uint[] y1Squared = ArrayHelper2.alpr();
		GaloisMath.bqmg(y1.cacl, y1Squared);
		uint[] t = ArrayHelper2.alpr();
		GaloisMath.bqmg(y1Squared, t);
		bool z1IsOne = z1.llg();
		// z1Squared may alias z1.cacl itself, so below it is only read, never written.
		uint[] z1Squared = z1.cacl;
		if (!z1IsOne)
		{
			z1Squared = buffer2;
			GaloisMath.bqmg(z1.cacl, z1Squared);
		}
		GaloisMath.bqmg(x1.cacl, z1Squared, buffer1);
		uint[] m = buffer2;
		GaloisMath.bqmc(x1.cacl, z1Squared, m);
		GaloisMath.bqme(m, buffer1, m);
		GaloisMath.bqmc(ArrayHelper2.alps(m, m, m), m);
		// s, y3 and z3 are built in the arrays of y1Squared, s and m, each after its last read; t
		// likewise becomes x3's storage.
		uint[] s = y1Squared;
		GaloisMath.bqme(y1Squared, x1.cacl, s);
		GaloisMath.bqmc(ShiftOps.ypu(8, s, 2, 0u), s);
		GaloisMath.bqmc(ShiftOps.yps(8, t, 3, 0u, buffer1), buffer1);
		ColorKindDescriptor x3 = new ColorKindDescriptor(t);
		GaloisMath.bqmg(m, x3.cacl);
		GaloisMath.bqmg(x3.cacl, s, x3.cacl);
		GaloisMath.bqmg(x3.cacl, s, x3.cacl);
		ColorKindDescriptor y3 = new ColorKindDescriptor(s);
		GaloisMath.bqmg(s, x3.cacl, y3.cacl);
		GaloisMath.bqme(y3.cacl, m, y3.cacl);
		GaloisMath.bqmg(y3.cacl, buffer1, y3.cacl);
		ColorKindDescriptor z3 = new ColorKindDescriptor(m);
		GaloisMath.bqmh(y1.cacl, z3.cacl);
		if (!z1IsOne)
		{
			GaloisMath.bqme(z3.cacl, z1.cacl, z3.cacl);
		}
		return new CurvePoint6(curve, x3, y3, new FieldElement2[]
		{
			z3
		}, this.brrf());
	}

	public override IPoint Subtract(IPoint other)
	{
		return (this == other) ? this.Triple() : ((!this.brre()) ? ((!other.brre()) ? (this.brra().llf() ? other : this.Double().Add(other)) : this.Double()) : other);
	}

	public override IPoint Triple()
	{
		// A point that is brre(), or whose y passes llf(), is returned unchanged; otherwise the
		// result is Double() plus the original point.
		if (this.brre() || this.brra().llf())
		{
			return this;
		}
		return this.Double().Add(this);
	}

	public override IPoint Normalize()
	{
		if (this.brre())
		{
			return this;
		}
		return new CurvePoint6(this.brqt(), this.brqz(), this.brra().lln(), this.brrb(), this.brrf());
	}
}
