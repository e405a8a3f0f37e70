internal sealed partial class CurvePoint14 : NumericBase
{
    /// <summary>
    /// The copy gets a null FieldContext and only the brqv and brqw values.
    /// </summary>
    protected override IPoint CloneCore()
    {
        FieldContext context = null;
        return new CurvePoint14(context, brqv(), brqw());
    }

    /// <summary>
    /// Returns L unchanged when brre holds or x is llf; otherwise it combines L with x through lli
    /// and llk, and applies llm with Z only when Z fails llg.
    /// </summary>
    public override FieldElement2 DerivedValue()
    {
        FieldElement2 x = brqz();
        FieldElement2 l = brra();
        if (brre() || x.llf())
        {
            return l;
        }
        FieldElement2 y = l.lli(x).llk(x);
        FieldElement2 z = brrb()[0];
        if (!z.llg())
        {
            y = y.llm(z);
        }
        return y;
    }

    /// <summary>
    /// Returns false for an llf x; otherwise returns true exactly when llh differs between L and x.
    /// </summary>
    protected internal override bool IsNonDegenerate()
    {
        FieldElement2 x = brqz();
        if (x.llf())
        {
            return false;
        }
        return brra().llh() != x.llh();
    }

    /// <summary>
    /// If either operand has brre, the other one is returned unchanged, before any field work.
    /// </summary>
    public override IPoint Add(IPoint a)
    {
        if (brre())
        {
            return a;
        }
        if (a.brre())
        {
            return this;
        }
        FieldContext curve = brqt();
        FieldElement2 x1 = brqz();
        FieldElement2 x2 = a.brqz();
        // If this x is llf and a's is not, the operands swap so the general path runs with a
        // non-llf x on this side; two llf x values give curve.ltx().
        if (x1.llf())
        {
            if (x2.llf())
            {
                return curve.ltx();
            }
            return a.Add(this);
        }
        FieldElement2 l1 = brra();
        FieldElement2 z1 = brrb()[0];
        FieldElement2 l2 = a.brra();
        FieldElement2 z2 = a.brrb()[0];
        // Each side's x and L are multiplied by the other side's Z, so both pairs share the same
        // scaling before they are compared; llg skips the multiply where Z needs none.
        bool z1IsOne = z1.llg();
        FieldElement2 u2 = x2;
        FieldElement2 s2 = l2;
        if (!z1IsOne)
        {
            u2 = u2.llk(z1);
            s2 = s2.llk(z1);
        }
        bool z2IsOne = z2.llg();
        FieldElement2 u1 = x1;
        FieldElement2 s1 = l1;
        if (!z2IsOne)
        {
            u1 = u1.llk(z2);
            s1 = s1.llk(z2);
        }
        FieldElement2 slopeTerm = s1.lli(s2);
        FieldElement2 xTerm = u1.lli(u2);
        // Matching scaled x values are settled here, before the general formulas: equal slope
        // terms go to Double, and differing ones give curve.ltx().
        if (xTerm.llf())
        {
            if (slopeTerm.llf())
            {
                return Double();
            }
            return curve.ltx();
        }
        FieldElement2 x3;
        FieldElement2 l3;
        FieldElement2 z3;
        // When a's x is llf, the result is built from brrd() of this, and z3 comes from curve.ltw
        // on BigNumber2.anva.
        if (x2.llf())
        {
            IPoint point = brrd();
            x1 = point.brqx();
            FieldElement2 y1 = point.DerivedValue();
            FieldElement2 lambda = y1.lli(l2).llm(x1);
            x3 = lambda.llo().lli(lambda).lli(x1).lll();
            // An llf x3 yields a point with curve.bhig() as L and no Z array; Double and Subtract
            // use the same shortcut.
            if (x3.llf())
            {
                return new CurvePoint14(curve, x3, curve.bhig(), brrf());
            }
            l3 = lambda.llk(x1.lli(x3)).lli(x3).lli(y1).llm(x3)
                .lli(x3);
            z3 = curve.ltw(BigNumber2.anva);
        }
        else
        {
            xTerm = xTerm.llo();
            FieldElement2 product1 = slopeTerm.llk(u1);
            FieldElement2 product2 = slopeTerm.llk(u2);
            x3 = product1.llk(product2);
            if (x3.llf())
            {
                return new CurvePoint14(curve, x3, curve.bhig(), brrf());
            }
            FieldElement2 slopeZ = slopeTerm.llk(xTerm);
            if (!z2IsOne)
            {
                slopeZ = slopeZ.llk(z2);
            }
            // z2 scales slopeZ before it feeds l3, and z1 scales only z3; both steps are skipped
            // when llg holds.
            l3 = product2.lli(xTerm).llj(slopeZ, l1.lli(z1));
            z3 = slopeZ;
            if (!z1IsOne)
            {
                z3 = z3.llk(z1);
            }
        }
        return new CurvePoint14(curve, x3, l3, new FieldElement2[1]
        {
            z3
        }, brrf());
    }

    /// <summary>
    /// Returns this for brre and curve.ltx() for an llf x; when z1 passes llg, l1z1 and z1Squared
    /// reuse l1 and z1 without calling llk or llo.
    /// </summary>
    public override IPoint Double()
    {
        if (brre())
        {
            return this;
        }
        FieldContext curve = brqt();
        FieldElement2 x1 = brqz();
        if (x1.llf())
        {
            return curve.ltx();
        }
        FieldElement2 l1 = brra();
        FieldElement2 z1 = brrb()[0];
        bool z1IsOne = z1.llg();
        FieldElement2 l1z1 = z1IsOne ? l1 : l1.llk(z1);
        FieldElement2 z1Squared = z1IsOne ? z1 : z1.llo();
        FieldElement2 t = l1.llo().lli(l1z1).lli(z1Squared);
        if (t.llf())
        {
            return new CurvePoint14(curve, t, curve.bhig(), brrf());
        }
        FieldElement2 x3 = t.llo();
        FieldElement2 z3 = z1IsOne ? t : t.llk(z1Squared);
        FieldElement2 sum = l1.lli(x1).llo();
        FieldElement2 l3 = sum.lli(t).lli(z1Squared).llk(sum).lli(x3);
        return new CurvePoint14(curve, x3, l3, new FieldElement2[1]
        {
            z3
        }, brrf());
    }

    /// <summary>
    /// The brre cases return a or Double() before any field work. Outside the fast path, which
    /// needs a's x not llf and a's Z passing llg, the method returns Double().Add(a): this is
    /// doubled and then a is added.
    /// </summary>
    public override IPoint Subtract(IPoint a)
    {
        if (brre())
        {
            return a;
        }
        if (a.brre())
        {
            return Double();
        }
        FieldContext curve = brqt();
        FieldElement2 x1 = brqz();
        if (x1.llf())
        {
            return a;
        }
        FieldElement2 x2 = a.brqz();
        FieldElement2 z2 = a.brrb()[0];
        if (x2.llf() || !z2.llg())
        {
            return Double().Add(a);
        }
        FieldElement2 l1 = brra();
        FieldElement2 z1 = brrb()[0];
        FieldElement2 l2 = a.brra();
        FieldElement2 x1Squared = x1.llo();
        FieldElement2 l1Squared = l1.llo();
        FieldElement2 z1Squared = z1.llo();
        FieldElement2 l1z1 = l1.llk(z1);
        FieldElement2 t = z1Squared.lli(l1Squared).lli(l1z1);
        FieldElement2 slopeTerm = l2.llk(z1Squared).lli(l1Squared).llj(t, x1Squared, z1Squared);
        FieldElement2 x2z1 = x2.llk(z1Squared);
        FieldElement2 xTerm = x2z1.lli(t).llo();
        // Equal xTerm cases are settled before the general step: an llf slope term returns
        // a.Double(), and any other gives curve.ltx().
        if (xTerm.llf())
        {
            if (slopeTerm.llf())
            {
                return a.Double();
            }
            return curve.ltx();
        }
        if (slopeTerm.llf())
        {
            return new CurvePoint14(curve, slopeTerm, curve.bhig(), brrf());
        }
        FieldElement2 x3 = slopeTerm.llo().llk(x2z1);
        FieldElement2 z3 = slopeTerm.llk(xTerm).llk(z1Squared);
        FieldElement2 l3 = slopeTerm.lli(xTerm).llo().llj(t, l2.lll(), z3);
        return new CurvePoint14(curve, x3, l3, new FieldElement2[1]
        {
            z3
        }, brrf());
    }

    /// <summary>
    /// brre and an llf x both return this unchanged; otherwise x and Z are kept and L becomes L lli
    /// Z.
    /// </summary>
    public override IPoint Negate()
    {
        if (brre())
        {
            return this;
        }
        FieldElement2 x = brqz();
        if (x.llf())
        {
            return this;
        }
        FieldElement2 l = brra();
        FieldElement2 z = brrb()[0];
        return new CurvePoint14(brqt(), x, l.lli(z), new FieldElement2[1]
        {
            z
        }, brrf());
    }
}
