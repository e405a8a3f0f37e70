/// <summary>
/// Converts one cubic Bézier curve (start, two controls, end) into one or two quadratic Béziers,
/// each returned as a three-point array of start, control and end. Flatten chooses between a
/// straight-line case, a single quadratic and a split at the curve's midpoint, and ToQuadratic
/// computes the single quadratic control point for each piece.
/// </summary>
internal sealed class BezierFlattener {
    public static SnapPoint[][] Flatten(SnapPoint start, SnapPoint control1, SnapPoint control2, SnapPoint end) {
        // When each control coincides with its endpoint the curve is a straight line, so the
        // midpoint serves as control; e.g. start (0,0), end (4,2) gives control (2,1).
        if (start.GetX() == control1.GetX() && start.GetY() == control1.GetY() && control2.GetX() == end.GetX() && control2.GetY() == end.GetY()) {
            return new SnapPoint[][]{new SnapPoint[]{start, new SnapPoint((start.GetX() + end.GetX()) / 2d, (start.GetY() + end.GetY()) / 2d), end}};
        }
        // end − 3·c2 + 3·c1 − start measures how far the curve departs from a quadratic; a squared
        // length of at most 4 is accepted as one piece.
        double dx = end.GetX() - 3d * control2.GetX() + 3d * control1.GetX() - start.GetX();
        double dy = end.GetY() - 3d * control2.GetY() + 3d * control1.GetY() - start.GetY();
        if (dx * dx + dy * dy <= 4d) {
            return new SnapPoint[][]{ToQuadratic(start, control1, control2, end)};
        }
        // Point at t = 0.5 by de Casteljau, (P0 + 3P1 + 3P2 + P3) / 8; the two halves' controls
        // below come from the same subdivision.
        SnapPoint middle = new SnapPoint((end.GetX() + 3d * control2.GetX() + 3d * control1.GetX() + start.GetX()) / 8d, (end.GetY() + 3d * control2.GetY() + 3d * control1.GetY() + start.GetY()) / 8d);
        return new SnapPoint[][]{ToQuadratic(start, new SnapPoint((start.GetX() + control1.GetX()) / 2d, (start.GetY() + control1.GetY()) / 2d), new SnapPoint((start.GetX() + 2d * control1.GetX() + control2.GetX()) / 4d, (start.GetY() + 2d * control1.GetY() + control2.GetY()) / 4d), middle), ToQuadratic(middle, new SnapPoint((end.GetX() + control1.GetX() + 2d * control2.GetX()) / 4d, (end.GetY() + control1.GetY() + 2d * control2.GetY()) / 4d), new SnapPoint((end.GetX() + control2.GetX()) / 2d, (end.GetY() + control2.GetY()) / 2d), end)};
    }
    private static SnapPoint[] ToQuadratic(SnapPoint start, SnapPoint control1, SnapPoint control2, SnapPoint end) {
        // Averages the two single-control estimates, (3·c1 − start)/2 and (3·c2 − end)/2, giving
        // (3c1 + 3c2 − start − end) / 4.
        double x = (3d * control2.GetX() - end.GetX() + 3d * control1.GetX() - start.GetX()) / 4d;
        double y = (3d * control2.GetY() - end.GetY() + 3d * control1.GetY() - start.GetY()) / 4d;
        return new SnapPoint[]{start, new SnapPoint(x, y), end};
    }
}
