/*
 * Turns a quadratic Bezier curve, given as start, control and end points, into a polyline by
 * recursive midpoint subdivision. Initialize derives a squared distance tolerance from the current
 * scale, clears the vertex list, and runs AddCurve. AddCurve puts the recursive Subdivide output
 * between the two endpoints. SetScale and SetAngleTolerance only affect curves added by a later
 * Initialize call. ToPointArray and BuildPath both read the collected vertices in curve order.
 */
using System.Collections.Generic;

internal sealed class CurveFlattener
{
    /// <summary>
    /// Divides 0.5 when Initialize builds the distance tolerance, so a larger scale gives a tighter
    /// tolerance and more vertices.
    /// </summary>
    private double _approximationScale = 1.0;
    /// <summary>
    /// Holds (0.5 / scale) squared so it can be compared with squared distances without square
    /// roots; scale 1 gives 0.25.
    /// </summary>
    private double _distanceToleranceSquare;
    /// <summary>
    /// Measured in radians; any value below 0.01 skips the angle test, and flatness alone then ends
    /// subdivision.
    /// </summary>
    private double _angleTolerance;
    private List<SUB> _points;

    /// <summary>
    /// Leaves the list empty and the distance tolerance at 0 until Initialize runs.
    /// </summary>
    public CurveFlattener()
    {
        _points = new List<SUB>();
        _approximationScale = 1.0;
        _angleTolerance = 0.0;
    }
    public CurveFlattener
    (
        double x1, double y1, // start
        double x2, double y2, // control
        double x3, double y3  // end
    )
    {
        _points = new List<SUB>();
        _approximationScale = 1.0;
        _angleTolerance = 0.0;
        Initialize
        (
            x1, y1, x2, y2, x3, y3
        );
    }

    public Arc[] ToPointArray()
    {
        return _points.ConvertAll<Arc>(
            (SUB _) => _.jys()).ToArray();
    }
    public double GetScale()
    {
        return _approximationScale;
    }
    /// <summary>
    /// The scale is read only inside Initialize, so changing it afterwards does not alter points
    /// already collected.
    /// </summary>
    public void SetScale(double scale)
    {
        _approximationScale = scale;
    }
    public double GetAngleTolerance()
    {
        return _angleTolerance;
    }
    public void SetAngleTolerance(double tolerance)
    {
        _angleTolerance = tolerance;
    }
    public void ClearPoints()
    {
        _points.Clear();
    }

    public void Initialize
    (
        double x1, double y1,
        double x2, double y2,
        double x3, double y3
    )
    {
        _points.Clear();
        // Example: scale 2 gives 0.5 / 2 = 0.25, which the next line squares to 0.0625.
        _distanceToleranceSquare = 0.5 / _approximationScale;
        _distanceToleranceSquare *= _distanceToleranceSquare;
        AddCurve(x1, y1, x2, y2, x3, y3);
    }

    public GraphicsPath2 BuildPath()
    {
        GraphicsPath2 path = new GraphicsPath2();
        // Reading _points[0] needs at least one collected point, so Initialize must have run and
        // ClearPoints must not have emptied the list since. The first vertex goes through d and
        // each later one through v.
        path.d(_points[0].jys());
        for (int i = 1; i < _points.Count; i++)
            path.v(_points[i].jys());
        return path;
    }

    private void AddCurve
    (   
        double x1, double y1, // start
        double x2, double y2,
        double x3, double y3  // end
    )
    {
        // The endpoints are added here because Subdivide only ever adds interior vertices.
        _points.Add(new SUB(x1, y1));
        Subdivide(x1, y1, x2, y2, x3, y3, 0);
        _points.Add(new SUB(x3, y3));
    }
    
