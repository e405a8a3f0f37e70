/// <summary>
/// Compares floats and PointF values within an absolute tolerance, which is 0.00001 by default or a
/// value the caller gives. The array forms apply the same test element by element to arrays of
/// equal length.
/// </summary>
internal sealed class GeometryComparer {
    public GeometryComparer() {
    }
    public static bool NearlyEqual(float first, float second) {
        return NearlyEqualWithTolerance(first, second, 0.00001f);
    }
    /// <summary>
    /// The test is strict, so a difference equal to the tolerance counts as unequal; for example,
    /// 1.0 and 1.00002 differ by 0.00002, which is not below 0.00001, so the result is false.
    /// </summary>
    public static bool NearlyEqualWithTolerance(float first, float second, float tolerance) {
        if (System.Math.Abs(first - second) < tolerance) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Both X and Y must be within tolerance.
    /// </summary>
    public static bool PointsEqual(Aspose.PSD.PointF first, Aspose.PSD.PointF second) {
        return NearlyEqual(first.X, second.X) && NearlyEqual(first.Y, second.Y);
    }
    public static bool PointsEqualWithTolerance(Aspose.PSD.PointF first, Aspose.PSD.PointF second, float tolerance) {
        return NearlyEqualWithTolerance(first.X, second.X, tolerance) && NearlyEqualWithTolerance(first.Y, second.Y, tolerance);
    }
    /// <summary>
    /// Null arrays throw, different lengths return false, two empty arrays return true, and the
    /// loop stops at the first mismatched point.
    /// </summary>
    public static bool PointArraysEqual(Aspose.PSD.PointF[] first, Aspose.PSD.PointF[] second) {
        if (first == null) {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109687165));
        }
        if (second == null) {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109687144));
        }
        if (first.Length != second.Length) {
            return false;
        }
        for (int index = 0; index < first.Length; index++) {
            if (!PointsEqual(first[index], second[index])) {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Same rules with a caller tolerance; a tolerance of zero or less makes any non-empty pair
    /// unequal, because an absolute difference is never below it.
    /// </summary>
    public static bool PointArraysEqualWithTolerance(Aspose.PSD.PointF[] first, Aspose.PSD.PointF[] second, float tolerance) {
        if (first == null) {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109686935));
        }
        if (second == null) {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109686914));
        }
        if (first.Length != second.Length) {
            return false;
        }
        for (int index = 0; index < first.Length; index++) {
            if (!PointsEqualWithTolerance(first[index], second[index], tolerance)) {
                return false;
            }
        }
        return true;
    }
}
