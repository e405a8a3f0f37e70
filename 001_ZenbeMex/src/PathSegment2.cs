/*
 * Point arithmetic on a curve whose points carry X, a second coordinate L read through
 * GetYUnchecked, and one Z value; affine y is not stored but derived in AffineY. Add, Double,
 * Subtract and Negate work on these coordinates, through FieldElement methods or through raw word
 * arrays passed to gys, and return new points instead of changing this one. A point with X zero is
 * handled separately throughout: it is created with the curve's coefficient B as its second
 * coordinate and no Z array.
 */
using System;

internal sealed class PathSegment2 : ExpressionBase
{
    internal PathSegment2(ExpressionContext curve, FieldElement x, FieldElement y) : base(curve, x, y)
    {
    }

    internal PathSegment2(ExpressionContext curve, FieldElement x, FieldElement y, FieldElement[] zs) : base(curve, x, y, zs)
    {
    }

    /// <summary>
    /// The copy has a null curve and only the affine X and Y, with no Z values.
    /// </summary>
    protected override Expression3 Duplicate()
    {
        return new PathSegment2(null, this.GetAffineX(), this.GetAffineY());
    }

    /// <summary>
    /// The stored second coordinate is L, so y is computed as (L + X)·X, divided by Z unless Z is
    /// one. The infinity point and any point with X zero return L itself.
    /// </summary>
    public override FieldElement AffineY()
    {
        FieldElement x = this.GetXUnchecked();
        FieldElement l = this.GetYUnchecked();
        if (this.IsInfinity() || x.IsZero())
        {
            return l;
        }
        FieldElement y = l.Add(x).Multiply(x);
        FieldElement z = this.ZCoordsInternal()[0];
        if (!z.IsOne())
        {
            y = y.Divide(z);
        }
        return y;
    }

    protected internal override bool HasDifferentZ()
    {
        FieldElement x = this.GetXUnchecked();
        if (x.IsZero())
        {
            return false;
        }
        return this.GetYUnchecked().IsEven() != x.IsEven();
    }

