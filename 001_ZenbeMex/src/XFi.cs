/*
 * Implements point operations for curve type pFq on top of fFq: rFqiFD combines two points, rFqiFV
 * works on one point, rFqiFC falls back to rFqiFV().rFqiFD(other), and rFqiFI builds a point
 * keeping x and z. Each operation returns early when g() is true on an operand. A first coordinate
 * that tests sFqiFT is treated as a special case, giving curve.pFqiFw() or a point built with
 * curve.pFqiFx(). Results are new XFi instances, and rFqiFD does its main work on ulong[] buffers
 * through IFi and JF0.
 */
using System.Runtime.CompilerServices;

internal sealed class XFi : fFq
{
	internal XFi(pFq curve, sFq x, sFq y)
		: base(curve, x, y)
	{
	}

	internal XFi(pFq curve, sFq x, sFq y, sFq[] zs)
		: base(curve, x, y, zs)
	{
	}

	[SpecialName]
	public override sFq rFqiFs()
	{
		// The value from r() is returned as is when g() is true or x tests sFqiFT. Otherwise it is
		// combined with x, and it goes through sFqiFO with z only when z does not report sFqiFM.
		sFq x = A();
		sFq lambda = r();
		if (g() || x.sFqiFT())
		{
			return lambda;
		}
		sFq y = lambda.sFqiFB(x).sFqiFm(x);
		sFq z = f()[0];
		if (!z.sFqiFM())
		{
			y = y.sFqiFO(z);
		}
		return y;
	}

	[SpecialName]
	protected internal override bool rFqiFY()
	{
		// A point whose x tests sFqiFT always yields false. Otherwise the result is true when the
		// sFqiFK results of r() and x differ.
		sFq x = A();
		if (x.sFqiFT())
		{
			return false;
		}
		return !(r().sFqiFK() == x.sFqiFK());
	}

	protected override rFq rFqiFT()
	{
		// The copy gets a null curve and no z array.
		return new XFi(null, rFqiFj(), rFqiFp());
	}

	public override rFq rFqiFD(rFq other)
	{
		if (g())
		{
			return other;
		}
		if (other.g())
		{
			return this;
		}
		pFq curve = rFqiFX();
		VFi x1 = (VFi)A();
		VFi x2 = (VFi)other.A();
		// If this point's x tests sFqiFT and other's does not, the operands swap, so the recursive
		// call only sees the case in the second operand, which the checks below handle. If both x
		// values test sFqiFT, the result is curve.pFqiFw().
		if (x1.sFqiFT())
		{
			if (x2.sFqiFT())
			{
				return curve.pFqiFw();
			}
			return other.rFqiFD(this);
		}
		VFi l1 = (VFi)r();
		VFi z1 = (VFi)f()[0];
		VFi l2 = (VFi)other.r();
		VFi z2 = (VFi)other.f()[0];
		ulong[] work = qF0.J(9);
		// Each point's x and r() value is paired with the other point's z through IFi.n. When that
		// z reports sFqiFM, JF0.d copies the value instead.
		ulong[] u1 = JF0.c();
		ulong[] u2 = JF0.c();
		ulong[] s1 = JF0.c();
		bool z1IsOne = z1.sFqiFM();
		if (z1IsOne)
		{
			JF0.d(x2.d, u1);
			JF0.d(l2.d, u2);
		}
		else
		{
			IFi.n(x2.d, z1.d, u1);
			IFi.n(l2.d, z1.d, u2);
		}
		bool z2IsOne = z2.sFqiFM();
		if (z2IsOne)
		{
			JF0.d(x1.d, s1);
			JF0.d(l1.d, work);
		}
		else
		{
			IFi.n(x1.d, z2.d, s1);
			IFi.n(l1.d, z2.d, work);
		}
		IFi.u(work, u2);
		IFi.v(s1, u1, work);
		// If work tests true under JF0.b, the outcome depends on u2: when u2 also tests true the
		// call defers to rFqiFV() on this point, otherwise it returns curve.pFqiFw().
		if (JF0.b(work))
		{
			if (JF0.b(u2))
			{
				return rFqiFV();
			}
			return curve.pFqiFw();
		}
		// When other's x tests sFqiFT, the code switches from buffers to sFq values on this point
		// after rFqiFK, and takes z3 from curve.pFqiFY(TFq.b).
		if (x2.sFqiFT())
		{
			rFq normalized = rFqiFK();
			x1 = (VFi)normalized.rFqiFy();
			sFq y1 = normalized.rFqiFs();
			sFq lambda2 = l2;
			sFq lambda = y1.sFqiFB(lambda2).sFqiFO(x1);
			sFq x3 = lambda.sFqiFe().sFqiFB(lambda).sFqiFB(x1);
			if (x3.sFqiFT())
			{
				return new XFi(curve, x3, curve.pFqiFx());
			}
			sFq y3 = lambda.sFqiFm(x1.sFqiFB(x3)).sFqiFB(x3).sFqiFB(y1).sFqiFO(x3).sFqiFB(x3);
			sFq z3 = curve.pFqiFY(TFq.b);
			return new XFi(curve, x3, y3, new sFq[1] { z3 });
		}
		IFi.M(work, work);
		IFi.n(s1, u2, s1);
		IFi.n(u1, u2, u1);
		// The result buffers reuse the scratch ones: x3Bits is s1, z3Bits is u2 and l3Bits is u1.
		// Each later IFi call therefore overwrites an input, and reordering the steps would read
		// values that were already replaced.
		ulong[] x3Bits = s1;
		IFi.n(x3Bits, u1, x3Bits);
		// If x3Bits tests true under JF0.b, the point is returned with curve.pFqiFx() and no z
		// array.
		if (JF0.b(x3Bits))
		{
			return new XFi(curve, new VFi(x3Bits), curve.pFqiFx());
		}
		ulong[] z3Bits = u2;
		IFi.n(z3Bits, work, z3Bits);
		// z2 and z1 are only passed to IFi.n when they do not report sFqiFM.
		if (!z2IsOne)
		{
			IFi.n(z3Bits, z2.d, z3Bits);
		}
		ulong[] l3Bits = u1;
		IFi.u(work, l3Bits);
		IFi.K(l3Bits, work);
		IFi.v(l1.d, z1.d, l3Bits);
		IFi.B(z3Bits, l3Bits, work);
		IFi.N(work, l3Bits);
		if (!z1IsOne)
		{
			IFi.n(z3Bits, z1.d, z3Bits);
		}
		return new XFi(curve, new VFi(x3Bits), new VFi(l3Bits), new sFq[1]
		{
			new VFi(z3Bits)
		});
	}

