/*
 * Point on a curve over a binary field, stored as x, l and a single z coordinate, with its group
 * operations written out on word arrays through PolynomialMath. Multiply combines two points, Next
 * works on one point, Compose combines Next of this point with another point whose z passes aecv,
 * and Negate keeps x and z and replaces l. Each operation first returns early for IsEmpty operands
 * and for points whose x passes aecw, then builds a new point in the same context. Scratch arrays
 * from ArrayCopier.ekde become the storage of the result's coordinates, so the order in which they
 * are overwritten matters.
 */
#pragma warning disable CS1591

internal sealed class BinaryCurvePoint : BaseRatio
{
    internal BinaryCurvePoint(CurveContext context, FieldElement x, FieldElement y)
        : base(context, x, y)
    {
    }

    internal BinaryCurvePoint(CurveContext context, FieldElement x, FieldElement y, FieldElement[] zs)
        : base(context, x, y, zs)
    {
    }

    protected override Operand ReduceToBase()
    {
        // Builds a context-free point from the checked first and second values, with no z array.
        return new BinaryCurvePoint(null, GetFirstChecked(), GetSecondChecked());
    }

    public override FieldElement GetSecondRaw
    {
        get
        {
            // For an empty point, or one whose x passes aecw, l is returned as is; otherwise the
            // value is l.aecy(x).aeda(x), divided out by z through aecu unless z passes aecv.
            FieldElement x = PeekFirst();
            FieldElement l = PeekSecond();
            if (IsEmpty() || x.aecw())
                return l;

            FieldElement y = l.aecy(x).aeda(x);
            FieldElement z = PeekElements()[0];
            if (!z.aecv())
                y = y.aecu(z);

            return y;
        }
    }

    protected internal override bool IsZero
    {
        get
        {
            // False when x passes aecw; otherwise true exactly when aecx differs between l and x.
            FieldElement x = PeekFirst();
            if (x.aecw())
                return false;

            return PeekSecond().aecx() != x.aecx();
        }
    }