    public override Expression3 Add(Expression3 other)
    {
        if (this.IsInfinity())
        {
            return other;
        }
        if (other.IsInfinity())
        {
            return this;
        }

        ExpressionContext curve = this.GetCurve();
        EncodedEntry x1 = (EncodedEntry)this.GetXUnchecked();
        EncodedEntry x2 = (EncodedEntry)other.GetXUnchecked();

        // If this point has X zero, the operands are swapped so that the x2-zero branch below
        // handles it; if both have X zero, the sum is infinity.
        if (x1.IsZero())
        {
            if (x2.IsZero())
            {
                return curve.GetInfinity();
            }
            return other.AddPoint(this);
        }

        EncodedEntry l1 = (EncodedEntry)this.GetYUnchecked();
        EncodedEntry z1 = (EncodedEntry)this.ZCoordsInternal()[0];
        EncodedEntry l2 = (EncodedEntry)other.GetYUnchecked();
        EncodedEntry z2 = (EncodedEntry)other.ZCoordsInternal()[0];

        // u1 and s1 hold x1 and l1 combined with z2, and u2 and s2 hold x2 and l2 combined with
        // z1. When the relevant Z is one, a plain copy replaces the combination, so both points
        // are compared on equal terms.
        ulong[] s1 = ArrayFactory.ahoi(13);
        ulong[] u2 = ArrayUtil3.djpv();
        ulong[] s2 = ArrayUtil3.djpv();
        ulong[] u1 = ArrayUtil3.djpv();

        bool z1IsOne = z1.IsOne();
        if (z1IsOne)
        {
            ArrayUtil3.djpv(x2.ckxa, u2);
            ArrayUtil3.djpv(l2.ckxa, s2);
        }
        else
        {
            gys.bmxl(x2.ckxa, z1.ckxa, u2);
            gys.bmxl(l2.ckxa, z1.ckxa, s2);
        }
        bool z2IsOne = z2.IsOne();
        if (z2IsOne)
        {
            ArrayUtil3.djpv(x1.ckxa, u1);
            ArrayUtil3.djpv(l1.ckxa, s1);
        }
        else
        {
            gys.bmxl(x1.ckxa, z2.ckxa, u1);
            gys.bmxl(l1.ckxa, z2.ckxa, s1);
        }
        gys.bmxj(s1, s2);
        gys.bmxi(u1, u2, s1);
        // Equal combined X means the points share X. If L is also equal they are the same point,
        // which is doubled; otherwise they cancel to infinity.
        if (ArrayUtil3.djpw(s1))
        {
            if (ArrayUtil3.djpw(s2))
            {
                return this.Double();
            }
            return curve.GetInfinity();
        }

        // The other point has X zero, so this one is normalized and the sum is done with
        // FieldElement operations, returning Z equal to one.
        if (x2.IsZero())
        {
            Expression3 normalized = this.Normalize();
            x1 = (EncodedEntry)normalized.GetX();
            FieldElement y1 = normalized.GetY();
            FieldElement y2 = l2;
            FieldElement lambda = y1.Add(y2).Divide(x1);
            FieldElement x3 = lambda.Increment().Add(lambda).Add(x1);
            if (x3.IsZero())
            {
                return new PathSegment2(curve, x3, curve.GetCoefficientB());
            }
            FieldElement l3 = lambda.Multiply(x1.Add(x3)).Add(x3).Add(y1).Divide(x3).Add(x3);
            FieldElement one = curve.ToFieldElement(BigNumber.axid);
            return new PathSegment2(curve, x3, l3, new FieldElement[]
            {
                one
            });
        }

        gys.bmxo(s1, s1);
        gys.bmxl(u1, s2, u1);
        gys.bmxl(u2, s2, u2);
        ulong[] x3Value = u1;
        gys.bmxl(x3Value, u2, x3Value);
        // A result with X zero is returned in the special X-zero form.
        if (ArrayUtil3.djpw(x3Value))
        {
            return new PathSegment2(curve, new EncodedEntry(x3Value), curve.GetCoefficientB());
        }
        ulong[] z3Value = s2;
        gys.bmxl(z3Value, s1, z3Value);
        // Each input's Z is folded into z3 only when it isn't one, matching the plain copies made
        // above.
        if (!z2IsOne)
        {
            gys.bmxl(z3Value, z2.ckxa, z3Value);
        }
        ulong[] l3Value = u2;
        gys.bmxj(s1, l3Value);
        gys.bmxq(l3Value, s1);
        gys.bmxi(l1.ckxa, z1.ckxa, l3Value);
        gys.bmxm(z3Value, l3Value, s1);
        gys.bmxm(s1, l3Value);
        if (!z1IsOne)
        {
            gys.bmxl(z3Value, z1.ckxa, z3Value);
        }
        return new PathSegment2(curve, new EncodedEntry(x3Value), new EncodedEntry(l3Value), new FieldElement[]
        {
            new EncodedEntry(z3Value)
        });
    }

    /// <summary>
    /// Infinity stays infinity, and a point with X zero doubles to infinity. z1IsOne lets several
    /// products reuse z1 or t instead of computing them, and a zero t gives the X-zero form.
    /// </summary>
    public override Expression3 Double()
    {
        if (this.IsInfinity())
        {
            return this;
        }
        ExpressionContext curve = this.GetCurve();
        FieldElement x1 = this.GetXUnchecked();
        if (x1.IsZero())
        {
            return curve.GetInfinity();
        }
        FieldElement l1 = this.GetYUnchecked();
        FieldElement z1 = this.ZCoordsInternal()[0];
        bool z1IsOne = z1.IsOne();
        FieldElement z1Sq = z1IsOne ? z1 : z1.Increment();
        FieldElement t;
        if (z1IsOne)
        {
            t = l1.Increment().Add(l1);
        }
        else
        {
            t = l1.Add(z1).Multiply(l1);
        }
        if (t.IsZero())
        {
            return new PathSegment2(curve, t, curve.GetCoefficientB());
        }
        FieldElement x3 = t.Increment();
        FieldElement z3 = z1IsOne ? t : t.Multiply(z1Sq);
        FieldElement x1Z1Sq = l1.Add(x1).Increment();
        FieldElement z1Quad = z1IsOne ? z1 : z1Sq.Increment();
        FieldElement l3 = x1Z1Sq.Add(t).Add(z1Sq).Multiply(x1Z1Sq).Add(z1Quad).Add(x3).Add(z3);
        return new PathSegment2(curve, x3, l3, new FieldElement[]
        {
            z3
        });
    }

