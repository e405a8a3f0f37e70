/*
 * Converts a ShapeGroup tree into a GraphicGroup tree, turning each path child into a
 * CompositeShape made of polyline and Bezier segments. BuildGroupNode recurses into nested groups,
 * BuildSequence converts one path, and ConvertSegment converts one segment.
 */
using System.Linq;

/// <summary>
/// Converts shape groups and path geometry into graphic groups and shapes.
/// </summary>
internal static class NodeConverter
{
    internal static GraphicGroup BuildGroupNode(ShapeGroup group)
    {
        GraphicGroup result = new GraphicGroup((FlagKind3)group.GetClip());
        // Children that are neither paths nor shape groups are skipped. Paths go through Add and
        // nested groups through Append.
        for (int i = 0; i < group.ChildCount(); i++)
        {
            PathGeometry3 path = group[i] as PathGeometry3;
            if (path != null)
            {
                result.Add(BuildSequence(path));
                continue;
            }

            ShapeGroup child = group[i] as ShapeGroup;
            if (child != null)
            {
                result.Append(BuildGroupNode(child));
            }
        }

        return result;
    }

    internal static CompositeShape BuildSequence(PathGeometry3 path)
    {
        CompositeShape shape = new CompositeShape();
        shape.SetClosed(path.IsClosed());
        for (int i = 0; i < path.ChildCount(); i++)
        {
            // Closedness is set once on the composite shape, so every segment is converted with
            // closed set to false.
            shape.AddItem(ConvertSegment(path[i], false));
        }

        return shape;
    }

    private static PathSegment2 ConvertSegment(NodeBase5 node, bool closed)
    {
        PointSequence3 points = node as PointSequence3;
        if (points != null)
        {
            return new PolylineShape(GeometryConverter3.ToAspose(Vector3D2.ToPointFArray(points.GetPoints().ToArray())), closed);
        }

        BezierSegment bezier = node as BezierSegment;
        // Nodes that are neither point sequences nor Bezier segments yield null.
        if (bezier == null)
        {
            return null;
        }

        // The control points follow cubic Bezier order: start point, start handle, end handle, end
        // point.
        Vector3D2[] controlPoints = new Vector3D2[4];
        controlPoints[0] = bezier.GetCurve().GetStartPoint();
        controlPoints[1] = bezier.GetCurve().GetStartHandle();
        controlPoints[2] = bezier.GetCurve().GetEndHandle();
        controlPoints[3] = bezier.GetCurve().GetEndPoint();
        return new BezierPathShape(GeometryConverter3.ToAspose(Vector3D2.ToPointFArray(controlPoints)), closed);
    }
}
