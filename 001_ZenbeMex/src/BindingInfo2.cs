/// <summary>
/// Curve point stored as three FieldElement values (x, a second coordinate, and a z read from
/// ZCoordsInternal()[0]), with addition, doubling, a fused double-then-add and negation. Operations
/// bring two points to a common z by cross-multiplying, and skip each multiplication when a z is
/// one. An x of zero is a special case in every operation; it leads to infinity, to the other
/// operand, or to a point whose second coordinate is the curve's coefficient B halved. GetY turns
/// the stored second coordinate back into an ordinary y using x and z.
/// </summary>
internal sealed class BindingInfo2 : ExpressionBase
{
    internal BindingInfo2(ExpressionContext d, FieldElement e, FieldElement x)
        : base(d, e, x)
    {
    }

    /// <summary>
    /// Every construction inside this class passes a one-element array holding the new z.
    /// </summary>
    internal BindingInfo2(ExpressionContext d, FieldElement e, FieldElement x, FieldElement[] y)
        : base(d, e, x, y)
    {
    }

    /// <summary>
    /// Rebuilds the point from its affine x and y with no curve context and no z array, so the base
    /// constructor decides z.
    /// </summary>
    protected override Expression3 DoublePoint()
    {
        return new BindingInfo2(null, GetAffineX(), GetAffineY());
    }

    public override FieldElement GetY()
    {
        FieldElement u = GetXUnchecked();
        FieldElement v = GetYUnchecked();

        // At infinity or with a zero x, the stored value is returned unchanged, because the
        // formula below would multiply it by the zero x.
        if (IsInfinity() || u.IsZero())
            return v;

        // y is derived as (v + u) * u, then divided by z; when z is one the division is skipped.
        FieldElement m = v.Add(u).Multiply(u);
        FieldElement g = ZCoordsInternal()[0];

        if (!g.IsOne())
            m = m.Divide(g);

        return m;
    }

    protected internal override bool IsCompressed()
    {
        FieldElement u = GetXUnchecked();
        // A zero x is never reported as compressed; otherwise the result is true exactly when the
        // IsEven results of x and the second coordinate differ.
        if (u.IsZero())
            return false;

        FieldElement v = GetYUnchecked();
        return !v.IsEven().Equals(u.IsEven());
    }

    public override Expression3 AddPoint(Expression3 d)
    {
        if (IsInfinity())
            return d;
        if (d.IsInfinity())
            return this;

        ExpressionContext b = GetCurve();
        FieldElement p1 = GetXUnchecked();
        FieldElement p2 = d.GetXUnchecked();

        // If this x is zero, the operands are swapped so the code below has a nonzero x on this
        // side; two zero x values give infinity.
        if (p1.IsZero())
        {
            if (p2.IsZero())
                return b.GetInfinity();
            return d.AddPoint(this);
        }

        FieldElement e = GetYUnchecked();
        FieldElement fp = ZCoordsInternal()[0];
        FieldElement g = d.GetYUnchecked();
        FieldElement gp = d.ZCoordsInternal()[0];

        // Cross-scaling: d's values are multiplied by this z, and this point's values by d's z, so
        // the two pairs can be summed over a shared denominator.
        bool fpi = fp.IsOne();
        FieldElement p2p = p2;
        FieldElement ep = g;
        if (!fpi)
        {
            p2p = p2p.Multiply(fp);
            ep = ep.Multiply(fp);
        }

        bool gpi = gp.IsOne();
        FieldElement p1p = p1;
        FieldElement eeff = e;
        if (!gpi)
        {
            p1p = p1p.Multiply(gp);
            eeff = eeff.Multiply(gp);
        }

        FieldElement e_f = eeff.Add(ep);

        FieldElement ori = p1p.Add(p2p);
        // Equal scaled x values mean the points share x; a zero sum of second coordinates sends
        // the work to Twice, and any other sum gives infinity.
        if (ori.IsZero())
        {
            if (e_f.IsZero())
                return Twice();
            return b.GetInfinity();
        }

        FieldElement px;
        FieldElement newFp;

        // When d's x is zero, this point is normalized, the result is computed from affine values,
        // and it ends with an explicit z of one.
        if (p2.IsZero())
        {
            Expression3 x2 = Normalize();
            p1 = x2.GetX();
            px = x2.GetY();

            FieldElement gg = g.Add(px).Divide(p1);
            newFp = gg.Increment().Add(gg).Add(p1).Add(b.GetCoefficientA());

            // A new x of zero is returned as the point whose second coordinate is B halved, with
            // no z array.
            if (newFp.IsZero())
                return new BindingInfo2(b, newFp, b.GetCoefficientB().Halve());

            FieldElement p1p2 = gg.Multiply(p1.Add(newFp)).Add(newFp).Add(px).Divide(newFp).Add(newFp);
            FieldElement newGp = b.ToFieldElement(BigNumber.One);
            return new BindingInfo2(b, newFp, p1p2, new FieldElement[] { newGp });
        }

        ori = ori.Increment();

        FieldElement bh = e_f.Multiply(p1p);
        FieldElement eh = e_f.Multiply(p2p);
        newFp = bh.Multiply(eh);

        if (newFp.IsZero())
            return new BindingInfo2(b, newFp, b.GetCoefficientB().Halve());

        // ah becomes the new z after picking up both input z values, skipping each multiplication
        // whose z is one.
        FieldElement ah = e_f.Multiply(ori);
        if (!gpi)
            ah = ah.Multiply(gp);

        FieldElement pf = eh.Add(ori).SubtractScaled(ah, e.Add(fp));

        FieldElement newGp2 = ah;
        if (!fpi)
            newGp2 = newGp2.Multiply(fp);

        return new BindingInfo2(b, newFp, pf, new FieldElement[] { newGp2 });
    }

