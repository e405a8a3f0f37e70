/// <summary>
/// Arithmetic on a curve point whose layout depends on the curve's GetCurveKind. Kind 0 stores only
/// X and Y, kinds 1 and 2 store one Z coordinate, and kind 4 stores Z plus a second term in Z slot
/// 1, which GetCachedTerm fills lazily through ComputeSlope. AddPoint, Twice, DoubleThenAdd,
/// TwicePlusSelf and TwiceRepeated each switch on that kind and return newly built points. Outside
/// kind 0, the composite methods fall back to Twice or DoubleWithSign followed by AddPoint. The
/// helpers Square, Cube, Fourth and Sixth are repeated additions, not powers.
/// </summary>
internal sealed class CurvePoint5 : BoundedTransform
{
    internal CurvePoint5(ExpressionContext curve, FieldElement x, FieldElement y) : base(curve, x, y)
    {
        // X and Y must be both null or both set; one without the other throws ArgumentException.
        if ((x == null) != (y == null))
            throw new System.ArgumentException(StringTable2.Lookup(-2077774748));
    }

    internal CurvePoint5(ExpressionContext curve, FieldElement x, FieldElement y, FieldElement[] zs) : base(curve, x, y, zs)
    {
    }

    protected override Expression3 DoublePoint()
    {
        // Builds a point with no curve from GetAffineX and GetAffineY, going through the
        // two-argument constructor and its null check.
        return new CurvePoint5((ExpressionContext)null, this.GetAffineX(), this.GetAffineY());
    }

    public override FieldElement GetZCoord(int index)
    {
        // On a point with four coordinates, Z slot 1 holds the lazily computed term, so it is
        // served through GetCachedTerm, which fills a null slot before returning it.
        if (index == 1 && 4 == this.GetCoordCount())
            return this.GetCachedTerm();
        return base.GetZCoord(index);
    }

