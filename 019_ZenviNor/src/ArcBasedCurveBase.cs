/// <summary>
/// Reads a planar curve from indexed parameters into control points and turns those points into
/// IGES drawables. The parameters are a segment count, two doubles, one shared z, then x/y pairs.
/// ReadValue must set SegmentCount before WriteValue reads the points. CreateDrawables builds a
/// lead-in segment from the first control point to a point one radius away. It then shifts the
/// first control point by one radius per knot value and hands the shifted points to
/// CreateSegmentDrawables. Offsets run straight toward the second control point, or around the
/// previous curve's position, turning the way set by whether that curve's start point is this
/// object.
/// </summary>
internal abstract class ArcBasedCurveBase : ContentBlock, IPointProvider, IMeshElement, IContextFactory, IIgesDrawableSource, DrawableBase
{
    /// <summary>
    /// Read from parameter index 2 in WriteValue; EndParameter comes from index 3.
    /// </summary>
    protected double StartParameter;
    protected double EndParameter;
    /// <summary>
    /// Set by ReadValue; WriteValue reads SegmentCount + 1 points from it.
    /// </summary>
    protected int SegmentCount;
    /// <summary>
    /// All points share the one z read at index 4; in this class only WriteValue assigns the array.
    /// </summary>
    protected ZenviNor.Primitives.Point3D[] ControlPoints;

