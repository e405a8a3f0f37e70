/*
 * Implements point arithmetic for IPoint values built from FieldElement2 coordinates, picking
 * formulas by a coordinate-system code. Add, Double, Subtract and Normalize read that code from
 * the curve's bhij(), while GetAffineY and IsInverseOf read it from brqu(). Add and Double cover
 * codes 0, 1 and 6 and throw InvalidOperationException for any other code. Subtract has a
 * dedicated formula only for code 6 and otherwise returns Double().Add(other). Each operation
 * first handles brre() operands and llf() tests on brqz() before the general formula, and computed
 * results are new points on the same curve that carry this point's brrf() value.
 */
using System;

internal sealed partial class CurvePoint15 : NumericBase
{
    [Obsolete("Per-point compression property will be removed, see GetEncoded(bool)")]
    public CurvePoint15(FieldContext curve, FieldElement2 x, FieldElement2 y, bool withCompression) : base(curve, x, y, withCompression)
    {
        // Coordinates must be given together or omitted together; a mix throws ArgumentException
        // before any check runs.
        if ((x == null) != (y == null))
        {
            throw new ArgumentException(StringPool.Lookup(-188355512));
        }

        if (x != null)
        {
            FieldChecks.sdo(x, y);
            // The curve check is skipped when curve is null, as it is for points built by Negate.
            if (curve != null)
            {
                FieldChecks.sdo(x, curve.bhif());
            }
        }
    }

    protected override IPoint Negate()
    {
        // Builds a point from brqv() and brqw() with a null curve and compression off, so the
        // constructor runs only the pairing check and sdo(x, y).
        FieldContext curveOp_ = null;
        return new CurvePoint15(curveOp_, brqv(), brqw(), false);
    }

    public override FieldElement2 GetAffineY()
    {
        // For codes 5 and 6 the stored brra() is combined with brqz() through lli and then llk,
        // and code 6 also applies llm with brrb()[0] unless llg() holds for it; other codes return
        // brra() unchanged.
        int coordinateSystem = brqu();
        if (coordinateSystem == 5 || coordinateSystem == 6)
        {
            FieldElement2 rationalPoint = brqz();
            FieldElement2 rationalPoint_ = brra();
            // A point marked by brre(), or one whose brqz() passes llf(), returns brra() without
            // the combination.
            if (brre() || rationalPoint.llf())
            {
                return rationalPoint_;
            }

            FieldElement2 vectorOp = rationalPoint_.lli(rationalPoint).llk(rationalPoint);
            if (coordinateSystem == 6)
            {
                FieldElement2 rationalPoint_2 = brrb()[0];
                if (!rationalPoint_2.llg())
                {
                    vectorOp = vectorOp.llm(rationalPoint_2);
                }
            }

            return vectorOp;
        }

        return brra();
    }

    protected internal override bool IsInverseOf()
    {
        // Returns false whenever brqz() passes llf(). For codes 5 and 6 it compares the llh()
        // results of brra() and brqz(); for other codes it returns llh() of brra().llm(brqz()).
        FieldElement2 rationalPoint = brqz();
        if (rationalPoint.llf())
        {
            return false;
        }

        FieldElement2 rationalPoint_ = brra();
        int coordinateSystem = brqu();
        if (coordinateSystem == 5 || coordinateSystem == 6)
        {
            return rationalPoint_.llh() != rationalPoint.llh();
        }

        return rationalPoint_.llm(rationalPoint).llh();
    }

