/// <summary>
/// Curve point arithmetic on coordinates held as 17-word arrays, with X, Y and one Z per point; the
/// affine values come from GetAffineX and GetAffineY. Add and Double work directly on the raw word
/// arrays through FieldElement6 and ArrayFactory. They reuse a few temporaries and a 33-word
/// scratch buffer, so each temporary is read before the step that overwrites it. Combine and Triple
/// are Double followed by Add. Every coordinate, the other operand's included, must be a
/// BinaryFieldElement, or the casts throw.
/// </summary>
internal sealed class BinaryCurvePoint : BoundedTransform {
	internal BinaryCurvePoint(ExpressionContext curve, FieldElement x, FieldElement y) : base(curve, x, y) {
	}

	internal BinaryCurvePoint(ExpressionContext curve, FieldElement x, FieldElement y, FieldElement[] zs) : base(curve, x, y, zs) {
	}

	protected override Expression3 CreateInstance() {
		return new BinaryCurvePoint(null, GetAffineX(), GetAffineY());
	}

	public override Expression3 Add(Expression3 other) {
		if (IsInfinity()) {
			return other;
		}
		if (other.IsInfinity()) {
			return this;
		}
		// Only the same object counts here; an equal point in another object is caught later, when
		// both H and R are zero.
		if ((object)this == (object)other) {
			return Double();
		}
		uint[] scratch, s1;
		BinaryFieldElement x3;
		uint[] s2, h;
		BinaryFieldElement z3, z1, z2;
		uint[] t2, u1, r, g, v;
		BinaryFieldElement y3;
		uint[] t1, t3, u2, hSquared;
		ExpressionContext curve = GetCurve();
		BinaryFieldElement x1 = (BinaryFieldElement)(object)GetRawX();
		BinaryFieldElement y1 = (BinaryFieldElement)(object)GetRawY();
		BinaryFieldElement x2 = (BinaryFieldElement)(object)other.GetRawX();
		BinaryFieldElement y2 = (BinaryFieldElement)(object)other.GetRawY();
		z1 = (BinaryFieldElement)(object)GetRawZ()[0];
		z2 = (BinaryFieldElement)(object)other.GetRawZ()[0];
		scratch = ArrayFactory.Create(33);
		t1 = ArrayFactory.Create(17);
		t2 = ArrayFactory.Create(17);
		t3 = ArrayFactory.Create(17);
		uint[] t4 = ArrayFactory.Create(17);
		// With Z1 equal to one, X2 and Y2 serve as U2 and S2 without copying; otherwise U2 =
		// X2·Z1², and S2 is built in t3 as Z1², then Z1³, then times Y2.
		bool z1IsOne = z1.IsOne();
		if (z1IsOne) {
			u2 = x2.Words;
			s2 = y2.Words;
		} else {
			s2 = t3;
			FieldElement6.SquareReduce(z1.Words, s2, scratch);
			u2 = t2;
			FieldElement6.MultiplyReduceScratch(s2, x2.Words, u2, scratch);
			FieldElement6.MultiplyReduceScratch(s2, z1.Words, s2, scratch);
			FieldElement6.MultiplyReduceScratch(s2, y2.Words, s2, scratch);
		}
		bool z2IsOne = z2.IsOne();
		// The same step for the other point: U1 = X1·Z2² in t1 and S1 = Y1·Z2³ in t4.
		if (z2IsOne) {
			u1 = x1.Words;
			s1 = y1.Words;
		} else {
			s1 = t4;
			FieldElement6.SquareReduce(z2.Words, s1, scratch);
			u1 = t1;
			FieldElement6.MultiplyReduceScratch(s1, x1.Words, u1, scratch);
			FieldElement6.MultiplyReduceScratch(s1, z2.Words, s1, scratch);
			FieldElement6.MultiplyReduceScratch(s1, y1.Words, s1, scratch);
		}
		h = ArrayFactory.Create(17);
		FieldElement6.SubtractMod(u1, u2, h);
		// R reuses t2, which held U2, so H = U1 − U2 must be computed first.
		r = t2;
		FieldElement6.SubtractMod(s1, s2, r);
		// H = 0 means both points have the same affine X: R = 0 makes them the same point, which
		// is doubled, while any other R makes the sum infinity.
		if (ArrayFactory.IsZero(17, h)) {
			if (ArrayFactory.IsZero(17, r)) {
				return Double();
			}
			return curve.GetInfinity();
		}
		// H² overwrites t3, which held S2 and is not needed once R exists; V is then formed over
		// H² in the same array.
		hSquared = t3;
		FieldElement6.SquareReduce(h, hSquared, scratch);
		g = ArrayFactory.Create(17);
		FieldElement6.MultiplyReduceScratch(hSquared, h, g, scratch);
		v = t3;
		FieldElement6.MultiplyReduceScratch(hSquared, u1, v, scratch);
		// t1 may still hold U1, so S1·G goes there only after V has read U1.
		FieldElement6.MultiplyReduceScratch(s1, g, t1, scratch);
		// X3 = R² + G − 2V, built in t4; t4 may have held S1, whose last read is on the line
		// above.
		x3 = new BinaryFieldElement(t4);
		FieldElement6.SquareReduce(r, x3.Words, scratch);
		FieldElement6.AddMod(x3.Words, g, x3.Words);
		FieldElement6.SubtractMod(x3.Words, v, x3.Words);
		FieldElement6.SubtractMod(x3.Words, v, x3.Words);
		// Y3 = R·(V − X3) − S1·G, built in G's array after G's last use; t2 is passed both as R
		// and as the product's output.
		y3 = new BinaryFieldElement(g);
		FieldElement6.SubtractMod(v, x3.Words, y3.Words);
		FieldElement6.MultiplyReduceScratch(y3.Words, r, t2, scratch);
		FieldElement6.SubtractMod(t2, t1, y3.Words);
		// Z3 = H·Z1·Z2, built in H's array, skipping each product whose Z is one.
		z3 = new BinaryFieldElement(h);
		if (!z1IsOne) {
			FieldElement6.MultiplyReduceScratch(z3.Words, z1.Words, z3.Words, scratch);
		}
		if (!z2IsOne) {
			FieldElement6.MultiplyReduceScratch(z3.Words, z2.Words, z3.Words, scratch);
		}
		FieldElement[] zs = new FieldElement[]{ z3 };
		return new BinaryCurvePoint(curve, x3, y3, zs);
	}

