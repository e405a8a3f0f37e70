/// <summary>
/// Turns point pairs into PointF arrays, one point per pair in the same order; null input gives
/// null.
/// </summary>
internal static class PointConverter {
    internal static System.Drawing.PointF[] ToPoints(PointPair[] pairs) {
        return ToPoints(pairs, null);
    }
    internal static System.Drawing.PointF[] ToPoints(PointPair[] pairs, int[] values) {
        if (pairs == null) {
            return null;
        }
        System.Drawing.PointF[] points = new System.Drawing.PointF[pairs.Length];
        for (int i = 0; i < pairs.Length; i++) {
            PointPair pair = pairs[i];
            int x = pair.Horizontal().GetValue();
            int y = pair.Vertical().GetValue();
            // Indexed coordinates are looked up only when values is given, e.g. indexed x 2 with
            // values {10, 20, 30} gives 30, and without values x stays 2.
            if (values != null) {
                if (pair.Horizontal().IsIndexed()) {
                    x = values[pair.Horizontal().GetValue()];
                }
                if (pair.Vertical().IsIndexed()) {
                    y = values[pair.Vertical().GetValue()];
                }
            }
            points[i] = new System.Drawing.PointF((float)x, (float)y);
        }
        return points;
    }
}
