/*
 * A mutable 3D point that caches its coordinates as transformed by an observer's matrix. Every
 * coordinate change clears that cache. The transformed getters recompute it only when it is empty
 * or when a different observer object is passed, compared by reference. If the observer's gfxh
 * returns null, a newly constructed Matrix4 is used instead.
 */
using ZenviNor.FileFormats;

internal sealed class Vector34 : IObserverMetrics, IObserverBase
{
    private double[] transformed;

    private ObserverPoint lastObserver;

    private double x;

    private double y;

    private double z;

    public Vector34(double x, double y, double z)
    {
        SetCoordinates(x, y, z);
    }

    public double GetX()
    {
        return x;
    }

    public void SetX(double value)
    {
        x = value;
        // Clearing both the result and the observer forces the next transformed getter to
        // recompute.
        transformed = null;
        lastObserver = null;
    }

    public double GetY()
    {
        return y;
    }

    public void SetY(double value)
    {
        y = value;
        transformed = null;
        lastObserver = null;
    }

    public double GetZ()
    {
        return z;
    }

    public void SetZ(double value)
    {
        z = value;
        transformed = null;
        lastObserver = null;
    }

    public void Add(Vector34 other)
    {
        // Going through the setters clears the cache; Scale and SetCoordinates work the same way.
        SetX(GetX() + other.GetX());
        SetY(GetY() + other.GetY());
        SetZ(GetZ() + other.GetZ());
    }

    public void SetCoordinates(double x, double y, double z)
    {
        SetX(x);
        SetY(y);
        SetZ(z);
    }

    public void ApplyBasis(Vector34 first, Vector34 second)
    {
        // The two-vector form passes null as the middle basis vector.
        ApplyBasis(first, null, second);
    }

    public void ApplyBasis(Vector34 first, Vector34 second, Vector34 third)
    {
        Vector3Math.ApplyBasisTransform(this, first, second, third);
    }

    public void Scale(double factor)
    {
        SetX(GetX() * factor);
        SetY(GetY() * factor);
        SetZ(GetZ() * factor);
    }

    public double ComputeNear(ObserverPoint observer)
    {
        // Locking on this keeps the ensure-and-read pair together with respect to other callers of
        // these getters. EnsureTransformed takes the same lock again, which Monitor allows on one
        // thread.
        lock (this)
        {
            EnsureTransformed(observer);
            return transformed[0];
        }
    }

    public double GetTransformedY(ObserverPoint observer)
    {
        lock (this)
        {
            EnsureTransformed(observer);
            return transformed[1];
        }
    }

    public double GetTransformedZ(ObserverPoint observer)
    {
        lock (this)
        {
            EnsureTransformed(observer);
            return transformed[2];
        }
    }

    private void EnsureTransformed(ObserverPoint observer)
    {
        lock (this)
        {
            // Because the check uses ReferenceEquals, an equal but distinct observer still
            // triggers a recompute.
            if (transformed == null || !ReferenceEquals(lastObserver, observer))
            {
                // The point is extended with w = 1, so (2, 3, 4) is transformed as (2, 3, 4, 1);
                // only the first three results are read back.
                transformed = (observer.gfxh() ?? new Matrix4()).Transform(new double[] { GetX(), GetY(), GetZ(), 1d });
                lastObserver = observer;
            }
        }
    }
}