    public override Expression3 AddPoint(Expression3 other)
    {
        // Infinity acts as the identity, so if either operand is at infinity the other is returned
        // unchanged.
        if (this.IsInfinity())
            return other;
        if (other.IsInfinity())
            return this;
        // When other is this very point, the chord differences below would be zero, so it is
        // doubled instead.
        if (this == other)
            return this.Twice();
        ExpressionContext curve = this.GetCurve();
        int kind = curve.GetCurveKind();
        FieldElement x1 = this.GetXUnchecked();
        FieldElement y1 = this.GetYUnchecked();
        FieldElement x2 = other.GetXUnchecked();
        FieldElement y2 = other.GetYUnchecked();
        switch (kind)
        {
            case 0:
            {
                FieldElement dx = x2.Subtract(x1);
                FieldElement dy = y2.Subtract(y1);
                // Equal X with equal Y means the same point, which is doubled. Equal X with a
                // different Y means the two points sum to infinity.
                if (dx.IsZero())
                {
                    if (dy.IsZero())
                        return this.Twice();
                    return this.GetCurve().GetInfinity();
                }
                // gamma is the chord slope dy/dx. Kind 0 needs a field Divide here, while the
                // cases that carry Z avoid division altogether.
                FieldElement gamma = dy.Divide(dx);
                FieldElement x3 = gamma.Increment().Subtract(x1).Subtract(x2);
                FieldElement y3 = gamma.Multiply(x1.Subtract(x3)).Subtract(y1);
                return new CurvePoint5(this.GetCurve(), x3, y3);
            }
            case 1:
            {
                // Each point's values are cross-multiplied by the other point's Z. A multiply is
                // skipped whenever that Z IsOne.
                FieldElement z1 = this.ZCoordsInternal()[0];
                FieldElement z2 = other.ZCoordsInternal()[0];
                bool z1IsOne = z1.IsOne();
                bool z2IsOne = z2.IsOne();
                FieldElement u1 = z1IsOne ? y2 : y2.Multiply(z1);
                FieldElement u2 = z2IsOne ? y1 : y1.Multiply(z2);
                FieldElement u = u1.Subtract(u2);
                FieldElement v1 = z1IsOne ? x2 : x2.Multiply(z1);
                FieldElement v2 = z2IsOne ? x1 : x1.Multiply(z2);
                FieldElement v = v1.Subtract(v2);
                // The same tests as in kind 0, applied to the Z-scaled differences u and v.
                if (v.IsZero())
                {
                    if (u.IsZero())
                        return this.Twice();
                    return curve.GetInfinity();
                }
                // w is z1 times z2, cut down to the other factor when either Z is one.
                FieldElement w = z1IsOne ? z2 : z2IsOne ? z1 : z1.Multiply(z2);
                FieldElement vSquared = v.Increment();
                FieldElement vCubed = vSquared.Multiply(v);
                FieldElement vSquaredV2 = vSquared.Multiply(v2);
                // Square here is this class's doubling helper, so a subtracts twice vSquaredV2.
                // x3, y3 and z3 are then built from u, v, w and a without any inversion.
                FieldElement a = u.Increment().Multiply(w).Subtract(vCubed).Subtract(this.Square(vSquaredV2));
                FieldElement x3 = v.Multiply(a);
                FieldElement y3 = vSquaredV2.Subtract(a).MultiplyAndAdd(u, u2, vCubed);
                FieldElement z3 = vCubed.Multiply(w);
                return new CurvePoint5(curve, x3, y3, new FieldElement[1] { z3 });
            }
            case 2:
            case 4:
            {
                FieldElement z1 = this.ZCoordsInternal()[0];
                FieldElement z2 = other.ZCoordsInternal()[0];
                bool z1IsOne = z1.IsOne();
                FieldElement cachedSquare = null;
                FieldElement x3;
                FieldElement y3;
                FieldElement z3;
                // When both points share the same Z and it is not one, X and Y can be subtracted
                // directly, and the result's Z is that shared Z times dx.
                if (!z1IsOne && z1.EqualsValue(z2))
                {
                    FieldElement dx = x1.Subtract(x2);
                    FieldElement dy = y1.Subtract(y2);
                    if (dx.IsZero())
                    {
                        if (dy.IsZero())
                            return this.Twice();
                        return curve.GetInfinity();
                    }
                    FieldElement c = dx.Increment();
                    FieldElement w1 = x1.Multiply(c);
                    FieldElement w2 = x2.Multiply(c);
                    FieldElement a1 = w1.Subtract(w2).Multiply(y1);
                    x3 = dy.Increment().Subtract(w1).Subtract(w2);
                    y3 = w1.Subtract(x3).Multiply(dy).Subtract(a1);
                    z3 = dx.Multiply(z1);
                }
                else
                {
                    FieldElement u2;
                    FieldElement s2;
                    // Otherwise each point is brought to the other's Z scale. A Z that IsOne skips
                    // both of its multiplications.
                    if (z1IsOne)
                    {
                        u2 = x2;
                        s2 = y2;
                    }
                    else
                    {
                        FieldElement z1Squared = z1.Increment();
                        u2 = z1Squared.Multiply(x2);
                        s2 = z1Squared.Multiply(z1).Multiply(y2);
                    }
                    bool z2IsOne = z2.IsOne();
                    FieldElement u1;
                    FieldElement s1;
                    if (z2IsOne)
                    {
                        u1 = x1;
                        s1 = y1;
                    }
                    else
                    {
                        FieldElement z2Squared = z2.Increment();
                        u1 = z2Squared.Multiply(x1);
                        s1 = z2Squared.Multiply(z2).Multiply(y1);
                    }
                    FieldElement h = u1.Subtract(u2);
                    FieldElement r = s1.Subtract(s2);
                    // h and r take the roles of dx and dy, with the same outcomes: doubling for
                    // the same point, infinity for opposite points.
                    if (h.IsZero())
                    {
                        if (r.IsZero())
                            return this.Twice();
                        return curve.GetInfinity();
                    }
                    FieldElement hSquared = h.Increment();
                    FieldElement g = hSquared.Multiply(h);
                    FieldElement v = hSquared.Multiply(u1);
                    x3 = r.Increment().Add(g).Subtract(this.Square(v));
                    y3 = v.Subtract(x3).MultiplyAndAdd(r, g, s1);
                    z3 = h;
                    // z3 starts as h and is multiplied only by the Zs that are not one.
                    if (!z1IsOne)
                        z3 = z3.Multiply(z1);
                    if (!z2IsOne)
                        z3 = z3.Multiply(z2);
                    // If z3 is still the same object as h, both Zs were one. hSquared can then be
                    // handed to ComputeSlope as its second argument, so it does not call
                    // h.Increment() again.
                    if ((object)z3 == (object)h)
                        cachedSquare = hSquared;
                }
                FieldElement[] zs;
                // Kind 4 needs the extra term for the new Z in slot 1; kind 2 stores Z alone.
                if (kind == 4)
                {
                    FieldElement w3 = this.ComputeSlope(z3, cachedSquare);
                    zs = new FieldElement[2] { z3, w3 };
                }
                else
                    zs = new FieldElement[1] { z3 };
                return new CurvePoint5(curve, x3, y3, zs);
            }
            default:
                throw new System.InvalidOperationException(StringTable2.Lookup(-2077773767));
        }
    }

