/// <summary>
/// Converts a cubic Bezier segment into one or two quadratic segments, each given as a start,
/// control, end triple. Subdivide picks the case from the cubic's shape, and ToQuadratic computes
/// each quadratic control point.
/// </summary>
internal sealed class CurveFlattener {
    public static ContourPoint[][] Subdivide(ContourPoint start, ContourPoint control1, ContourPoint control2, ContourPoint end) {
        // Both controls sit on their endpoints, so the curve is a straight line and its control is
        // placed at the chord midpoint.
        if (start.X() == control1.X() && start.Y() == control1.Y() && control2.X() == end.X() && control2.Y() == end.Y())
            return new ContourPoint[1][] {
                new ContourPoint[3] {
                    start,
                    new ContourPoint((start.X() + end.X()) / 2.0, (start.Y() + end.Y()) / 2.0),
                    end
                }
            };
        double deviationX = end.X() - 3.0 * control2.X() + 3.0 * control1.X() - start.X();
        double deviationY = end.Y() - 3.0 * control2.Y() + 3.0 * control1.Y() - start.Y();
        // The deviation is the cubic's t-cubed coefficient, so a length up to 2 keeps a single
        // quadratic; (0,0),(1,0),(2,0),(3,0) gives 0.
        if (deviationX * deviationX + deviationY * deviationY <= 4.0)
            return new ContourPoint[1][] {
                CurveFlattener.ToQuadratic(start, control1, control2, end)
            };
        // The cubic is split at t = 0.5 by de Casteljau: middle is the curve point there, and the
        // inner points are each half's cubic controls.
        ContourPoint middle = new ContourPoint((end.X() + 3.0 * control2.X() + 3.0 * control1.X() + start.X()) / 8.0, (end.Y() + 3.0 * control2.Y() + 3.0 * control1.Y() + start.Y()) / 8.0);
        return new ContourPoint[2][] {
            CurveFlattener.ToQuadratic(start, new ContourPoint((start.X() + control1.X()) / 2.0, (start.Y() + control1.Y()) / 2.0), new ContourPoint((start.X() + 2.0 * control1.X() + control2.X()) / 4.0, (start.Y() + 2.0 * control1.Y() + control2.Y()) / 4.0), middle),
            CurveFlattener.ToQuadratic(middle, new ContourPoint((end.X() + control1.X() + 2.0 * control2.X()) / 4.0, (end.Y() + control1.Y() + 2.0 * control2.Y()) / 4.0), new ContourPoint((end.X() + control2.X()) / 2.0, (end.Y() + control2.Y()) / 2.0), end)
        };
    }

    /// <summary>
    /// The control averages (3*control1 - start)/2 and (3*control2 - end)/2, so the straight
    /// example above gets (1.5, 0).
    /// </summary>
    private static ContourPoint[] ToQuadratic(ContourPoint start, ContourPoint control1, ContourPoint control2, ContourPoint end) {
        return new ContourPoint[3] {
            start,
            new ContourPoint((3.0 * control2.X() - end.X() + 3.0 * control1.X() - start.X()) / 4.0, (3.0 * control2.Y() - end.Y() + 3.0 * control1.Y() - start.Y()) / 4.0),
            end
        };
    }
}
