/*
 * Represents a curve point as X and Y plus a Z array whose length depends on the ExpressionContext
 * curve kind. A point whose X and Y are both null counts as the point at infinity. The kind
 * decides the default Z values, whether the point is normalized, and how Normalize rescales X and
 * Y through ScaleTo and the curve's CreatePoint. GetAffineX and GetAffineY throw until
 * normalization has been done. Equality and hashing compare normalized coordinates, and subclasses
 * supply addition, doubling, scalar multiplication and byte encoding.
 */
using System;
using System.Text;
using System.Collections.Generic;

internal abstract class Expression3
{

    protected internal readonly ExpressionContext Curve;
    protected internal readonly FieldElement X;
    protected internal readonly FieldElement Y;
    protected internal readonly FieldElement[] ZCoords;

    protected internal IDictionary<string, Cloneable> CachedValues;

    protected abstract bool CheckInfinity();
    protected abstract Expression3 DoublePoint();

    /// <summary>
    /// Builds the default Z values for the curve's kind, for callers that pass only X and Y.
    /// </summary>
    protected Expression3(ExpressionContext curve, FieldElement x, FieldElement y)
      : this(curve, x, y, BuildZCoords(curve))
    {

    }

    internal Expression3(ExpressionContext curve, FieldElement x, FieldElement y, FieldElement[] zCoords)
    {
        this.Curve = curve;
        this.X = x;
        this.Y = y;
        this.ZCoords = zCoords;
    }

    /// <summary>
    /// Shared array for kinds that have no Z values; CopyZCoords returns it directly.
    /// </summary>
    protected static readonly FieldElement[] EmptyZCoords = new FieldElement[0];

    /// <summary>
    /// A null curve counts as kind 0. Kinds 0 and 5 give no Z, kinds 1, 2 and 6 give {1}, kind 3
    /// gives {1,1,1}, and kind 4 gives {1, coefficient a}. Any other kind throws ArgumentException.
    /// </summary>
    protected static FieldElement[] BuildZCoords(ExpressionContext curve)
    {
        int kind = curve == null ? 0 : curve.GetCurveKind();
        if (kind == 0 || kind == 5)
        {
            return EmptyZCoords;
        }
        FieldElement one = curve.ToFieldElement(BigNumber.axid);

        switch (kind)
        {
            case 1:
            case 2:
            case 6:
                {
                    return new FieldElement[] { one };
                }
            case 3:
                {
                    return new FieldElement[] { one, one, one };
                }
            case 4:
                {
                    return new FieldElement[] { one, curve.GetCoefficientA() };
                }
            default:
                {
                    throw new ArgumentException(StringTable2.Lookup(-2077775216));
                }
        }
    }


    /// <summary>
    /// Returns true when the curve's GetBaseY equals BigNumber.axid or its GetBaseX is null.
    /// Otherwise the result is whether FieldOperations.asmg of this point and that value lands at
    /// infinity.
    /// </summary>
    protected virtual bool CheckOnCurve()
    {
        if (BigNumber.axid.Equals(GetCurve().GetBaseY()))
        {
            return true;
        }

        BigNumber baseX = GetCurve().GetBaseX();

        return baseX == null || FieldOperations.asmg(this, baseX).IsInfinity();
    }

    /// <summary>
    /// Normalizes first, then passes the result to the subclass's DoublePoint.
    /// </summary>
    public Expression3 GetNormalized()
    {
        return Normalize().DoublePoint();
    }

    public virtual ExpressionContext GetCurve()
    {
        return Curve;
    }

    /// <summary>
    /// Returns the curve kind rather than the Z array length, or 0 without a curve; the kind
    /// switches below branch on this value.
    /// </summary>
    protected virtual int GetCoordCount()
    {
        return Curve != null ? Curve.GetCurveKind() : 0;
    }

