/*
 * Adds, doubles, triples and negates elliptic-curve points held as X, Y and a single Z, working on
 * word arrays through field helpers. Results are new points on the same curve, except shortcuts
 * that return an operand or the curve's infinity point. When a Z is one, the affine coordinates
 * are used directly and the Z scaling multiplications are skipped. Scratch arrays are reused once
 * their earlier value is dead, so the order of steps matters.
 */
using System;

sealed partial class CurvePoint17 : CurvePointBase
{
	protected override IPoint Duplicate()
	{
		// The copy carries only the two coordinates and no curve.
		return new CurvePoint17(null, this.brqv(), this.brqw());
	}
	public override IPoint Add(IPoint other)
	{
		if (this.brre())
		{
			return other;
		}
		if (other.brre())
		{
			return this;
		}
		// This is a reference test only; equal points held as separate objects are caught later,
		// when h and r are both zero.
		if (this == other)
		{
			return this.Double();
		}
		FieldContext curve = this.brqt();
		FallbackDescriptor x1 = (FallbackDescriptor)this.brqz();
		FallbackDescriptor y1 = (FallbackDescriptor)this.brra();
		FallbackDescriptor x2 = (FallbackDescriptor)other.brqz();
		FallbackDescriptor y2 = (FallbackDescriptor)other.brra();
		FallbackDescriptor z1 = (FallbackDescriptor)this.brrb()[0];
		FallbackDescriptor z2 = (FallbackDescriptor)other.brrb()[0];
		uint[] extended = BigIntHelper.bekc();
		uint[] temp2 = BigIntHelper.bekb();
		uint[] temp3 = BigIntHelper.bekb();
		uint[] temp4 = BigIntHelper.bekb();
		bool z1IsOne = z1.IsOne();
		uint[] u2;
		uint[] s2;
		// With Z1 equal to one, the other point's coordinates need no scaling by powers of Z1.
		if (z1IsOne)
		{
			u2 = x2.bkdg;
			s2 = y2.bkdg;
		}
		else
		{
			s2 = temp3;
			azb.wys(z1.bkdg, s2);
			u2 = temp2;
			azb.wyq(s2, x2.bkdg, u2);
			azb.wyq(s2, z1.bkdg, s2);
			azb.wyq(s2, y2.bkdg, s2);
		}
		bool z2IsOne = z2.IsOne();
		uint[] u1;
		uint[] s1;
		if (z2IsOne)
		{
			u1 = x1.bkdg;
			s1 = y1.bkdg;
		}
		else
		{
			s1 = temp4;
			azb.wys(z2.bkdg, s1);
			u1 = extended;
			azb.wyq(s1, x1.bkdg, u1);
			azb.wyq(s1, z2.bkdg, s1);
			azb.wyq(s1, y1.bkdg, s1);
		}
		uint[] h = BigIntHelper.bekb();
		azb.wys(u1, u2, h);
		// temp2 can hold r because u2 is not read again once h is computed.
		uint[] r = temp2;
		azb.wys(s1, s2, r);
		// A zero h means both points share an x coordinate: a zero r as well makes them the same
		// point, which needs doubling; otherwise they are inverses and sum to infinity.
		if (BigIntHelper.bekc(h))
		{
			if (BigIntHelper.bekc(r))
			{
				return this.Double();
			}
			return curve.Infinity();
		}
		else
		{
			uint[] hSquared = temp3;
			azb.wys(h, hSquared);
			uint[] g = BigIntHelper.bekb();
			azb.wyq(hSquared, h, g);
			uint[] v = temp3;
			azb.wyq(hSquared, u1, v);
			azb.wyq(g, g);
			BigIntHelper.bekd(s1, g, extended);
			azb.wyo(BigIntHelper.bekc(v, v, g), g);
			// temp4 held s1, which is no longer needed after the product into extended, so it now
			// stores x3.
			FallbackDescriptor x3 = new FallbackDescriptor(temp4);
			azb.wys(r, x3.bkdg);
			azb.wys(x3.bkdg, g, x3.bkdg);
			FallbackDescriptor y3 = new FallbackDescriptor(g);
			azb.wys(v, x3.bkdg, y3.bkdg);
			azb.wyr(y3.bkdg, r, extended);
			azb.wyr(extended, y3.bkdg);
			// h becomes the new Z, multiplied by each input Z that is not one.
			FallbackDescriptor z3 = new FallbackDescriptor(h);
			if (!z1IsOne)
			{
				azb.wyq(z3.bkdg, z1.bkdg, z3.bkdg);
			}
			if (!z2IsOne)
			{
				azb.wyq(z3.bkdg, z2.bkdg, z3.bkdg);
			}
			FieldElement2[] zs = new FieldElement2[1];
			zs[0] = z3;
			return new CurvePoint17(curve, x3, y3, zs, this.brrf());
		}
	}
	public override IPoint Double()
	{
		if (this.brre())
		{
			return this;
		}
		FieldContext curve = this.brqt();
		FallbackDescriptor y1 = (FallbackDescriptor)this.brra();
		// A point with zero y doubles to infinity.
		if (y1.IsZero())
		{
			return curve.Infinity();
		}
		FallbackDescriptor x1 = (FallbackDescriptor)this.brqz();
		FallbackDescriptor z1 = (FallbackDescriptor)this.brrb()[0];
		uint[] t1 = BigIntHelper.bekb();
		uint[] t2 = BigIntHelper.bekb();
		uint[] ySquared = BigIntHelper.bekb();
		azb.wys(y1.bkdg, ySquared);
		uint[] t = BigIntHelper.bekb();
		azb.wys(ySquared, t);
		bool z1IsOne = z1.IsOne();
		uint[] z1Squared = z1.bkdg;
		if (!z1IsOne)
		{
			z1Squared = t2;
			azb.wys(z1.bkdg, z1Squared);
		}
		azb.wys(x1.bkdg, z1Squared, t1);
		uint[] m = t2;
		azb.wyo(x1.bkdg, z1Squared, m);
		azb.wyq(m, t1, m);
		azb.wyo(BigIntHelper.bekc(m, m, m), m);
		uint[] s = ySquared;
		azb.wyq(ySquared, x1.bkdg, s);
		azb.wyo(ShiftOps.ypu(7, s, 2, 0u), s);
		azb.wyo(ShiftOps.yps(7, t, 3, 0u, t1), t1);
		FallbackDescriptor x3 = new FallbackDescriptor(t);
		azb.wys(m, x3.bkdg);
		azb.wys(x3.bkdg, s, x3.bkdg);
		azb.wys(x3.bkdg, s, x3.bkdg);
		FallbackDescriptor y3 = new FallbackDescriptor(s);
		azb.wys(s, x3.bkdg, y3.bkdg);
		azb.wyq(y3.bkdg, m, y3.bkdg);
		azb.wys(y3.bkdg, t1, y3.bkdg);
		FallbackDescriptor z3 = new FallbackDescriptor(m);
		azb.wyt(y1.bkdg, z3.bkdg);
		if (!z1IsOne)
		{
			azb.wyq(z3.bkdg, z1.bkdg, z3.bkdg);
		}
		FieldElement2[] zs = new FieldElement2[1];
		zs[0] = z3;
		return new CurvePoint17(curve, x3, y3, zs, this.brrf());
	}
	public override IPoint AddOrDouble(IPoint other)
	{
		// Computes twice this plus other; when both are the same object, that is three times this,
		// which Reduce returns.
		if (this == other)
		{
			return this.Reduce();
		}
		if (this.brre())
		{
			return other;
		}
		if (other.brre())
		{
			return this.Double();
		}
		// With y zero, doubling this gives infinity, so the sum is just other.
		if (this.brra().IsZero())
		{
			return other;
		}
		return this.Double().Add(other);
	}
	public override IPoint Reduce()
	{
		// Computes Double().Add(this), three times the point; infinity and zero-y points return
		// themselves.
		if (this.brre() || this.brra().IsZero())
		{
			return this;
		}
		return this.Double().Add(this);
	}
	public override IPoint Negate()
	{
		if (this.brre())
		{
			return this;
		}
		// Negation flips only y and keeps X, Z and the curve.
		return new CurvePoint17(this.brqt(), this.brqz(), this.brra().Negate(), this.brrb(), this.brrf());
	}
}
