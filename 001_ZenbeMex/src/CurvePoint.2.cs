/// <summary>
/// Arithmetic on points held as FieldElement8 x, y and one z, with the work done in place on uint
/// arrays through FieldArithmetic4, BigIntArithmetic and ArrayFactory. Add and Twice settle special
/// inputs first, use a z of one as a shortcut, and then run a fixed chain over fresh scratch arrays
/// that are reused once their values are spent. DoubleAndAdd and Triple are built from Twice and
/// Add.
/// </summary>
internal sealed class CurvePoint : BoundedTransform
{
	internal CurvePoint(ExpressionContext context, FieldElement x, FieldElement y) : base(context, x, y)
	{
	}

	internal CurvePoint(ExpressionContext context, FieldElement x, FieldElement y, FieldElement[] zs) : base(context, x, y, zs)
	{
	}

	protected override Expression3 CreateEmpty()
	{
		return new CurvePoint(null, this.bwoq(), this.bwor());
	}

	public override Expression3 Add(Expression3 other)
	{
		// A point whose bwoz() is true acts as neutral, so the other operand comes back unchanged,
		// and operands equal by == go to Twice instead of the general chain.
		if (this.bwoz()) return other;
		if (other.bwoz()) return this;
		if (this == other) return this.Twice();

		ExpressionContext context = this.bwoo();
		FieldElement8 x1 = (FieldElement8)this.bwou();
		FieldElement8 y1 = (FieldElement8)this.bwov();
		FieldElement8 x2 = (FieldElement8)other.bwou();
		FieldElement8 y2 = (FieldElement8)other.bwov();
		FieldElement8 z1 = (FieldElement8)this.bwow()[0];
		FieldElement8 z2 = (FieldElement8)other.bwow()[0];

		uint[] product = BigIntArithmetic.ebls();
		uint[] accumulator = BigIntArithmetic.ebls();
		uint[] scratch1 = BigIntArithmetic.eblr();
		uint[] scratch2 = BigIntArithmetic.eblr();
		uint[] scratch3 = BigIntArithmetic.eblr();

		// With z1 one, the other point's own x and y arrays serve as u2 and s2 without copying, so
		// they may only be read from here on; otherwise both are derived from z1 into scratch1 and
		// scratch2, and the z2 block below mirrors this.
		bool z1IsOne = z1.IsOne();
		uint[] u2, s2;
		if (z1IsOne)
		{
			u2 = x2.ewex;
			s2 = y2.ewex;
		}
		else
		{
			s2 = scratch2;
			FieldArithmetic4.edoc(z1.ewex, s2, product);
			u2 = scratch1;
			FieldArithmetic4.edny(s2, x2.ewex, u2, product);
			FieldArithmetic4.edny(s2, z1.ewex, s2, product);
			FieldArithmetic4.edny(s2, y2.ewex, s2, product);
		}

		bool z2IsOne = z2.IsOne();
		uint[] u1, s1;
		if (z2IsOne)
		{
			u1 = x1.ewex;
			s1 = y1.ewex;
		}
		else
		{
			s1 = scratch3;
			FieldArithmetic4.edoc(z2.ewex, s1, product);
			u1 = accumulator;
			FieldArithmetic4.edny(s1, x1.ewex, u1, product);
			FieldArithmetic4.edny(s1, z2.ewex, s1, product);
			FieldArithmetic4.edny(s1, y1.ewex, s1, product);
		}

		uint[] h = BigIntArithmetic.eblr();
		FieldArithmetic4.edod(u1, u2, h);
		// r reuses scratch1, which may hold u2, and u2 is last read when h is formed, so these two
		// steps cannot be swapped.
		uint[] r = scratch1;
		FieldArithmetic4.edod(s1, s2, r);

		// When ebls reports h, the general chain is skipped: the result is Twice if ebls also
		// reports r, otherwise the context's aafn().
		if (BigIntArithmetic.ebls(h))
		{
			if (BigIntArithmetic.ebls(r))
				return this.Twice();
			return context.aafn();
		}

		// hSquared and v share scratch2 once s2 is spent, and x3 later adopts scratch3 after s1 is
		// read, so moving a step can overwrite a value still needed.
		uint[] hSquared = scratch2;
		FieldArithmetic4.edoc(h, hSquared, product);
		uint[] g = BigIntArithmetic.eblr();
		FieldArithmetic4.edny(hSquared, h, g, product);
		uint[] v = scratch2;
		FieldArithmetic4.edny(hSquared, u1, v, product);
		FieldArithmetic4.edob(g, g);
		BigIntArithmetic.eblu(s1, g, accumulator);
		FieldArithmetic4.edny(BigIntArithmetic.ebls(v, v, g), g);

		FieldElement8 x3 = new FieldElement8(scratch3);
		FieldArithmetic4.edoc(r, x3.ewex, product);
		FieldArithmetic4.edod(x3.ewex, g, x3.ewex);

		FieldElement8 y3 = new FieldElement8(g);
		FieldArithmetic4.edod(v, x3.ewex, y3.ewex);
		FieldArithmetic4.edob(y3.ewex, r, accumulator);
		FieldArithmetic4.edoc(accumulator, y3.ewex);

		// z3 adopts h's array and takes in z1 and z2 through edny, skipping each one whose IsOne
		// is true.
		FieldElement8 z3 = new FieldElement8(h);
		if (!z1IsOne)
			FieldArithmetic4.edny(z3.ewex, z1.ewex, z3.ewex, product);
		if (!z2IsOne)
			FieldArithmetic4.edny(z3.ewex, z2.ewex, z3.ewex, product);

		return new CurvePoint(context, x3, y3, new FieldElement[] {z3});
	}