    public override Operand Multiply(Operand other)
    {
        if (IsEmpty())
            return other;
        if (other.IsEmpty())
            return this;

        CurveContext context = GetContext();
        BinaryFieldElement2 x1 = (BinaryFieldElement2)PeekFirst();
        BinaryFieldElement2 x2 = (BinaryFieldElement2)other.PeekFirst();
        // When this point's x passes aecw, the work goes to the other point, or to the context's
        // abhl if both do, so the general path below can assume x1 does not.
        if (x1.aecw())
        {
            if (x2.aecw())
                return context.abhl();

            return other.Multiply(this);
        }

        BinaryFieldElement2 l1 = (BinaryFieldElement2)PeekSecond();
        BinaryFieldElement2 z1 = (BinaryFieldElement2)PeekElements()[0];
        BinaryFieldElement2 l2 = (BinaryFieldElement2)other.PeekSecond();
        BinaryFieldElement2 z2 = (BinaryFieldElement2)other.PeekElements()[0];

        // Four fresh scratch arrays; later they become the storage of x3, z3 and l3, so they are
        // not shared with any other point.
        ulong[] t1 = ArrayCopier.ekde();
        ulong[] t2 = ArrayCopier.ekde();
        ulong[] t3 = ArrayCopier.ekde();
        ulong[] t4 = ArrayCopier.ekde();

        // z1Pre is skipped (null) when z1 passes aecv, and the other point's x and l are then used
        // directly instead of being combined with it; z2Pre below works the same way for this
        // point's values.
        ulong[] z1Pre = z1.aecv() ? null : PolynomialMath.crzt(z1.bdna);
        ulong[] u2, s2;
        if (z1Pre == null)
        {
            u2 = x2.bdna;
            s2 = l2.bdna;
        }
        else
        {
            u2 = t2;
            PolynomialMath.crzz(x2.bdna, z1Pre, u2);
            s2 = t4;
            PolynomialMath.crzz(l2.bdna, z1Pre, s2);
        }

        ulong[] z2Pre = z2.aecv() ? null : PolynomialMath.crzt(z2.bdna);
        ulong[] u1, s1;
        if (z2Pre == null)
        {
            u1 = x1.bdna;
            s1 = l1.bdna;
        }
        else
        {
            u1 = t1;
            PolynomialMath.crzz(x1.bdna, z2Pre, u1);
            s1 = t3;
            PolynomialMath.crzz(l1.bdna, z2Pre, s1);
        }

        // b comes from the two l-values and a from the two x-values, after each was brought over
        // the other point's z.
        ulong[] b = t3;
        PolynomialMath.crzt(s1, s2, b);
        ulong[] a = t4;
        PolynomialMath.crzt(u1, u2, a);

        // An a that tests empty means the x-values agree: if b does too, the result is Next() of
        // this point, otherwise the context's abhl.
        if (ArrayCopier.ekdf(a))
        {
            if (ArrayCopier.ekdf(b))
                return Next();

            return context.abhl();
        }

        BinaryFieldElement2 x3, l3, z3;
        // When x2 passes aecw, this point is normalized first and the result is built with
        // field-element calls; z3 then comes from context.abhj(BigNumber.eufq).
        if (x2.aecw())
        {
            Operand normalized = Normalize();
            x1 = (BinaryFieldElement2)normalized.GetFirstRaw();
            FieldElement y1 = normalized.GetSecondRaw;
            FieldElement lambda = y1.aecy(l2).aecu(x1);
            x3 = (BinaryFieldElement2)lambda.aede().aecy(lambda).aecy(x1).aedc();
            // An x3 that passes aecw yields a point with second value CurveConstants.abtb and no
            // z.
            if (x3.aecw())
                return new BinaryCurvePoint(context, x3, CurveConstants.abtb);

            l3 = (BinaryFieldElement2)lambda.aeda(x1.aecy(x3)).aecy(x3).aecy(y1).aecu(x3).aecy(x3);
            z3 = (BinaryFieldElement2)context.abhj(BigNumber.eufq);
        }
        else
        {
            // When z2Pre is set, u1 already lives in t1 and u2 in t2, so the next two calls write
            // their results over their own inputs.
            PolynomialMath.crzz(a, a);
            ulong[] bScale = PolynomialMath.crzt(b);
            ulong[] u1Scaled = t1;
            ulong[] u2Scaled = t2;
            PolynomialMath.crzz(u1, bScale, u1Scaled);
            PolynomialMath.crzz(u2, bScale, u2Scaled);

            // x3 takes over t1 as its storage and is filled from u1Scaled and u2Scaled by crzw.
            x3 = new BinaryFieldElement2(t1);
            PolynomialMath.crzw(u1Scaled, u2Scaled, x3.bdna);
            if (x3.aecw())
                return new BinaryCurvePoint(context, x3, CurveConstants.abtb);

            z3 = new BinaryFieldElement2(t3);
            PolynomialMath.crzz(a, bScale, z3.bdna);
            // z2Pre is folded into z3 before l3 uses it, while z1Pre is folded in only at the end,
            // after l3 is done.
            if (z2Pre != null)
                PolynomialMath.crzz(z3.bdna, z2Pre, z3.bdna);

            // ext is a wider accumulator; two products go into it through t4, and crzx then writes
            // the sum into l3's storage, which is t4 itself.
            ulong[] ext = ArrayCopier.ekdf();
            PolynomialMath.crzt(u2Scaled, a, t4);
            PolynomialMath.csab(t4, ext);
            PolynomialMath.crzt(l1.bdna, z1.bdna, t4);
            PolynomialMath.crzx(t4, z3.bdna, ext);

            l3 = new BinaryFieldElement2(t4);
            PolynomialMath.crzx(ext, l3.bdna);
            if (z1Pre != null)
                PolynomialMath.crzz(z3.bdna, z1Pre, z3.bdna);
        }

        return new BinaryCurvePoint(context, x3, l3, new FieldElement[] { z3 });
    }