    public override Expression3 Twice()
    {
        // Infinity doubles to itself. A zero Y returns infinity, which also keeps case 0 from
        // dividing by twice a zero Y.
        if (this.IsInfinity())
            return this;
        ExpressionContext curve = this.GetCurve();
        FieldElement y1 = this.GetYUnchecked();
        if (y1.IsZero())
            return curve.GetInfinity();
        int kind = curve.GetCurveKind();
        FieldElement x1 = this.GetXUnchecked();
        switch (kind)
        {
            case 0:
            {
                FieldElement x1Squared = x1.Increment();
                // The tangent slope is three times x1.Increment() plus the curve's coefficient A,
                // divided by twice y1; Cube and Square are the tripling and doubling helpers.
                FieldElement gamma = this.Cube(x1Squared).Add(this.GetCurve().GetCoefficientA()).Divide(this.Square(y1));
                FieldElement x3 = gamma.Increment().Subtract(this.Square(x1));
                FieldElement y3 = gamma.Multiply(x1.Subtract(x3)).Subtract(y1);
                return new CurvePoint5(this.GetCurve(), x3, y3);
            }
            case 1:
            {
                FieldElement z1 = this.ZCoordsInternal()[0];
                bool z1IsOne = z1.IsOne();
                // w starts as coefficient A. It is scaled by z1.Increment() only when A is
                // non-zero and Z is not one, then gains three times x1.Increment().
                FieldElement w = this.GetCurve().GetCoefficientA();
                if (!w.IsZero() && !z1IsOne)
                    w = w.Multiply(z1.Increment());
                w = w.Add(this.Cube(x1.Increment()));
                FieldElement s;
                FieldElement t;
                // With Z equal to one, s is simply y1 and t is y1.Increment(); otherwise both fold
                // z1 in.
                if (z1IsOne)
                {
                    s = y1;
                    t = y1.Increment();
                }
                else
                {
                    s = y1.Multiply(z1);
                    t = s.Multiply(y1);
                }
                FieldElement xt = x1.Multiply(t);
                FieldElement b = this.Fourth(xt);
                FieldElement h = w.Increment().Subtract(this.Square(b));
                FieldElement twoS = this.Square(s);
                FieldElement x3 = h.Multiply(twoS);
                FieldElement twoT = this.Square(t);
                FieldElement y3 = b.Subtract(h).Multiply(w).Subtract(this.Square(twoT.Increment()));
                // With Z equal to one, twoT already gives the needed value, so twoS.Increment() is
                // skipped.
                FieldElement fourSSquared = z1IsOne ? this.Square(twoT) : twoS.Increment();
                FieldElement z3 = this.Square(fourSSquared).Multiply(s);
                return new CurvePoint5(curve, x3, y3, new FieldElement[1] { z3 });
            }
            case 2:
            {
                FieldElement z1 = this.ZCoordsInternal()[0];
                bool z1IsOne = z1.IsOne();
                FieldElement y1Squared = y1.Increment();
                FieldElement t = y1Squared.Increment();
                FieldElement a4 = this.GetCurve().GetCoefficientA();
                FieldElement a4Neg = a4.Square();
                FieldElement m;
                FieldElement s;
                // A separate path applies when a4.Square() as a number equals BigNumber.axja(3).
                // It builds m from x1 plus and minus Z's Increment instead of from x1 alone.
                if (a4Neg.GetNumber().Equals(BigNumber.axja(3)))
                {
                    FieldElement z1Squared = z1IsOne ? z1 : z1.Increment();
                    m = this.Cube(x1.Add(z1Squared).Multiply(x1.Subtract(z1Squared)));
                    s = this.Fourth(y1Squared.Multiply(x1));
                }
                else
                {
                    FieldElement x1Squared = x1.Increment();
                    m = this.Cube(x1Squared);
                    // With Z equal to one, A is added as it is, and with A zero it is skipped.
                    // Otherwise A is scaled by Z's Increment applied twice.
                    if (z1IsOne)
                        m = m.Add(a4);
                    else if (!a4.IsZero())
                    {
                        FieldElement z1Pow4 = (z1IsOne ? z1 : z1.Increment()).Increment();
                        // When a4Neg.GetSign() is below a4.GetSign(), the product with a4Neg is
                        // subtracted; otherwise the product with a4 is added. ComputeSlope makes
                        // the same choice.
                        if (a4Neg.GetSign() < a4.GetSign())
                            m = m.Subtract(z1Pow4.Multiply(a4Neg));
                        else
                            m = m.Add(z1Pow4.Multiply(a4));
                    }
                    s = this.Fourth(x1.Multiply(y1Squared));
                }
                FieldElement x3 = m.Increment().Subtract(this.Square(s));
                FieldElement y3 = s.Subtract(x3).Multiply(m).Subtract(this.Sixth(t));
                // z3 is twice y1, multiplied by z1 unless Z is one.
                FieldElement z3 = this.Square(y1);
                if (!z1IsOne)
                    z3 = z3.Multiply(z1);
                return new CurvePoint5(curve, x3, y3, new FieldElement[1] { z3 });
            }
            case 4:
                // Kind 4 doubles through DoubleWithSign(true), so the result also carries its
                // slot-1 term.
                return this.DoubleWithSign(true);
            default:
                throw new System.InvalidOperationException(StringTable2.Lookup(-2077773767));
        }
    }

