/// <summary>
/// Adds and doubles curve points held as X, Y and a single Z coordinate over word arrays. In Add,
/// X2 and Y2 are scaled by powers of Z1, and X1 and Y1 by powers of Z2, before the differences H
/// and R are taken. Add and Double write results into scratch buffers that are reused once their
/// earlier contents are consumed, and then wrap them in BinaryFieldElement4. DoubleAndAdd and
/// Triple are composed from Double followed by AddPoint. Infinity, equal operands and zero Y are
/// handled before any arithmetic.
/// </summary>
internal sealed class ProjectivePoint2 : BoundedTransform {
	internal ProjectivePoint2(ExpressionContext curve, FieldElement x, FieldElement y) : base(curve, x, y) {
	}

	internal ProjectivePoint2(ExpressionContext curve, FieldElement x, FieldElement y, FieldElement[] zs) : base(curve, x, y, zs) {
	}

	/// <summary>
	/// The copy is built from GetAffineX and GetAffineY with a null curve, so it carries no curve
	/// reference.
	/// </summary>
	protected override Expression3 Clone() {
		return new ProjectivePoint2(null, GetAffineX(), GetAffineY());
	}

	public override Expression3 Add(Expression3 other) {
		// Infinity acts as the identity, so when either operand is at infinity the other is
		// returned unchanged.
		if (IsInfinity()) {
			return other;
		}
		if (other.IsInfinity()) {
			return this;
		}
		// This is reference equality only; an equal point held in another object is caught later,
		// when both H and R are zero.
		if (this == other) {
			return Double();
		}
		ExpressionContext curve = GetCurve();
		BinaryFieldElement4 x1 = (BinaryFieldElement4)GetXUnchecked();
		BinaryFieldElement4 y1 = (BinaryFieldElement4)GetYUnchecked();
		BinaryFieldElement4 x2 = (BinaryFieldElement4)other.GetXUnchecked();
		BinaryFieldElement4 y2 = (BinaryFieldElement4)other.GetYUnchecked();
		BinaryFieldElement4 z1 = (BinaryFieldElement4)ZCoordsInternal()[0];
		BinaryFieldElement4 z2 = (BinaryFieldElement4)other.ZCoordsInternal()[0];
		uint[] wide = BigIntArithmetic.CreateWide();
		uint[] t2 = BigIntArithmetic.Create();
		uint[] t3 = BigIntArithmetic.Create();
		uint[] t4 = BigIntArithmetic.Create();
		uint[] u2, s2;
		// When Z1 is one, U2 and S2 are X2 and Y2 themselves, and the arrays of other are only
		// read below.
		bool z1IsOne = z1.IsOne();
		if (z1IsOne) {
			u2 = x2.words;
			s2 = y2.words;
		} else {
			// Otherwise S2 = Z1² is held in t3 and U2 = Z1²·X2 in t2, then S2 is multiplied in
			// place by Z1 and by Y2 to give Z1³·Y2.
			s2 = t3;
			ModularArithmetic.SquareModP(z1.words, s2);
			u2 = t2;
			ModularArithmetic.MultiplyModP(s2, x2.words, u2);
			ModularArithmetic.MultiplyModP(s2, z1.words, s2);
			ModularArithmetic.MultiplyModP(s2, y2.words, s2);
		}
		uint[] u1, s1;
		bool z2IsOne = z2.IsOne();
		if (z2IsOne) {
			u1 = x1.words;
			s1 = y1.words;
		} else {
			// The other operand is handled the same way: U1 = Z2²·X1 is held in the wide buffer
			// and S1 = Z2³·Y1 in t4. U1 must be consumed before the wide buffer is overwritten by
			// the later wide multiply.
			s1 = t4;
			ModularArithmetic.SquareModP(z2.words, s1);
			u1 = wide;
			ModularArithmetic.MultiplyModP(s1, x1.words, u1);
			ModularArithmetic.MultiplyModP(s1, z2.words, s1);
			ModularArithmetic.MultiplyModP(s1, y1.words, s1);
		}
		uint[] h = BigIntArithmetic.Create();
		ModularArithmetic.SubtractModP(u1, u2, h);
		// R reuses t2, which held U2; this works only because U2 was already consumed by the H
		// subtraction.
		uint[] r = t2;
		ModularArithmetic.SubtractModP(s1, s2, r);
		// H = 0 means the scaled X values are equal. If R is also zero the points coincide and are
		// doubled; otherwise they are inverses and the sum is infinity.
		if (BigIntArithmetic.IsZero(h)) {
			if (BigIntArithmetic.IsZero(r)) {
				return Double();
			}
			return curve.GetInfinity();
		}
		// hSquared and then V share t3, which held S2 and is free once R exists. G = H³ is taken
		// from hSquared before V overwrites it.
		uint[] hSquared = t3;
		ModularArithmetic.SquareModP(h, hSquared);
		uint[] g = BigIntArithmetic.Create();
		ModularArithmetic.MultiplyModP(hSquared, h, g);
		uint[] v = t3;
		ModularArithmetic.MultiplyModP(hSquared, u1, v);
		ModularArithmetic.NegateOrZero(g, g);
		BigIntArithmetic.MultiplyWide(s1, g, wide);
		ModularArithmetic.AddWordModP(BigIntArithmetic.AddBothTo(v, v, g), g);
		// X3 is written into t4, which held S1, so S1 must already have been used in the wide
		// multiply.
		BinaryFieldElement4 x3 = new BinaryFieldElement4(t4);
		ModularArithmetic.SquareModP(r, x3.words);
		ModularArithmetic.SubtractModP(x3.words, g, x3.words);
		BinaryFieldElement4 y3 = new BinaryFieldElement4(g);
		ModularArithmetic.SubtractModP(v, x3.words, y3.words);
		ModularArithmetic.MultiplyModN(y3.words, r, wide);
		ModularArithmetic.ReduceWide(wide, y3.words);
		// Z3 starts as H and is multiplied by each Z that is not one, giving H·Z1·Z2; when both Z
		// are one it is H itself.
		BinaryFieldElement4 z3 = new BinaryFieldElement4(h);
		if (!z1IsOne) {
			ModularArithmetic.MultiplyModP(z3.words, z1.words, z3.words);
		}
		if (!z2IsOne) {
			ModularArithmetic.MultiplyModP(z3.words, z2.words, z3.words);
		}
		return new ProjectivePoint2(curve, x3, y3, new FieldElement[] { z3 });
	}

