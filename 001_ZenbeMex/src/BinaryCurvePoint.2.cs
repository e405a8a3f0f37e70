/*
 * Point arithmetic on a curve over a binary field, where each point carries its first two
 * coordinates and one extra z value from bkng(). Add works directly on word arrays through
 * Sect409Field and reuses a few scratch buffers. Double, Subtract, Halve and Negate instead chain
 * IFieldElement calls. Each operation first checks bknk() on its inputs and the aecw() state of
 * the first coordinate and returns early in those cases. Results are new BinaryCurvePoint
 * instances; this point is not changed.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class BinaryCurvePoint : CurveBase
{
    internal BinaryCurvePoint(CurveContext curve, IFieldElement x, IFieldElement y)
        : base(curve, x, y)
    { }

    internal BinaryCurvePoint(CurveContext curve, IFieldElement x, IFieldElement y, IFieldElement[] zs)
        : base(curve, x, y, zs)
    { }

    protected override TreeNode4 CreateFromCoordinates()
    {
        // The new point is built with a null curve and no z array, from bkna() and bknb().
        return new BinaryCurvePoint(null, bkna(), bknb());
    }

    /// <summary>
    /// Returns one field element rather than a point: l1 unchanged when bknk() or x1.aecw() holds,
    /// otherwise the product chain on l1 and x1, passed through aecu(z1) unless z1.aecv() holds.
    /// </summary>
    [SpecialName]
    public override IFieldElement Negate()
    {
        IFieldElement x1 = bkne();
        IFieldElement l1 = bknf();
        if (bknk() || x1.aecw())
            return l1;

        IFieldElement y1 = l1.aecy(x1).aeda(x1);
        IFieldElement z1 = bkng()[0];
        if (!z1.aecv())
            y1 = y1.aecu(z1);
        return y1;
    }

    /// <summary>
    /// Compares the aecx() flags of the stored second coordinate and x1; a first coordinate for
    /// which aecw() holds short-circuits to false.
    /// </summary>
    [SpecialName]
    protected internal override bool DiffersInXCoordinate()
    {
        IFieldElement x1 = bkne();
        if (x1.aecw())
            return false;

        return bknf().aecx() != x1.aecx();
    }

    public override TreeNode4 Add(TreeNode4 other)
    {
        if (bknk())
            return other;

        if (other.bknk())
            return this;

        ulong[] work;

        CurveContext curve = bkmy();
        ulong[] z3;

        PointField x1 = (PointField)bkne();
        ulong[] u2, s2;
        IFieldElement x3;
        ulong[] u1, x3Words;
        PointField z1, l2;
        ulong[] l3;

        PointField x2 = (PointField)other.bkne();

        // When x1.IsOne(), the call is swapped to other.Add(this), so the x2.IsOne() branch
        // further down handles this point. When both are IsOne, the curve's abhl() point is
        // returned.
        if (x1.IsOne())
        {
            if (x2.IsOne())
                return curve.abhl();
            return other.Add(this);
        }

        PointField l1, z2;
        l1 = (PointField)bknf();
        z1 = (PointField)bkng()[0];

        l2 = (PointField)other.bknf();
        z2 = (PointField)other.bkng()[0];

        work = ArrayOps.cefk(13);
        u2 = WordArrays.cxcd();
        s2 = WordArrays.cxcd();
        u1 = WordArrays.cxcd();
        IFieldElement lambda;

        // A z reported by IsZero() is not multiplied in; the other point's words are copied
        // instead. The same flag later decides whether z3 is scaled by z1.
        bool z1Plain = z1.IsZero();
        if (z1Plain)
        {
            WordArrays.cxcd(x2.coordinates, u2);
            WordArrays.cxcd(l2.coordinates, s2);
        }
        else
        {
            Sect409Field.Multiply(x2.coordinates, z1.coordinates, u2);
            Sect409Field.Multiply(l2.coordinates, z1.coordinates, s2);
        }

        bool z2Plain = z2.IsZero();
        if (z2Plain)
        {
            WordArrays.cxcd(x1.coordinates, u1);
            WordArrays.cxcd(l1.coordinates, work);
        }
        else
        {
            Sect409Field.Multiply(x1.coordinates, z2.coordinates, u1);
            Sect409Field.Multiply(l1.coordinates, z2.coordinates, work);
        }

        // XorInto folds work into s2, and XorVectors leaves u1 XOR u2 in work, which is addition
        // in a binary field. The cxce results on work and s2 then choose Double() or abhl() before
        // the general formula runs.
        Sect409Field.XorInto(work, s2);
        Sect409Field.XorVectors(u1, u2, work);
        if (WordArrays.cxce(work))
        {
            if (WordArrays.cxce(s2))
                return Double();
            return curve.abhl();
        }

        // Runs only when the other point's x is IsOne. It normalizes this point with bknj() and
        // finishes with IFieldElement calls instead of word arrays. An x3 for which aecw() holds
        // yields a point whose second coordinate is curve.aoeu().
        if (x2.IsOne())
        {
            TreeNode4 normalized = bknj();
            x1 = (PointField)normalized.bknc();
            IFieldElement y1 = normalized.Negate();
            IFieldElement y2 = l2;
            lambda = y1.aecy(y2).aecu(x1);
            x3 = lambda.aede().aecy(lambda).aecy(x1);
            if (x3.aecw())
                return new BinaryCurvePoint(curve, x3, curve.aoeu());

            IFieldElement y3 = lambda.aeda(x1.aecy(x3)).aecy(x3).aecy(y1).aecu(x3).aecy(x3);
            IFieldElement z = curve.abhj(BigNumber2.eufq);
            return new BinaryCurvePoint(curve, x3, y3, new IFieldElement[] { z });
        }

        // From here the buffers are reused in place: x3Words aliases u1, z3 aliases s2 and l3
        // aliases u2. Each multiply must therefore come after the last read of the value it
        // overwrites, so reordering these lines changes the result.
        Sect409Field.Square(work, work);
        Sect409Field.Multiply(u1, s2, u1);
        Sect409Field.Multiply(u2, s2, u2);
        x3Words = u1;
        Sect409Field.Multiply(x3Words, u2, x3Words);
        if (WordArrays.cxce(x3Words))
            return new BinaryCurvePoint(curve, new PointField(x3Words), curve.aoeu());

        z3 = s2;
        Sect409Field.Multiply(z3, work, z3);
        if (!z2Plain)
            Sect409Field.Multiply(z3, z2.coordinates, z3);

        // l3 starts as u2 and takes work through XorInto and CopyElement. It is then overwritten
        // with l1 XOR z1 before MultiplyReduce and Reduce leave the final value in l3.
        l3 = u2;
        Sect409Field.XorInto(work, l3);
        Sect409Field.CopyElement(l3, work);
        Sect409Field.XorVectors(l1.coordinates, z1.coordinates, l3);
        Sect409Field.MultiplyReduce(z3, l3, work);
        Sect409Field.Reduce(work, l3);
        // z3 is scaled by z1 only after l3 has been computed from the earlier z3; moving this
        // above MultiplyReduce would change l3.
        if (!z1Plain)
            Sect409Field.Multiply(z3, z1.coordinates, z3);

        return new BinaryCurvePoint(curve, new PointField(x3Words), new PointField(l3), new IFieldElement[] { new PointField(z3) });
    }

    public override TreeNode4 Double()
    {
        if (bknk())
            return this;

        CurveContext curve = bkmy();
        IFieldElement x1 = bkne();

        if (x1.aecw())
            return curve.abhl();

        IFieldElement l1 = bknf();
        IFieldElement z1 = bkng()[0];
        // When z1Plain holds, z1 itself stands in for its square and fourth power, so no aede
        // calls are spent on z.
        bool z1Plain = z1.aecv();
        IFieldElement z1Sq = z1Plain ? z1 : z1.aede();
        IFieldElement t;

        if (z1Plain)
            t = l1.aede().aecy(l1);
        else
            t = l1.aecy(z1).aeda(l1);

        // A t for which aecw() holds ends early with curve.aoeu() as the second coordinate, the
        // same shape Add uses for that case.
        if (t.aecw())
            return new BinaryCurvePoint(curve, t, curve.aoeu());

        IFieldElement x3 = t.aede();
        IFieldElement z3 = (z1Plain) ? t : t.aeda(z1Sq);
        IFieldElement t2 = l1.aecy(x1).aede();
        IFieldElement z1Pow4 = z1Plain ? z1 : z1Sq.aede();
        IFieldElement l3 = t2.aecy(t).aecy(z1Sq).aeda(t2).aecy(z1Pow4).aecy(x3).aecy(z3);

        return new BinaryCurvePoint(curve, x3, l3, new IFieldElement[] { z3 });
    }

    public override TreeNode4 Subtract(TreeNode4 other)
    {
        if (bknk())
            return other;

        if (other.bknk())
            return Double();

        IFieldElement z1Sq;

        CurveContext curve = bkmy();

        IFieldElement x1 = bkne();
        if (x1.aecw())
            return other;

        IFieldElement x2 = other.bkne();
        IFieldElement z1, l1Sq, l2Plus, x2z1Sq, b;
        IFieldElement z2 = other.bkng()[0];
        // The main path below needs other's z to pass aecv() and its x not to satisfy aecw(); any
        // other input goes through Double().Add(other).
        if (x2.aecw() || !z2.aecv())
            return Double().Add(other);

        IFieldElement l1 = bknf();
        z1 = bkng()[0];
        IFieldElement l2 = other.bknf();

        IFieldElement x1Sq = x1.aede();
        l1Sq = l1.aede();
        z1Sq = z1.aede();
        IFieldElement l1z1 = l1.aeda(z1);
        IFieldElement t = l1Sq.aecy(l1z1);
        l2Plus = l2.aedc();
        IFieldElement a = l2Plus.aeda(z1Sq).aecy(l1Sq).aecz(t, x1Sq, z1Sq);
        x2z1Sq = x2.aeda(z1Sq);
        b = x2z1Sq.aecy(t).aede();
        // b and a pick the degenerate cases. Both aecw() gives other.Double(), only b gives
        // abhl(), and only a gives a point with aoeu() as its second coordinate.
        if (b.aecw())
        {
            if (a.aecw())
                return other.Double();
            return curve.abhl();
        }

        if (a.aecw())
            return new BinaryCurvePoint(curve, a, curve.aoeu());

        IFieldElement x3 = a.aede().aeda(x2z1Sq);
        IFieldElement z3 = a.aeda(b).aeda(z1Sq);
        IFieldElement l3 = a.aecy(b).aede().aecz(t, l2Plus, z3);
        return new BinaryCurvePoint(curve, x3, l3, new IFieldElement[] { z3 });
    }

    public override TreeNode4 Halve()
    {
        if (bknk())
            return this;

        CurveContext curve = bkmy();

        IFieldElement x1 = bkne();
        if (x1.aecw())
            return this;

        IFieldElement l1 = bknf();
        IFieldElement z1 = bkng()[0];

        // Keeps x1 and z1 and replaces only the second coordinate with l1.aecy(z1). Points where
        // bknk() or x1.aecw() holds are returned as this.
        return new BinaryCurvePoint(curve, x1, l1.aecy(z1), new IFieldElement[] { z1 });
    }
}