    public override Expression3 DoubleThenAdd(Expression3 other)
    {
        // Doubling this and adding this again is TwicePlusSelf. If this is infinity, the result is
        // other; if other is infinity, the result is just Twice.
        if (this == other)
            return this.TwicePlusSelf();
        if (this.IsInfinity())
            return other;
        if (other.IsInfinity())
            return this.Twice();
        FieldElement y1 = this.GetYUnchecked();
        // A zero Y makes the doubled point infinity, so only other remains.
        if (y1.IsZero())
            return other;
        int kind = this.GetCurve().GetCurveKind();
        switch (kind)
        {
            case 0:
            {
                FieldElement x1 = this.GetXUnchecked();
                FieldElement x2 = other.GetXUnchecked();
                FieldElement y2 = other.GetYUnchecked();
                FieldElement dx = x2.Subtract(x1);
                FieldElement dy = y2.Subtract(y1);
                // Equal X with equal Y means other is this point, so the result is TwicePlusSelf.
                // Equal X with a different Y means other is this point's opposite, and twice this
                // minus this leaves this.
                if (dx.IsZero())
                {
                    if (dy.IsZero())
                        return this.TwicePlusSelf();
                    return this;
                }
                FieldElement xSquared = dx.Increment();
                FieldElement d = xSquared.Multiply(this.Square(x1).Add(x2)).Subtract(dy.Increment());
                // A zero d returns infinity rather than inverting zero on the next line.
                if (d.IsZero())
                    return this.GetCurve().GetInfinity();
                // One Invert serves both l1 and l2. That single inversion lets this case avoid a
                // separate Twice followed by AddPoint.
                FieldElement inverse = d.Multiply(dx).Invert();
                FieldElement l1 = d.Multiply(inverse).Multiply(dy);
                FieldElement l2 = this.Square(y1).Multiply(xSquared).Multiply(dx).Multiply(inverse).Subtract(l1);
                FieldElement x4 = l2.Subtract(l1).Multiply(l1.Add(l2)).Add(x2);
                FieldElement y4 = x1.Subtract(x4).Multiply(l2).Subtract(y1);
                return new CurvePoint5(this.GetCurve(), x4, y4);
            }
            case 4:
                // The slot-1 term is skipped because AddPoint computes a fresh one for its own
                // result; a null slot would be filled later by GetCachedTerm if it is ever needed.
                return this.DoubleWithSign(false).AddPoint(other);
            default:
                return this.Twice().AddPoint(other);
        }
    }

