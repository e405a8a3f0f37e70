/// <summary>
/// Arithmetic on curve points whose coordinates are word arrays plus one extra z element. Multiply
/// combines two points, Next derives a new point from one, and Compose and Square are built from
/// Next followed by Multiply. Each step works on FieldWrapper buffers through WordArithmetic and
/// reuses scratch arrays in a fixed order. Each result is a new CurvePoint3 with the same
/// CurveContext and a one-element z array. An empty operand makes Multiply return the other operand
/// unchanged.
/// </summary>
internal sealed class CurvePoint3 : PointBase2
{
	internal CurvePoint3(CurveContext curve, FieldElement x, FieldElement y)
		: base(curve, x, y)
	{
	}

	internal CurvePoint3(CurveContext curve, FieldElement x, FieldElement y, FieldElement[] zs)
		: base(curve, x, y, zs)
	{
	}

	protected override Operand ReduceToBase()
	{
		// Drops the curve and the z coordinate, keeping only the checked first and second
		// coordinates.
		return new CurvePoint3(null, GetFirstChecked(), GetSecondChecked());
	}

	public override Operand Multiply(Operand other)
	{
		if (IsEmpty()) return other;
		if (other.IsEmpty()) return this;
		// The same reference goes straight to Next instead of through the h and r checks below.
		if (this == other) return Next();

		uint[] s1, s2, g, h;
		FieldWrapper x3, z3, z1, z2;
		uint[] tt1, u1, r, v;
		FieldWrapper y3;
		uint[] t3, u2, hSquared;

		var curve = GetContext();
		var x1 = (FieldWrapper) PeekFirst();
		var y1 = (FieldWrapper) PeekSecond();
		var x2 = (FieldWrapper) other.PeekFirst();
		var y2 = (FieldWrapper) other.PeekSecond();
		z1 = (FieldWrapper) PeekElements()[0];
		z2 = (FieldWrapper) other.PeekElements()[0];

		// Four scratch buffers are shared across the steps: t3 serves as s2, then hSquared, then
		// v; t2 as u2, then r; tt1 as u1, then a temporary; t4 as s1, then x3. Each buffer is
		// overwritten only after its earlier value has been read, so reordering the steps corrupts
		// the result.
		tt1 = ArrayUtil2.eioq();
		var t2 = ArrayUtil2.eiop();
		t3 = ArrayUtil2.eiop();
		var t4 = ArrayUtil2.eiop();

		// When z1 passes aecv(), the other point's coordinates are used directly; otherwise u2 and
		// s2 are derived from them and z1. The z2 block mirrors this for this point's own
		// coordinates.
		var z1IsOne = z1.aecv();
		if (z1IsOne)
		{
			u2 = x2.bprg;
			s2 = y2.bprg;
		}
		else
		{
			s2 = t3;
			WordArithmetic.daym(z1.bprg, s2);
			u2 = t2;
			WordArithmetic.dayj(s2, x2.bprg, u2);
			WordArithmetic.dayj(s2, z1.bprg, s2);
			WordArithmetic.dayj(s2, y2.bprg, s2);
		}

		var z2IsOne = z2.aecv();
		if (z2IsOne)
		{
			u1 = x1.bprg;
			s1 = y1.bprg;
		}
		else
		{
			s1 = t4;
			WordArithmetic.daym(z2.bprg, s1);
			u1 = tt1;
			WordArithmetic.dayj(s1, x1.bprg, u1);
			WordArithmetic.dayj(s1, z2.bprg, s1);
			WordArithmetic.dayj(s1, y1.bprg, s1);
		}

		h = ArrayUtil2.eiop();
		WordArithmetic.dayl(u1, u2, h);
		r = t2;
		WordArithmetic.dayl(s1, s2, r);

		// A zero h together with a zero r means the inputs matched, so the result comes from
		// Next(); a zero h alone yields the curve's abhl() value.
		if (ArrayUtil2.eioq(h))
		{
			if (ArrayUtil2.eioq(r)) return Next();
			return curve.abhl();
		}

		hSquared = t3;
		WordArithmetic.daym(h, hSquared);
		g = ArrayUtil2.eiop();
		WordArithmetic.dayj(hSquared, h, g);
		v = t3;
		WordArithmetic.dayj(hSquared, u1, v);
		WordArithmetic.dayk(g, g);

		ArrayUtil2.eios(s1, g, tt1);
		WordArithmetic.dayh(ArrayUtil2.eioq(v, v, g), g);

		x3 = new FieldWrapper(t4);
		WordArithmetic.daym(r, x3.bprg);
		WordArithmetic.dayl(x3.bprg, g, x3.bprg);

		y3 = new FieldWrapper(g);
		WordArithmetic.dayl(v, x3.bprg, y3.bprg);
		WordArithmetic.dayk(y3.bprg, r, tt1);
		WordArithmetic.dayl(tt1, y3.bprg);

		// z3 takes over h's buffer and is passed through dayj with each input z that did not pass
		// aecv().
		z3 = new FieldWrapper(h);
		if (!z1IsOne) WordArithmetic.dayj(z3.bprg, z1.bprg, z3.bprg);
		if (!z2IsOne) WordArithmetic.dayj(z3.bprg, z2.bprg, z3.bprg);

		return new CurvePoint3(curve, x3, y3, new FieldElement[] {z3});
	}