    /// <summary>
    /// Used as the offset distance for the lead-in point and for each per-knot shift of the first
    /// control point.
    /// </summary>
    protected abstract double ComputeRadius();
    /// <summary>
    /// Only the array length is used, as the number of shift steps applied to the first control
    /// point.
    /// </summary>
    protected abstract double[] GetKnotValues();
    protected abstract ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] CreateDrawables(ZenviNor.Primitives.Point3D[] points, ZenviNor.FileFormats.Iges.Drawables.IDrawableProperties properties);

    [System.Runtime.CompilerServices.SpecialName]
    public ZenviNor.Primitives.Point3D GetPoint()
    {
        // Throws if ControlPoints has not been filled yet or is empty.
        return this.ControlPoints[0];
    }
    public ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] CreateDrawables(ZenviNor.FileFormats.Iges.Drawables.IDrawableProperties properties)
    {
        double radius = this.ComputeRadius();
        // The first ISpatialItem among the pending children decides whether offsets go straight
        // toward ControlPoints[1] or around that item's position.
        ISpatialItem previousCurve = this.FindPreviousCurve();
        ZenviNor.Primitives.Point3D firstOffset;
        if (previousCurve == null)
        {
            // Without a previous curve at least two control points are needed, since
            // ControlPoints[1] gives the direction.
            firstOffset = this.GetOffsetPoint(this.ControlPoints[0], this.ControlPoints[1], radius);
        }
        else
        {
            // The side of the circle flips when the previous curve's start point is this object;
            // the same test sets the orientation again for the shift loop and the arc patches.
            if (previousCurve.GetStartPoint() == this)
            {
                firstOffset = this.GetArcOffsetPoint(previousCurve.GetPosition(), this.ControlPoints[0], radius, true);
            }
            else
            {
                firstOffset = this.GetArcOffsetPoint(previousCurve.GetPosition(), this.ControlPoints[0], radius, false);
            }
        }
        ZenviNor.Primitives.Point3D[] firstSegment = new ZenviNor.Primitives.Point3D[]
        {
            this.ControlPoints[0],
            firstOffset
        };
        // The two-point lead-in segment goes to the subclass's CreateDrawables overload.
        ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] firstDrawables = this.CreateDrawables(firstSegment, properties);
        double[] knots = this.GetKnotValues();
        ZenviNor.Primitives.Point3D startPoint = this.ControlPoints[0];
        // Each knot moves startPoint one more radius by the same rule, so with no knots the first
        // point stays where it was.
        if (previousCurve == null)
        {
            for (int i = 0; i < knots.Length; i++)
            {
                startPoint = this.GetOffsetPoint(startPoint, this.ControlPoints[1], radius);
            }
        }
        else
        {
            if (previousCurve.GetStartPoint() == this)
            {
                for (int i = 0; i < knots.Length; i++)
                {
                    startPoint = this.GetArcOffsetPoint(previousCurve.GetPosition(), startPoint, radius, true);
                }
            }
            else
            {
                for (int i = 0; i < knots.Length; i++)
                {
                    startPoint = this.GetArcOffsetPoint(previousCurve.GetPosition(), startPoint, radius, false);
                }
            }
        }
        ZenviNor.Primitives.Point3D[] shiftedPoints = new ZenviNor.Primitives.Point3D[this.ControlPoints.Length];
        shiftedPoints[0] = startPoint;
        // Only the first point is replaced; the rest are copied unchanged from ControlPoints.
        System.Array.Copy(this.ControlPoints, 1, shiftedPoints, 1, this.ControlPoints.Length - 1);
        ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] segmentDrawables = this.CreateSegmentDrawables(shiftedPoints, previousCurve, properties);
        // Lead-in drawables come first, then the segment drawables, each in its array's order.
        ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] result = new ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[firstDrawables.Length + segmentDrawables.Length];
        System.Array.Copy(firstDrawables, result, firstDrawables.Length);
        System.Array.Copy(segmentDrawables, 0, result, firstDrawables.Length, segmentDrawables.Length);
        return result;
    }
    /// <summary>
    /// Returns origin plus the vector (distance, 0, 0) rotated by PointMath2.GetAngle(origin,
    /// target).
    /// </summary>
    private ZenviNor.Primitives.Point3D GetOffsetPoint(ZenviNor.Primitives.Point3D origin, ZenviNor.Primitives.Point3D target, double distance)
    {
        double angle = PointMath2.GetAngle(origin, target);
        ZenviNor.Primitives.Point3D point = new ZenviNor.Primitives.Point3D(distance, 0.0, 0.0);
        return PointMath2.Add(PointMath2.Rotate(point, angle), origin);
    }
    /// <summary>
    /// Finds where the circle around center through point meets a circle of radius distance around
    /// point, and returns one of the two meeting points chosen by angular order and reverse. Only X
    /// and Y enter the math; Z of the relative point is kept.
    /// </summary>
    private ZenviNor.Primitives.Point3D GetArcOffsetPoint(ZenviNor.Primitives.Point3D center, ZenviNor.Primitives.Point3D point, double distance, bool reverse)
    {
        ZenviNor.Primitives.Point3D negatedCenter = new ZenviNor.Primitives.Point3D(-center.X, -center.Y, -center.Z);
        ZenviNor.Primitives.Point3D relative = PointMath2.Add(point, negatedCenter);
        // Relative to center, a candidate q satisfies |q|² = r² and |q - p|² = distance²;
        // subtracting these gives the line coefX·x + coefY·y + lineTerm = 0 through both
        // candidates.
        double radiusSquared = System.Math.Pow(relative.X, 2.0) + System.Math.Pow(relative.Y, 2.0);
        double coefX = -2.0 * relative.X;
        double coefY = -2.0 * relative.Y;
        double lineTerm = 2.0 * radiusSquared - System.Math.Pow(distance, 2.0);
        // baseX, baseY is the foot of the perpendicular from the origin to that line, the midpoint
        // of the chord.
        double baseX = -coefX * lineTerm / (System.Math.Pow(coefX, 2.0) + System.Math.Pow(coefY, 2.0));
        double baseY = -coefY * lineTerm / (System.Math.Pow(coefX, 2.0) + System.Math.Pow(coefY, 2.0));
        // scale is half the chord length divided by sqrt(coefX² + coefY²), so adding ±(coefY,
        // -coefX)·scale reaches each intersection. Example: relative (1, 0) and distance √2 give
        // lineTerm 0, base (0, 0), scale 0.5, candidates (0, 1) and (0, -1). If distance exceeds
        // 2r the root argument is negative and the coordinates become NaN.
        double scale = System.Math.Sqrt((radiusSquared - System.Math.Pow(lineTerm, 2.0) / (System.Math.Pow(coefX, 2.0) + System.Math.Pow(coefY, 2.0))) / (System.Math.Pow(coefX, 2.0) + System.Math.Pow(coefY, 2.0)));
        double x = baseX + coefY * scale;
        double x2 = baseX - coefY * scale;
        double y = baseY - coefX * scale;
        double y2 = baseY + coefX * scale;
        ZenviNor.Primitives.Point3D firstCandidate = new ZenviNor.Primitives.Point3D(x, y, relative.Z);
        ZenviNor.Primitives.Point3D secondCandidate = new ZenviNor.Primitives.Point3D(x2, y2, relative.Z);
        ZenviNor.Primitives.Point3D origin = new ZenviNor.Primitives.Point3D();
        double firstAngle = PointMath2.GetAngle(origin, firstCandidate);
        double secondAngle = PointMath2.GetAngle(origin, secondCandidate);
        double angleDifference = firstAngle - secondAngle;
        bool firstIsAhead;
        if (angleDifference > 0.0)
        {
            firstIsAhead = true;
        }
        else
        {
            firstIsAhead = false;
        }
        // When the angles differ by more than π the ordering is inverted, so the comparison
        // follows the shorter way round.
        if (System.Math.Abs(angleDifference) > 3.1415926535897931)
        {
            firstIsAhead = !firstIsAhead;
        }
        ZenviNor.Primitives.Point3D chosen;
        // reverse swaps the choice: firstIsAhead true with reverse false takes the second
        // candidate, both true takes the first.
        if (firstIsAhead ^ reverse)
        {
            chosen = secondCandidate;
        }
        else
        {
            chosen = firstCandidate;
        }
        // Back from center-relative to absolute coordinates.
        chosen = PointMath2.Add(chosen, center);
        return chosen;
    }
    /// <summary>
    /// Without a previous curve all points form one polyline. With one, the first two gaps become
    /// Bezier arc patches around the previous curve's position, and points from index 2 on form a
    /// polyline. With a previous curve and fewer than two points the result is empty.
    /// </summary>
    private ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] CreateSegmentDrawables(ZenviNor.Primitives.Point3D[] points, ISpatialItem previousCurve, ZenviNor.FileFormats.Iges.Drawables.IDrawableProperties properties)
    {
        System.Collections.Generic.List<ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable> list = new System.Collections.Generic.List<ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable>();
        if (previousCurve == null)
        {
            list.Add(new ZenviNor.FileFormats.Iges.Drawables.Polyline(properties, points));
        }
        else if (points.Length > 1)
        {
            ZenviNor.Primitives.Point3D[][] firstPatches;
            if (previousCurve.GetStartPoint() == this)
            {
                // Argument order reverses with the start-point test; the second arc below uses the
                // opposite pairing, points[2] before points[1] in this branch.
                firstPatches = CurveGeometry2.CreateArcPatches(previousCurve.GetPosition(), points[0], points[1]);
            }
            else
            {
                firstPatches = CurveGeometry2.CreateArcPatches(previousCurve.GetPosition(), points[1], points[0]);
            }
            ZenviNor.Primitives.Point3D[][] patches = firstPatches;
            for (int i = 0; i < patches.Length; i++)
            {
                ZenviNor.Primitives.Point3D[] patch = patches[i];
                list.Add(new ZenviNor.FileFormats.Iges.Drawables.BezierCurve(properties, patch));
            }
            if (points.Length > 2)
            {
                ZenviNor.Primitives.Point3D[][] secondPatches;
                if (previousCurve.GetStartPoint() == this)
                {
                    secondPatches = CurveGeometry2.CreateArcPatches(previousCurve.GetPosition(), points[2], points[1]);
                }
                else
                {
                    secondPatches = CurveGeometry2.CreateArcPatches(previousCurve.GetPosition(), points[1], points[2]);
                }
                patches = secondPatches;
                for (int i = 0; i < patches.Length; i++)
                {
                    ZenviNor.Primitives.Point3D[] patch = patches[i];
                    list.Add(new ZenviNor.FileFormats.Iges.Drawables.BezierCurve(properties, patch));
                }
                if (points.Length > 3)
                {
                    ZenviNor.Primitives.Point3D[] remaining = new ZenviNor.Primitives.Point3D[points.Length - 2];
                    System.Array.Copy(points, 2, remaining, 0, points.Length - 2);
                    // The polyline starts at points[2], the point also given to the second arc.
                    list.Add(new ZenviNor.FileFormats.Iges.Drawables.Polyline(properties, remaining));
                }
            }
        }
        return list.ToArray();
    }
    protected override int ReadValue(ContextScope scope, IStringLookup reader)
    {
        // Parameter 1 holds the segment count.
        int segmentCount = reader.GetIntValue(scope, 1);
        // The upper bound keeps 6 + 2 * count within int range; negative counts are rejected as
        // well.
        if (segmentCount < 0 || segmentCount > (int.MaxValue - 6) / 2)
        {
            throw new System.IO.InvalidDataException();
        }
        this.SegmentCount = segmentCount;
        // Covers the count, two parameters, z and SegmentCount + 1 x/y pairs: with 2 segments it
        // returns 10, and WriteValue reads the pairs at indices 5 to 10.
        return 6 + 2 * this.SegmentCount;
    }
    protected override void WriteValue(ContextScope scope)
    {
        this.StartParameter = byteReader.GetDoubleValue(scope, 2);
        this.EndParameter = byteReader.GetDoubleValue(scope, 3);
        System.Collections.Generic.List<ZenviNor.Primitives.Point3D> points = new System.Collections.Generic.List<ZenviNor.Primitives.Point3D>();
        double z = byteReader.GetDoubleValue(scope, 4);
        // Inclusive bound: SegmentCount segments need SegmentCount + 1 points.
        for (int i = 0; i <= this.SegmentCount; i++)
        {
            double x = byteReader.GetDoubleValue(scope, 5 + i * 2);
            double y = byteReader.GetDoubleValue(scope, 6 + i * 2);
            points.Add(new ZenviNor.Primitives.Point3D(x, y, z));
        }
        this.ControlPoints = points.ToArray();
    }
    protected ISpatialItem FindPreviousCurve()
    {
        // Returns the first child that is an ISpatialItem, or null when none is.
        foreach (IMeshElement child in this.pendingChildren)
        {
            if (child is ISpatialItem)
            {
                return (ISpatialItem)child;
            }
        }
        return null;
    }
}