    public override Expression3 TwicePlusSelf()
    {
        if (this.IsInfinity())
            return this;
        FieldElement y1 = this.GetYUnchecked();
        // A zero Y makes the doubled point infinity, so adding this again gives this.
        if (y1.IsZero())
            return this;
        int kind = this.GetCurve().GetCurveKind();
        switch (kind)
        {
            case 0:
            {
                FieldElement x1 = this.GetXUnchecked();
                FieldElement twoY1 = this.Square(y1);
                FieldElement xSquared = twoY1.Increment();
                FieldElement z = this.Cube(x1.Increment()).Add(this.GetCurve().GetCoefficientA());
                FieldElement zSquared = z.Increment();
                FieldElement d = this.Cube(x1).Multiply(xSquared).Subtract(zSquared);
                // A zero d returns infinity rather than inverting zero.
                if (d.IsZero())
                    return this.GetCurve().GetInfinity();
                FieldElement inverse = d.Multiply(twoY1).Invert();
                FieldElement l1 = d.Multiply(inverse).Multiply(z);
                FieldElement l2 = xSquared.Increment().Multiply(inverse).Subtract(l1);
                FieldElement x4 = l2.Subtract(l1).Multiply(l1.Add(l2)).Add(x1);
                FieldElement y4 = x1.Subtract(x4).Multiply(l2).Subtract(y1);
                return new CurvePoint5(this.GetCurve(), x4, y4);
            }
            case 4:
                // As in DoubleThenAdd, the intermediate point's slot-1 term is left for AddPoint
                // to recompute.
                return this.DoubleWithSign(false).AddPoint(this);
            default:
                return this.Twice().AddPoint(this);
        }
    }

