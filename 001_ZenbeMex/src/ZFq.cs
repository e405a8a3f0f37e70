/// <summary>
/// Arithmetic on values made of two coordinate arrays and a z array, read through A(), r() and
/// f()[0], using the JFq helpers on uint[] words. rFqiFD combines two values and rFqiFV combines a
/// value with itself. rFqiFC and rFqiFU are built by chaining those two, and rFqiFI swaps in the
/// sFqiFg() form of r(). When a z array reports sFqiFM(), the scaling steps for it are skipped and
/// the raw coordinate arrays are used as they are. Scratch arrays from hF0 are reused in a fixed
/// order that later steps depend on.
/// </summary>
internal sealed class ZFq : HFq
{
    internal ZFq(pFq d, sFq v, sFq c)
        : base(d, v, c)
    {
    }

    internal ZFq(pFq d, sFq v, sFq c, sFq[] t)
        : base(d, v, c, t)
    {
    }

    /// <summary>
    /// Goes through the three-argument constructor, so the new ZFq gets a null first argument and
    /// no z array.
    /// </summary>
    protected override rFq rFqiFT()
    {
        return new ZFq(null, rFqiFj(), rFqiFp());
    }

    public override rFq rFqiFD(rFq d)
    {
        if (this.g())
            return d;

        if (d.g())
            return this;

        // Only the very same reference is sent to rFqiFV here; distinct objects with equal values
        // reach it through the zero-difference check further down.
        if (ReferenceEquals(this, d))
        {
            return rFqiFV();
        }

        pFq curve = rFqiFX();
        GFq x1 = (GFq)this.A();
        GFq y1 = (GFq)this.r();
        GFq x2 = (GFq)d.A();
        GFq y2 = (GFq)d.r();

        GFq z1 = (GFq)this.f()[0];
        GFq z2 = (GFq)d.f()[0];

        uint[] tt1 = hF0.e();
        uint[] t2 = hF0.g();
        uint[] t3 = hF0.g();
        uint[] t4 = hF0.g();

        uint[] u2;
        uint[] s2;
        bool z1IsOne = z1.sFqiFM();
        // When z1 reports sFqiFM(), u2 and s2 point straight at d's own arrays. This works only
        // because the later writes go to t2, t3 and new arrays, never into u2 or s2 in that
        // branch.
        if (z1IsOne)
        {
            u2 = x2.v;
            s2 = y2.v;
        }
        else
        {
            s2 = t3;
            JFq.M(z1.v, s2);
            u2 = t2;
            JFq.B(s2, x2.v, u2);
            JFq.B(s2, z1.v, s2);
            JFq.B(s2, y2.v, s2);
        }

        uint[] u1;
        uint[] s1;
        bool z2IsOne = z2.sFqiFM();
        if (z2IsOne)
        {
            u1 = x1.v;
            s1 = y1.v;
        }
        else
        {
            s1 = t4;
            JFq.M(z2.v, s1);
            u1 = tt1;
            JFq.B(s1, x1.v, u1);
            JFq.B(s1, z2.v, s1);
            JFq.B(s1, y1.v, s1);
        }

        uint[] xDiff = hF0.g();
        JFq.m(u1, u2, xDiff);
        // yDiff reuses t2, which holds u2 when z1 is not one; this is correct only because xDiff
        // was already computed from u2 on the line above.
        uint[] yDiff = t2;
        JFq.m(s1, s2, yDiff);

        // If both differences are zero, the operands match by value and the result is rFqiFV(). If
        // only xDiff is zero, the result is curve.pFqiFw().
        if (hF0.U(xDiff))
        {
            if (hF0.U(yDiff))
                return rFqiFV();

            return curve.pFqiFw();
        }

        // t3 held s2 when z1 is not one and is free once yDiff exists; xScaled then overwrites the
        // same array in place on the next steps.
        uint[] xDiffSquared = t3;
        JFq.M(xDiff, xDiffSquared);

        uint[] xDiffCubed = hF0.g();
        JFq.B(xDiffSquared, xDiff, xDiffCubed);
        uint[] xScaled = t3;
        JFq.B(xDiffSquared, u1, xScaled);
        JFq.N(xDiffCubed, xDiffCubed);
        hF0.X(s1, xDiffCubed, tt1);
        JFq.X(hF0.v(xScaled, xScaled, xDiffCubed), xDiffCubed);

        GFq x3 = new GFq(t4);
        JFq.M(yDiff, x3.v);
        JFq.m(x3.v, xDiffCubed, x3.v);

        GFq y3 = new GFq(xDiffCubed);
        JFq.m(xScaled, x3.v, y3.v);
        JFq.b(y3.v, yDiff, tt1);
        JFq.Y(tt1, y3.v);

        // z3 starts from xDiff and takes each z factor not skipped above, so with both z values
        // one, z3 is just xDiff.
        GFq z3 = new GFq(xDiff);
        if (!z1IsOne)
        {
            JFq.B(z3.v, z1.v, z3.v);
        }
        if (!z2IsOne)
        {
            JFq.B(z3.v, z2.v, z3.v);
        }

        sFq[] zs = new sFq[] { z3 };
        return new ZFq(curve, x3, y3, zs);
    }