    public override IPoint Add(IPoint other)
    {
        // A brre() operand is neutral: the other operand comes back as the same object.
        if (brre())
        {
            return other;
        }

        if (other.brre())
        {
            return this;
        }

        FieldContext curve = brqt();
        FieldElement2 begin1 = brqz();
        FieldElement2 rationalPoint = other.brqz();
        switch (curve.bhij())
        {
            case 0:
            {
                FieldElement2 rhs = brra();
                FieldElement2 rationalPoint_ = other.brra();
                FieldElement2 begin = begin1.lli(rationalPoint);
                FieldElement2 vectorOp = rhs.lli(rationalPoint_);
                // When llf() holds for the lli result of both brqz() values, Add falls back to
                // Double() if llf() also holds for the brra() lli result, and returns curve.ltx()
                // otherwise. Codes 1 and 6 repeat this test on their scaled values.
                if (begin.llf())
                {
                    return vectorOp.llf() ? Double() : curve.ltx();
                }

                FieldElement2 slope = vectorOp.llm(begin);
                FieldElement2 minLoc = slope.llo().lli(slope).lli(begin).lli(curve.bhif());
                return new CurvePoint15(curve, minLoc, slope.llk(begin1.lli(minLoc)).lli(minLoc).lli(rhs),
                    brrf());
            }
            case 1:
            {
                FieldElement2 rationalPoint_1 = brra();
                FieldElement2 vectorOp_ = brrb()[0];
                FieldElement2 rationalPoint_2 = other.brra();
                FieldElement2 rationalPoint_3 = other.brrb()[0];
                bool flag = vectorOp_.llg();
                FieldElement2 lhs = rationalPoint_2;
                FieldElement2 rhs = rationalPoint;
                // Each point's values go through llk with the other point's brrb()[0], and each
                // llk is skipped when llg() holds for that element. The same flags later pick
                // rationalPoint_3, vectorOp_ or their llk product as vectorOp_3, which feeds the
                // result's second value and its extra element.
                if (!flag)
                {
                    lhs = lhs.llk(vectorOp_);
                    rhs = rhs.llk(vectorOp_);
                }

                bool flag_ = rationalPoint_3.llg();
                FieldElement2 rhs_ = rationalPoint_1;
                FieldElement2 lhs_ = begin1;
                if (!flag_)
                {
                    rhs_ = rhs_.llk(rationalPoint_3);
                    lhs_ = lhs_.llk(rationalPoint_3);
                }

                FieldElement2 vectorOp = lhs.lli(rhs_);
                FieldElement2 vectorOp_1 = rhs.lli(lhs_);
                if (vectorOp_1.llf())
                {
                    return vectorOp.llf() ? Double() : curve.ltx();
                }

                FieldElement2 vectorOp_2 = vectorOp_1.llo();
                FieldElement2 rationalPoint_4 = vectorOp_2.llk(vectorOp_1);
                FieldElement2 vectorOp_3 = flag ? rationalPoint_3 :
                    flag_ ? vectorOp_ : vectorOp_.llk(rationalPoint_3);
                FieldElement2 rhs__ = vectorOp.lli(vectorOp_1);
                FieldElement2 vectorOp_4 = rhs__.llj(vectorOp, vectorOp_2, curve.bhif()).llk(vectorOp_3)
                    .lli(rationalPoint_4);
                FieldElement2 vectorOp_5 = vectorOp_1.llk(vectorOp_4);
                FieldElement2 rhs_2 = flag_ ? vectorOp_2 : vectorOp_2.llk(rationalPoint_3);
                FieldElement2 rhs_3 = vectorOp.llj(begin1, vectorOp_1, rationalPoint_1).llj(rhs_2, rhs__,
                    vectorOp_4);
                FieldElement2 rhs_4 = rationalPoint_4.llk(vectorOp_3);
                return new CurvePoint15(curve, vectorOp_5, rhs_3, new FieldElement2[]
                {
                    rhs_4
                }, brrf());
            }
            case 6:
                // If this point's brqz() passes llf(), the operands are swapped. The recursive
                // call then has a brqz() that fails llf(), so it cannot come back here. When both
                // brqz() values pass llf(), the result is curve.ltx().
                if (begin1.llf())
                {
                    return rationalPoint.llf() ? curve.ltx() : other.Add(this);
                }
                else
                {
                    FieldElement2 rationalPoint_5 = brra();
                    FieldElement2 vectorOp = brrb()[0];
                    FieldElement2 rationalPoint_6 = other.brra();
                    FieldElement2 rationalPoint_7 = other.brrb()[0];
                    bool flag = vectorOp.llg();
                    FieldElement2 rhs = rationalPoint;
                    FieldElement2 rhs_ = rationalPoint_6;
                    if (!flag)
                    {
                        rhs = rhs.llk(vectorOp);
                        rhs_ = rhs_.llk(vectorOp);
                    }

                    bool flag_ = rationalPoint_7.llg();
                    FieldElement2 rhs_2 = begin1;
                    FieldElement2 rhs_3 = rationalPoint_5;
                    if (!flag_)
                    {
                        rhs_2 = rhs_2.llk(rationalPoint_7);
                        rhs_3 = rhs_3.llk(rationalPoint_7);
                    }

                    FieldElement2 rhs__ = rhs_3.lli(rhs_);
                    FieldElement2 vectorOp_ = rhs_2.lli(rhs);
                    if (vectorOp_.llf())
                    {
                        return rhs__.llf() ? Double() : curve.ltx();
                    }

                    // When the other point's brqz() passes llf(), the result is built from this
                    // point's brrd() and its GetAffineY(), and the extra element is
                    // curve.ltw(BigNumber2.anva) rather than an llk product.
                    if (rationalPoint.llf())
                    {
                        IPoint curveArc_ = brrd();
                        FieldElement2 begin_1 = curveArc_.brqz();
                        FieldElement2 slope = curveArc_.GetAffineY();
                        FieldElement2 rationalPoint_8 = slope.lli(rationalPoint_6).llm(begin_1);
                        FieldElement2 minLoc_ = rationalPoint_8.llo().lli(rationalPoint_8).lli(begin_1)
                            .lli(curve.bhif());
                        // A resulting first value that passes llf() yields a point whose second
                        // value is curve.bhig().llq() and that has no extra array; Double and
                        // Subtract use the same shortcut.
                        if (minLoc_.llf())
                        {
                            return new CurvePoint15(curve, minLoc_, curve.bhig().llq(), brrf());
                        }

                        FieldElement2 rhs_4 = rationalPoint_8.llk(begin_1.lli(minLoc_)).lli(minLoc_).lli(slope)
                            .llm(minLoc_)
                            .lli(minLoc_);
                        FieldElement2 minLoc = curve.ltw(BigNumber2.anva);
                        return new CurvePoint15(curve, minLoc_, rhs_4, new FieldElement2[]
                        {
                            minLoc
                        }, brrf());
                    }
                    else
                    {
                        vectorOp_ = vectorOp_.llo();
                        FieldElement2 rationalPoint_9 = rhs__.llk(rhs_2);
                        FieldElement2 rationalPoint_10 = rhs__.llk(rhs);
                        FieldElement2 begin1_1 = rationalPoint_9.llk(rationalPoint_10);
                        if (begin1_1.llf())
                        {
                            return new CurvePoint15(curve, begin1_1, curve.bhig().llq(), brrf());
                        }

                        FieldElement2 begin_2 = rhs__.llk(vectorOp_);
                        // The llk with rationalPoint_7 here, and the one with vectorOp below, are
                        // skipped when llg() holds for that element, as in the scaling above.
                        if (!flag_)
                        {
                            begin_2 = begin_2.llk(rationalPoint_7);
                        }

                        FieldElement2 minLoc_2 = rationalPoint_10.lli(vectorOp_).llj(begin_2,
                            rationalPoint_5.lli(vectorOp));
                        FieldElement2 minLoc = begin_2;
                        if (!flag)
                        {
                            minLoc = minLoc.llk(vectorOp);
                        }

                        return new CurvePoint15(curve, begin1_1, minLoc_2, new FieldElement2[]
                        {
                            minLoc
                        }, brrf());
                    }
                }
        }

        // Reached for any curve code other than 0, 1 and 6.
        throw new InvalidOperationException(StringPool.Lookup(-188355967));
    }

