/// <summary>
/// Implements point addition and doubling for points stored as x, y and a single z value, where
/// AddPoint scales each point's x by the other point's z squared and its y by the other's z cubed
/// before combining them. Every arithmetic step runs on raw limb arrays through FieldArithmetic5
/// and ArrayUtil, reusing a few scratch buffers. The results are wrapped in fresh SpaceWrapper
/// values for a new point, and the receiver is not modified. Infinity and zero-y inputs are handled
/// before any arithmetic. AddPoint hands off to Twice when both h and r come out zero, and
/// DoubleThenAdd and TwicePlusSelf are built as Twice followed by AddPoint.
/// </summary>
internal sealed class BinaryCurvePoint2 : BoundedTransform
{
    internal BinaryCurvePoint2(ExpressionContext curve, FieldElement x, FieldElement y)
        : base(curve, x, y) {}

    internal BinaryCurvePoint2(ExpressionContext curve, FieldElement x, FieldElement y, FieldElement[] zs)
        : base(curve, x, y, zs) {}

    protected override Expression3 DoublePoint()
    {
        return new BinaryCurvePoint2(null, GetAffineX(), GetAffineY());
    }

    public override Expression3 AddPoint(Expression3 other)
    {
        if (IsInfinity())
            return other;
        if (other.IsInfinity())
            return this;
        // Reference equality only catches the same object; equal points held in different objects
        // reach Twice later, through the zero h and zero r check.
        if (ReferenceEquals(this, other))
            return Twice();
        var curve = GetCurve();
        SpaceWrapper x1 = (SpaceWrapper)GetXUnchecked();
        SpaceWrapper y1 = (SpaceWrapper)GetYUnchecked();
        SpaceWrapper x2 = (SpaceWrapper)other.GetXUnchecked();
        SpaceWrapper y2 = (SpaceWrapper)other.GetYUnchecked();

        // Only the first entry of each point's z array is used.
        var z1 = (SpaceWrapper)ZCoordsInternal()[0];
        var z2 = (SpaceWrapper)other.ZCoordsInternal()[0];

        var wide = ArrayUtil.CreateWide();

        var t2 = ArrayUtil.Create();
        var t3 = ArrayUtil.Create();
        var t4 = ArrayUtil.Create();

        // When z1 is one, the other point's x and y need no scaling, so their limbs are used
        // directly and a square plus three multiplications are skipped; u2 and s2 then alias that
        // point's own arrays, which are only read.
        var z1IsOne = z1.IsOne();
        uint[] u2, s2;
        if (z1IsOne)
        {
            u2 = x2.Limbs;
            s2 = y2.Limbs;
        }
        else
        {
            // Otherwise s2 becomes z1 squared and u2 becomes x2 times that; s2 is then raised to
            // z1 cubed and multiplied by y2, all inside the scratch buffers t3 and t2.
            s2 = t3;
            FieldArithmetic5.Square(z1.Limbs, s2);
            u2 = t2;
            FieldArithmetic5.Multiply(s2, x2.Limbs, u2);
            FieldArithmetic5.Multiply(s2, z1.Limbs, s2);
            FieldArithmetic5.Multiply(s2, y2.Limbs, s2);
        }

        var z2IsOne = z2.IsOne();
        uint[] u1, s1;
        if (z2IsOne)
        {
            u1 = x1.Limbs;
            s1 = y1.Limbs;
        }
        else
        {
            s1 = t4;
            FieldArithmetic5.Square(z2.Limbs, s1);
            // u1 borrows the wide buffer; this depends on u1 being last read when v is formed,
            // because wide is overwritten later by the s1·g product.
            u1 = wide;
            FieldArithmetic5.Multiply(s1, x1.Limbs, u1);
            FieldArithmetic5.Multiply(s1, z2.Limbs, s1);
            FieldArithmetic5.Multiply(s1, y1.Limbs, s1);
        }

        var h = ArrayUtil.Create();
        FieldArithmetic5.ReduceCarry(u1, u2, h);

        // r takes over t2, whose u2 contents were already consumed when h was formed.
        var r = t2;
        FieldArithmetic5.ReduceCarry(s1, s2, r);

        // Zero h with zero r hands the work to Twice, and zero h alone returns the curve's
        // infinity point, so z3, which starts from h, is never built from a zero h.
        if (ArrayUtil.IsZero(h))
        {
            if (ArrayUtil.IsZero(r))
                return Twice();
            return curve.GetInfinity();
        }

        // hSquared reuses t3, which is free once s2 has gone into r; v then overwrites the same
        // buffer in place, so g must be taken from hSquared first.
        var hSquared = t3;
        FieldArithmetic5.Square(h, hSquared);

        var g = ArrayUtil.Create();
        FieldArithmetic5.Multiply(hSquared, h, g);
        var v = t3;
        FieldArithmetic5.Multiply(hSquared, u1, v);
        FieldArithmetic5.NegateIfZero(g, g);

        ArrayUtil.Multiply(s1, g, wide);
        FieldArithmetic5.SetSmall(ArrayUtil.AddBothTo(v, v, g), g);

        // x3 is written into t4; when z2 was not one, t4 held s1, which has already gone into the
        // wide product.
        var x3 = new SpaceWrapper(t4);
        FieldArithmetic5.Square(r, x3.Limbs);

        FieldArithmetic5.ReduceCarry(x3.Limbs, g, x3.Limbs);

        var y3 = new SpaceWrapper(g);
        FieldArithmetic5.ReduceCarry(v, x3.Limbs, y3.Limbs);
        FieldArithmetic5.AddWide(y3.Limbs, r, wide);
        FieldArithmetic5.Reduce(wide, y3.Limbs);

        // z3 starts from h and picks up z1 and z2 only when they are not one, since multiplying by
        // one would leave it unchanged.
        var z3 = new SpaceWrapper(h);
        if (!z1IsOne)
        {
            FieldArithmetic5.Multiply(z3.Limbs, z1.Limbs, z3.Limbs);
        }
        if (!z2IsOne)
        {
            FieldArithmetic5.Multiply(z3.Limbs, z2.Limbs, z3.Limbs);
        }
        return new BinaryCurvePoint2(curve, x3, y3, new FieldElement[] { z3 });
    }

