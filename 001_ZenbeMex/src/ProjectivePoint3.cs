/// <summary>
/// Point arithmetic on a binary-field curve, where the stored Y is a lambda value L and one Z
/// coordinate scales X and L, so that GetY recovers y as (L + X)·X / Z. AddPoint works in place on
/// the ulong arrays of its operands' field elements through BinaryField233, while Twice and
/// DoubleThenAdd use the FieldElement API. Points with zero X are handled apart: Negate returns
/// them unchanged, Twice sends them to infinity, and sums or doubles that reach zero X are built
/// with the curve's coefficient b as their stored L.
/// </summary>
internal sealed class ProjectivePoint3 : ExpressionBase {
	internal ProjectivePoint3(ExpressionContext curve, FieldElement x, FieldElement y) : base(curve, x, y) {
	}

	internal ProjectivePoint3(ExpressionContext curve, FieldElement x, FieldElement y, FieldElement[] zs) : base(curve, x, y, zs) {
	}

	protected override Expression3 DoublePoint() {
		// Builds a curve-less point from the affine coordinates of this one.
		return new ProjectivePoint3(null, GetAffineX(), GetAffineY());
	}

	public override FieldElement GetY() {
		FieldElement x = GetXUnchecked();
		FieldElement lambda = GetYUnchecked();
		// At infinity or with zero X, the stored value is returned as it is.
		if (IsInfinity() || x.IsZero()) {
			return lambda;
		}
		FieldElement y = lambda.Add(x).Multiply(x);
		FieldElement z = ZCoordsInternal()[0];
		if (!z.IsOne()) {
			y = y.Divide(z);
		}
		return y;
	}

	/// <summary>
	/// True when L and X differ in parity; a zero X always gives false.
	/// </summary>
	protected internal override bool IsCompressed() {
		FieldElement x = GetXUnchecked();
		if (x.IsZero()) {
			return false;
		}
		return !(GetYUnchecked().IsEven() == x.IsEven());
	}

	public override Expression3 AddPoint(Expression3 d) {
		if (IsInfinity()) {
			return d;
		}
		if (d.IsInfinity()) {
			return this;
		}
		ExpressionContext curve = GetCurve();
		Gf2233Element x1 = (Gf2233Element)GetXUnchecked();
		Gf2233Element x2 = (Gf2233Element)d.GetXUnchecked();
		// If both X are zero the sum is infinity. If only this X is zero, the operands are swapped
		// so that the zero-X point is handled by the x2 branch below.
		if (x1.IsZero()) {
			if (x2.IsZero()) {
				return curve.GetInfinity();
			}
			return d.AddPoint(this);
		}
		Gf2233Element l1 = (Gf2233Element)GetYUnchecked();
		Gf2233Element z1 = (Gf2233Element)ZCoordsInternal()[0];
		Gf2233Element l2 = (Gf2233Element)d.GetYUnchecked();
		Gf2233Element z2 = (Gf2233Element)d.ZCoordsInternal()[0];
		ulong[] work = BigIntArithmetic.CreateExt();
		ulong[] u2 = BigIntArithmetic.Create();
		ulong[] s2 = BigIntArithmetic.Create();
		ulong[] u1 = BigIntArithmetic.Create();
		// A Z of one replaces each product by a copy, leaving u2 = X2·Z1, s2 = L2·Z1, u1 = X1·Z2
		// and work = L1·Z2.
		bool z1IsOne = z1.IsOne();
		if (z1IsOne) {
			BigIntArithmetic.Copy(x2.Bits, u2);
			BigIntArithmetic.Copy(l2.Bits, s2);
		} else {
			BinaryField233.Multiply(x2.Bits, z1.Bits, u2);
			BinaryField233.Multiply(l2.Bits, z1.Bits, s2);
		}
		bool z2IsOne = z2.IsOne();
		if (z2IsOne) {
			BigIntArithmetic.Copy(x1.Bits, u1);
			BigIntArithmetic.Copy(l1.Bits, work);
		} else {
			BinaryField233.Multiply(x1.Bits, z2.Bits, u1);
			BinaryField233.Multiply(l1.Bits, z2.Bits, work);
		}
		// After these two steps, s2 holds L1·Z2 + L2·Z1 and work holds X1·Z2 + X2·Z1. Both zero
		// means equal points, so Twice is used; work alone zero means inverse points, giving
		// infinity.
		BinaryField233.XorInto(work, s2);
		BinaryField233.Add(u1, u2, work);
		if (BigIntArithmetic.IsZero(work)) {
			if (BigIntArithmetic.IsZero(s2)) {
				return Twice();
			}
			return curve.GetInfinity();
		}
		// When d has zero X, this point is normalized and the sum is computed through FieldElement
		// with Z set to one.
		if (x2.IsZero()) {
			Expression3 normalized = Normalize();
			Gf2233Element px = (Gf2233Element)normalized.GetX();
			FieldElement py = normalized.GetY();
			FieldElement lambda = py.Add(l2).Divide(px);
			FieldElement x3 = lambda.Increment().Add(lambda).Add(px);
			if (x3.IsZero()) {
				return new ProjectivePoint3(curve, x3, curve.GetCoefficientB());
			}
			FieldElement l3 = lambda.Multiply(px.Add(x3)).Add(x3).Add(py).Divide(x3).Add(x3);
			FieldElement z3 = curve.ToFieldElement(BigNumber.One);
			return new ProjectivePoint3(curve, x3, l3, new FieldElement[]{z3});
		}
		// The buffers are reused: u1 becomes x3, s2 becomes z3 and u2 becomes l3, so each product
		// must be taken before its source is overwritten.
		BinaryField233.Square(work, work);
		BinaryField233.Multiply(u1, s2, u1);
		BinaryField233.Multiply(u2, s2, u2);
		ulong[] x3Bits = u1;
		BinaryField233.Multiply(x3Bits, u2, x3Bits);
		if (BigIntArithmetic.IsZero(x3Bits)) {
			return new ProjectivePoint3(curve, new Gf2233Element(x3Bits), curve.GetCoefficientB());
		}
		ulong[] z3Bits = s2;
		BinaryField233.Multiply(z3Bits, work, z3Bits);
		if (!z2IsOne) {
			BinaryField233.Multiply(z3Bits, z2.Bits, z3Bits);
		}
		ulong[] l3Bits = u2;
		BinaryField233.XorInto(work, l3Bits);
		BinaryField233.ExpandSquare(l3Bits, work);
		BinaryField233.Add(l1.Bits, z1.Bits, l3Bits);
		BinaryField233.MultiplyAccumulate(z3Bits, l3Bits, work);
		BinaryField233.Reduce(work, l3Bits);
		// The Z1 factor is applied only after l3 has been accumulated with z3 still lacking it.
		if (!z1IsOne) {
			BinaryField233.Multiply(z3Bits, z1.Bits, z3Bits);
		}
		return new ProjectivePoint3(curve, new Gf2233Element(x3Bits), new Gf2233Element(l3Bits), new FieldElement[]{new Gf2233Element(z3Bits)});
	}

