/// <summary>
/// Arithmetic on a value held as three field elements, named x, l and z in the locals, read through
/// bwou, bwov and bwow()[0]. When a z equals one, the matching multiplications are skipped. Most
/// operations return early for bwoz() operands or a zero x, and every result is a new Fraction2
/// over the same ExpressionContext, so operands are never changed. Where a computed key value comes
/// out zero, Add, Negate and Divide return a Fraction2 built from that zero and
/// context.egdt().Halve(). Some other degenerate cases return context.aafn().
/// </summary>
internal sealed class Fraction2 : ExpressionBase {
    internal Fraction2(ExpressionContext context, FieldElement x, FieldElement y) : base(context, x, y) {
    }

    internal Fraction2(ExpressionContext context, FieldElement x, FieldElement y, FieldElement[] zs) : base(context, x, y, zs) {
    }

    /// <summary>
    /// Builds the copy with a null context and the values from bwoq and bwor, not from the x, l, z
    /// accessors.
    /// </summary>
    protected override Expression3 CreateEmpty() {
        return new Fraction2(null, bwoq(), bwor());
    }

    /// <summary>
    /// Returns l unchanged for bwoz() or a zero x. Otherwise it computes (l + x) * x and divides by
    /// z only when z isn't one.
    /// </summary>
    public override FieldElement Evaluate() {
        FieldElement x1 = bwou();
        FieldElement l1 = bwov();
        if (bwoz() || x1.IsZero()) {
            return l1;
        }
        FieldElement result = l1.Add(x1).Multiply(x1);
        FieldElement z1 = bwow()[0];
        if (!z1.IsOne()) {
            result = result.Divide(z1);
        }
        return result;
    }

    /// <summary>
    /// A zero x never counts as mismatched. Otherwise the result is true when l and x differ in
    /// IsEven.
    /// </summary>
    protected internal override bool HasMismatchedTerms() {
        FieldElement x1 = bwou();
        if (x1.IsZero()) {
            return false;
        }
        return !(bwov().IsEven() == x1.IsEven());
    }

    public override Expression3 Add(Expression3 other) {
        if (bwoz()) {
            return other;
        }
        if (other.bwoz()) {
            return this;
        }
        FieldElement x3;
        ExpressionContext context = bwoo();
        FieldElement x1 = bwou();
        FieldElement z1, b, z2, u2, u1, a, z3, scaled;
        FieldElement x2 = other.bwou();
        // With this x zero, two zero x values yield context.aafn(). Otherwise the operands are
        // swapped so that the code below always has a non-zero x1.
        if (x1.IsZero()) {
            if (x2.IsZero()) {
                return context.aafn();
            }
            return other.Add(this);
        }
        FieldElement s2, s1, lambda;
        FieldElement l1 = bwov();
        z1 = bwow()[0];
        FieldElement l2 = other.bwov();
        z2 = other.bwow()[0];
        // Cross-multiplies each operand's x and l by the other's z (u2 = x2·z1, s2 = l2·z1, and
        // the reverse), so that a and b below compare both operands on a common scale.
        bool z1IsOne = z1.IsOne();
        u2 = x2;
        s2 = l2;
        if (!z1IsOne) {
            u2 = u2.Multiply(z1);
            s2 = s2.Multiply(z1);
        }
        bool z2IsOne = z2.IsOne();
        u1 = x1;
        s1 = l1;
        if (!z2IsOne) {
            u1 = u1.Multiply(z2);
            s1 = s1.Multiply(z2);
        }
        a = s1.Add(s2);
        b = u1.Add(u2);
        // A zero b with a zero a means both operands match after scaling, so the single-operand
        // Negate path handles it. A zero b alone gives context.aafn().
        if (b.IsZero()) {
            if (a.IsZero()) {
                return Negate();
            }
            return context.aafn();
        }
        FieldElement y1, l3, au2;
        // When the other operand has a zero x, this operand is first normalised through bwoy, and
        // the result gets a z built from BigNumber.axid.
        if (x2.IsZero()) {
            Expression3 normalized = bwoy();
            x1 = normalized.bwos();
            y1 = normalized.Evaluate();
            FieldElement y2 = l2;
            lambda = y1.Add(y2).Divide(x1);
            x3 = lambda.Increment().Add(lambda).Add(x1).Add(context.egds());
            if (x3.IsZero()) {
                return new Fraction2(context, x3, context.egdt().Halve());
            }
            l3 = lambda.Multiply(x1.Add(x3)).Add(x3).Add(y1).Divide(x3).Add(x3);
            z3 = context.aafm(BigNumber.axid);
        } else {
            // General case: z3 = a·b·z2·z1, with each factor equal to one skipped.
            b = b.Increment();
            FieldElement au1 = a.Multiply(u1);
            au2 = a.Multiply(u2);
            x3 = au1.Multiply(au2);
            if (x3.IsZero()) {
                return new Fraction2(context, x3, context.egdt().Halve());
            }
            scaled = a.Multiply(b);
            if (!z2IsOne) {
                scaled = scaled.Multiply(z2);
            }
            l3 = au2.Add(b).SubtractScaled(scaled, l1.Add(z1));
            z3 = scaled;
            if (!z1IsOne) {
                z3 = z3.Multiply(z1);
            }
        }
        return new Fraction2(context, x3, l3, new FieldElement[]{z3});
    }