    public override Operand Next()
    {
        // An empty point is returned unchanged; one whose x passes aecw gives the context's abhl.
        if (IsEmpty())
            return this;

        CurveContext context = GetContext();
        BinaryFieldElement2 x1 = (BinaryFieldElement2)PeekFirst();
        if (x1.aecw())
            return context.abhl();

        BinaryFieldElement2 l1 = (BinaryFieldElement2)PeekSecond();
        BinaryFieldElement2 z1 = (BinaryFieldElement2)PeekElements()[0];

        ulong[] t1 = ArrayCopier.ekde();
        ulong[] t2 = ArrayCopier.ekde();

        // As in Multiply, z1Pre is skipped when z1 passes aecv, and then l1 and z1 serve directly
        // as l1z1 and z1Sq.
        ulong[] z1Pre = z1.aecv() ? null : PolynomialMath.crzt(z1.bdna);
        ulong[] l1z1, z1Sq;
        if (z1Pre == null)
        {
            l1z1 = l1.bdna;
            z1Sq = z1.bdna;
        }
        else
        {
            l1z1 = t1;
            PolynomialMath.crzz(l1.bdna, z1Pre, l1z1);
            z1Sq = t2;
            PolynomialMath.crzz(z1.bdna, z1Sq);
        }

        ulong[] t = ArrayCopier.ekde();
        PolynomialMath.crzz(l1.bdna, t);
        PolynomialMath.crzu(l1z1, z1Sq, t);
        // A t that tests empty gives a point with x = t and the constant second value abtb.
        if (ArrayCopier.ekdf(t))
            return new BinaryCurvePoint(context, new BinaryFieldElement2(t), CurveConstants.abtb);

        ulong[] ext = ArrayCopier.ekdf();
        PolynomialMath.crzx(t, l1z1, ext);

        // t1 can be reused for x3 only because l1z1, which may live in t1, was already accumulated
        // into ext above.
        BinaryFieldElement2 x3 = new BinaryFieldElement2(t1);
        PolynomialMath.crzz(t, x3.bdna);

        // z3 takes over t itself; with z1Pre set it is then combined with z1Sq.
        BinaryFieldElement2 z3 = new BinaryFieldElement2(t);
        if (z1Pre != null)
            PolynomialMath.crzw(z3.bdna, z1Sq, z3.bdna);

        ulong[] x1z1;
        if (z1Pre == null)
        {
            x1z1 = x1.bdna;
        }
        else
        {
            // t2 is reused for x1z1 only after z1Sq, which also lives in t2, has been consumed for
            // z3.
            x1z1 = t2;
            PolynomialMath.crzz(x1.bdna, z1Pre, x1z1);
        }

        // x1z1 is added into ext, ext is written to t2, and x3 and z3 are folded in with crzu; t2
        // then becomes l3.
        PolynomialMath.csaa(x1z1, ext);
        PolynomialMath.crzx(ext, t2);
        PolynomialMath.crzu(x3.bdna, z3.bdna, t2);

        BinaryFieldElement2 l3 = new BinaryFieldElement2(t2);
        return new BinaryCurvePoint(context, x3, l3, new FieldElement[] { z3 });
    }

    public override Operand Compose(Operand other)
    {
        // An empty this gives other; an empty other gives Next() of this point.
        if (IsEmpty())
            return other;
        if (other.IsEmpty())
            return Next();

        CurveContext context = GetContext();
        FieldElement x1 = PeekFirst();
        // This point's x passing aecw gives other unchanged.
        if (x1.aecw())
            return other;

        FieldElement x2 = other.PeekFirst();
        FieldElement z2 = other.PeekElements()[0];
        // The direct formula needs other's x not to pass aecw and other's z to pass aecv;
        // otherwise it falls back to Next().Multiply(other).
        if (x2.aecw() || !z2.aecv())
            return Next().Multiply(other);

        FieldElement l1 = PeekSecond();
        FieldElement z1 = PeekElements()[0];
        FieldElement l2 = other.PeekSecond();

        FieldElement x1Sq = x1.aede();
        FieldElement l1Sq = l1.aede();
        FieldElement z1Sq = z1.aede();
        FieldElement l1z1 = l1.aeda(z1);

        // Unlike Multiply, this path uses field-element calls only, not the word-array routines.
        FieldElement t = z1Sq.aecy(l1Sq).aecy(l1z1);
        FieldElement a = l2.aeda(z1Sq).aecy(l1Sq).aecz(t, x1Sq, z1Sq);
        FieldElement x2z1Sq = x2.aeda(z1Sq);
        FieldElement b = x2z1Sq.aecy(t).aede();

        // b and a both passing aecw gives other.Next(); b alone gives the context's abhl.
        if (b.aecw())
        {
            if (a.aecw())
                return other.Next();

            return context.abhl();
        }

        // a alone passing aecw gives a point with x = a and second value abtb.
        if (a.aecw())
            return new BinaryCurvePoint(context, a, CurveConstants.abtb);

        FieldElement x3 = a.aede().aeda(x2z1Sq);
        FieldElement z3 = a.aeda(b).aeda(z1Sq);
        FieldElement l3 = a.aecy(b).aede().aecz(t, l2.aedc(), z3);
        return new BinaryCurvePoint(context, x3, l3, new FieldElement[] { z3 });
    }

    public override Operand Negate()
    {
        if (IsEmpty())
            return this;

        // Points whose x passes aecw are returned as they are; otherwise l is replaced by
        // l.aecy(z).
        FieldElement x = PeekFirst();
        if (x.aecw())
            return this;

        FieldElement l = PeekSecond();
        FieldElement z = PeekElements()[0];
        return new BinaryCurvePoint(GetContext(), x, l.aecy(z), new FieldElement[] { z });
    }
}