    public override Expression3 TwiceRepeated(int count)
    {
        // A negative count throws. A count of 0, or a point at infinity, returns this, and a count
        // of 1 is plain Twice.
        if (count < 0)
            throw new System.ArgumentException(StringTable2.Lookup(-2077764784), StringTable2.Lookup(-2077774055));
        if (count == 0 || this.IsInfinity())
            return this;
        if (count == 1)
            return this.Twice();
        ExpressionContext curve = this.GetCurve();
        FieldElement y1 = this.GetYUnchecked();
        if (y1.IsZero())
            return curve.GetInfinity();
        int kind = curve.GetCurveKind();
        FieldElement w1 = curve.GetCoefficientA();
        FieldElement x1 = this.GetXUnchecked();
        // When no Z coordinate is stored, a Z is built from BigNumber.axid through the curve's
        // ToFieldElement.
        FieldElement z1 = this.ZCoordsInternal().Length >= 1 ? this.ZCoordsInternal()[0] : curve.ToFieldElement(BigNumber.axid);
        // Before the loop, every kind is moved into the form the loop doubles in, which is the
        // form DoubleWithSign uses. Kind 1 rescales X and Y by Z and by Z's Increment, kind 2 gets
        // w1 from ComputeSlope, and kind 4 reads its cached slot.
        if (!z1.IsOne())
        {
            switch (kind)
            {
                case 1:
                    FieldElement z1Squared = z1.Increment();
                    x1 = x1.Multiply(z1);
                    y1 = y1.Multiply(z1Squared);
                    w1 = this.ComputeSlope(z1, z1Squared);
                    break;
                case 2:
                    w1 = this.ComputeSlope(z1, (FieldElement)null);
                    break;
                case 4:
                    w1 = this.GetCachedTerm();
                    break;
            }
        }
        // Each pass doubles once, so count 3 gives eight times the point. w1 is updated only while
        // it is non-zero, and a zero Y part-way through returns infinity.
        for (int index = 0; index < count; ++index)
        {
            if (y1.IsZero())
                return curve.GetInfinity();
            FieldElement x1Squared = x1.Increment();
            FieldElement m = this.Cube(x1Squared);
            FieldElement twoY1 = this.Square(y1);
            FieldElement twoY1Squared = twoY1.Multiply(y1);
            FieldElement s = this.Square(x1.Multiply(twoY1Squared));
            FieldElement fourT = twoY1Squared.Increment();
            FieldElement eightT = this.Square(fourT);
            if (!w1.IsZero())
            {
                m = m.Add(w1);
                w1 = this.Square(eightT.Multiply(w1));
            }
            x1 = m.Increment().Subtract(this.Square(s));
            y1 = m.Multiply(s.Subtract(x1)).Subtract(eightT);
            z1 = z1.IsOne() ? twoY1 : twoY1.Multiply(z1);
        }
        // Results are turned back into the point's own kind. Kind 0 multiplies X by the inverse's
        // Increment and Y by that times the inverse again, so it again stores only X and Y. Kind 1
        // folds Z back into X and Z, kind 2 drops w1, and kind 4 keeps it.
        switch (kind)
        {
            case 0:
            {
                FieldElement zInverse = z1.Invert();
                FieldElement zInverse2 = zInverse.Increment();
                FieldElement zInverse3 = zInverse2.Multiply(zInverse);
                return new CurvePoint5(curve, x1.Multiply(zInverse2), y1.Multiply(zInverse3));
            }
            case 1:
            {
                x1 = x1.Multiply(z1);
                z1 = z1.Multiply(z1.Increment());
                return new CurvePoint5(curve, x1, y1, new FieldElement[1] { z1 });
            }
            case 2:
                return new CurvePoint5(curve, x1, y1, new FieldElement[1] { z1 });
            case 4:
                return new CurvePoint5(curve, x1, y1, new FieldElement[2] { z1, w1 });
            default:
                throw new System.InvalidOperationException(StringTable2.Lookup(-2077773767));
        }
    }

    /// <summary>
    /// Adds the value to itself, giving twice it: 5 gives 10.
    /// </summary>
    protected FieldElement Square(FieldElement value)
    {
        return value.Add(value);
    }

    /// <summary>
    /// Twice the value plus the value, so three times it: 5 gives 15.
    /// </summary>
    protected FieldElement Cube(FieldElement value)
    {
        return this.Square(value).Add(value);
    }

    /// <summary>
    /// Doubling twice gives four times the value: 5 gives 20.
    /// </summary>
    protected FieldElement Fourth(FieldElement value)
    {
        return this.Square(this.Square(value));
    }

