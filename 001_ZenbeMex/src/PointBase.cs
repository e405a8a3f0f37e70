/// <summary>
/// Curve point whose state is an x coordinate, a second coordinate L and one z element
/// (PeekElements()[0]); GetSecondRaw recovers y as (L + x)·x / z. Multiply combines two points,
/// Next doubles one, and Compose gives Next of this combined with other, using a single-pass
/// formula when other has z equal to one. Negate adds z to L. An empty point is the identity for
/// Multiply and Compose. An x of zero marks a special point that each arithmetic operation handles
/// separately. Every result is a new PointBase.
/// </summary>
internal sealed class PointBase : BaseRatio
{
    internal PointBase(CurveContext curve, FieldElement x, FieldElement y)
        : base(curve, x, y)
    {
    }

    internal PointBase(CurveContext curve, FieldElement x, FieldElement y, FieldElement[] zs)
        : base(curve, x, y, zs)
    {
    }

    protected override Operand ReduceToBase()
    {
        // Builds a copy from the checked coordinates with a null curve, so the result carries no
        // CurveContext.
        return new PointBase(null, GetFirstChecked(), GetSecondChecked());
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override FieldElement GetSecondRaw()
    {
        FieldElement x = PeekFirst();
        FieldElement lambda = PeekSecond();
        // For an empty point or an x of zero, the stored second coordinate is returned as is.
        if (IsEmpty() || x.IsZero())
        {
            return lambda;
        }
        // y = (L + x)·x, divided by z only when z is not one, which saves a division for points
        // that are already normalized.
        FieldElement y = lambda.Add(x).Multiply(x);
        FieldElement z = PeekElements()[0];
        if (!z.IsOne())
        {
            y = y.Divide(z);
        }
        return y;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected internal override bool IsZero()
    {
        FieldElement x = PeekFirst();
        if (x.IsZero())
        {
            return false;
        }
        // Returns true only when x is non-zero and the lowest bits of the second coordinate and of
        // x differ.
        return !(PeekSecond().TestBitZero() == x.TestBitZero());
    }

    public override Operand Multiply(Operand other)
    {
        // An empty operand acts as the identity on either side.
        if (IsEmpty())
        {
            return other;
        }
        if (other.IsEmpty())
        {
            return this;
        }
        FieldElement x3;
        CurveContext curve = GetContext();
        FieldElement x1 = PeekFirst();
        FieldElement z1;
        FieldElement b;
        FieldElement z2;
        FieldElement u2;
        FieldElement u1;
        FieldElement a;
        FieldElement z3;
        FieldElement product;
        FieldElement x2 = other.PeekFirst();
        // When this x is zero, two such points give infinity; otherwise the operands swap so that
        // the non-zero point becomes this.
        if (x1.IsZero())
        {
            if (x2.IsZero())
            {
                return curve.GetInfinity();
            }
            return other.Multiply(this);
        }
        FieldElement s2;
        FieldElement s1;
        FieldElement slope;
        FieldElement l1 = PeekSecond();
        z1 = PeekElements()[0];
        FieldElement l2 = other.PeekSecond();
        z2 = other.PeekElements()[0];
        bool z1IsOne = z1.IsOne();
        // Each point is scaled by the other's z so both share a denominator; a multiplication is
        // skipped when that z is one.
        u2 = x2;
        s2 = l2;
        if (!z1IsOne)
        {
            u2 = u2.Multiply(z1);
            s2 = s2.Multiply(z1);
        }
        bool z2IsOne = z2.IsOne();
        u1 = x1;
        s1 = l1;
        if (!z2IsOne)
        {
            u1 = u1.Multiply(z2);
            s1 = s1.Multiply(z2);
        }
        // a and b sum the scaled second and x coordinates. A zero b means equal x; if a is also
        // zero the points are the same and are doubled via Next, otherwise they are opposite and
        // give infinity.
        a = s1.Add(s2);
        b = u1.Add(u2);
        if (b.IsZero())
        {
            if (a.IsZero())
            {
                return Next();
            }
            return curve.GetInfinity();
        }
        FieldElement y1;
        FieldElement l3;
        FieldElement au2;
        // When the other x is zero, this point is normalized and the affine slope formula is used,
        // so the result has z3 = 1.
        if (x2.IsZero())
        {
            Operand normalized = Normalize();
            x1 = normalized.GetFirstRaw();
            y1 = normalized.GetSecondRaw();
            FieldElement y2 = l2;
            slope = y1.Add(y2).Divide(x1);
            x3 = slope.Square().Add(slope).Add(x1).Add(curve.GetA());
            // An x3 of zero yields the special point whose second coordinate is the square root of
            // the curve's b; the same check follows in the general branch.
            if (x3.IsZero())
            {
                return new PointBase(curve, x3, curve.GetB().Sqrt());
            }
            l3 = slope.Multiply(x1.Add(x3)).Add(x3).Add(y1).Divide(x3).Add(x3);
            z3 = curve.FromNumber(BigNumber.One);
        }
        else
        {
            // General case: b is squared and z3 = a·b², further multiplied by each input z that is
            // not one.
            b = b.Square();
            FieldElement au1 = a.Multiply(u1);
            au2 = a.Multiply(u2);
            x3 = au1.Multiply(au2);
            if (x3.IsZero())
            {
                return new PointBase(curve, x3, curve.GetB().Sqrt());
            }
            product = a.Multiply(b);
            if (!z2IsOne)
            {
                product = product.Multiply(z2);
            }
            l3 = au2.Add(b).SquarePlusProduct(product, l1.Add(z1));
            z3 = product;
            if (!z1IsOne)
            {
                z3 = z3.Multiply(z1);
            }
        }
        return new PointBase(curve, x3, l3, new FieldElement[]
        {
            z3
        });
    }

    public override Operand Next()
    {
        if (IsEmpty())
        {
            return this;
        }
        FieldElement t;
        CurveContext curve = GetContext();
        FieldElement z1;
        bool z1IsOne;
        FieldElement x1 = PeekFirst();
        // A point with x equal to zero doubles to infinity.
        if (x1.IsZero())
        {
            return curve.GetInfinity();
        }
        FieldElement l1 = PeekSecond();
        z1 = PeekElements()[0];
        z1IsOne = z1.IsOne();
        // Products with z1 and z1² are skipped when z1 is one, so normalized inputs cost fewer
        // multiplications.
        FieldElement l1z1 = z1IsOne ? l1 : l1.Multiply(z1);
        FieldElement z1Sq = z1IsOne ? z1 : z1.Square();
        FieldElement a = curve.GetA();
        FieldElement x3;
        FieldElement z3;
        FieldElement aZ1Sq = z1IsOne ? a : a.Multiply(z1Sq);
        // t = L² + L·z + a·z²; a zero t yields the special point with x equal to zero.
        t = l1.Square().Add(l1z1).Add(aZ1Sq);
        if (t.IsZero())
        {
            return new PointBase(curve, t, curve.GetB().Sqrt());
        }
        // The result has x3 = t² and z3 = t·z1².
        x3 = t.Square();
        z3 = z1IsOne ? t : t.Multiply(z1Sq);
        FieldElement l3 = (z1IsOne ? x1 : x1.Multiply(z1)).SquarePlusProduct(t, l1z1).Add(x3).Add(z3);
        return new PointBase(curve, x3, l3, new FieldElement[]
        {
            z3
        });
    }

    public override Operand Compose(Operand other)
    {
        if (IsEmpty())
        {
            return other;
        }
        if (other.IsEmpty())
        {
            // With this present but other empty, the result is just Next().
            return Next();
        }
        CurveContext curve = GetContext();
        FieldElement f;
        FieldElement z1Sq;
        FieldElement t;
        FieldElement g;
        FieldElement x1 = PeekFirst();
        if (x1.IsZero())
        {
            // When this x is zero, other is returned unchanged.
            return other;
        }
        FieldElement x2 = other.PeekFirst();
        FieldElement z1;
        FieldElement l1Sq;
        FieldElement l2Plus1;
        FieldElement x2z1Sq;
        FieldElement z3;
        FieldElement z2 = other.PeekElements()[0];
        // The single-pass formula needs the other point to have a non-zero x and a z of one; any
        // other case falls back to Next() followed by Multiply.
        if (x2.IsZero() || !z2.IsOne())
        {
            return Next().Multiply(other);
        }
        FieldElement l1 = PeekSecond();
        z1 = PeekElements()[0];
        FieldElement l2 = other.PeekSecond();
        FieldElement x1Sq = x1.Square();
        l1Sq = l1.Square();
        z1Sq = z1.Square();
        FieldElement l1z1 = l1.Multiply(z1);
        t = curve.GetA().Multiply(z1Sq).Add(l1Sq).Add(l1z1);
        l2Plus1 = l2.AddOne();
        f = curve.GetA().Add(l2Plus1).Multiply(z1Sq).Add(l1Sq).MultiplyPlusProduct(t, x1Sq, z1Sq);
        x2z1Sq = x2.Multiply(z1Sq);
        g = x2z1Sq.Add(t).Square();
        // A zero g together with a zero f means the result equals other doubled; a zero g alone
        // gives infinity, and a zero f alone yields the special point with x equal to zero.
        if (g.IsZero())
        {
            if (f.IsZero())
            {
                return other.Next();
            }
            return curve.GetInfinity();
        }
        if (f.IsZero())
        {
            return new PointBase(curve, f, curve.GetB().Sqrt());
        }
        // The result has x3 = f²·x2·z1² and z3 = f·g·z1².
        FieldElement x3 = f.Square().Multiply(x2z1Sq);
        z3 = f.Multiply(g).Multiply(z1Sq);
        FieldElement l3 = f.Add(g).Square().MultiplyPlusProduct(t, l2Plus1, z3);
        return new PointBase(curve, x3, l3, new FieldElement[]
        {
            z3
        });
    }

    public override Operand Negate()
    {
        if (IsEmpty())
        {
            return this;
        }
        FieldElement x = PeekFirst();
        // A point with x equal to zero is returned as its own negative; otherwise z is added to L
        // while x and z are kept.
        if (x.IsZero())
        {
            return this;
        }
        FieldElement l = PeekSecond();
        FieldElement z = PeekElements()[0];
        return new PointBase(GetContext(), x, l.Add(z), new FieldElement[]
        {
            z
        });
    }
}
