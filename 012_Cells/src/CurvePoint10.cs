/*
 * Adds and doubles points on a prime-field curve in Jacobian coordinates (X, Y and one Z), using
 * the word-array routines of FieldMath2 and scratch arrays from BitVectorOps. Add brings both
 * points to a common Z by scaling each with the other's Z² and Z³, skipping that work wherever a Z
 * is one, and then forms the differences h and r. Double works from y1², y1⁴ and (x1 − z1²)(x1 +
 * z1²). Each result is a new CurvePoint10 that carries the curve from brqt() and the brrf() value
 * of this point. Subtract and Normalize are built from Double and Add.
 */
using System;
#pragma warning disable CS0626

internal sealed partial class CurvePoint10 : CurvePointBase
{
	protected override IPoint Negate()
	{
		FieldContext curve = null;
		return new CurvePoint10(curve, brqv(), brqw());
	}

	public override IPoint Add(IPoint other)
	{
		// When brre() holds for either operand, the other operand is returned unchanged.
		if (brre())
		{
			return other;
		}
		if (other.brre())
		{
			return this;
		}
		// This is a reference comparison only. Distinct objects holding the same point are caught
		// later, when h and r both come out zero.
		if (this == other)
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
		uint[] temp2 = BitVectorOps.bvox();
		uint[] temp3 = BitVectorOps.bvox();
		uint[] temp4 = BitVectorOps.bvox();
		bool z1IsOne = z1.IsOne();
		uint[] u2;
		uint[] s2;
		// Scales the other point to this Z: u2 = x2·z1² and s2 = y2·z1³. When z1 is one, the other
		// point's own arrays are used directly.
		if (z1IsOne)
		{
			u2 = x2.Words;
			s2 = y2.Words;
		}
		else
		{
			s2 = temp3;
			FieldMath2.SquareMod(z1.Words, s2);
			u2 = temp2;
			FieldMath2.MultiplyMod(s2, x2.Words, u2);
			FieldMath2.MultiplyMod(s2, z1.Words, s2);
			FieldMath2.MultiplyMod(s2, y2.Words, s2);
		}
		bool z2IsOne = z2.IsOne();
		uint[] u1;
		uint[] s1;
		// Symmetric step for this point: u1 = x1·z2² and s1 = y1·z2³.
		if (z2IsOne)
		{
			u1 = x1.Words;
			s1 = y1.Words;
		}
		else
		{
			s1 = temp4;
			FieldMath2.SquareMod(z2.Words, s1);
			u1 = wide;
			FieldMath2.MultiplyMod(s1, x1.Words, u1);
			FieldMath2.MultiplyMod(s1, z2.Words, s1);
			FieldMath2.MultiplyMod(s1, y1.Words, s1);
		}
		// From here scratch arrays are reused: temp2 holds u2 and then r, temp3 holds s2, then h²,
		// then v, and wide holds u1 and then a product. Each value must be consumed before its
		// array is written again.
		uint[] h = BitVectorOps.bvox();
		FieldMath2.SubModChecked(u1, u2, h);
		uint[] r = temp2;
		FieldMath2.SubModChecked(s1, s2, r);
		// A zero h means equal x coordinates. If r is also zero the points are equal and are
		// doubled; otherwise they are opposite and the curve's ltx() point is returned.
		if (BitVectorOps.bvoy(h))
		{
			if (BitVectorOps.bvoy(r))
			{
				return Double();
			}
			return curve.ltx();
		}
		uint[] hSquared = temp3;
		FieldMath2.SquareMod(h, hSquared);
		uint[] g = BitVectorOps.bvox();
		FieldMath2.MultiplyMod(hSquared, h, g);
		uint[] v = temp3;
		FieldMath2.MultiplyMod(hSquared, u1, v);
		FieldMath2.NegateMod(g, g);
		BitVectorOps.bvoz(s1, g, wide);
		FieldMath2.MulSmallMod(BitVectorOps.bvoy(v, v, g), g);
		FieldElement7 x3 = new FieldElement7(temp4);
		// x3 is r² minus g, and y3 is (v − x3)·r combined with the wide product of s1 and the
		// negated h³, then reduced into y3.
		FieldMath2.SquareMod(r, x3.Words);
		FieldMath2.SubModChecked(x3.Words, g, x3.Words);
		FieldElement7 y3 = new FieldElement7(g);
		FieldMath2.SubModChecked(v, x3.Words, y3.Words);
		FieldMath2.MultiplyModInto(y3.Words, r, wide);
		FieldMath2.ReduceWide(wide, y3.Words);
		// Z3 = h·z1·z2, with each multiplication skipped when that Z is one.
		FieldElement7 z3 = new FieldElement7(h);
		if (!z1IsOne)
		{
			FieldMath2.MultiplyMod(z3.Words, z1.Words, z3.Words);
		}
		if (!z2IsOne)
		{
			FieldMath2.MultiplyMod(z3.Words, z2.Words, z3.Words);
		}
		FieldElement2[] zs = new FieldElement2[1] { z3 };
		return new CurvePoint10(curve, x3, y3, zs, brrf());
	}

