/// <summary>
/// Implements the group operations for points with Curve224FieldElement coordinates and one extra z
/// element, working on raw uint word arrays through FieldArithmetic4 and FieldArithmetic5 helpers.
/// Multiply combines two distinct points, and Next handles a point combined with itself. Compose
/// and Square chain Next into Multiply. Empty operands and zero y values short-circuit most paths,
/// and context.abhl() is returned where the general formulas cannot proceed. Computed results are
/// new CurvePoint5 instances carrying this point's context and a fresh z element.
/// </summary>
internal sealed class CurvePoint5 : PointBase2
{
	internal CurvePoint5(CurveContext context, FieldElement x, FieldElement y)
		: base(context, x, y)
	{
	}

	internal CurvePoint5(CurveContext context, FieldElement x, FieldElement y, FieldElement[] zs)
		: base(context, x, y, zs)
	{
	}

	protected override Operand ReduceToBase()
	{
		// Builds a copy with no context from the checked first and second coordinates, dropping
		// the z elements.
		return new CurvePoint5(null, GetFirstChecked(), GetSecondChecked());
	}

	public override Operand Multiply(Operand other)
	{
		if (IsEmpty())
		{
			return other;
		}
		if (other.IsEmpty())
		{
			return this;
		}
		// A point combined with itself is routed to Next before any scratch buffers are allocated.
		if (this == other)
		{
			return Next();
		}
		CurveContext context = GetContext();
		Curve224FieldElement x1 = (Curve224FieldElement)PeekFirst();
		Curve224FieldElement y1 = (Curve224FieldElement)PeekSecond();
		Curve224FieldElement x2 = (Curve224FieldElement)other.PeekFirst();
		Curve224FieldElement y2 = (Curve224FieldElement)other.PeekSecond();
		Curve224FieldElement z1 = (Curve224FieldElement)PeekElements()[0];
		Curve224FieldElement z2 = (Curve224FieldElement)other.PeekElements()[0];
		// Four scratch buffers are recycled through the steps below, and each is overwritten only
		// after the last read of its previous value. Reordering these calls can therefore corrupt
		// values still in use; for example, temp1 holds u2 until h is computed, then becomes r.
		uint[] extended = FieldArithmetic5.facx();
		uint[] temp1 = FieldArithmetic5.facw();
		uint[] temp2 = FieldArithmetic5.facw();
		uint[] temp3 = FieldArithmetic5.facw();
		bool z1IsOne = z1.IsOne();
		uint[] u2;
		uint[] s2;
		// When z1 is one, the other point's x and y arrays are used as they are, skipping one ewvj
		// and three ewvg calls; those arrays are only read afterwards, never written.
		if (z1IsOne)
		{
			u2 = x2.Words;
			s2 = y2.Words;
		}
		else
		{
			s2 = temp2;
			FieldArithmetic4.ewvj(z1.Words, s2);
			u2 = temp1;
			FieldArithmetic4.ewvg(s2, x2.Words, u2);
			FieldArithmetic4.ewvg(s2, z1.Words, s2);
			FieldArithmetic4.ewvg(s2, y2.Words, s2);
		}
		bool z2IsOne = z2.IsOne();
		uint[] u1;
		uint[] s1;
		if (z2IsOne)
		{
			u1 = x1.Words;
			s1 = y1.Words;
		}
		else
		{
			s1 = temp3;
			FieldArithmetic4.ewvj(z2.Words, s1);
			u1 = extended;
			FieldArithmetic4.ewvg(s1, x1.Words, u1);
			FieldArithmetic4.ewvg(s1, z2.Words, s1);
			FieldArithmetic4.ewvg(s1, y1.Words, s1);
		}
		uint[] h = FieldArithmetic5.facw();
		FieldArithmetic4.ewvi(u1, u2, h);
		uint[] r = temp1;
		FieldArithmetic4.ewvi(s1, s2, r);
		// facx on h, then on r, picks the degenerate cases: both true hands the work to Next,
		// while h alone returns context.abhl().
		if (FieldArithmetic5.facx(h))
		{
			if (FieldArithmetic5.facx(r))
			{
				return Next();
			}
			return context.abhl();
		}
		uint[] hSquared = temp2;
		FieldArithmetic4.ewvj(h, hSquared);
		uint[] g = FieldArithmetic5.facw();
		FieldArithmetic4.ewvg(hSquared, h, g);
		// v reuses temp2 in place, so hSquared is no longer valid after this call; g was already
		// derived from it on the line above.
		uint[] v = temp2;
		FieldArithmetic4.ewvg(hSquared, u1, v);
		FieldArithmetic4.ewvh(g, g);
		FieldArithmetic5.facy(s1, g, extended);
		FieldArithmetic4.ewve(FieldArithmetic5.facx(v, v, g), g);
		Curve224FieldElement x3 = new Curve224FieldElement(temp3);
		FieldArithmetic4.ewvj(r, x3.Words);
		FieldArithmetic4.ewvi(x3.Words, g, x3.Words);
		Curve224FieldElement y3 = new Curve224FieldElement(g);
		FieldArithmetic4.ewvi(v, x3.Words, y3.Words);
		FieldArithmetic4.ewvh(y3.Words, r, extended);
		FieldArithmetic4.ewvi(extended, y3.Words);
		// z3 wraps h's buffer directly, then picks up a factor of each z that is not one.
		Curve224FieldElement z3 = new Curve224FieldElement(h);
		if (!z1IsOne)
		{
			FieldArithmetic4.ewvg(z3.Words, z1.Words, z3.Words);
		}
		if (!z2IsOne)
		{
			FieldArithmetic4.ewvg(z3.Words, z2.Words, z3.Words);
		}
		return new CurvePoint5(context, x3, y3, new FieldElement[1] { z3 });
	}