	public override Expression3 Double() {
		if (IsInfinity()) {
			return this;
		}
		uint[] m, scratch, s;
		BinaryFieldElement x3, y3;
		uint[] t1;
		BinaryFieldElement z1;
		uint[] y1Squared, z1Squared;
		BinaryFieldElement z3, y1, x1;
		uint[] t;
		ExpressionContext curve = GetCurve();
		y1 = (BinaryFieldElement)(object)GetRawY();
		if (y1.IsZero()) {
			return curve.GetInfinity();
		}
		x1 = (BinaryFieldElement)(object)GetRawX();
		z1 = (BinaryFieldElement)(object)GetRawZ()[0];
		scratch = ArrayFactory.Create(33);
		t1 = ArrayFactory.Create(17);
		uint[] t2 = ArrayFactory.Create(17);
		y1Squared = ArrayFactory.Create(17);
		// t ends up as Y1⁴; Y1² stays in y1Squared until it is turned into S.
		FieldElement6.SquareReduce(y1.Words, y1Squared, scratch);
		t = ArrayFactory.Create(17);
		FieldElement6.SquareReduce(y1Squared, t, scratch);
		bool z1IsOne = z1.IsOne();
		z1Squared = z1.Words;
		if (!z1IsOne) {
			z1Squared = t2;
			FieldElement6.SquareReduce(z1.Words, z1Squared, scratch);
		}
		// M starts as (X1 − Z1²)·(X1 + Z1²), using Z1's own words for Z1² when Z1 is one, and is
		// then scaled by the Add and DoubleInPlace calls.
		FieldElement6.SubtractMod(x1.Words, z1Squared, t1);
		m = t2;
		FieldElement6.AddMod(x1.Words, z1Squared, m);
		FieldElement6.MultiplyReduceScratch(m, t1, m, scratch);
		ArrayFactory.Add(17, m, m, m);
		FieldElement6.DoubleInPlace(m);
		// S = Y1²·X1 shifted left by 2 bits, formed in place over Y1²; the Y1⁴ term is shifted
		// left by 3 bits into t1.
		s = y1Squared;
		FieldElement6.MultiplyReduceScratch(y1Squared, x1.Words, s, scratch);
		ArrayFactory.ShiftLeft(17, s, 2, 0u);
		FieldElement6.DoubleInPlace(s);
		ArrayFactory.ShiftLeftInto(17, t, 3, 0u, t1);
		FieldElement6.DoubleInPlace(t1);
		// X3 = M² − 2S and Y3 = M·(S − X3) minus the shifted Y1⁴ term; Z3 = 2·Y1·Z1 goes into M's
		// array after M's last use.
		x3 = new BinaryFieldElement(t);
		FieldElement6.SquareReduce(m, x3.Words, scratch);
		FieldElement6.SubtractMod(x3.Words, s, x3.Words);
		FieldElement6.SubtractMod(x3.Words, s, x3.Words);
		y3 = new BinaryFieldElement(s);
		FieldElement6.SubtractMod(s, x3.Words, y3.Words);
		FieldElement6.MultiplyReduceScratch(y3.Words, m, y3.Words, scratch);
		FieldElement6.SubtractMod(y3.Words, t1, y3.Words);
		z3 = new BinaryFieldElement(m);
		FieldElement6.Twice(y1.Words, z3.Words);
		if (!z1IsOne) {
			FieldElement6.MultiplyReduceScratch(z3.Words, z1.Words, z3.Words, scratch);
		}
		return new BinaryCurvePoint(curve, x3, y3, new FieldElement[]{ z3 });
	}

	/// <summary>
	/// Returns 2·this + other; when Y is zero, 2·this is infinity, so other alone is the result.
	/// </summary>
	public override Expression3 Combine(Expression3 other) {
		if ((object)this == (object)other) {
			return Triple();
		}
		if (IsInfinity()) {
			return other;
		}
		if (other.IsInfinity()) {
			return Double();
		}
		if (GetRawY().IsZero()) {
			return other;
		}
		return Double().Add(other);
	}

	/// <summary>
	/// Computed as 2P + P; a point at infinity or with Y = 0 is returned unchanged.
	/// </summary>
	public override Expression3 Triple() {
		if (IsInfinity() || GetRawY().IsZero()) {
			return this;
		}
		return Double().Add(this);
	}

	public override Expression3 Negate() {
		if (IsInfinity()) {
			return this;
		}
		return new BinaryCurvePoint(GetCurve(), GetRawX(), GetRawY().Square(), GetRawZ());
	}
}