	public override Expression3 Twice()
	{
		if (this.bwoz()) return this;

		ExpressionContext context = this.bwoo();
		FieldElement8 y1 = (FieldElement8)this.bwov();
		if (y1.IsZero())
			return context.aafn();

		FieldElement8 x1 = (FieldElement8)this.bwou();
		FieldElement8 z1 = (FieldElement8)this.bwow()[0];

		uint[] product = BigIntArithmetic.ebls();
		uint[] t = BigIntArithmetic.eblr();
		uint[] scratch = BigIntArithmetic.eblr();
		uint[] ySquared = BigIntArithmetic.eblr();
		FieldArithmetic4.edoc(y1.ewex, ySquared, product);
		uint[] yFourth = BigIntArithmetic.eblr();
		FieldArithmetic4.edoc(ySquared, yFourth, product);

		bool z1IsOne = z1.IsOne();
		uint[] zSquared = z1.ewex;
		if (!z1IsOne)
		{
			zSquared = scratch;
			FieldArithmetic4.edoc(z1.ewex, zSquared, product);
		}

		FieldArithmetic4.edod(x1.ewex, zSquared, t);
		uint[] m = scratch;
		FieldArithmetic4.edny(x1.ewex, zSquared, m);
		FieldArithmetic4.edny(m, t, m, product);
		FieldArithmetic4.edny(BigIntArithmetic.ebls(m, m, m), m);

		uint[] s = ySquared;
		FieldArithmetic4.edny(ySquared, x1.ewex, s, product);
		FieldArithmetic4.edny(ArrayFactory.ahon(8, s, 2, 0u), s);
		FieldArithmetic4.edny(ArrayFactory.ahoi(8, yFourth, 3, 0u, t), t);

		// Each result adopts a spent scratch array: x3 takes yFourth after t is formed, y3 takes s
		// after x3 has read it, and z3 takes m.
		FieldElement8 x3 = new FieldElement8(yFourth);
		FieldArithmetic4.edoc(m, x3.ewex, product);
		FieldArithmetic4.edod(x3.ewex, s, x3.ewex);
		FieldArithmetic4.edod(x3.ewex, s, x3.ewex);

		FieldElement8 y3 = new FieldElement8(s);
		FieldArithmetic4.edod(s, x3.ewex, y3.ewex);
		FieldArithmetic4.edny(y3.ewex, m, y3.ewex, product);
		FieldArithmetic4.edod(y3.ewex, t, y3.ewex);

		FieldElement8 z3 = new FieldElement8(m);
		FieldArithmetic4.edoe(y1.ewex, z3.ewex);
		if (!z1IsOne)
			FieldArithmetic4.edny(z3.ewex, z1.ewex, z3.ewex, product);

		return new CurvePoint(context, x3, y3, new FieldElement[] {z3});
	}

	public override Expression3 DoubleAndAdd(Expression3 other)
	{
		// Equal operands go to Triple, a neutral side gives the other side or Twice, and a zero y
		// on this gives other; anything else is Twice then Add.
		if (this == other)
			return this.Triple();
		if (this.bwoz())
			return other;
		if (other.bwoz())
			return this.Twice();
		if (this.bwov().IsZero())
			return other;
		return this.Twice().Add(other);
	}

	public override Expression3 Triple()
	{
		// Neutral points and points with zero y come back unchanged.
		if (this.bwoz() || this.bwov().IsZero())
			return this;
		return this.Twice().Add(this);
	}

	public override Expression3 Negate()
	{
		if (this.bwoz())
			return this;
		return new CurvePoint(this.bwoo(), this.bwou(), this.bwov().Square(), this.bwow());
	}
}