    // Recursive quadratic Bezier subdivision, based on the agg lib.
    private void Subdivide
    (
        double x1, double y1, // start
        double x2, double y2,
        double x3, double y3, // end 
        int level
    )
    {
        // Prevent infinite recursion
        if (level > 32) return;
    
        // Mid-points
        double x12 = (x1 + x2) / 2;
        // x12 and x23 are the midpoints of the two control edges, and x123 is the curve point at t
        // = 0.5. For example, (0,0), (2,4), (4,0) give x12,y12 = 1,2, then x23,y23 = 3,2, and
        // x123,y123 = 2,2.
        double y12 = (y1 + y2) / 2;
        double x23 = (x2 + x3) / 2;
        double y23 = (y2 + y3) / 2;
        double x123 = (x12 + x23) / 2;
        double y123 = (y12 + y23) / 2;

        // Try to approximate the whole curve by a single line segment
        double dx = x3 - x1;
        double dy = y3 - y1;
        // The absolute cross product of (control − end) with the chord equals the control point's
        // distance from the chord line times the chord length. For the example above, dx = 4 and
        // dy = 0, so d = |(−2)·0 − 4·4| = 16.
        double d = System.Math.Abs(((x2 - x3) * dy - (y2 - y3) * dx));
        double da;
        if (d > 1.0e-30)
        {
            // This tests (d / chordLength)² <= tolerance without dividing. For the example, 256 <=
            // 0.25·16 = 4 fails, so the curve is split.
            if (d * d <= _distanceToleranceSquare * (dx*dx + dy*dy))
            {
                // If the curvature doesn't exceed the distance_tolerance value
                // we tend to finish subdivisions.
                if (_angleTolerance < 0.01)
                {
                    _points.Add(new SUB(x123, y123));
                    return;
                }

                // Angle & Cusp Condition
                da = System.Math.Abs(System.Math.Atan2(y3 - y2, x3 - x2) - System.Math.Atan2(y2 - y1, x2 - x1));
                // The difference of the two edge directions lies in (−2π, 2π); folding values of
                // at least π into 2π − da gives the smaller turning angle.
                if (da >= System.Math.PI) 
                    da = 2 * System.Math.PI - da;

                // A turn smaller than the tolerance counts as flat enough, and the curve midpoint
                // becomes the only vertex for this piece.
                if (da < _angleTolerance)
                {
                    // Finally we can stop the recursion
                    _points.Add(new SUB(x123, y123));
                    return;
                }
            }
        }
        else
        {
            // collinear case
            da = dx * dx + dy * dy;
            // A zero-length chord means start and end coincide, so the control point's squared
            // distance to the start decides.
            if (da == 0.0)
            {
                d = SquaredDistance(x1, y1, x2, y2);
            }
            else
            {
                // Projects the control point onto the chord as a parameter: 0 at the start, 1 at
                // the end. With start (0,0), end (4,0) and control (6,0), the result is 24 / 16 =
                // 1.5.
                d = ((x2 - x1) * dx + (y2 - y1) * dy) / da;
                // A control point strictly between the endpoints makes the curve lie on the chord
                // itself, so no interior vertex is added.
                if (d > 0.0 && d < 1.0)
                    return;
                // A control point beyond an endpoint is measured from that endpoint; in the 1.5
                // example the squared distance to the end is 4.
                if (d <= 0.0)
                    d = SquaredDistance(x2, y2, x1, y1);
                else if (d >= 1.0)
                    d = SquaredDistance(x2, y2, x3, y3);
                else
                    d = SquaredDistance(x2, y2, x1 + d * dx, y1 + d * dy);
            }
            // If the overshooting control point lies within tolerance, it is emitted as the
            // vertex; otherwise the curve is split further.
            if (d < _distanceToleranceSquare)
            {
                _points.Add(new SUB(x2, y2));
                return;
            }
        }
        
        // Continue subdivision
        Subdivide(x1, y1, x12, y12, x123, y123, level + 1); 
        Subdivide(x123, y123, x23, y23, x3, y3, level + 1); 
    }

    private static double SquaredDistance(double x1, double y1, double x2, double y2)
    {
        double dx = x2 - x1;
        double dy = y2 - y1;
        return dx * dx + dy * dy;
    }
}