	public override Expression3 Double() {
		if (IsInfinity()) {
			return this;
		}
		ExpressionContext curve = GetCurve();
		BinaryFieldElement4 y1 = (BinaryFieldElement4)GetYUnchecked();
		// A point with Y = 0 doubles to infinity.
		if (y1.IsZero()) {
			return curve.GetInfinity();
		}
		BinaryFieldElement4 x1 = (BinaryFieldElement4)GetXUnchecked();
		BinaryFieldElement4 z1 = (BinaryFieldElement4)ZCoordsInternal()[0];
		uint[] t1 = BigIntArithmetic.Create();
		uint[] t2 = BigIntArithmetic.Create();
		uint[] ySquared = BigIntArithmetic.Create();
		ModularArithmetic.SquareModP(y1.words, ySquared);
		uint[] t = BigIntArithmetic.Create();
		ModularArithmetic.SquareModP(ySquared, t);
		bool z1IsOne = z1.IsOne();
		// When Z1 is one, zSquared aliases z1.words and is only read, so Z1 is not modified.
		uint[] zSquared = z1.words;
		if (!z1IsOne) {
			zSquared = t2;
			ModularArithmetic.SquareModP(z1.words, zSquared);
		}
		ModularArithmetic.SubtractModP(x1.words, zSquared, t1);
		// M starts as (X1 + Z1²)·(X1 − Z1²) and is then scaled by the AddBothTo and AddWordModP
		// step.
		uint[] m = t2;
		ModularArithmetic.AddModP(x1.words, zSquared, m);
		ModularArithmetic.MultiplyModP(m, t1, m);
		ModularArithmetic.AddWordModP(BigIntArithmetic.AddBothTo(m, m, m), m);
		// S reuses the buffer of ySquared, so Y1² is lost after this multiply; T was squared from
		// it earlier for that reason.
		uint[] s = ySquared;
		ModularArithmetic.MultiplyModP(ySquared, x1.words, s);
		ModularArithmetic.AddWordModP(ArrayFactory.ShiftUpBitsInPlace(8, s, 2, 0u), s);
		ModularArithmetic.AddWordModP(ArrayFactory.ShiftUpBits(8, t, 3, 0u, t1), t1);
		// X3 = M² − 2S is written into T's buffer, whose shifted copy already went to t1.
		BinaryFieldElement4 x3 = new BinaryFieldElement4(t);
		ModularArithmetic.SquareModP(m, x3.words);
		ModularArithmetic.SubtractModP(x3.words, s, x3.words);
		ModularArithmetic.SubtractModP(x3.words, s, x3.words);
		// Y3 = M·(S − X3) − t1 reuses S's buffer.
		BinaryFieldElement4 y3 = new BinaryFieldElement4(s);
		ModularArithmetic.SubtractModP(s, x3.words, y3.words);
		ModularArithmetic.MultiplyModP(y3.words, m, y3.words);
		ModularArithmetic.SubtractModP(y3.words, t1, y3.words);
		// Z3 reuses M's buffer, which is last read in the Y3 multiply above, and it is scaled by
		// Z1 only when Z1 is not one.
		BinaryFieldElement4 z3 = new BinaryFieldElement4(m);
		ModularArithmetic.CarryIncrementModP(y1.words, z3.words);
		if (!z1IsOne) {
			ModularArithmetic.MultiplyModP(z3.words, z1.words, z3.words);
		}
		return new ProjectivePoint2(curve, x3, y3, new FieldElement[] { z3 });
	}

	public override Expression3 DoubleAndAdd(Expression3 other) {
		// This is reference equality and sends the call to Triple. When Y is zero, 2P is infinity,
		// so the result is other.
		if (this == other) {
			return Triple();
		}
		if (IsInfinity()) {
			return other;
		}
		if (other.IsInfinity()) {
			return Double();
		}
		if (GetYUnchecked().IsZero()) {
			return other;
		}
		return Double().AddPoint(other);
	}

	public override Expression3 Triple() {
		// With Y zero, 2P is infinity and 2P + P is P itself, so this is returned.
		if (IsInfinity() || GetYUnchecked().IsZero()) {
			return this;
		}
		return Double().AddPoint(this);
	}

	public override Expression3 Negate() {
		if (IsInfinity()) {
			return this;
		}
		return new ProjectivePoint2(GetCurve(), GetXUnchecked(), GetYUnchecked().Square(), ZCoordsInternal());
	}
}
