using System.Collections.Generic;
using SelneNo.FileFormats.Cdr.Types;

// CDR Path
internal sealed class CdrPath
{
    private readonly List<CdrPointNode> segments = new List<CdrPointNode>();

    public List<CdrPointNode> GetSegments() { return segments; }

    /// <summary>
    /// Builds a path from point and type-byte arrays of equal length. Bit 0x40 and bit 0x80
    /// together select the node kind, and bit 8 marks a closing point.
    /// </summary>
    internal static CdrPath CreateFromPoints(PointD[] points, byte[] types)
    {
        var path = new CdrPath();

        var controlPoints = new List<PointD>();

        for (var i = 0; i < points.Length; i++)
        {
            var type = types[i];
            var close = (type & 8) != 0;

            // Neither bit set starts a new contour. A pending close is emitted before the move,
            // and any control points collected so far are discarded.
            if ((type & 0x40) == 0 && (type & 0x80) == 0)
            {
                // Move
                if (close)
                {
                    // Close path
                    path.AddClose();
                }

                // Clear points list
                controlPoints.Clear();

                // Get current element
                CdrPointNode last = path.GetSegments().Count > 0 ? path.GetSegments()[path.GetSegments().Count - 1] : null;

                // Replace the point if current element is a move element else add move to point
                if (last is 
                // CDR move
                CdrPointApplier)
                {
                    // Consecutive moves collapse into one, so only the last move point is kept.
                    last.SetPoint(points[i]);
                }
                else
                {
                    path.AddMoveTo(points[i]);
                }

                continue;
            }

            // Only 0x40 set is a line. The close is added after the line so that the line's end
            // point is part of the closed contour.
            if ((type & 0x40) != 0 && (type & 0x80) == 0)
            {
                // Clear points list
                controlPoints.Clear();

                path.AddLineTo(points[i]);

                if (close)
                {
                    // Close path
                    path.AddClose();
                }

                continue;
            }

            // Only 0x80 set ends a curve. At least two buffered control points are needed for a
            // cubic; with fewer it falls back to a straight line. Only the first two control
            // points are used.
            if ((type & 0x40) == 0 && (type & 0x80) != 0)
            {
                if (controlPoints.Count >= 2)
                {
                    path.AddCubicTo(controlPoints[0], controlPoints[1], points[i]);
                }
                else
                {
                    path.AddLineTo(points[i]);
                }

                if (close)
                {
                    // Close path
                    path.AddClose();
                }

                // Clear points list
                controlPoints.Clear();

                continue;
            }

            // Both bits set means a control point, buffered until the next curve end.
            if ((type & 0x40) != 0 && (type & 0x80) != 0)
            {
                // Add point to points list
                controlPoints.Add(points[i]);
            }
        }

        return path;
    }

    /// <summary>Clones the CDR path.</summary>
    internal static CdrPath Clone(CdrPath source)
    {
        var result = new CdrPath();

        // Clone all path elements
        foreach (CdrPointNode segment in source.GetSegments())
        {
            // Nodes are cloned one by one, so transforming the copy leaves the source path
            // unchanged.
            CdrPointNode copy = segment.Clone();
            result.segments.Add(copy);
        }

        return result;
    }

    /// <summary>Starts new contour with specified point.</summary>
    internal void AddMoveTo(PointD point)
    {
        List<CdrPointNode> list = GetSegments();
        
        // CDR move
        CdrPointApplier move = new CdrPointApplier();
        move.SetPoint(point);
        list.Add((CdrPointNode)move);
    }

    /// <summary>Adds a line segment to path.</summary>
    internal void AddLineTo(PointD point)
    {
        List<CdrPointNode> list = GetSegments();
        
        // CDR line
        CloneableOperation line = new CloneableOperation();
        line.SetPoint(point);
        list.Add((CdrPointNode)line);
    }

    /// <summary>Closes contour.</summary>
    internal void AddClose()
    {
        // Add close element to path
        GetSegments().Add((CdrPointNode)new NoOpStage()); //CDR close
    }

    /// <summary>Adds one Bezier(cubic) segment with explicit start and end points.</summary>
    internal void AddCubicTo(PointD point, PointD startPoint, PointD endPoint)
    {
        List<CdrPointNode> list = GetSegments();
        
        // CDR Curve
        CdrPointPairNode curve = new CdrPointPairNode();
        curve.SetPoint(point);
        curve.SetStartPoint(startPoint);
        curve.SetEndPoint(endPoint);
        list.Add((CdrPointNode)curve);
    }

    /// <summary>
    /// Appends a quadratic-style node from a point and a position.
    /// </summary>
    internal void AddQuadraticTo(PointD point, PointD position)
    {
        List<CdrPointNode> list = GetSegments();
        
        // CDR arc
        PositionedElement arc = new PositionedElement(); //CDR arc
        arc.SetPoint(point);
        arc.SetPosition(position);
        list.Add((CdrPointNode)arc);
    }

    /// <summary>
    /// Appends a spline node. The points array is passed through as given, and flags are stored
    /// without interpretation.
    /// </summary>
    internal void AddSpline(PointD[] points, int flags)
    {
        List<CdrPointNode> list = segments;
        
        // CDR spline
        CdrPathShape spline = new CdrPathShape();
        spline.SetFlags(flags);
        spline.SetPoints(points);
        list.Add((CdrPointNode)spline); //CDR spline
    }

    /// <summary>
    /// Appends clones of the other path's nodes, so later changes to either path do not affect the
    /// other.
    /// </summary>
    internal void AppendPath(CdrPath other)
    {
        foreach (CdrPointNode segment in other.GetSegments())
        {
            GetSegments().Add(segment.Clone());
        }
    }

    /// <summary>
    /// Transforms every node in place.
    /// </summary>
    internal void Transform(Transform2D transform)
    {
        foreach (CdrPointNode segment in GetSegments())
        {
            segment.ApplyTo(transform);
        }
    }
}