    public override IPoint Double()
    {
        if (brre())
        {
            return this;
        }

        FieldContext curve = brqt();
        FieldElement2 rationalPoint = brqz();
        // A point whose brqz() passes llf() doubles to curve.ltx(). This check runs before the
        // code switch, so the throw below is reached only by other points.
        if (rationalPoint.llf())
        {
            return curve.ltx();
        }

        FieldElement2 begin;
        switch (curve.bhij())
        {
            case 0:
            {
                FieldElement2 rationalPoint_ = brra().llm(rationalPoint).lli(rationalPoint);
                FieldElement2 begin1 = rationalPoint_.llo().lli(rationalPoint_).lli(curve.bhif());
                FieldElement2 vectorOp = rationalPoint.llj(begin1, rationalPoint_.lll());
                return new CurvePoint15(curve, begin1, vectorOp, brrf());
            }
            case 1:
            {
                FieldElement2 rationalPoint_1 = brra();
                FieldElement2 vectorOp_ = brrb()[0];
                // For code 1 the llg() flag on brrb()[0] skips its llk products, and the result's
                // extra element is begin1.llk(begin1.llo()).
                bool flag = vectorOp_.llg();
                FieldElement2 begin1 = flag ? rationalPoint : rationalPoint.llk(vectorOp_);
                FieldElement2 vectorOp = flag ? rationalPoint_1 : rationalPoint_1.llk(vectorOp_);
                FieldElement2 rationalPoint_2 = rationalPoint.llo();
                FieldElement2 rationalPoint_3 = rationalPoint_2.lli(vectorOp);
                FieldElement2 begin2 = begin1.llo();
                FieldElement2 rationalPoint_4 = rationalPoint_3.lli(begin1);
                FieldElement2 rationalPoint_5 = rationalPoint_4.llj(rationalPoint_3, begin2, curve.bhif());
                FieldElement2 rationalPoint_6 = begin1.llk(rationalPoint_5);
                FieldElement2 rationalPoint_7 = rationalPoint_2.llo().llj(begin1, rationalPoint_5, rationalPoint_4);
                FieldElement2 rationalPoint_8 = begin1.llk(begin2);
                return new CurvePoint15(curve, rationalPoint_6, rationalPoint_7, new FieldElement2[]
                {
                    rationalPoint_8
                }, brrf());
            }
            case 6:
            {
                FieldElement2 rationalPoint_ = brra();
                FieldElement2 vectorOp_1 = brrb()[0];
                bool flag_ = vectorOp_1.llg();
                FieldElement2 rhs = flag_ ? rationalPoint_ : rationalPoint_.llk(vectorOp_1);
                // rationalPoint_1 is brrb()[0] itself when llg() holds and its llo() otherwise; it
                // scales the curve's bhif() into rhs_ under the same flag.
                FieldElement2 rationalPoint_1 = flag_ ? vectorOp_1 : vectorOp_1.llo();
                FieldElement2 coefficientA = curve.bhif();
                FieldElement2 rhs_ = flag_ ? coefficientA : coefficientA.llk(rationalPoint_1);
                begin = rationalPoint_.llo().lli(rhs).lli(rhs_);
                if (begin.llf())
                {
                    return new CurvePoint15(curve, begin, curve.bhig().llq(), brrf());
                }

                FieldElement2 rationalPoint_2 = begin.llo();
                FieldElement2 rhs__ = flag_ ? begin : begin.llk(rationalPoint_1);
                var cArc = curve.bhig();
                FieldElement2 result;
                // The formula is chosen by comparing bhig().llm() with half of curve.lty(); for
                // example, an lty() of 10 shifts to 5, so llm() values 0 to 4 take the first
                // branch and larger ones take the second.
                if (cArc.llm() < curve.lty() >> 1)
                {
                    FieldElement2 begin_ = rationalPoint_.lli(rationalPoint).llo();
                    FieldElement2 begin1 = !cArc.llg()
                        ? rhs_.llj(cArc, rationalPoint_1.llo())
                        : rhs_.lli(rationalPoint_1).llo();
                    result = begin_.lli(begin).lli(rationalPoint_1).llk(begin_).lli(begin1).lli(rationalPoint_2);
                    // Only the bhif() term depends on coefficientA: with llf() it adds rhs__, with
                    // llg() it adds nothing, and otherwise it adds coefficientA.lll().llk(rhs__).
                    if (coefficientA.llf())
                    {
                        result = result.lli(rhs__);
                    }
                    else if (!coefficientA.llg())
                    {
                        result = result.lli(coefficientA.lll().llk(rhs__));
                    }
                }
                else
                {
                    result = flag_ ? rationalPoint : rationalPoint.llk(vectorOp_1);
                    result = result.llj(begin, rhs);
                    result = result.lli(rationalPoint_2);
                    result = result.lli(rhs__);
                }

                return new CurvePoint15(curve, rationalPoint_2, result, new FieldElement2[]
                {
                    rhs__
                }, brrf());
            }
        }

        // Same exception as in Add, for codes other than 0, 1 and 6.
        throw new InvalidOperationException(StringPool.Lookup(-188355967));
    }

