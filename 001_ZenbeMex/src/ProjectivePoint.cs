/// <summary>
/// Point arithmetic with one Z coordinate, done on 12-limb P384Field values with 24-limb scratch
/// buffers. AddPoint scales each point's coordinates by the square and cube of the other point's Z,
/// unless that Z is one. Special cases fall back to Twice or to the curve's infinity point.
/// DoubleThenAdd and TwicePlusSelf are built from Twice followed by AddPoint.
/// </summary>
internal sealed class ProjectivePoint : BoundedTransform
{
	internal ProjectivePoint(ExpressionContext d, FieldElement e, FieldElement x) : base(d, e, x)
	{
	}
	internal ProjectivePoint(ExpressionContext d, FieldElement e, FieldElement x, FieldElement[] y) : base(d, e, x, y)
	{
	}
	/// <summary>
	/// Builds a point with no curve from this point's affine X and Y.
	/// </summary>
	protected override Expression3 DoublePoint()
	{
		return new ProjectivePoint(null, this.GetAffineX(), this.GetAffineY());
	}
	public override Expression3 AddPoint(Expression3 d)
	{
		// The identity cases return the other operand. Only reference equality goes straight to
		// Twice; equal but distinct points are caught later, when both differences are zero.
		if (this.IsInfinity())
		{
			return d;
		}
		if (d.IsInfinity())
		{
			return this;
		}
		if (ReferenceEquals(this, d))
		{
			return this.Twice();
		}
		ExpressionContext curve = this.GetCurve();
		FieldElement4 x1 = (FieldElement4)this.GetXUnchecked();
		FieldElement4 y1 = (FieldElement4)this.GetYUnchecked();
		FieldElement4 x2 = (FieldElement4)d.GetXUnchecked();
		FieldElement4 y2 = (FieldElement4)d.GetYUnchecked();
		FieldElement4 z1 = (FieldElement4)this.ZCoordsInternal()[0];
		FieldElement4 z2 = (FieldElement4)d.ZCoordsInternal()[0];
		uint[] tt1 = ArrayFactory.Create(24);
		uint[] tt2 = ArrayFactory.Create(24);
		uint[] tt3 = ArrayFactory.Create(24);
		uint[] t1 = ArrayFactory.Create(12);
		uint[] t2 = ArrayFactory.Create(12);
		// When a Z is one, the other point's coordinates are used directly and no multiplication
		// is spent on them.
		bool z1IsOne = z1.IsOne();
		uint[] u2;
		uint[] s2;
		if (z1IsOne)
		{
			u2 = x2.Limbs;
			s2 = y2.Limbs;
		}
		else
		{
			s2 = t1;
			P384Field.SquareInto(z1.Limbs, s2, tt1);
			u2 = tt3;
			P384Field.MultiplyWithTemp(s2, x2.Limbs, u2, tt1);
			P384Field.MultiplyWithTemp(s2, z1.Limbs, s2, tt1);
			P384Field.MultiplyWithTemp(s2, y2.Limbs, s2, tt1);
		}
		bool z2IsOne = z2.IsOne();
		uint[] u1;
		uint[] s1;
		if (z2IsOne)
		{
			u1 = x1.Limbs;
			s1 = y1.Limbs;
		}
		else
		{
			s1 = t2;
			P384Field.SquareInto(z2.Limbs, s1, tt1);
			u1 = tt2;
			P384Field.MultiplyWithTemp(s1, x1.Limbs, u1, tt1);
			P384Field.MultiplyWithTemp(s1, z2.Limbs, s1, tt1);
			P384Field.MultiplyWithTemp(s1, y1.Limbs, s1, tt1);
		}
		uint[] h = ArrayFactory.Create(12);
		// h is the difference of the scaled X values and r the difference of the scaled Y values.
		P384Field.ConditionalSubtractP(u1, u2, h);
		uint[] r = ArrayFactory.Create(12);
		P384Field.ConditionalSubtractP(s1, s2, r);
		// Equal scaled X with equal scaled Y means the same point, so doubling is used; equal X
		// with different Y gives the infinity point.
		if (ArrayFactory.IsZero(12, h))
		{
			if (ArrayFactory.IsZero(12, r))
			{
				return this.Twice();
			}
			return curve.GetInfinity();
		}
		uint[] hSquared = t1;
		P384Field.SquareInto(h, hSquared, tt1);
		uint[] g = ArrayFactory.Create(12);
		P384Field.MultiplyWithTemp(hSquared, h, g, tt1);
		// v shares the t1 array with hSquared, so this multiplication overwrites hSquared, which
		// is not read again.
		uint[] v = t1;
		P384Field.MultiplyWithTemp(hSquared, u1, v, tt1);
		P384Field.NormalizeOrZero(g, g);
		BlockMixer.MixBlock(s1, g, tt2);
		P384Field.AddSmall(ArrayFactory.AddBothTo(12, v, v, g), g);
		FieldElement4 x3 = new FieldElement4(t2);
		P384Field.SquareInto(r, x3.Limbs, tt1);
		P384Field.ConditionalSubtractP(x3.Limbs, g, x3.Limbs);
		FieldElement4 y3 = new FieldElement4(g);
		P384Field.ConditionalSubtractP(v, x3.Limbs, y3.Limbs);
		BlockMixer.MixBlock(y3.Limbs, r, tt3);
		P384Field.AddModOrder(tt2, tt3, tt2);
		P384Field.ReduceWide(tt2, y3.Limbs);
		// The new Z is h times each input Z that is not one.
		FieldElement4 z3 = new FieldElement4(h);
		if (!z1IsOne)
		{
			P384Field.MultiplyWithTemp(z3.Limbs, z1.Limbs, z3.Limbs, tt1);
		}
		if (!z2IsOne)
		{
			P384Field.MultiplyWithTemp(z3.Limbs, z2.Limbs, z3.Limbs, tt1);
		}
		FieldElement[] zs = new FieldElement[] { z3 };
		return new ProjectivePoint(curve, x3, y3, zs);
	}
	public override Expression3 Twice()
	{
		if (this.IsInfinity())
		{
			return this;
		}
		ExpressionContext curve = this.GetCurve();
		FieldElement4 y1 = (FieldElement4)this.GetYUnchecked();
		// A zero Y doubles to the infinity point.
		if (y1.IsZero())
		{
			return curve.GetInfinity();
		}
		FieldElement4 x1 = (FieldElement4)this.GetXUnchecked();
		FieldElement4 z1 = (FieldElement4)this.ZCoordsInternal()[0];
		uint[] tt = ArrayFactory.Create(24);
		uint[] t1 = ArrayFactory.Create(12);
		uint[] t2 = ArrayFactory.Create(12);
		uint[] y1Squared = ArrayFactory.Create(12);
		P384Field.SquareInto(y1.Limbs, y1Squared, tt);
		uint[] t = ArrayFactory.Create(12);
		P384Field.SquareInto(y1Squared, t, tt);
		bool z1IsOne = z1.IsOne();
		uint[] z1Squared = z1.Limbs;
		if (!z1IsOne)
		{
			z1Squared = t2;
			P384Field.SquareInto(z1.Limbs, z1Squared, tt);
		}
		// m becomes (x1 + z1²)(x1 − z1²) and is then scaled by the AddBothTo and AddSmall step;
		// with Z equal to one, z1² is X's companion limbs taken as they are.
		P384Field.ConditionalSubtractP(x1.Limbs, z1Squared, t1);
		uint[] m = t2;
		P384Field.AddMod(x1.Limbs, z1Squared, m);
		P384Field.MultiplyWithTemp(m, t1, m, tt);
		P384Field.AddSmall(ArrayFactory.AddBothTo(12, m, m, m), m);
		uint[] s = y1Squared;
		P384Field.MultiplyWithTemp(y1Squared, x1.Limbs, s, tt);
		// s is multiplied by 4 through a 2-bit shift and t1 becomes 8 times t through a 3-bit
		// shift, each shift's returned overflow handed to AddSmall.
		P384Field.AddSmall(ArrayFactory.ShiftUpBits(12, s, 2, 0u), s);
		P384Field.AddSmall(ArrayFactory.ShiftUpBitsTo(12, t, 3, 0u, t1), t1);
		// x3 is m squared minus s twice, y3 is m times (s − x3) minus t1, and z3 is 2·y1 times z1
		// when z1 is not one.
		FieldElement4 x3 = new FieldElement4(t);
		P384Field.SquareInto(m, x3.Limbs, tt);
		P384Field.ConditionalSubtractP(x3.Limbs, s, x3.Limbs);
		P384Field.ConditionalSubtractP(x3.Limbs, s, x3.Limbs);
		FieldElement4 y3 = new FieldElement4(s);
		P384Field.ConditionalSubtractP(s, x3.Limbs, y3.Limbs);
		P384Field.MultiplyWithTemp(y3.Limbs, m, y3.Limbs, tt);
		P384Field.ConditionalSubtractP(y3.Limbs, t1, y3.Limbs);
		FieldElement4 z3 = new FieldElement4(m);
		P384Field.DoubleMod(y1.Limbs, z3.Limbs);
		if (!z1IsOne)
		{
			P384Field.MultiplyWithTemp(z3.Limbs, z1.Limbs, z3.Limbs, tt);
		}
		return new ProjectivePoint(curve, x3, y3, new FieldElement[] { z3 });
	}
	public override Expression3 DoubleThenAdd(Expression3 d)
	{
		if (ReferenceEquals(this, d))
		{
			return this.TwicePlusSelf();
		}
		if (this.IsInfinity())
		{
			return d;
		}
		if (d.IsInfinity())
		{
			return this.Twice();
		}
		// A zero Y doubles to infinity, so the sum is just d.
		if (this.GetYUnchecked().IsZero())
		{
			return d;
		}
		return this.Twice().AddPoint(d);
	}
	public override Expression3 TwicePlusSelf()
	{
		// An infinity point or a zero Y returns this point unchanged.
		if (this.IsInfinity() || this.GetYUnchecked().IsZero())
		{
			return this;
		}
		return this.Twice().AddPoint(this);
	}
	public override Expression3 Negate()
	{
		if (this.IsInfinity())
		{
			return this;
		}
		return new ProjectivePoint(this.GetCurve(), this.GetXUnchecked(), this.GetYUnchecked().Square(), this.ZCoordsInternal());
	}
}