    /// <summary>
    /// Fourth of Square is 4 times 2 times the value, which is eight times it: 5 gives 40.
    /// </summary>
    protected FieldElement Sixth(FieldElement value)
    {
        return this.Fourth(this.Square(value));
    }

    protected FieldElement Combine(FieldElement a, FieldElement b, FieldElement aSquared, FieldElement bSquared)
    {
        return a.Add(b).Increment().Subtract(aSquared).Subtract(bSquared);
    }

    public override Expression3 Negate()
    {
        // A point at infinity returns itself. Any other point keeps X and any Z coordinates and
        // replaces Y with the result of its Square(); kind 0 is rebuilt without a Z array.
        if (this.IsInfinity())
            return this;
        ExpressionContext curve = this.GetCurve();
        int kind = curve.GetCurveKind();
        if (kind != 0)
            return new CurvePoint5(curve, this.GetXUnchecked(), this.GetYUnchecked().Square(), this.ZCoordsInternal());
        return new CurvePoint5(curve, this.GetXUnchecked(), this.GetYUnchecked().Square());
    }

    /// <summary>
    /// Returns coefficient A unchanged when A is zero or Z is one. Otherwise it starts from
    /// zSquared.Increment(), computing zSquared from z when the caller passes null. It then scales
    /// by whichever of a4 and a4Neg has the smaller GetSign, and an a4Neg product also goes through
    /// Square().
    /// </summary>
    protected FieldElement ComputeSlope(FieldElement z, FieldElement zSquared)
    {
        FieldElement a4 = this.GetCurve().GetCoefficientA();
        if (a4.IsZero() || z.IsOne())
            return a4;
        if (zSquared == null)
            zSquared = z.Increment();
        FieldElement w = zSquared.Increment();
        FieldElement a4Neg = a4.Square();
        if (a4Neg.GetSign() < a4.GetSign())
            w = w.Multiply(a4Neg).Square();
        else
            w = w.Multiply(a4);
        return w;
    }

    /// <summary>
    /// The ZCoordsInternal array must have at least two entries. When slot 1 is null it is filled
    /// from ComputeSlope and returned, so points built with calculateW false get their term on
    /// first use.
    /// </summary>
    protected FieldElement GetCachedTerm()
    {
        FieldElement[] zs = this.ZCoordsInternal();
        FieldElement w = zs[1];
        if (w == null)
            zs[1] = w = this.ComputeSlope(zs[0], (FieldElement)null);
        return w;
    }

    /// <summary>
    /// Doubles a kind-4 point with the same steps as one TwiceRepeated pass. calculateW decides
    /// whether the new slot-1 term is computed now or left null for GetCachedTerm.
    /// </summary>
    protected CurvePoint5 DoubleWithSign(bool calculateW)
    {
        FieldElement x1 = this.GetXUnchecked();
        FieldElement y1 = this.GetYUnchecked();
        FieldElement z1 = this.ZCoordsInternal()[0];
        FieldElement w1 = this.GetCachedTerm();
        FieldElement x1Squared = x1.Increment();
        FieldElement m = this.Cube(x1Squared).Add(w1);
        FieldElement twoY1 = this.Square(y1);
        FieldElement twoY1Squared = twoY1.Multiply(y1);
        FieldElement s = this.Square(x1.Multiply(twoY1Squared));
        FieldElement x3 = m.Increment().Subtract(this.Square(s));
        FieldElement fourT = twoY1Squared.Increment();
        FieldElement eightT = this.Square(fourT);
        FieldElement y3 = m.Multiply(s.Subtract(x3)).Subtract(eightT);
        FieldElement w3 = calculateW ? this.Square(eightT.Multiply(w1)) : (FieldElement)null;
        FieldElement z3 = z1.IsOne() ? twoY1 : twoY1.Multiply(z1);
        FieldElement[] zs = new FieldElement[2]
        {
            z3,
            w3
        };
        return new CurvePoint5(this.GetCurve(), x3, y3, zs);
    }
}
