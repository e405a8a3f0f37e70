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
    /// Returns the same hash for every point. A hash by grid cell, Tolerance wide, cannot be used:
    /// two points closer than Tolerance can fall on either side of a cell edge; for example, with
    /// 0.001, x = 0.0009 gives cell 0 and x = 0.0011 gives cell 1.
    /// </summary>
    public override int GetHashCode(Vector3D2 a) {
        return 0;
    }
}
