/// <summary>
/// Performs elliptic-curve point arithmetic over a 256-bit modular field. Each point holds x, y and
/// one z element in the Jacobian style, and a z flagged as one lets multiplications be skipped.
/// Multiply adds two points and hands equal points to Next, which doubles. Compose forms twice this
/// plus b, and Square forms three times this, by chaining Next into Multiply. An empty operand acts
/// as the identity, and scratch arrays are reused between steps, so the order of the field calls
/// matters.
/// </summary>
internal sealed class CurvePoint7 : PointBase2 {
	internal CurvePoint7(CurveContext curve, FieldElement x, FieldElement y)
		: base(curve, x, y) { }

	internal CurvePoint7(CurveContext curve, FieldElement x, FieldElement y, FieldElement[] zs)
		: base(curve, x, y, zs) { }

	protected override Operand ReduceToBase() {
		// Builds a point with no curve context and no z elements from the checked x and y.
		return new CurvePoint7(null, this.GetFirstChecked(), this.GetSecondChecked());
	}

	public override Operand Multiply(Operand b) {
		if (IsEmpty()) {
			return b;
		}
		if (b.IsEmpty()) {
			return this;
		}
		// This is a reference check only. Equal points held in different objects go on to the
		// general formula, where zero h and r also send them to Next.
		if (this == b) {
			return Next();
		}
		CurveContext curve = this.GetContext();
		DeviceColorValue x1 = (DeviceColorValue)this.PeekFirst();
		DeviceColorValue y1 = (DeviceColorValue)this.PeekSecond();
		DeviceColorValue x2 = (DeviceColorValue)b.PeekFirst();
		DeviceColorValue y2 = (DeviceColorValue)b.PeekSecond();
		DeviceColorValue z1 = (DeviceColorValue)this.PeekElements()[0];
		DeviceColorValue z2 = (DeviceColorValue)b.PeekElements()[0];
		uint[] wide = ArrayUtil.aqbl();
		uint[] temp2 = ArrayUtil.aqbk();
		uint[] temp3 = ArrayUtil.aqbk();
		uint[] temp4 = ArrayUtil.aqbk();
		uint[] u2;
		uint[] s2;
		bool z1IsOne = z1.aecv();
		// When z1IsOne holds, x2 and y2 are used as they are; otherwise u2 = x2·z1² and s2 =
		// y2·z1³.
		if (z1IsOne) {
			u2 = x2.ejrn;
			s2 = y2.ejrn;
		}
		else {
			s2 = temp3;
			ModularArithmetic256.Square(z1.ejrn, s2);
			u2 = temp2;
			ModularArithmetic256.Multiply(s2, x2.ejrn, u2);
			ModularArithmetic256.Multiply(s2, z1.ejrn, s2);
			ModularArithmetic256.Multiply(s2, y2.ejrn, s2);
		}
		uint[] u1;
		uint[] s1;
		bool z2IsOne = z2.aecv();
		if (z2IsOne) {
			u1 = x1.ejrn;
			s1 = y1.ejrn;
		}
		else {
			s1 = temp4;
			ModularArithmetic256.Square(z2.ejrn, s1);
			// u1 borrows the wide buffer and is read into v before that buffer receives the s1
			// product.
			u1 = wide;
			ModularArithmetic256.Multiply(s1, x1.ejrn, u1);
			ModularArithmetic256.Multiply(s1, z2.ejrn, s1);
			ModularArithmetic256.Multiply(s1, y1.ejrn, s1);
		}
		uint[] h = ArrayUtil.aqbk();
		ModularArithmetic256.SubtractReduced(u1, u2, h);
		// r can reuse temp2 because u2 has already gone into h.
		uint[] r = temp2;
		ModularArithmetic256.SubtractReduced(s1, s2, r);
		// A zero h means equal scaled x. If r is also zero the points are equal and get doubled;
		// otherwise they are negations and the sum is curve.abhl().
		if (ArrayUtil.aqbl(h)) {
			if (ArrayUtil.aqbl(r)) {
				return this.Next();
			}
			return curve.abhl();
		}
		uint[] hSquared = temp3;
		ModularArithmetic256.Square(h, hSquared);
		uint[] g = ArrayUtil.aqbk();
		ModularArithmetic256.Multiply(hSquared, h, g);
		uint[] v = temp3;
		ModularArithmetic256.Multiply(hSquared, u1, v);
		ModularArithmetic256.Negate(g, g);
		ArrayUtil.aqbn(s1, g, wide);
		ModularArithmetic256.AddWord(ArrayUtil.aqbl(v, v, g), g);
		// x3 takes over temp4, which may hold s1, so s1 must be read by the step above first.
		DeviceColorValue x3 = new DeviceColorValue(temp4);
		ModularArithmetic256.Square(r, x3.ejrn);
		ModularArithmetic256.SubtractReduced(x3.ejrn, g, x3.ejrn);
		DeviceColorValue y3 = new DeviceColorValue(g);
		ModularArithmetic256.SubtractReduced(v, x3.ejrn, y3.ejrn);
		ModularArithmetic256.Subtract(y3.ejrn, r, wide);
		ModularArithmetic256.ReduceWide(wide, y3.ejrn);
		// z3 = h·z1·z2, and each factor is skipped when its flag says it is one.
		DeviceColorValue z3 = new DeviceColorValue(h);
		if (!z1IsOne) {
			ModularArithmetic256.Multiply(z3.ejrn, z1.ejrn, z3.ejrn);
		}
		if (!z2IsOne) {
			ModularArithmetic256.Multiply(z3.ejrn, z2.ejrn, z3.ejrn);
		}
		return new CurvePoint7(curve, x3, y3, new FieldElement[] { z3 });
	}

