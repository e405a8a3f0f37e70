internal sealed partial class CurvePoint4 : CurvePointBase {
    /// <summary>
    /// Rebuilds the point from the values of brqv() and brqw() only, passing null for the curve and
    /// no z array.
    /// </summary>
    protected override IPoint Copy() {
        return new CurvePoint4(null, brqv(), brqw());
    }
    /// <summary>
    /// Combines two points in projective form: each side's x and y are scaled by powers of the
    /// other side's z, a step skipped when that z is one, and the differences h and r then decide
    /// the case.
    /// </summary>
    public override IPoint Multiply(IPoint other) {
        // If either operand reports brre(), the other is returned unchanged.
        if (brre())return other;
        if (other.brre())return this;
        // The same reference would make both h and r zero, so the Square path is taken directly.
        if (this == other)return Square();
        // Further on, a zero h with a zero r means the points coincide and Square is used; a zero
        // h alone returns the curve's ltx() result.
        FieldContext curve = brqt();FieldElement5 x1 = (FieldElement5)brqz(), y1 = (FieldElement5)brra(), x2 = (FieldElement5)other.brqz(), y2 = (FieldElement5)other.brra();FieldElement2 z1Element = brrb()[0], z2Element = other.brrb()[0];FieldElement5 z1 = (FieldElement5)z1Element, z2 = (FieldElement5)z2Element;uint[] extended = ArrayOps3.qjg(), t2 = ArrayOps3.qjf(), t3 = ArrayOps3.qjf(), t4 = ArrayOps3.qjf();bool z1IsOne = z1.llg();uint[] u2, s2;if (z1IsOne) {
            u2 = x2.niz;s2 = y2.niz;
        } else {
            s2 = t3;ArrayOps2.byqw(z1.niz, s2);u2 = t2;ArrayOps2.byqu(s2, x2.niz, u2);ArrayOps2.byqu(s2, z1.niz, s2);ArrayOps2.byqu(s2, y2.niz, s2);
        }bool z2IsOne = z2.llg();uint[] u1, s1;if (z2IsOne) {
            u1 = x1.niz;s1 = y1.niz;
        } else {
            s1 = t4;ArrayOps2.byqw(z2.niz, s1);u1 = extended;ArrayOps2.byqu(s1, x1.niz, u1);ArrayOps2.byqu(s1, z2.niz, s1);ArrayOps2.byqu(s1, y1.niz, s1);
        }uint[] h = ArrayOps3.qjf();ArrayOps2.byqw(u1, u2, h);uint[] r = t2;ArrayOps2.byqw(s1, s2, r);if (ArrayOps3.qjg(h))return ArrayOps3.qjg(r) ? Square() : curve.ltx();uint[] hSquared = t3;ArrayOps2.byqw(h, hSquared);uint[] g = ArrayOps3.qjf();ArrayOps2.byqu(hSquared, h, g);uint[] v = t3;ArrayOps2.byqu(hSquared, u1, v);ArrayOps2.byqu(g, g);ArrayOps3.qji(s1, g, extended);ArrayOps2.byqs(ArrayOps3.qjg(v, v, g), g);FieldElement5 x3 = new FieldElement5(t4);ArrayOps2.byqw(r, x3.niz);ArrayOps2.byqw(x3.niz, g, x3.niz);FieldElement5 y3 = new FieldElement5(g);ArrayOps2.byqw(v, x3.niz, y3.niz);ArrayOps2.byqv(y3.niz, r, extended);ArrayOps2.byqv(extended, y3.niz);FieldElement5 z3 = new FieldElement5(h);if (!z1IsOne) {
            // z3 starts as h and is multiplied by each z that is not one, so two unit z values
            // leave z3 equal to h.
            ArrayOps2.byqu(z3.niz, z1.niz, z3.niz);
        }if (!z2IsOne) {
            ArrayOps2.byqu(z3.niz, z2.niz, z3.niz);
        }return new CurvePoint4(curve, x3, y3, new FieldElement2[] { z3 }, brrf());
    }
    /// <summary>
    /// Handles the case that Multiply uses for equal points; a brre() point comes back as is, and
    /// one whose y reports llf() yields the curve's ltx() result.
    /// </summary>
    public override IPoint Square() {
        if (brre())return this;
        FieldContext curve = brqt();FieldElement5 y1 = (FieldElement5)brra();if (y1.llf())return curve.ltx();FieldElement5 x1 = (FieldElement5)brqz(), z1 = (FieldElement5)brrb()[0];uint[] y1Squared = ArrayOps3.qjf();ArrayOps2.byqw(y1.niz, y1Squared);uint[] t = ArrayOps3.qjf();ArrayOps2.byqw(y1Squared, t);uint[] m = ArrayOps3.qjf();ArrayOps2.byqw(x1.niz, m);ArrayOps2.byqs(ArrayOps3.qjg(m, m, m), m);uint[] s = y1Squared;ArrayOps2.byqu(y1Squared, x1.niz, s);ArrayOps2.byqs(ShiftOps.ypu(6, s, 2, 0U), s);uint[] t8 = ArrayOps3.qjf();ArrayOps2.byqs(ShiftOps.yps(6, t, 3, 0U, t8), t8);FieldElement5 x3 = new FieldElement5(t);ArrayOps2.byqw(m, x3.niz);ArrayOps2.byqw(x3.niz, s, x3.niz);ArrayOps2.byqw(x3.niz, s, x3.niz);FieldElement5 y3 = new FieldElement5(s);ArrayOps2.byqw(s, x3.niz, y3.niz);ArrayOps2.byqu(y3.niz, m, y3.niz);ArrayOps2.byqw(y3.niz, t8, y3.niz);FieldElement5 z3 = new FieldElement5(m);ArrayOps2.byqx(y1.niz, z3.niz);if (!z1.llg()) {
            // z3 comes from y1 alone via byqx and is then multiplied by z1 unless z1 is one.
            ArrayOps2.byqu(z3.niz, z1.niz, z3.niz);
        }return new CurvePoint4(curve, x3, y3, new FieldElement2[] { z3 }, brrf());
    }
    /// <summary>
    /// Yields Square().Multiply(other); identical operands go to Reduce instead, and the brre() and
    /// llf() checks return early.
    /// </summary>
    public override IPoint Divide(IPoint other) {
        if (this == other)return Reduce();
        if (brre())return other;
        if (other.brre())return Square();
        if (brra().llf())return other;
        return Square().Multiply(other);
    }
    /// <summary>
    /// Yields Square().Multiply(this), so the point is combined with itself three times; brre() or
    /// llf() points come back unchanged.
    /// </summary>
    public override IPoint Reduce() {
        if (brre() || brra().llf())return this;return Square().Multiply(this);
    }
    /// <summary>
    /// Keeps x, z and the brrf() value, replacing only y with brra().lln().
    /// </summary>
    public override IPoint Negate() {
        if (brre())return this;return new CurvePoint4(brqt(), brqz(), brra().lln(), brrb(), brrf());
    }
}