	public override Expression3 Twice() {
		if (IsInfinity()) {
			return this;
		}
		ExpressionContext curve = GetCurve();
		FieldElement x1 = GetXUnchecked();
		if (x1.IsZero()) {
			return curve.GetInfinity();
		}
		FieldElement l1 = GetYUnchecked();
		FieldElement z1 = ZCoordsInternal()[0];
		bool z1IsOne = z1.IsOne();
		// When Z is one, the Z-dependent terms reduce to copies; a zero t yields the zero-X point
		// built with coefficient b.
		FieldElement z1Sq = (!z1IsOne) ? z1.Increment() : z1;
		FieldElement t = z1IsOne ? l1.Increment().Add(l1) : l1.Add(z1).Multiply(l1);
		if (t.IsZero()) {
			return new ProjectivePoint3(curve, t, curve.GetCoefficientB());
		}
		FieldElement x3 = t.Increment();
		FieldElement z3 = z1IsOne ? t : t.Multiply(z1Sq);
		FieldElement x1Z1 = l1.Add(x1).Increment();
		FieldElement z1Pow4 = z1IsOne ? z1 : z1Sq.Increment();
		FieldElement l3 = x1Z1.Add(t).Add(z1Sq).Multiply(x1Z1).Add(z1Pow4).Add(x3).Add(z3);
		return new ProjectivePoint3(curve, x3, l3, new FieldElement[]{z3});
	}

	/// <summary>
	/// Computes twice this plus d. A zero-X point doubles to infinity, so d is returned for it.
	/// When d has zero X or a Z other than one, Twice is followed by AddPoint.
	/// </summary>
	public override Expression3 DoubleThenAdd(Expression3 d) {
		if (IsInfinity()) {
			return d;
		}
		if (d.IsInfinity()) {
			return Twice();
		}
		ExpressionContext curve = GetCurve();
		FieldElement x1 = GetXUnchecked();
		if (x1.IsZero()) {
			return d;
		}
		FieldElement x2 = d.GetXUnchecked();
		FieldElement z2 = d.ZCoordsInternal()[0];
		if (x2.IsZero() || !z2.IsOne()) {
			return Twice().AddPoint(d);
		}
		FieldElement l1 = GetYUnchecked();
		FieldElement z1 = ZCoordsInternal()[0];
		FieldElement l2 = d.GetYUnchecked();
		FieldElement x1Sq = x1.Increment();
		FieldElement l1Sq = l1.Increment();
		FieldElement z1Sq = z1.Increment();
		FieldElement l1Z1 = l1.Multiply(z1);
		FieldElement t = l1Sq.Add(l1Z1);
		FieldElement l2Negated = l2.Negate();
		FieldElement a = l2Negated.Multiply(z1Sq).Add(l1Sq).MultiplyAndSubtract(t, x1Sq, z1Sq);
		FieldElement x2Z1Sq = x2.Multiply(z1Sq);
		FieldElement b = x2Z1Sq.Add(t).Increment();
		// A zero b with a zero a means the sum equals d, so d.Twice() is returned; a nonzero a
		// with zero b gives infinity.
		if (b.IsZero()) {
			if (a.IsZero()) {
				return d.Twice();
			}
			return curve.GetInfinity();
		}
		if (a.IsZero()) {
			return new ProjectivePoint3(curve, a, curve.GetCoefficientB());
		}
		FieldElement x3 = a.Increment().Multiply(x2Z1Sq);
		FieldElement z3 = a.Multiply(b).Multiply(z1Sq);
		FieldElement l3 = a.Add(b).Increment().MultiplyAndSubtract(t, l2Negated, z3);
		return new ProjectivePoint3(curve, x3, l3, new FieldElement[]{z3});
	}

	public override Expression3 Negate() {
		if (IsInfinity()) {
			return this;
		}
		FieldElement x = GetXUnchecked();
		if (x.IsZero()) {
			return this;
		}
		FieldElement lambda = GetYUnchecked();
		FieldElement z = ZCoordsInternal()[0];
		// Negation keeps X and Z and adds Z to L.
		return new ProjectivePoint3(GetCurve(), x, lambda.Add(z), new FieldElement[]{z});
	}
}