	public override IPoint Double()
	{
		if (brre())
		{
			return this;
		}
		FieldContext curve = brqt();
		FieldElement7 y1 = (FieldElement7)brra();
		// A zero y doubles to the curve's ltx() point, the same result Add gives for opposite
		// points.
		if (y1.IsZero())
		{
			return curve.ltx();
		}
		FieldElement7 x1 = (FieldElement7)brqz();
		FieldElement7 z1 = (FieldElement7)brrb()[0];
		uint[] temp1 = BitVectorOps.bvox();
		uint[] temp2 = BitVectorOps.bvox();
		uint[] y1Squared = BitVectorOps.bvox();
		FieldMath2.SquareMod(y1.Words, y1Squared);
		uint[] t = BitVectorOps.bvox();
		FieldMath2.SquareMod(y1Squared, t);
		bool z1IsOne = z1.IsOne();
		uint[] z1Squared = z1.Words;
		if (!z1IsOne)
		{
			z1Squared = temp2;
			FieldMath2.SquareMod(z1.Words, z1Squared);
		}
		// m becomes (x1 − z1²)(x1 + z1²) and is then scaled by MulSmallMod. Then x3 = m² − 2s, y3
		// = (s − x3)·m − temp1 and z3 = 2·y1·z1, where the last product by z1 is skipped when z1
		// is one.
		FieldMath2.SubModChecked(x1.Words, z1Squared, temp1);
		uint[] m = temp2;
		FieldMath2.AddMod(x1.Words, z1Squared, m);
		FieldMath2.MultiplyMod(m, temp1, m);
		FieldMath2.MulSmallMod(BitVectorOps.bvoy(m, m, m), m);
		uint[] s = y1Squared;
		FieldMath2.MultiplyMod(y1Squared, x1.Words, s);
		FieldMath2.MulSmallMod(ShiftOps.ypu(5, s, 2, 0u), s);
		FieldMath2.MulSmallMod(ShiftOps.yps(5, t, 3, 0u, temp1), temp1);
		FieldElement7 x3 = new FieldElement7(t);
		FieldMath2.SquareMod(m, x3.Words);
		FieldMath2.SubModChecked(x3.Words, s, x3.Words);
		FieldMath2.SubModChecked(x3.Words, s, x3.Words);
		FieldElement7 y3 = new FieldElement7(s);
		FieldMath2.SubModChecked(s, x3.Words, y3.Words);
		FieldMath2.MultiplyMod(y3.Words, m, y3.Words);
		FieldMath2.SubModChecked(y3.Words, temp1, y3.Words);
		FieldElement7 z3 = new FieldElement7(m);
		FieldMath2.DoubleMod(y1.Words, z3.Words);
		if (!z1IsOne)
		{
			FieldMath2.MultiplyMod(z3.Words, z1.Words, z3.Words);
		}
		return new CurvePoint10(curve, x3, y3, new FieldElement2[1] { z3 }, brrf());
	}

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
		if (!brra().IsZero())
		{
			return Double().Add(other);
		}
		return other;
	}

	public override IPoint Normalize()
	{
		if (!brre() && !brra().IsZero())
		{
			return Double().Add(this);
		}
		return this;
	}

	public override IPoint Reduce()
	{
		if (!brre())
		{
			return new CurvePoint10(brqt(), brqz(), brra().Cube(), brrb(), brrf());
		}
		return this;
	}
}