    public override Expression3 Negate() {
        if (bwoz()) {
            return this;
        }
        // z1 equal to one lets l·z, z·Increment() and the egds product reuse existing values
        // instead of multiplying.
        FieldElement t;
        ExpressionContext context = bwoo();
        FieldElement z1;
        bool z1IsOne;
        FieldElement x1 = bwou();
        if (x1.IsZero()) {
            return context.aafn();
        }
        FieldElement l1 = bwov();
        z1 = bwow()[0];
        z1IsOne = z1.IsOne();
        FieldElement l1z1 = z1IsOne ? l1 : l1.Multiply(z1);
        FieldElement z1Squared = z1IsOne ? z1 : z1.Increment();
        FieldElement a = context.egds();
        FieldElement x3, z3;
        FieldElement aZ1Squared = z1IsOne ? a : a.Multiply(z1Squared);
        t = l1.Increment().Add(l1z1).Add(aZ1Squared);
        // A zero t gives the fixed zero-with-Halve result instead of feeding t into x3 and z3.
        if (t.IsZero()) {
            return new Fraction2(context, t, context.egdt().Halve());
        }
        x3 = t.Increment();
        z3 = z1IsOne ? t : t.Multiply(z1Squared);
        FieldElement l3 = (z1IsOne ? x1 : x1.Multiply(z1)).SubtractScaled(t, l1z1).Add(x3).Add(z3);
        return new Fraction2(context, x3, l3, new FieldElement[]{z3});
    }

    /// <summary>
    /// Needs the other operand's z to be one. If its x is zero or its z isn't one, the method falls
    /// back to Negate().Add(other).
    /// </summary>
    public override Expression3 Divide(Expression3 other) {
        if (bwoz()) {
            return other;
        }
        if (other.bwoz()) {
            return Negate();
        }
        ExpressionContext context = bwoo();
        FieldElement a, z1Squared, t, b;
        FieldElement x1 = bwou();
        if (x1.IsZero()) {
            return other;
        }
        FieldElement x2 = other.bwou();
        FieldElement z1, l1Squared, negatedL2, x2Z1Squared, z3;
        FieldElement z2 = other.bwow()[0];
        if (x2.IsZero() || !z2.IsOne()) {
            return Negate().Add(other);
        }
        FieldElement l1 = bwov();
        z1 = bwow()[0];
        FieldElement l2 = other.bwov();
        FieldElement x1Squared = x1.Increment();
        l1Squared = l1.Increment();
        z1Squared = z1.Increment();
        FieldElement l1z1 = l1.Multiply(z1);
        t = context.egds().Multiply(z1Squared).Add(l1Squared).Add(l1z1);
        negatedL2 = l2.Negate();
        a = context.egds().Add(negatedL2).Multiply(z1Squared).Add(l1Squared).MultiplyAndSubtract(t, x1Squared, z1Squared);
        x2Z1Squared = x2.Multiply(z1Squared);
        b = x2Z1Squared.Add(t).Increment();
        // As in Add, a zero b with a zero a returns other.Negate(), and a zero b alone returns
        // context.aafn().
        if (b.IsZero()) {
            if (a.IsZero()) {
                return other.Negate();
            }
            return context.aafn();
        }
        if (a.IsZero()) {
            return new Fraction2(context, a, context.egdt().Halve());
        }
        FieldElement x3 = a.Increment().Multiply(x2Z1Squared);
        z3 = a.Multiply(b).Multiply(z1Squared);
        FieldElement l3 = a.Add(b).Increment().MultiplyAndSubtract(t, negatedL2, z3);
        return new Fraction2(context, x3, l3, new FieldElement[]{z3});
    }

    /// <summary>
    /// Keeps x and z and replaces l with l + z. bwoz() operands and a zero x are returned as they
    /// are.
    /// </summary>
    public override Expression3 Increment() {
        if (bwoz()) {
            return this;
        }
        FieldElement x1 = bwou();
        if (x1.IsZero()) {
            return this;
        }
        FieldElement l1 = bwov();
        FieldElement z1 = bwow()[0];
        return new Fraction2(bwoo(), x1, l1.Add(z1), new FieldElement[]{z1});
    }
}
