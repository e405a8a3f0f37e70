/*
 * Approximates a cubic Bezier curve, given by four control points, with a polyline. SetCurve turns
 * the tolerance into a squared distance limit. Flatten records the start point, lets Subdivide
 * split the curve recursively and append interior points in curve order, then records the end
 * point. The points list is shared state: each SetCurve clears it, and ToPoints or ToPolyline read
 * it afterwards. Tolerance and angle limits only take effect if set before SetCurve.
 */
using System;
using System.Collections.Generic;

internal sealed class CurveFlattener2 {
    /// <summary>
    /// Larger values give a smaller distance limit and so more output points.
    /// </summary>
    private double tolerance;
    /// <summary>
    /// Squared distance limit, (0.5 / tolerance) squared, recomputed by each SetCurve.
    /// </summary>
    private double distanceToleranceSquare;
    /// <summary>
    /// Angles in radians; a minAngle below 0.01 skips the angle tests, and a maxAngle of 0 skips
    /// the sharp-corner tests.
    /// </summary>
    private double minAngle;
    private double maxAngle;
    private List<PointEquality> points;

    public CurveFlattener2() {
        points = new List<PointEquality>();
        tolerance = 1d;
        minAngle = 0d;
        maxAngle = 0d;
    }
    public CurveFlattener2(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4) {
        points = new List<PointEquality>();
        tolerance = 1d;
        minAngle = 0d;
        maxAngle = 0d;
        SetCurve(x1, y1, x2, y2, x3, y3, x4, y4);
    }
    public ControlPoint[] ToPoints() {
        return points.ConvertAll<ControlPoint>(point => point.nmw()).ToArray();
    }
    public double GetTolerance() {
        return tolerance;
    }
    public void SetTolerance(double d) {
        tolerance = d;
    }
    public double GetMinAngle() {
        return minAngle;
    }
    public void SetMinAngle(double d) {
        minAngle = d;
    }
    public double GetMaxAngle() {
        return maxAngle;
    }
    public void SetMaxAngle(double d) {
        maxAngle = d;
    }
    public void ClearPoints() {
        points.Clear();
    }
    public void SetCurve(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4) {
        points.Clear();
        // Tolerance 1 gives 0.5, squared 0.25; tolerance 2 gives 0.25, squared 0.0625, so a finer
        // polyline.
        distanceToleranceSquare = 0.5 / tolerance;
        distanceToleranceSquare *= distanceToleranceSquare;
        Flatten(x1, y1, x2, y2, x3, y3, x4, y4);
    }
    public IPathSink ToPolyline() {
        IPathSink polyline = new IPathSink();
        // Needs at least one point; after ClearPoints, points[0] throws.
        polyline.d(points[0].nmw());
        for (int i = 1; i < points.Count; i++) {
            polyline.v(points[i].nmw());
        }
        return polyline;
    }
    private void Flatten(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4) {
        points.Add(new PointEquality(x1, y1));
        Subdivide(x1, y1, x2, y2, x3, y3, x4, y4, 0);
        points.Add(new PointEquality(x4, y4));
    }
    private void Subdivide(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, int level) {
        // Caps recursion: level starts at 0, so at most 33 levels split.
        if (level > 32) {
            return;
        }
        // Midpoint split at t = 0.5: (x1234, y1234) lies on the curve and starts both halves.
        // Example: x values 0, 0, 4, 4 give x12 0, x23 2, x34 4, x123 1, x234 3, x1234 2.
        double x12 = (x1 + x2) / 2d;
        double y12 = (y1 + y2) / 2d;
        double x23 = (x2 + x3) / 2d;
        double y23 = (y2 + y3) / 2d;
        double x34 = (x3 + x4) / 2d;
        double y34 = (y3 + y4) / 2d;
        double x123 = (x12 + x23) / 2d;
        double y123 = (y12 + y23) / 2d;
        double x234 = (x23 + x34) / 2d;
        double y234 = (y23 + y34) / 2d;
        double x1234 = (x123 + x234) / 2d;
        double y1234 = (y123 + y234) / 2d;
        double dx = x4 - x1;
        double dy = y4 - y1;
        // Each cross product is a control point's distance from line p1–p4 times the chord length.
        double d2 = Math.Abs((x2 - x4) * dy - (y2 - y4) * dx);
        double d3 = Math.Abs((x3 - x4) * dy - (y3 - y4) * dx);
        double k;
        double da1;
        double da2;
        // Packs two flags: 2 when p2 is off the chord, 1 when p3 is; 0 means all four points are
        // collinear.
        int kind = 0;
        if (d2 > 1e-30) {
            kind = 2;
        }
        if (d3 > 1e-30) {
            kind++;
        }
        switch (kind) {
        case 0:
            // Collinear case: k is the squared chord length; zero means the endpoints coincide, so
            // distances to them are used.
            k = dx * dx + dy * dy;
            if (k == 0d) {
                d2 = SquaredDistance(x1, y1, x2, y2);
                d3 = SquaredDistance(x4, y4, x3, y3);
            } else {
                k = 1d / k;
                da1 = x2 - x1;
                da2 = y2 - y1;
                // d2 and d3 now hold where p2 and p3 project along the chord, with 0 to 1 lying
                // between the endpoints.
                d2 = k * (da1 * dx + da2 * dy);
                da1 = x3 - x1;
                da2 = y3 - y1;
                d3 = k * (da1 * dx + da2 * dy);
                // Both control points project strictly inside the chord, so the straight segment
                // already fits and no interior point is added.
                if (d2 > 0d && d2 < 1d && d3 > 0d && d3 < 1d) {
                    return;
                }
                // Squared distance to the nearer endpoint when the projection falls outside, else
                // to the projected point.
                if (d2 <= 0d) {
                    d2 = SquaredDistance(x2, y2, x1, y1);
                } else if (d2 >= 1d) {
                    d2 = SquaredDistance(x2, y2, x4, y4);
                } else {
                    d2 = SquaredDistance(x2, y2, x1 + d2 * dx, y1 + d2 * dy);
                }
                if (d3 <= 0d) {
                    d3 = SquaredDistance(x3, y3, x1, y1);
                } else if (d3 >= 1d) {
                    d3 = SquaredDistance(x3, y3, x4, y4);
                } else {
                    d3 = SquaredDistance(x3, y3, x1 + d3 * dx, y1 + d3 * dy);
                }
            }
            // Adds the control point that strays farther if it is within the limit; otherwise the
            // curve is split.
            if (d2 > d3) {
                if (d2 < distanceToleranceSquare) {
                    points.Add(new PointEquality(x2, y2));
                    return;
                }
            } else if (d3 < distanceToleranceSquare) {
                points.Add(new PointEquality(x3, y3));
                return;
            }
            break;
        case 1:
            // d3 squared over the squared chord length is p3's squared distance from the chord, so
            // this checks the limit without a square root.
            if (d3 * d3 <= distanceToleranceSquare * (dx * dx + dy * dy)) {
                // With the default minAngle of 0 this holds, so a flat enough piece adds just the
                // midpoint of p2 and p3.
                if (minAngle < 0.01) {
                    points.Add(new PointEquality(x23, y23));
                    return;
                }
                da1 = Math.Abs(Math.Atan2(y4 - y3, x4 - x3) - Math.Atan2(y3 - y2, x3 - x2));
                if (da1 >= Math.PI) {
                    da1 = 2 * Math.PI - da1;
                }
                if (da1 < minAngle) {
                    points.Add(new PointEquality(x2, y2));
                    points.Add(new PointEquality(x3, y3));
                    return;
                }
                if (maxAngle != 0d && da1 > maxAngle) {
                    points.Add(new PointEquality(x3, y3));
                    return;
                }
            }
            break;
        case 2:
            if (d2 * d2 <= distanceToleranceSquare * (dx * dx + dy * dy)) {
                if (minAngle < 0.01) {
                    points.Add(new PointEquality(x23, y23));
                    return;
                }
                da1 = Math.Abs(Math.Atan2(y3 - y2, x3 - x2) - Math.Atan2(y2 - y1, x2 - x1));
                if (da1 >= Math.PI) {
                    da1 = 2 * Math.PI - da1;
                }
                if (da1 < minAngle) {
                    points.Add(new PointEquality(x2, y2));
                    points.Add(new PointEquality(x3, y3));
                    return;
                }
                if (maxAngle != 0d && da1 > maxAngle) {
                    points.Add(new PointEquality(x2, y2));
                    return;
                }
            }
            break;
        case 3:
            // Both control points are off the chord; their summed distances are tested against the
            // limit.
            if ((d2 + d3) * (d2 + d3) <= distanceToleranceSquare * (dx * dx + dy * dy)) {
                if (minAngle < 0.01) {
                    points.Add(new PointEquality(x23, y23));
                    return;
                }
                k = Math.Atan2(y3 - y2, x3 - x2);
                da1 = Math.Abs(k - Math.Atan2(y2 - y1, x2 - x1));
                da2 = Math.Abs(Math.Atan2(y4 - y3, x4 - x3) - k);
                if (da1 >= Math.PI) {
                    da1 = 2 * Math.PI - da1;
                }
                if (da2 >= Math.PI) {
                    da2 = 2 * Math.PI - da2;
                }
                if (da1 + da2 < minAngle) {
                    points.Add(new PointEquality(x23, y23));
                    return;
                }
                if (maxAngle != 0d) {
                    if (da1 > maxAngle) {
                        points.Add(new PointEquality(x2, y2));
                        return;
                    }
                    if (da2 > maxAngle) {
                        points.Add(new PointEquality(x3, y3));
                        return;
                    }
                }
            }
            break;
        default:
            throw new InvalidOperationException(StringTable.d(2013503367));
        }
        // Left half before right half keeps the appended points in curve order.
        Subdivide(x1, y1, x12, y12, x123, y123, x1234, y1234, level + 1);
        Subdivide(x1234, y1234, x234, y234, x34, y34, x4, y4, level + 1);
    }
    private static double SquaredDistance(double x1, double y1, double x2, double y2) {
        double dx = x2 - x1;
        double dy = y2 - y1;
        return dx * dx + dy * dy;
    }
}
