/*
 * Walks a shape tree as a visitor and turns its paths into point lists, flattening Bezier curves
 * into straight runs and negating Z. Entering a group starts a new list of finished polylines and
 * stacks the outer group's list. Entering a path starts a point list that line sequences and
 * curves append to. Leaving the path closes it if needed and files it with the group. Leaving the
 * group writes back one polyline as a ColoredItemList, or several into the child paths, and then
 * restores the outer list.
 */
using System;
using System.Collections.Generic;

internal sealed class PathBuilder3 : VisualNode
{
    /// <summary>
    /// Finished polylines of the innermost open group; null when no group is open, and paths
    /// finished then are dropped.
    /// </summary>
    private List<Vector3D2[]> polylines;
    /// <summary>
    /// Points of the path being built; null outside a path, which turns the point callbacks into
    /// no-ops.
    /// </summary>
    private List<Vector3D2> points;
    /// <summary>
    /// True right after a flattened curve was appended. SetSource sets it only after adding points,
    /// so Join never sees an empty list.
    /// </summary>
    private bool curveAdded;
    private readonly Stack<List<Vector3D2[]>> polylineStack = new Stack<List<Vector3D2[]>>();

    public PathBuilder3()
    {
    }

    /// <summary>
    /// A PathParseException ends the walk early but is swallowed; whatever was already written back
    /// stays, and the same node is returned.
    /// </summary>
    public NodeBase5 Accept(NodeBase5 node)
    {
        try
        {
            node.Visit(this);
        }
        catch (PathParseException)
        {
        }

        return node;
    }

    public override void Add2(ShapeGroup group)
    {
        if (this.polylines != null)
        {
            this.polylineStack.Push(this.polylines);
        }

        this.polylines = new List<Vector3D2[]>();
        this.curveAdded = false;
    }

    public override void Remove2(ShapeGroup group)
    {
        if (this.polylines.Count == 1)
        {
            ColoredItemList list = new ColoredItemList(new List<Vector3D2>(this.polylines[0]));
            group.aist.Add(list);
        }
        else if (this.polylines.Count > 1)
        {
            // Child i takes polyline i, so the group must have no more children than polylines,
            // and each child must be a PathGeometry3, or the index or the cast throws.
            for (int index = 0; index < group.ChildCount(); index++)
            {
                PathGeometry3 path = (PathGeometry3)group[index];
                path.ClearChildren();
                path.AddPolyline(this.polylines[index]);
            }
        }

        if (this.polylineStack.Count > 0)
        {
            this.polylines = this.polylineStack.Pop();
            return;
        }

        this.polylines = null;
    }

    public override void Add3(PathGeometry3 path)
    {
        this.points = new List<Vector3D2>();
        this.curveAdded = false;
    }

    public override void Remove3(PathGeometry3 path)
    {
        if (this.points == null)
        {
            return;
        }

        // A closed path gets its first point repeated at the end unless it already ends there, so
        // [A,B,C] becomes [A,B,C,A].
        if (this.points.Count > 0 && this.polylines != null)
        {
            if (path.IsClosed() && !this.points[0].Equals(this.points[this.points.Count - 1]))
            {
                this.points.Add(this.points[0]);
            }

            this.polylines.Add(this.points.ToArray());
        }

        this.points = null;
    }

    public override void SetTarget(PointSequence3 sequence)
    {
        if (this.points == null || sequence.GetPoints().Count == 0)
        {
            return;
        }

        Vector3D2[] converted = FlipZ(sequence.GetPoints());
        // After a curve, a two-point sequence is dropped and a longer one is stitched on by Join
        // rather than appended; the flag is cleared either way.
        if (this.curveAdded)
        {
            this.curveAdded = false;
            if (sequence.GetPoints().Count == 2)
            {
                return;
            }

            Join(converted);
            return;
        }

        this.points.AddRange(converted);
    }

    private Vector3D2[] FlipZ(IEnumerable<Vector3D2> source)
    {
        List<Vector3D2> result = new List<Vector3D2>();
        foreach (Vector3D2 point in source)
        {
            Vector3D2 copy = PointExtensions2.Clone(point);
            copy.SetZ(-copy.GetZ());
            result.Add(copy);
        }

        return result.ToArray();
    }

    /// <summary>
    /// Attaches the segment at whichever end it touches, reversing it when needed, and tries
    /// end-start, end-end, start-end, then start-start. Points [A,B] with segment [C,B] match on B,
    /// so [B,C] is appended, giving [A,B,B,C]. A segment touching neither end is dropped.
    /// </summary>
    private void Join(Vector3D2[] segment)
    {
        Vector3D2 first = this.points[0];
        Vector3D2 last = this.points[this.points.Count - 1];
        Vector3D2 segmentStart = segment[0];
        Vector3D2 segmentEnd = segment[segment.Length - 1];
        if (last.Equals(segmentStart))
        {
            this.points.AddRange(segment);
            return;
        }

        if (last.Equals(segmentEnd))
        {
            Array.Reverse(segment);
            this.points.AddRange(segment);
            return;
        }

        if (first.Equals(segmentEnd))
        {
            this.points.InsertRange(0, segment);
            return;
        }

        if (first.Equals(segmentStart))
        {
            Array.Reverse(segment);
            this.points.InsertRange(0, segment);
        }
    }

    public override void SetSource(BezierSegment segment)
    {
        if (this.points != null)
        {
            CubicCurve curve = segment.GetCurve();
            Vector3D2 start = curve.GetStartPoint();
            Vector3D2 startHandle = curve.GetStartHandle();
            Vector3D2 endHandle = curve.GetEndHandle();
            Vector3D2 end = curve.GetEndPoint();
            // A curve whose start and end coincide is skipped and leaves curveAdded unchanged.
            if (start.Equals(end))
            {
                return;
            }

            Vector3D2[] flattened = Flatten(8, start, startHandle, endHandle, end);
            flattened = FlipZ(flattened);
            this.points.AddRange(flattened);
            this.curveAdded = true;
        }
    }

    private Vector3D2[] Flatten(byte count, Vector3D2 start, Vector3D2 startHandle, Vector3D2 endHandle, Vector3D2 end)
    {
        // Uses only X and Y of the four inputs and samples t = i/(count-1). With 8 points that is
        // 0, 1/7 … 1: the two ends are copied and six points are evaluated between them.
        Vector3D2[] result = new Vector3D2[count];
        result[0] = new Vector3D2(start.GetX(), start.GetY());
        result[result.Length - 1] = new Vector3D2(end.GetX(), end.GetY());
        for (int index = 1; index < count - 1; index++)
        {
            double t = index / (count - 1d);
            result[index] = new Vector3D2(
                Interpolate(t, start.GetX(), startHandle.GetX(), endHandle.GetX(), end.GetX()),
                Interpolate(t, start.GetY(), startHandle.GetY(), endHandle.GetY(), end.GetY()));
        }

        return result;
    }

    /// <summary>
    /// Cubic Bernstein form; at t = 0.5 the weights are 0.125, 0.375, 0.375 and 0.125.
    /// </summary>
    private double Interpolate(double t, double p0, double p1, double p2, double p3)
    {
        double inverse = 1d - t;
        double tSquared = t * t;
        double inverseSquared = inverse * inverse;
        double inverseCubed = inverseSquared * inverse;
        double tCubed = tSquared * t;
        return p0 * inverseCubed + p1 * (3d * inverseSquared * t) + p2 * (3d * inverse * tSquared) + p3 * tCubed;
    }
}