    public override IPoint Subtract(IPoint other)
    {
        // The early returns cover three cases: brre() on this point returns other, brre() on other
        // returns Double(), and a brqz() on this point that passes llf() returns other.
        if (brre())
        {
            return other;
        }

        if (other.brre())
        {
            return Double();
        }

        FieldContext curve = brqt();
        FieldElement2 rationalPoint = brqz();
        if (rationalPoint.llf())
        {
            return other;
        }

        if (curve.bhij() == 6)
        {
            FieldElement2 rationalPoint_ = other.brqz();
            FieldElement2 rationalPoint_1 = other.brrb()[0];
            // The code-6 formula needs the other point's brrb()[0] to pass llg() and its brqz() to
            // fail llf(); otherwise the result is the composed Double().Add(other).
            if (rationalPoint_.llf() || !rationalPoint_1.llg())
            {
                return Double().Add(other);
            }

            FieldElement2 rationalPoint_2 = brra();
            FieldElement2 rationalPoint_3 = brrb()[0];
            FieldElement2 rationalPoint_4 = other.brra();
            FieldElement2 vectorOp = rationalPoint.llo();
            FieldElement2 begin1 = rationalPoint_2.llo();
            FieldElement2 zSquared = rationalPoint_3.llo();
            FieldElement2 rationalPoint_5 = rationalPoint_2.llk(rationalPoint_3);
            FieldElement2 rationalPoint_6 = curve.bhif().llk(zSquared).lli(begin1).lli(rationalPoint_5);
            FieldElement2 rationalPoint_7 = rationalPoint_4.lll();
            FieldElement2 rationalPoint_9 = curve.bhif().lli(rationalPoint_7).llk(zSquared).lli(begin1)
                .llj(rationalPoint_6, vectorOp, zSquared);
            FieldElement2 rationalPoint_10 = rationalPoint_.llk(zSquared);
            FieldElement2 rationalPoint_11 = rationalPoint_10.lli(rationalPoint_6).llo();
            // If rationalPoint_11 passes llf(), the result is other.Double() when rationalPoint_9
            // also passes and curve.ltx() otherwise. A lone llf() on rationalPoint_9 takes the
            // bhig().llq() shortcut.
            if (rationalPoint_11.llf())
            {
                if (rationalPoint_9.llf())
                {
                    return other.Double();
                }
                else
                {
                    return curve.ltx();
                }
            }
            else if (rationalPoint_9.llf())
            {
                return new CurvePoint15(curve, rationalPoint_9, curve.bhig().llq(), brrf());
            }
            else
            {
                FieldElement2 rationalPoint_12 = rationalPoint_9.llo().llk(rationalPoint_10);
                FieldElement2 vectorOp_ = rationalPoint_9.llk(rationalPoint_11).llk(zSquared);
                FieldElement2 rationalPoint_13 = rationalPoint_9.lli(rationalPoint_11).llo().llj(rationalPoint_6, rationalPoint_7,
                    vectorOp_);
                FieldElement2 minLoc = vectorOp_;
                return new CurvePoint15(curve, rationalPoint_12, rationalPoint_13, new FieldElement2[]
                {
                    minLoc
                }, brrf());
            }
        }
        else
        {
            return Double().Add(other);
        }
    }

