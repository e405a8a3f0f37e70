internal sealed partial class ProjectivePoint : CurvePointBase
{
	protected override IPoint Copy()
	{
		return new ProjectivePoint((FieldContext)null, brqv(), brqw());
	}
	/// <summary>
	/// Adds in Jacobian coordinates, where (X, Y, Z) stands for (X/Z², Y/Z³). If either point is at
	/// infinity, the other is returned, and the same instance is passed to Double.
	/// </summary>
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
		if (ReferenceEquals(this, other))
		{
			return Double();
		}
		FieldContext curve = brqt();
		FieldElement7 x1 = (FieldElement7)brqz();
		FieldElement7 y1 = (FieldElement7)brra();
		FieldElement7 x2 = (FieldElement7)other.brqz();
		FieldElement7 y2 = (FieldElement7)other.brra();
		FieldElement7 z1 = (FieldElement7)brrb()[0];
		FieldElement7 z2 = (FieldElement7)other.brrb()[0];
		uint[] wide = BitVectorOps.bvoy();
		uint[] temp1 = BitVectorOps.bvox();
		uint[] temp2 = BitVectorOps.bvox();
		uint[] temp3 = BitVectorOps.bvox();
		uint[] u1, u2, s1, s2;
		// A Z of one needs no scaling; otherwise u2 = X2·Z1² and s2 = Y2·Z1³, and u1, s1 are built
		// the same way from Z2.
		bool z1IsOne = z1.IsOne();
		if (z1IsOne)
		{
			u2 = x2.Words;
			s2 = y2.Words;
		}
		else
		{
			s2 = temp2;
			FieldMath2.SquareMod(z1.Words, s2);
			u2 = temp1;
			FieldMath2.MultiplyMod(s2, x2.Words, u2);
			FieldMath2.MultiplyMod(s2, z1.Words, s2);
			FieldMath2.MultiplyMod(s2, y2.Words, s2);
		}
		bool z2IsOne = z2.IsOne();
		if (z2IsOne)
		{
			u1 = x1.Words;
			s1 = y1.Words;
		}
		else
		{
			s1 = temp3;
			FieldMath2.SquareMod(z2.Words, s1);
			u1 = wide;
			FieldMath2.MultiplyMod(s1, x1.Words, u1);
			FieldMath2.MultiplyMod(s1, z2.Words, s1);
			FieldMath2.MultiplyMod(s1, y1.Words, s1);
		}
		// h = u1 − u2 and r = s1 − s2. If both are zero the points are equal and Double is used;
		// if h alone is zero, curve.ltx() is returned.
		uint[] h = BitVectorOps.bvox();
		FieldMath2.SubModChecked(u1, u2, h);
		// temp1 is reused for r once u2 is no longer read. The scratch buffers are shared across
		// steps like this, so reordering the steps can overwrite a live value.
		uint[] r = temp1;
		FieldMath2.SubModChecked(s1, s2, r);
		if (BitVectorOps.bvoy(h))
		{
			if (BitVectorOps.bvoy(r))
			{
				return Double();
			}
			return curve.ltx();
		}
		uint[] hSquared = temp2;
		FieldMath2.SquareMod(h, hSquared);
		uint[] g = BitVectorOps.bvox();
		FieldMath2.MultiplyMod(hSquared, h, g);
		uint[] v = temp2;
		FieldMath2.MultiplyMod(hSquared, u1, v);
		FieldMath2.NegateMod(g, g);
		BitVectorOps.bvoz(s1, g, wide);
		FieldMath2.MulSmallMod(BitVectorOps.bvoy(v, v, g), g);
		// x3 = r² − g, y3 is (v − x3)·r reduced together with the wide accumulator, and z3 =
		// h·Z1·Z2, skipping any factor equal to one.
		FieldElement7 x3 = new FieldElement7(temp3);
		FieldMath2.SquareMod(r, x3.Words);
		FieldMath2.SubModChecked(x3.Words, g, x3.Words);
		FieldElement7 y3 = new FieldElement7(g);
		FieldMath2.SubModChecked(v, x3.Words, y3.Words);
		FieldMath2.MultiplyModInto(y3.Words, r, wide);
		FieldMath2.ReduceWide(wide, y3.Words);
		FieldElement7 z3 = new FieldElement7(h);
		if (!z1IsOne)
		{
			FieldMath2.MultiplyMod(z3.Words, z1.Words, z3.Words);
		}
		if (!z2IsOne)
		{
			FieldMath2.MultiplyMod(z3.Words, z2.Words, z3.Words);
		}
		FieldElement2[] zs = new FieldElement2[] { z3 };
		return new ProjectivePoint(curve, x3, y3, zs, brrf());
	}
	/// <summary>
	/// Computes x3 = m² − 2s, y3 = m·(s − x3) − t8 and z3 = 2·y·z, with m built from x² and no
	/// curve coefficient term. A zero y returns curve.ltx().
	/// </summary>
	public override IPoint Double()
	{
		if (brre())
		{
			return this;
		}
		FieldContext curve = brqt();
		FieldElement7 y1 = (FieldElement7)brra();
		if (y1.IsZero())
		{
			return curve.ltx();
		}
		FieldElement7 x1 = (FieldElement7)brqz();
		FieldElement7 z1 = (FieldElement7)brrb()[0];
		uint[] ySquared = BitVectorOps.bvox();
		FieldMath2.SquareMod(y1.Words, ySquared);
		uint[] t = BitVectorOps.bvox();
		FieldMath2.SquareMod(ySquared, t);
		uint[] m = BitVectorOps.bvox();
		FieldMath2.SquareMod(x1.Words, m);
		FieldMath2.MulSmallMod(BitVectorOps.bvoy(m, m, m), m);
		uint[] s = ySquared;
		FieldMath2.MultiplyMod(ySquared, x1.Words, s);
		// Shifting the five-word values left by 2 and 3 bits gives 4·x·y² and 8·y⁴; the word each
		// shift returns is passed to MulSmallMod along with the result.
		FieldMath2.MulSmallMod(ShiftOps.ypu(5, s, 2, 0u), s);
		uint[] t8 = BitVectorOps.bvox();
		FieldMath2.MulSmallMod(ShiftOps.yps(5, t, 3, 0u, t8), t8);
		FieldElement7 x3 = new FieldElement7(t);
		FieldMath2.SquareMod(m, x3.Words);
		FieldMath2.SubModChecked(x3.Words, s, x3.Words);
		FieldMath2.SubModChecked(x3.Words, s, x3.Words);
		FieldElement7 y3 = new FieldElement7(s);
		FieldMath2.SubModChecked(s, x3.Words, y3.Words);
		FieldMath2.MultiplyMod(y3.Words, m, y3.Words);
		FieldMath2.SubModChecked(y3.Words, t8, y3.Words);
		FieldElement7 z3 = new FieldElement7(m);
		FieldMath2.DoubleMod(y1.Words, z3.Words);
		if (!z1.IsOne())
		{
			FieldMath2.MultiplyMod(z3.Words, z1.Words, z3.Words);
		}
		return new ProjectivePoint(curve, x3, y3, new FieldElement2[] { z3 }, brrf());
	}
	public override IPoint Subtract(IPoint other)
	{
		if (ReferenceEquals(this, other))
		{
			return Triple();
		}
		if (brre())
		{
			return other;
		}
		if (other.brre())
		{
			return Double();
		}
		if (brra().IsZero())
		{
			return other;
		}
		return Double().Add(other);
	}
	/// <summary>
	/// Computes 3P as 2P + P; a point with zero y is returned as it is.
	/// </summary>
	public override IPoint Triple()
	{
		if (brre())
		{
			return this;
		}
		if (brra().IsZero())
		{
			return this;
		}
		return Double().Add(this);
	}
	public override IPoint Normalize()
	{
		if (brre())
		{
			return this;
		}
		return new ProjectivePoint(brqt(), brqz(), brra().Cube(), brrb(), brrf());
	}
}
