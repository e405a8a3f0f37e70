/*
 * Arithmetic on values held as x, y and a one-element z array of FieldElement, tied to a
 * CurveContext. Each operation first handles empty operands and an x that passes aecw(). It then
 * uses z.aecv() checks to skip multiplications by z. Every result is this or a new Fraction2;
 * nothing here changes fields. When a result's new x passes aecw(), it is built from x alone, with
 * y from context.aoeu().aedg() and no z array.
 */
using System;

internal sealed class Fraction2 : BaseRatio
{
	internal Fraction2(CurveContext context, FieldElement x, FieldElement y) : base(context, x, y)
	{
	}

	internal Fraction2(CurveContext context, FieldElement x, FieldElement y, FieldElement[] z) : base(context, x, y, z)
	{
	}

	/// <summary>
	/// Uses a null context and the two-coordinate constructor, so no z array is carried over.
	/// </summary>
	protected override Operand CreateInstance()
	{
		return new Fraction2(null, GetFirstChecked(), GetSecondChecked());
	}

	/// <summary>
	/// An empty operand, or an x passing aecw(), yields y unchanged. Otherwise y is combined with x
	/// by aecy and then aeda, and with z by aecu unless z passes aecv().
	/// </summary>
	public override FieldElement CombineTerms()
	{
		FieldElement first = PeekFirst();
		FieldElement second = PeekSecond();
		if (IsEmpty() || first.aecw())
			return second;

		FieldElement result = second.aecy(first).aeda(first);
		FieldElement z = PeekElements()[0];
		if (!z.aecv())
			result = result.aecu(z);

		return result;
	}

	/// <summary>
	/// Returns false whenever x passes aecw(); otherwise true exactly when the aecx() results of y
	/// and x differ.
	/// </summary>
	override protected internal bool IsMixed()
	{
		FieldElement first = PeekFirst();
		if (first.aecw())
			return false;

		return !(PeekSecond().aecx() == first.aecx());
	}

	public override Operand Add(Operand other)
	{
		if (IsEmpty())
			return other;

		if (other.IsEmpty())
			return this;

		FieldElement x3;
		CurveContext context = this.GetContext();
		FieldElement x1 = PeekFirst();
		FieldElement x2 = other.PeekFirst();
		// If this x passes aecw(), two such operands give abhl(); otherwise the work is delegated
		// to other.Multiply(this).
		if (x1.aecw())
		{
			if (x2.aecw())
				return context.abhl();

			return other.Multiply(this);
		}

		FieldElement y1 = PeekSecond();
		FieldElement z1 = PeekElements()[0];
		FieldElement y2 = other.PeekSecond();
		FieldElement z2 = other.PeekElements()[0];
		// Each side's x and y are scaled by the other side's z (u1 and s1 by z2, u2 and s2 by z1),
		// so r and h compare both operands on a common z. The scaling is skipped when that z
		// passes aecv().
		bool z1IsOne = z1.aecv();
		FieldElement u2 = x2;
		FieldElement s2 = y2;
		if (!z1IsOne)
		{
			u2 = u2.aeda(z1);
			s2 = s2.aeda(z1);
		}

		bool z2IsOne = z2.aecv();
		FieldElement u1 = x1;
		FieldElement s1 = y1;
		if (!z2IsOne)
		{
			u1 = u1.aeda(z2);
			s1 = s1.aeda(z2);
		}

		FieldElement r = s1.aecy(s2);
		FieldElement h = u1.aecy(u2);
		// When h passes aecw() the scaled x values match: a matching r returns Negate() of this,
		// otherwise the result is context.abhl().
		if (h.aecw())
		{
			if (r.aecw())
				return Negate();

			return context.abhl();
		}

		FieldElement y3, z3;
		// When other's x passes aecw(), this operand is normalized first, and the result's z comes
		// from context.abhj(BigNumber.eufq).
		if (x2.aecw())
		{
			Operand normalized = this.Normalize();
			x1 = normalized.GetFirstRaw();
			FieldElement normalizedY = normalized.GetSecondRaw();
			FieldElement slope = normalizedY.aecy(y2).aecu(x1);
			x3 = slope.aede().aecy(slope).aecy(x1).aedc();
			if (x3.aecw())
				return new Fraction2(context, x3, context.aoeu().aedg());

			y3 = slope.aeda(x1.aecy(x3)).aecy(x3).aecy(normalizedY).aecu(x3).aecy(x3);
			z3 = context.abhj(BigNumber.eufq);
		}
		else
		{
			h = h.aede();
			FieldElement a = r.aeda(u1);
			FieldElement b = r.aeda(u2);
			x3 = a.aeda(b);
			if (x3.aecw())
				return new Fraction2(context, x3, context.aoeu().aedg());

			// z3 is r aeda h, then aeda z2 and aeda z1, each only when that z fails aecv().
			FieldElement w = r.aeda(h);
			if (!z2IsOne)
				w = w.aeda(z2);

			y3 = b.aecy(h).aecz(w, y1.aecy(z1));
			z3 = w;
			if (!z1IsOne)
				z3 = z3.aeda(z1);
		}

		return new Fraction2(context, x3, y3, new FieldElement[]{z3});
	}