    public override IPoint Normalize()
    {
        if (brre())
        {
            return this;
        }

        FieldElement2 rationalPoint = brqz();
        if (rationalPoint.llf())
        {
            return this;
        }

        FieldContext curve = brqt();
        // Unlike GetAffineY, this reads the code from the curve, not from brqu(). Points marked by
        // brre() and points whose brqz() passes llf() are returned as the same object before this
        // switch.
        int coordinateSystem = curve.bhij();
        switch (coordinateSystem)
        {
            // Codes other than 0, 1, 5 and 6 throw; this is the only bhij() switch in the class
            // that handles code 5.
            default:
                throw new InvalidOperationException(StringPool.Lookup(-188355967));
            // Every case keeps brqz() as the first value. Codes 0 and 1 replace brra() with
            // brra().lli(brqz()), code 5 with brra().lll(), and code 6 with brra().lli(brrb()[0]);
            // codes 1 and 6 carry brrb()[0] unchanged.
            case 0:
            {
                FieldElement2 rationalPoint_ = brra();
                return new CurvePoint15(curve, rationalPoint, rationalPoint_.lli(rationalPoint), brrf());
            }
            case 1:
            {
                FieldElement2 rationalPoint_ = brra();
                FieldElement2 vectorOp_ = brrb()[0];
                return new CurvePoint15(curve, rationalPoint, rationalPoint_.lli(rationalPoint), new FieldElement2[]
                {
                    vectorOp_
                }, brrf());
            }
            case 5:
            {
                FieldElement2 rationalPoint_ = brra();
                return new CurvePoint15(curve, rationalPoint, rationalPoint_.lll(), brrf());
            }
            case 6:
            {
                FieldElement2 rationalPoint_ = brra();
                FieldElement2 vectorOp_ = brrb()[0];
                return new CurvePoint15(curve, rationalPoint, rationalPoint_.lli(vectorOp_), new FieldElement2[]
                {
                    vectorOp_
                }, brrf());
            }
        }
    }
}
