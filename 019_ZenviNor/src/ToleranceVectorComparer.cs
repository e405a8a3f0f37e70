using System;

/// <summary>
/// Tolerance equality for points: they are equal when closer than Tolerance, 0.001 by default.
/// </summary>
internal sealed class ToleranceVectorComparer : ComparerBase2<Vector3D2> {
    public ToleranceVectorComparer(double tolerance = 1e-3) {
        this.Tolerance = tolerance;
    }
    public override bool Equals(Vector3D2 a, Vector3D2 b) {
        double k = Math.Sqrt((a - b).MagnitudeSquared());
        bool p = k < this.Tolerance;
        return p;
    }
    /// <summary>
    /// Hashes by grid cell, Tolerance wide. Two points closer than Tolerance can fall on either
    /// side of a cell edge, so they can be equal yet hash differently; for example, with 0.001, x =
    /// 0.0009 gives cell 0 and x = 0.0011 gives cell 1.
    /// </summary>
    public override int GetHashCode(Vector3D2 a) {
        int hash = 391;
        // The cast truncates toward zero, so cell 0 spans -Tolerance to +Tolerance, twice the
        // width of the others.
        int x = (int)(a.GetX() / Tolerance);
        hash = (hash + x.GetHashCode()) * 23;
        int y = (int)(a.GetY() / Tolerance);
        hash = (hash + y.GetHashCode()) * 23;
        int z = (int)(a.GetZ() / Tolerance);
        int n = hash + z.GetHashCode();
        return n;
    }
}