	public override Operand Negate()
	{
		if (IsEmpty())
			return this;

		CurveContext context = this.GetContext();
		FieldElement x1 = PeekFirst();
		if (x1.aecw())
			return context.abhl();

		FieldElement y1 = PeekSecond();
		FieldElement z1 = PeekElements()[0];
		bool z1IsOne = z1.aecv();
		// scaledY and scaledZ apply z in advance, so the formulas below need no further z checks.
		// When z passes aecv(), they are y and z unchanged.
		FieldElement scaledY = z1IsOne ? y1 : y1.aeda(z1);
		FieldElement scaledZ = z1IsOne ? z1 : z1.aede();
		FieldElement t = y1.aede().aecy(scaledY).aecy(scaledZ);
		if (t.aecw())
			return new Fraction2(context, t, context.aoeu().aedg());

		FieldElement x3 = t.aede();
		FieldElement z3 = z1IsOne ? t : t.aeda(scaledZ);
		FieldElement y3 = (z1IsOne ? x1 : x1.aeda(z1)).aecz(t, scaledY).aecy(x3).aecy(z3);
		return new Fraction2(context, x3, y3, new FieldElement[]{z3});
	}

	/// <summary>
	/// The main path needs second's x to fail aecw() and its z to pass aecv(). Otherwise it falls
	/// back to Negate().Multiply(second).
	/// </summary>
	public override Operand Subtract(Operand second)
	{
		if (IsEmpty())
			return second;

		if (second.IsEmpty())
			return Negate();

		CurveContext context = GetContext();
		FieldElement x1 = PeekFirst();
		if (x1.aecw())
			return second;

		FieldElement x2 = second.PeekFirst();
		FieldElement z2 = second.PeekElements()[0];
		if (x2.aecw() || !z2.aecv())
			return Negate().Multiply(second);

		FieldElement y1 = PeekSecond();
		FieldElement z1 = PeekElements()[0];
		FieldElement y2 = second.PeekSecond();
		FieldElement x1Term = x1.aede();
		FieldElement y1Term = y1.aede();
		FieldElement z1Term = z1.aede();
		FieldElement y1z1 = y1.aeda(z1);
		FieldElement t = z1Term.aecy(y1Term).aecy(y1z1);
		FieldElement a = y2.aeda(z1Term).aecy(y1Term).aecz(t, x1Term, z1Term);
		FieldElement scaledX2 = x2.aeda(z1Term);
		FieldElement b = scaledX2.aecy(t).aede();
		// If b and a both pass aecw(), the result is second.Next(); if only b passes, it is
		// abhl().
		if (b.aecw())
		{
			if (a.aecw())
				return second.Next();

			return context.abhl();
		}

		if (a.aecw())
			return new Fraction2(context, a, context.aoeu().aedg());

		FieldElement x3 = a.aede().aeda(scaledX2);
		FieldElement z3 = a.aeda(b).aeda(z1Term);
		FieldElement y3 = a.aecy(b).aede().aecz(t, y2.aedc(), z3);
		return new Fraction2(context, x3, y3, new FieldElement[]{z3});
	}

	/// <summary>
	/// Keeps x and z and replaces y with y aecy z. Empty operands, or an x passing aecw(), return
	/// this.
	/// </summary>
	public override Operand Reciprocal()
	{
		if (IsEmpty())
			return this;

		FieldElement x = PeekFirst();
		if (x.aecw())
			return this;

		FieldElement y = PeekSecond();
		FieldElement z = PeekElements()[0];
		return new Fraction2(GetContext(), x, y.aecy(z), new FieldElement[]{z});
	}
}