    /// <summary>
    /// Throws InvalidOperationException unless the point is normalized, so callers must call
    /// Normalize first.
    /// </summary>
    public virtual FieldElement GetAffineX()
    {
        EnsureNormalized();
        return GetX();
    }

    public virtual FieldElement GetAffineY()
    {
        EnsureNormalized();
        return GetY();
    }

    public virtual FieldElement GetX()
    {
        return X;
    }

    public virtual FieldElement GetY()
    {
        return Y;
    }

    /// <summary>
    /// An out-of-range index gives null instead of throwing; index 1 on a kind-1 point returns
    /// null.
    /// </summary>
    public virtual FieldElement GetZCoord(int index)
    {
        if (index >= 0 && index < ZCoords.Length)
        {
            return ZCoords[index];
        }
        return null;
    }

    /// <summary>
    /// Gives a new array when there are Z values, so callers cannot change this point's array, but
    /// the FieldElement entries themselves are shared.
    /// </summary>
    public virtual FieldElement[] CopyZCoords()
    {
        int count = ZCoords.Length;
        if (count == 0)
        {
            return ZCoords;
        }
        FieldElement[] copy = new FieldElement[count];
        Array.Copy(ZCoords, 0, copy, 0, count);
        return copy;
    }

    protected internal FieldElement GetXUnchecked()
    {
        return X;
    }

    protected internal FieldElement GetYUnchecked()
    {
        return Y;
    }

    protected internal FieldElement[] ZCoordsInternal()
    {
        return ZCoords;
    }

