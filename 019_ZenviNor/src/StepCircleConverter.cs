/// <summary>
/// Turns a STEP trimmed circle into an open polyline. `GetTrimmedCirclePoints` splits the arc into
/// Bezier segments with `BuildArcQuads` and samples each one. `ConvertItem` and `GetRelatedItems`
/// both pass those points through the transform. They emit one open shape, a path or a
/// `GeometryData2`, only when at least two points result.
/// </summary>
internal sealed class StepCircleConverter : StepItemConverter
{
    /// <summary>
    /// A lazy iterator. It yields nothing unless the item is a trimmed curve whose basis is a
    /// circle positioned by an `Axis2Placement3D`. The placement's location serves as the arc
    /// center.
    /// </summary>
    private static System.Collections.Generic.IEnumerable<Vector3D2> GetTrimmedCirclePoints(ZenviNor.FileFormats.Stp.Items.StepRepresentationItem item)
    {
        ZenviNor.FileFormats.Stp.Items.StepTrimmedCurve trimmedCurve = item as ZenviNor.FileFormats.Stp.Items.StepTrimmedCurve;
        if (trimmedCurve == null)
        {
            yield break;
        }

        ZenviNor.FileFormats.Stp.Items.StepCircle circle = trimmedCurve.Curve as ZenviNor.FileFormats.Stp.Items.StepCircle;
        if (circle == null)
        {
            yield break;
        }

        ZenviNor.FileFormats.Stp.Items.StepAxis2Placement3D placement = circle.Position as ZenviNor.FileFormats.Stp.Items.StepAxis2Placement3D;
        if (placement == null)
        {
            yield break;
        }

        Vector3D2 startPoint = null;
        Vector3D2 endPoint = null;
        Vector3D2 center = StepItemConverter.CreateCartesianPoint(placement.Location);
        // Cartesian and Parameter preferences both take the two trim points as cartesian points.
        // Unspecified or any other preference leaves them null, so nothing is yielded.
        switch (trimmedCurve.TrimmingPreference)
        {
            case ZenviNor.FileFormats.Stp.Items.StepTrimmingPreference.Cartesian:
            case ZenviNor.FileFormats.Stp.Items.StepTrimmingPreference.Parameter:
                startPoint = StepItemConverter.CreateCartesianPoint(trimmedCurve.Trim1Point);
                endPoint = StepItemConverter.CreateCartesianPoint(trimmedCurve.Trim2Point);
                break;
            case ZenviNor.FileFormats.Stp.Items.StepTrimmingPreference.Unspecified:
                break;
        }

        if (startPoint == null || endPoint == null)
        {
            yield break;
        }

        System.Collections.Generic.List<BezierSegment> arcs = ArcGeometry3.BuildArcQuads(startPoint, endPoint, center, circle.Radius, false);
        if (arcs == null)
        {
            yield break;
        }

        foreach (BezierSegment arc in arcs)
        {
            Vector3D2 start = arc.GetCurve().GetStartPoint();
            Vector3D2 startHandle = arc.GetCurve().GetStartHandle();
            Vector3D2 endHandle = arc.GetCurve().GetEndHandle();
            Vector3D2 end = arc.GetCurve().GetEndPoint();
            // Each Bezier segment is sampled at 8 points from its two ends and two handles. For
            // example, an arc split into 3 segments yields 24 points in arc order.
            Vector3D2[] points = StepItemConverter.SampleBezierPoints(8, start, startHandle, endHandle, end);
            for (int index = 0; index < points.Length; index++)
            {
                yield return points[index];
            }
        }
    }

    /// <summary>
    /// Only `Circle` items are routed to this converter.
    /// </summary>
    internal override System.Collections.Generic.List<ZenviNor.FileFormats.Stp.Items.StepItemType> GetSupportedItemTypes()
    {
        return new System.Collections.Generic.List<ZenviNor.FileFormats.Stp.Items.StepItemType>()
		{
			ZenviNor.FileFormats.Stp.Items.StepItemType.Circle
		};
    }

    internal override System.Collections.Generic.IEnumerable<NodeBase5> ConvertItem(ZenviNor.FileFormats.Stp.Items.StepRepresentationItem item, StpRenderer renderer, Matrix4 transform)
    {
        System.Collections.Generic.List<Vector3D2> points = new System.Collections.Generic.List<Vector3D2>();
        foreach (Vector3D2 point in GetTrimmedCirclePoints(item))
        {
            // Each sampled point goes through `TransformPoint` with the item's transform before it
            // is collected.
            GeometryUtils2.TransformPoint(point, transform);
            points.Add(point);
        }

        // Fewer than two points cannot form a path, so nothing is produced.
        if (points.Count < 2)
        {
            yield break;
        }

        // The closed flag is false, so the path stays open between the two trim points.
        yield return PathGeometry3.FromPointsAndClosed(points.ToArray(), false);
    }

    internal override System.Collections.Generic.IEnumerable<ConvertedEntity> GetRelatedItems(ZenviNor.FileFormats.Stp.Items.StepRepresentationItem item, Matrix4 transform)
    {
        System.Collections.Generic.List<ZenviNor.Primitives.Point3D> points = new System.Collections.Generic.List<ZenviNor.Primitives.Point3D>();
        foreach (Vector3D2 point in GetTrimmedCirclePoints(item))
        {
            GeometryUtils2.TransformPoint(point, transform);
            points.Add(new ZenviNor.Primitives.Point3D(point));
        }

        if (points.Count < 2)
        {
            yield break;
        }

        // Builds the same point sequence as plain open geometry with an empty weight list.
        GeometryData2 geometry = new GeometryData2();
        geometry.SetPoints(points);
        geometry.SetClosed(false);
        geometry.SetWeights(new System.Collections.Generic.List<double>());
        yield return geometry;
    }
}