    /// <summary>
    /// Every early path returns this point doubled plus other. With this at infinity that is other,
    /// and with other at infinity it is this.Double(). With this at X zero it is other. When other
    /// has X zero or a Z that isn't one, it falls back to Double().AddPoint(other). The closing
    /// branch computes the result directly from a and b when other's Z is one.
    /// </summary>
    public override Expression3 Subtract(Expression3 other)
    {
        if (this.IsInfinity())
        {
            return other;
        }
        if (other.IsInfinity())
        {
            return this.Double();
        }
        ExpressionContext curve = this.GetCurve();
        FieldElement x1 = this.GetXUnchecked();
        if (x1.IsZero())
        {
            return other;
        }
        FieldElement x2 = other.GetXUnchecked();
        FieldElement z2 = other.ZCoordsInternal()[0];
        if (x2.IsZero() || !z2.IsOne())
        {
            return this.Double().AddPoint(other);
        }
        FieldElement l1 = this.GetYUnchecked();
        FieldElement z1 = this.ZCoordsInternal()[0];
        FieldElement l2 = other.GetYUnchecked();
        FieldElement x1Sq = x1.Increment();
        FieldElement l1Sq = l1.Increment();
        FieldElement z1Sq = z1.Increment();
        FieldElement l1Z1 = l1.Multiply(z1);
        FieldElement t = l1Sq.Add(l1Z1);
        FieldElement l2Plus1 = l2.Negate();
        FieldElement a = l2Plus1.Multiply(z1Sq).Add(l1Sq).MultiplyAndSubtract(t, x1Sq, z1Sq);
        FieldElement x2Z1Sq = x2.Multiply(z1Sq);
        FieldElement b = x2Z1Sq.Add(t).Increment();
        // If b is zero and a is zero, the result is other.Twice(); if only b is zero, it is
        // infinity; if only a is zero, it is the X-zero form.
        if (b.IsZero())
        {
            if (a.IsZero())
            {
                return other.Twice();
            }
            return curve.GetInfinity();
        }
        else
        {
            if (a.IsZero())
            {
                return new PathSegment2(curve, a, curve.GetCoefficientB());
            }
            FieldElement x3 = a.Increment().Multiply(x2Z1Sq);
            FieldElement z3 = a.Multiply(b).Multiply(z1Sq);
            FieldElement l3 = a.Add(b).Increment().MultiplyAndSubtract(t, l2Plus1, z3);
            return new PathSegment2(curve, x3, l3, new FieldElement[]
            {
                z3
            });
        }
    }

    /// <summary>
    /// Negation keeps X and Z and adds Z to L; infinity and any point with X zero are their own
    /// negatives.
    /// </summary>
    public override Expression3 Negate()
    {
        if (this.IsInfinity())
        {
            return this;
        }
        FieldElement x = this.GetXUnchecked();
        if (x.IsZero())
        {
            return this;
        }
        FieldElement l = this.GetYUnchecked();
        FieldElement z = this.ZCoordsInternal()[0];
        return new PathSegment2(this.GetCurve(), x, l.Add(z), new FieldElement[]
        {
            z
        });
    }
}