    public override Expression3 Twice()
    {
        if (IsInfinity())
            return this;

        ExpressionContext curve = GetCurve();
        var y1 = (SpaceWrapper)GetYUnchecked();
        // A zero y gives infinity directly; z3 below is twice y1 times z1, so it would otherwise
        // come out zero.
        if (y1.IsZero())
        {
            return curve.GetInfinity();
        }

        var x1 = (SpaceWrapper)GetXUnchecked();
        var z1 = (SpaceWrapper)ZCoordsInternal()[0];

        var y1Squared = ArrayUtil.Create();
        FieldArithmetic5.Square(y1.Limbs, y1Squared);
        var t = ArrayUtil.Create();
        FieldArithmetic5.Square(y1Squared, t);
        var m = ArrayUtil.Create();
        FieldArithmetic5.Square(x1.Limbs, m);

        FieldArithmetic5.SetSmall(ArrayUtil.AddBothTo(m, m, m), m);

        var s = y1Squared;
        FieldArithmetic5.Multiply(y1Squared, x1.Limbs, s);
        // Shifting up by 2 bits multiplies s by 4, and the shift by 3 below multiplies t by 8;
        // SetSmall is given each shift's returned value.
        FieldArithmetic5.SetSmall(ArrayFactory.ShiftUpBits(6, s, 2, 0u), s);

        var t1 = ArrayUtil.Create();
        FieldArithmetic5.SetSmall(ArrayFactory.ShiftUpBitsInto(6, t, 3, 0u, t1), t1);

        // x3 reuses t's buffer, which holds the fourth power of y1 until t1 has been formed from
        // it, so t1 must be computed before this line.
        var x3 = new SpaceWrapper(t);
        FieldArithmetic5.Square(m, x3.Limbs);
        FieldArithmetic5.ReduceCarry(x3.Limbs, s, x3.Limbs);
        FieldArithmetic5.ReduceCarry(x3.Limbs, s, x3.Limbs);

        // y3 is built inside s's buffer, so s is read as the first operand before being
        // overwritten, and x3 must already be final.
        var y3 = new SpaceWrapper(s);
        FieldArithmetic5.ReduceCarry(s, x3.Limbs, y3.Limbs);
        FieldArithmetic5.Multiply(y3.Limbs, m, y3.Limbs);
        FieldArithmetic5.ReduceCarry(y3.Limbs, t1, y3.Limbs);

        // z3 reuses m's buffer only after m's last use in the y3 multiplication.
        var z3 = new SpaceWrapper(m);
        FieldArithmetic5.Double(y1.Limbs, z3.Limbs);
        if (!z1.IsOne())
        {
            FieldArithmetic5.Multiply(z3.Limbs, z1.Limbs, z3.Limbs);
        }

        return new BinaryCurvePoint2(curve, x3, y3, new FieldElement[] { z3 });
    }

    public override Expression3 DoubleThenAdd(Expression3 other)
    {
        // Adding a point to its own double goes to TwicePlusSelf before any infinity checks.
        if (ReferenceEquals(this, other))
            return TwicePlusSelf();
        if (IsInfinity())
            return other;
        if (other.IsInfinity())
            return Twice();
        // With zero y, Twice returns infinity, and infinity plus other is other, so the doubling
        // is skipped.
        if (GetYUnchecked().IsZero())
            return other;

        return Twice().AddPoint(other);
    }

    public override Expression3 TwicePlusSelf()
    {
        // For infinity or zero y, Twice yields infinity, and adding this back gives this.
        if (IsInfinity() || GetYUnchecked().IsZero())
            return this;

        return Twice().AddPoint(this);
    }

    public override Expression3 Negate()
    {
        if (IsInfinity())
            return this;
        return new BinaryCurvePoint2(GetCurve(), GetXUnchecked(), GetYUnchecked().Square(), ZCoordsInternal());
    }
}