    public override Expression3 Twice()
    {
        if (IsInfinity())
            return this;
        FieldElement newFp;

        ExpressionContext b = GetCurve();
        FieldElement p1 = GetXUnchecked();
        if (p1.IsZero())
            return b.GetInfinity();

        FieldElement e = GetYUnchecked();
        FieldElement fp = ZCoordsInternal()[0];

        bool fpi = fp.IsOne();
        FieldElement ep = fpi ? e : e.Multiply(fp);
        FieldElement fppi = fpi ? fp : fp.Increment();

        FieldElement ppi = b.GetCoefficientA();
        FieldElement pppi = fpi ? ppi : ppi.Multiply(fppi);
        // newFp is an intermediate: a zero newFp gives the B-halved point, otherwise its Increment
        // becomes the returned x.
        newFp = e.Increment().Add(ep).Add(pppi);

        if (newFp.IsZero())
            return new BindingInfo2(b, newFp, b.GetCoefficientB().Halve());

        FieldElement go;
        FieldElement tu;
        FieldElement pr;

        go = newFp.Increment();
        tu = fpi ? newFp : newFp.Multiply(fppi);
        pr = (fpi ? p1 : p1.Multiply(fp)).SubtractScaled(newFp, ep).Add(go).Add(tu);
        return new BindingInfo2(b, go, pr, new FieldElement[] { tu });
    }

    /// <summary>
    /// Computes twice this point plus d in one pass; d needs a nonzero x and a z of one, otherwise
    /// this falls back to Twice().AddPoint(d).
    /// </summary>
    public override Expression3 DoubleThenAdd(Expression3 d)
    {
        if (IsInfinity())
            return d;
        if (d.IsInfinity())
            return Twice();

        ExpressionContext q = GetCurve();
        FieldElement p1 = GetXUnchecked();
        // A zero x here doubles to infinity, so the sum is just d.
        if (p1.IsZero())
            return d;
        FieldElement p2 = d.GetXUnchecked();
        if (p2.IsZero() || !d.ZCoordsInternal()[0].IsOne())
            return Twice().AddPoint(d);

        FieldElement e = GetYUnchecked();
        FieldElement fp = ZCoordsInternal()[0];
        FieldElement g = d.GetYUnchecked();

        FieldElement p1p = p1.Increment();
        FieldElement ep = e.Increment();
        FieldElement fpp = fp.Increment();
        FieldElement epfp = e.Multiply(fp);
        FieldElement p2p = q.GetCoefficientA().Multiply(fpp).Add(ep).Add(epfp);
        FieldElement gp = g.Negate();
        FieldElement fp2 = q.GetCoefficientA().Add(gp).Multiply(fpp).Add(ep).MultiplyAndSubtract(p2p, p1p, fpp);

        FieldElement e_fp = p2.Multiply(fpp);
        FieldElement ori = e_fp.Add(p2p).Increment();
        // When ori is zero, a zero fp2 returns d.Twice(), and any other fp2 returns infinity.
        if (ori.IsZero())
        {
            if (fp2.IsZero())
                return d.Twice();
            return q.GetInfinity();
        }

        if (fp2.IsZero())
            return new BindingInfo2(q, fp2, q.GetCoefficientB().Halve());

        FieldElement nf = fp2.Increment().Multiply(e_fp);
        FieldElement gp2 = fp2.Multiply(ori).Multiply(fpp);
        FieldElement pf = fp2.Add(ori).Increment().MultiplyAndSubtract(p2p, gp, gp2);

        return new BindingInfo2(q, nf, pf, new FieldElement[] { gp2 });
    }

    /// <summary>
    /// Keeps x and z and replaces the second coordinate with itself plus z; infinity and zero-x
    /// points come back as they are.
    /// </summary>
    public override Expression3 Negate()
    {
        if (IsInfinity())
            return this;
        FieldElement p1 = GetXUnchecked();
        if (p1.IsZero())
            return this;
        FieldElement e = GetYUnchecked();
        FieldElement fp = ZCoordsInternal()[0];
        return new BindingInfo2(GetCurve(), p1, e.Add(fp), new FieldElement[] { fp });
    }
}