	public override Operand Next()
	{
		if (IsEmpty())
		{
			return this;
		}
		CurveContext context = GetContext();
		Curve224FieldElement y1 = (Curve224FieldElement)PeekSecond();
		// A zero y returns context.abhl() before any arithmetic or allocation of results.
		if (y1.IsZero())
		{
			return context.abhl();
		}
		Curve224FieldElement x1 = (Curve224FieldElement)PeekFirst();
		Curve224FieldElement z1 = (Curve224FieldElement)PeekElements()[0];
		uint[] m = FieldArithmetic5.facw();
		uint[] temp = FieldArithmetic5.facw();
		uint[] ySquared = FieldArithmetic5.facw();
		FieldArithmetic4.ewvj(y1.Words, ySquared);
		uint[] yFourth = FieldArithmetic5.facw();
		FieldArithmetic4.ewvj(ySquared, yFourth);
		bool z1IsOne = z1.IsOne();
		// When z1 is one, zSquared aliases z1.Words; it is only read from here on, so the input
		// point stays unchanged.
		uint[] zSquared = z1.Words;
		if (!z1IsOne)
		{
			zSquared = temp;
			FieldArithmetic4.ewvj(z1.Words, zSquared);
		}
		FieldArithmetic4.ewvi(x1.Words, zSquared, m);
		uint[] n = temp;
		FieldArithmetic4.ewve(x1.Words, zSquared, n);
		FieldArithmetic4.ewvg(n, m, n);
		FieldArithmetic4.ewve(FieldArithmetic5.facx(n, n, n), n);
		uint[] s = ySquared;
		FieldArithmetic4.ewvg(ySquared, x1.Words, s);
		FieldArithmetic4.ewve(BitOps.cefp(7, s, 2, 0u), s);
		FieldArithmetic4.ewve(BitOps.cefk(7, yFourth, 3, 0u, m), m);
		Curve224FieldElement x3 = new Curve224FieldElement(yFourth);
		FieldArithmetic4.ewvj(n, x3.Words);
		FieldArithmetic4.ewvi(x3.Words, s, x3.Words);
		FieldArithmetic4.ewvi(x3.Words, s, x3.Words);
		Curve224FieldElement y3 = new Curve224FieldElement(s);
		FieldArithmetic4.ewvi(s, x3.Words, y3.Words);
		FieldArithmetic4.ewvg(y3.Words, n, y3.Words);
		FieldArithmetic4.ewvi(y3.Words, m, y3.Words);
		// z3 takes over n's buffer; this works only because n's last read is the line before ewvk
		// overwrites it.
		Curve224FieldElement z3 = new Curve224FieldElement(n);
		FieldArithmetic4.ewvk(y1.Words, z3.Words);
		if (!z1IsOne)
		{
			FieldArithmetic4.ewvg(z3.Words, z1.Words, z3.Words);
		}
		return new CurvePoint5(context, x3, y3, new FieldElement[1] { z3 });
	}

	public override Operand Compose(Operand other)
	{
		if (this == other)
		{
			return Square();
		}
		if (IsEmpty())
		{
			return other;
		}
		if (other.IsEmpty())
		{
			return Next();
		}
		// A zero y skips the Next step and returns other unchanged.
		if (PeekSecond().IsZero())
		{
			return other;
		}
		return Next().Multiply(other);
	}

	public override Operand Square()
	{
		if (IsEmpty() || PeekSecond().IsZero())
		{
			return this;
		}
		// Computed as Next of this, then combined with this again through Multiply.
		return Next().Multiply(this);
	}

	public override Operand Negate()
	{
		if (IsEmpty())
		{
			return this;
		}
		return new CurvePoint5(GetContext(), PeekFirst(), PeekSecond().Square(), PeekElements());
	}
}
