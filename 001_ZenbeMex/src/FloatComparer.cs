/// <summary>
/// Tolerance-based comparisons for doubles and points, plus an interval overlap test.
/// </summary>
internal static class FloatComparer {
    public static bool IsWithin(double a, double b, double tolerance) {
        // Inclusive: a difference exactly equal to the tolerance counts as within.
        return System.Math.Abs(a - b) <= tolerance;
    }

    public static bool IsNear(System.Drawing.PointF a, System.Drawing.PointF b, double tolerance) {
        return IsWithin(a.X, b.X, tolerance) && IsWithin(a.Y, b.Y, tolerance);
    }

    public static bool Overlaps(double start1, double end1, double start2, double end2) {
        // Strict comparisons mean intervals that only touch do not overlap; [0,5] and [5,9] give
        // false.
        return start1 < end2 && start2 < end1;
    }
}