    public override rFq rFqiFV()
    {
        if (this.g())
            return this;

        pFq curve = rFqiFX();
        GFq y1 = (GFq)this.r();
        // A zero r() value returns curve.pFqiFw() before any scratch arrays are allocated.
        if (y1.sFqiFT())
        {
            return curve.pFqiFw();
        }

        GFq x1 = (GFq)this.A();
        GFq z1 = (GFq)this.f()[0];

        uint[] t1 = hF0.g();
        uint[] t2 = hF0.g();
        uint[] y1Squared = hF0.g();
        JFq.M(y1.v, y1Squared);
        uint[] y1Fourth = hF0.g();
        JFq.M(y1Squared, y1Fourth);

        bool z1IsOne = z1.sFqiFM();
        uint[] z1Squared = z1.v;
        if (!z1IsOne)
        {
            z1Squared = t2;
            JFq.M(z1.v, z1Squared);
        }

        // t1 must be filled before slope is written, because slope and z1Squared share t2 when z1
        // is not one.
        JFq.m(x1.v, z1Squared, t1);
        uint[] slope = t2;
        JFq.t(x1.v, z1Squared, slope);
        JFq.B(slope, t1, slope);
        JFq.X(hF0.v(slope, slope, slope), slope);

        uint[] xProduct = y1Squared;
        JFq.B(y1Squared, x1.v, xProduct);
        JFq.X(qF0.T3(5, xProduct, 2, 0), xProduct);
        JFq.X(qF0.W3(5, y1Fourth, 3, 0, t1), t1);

        GFq x3 = new GFq(y1Fourth);
        JFq.M(slope, x3.v);
        JFq.m(x3.v, xProduct, x3.v);
        JFq.m(x3.v, xProduct, x3.v);

        GFq y3 = new GFq(xProduct);
        JFq.m(xProduct, x3.v, y3.v);
        JFq.B(y3.v, slope, y3.v);
        JFq.m(y3.v, t1, y3.v);

        GFq z3 = new GFq(slope);
        JFq.T(y1.v, z3.v);
        if (!z1IsOne)
        {
            JFq.B(z3.v, z1.v, z3.v);
        }

        return new ZFq(curve, x3, y3, new sFq[] { z3 });
    }

    public override rFq rFqiFC(rFq d)
    {
        // The same-reference case becomes rFqiFU, which is rFqiFV followed by rFqiFD with this.
        if (ReferenceEquals(this, d))
            return rFqiFU();

        if (this.g())
            return d;

        if (d.g())
            return rFqiFV();

        // When r() of this is zero, the doubling is skipped and d is returned unchanged.
        if (this.r().sFqiFT())
            return d;

        return rFqiFV().rFqiFD(d);
    }

    public override rFq rFqiFU()
    {
        if (this.g() || this.r().sFqiFT())
            return this;

        return rFqiFV().rFqiFD(this);
    }

    public override rFq rFqiFI()
    {
        if (this.g())
            return this;

        // Keeps A() and f() as they are and passes only the sFqiFg() form of r().
        return new ZFq(rFqiFX(), this.A(), this.r().sFqiFg(), this.f());
    }
}