    protected virtual void EnsureNormalized()
    {
        if (!IsNormalized())
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077775184));
        }
    }

    /// <summary>
    /// Kinds 0 and 5, which have no Z, and the point at infinity always count as normalized.
    /// Otherwise the first Z must be one. Skipping index 0 for the empty kinds avoids reading past
    /// an empty array.
    /// </summary>
    public virtual bool IsNormalized()
    {
        switch (GetCoordCount())
        {
            case 0:
            case 5:
                {
                    break;
                }
            default:
                {
                    if (!IsInfinity() && !ZCoordsInternal()[0].IsOne())
                    {
                        return false;
                    }
                    break;
                }
        }
        return true;
    }

    /// <summary>
    /// Returns this unchanged for infinity, for kinds without Z, or when Z is already one.
    /// Otherwise a curve is required, and the point is rebuilt scaled by the inverse of Z.
    /// </summary>
    public virtual Expression3 Normalize()
    {
        if (IsInfinity())
        {
            return this;
        }
        int kind = GetCoordCount();
        switch (kind)
        {
            case 0:
            case 5:
                {
                    return this;
                }
        }
        FieldElement z = ZCoordsInternal()[0];
        if (z.IsOne())
        {
            return this;
        }
        if (Curve == null)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077775151));
        }
        FieldElement blind = Curve.FromIntegerChecked(RandomSource3.cemb);
        // Since (z·b)⁻¹·b = z⁻¹, the result is the inverse of z, while the inversion itself runs
        // on z·b rather than on z.
        FieldElement zInverse = z.Multiply(blind).Invert().Multiply(blind);
        return this.ScaleTo(zInverse);
    }

    /// <summary>
    /// Kinds 1 and 6 multiply both X and Y by zInverse. Kinds 2, 3 and 4 multiply X by
    /// zInverse.Increment() and Y by that value times zInverse. Other kinds throw.
    /// </summary>
    internal virtual Expression3 ScaleTo(FieldElement zInverse)
    {
        switch (GetCoordCount())
        {
            case 1:
            case 6:
                {
                    return this.CreateWithCoords(zInverse, zInverse);
                }
            case 2:
            case 3:
            case 4:
                {
                    FieldElement first = zInverse.Increment();
                    FieldElement second = first.Multiply(zInverse);
                    return this.CreateWithCoords(first, second);
                }
            default:
                {
                    throw new InvalidOperationException(StringTable2.Lookup(-2077775131));
                }
        }
    }

    /// <summary>
    /// The new point is built by the curve from the scaled X and Y alone.
    /// </summary>
    protected virtual Expression3 CreateWithCoords(FieldElement scaleX, FieldElement scaleY)
    {
        return GetCurve().CreatePoint(GetXUnchecked().Multiply(scaleX), GetYUnchecked().Multiply(scaleY));
    }

    /// <summary>
    /// Both coordinates null marks infinity, and most operations here test this before using X or
    /// Y.
    /// </summary>
    public bool IsInfinity()
    {
        return X == null && Y == null;
    }

    /// <summary>
    /// Checks with the order test enabled; IsValidUnchecked is the same check with that test turned
    /// off.
    /// </summary>
    public bool IsValid()
    {
        return CheckValidity(false, true);
    }

    internal bool IsValidUnchecked()
    {
        return CheckValidity(false, false);
    }

    /// <summary>
    /// Infinity is always valid. For any other point, the curve fetches or creates a StateFlags
    /// entry for this point under StateFlags.Name using the visitor, and the answer is the negation
    /// of its IsInitialized().
    /// </summary>
    internal bool CheckValidity(bool decompressed, bool checkOrder)
    {
        if (IsInfinity())
        {
            return true;
        }
        Expression3.ValidityVisitor visitor = new Expression3.ValidityVisitor(this, decompressed, checkOrder);
        return !((StateFlags)GetCurve().GetOrAddValue(this, StateFlags.Name, visitor)).IsInitialized();
    }

    /// <summary>
    /// Infinity is returned unchanged. Otherwise X is multiplied by the scale, and Y and this
    /// point's own Z array go to the new point.
    /// </summary>
    public virtual Expression3 ScaleX(FieldElement scale)
    {
        return IsInfinity() ? this : GetCurve().CreateProjectivePoint(GetXUnchecked().Multiply(scale), GetYUnchecked(), ZCoordsInternal());
    }

    /// <summary>
    /// Like ScaleX, except that Y is also squared.
    /// </summary>
    public virtual Expression3 ScaleXInvert(FieldElement scale)
    {
        return IsInfinity() ? this : GetCurve().CreateProjectivePoint(GetXUnchecked().Multiply(scale), GetYUnchecked().Square(), ZCoordsInternal());
    }

    public virtual Expression3 ScaleY(FieldElement scale)
    {
        return IsInfinity() ? this : GetCurve().CreateProjectivePoint(GetXUnchecked(), GetYUnchecked().Multiply(scale), ZCoordsInternal());
    }

    /// <summary>
    /// Multiplies Y by the scale and squares X, keeping the Z array.
    /// </summary>
    public virtual Expression3 ScaleYInvert(FieldElement scale)
    {
        return IsInfinity() ? this : GetCurve().CreateProjectivePoint(GetXUnchecked().Square(), GetYUnchecked().Multiply(scale), ZCoordsInternal());
    }

    public override bool Equals(object other)
    {
        return EqualsPoint(other as Expression3);
    }

    /// <summary>
    /// Two infinite points are equal when either curve is null or both are the same curve, and an
    /// infinite point never equals a finite one. When only one point has a curve, that point is
    /// normalized so its X and Y can be compared with the other's raw values. Points on different
    /// curves are unequal. Points on the same curve are normalized together before X and Y are
    /// compared.
    /// </summary>
    public virtual bool EqualsPoint(Expression3 other)
    {
        if (this == other)
        {
            return true;
        }

        if (other == null)
        {
            return false;
        }

        ExpressionContext aa = GetCurve();
        ExpressionContext ab = other.GetCurve();

        bool ac = aa == null;
        bool ad = ab == null;

        bool ae = IsInfinity(), af = other.IsInfinity();
        if ((ae || af))
        {
            return (ae && af) && (ac || ad || aa.IsSameCurve(ab));
        }

        Expression3 ag = this, ah = other;

        if (!(ac && ad))
        {
            if (ac)
            {
                ah = ah.Normalize();
            }
            else if (ad)
            {
                ag = ag.Normalize();
            }
            else
            {
                if (!aa.IsSameCurve(ab))
                {
                    return false;
                }

                Expression3[] ai = new Expression3[] { this, aa.Normalize(ah) };

                aa.NormalizeAll(ai);

                ag = ai[0];
                ah = ai[1];
            }
        }

        return ag.GetX().EqualsValue(ah.GetX()) && ag.GetY().EqualsValue(ah.GetY());
    }

    /// <summary>
    /// Mixes the complement of the curve's hash with the normalized X times 17 and Y times 257, so
    /// points that compare equal after normalization hash alike. Infinity hashes only the curve
    /// part, which is 0 without a curve.
    /// </summary>
    public override int GetHashCode()
    {
        ExpressionContext aa = GetCurve();
        int ac = aa == null ? 0 : ~aa.GetHashCode();
        if (!IsInfinity())
        {
            Expression3 aj = Normalize();
            ac ^= aj.GetX().GetHashCode() * 17;
            ac ^= aj.GetY().GetHashCode() * 257;
        }
        return ac;
    }

    /// <summary>
    /// Prints the raw, unnormalized coordinates, for example "(x,y,z0)" for a kind-1 point.
    /// </summary>
    public override string ToString()
    {
        if (IsInfinity())
        {
            return StringTable2.Lookup(-2076336958);
        }

        StringBuilder ac = new StringBuilder();
        ac.Append('(');
        ac.Append(GetXUnchecked());
        ac.Append(',');
        ac.Append(GetYUnchecked());
        for (int ak = 0; ak < ZCoords.Length; ++ak)
        {
            ac.Append(',');
            ac.Append(ZCoords[ak]);
        }
        ac.Append(')');
        return ac.ToString();
    }

    public virtual byte[] GetEncoded()
    {
        return EncodeBytes(false);
    }

    public abstract byte[] EncodeBytes(bool compressed);
    public abstract int GetEncodedLength(bool compressed);
    public abstract void EncodeInto(bool compressed, byte[] buffer, int offset);
    protected internal abstract bool IsCompressed();

    /// <summary>
    /// Doubles the point count times: count 3 runs the loop with count at 2, 1 and 0, giving 8P.
    /// Count 0 returns this, and a negative count throws ArgumentException.
    /// </summary>
    public virtual Expression3 TwiceRepeated(int count)
    {
        if (count < 0)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077764784), StringTable2.Lookup(-2077774532));
        }
        Expression3 result = this;
        while ((--count) >= 0)
        {
            result = result.Twice();
        }
        return result;
    }

    public abstract Expression3 AddPoint(Expression3 other);

    public abstract Expression3 SubtractPoint(Expression3 other);

    /// <summary>
    /// Computes 2P + other, so TwicePlusSelf yields 3P.
    /// </summary>
    public virtual Expression3 DoubleThenAdd(Expression3 other)
    {
        return Twice().AddPoint(other);
    }

    public virtual Expression3 TwicePlusSelf()
    {
        return DoubleThenAdd(this);
    }

    public abstract Expression3 Negate();
    public abstract Expression3 Twice();
    public abstract Expression3 MultiplyBy(BigNumber factor);

    /// <summary>
    /// Carries the point and both check options that CheckValidity passes to the curve's
    /// GetOrAddValue.
    /// </summary>
    private sealed class ValidityVisitor
      : ICloner
    {
        private readonly Expression3 point;
        private readonly bool decompressed;
        private readonly bool checkOrder;

        internal ValidityVisitor(Expression3 point, bool decompressed, bool checkOrder)
        {
            this.point = point;
            this.decompressed = decompressed;
            this.checkOrder = checkOrder;
        }
    }
}
