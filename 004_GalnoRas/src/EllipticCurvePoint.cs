/*
 * Base for a point on an elliptic curve that holds its curve, two coordinates and a compressed
 * flag, and leaves the group operations and encoding to subclasses. A point whose coordinates are
 * both null is the point at infinity, and equality and hashing handle it apart from finite points.
 * A precomputation object is created lazily, at most once per point, under a lock; a separate info
 * object can be set at any time.
 */
using System;

internal abstract class EllipticCurvePoint
{
    internal readonly FormatBase curve;
    internal readonly Measurement x;
    internal readonly Measurement y;
    internal readonly bool compressed;
    internal IStyleMerger precomputed;
    internal ArrayHolderBase precomputedInfo;

    public abstract byte[] GetEncoded();

    public abstract EllipticCurvePoint Add(EllipticCurvePoint other);

    public abstract EllipticCurvePoint Subtract(EllipticCurvePoint other);

    public abstract EllipticCurvePoint Twice();

    public abstract EllipticCurvePoint Negate();

    public abstract EllipticCurvePoint Multiply(BigNumber factor);

    protected internal EllipticCurvePoint(FormatBase curve, Measurement x, Measurement y, bool compressed)
    {
        // Only the curve is checked, because null coordinates are allowed and mark the point at
        // infinity.
        if (curve == null)
            throw new ArgumentNullException("curve");

        this.curve = curve;
        this.x = x;
        this.y = y;
        this.compressed = compressed;
    }

    public FormatBase GetCurve()
    {
        return this.curve;
    }

    public Measurement GetX()
    {
        return this.x;
    }

    public Measurement GetY()
    {
        return this.y;
    }

    public bool IsInfinity()
    {
        return this.x == null && this.y == null;
    }

    public bool IsCompressed()
    {
        return this.compressed;
    }

    public override bool Equals(object obj)
    {
        if (obj == this)
            return true;

        EllipticCurvePoint other = obj as EllipticCurvePoint;
        if (other == null)
        {
            return false;
        }

        if (this.IsInfinity())
            return other.IsInfinity();

        // The curve is not compared, so two finite points with equal coordinates are equal.
        return this.x.Equals(other.x) && this.y.Equals(other.y);
    }

    public override int GetHashCode()
    {
        if (this.IsInfinity())
            return 0;

        // Uses the same two coordinates as Equals, so equal points hash alike; infinity hashes to
        // 0.
        return this.x.GetHashCode() ^ this.y.GetHashCode();
    }

    internal void SetPrecomputedInfo(ArrayHolderBase info)
    {
        this.precomputedInfo = info;
    }

    internal virtual void EnsurePrecomputed()
    {
        // The outer check skips the lock once the object exists, and the inner check stops two
        // threads that both passed the outer check from each creating one.
        if (this.precomputed == null)
        {
            EllipticCurvePoint syncRoot = this;
            lock (syncRoot)
            {
                if (this.precomputed == null)
                {
                    this.precomputed = new NodePathResolver();
                }
            }
        }
    }
}
