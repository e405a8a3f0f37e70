/*
 * Point arithmetic over x and y plus a one-element z array; a z equal to one lets a point be used
 * without rescaling. Add and Double work on the uint[] arrays held in axek through
 * FieldArithmetic, taking temporaries from ArrayCopier and reusing each one as soon as its value
 * is dead, so the order of their steps matters. Triple and Multiply are built from Double and Add,
 * and Negate rebuilds the point with y replaced.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class EdwardsPoint : jfa
{
	internal EdwardsPoint(CurveContext curve, IFieldElement x, IFieldElement y)
		: base(curve, x, y)
	{
	}

	internal EdwardsPoint(CurveContext curve, IFieldElement x, IFieldElement y, IFieldElement[] zs)
		: base(curve, x, y, zs)
	{
	}

	protected override TreeNode4 CreateIdentity()
	{
		return new EdwardsPoint(default(CurveContext), this.bkna(), this.bknb());
	}

	public override TreeNode4 Add(TreeNode4 other)
	{
		// When either operand reports bknk, the other one is returned as it is, and the same
		// object passed twice goes to Double.
		if (this.bknk())
		{
			return other;
		}

		if (other.bknk())
		{
			return this;
		}

		if (this == other)
		{
			return this.Double();
		}

		CurveContext curve;
		curve = this.bkmy();

		edd x1;
		x1 = (edd)this.bkne();

		edd y1;
		y1 = (edd)this.bknf();

		edd x2;
		x2 = (edd)other.bkne();

		edd y2;
		y2 = (edd)other.bknf();

		edd z1;
		z1 = (edd)this.bkng()[0];

		edd z2;
		z2 = (edd)other.bkng()[0];

		uint[] scratch;
		scratch = ArrayCopier.aqbl();

		uint[] wide;
		wide = ArrayCopier.aqbl();

		uint[] t1;
		t1 = ArrayCopier.aqbk();
		uint[] t2;
		t2 = ArrayCopier.aqbk();
		uint[] t3;
		t3 = ArrayCopier.aqbk();

		// When z1 is one, x2 and y2 serve directly as u2 and s2 and are only read from then on;
		// otherwise u2 = x2·z1² goes into t1 and s2 = y2·z1³ is built in place in t2, and the next
		// block does the same for the other point.
		bool z1IsOne = z1.aecv();
		uint[] u2;
		uint[] s2;

		if (z1IsOne)
		{
			u2 = x2.axek;
			s2 = y2.axek;
		}
		else
		{
			s2 = t2;
			FieldArithmetic.SquareWithScratch(z1.axek, s2, scratch);

			u2 = t1;
			FieldArithmetic.MultiplyModWithScratch(s2, x2.axek, u2, scratch);

			FieldArithmetic.MultiplyModWithScratch(s2, z1.axek, s2, scratch);

			FieldArithmetic.MultiplyModWithScratch(s2, y2.axek, s2, scratch);
		}

		bool z2IsOne;
		z2IsOne = z2.aecv();
		uint[] u1;
		uint[] s1;

		if (z2IsOne)
		{
			u1 = x1.axek;
			s1 = y1.axek;
		}
		else
		{
			s1 = t3;
			FieldArithmetic.SquareWithScratch(z2.axek, s1, scratch);

			u1 = wide;
			FieldArithmetic.MultiplyModWithScratch(s1, x1.axek, u1, scratch);

			FieldArithmetic.MultiplyModWithScratch(s1, z2.axek, s1, scratch);

			FieldArithmetic.MultiplyModWithScratch(s1, y1.axek, s1, scratch);
		}

		uint[] h;
		h = ArrayCopier.aqbk();

		// h = u1 − u2 and r = s1 − s2, and r may overwrite t1 because u2 is no longer read. A zero
		// h means the scaled x values match: if r is also zero the points are equal and are
		// doubled, otherwise the result of curve.abhl() is returned.
		FieldArithmetic.Subtract(u1, u2, h);
		uint[] r;
		r = t1;

		FieldArithmetic.Subtract(s1, s2, r);
		if (ArrayCopier.aqbl(h))
		{
			if (ArrayCopier.aqbl(r))
			{
				return this.Double();
			}
			return curve.abhl();
		}

		// hSquared and then v share t2, so v = h²·u1 must be written only after g = h³ has been
		// taken from h².
		uint[] hSquared;
		hSquared = t2;

		FieldArithmetic.SquareWithScratch(h, hSquared, scratch);

		uint[] g;
		g = ArrayCopier.aqbk();

		FieldArithmetic.MultiplyModWithScratch(hSquared, h, g, scratch);

		uint[] v;
		v = t2;

		FieldArithmetic.MultiplyModWithScratch(hSquared, u1, v, scratch);

		FieldArithmetic.NegateIfOdd(g, g);

		ArrayCopier.aqbn(s1, g, wide);
		FieldArithmetic.FromUInt(ArrayCopier.aqbl(v, v, g), g);

		// x3 reuses t3 once s1 has been consumed, giving x3 = r² − g; y3 then takes g's buffer,
		// combines v − x3 with r and the value left in wide, and is reduced back.
		edd x3;
		x3 = new edd(t3);

		FieldArithmetic.SquareWithScratch(r, x3.axek, scratch);
		FieldArithmetic.Subtract(x3.axek, g, x3.axek);

		edd y3;
		y3 = new edd(g);

		FieldArithmetic.Subtract(v, x3.axek, y3.axek);
		FieldArithmetic.SubtractMod(y3.axek, r, wide);
		FieldArithmetic.ReduceWide(wide, y3.axek);

		// z3 takes h's buffer and becomes h·z1·z2, skipping each factor equal to one.
		edd z3;
		z3 = new edd(h);

		if (!z1IsOne)
		{
			FieldArithmetic.MultiplyModWithScratch(z3.axek, z1.axek, z3.axek, scratch);
		}

		if (!z2IsOne)
		{
			FieldArithmetic.MultiplyModWithScratch(z3.axek, z2.axek, z3.axek, scratch);
		}

		IFieldElement[] zs;
		zs = new IFieldElement[]
		{
			z3
		};

		return new EdwardsPoint(curve, x3, y3, zs);
	}

	public override TreeNode4 Double()
	{
		if (this.bknk())
		{
			return this;
		}

		CurveContext curve;
		curve = this.bkmy();

		edd y1;
		y1 = (edd)this.bknf();
		// A zero y gives the result of curve.abhl() with no further work.
		if (y1.aecw())
		{
			return curve.abhl();
		}

		edd x1;
		x1 = (edd)this.bkne();

		edd z1;
		z1 = (edd)this.bkng()[0];

		uint[] scratch;
		scratch = ArrayCopier.aqbl();

		uint[] y1Squared;
		y1Squared = ArrayCopier.aqbk();

		FieldArithmetic.SquareWithScratch(y1.axek, y1Squared, scratch);

		uint[] t;
		t = ArrayCopier.aqbk();

		FieldArithmetic.SquareWithScratch(y1Squared, t, scratch);

		uint[] m;
		m = ArrayCopier.aqbk();

		FieldArithmetic.SquareWithScratch(x1.axek, m, scratch);
		FieldArithmetic.FromUInt(ArrayCopier.aqbl(m, m, m), m);

		uint[] s;
		// s shares y1Squared, so y1⁴ must already be in t before s = y1²·x1 overwrites it; s and t
		// are then rescaled by the ArrayOps calls using the constants shown, with t's result going
		// to t8.
		s = y1Squared;

		FieldArithmetic.MultiplyModWithScratch(y1Squared, x1.axek, s, scratch);
		FieldArithmetic.FromUInt(ArrayOps.cefp(8, s, 2, 0u), s);

		uint[] t8;
		t8 = ArrayCopier.aqbk();

		FieldArithmetic.FromUInt(ArrayOps.cefk(8, t, 3, 0u, t8), t8);

		// x3 = m² − s − s is built in t's buffer and y3 = (s − x3)·m − t8 is built over s; z3 =
		// 2·y1, times z1 unless z1 is one, then takes m's buffer, so m must be used for y3 first.
		edd x3;
		x3 = new edd(t);

		FieldArithmetic.SquareWithScratch(m, x3.axek, scratch);
		FieldArithmetic.Subtract(x3.axek, s, x3.axek);
		FieldArithmetic.Subtract(x3.axek, s, x3.axek);

		edd y3;
		y3 = new edd(s);

		FieldArithmetic.Subtract(s, x3.axek, y3.axek);
		FieldArithmetic.MultiplyModWithScratch(y3.axek, m, y3.axek, scratch);
		FieldArithmetic.Subtract(y3.axek, t8, y3.axek);

		edd z3;
		z3 = new edd(m);

		FieldArithmetic.Double(y1.axek, z3.axek);
		if (!z1.aecv())
		{
			FieldArithmetic.MultiplyModWithScratch(z3.axek, z1.axek, z3.axek, scratch);
		}

		return new EdwardsPoint(curve, x3, y3, new IFieldElement[]
		{
			z3
		});
	}

	/// <summary>
	/// Returns 2·this + other: if other is the identity this is just Double, the same object twice
	/// becomes Triple, and a zero y on this returns other unchanged.
	/// </summary>
	public override TreeNode4 Multiply(TreeNode4 other)
	{
		if (this == other)
		{
			return this.Triple();
		}

		if (this.bknk())
		{
			return other;
		}

		if (other.bknk())
		{
			return this.Double();
		}

		if (this.bknf().aecw())
		{
			return other;
		}

		return this.Double().Add(other);
	}

	public override TreeNode4 Triple()
	{
		if (this.bknk() || this.bknf().aecw())
		{
			return this;
		}

		return this.Double().Add(this);
	}

	public override TreeNode4 Negate()
	{
		if (this.bknk())
		{
			return this;
		}

		// x and the existing z array are passed on unchanged, and only y is replaced, by aedd of
		// the current y.
		return new EdwardsPoint(this.bkmy(), this.bkne(), this.bknf().aedd(), this.bkng());
	}
}