	public override rFq rFqiFV()
	{
		// A point with g() true comes back unchanged, and one whose x tests sFqiFT gives
		// curve.pFqiFw().
		if (g())
		{
			return this;
		}
		pFq curve = rFqiFX();
		sFq x1 = A();
		if (x1.sFqiFT())
		{
			return curve.pFqiFw();
		}
		sFq l1 = r();
		sFq z1 = f()[0];
		bool z1IsOne = z1.sFqiFM();
		// When z1 reports sFqiFM, z1 itself is reused as z1Sq and z1Pow4, and the t and z3 steps
		// drop their z terms.
		sFq z1Sq = z1IsOne ? z1 : z1.sFqiFe();
		sFq t;
		if (z1IsOne)
		{
			t = l1.sFqiFe().sFqiFB(l1);
		}
		else
		{
			t = l1.sFqiFB(z1).sFqiFm(l1);
		}
		// A t that tests sFqiFT yields a point built from t and curve.pFqiFx().
		if (t.sFqiFT())
		{
			return new XFi(curve, t, curve.pFqiFx());
		}
		sFq x3 = t.sFqiFe();
		sFq z3 = z1IsOne ? t : t.sFqiFm(z1Sq);
		sFq l1PlusX1Sq = l1.sFqiFB(x1).sFqiFe();
		sFq z1Pow4 = z1IsOne ? z1 : z1Sq.sFqiFe();
		sFq l3 = l1PlusX1Sq.sFqiFB(t).sFqiFB(z1Sq).sFqiFm(l1PlusX1Sq).sFqiFB(z1Pow4).sFqiFB(x3).sFqiFB(z3);
		return new XFi(curve, x3, l3, new sFq[1] { z3 });
	}

	public override rFq rFqiFC(rFq other)
	{
		if (g())
		{
			return other;
		}
		if (other.g())
		{
			return rFqiFV();
		}
		pFq curve = rFqiFX();
		sFq x1 = A();
		if (x1.sFqiFT())
		{
			return other;
		}
		sFq x2 = other.A();
		sFq z2 = other.f()[0];
		// The direct path needs other's x not to test sFqiFT and its z to report sFqiFM. Any other
		// input goes through rFqiFV().rFqiFD(other).
		if (x2.sFqiFT() || !z2.sFqiFM())
		{
			return rFqiFV().rFqiFD(other);
		}
		sFq l1 = r();
		sFq z1 = f()[0];
		sFq l2 = other.r();
		sFq x1Sq = x1.sFqiFe();
		sFq l1Sq = l1.sFqiFe();
		sFq z1Sq = z1.sFqiFe();
		sFq l1Z1 = l1.sFqiFm(z1);
		sFq t = l1Sq.sFqiFB(l1Z1);
		sFq l2PlusOne = l2.sFqiFu();
		sFq a = l2PlusOne.sFqiFm(z1Sq).sFqiFB(l1Sq).sFqiFV(t, x1Sq, z1Sq);
		sFq x2Z1Sq = x2.sFqiFm(z1Sq);
		sFq b = x2Z1Sq.sFqiFB(t).sFqiFe();
		// A b that tests sFqiFT gives other.rFqiFV() when a also tests sFqiFT, and curve.pFqiFw()
		// otherwise.
		if (b.sFqiFT())
		{
			if (a.sFqiFT())
			{
				return other.rFqiFV();
			}
			return curve.pFqiFw();
		}
		if (a.sFqiFT())
		{
			return new XFi(curve, a, curve.pFqiFx());
		}
		sFq x3 = a.sFqiFe().sFqiFm(x2Z1Sq);
		sFq z3 = a.sFqiFm(b).sFqiFm(z1Sq);
		sFq l3 = a.sFqiFB(b).sFqiFe().sFqiFV(t, l2PlusOne, z3);
		return new XFi(curve, x3, l3, new sFq[1] { z3 });
	}

	public override rFq rFqiFI()
	{
		// The same instance comes back when g() is true or x tests sFqiFT. Otherwise the curve, x
		// and z are kept, and only the r() value changes, to lambda.sFqiFB(z).
		if (g())
		{
			return this;
		}
		sFq x = A();
		if (x.sFqiFT())
		{
			return this;
		}
		sFq lambda = r();
		sFq z = f()[0];
		return new XFi(rFqiFX(), x, lambda.sFqiFB(z), new sFq[1] { z });
	}
}