	public override Operand Next()
	{
		if (IsEmpty()) return this;

		uint[] m, s;
		FieldWrapper x3, y3;
		uint[] y1Squared;
		FieldWrapper z3, y1;
		uint[] t, eightT;

		var curve = GetContext();
		y1 = (FieldWrapper) PeekSecond();
		// A second coordinate that passes aecw() yields the curve's abhl() value instead of
		// running the steps below.
		if (y1.aecw()) return curve.abhl();

		var x1 = (FieldWrapper) PeekFirst();
		var z1 = (FieldWrapper) PeekElements()[0];

		y1Squared = ArrayUtil2.eiop();
		WordArithmetic.daym(y1.bprg, y1Squared);
		t = ArrayUtil2.eiop();
		WordArithmetic.daym(y1Squared, t);
		m = ArrayUtil2.eiop();
		WordArithmetic.daym(x1.bprg, m);
		WordArithmetic.dayh(ArrayUtil2.eioq(m, m, m), m);
		s = y1Squared;
		WordArithmetic.dayj(y1Squared, x1.bprg, s);
		WordArithmetic.dayh(BitOps.cefp(6, s, 2, 0), s);

		// eightT is computed from t before t's buffer becomes x3; y3 and z3 likewise take over s
		// and m only after their last read.
		eightT = ArrayUtil2.eiop();
		WordArithmetic.dayh(BitOps.cefk(6, t, 3, 0, eightT), eightT);

		x3 = new FieldWrapper(t);
		WordArithmetic.daym(m, x3.bprg);
		WordArithmetic.dayl(x3.bprg, s, x3.bprg);
		WordArithmetic.dayl(x3.bprg, s, x3.bprg);

		y3 = new FieldWrapper(s);
		WordArithmetic.dayl(s, x3.bprg, y3.bprg);
		WordArithmetic.dayj(y3.bprg, m, y3.bprg);
		WordArithmetic.dayl(y3.bprg, eightT, y3.bprg);

		z3 = new FieldWrapper(m);
		WordArithmetic.dayn(y1.bprg, z3.bprg);
		if (!z1.aecv()) WordArithmetic.dayj(z3.bprg, z1.bprg, z3.bprg);

		return new CurvePoint3(curve, x3, y3, new FieldElement[] {z3});
	}

	public override Operand Compose(Operand other)
	{
		// Compose returns Next() of this point combined with other, and Square returns Next()
		// combined with this point, so Compose on itself matches Square.
		if (this == other) return Square();
		if (IsEmpty()) return other;
		if (other.IsEmpty()) return Next();
		if (PeekSecond().aecw()) return other;
		return Next().Multiply(other);
	}

	public override Operand Square()
	{
		if (IsEmpty() || PeekSecond().aecw()) return this;
		return Next().Multiply(this);
	}

	public override Operand Negate()
	{
		if (IsEmpty()) return this;
		// Keeps the first coordinate and the z elements, and replaces only the second coordinate
		// with its aedd() result.
		return new CurvePoint3(GetContext(), PeekFirst(), PeekSecond().aedd(), PeekElements());
	}
}