	public override Operand Next() {
		if (IsEmpty()) {
			return this;
		}
		CurveContext curve = this.GetContext();
		DeviceColorValue y1 = (DeviceColorValue)this.PeekSecond();
		// A zero y doubles to curve.abhl(), the same result Multiply gives for a point plus its
		// negation.
		if (y1.aecw()) {
			return curve.abhl();
		}
		DeviceColorValue x1 = (DeviceColorValue)this.PeekFirst();
		DeviceColorValue z1 = (DeviceColorValue)this.PeekElements()[0];
		uint[] temp1 = ArrayUtil.aqbk();
		uint[] temp2 = ArrayUtil.aqbk();
		uint[] y1Squared = ArrayUtil.aqbk();
		ModularArithmetic256.Square(y1.ejrn, y1Squared);
		uint[] t = ArrayUtil.aqbk();
		ModularArithmetic256.Square(y1Squared, t);
		bool z1IsOne = z1.aecv();
		uint[] z1Squared = z1.ejrn;
		if (!z1IsOne) {
			z1Squared = temp2;
			ModularArithmetic256.Square(z1.ejrn, z1Squared);
		}
		// Works from (x1 − z1²) and (x1 + z1²); when z1IsOne, z1's own array stands in for z1².
		ModularArithmetic256.SubtractReduced(x1.ejrn, z1Squared, temp1);
		uint[] m = temp2;
		ModularArithmetic256.Add(x1.ejrn, z1Squared, m);
		ModularArithmetic256.Multiply(m, temp1, m);
		ModularArithmetic256.AddWord(ArrayUtil.aqbl(m, m, m), m);
		uint[] s = y1Squared;
		ModularArithmetic256.Multiply(y1Squared, x1.ejrn, s);
		ModularArithmetic256.AddWord(BitOps.cefp(8, s, 2, 0u), s);
		ModularArithmetic256.AddWord(BitOps.cefk(8, t, 3, 0u, temp1), temp1);
		// x3 reuses t, which was consumed into temp1 just above.
		DeviceColorValue x3 = new DeviceColorValue(t);
		ModularArithmetic256.Square(m, x3.ejrn);
		ModularArithmetic256.SubtractReduced(x3.ejrn, s, x3.ejrn);
		ModularArithmetic256.SubtractReduced(x3.ejrn, s, x3.ejrn);
		DeviceColorValue y3 = new DeviceColorValue(s);
		ModularArithmetic256.SubtractReduced(s, x3.ejrn, y3.ejrn);
		ModularArithmetic256.Multiply(y3.ejrn, m, y3.ejrn);
		ModularArithmetic256.SubtractReduced(y3.ejrn, temp1, y3.ejrn);
		DeviceColorValue z3 = new DeviceColorValue(m);
		ModularArithmetic256.Copy(y1.ejrn, z3.ejrn);
		if (!z1IsOne) {
			ModularArithmetic256.Multiply(z3.ejrn, z1.ejrn, z3.ejrn);
		}
		return new CurvePoint7(curve, x3, y3, new FieldElement[] { z3 });
	}

	public override Operand Compose(Operand b) {
		if (this == b) {
			return Square();
		}
		if (IsEmpty()) {
			return b;
		}
		if (b.IsEmpty()) {
			return this.Next();
		}
		// Doubling a zero-y point gives curve.abhl(), so the sum is simply b.
		if (this.PeekSecond().aecw()) {
			return b;
		}
		return Next().Multiply(b);
	}

	public override Operand Square() {
		if (this.IsEmpty() || this.PeekSecond().aecw()) {
			return this;
		}
		return this.Next().Multiply(this);
	}

	public override Operand Negate() {
		if (IsEmpty()) {
			return this;
		}
		// Keeps x and the z elements, and replaces y with its aedd().
		return new CurvePoint7(GetContext(), PeekFirst(), PeekSecond().aedd(), PeekElements());
	}
}
