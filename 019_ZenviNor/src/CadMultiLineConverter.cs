/*
 * Turns a multiline CAD entity into drawable nodes and point lists. Convert and GetPoints find the
 * entity's style by scanning the renderer's objects for an MLINESTYLE whose name or handle
 * matches, and stop at the first match. For each style element, GetElementPoints builds one
 * parallel polyline: it shifts every vertex along its miter vector, maps it through the renderer
 * transform and quantizes it. Convert wraps each polyline in a dashed ShapeGroup and may add caps
 * that join the elements. GetPoints instead concatenates the polylines, or falls back to the raw
 * vertices when no style matches, and ToRegions uses only the raw vertices.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject;
using ZenviNor.Primitives;
using System;
using System.Collections.Generic;

internal sealed class CadMultiLineConverter : EntityRendererBase
{
    /// <summary>
    /// Bit masks: ClosedFlag is tested against the multiline's own Flags, and the two cap masks
    /// against the style's Flags.
    /// </summary>
    private const int ClosedFlag = 2;
    private const int StartCapsFlag = 16;
    private const int EndCapsFlag = 256;

    public override CadEntityTypeName GetEntityType() => CadEntityTypeName.MLINE;

    public override NodeBase5 Convert(CadEntityBase entity, CadRenderer renderer, TransformEntry transform)
    {
        CadMultiLine mLine = (CadMultiLine)entity;
        CadMLineStyleObject linestlye = null;
        foreach (CadBaseObject cadBaseObject in renderer.GetEldeTix().Objects)
        {
            if (cadBaseObject.TypeName == CadObjectTypeName.MLINESTYLE)
            {
                CadMLineStyleObject style = (CadMLineStyleObject)cadBaseObject;
                if (style.StyleName == mLine.StyleName || style.ObjectHandle == mLine.StyleHandle)
                {
                    linestlye = (CadMLineStyleObject)cadBaseObject;
                    break;
                }
            }
        }

        VisitableNode2 path = new VisitableNode2();

        // Without a matching style nothing is drawn, and the returned node has no children.
        if (linestlye != null)
        {
            List<Vector3D2> start = new List<Vector3D2>();
            List<Vector3D2> end = new List<Vector3D2>();
            int i;
            for (i = 0; i < linestlye.ElementsNumber; i++)
            {
                // Every element is offset relative to element 0's offset, which GetElementPoints
                // uses as the reference for justifications 0 and 2.
                List<Vector3D2> points = GetElementPoints(mLine, renderer, linestlye.MLineStyleElements[i], linestlye.MLineStyleElements[0].ElementOffset);
                // start and end grow by one point per element, so caps are added only on the last
                // iteration, when they span every element.
                start.Add(points[0]);
                end.Add(points[points.Count - 1]);
                // A closed multiline repeats its first point to close each element's polyline, and
                // it gets no caps.
                if ((mLine.Flags & ClosedFlag) == ClosedFlag)
                {
                    points.Add(points[0]);
                }
                else if (i == linestlye.ElementsNumber - 1)
                {
                    if ((linestlye.Flags & StartCapsFlag) == StartCapsFlag)
                    {
                        // The cap polyline passes through the first point of every element in
                        // element order, styled with the multiline's own line type, layer and line
                        // scale.
                        ShapeGroup closedCap = DashPatternHelper.CreateLineWithDashes(transform, mLine.LineTypeName, mLine.LayerName, mLine.LineScale, renderer);
                        PathGeometry3 closedCapFigure = new PathGeometry3();
                        closedCapFigure.AddPolyline(start.ToArray());
                        closedCap.AddChild(closedCapFigure);
                        path.AddChild(closedCap);
                    }

                    if ((linestlye.Flags & EndCapsFlag) == EndCapsFlag)
                    {
                        ShapeGroup closedCap = DashPatternHelper.CreateLineWithDashes(transform, mLine.LineTypeName, mLine.LayerName, mLine.LineScale, renderer);
                        PathGeometry3 closedCapFigure = new PathGeometry3();
                        closedCapFigure.AddPolyline(end.ToArray());
                        closedCap.AddChild(closedCapFigure);
                        path.AddChild(closedCap);
                    }
                }

                // Each element's polyline is added after any caps made in the same iteration, so
                // on the last element the caps come before it among the node's children.
                path.AddChild(CreatePathFigure(renderer, transform, mLine, points));
            }
        }

        return path;
    }

    public override List<Vector3D2> GetPoints(CadEntityBase entity, CadRenderer renderer)
    {
        CadMultiLine mline = (CadMultiLine)entity;
        CadMLineStyleObject linestlye = null;
        foreach (CadBaseObject cadBaseObject in renderer.GetEldeTix().Objects)
        {
            if (cadBaseObject.TypeName == CadObjectTypeName.MLINESTYLE)
            {
                CadMLineStyleObject style = (CadMLineStyleObject)cadBaseObject;
                if (style.StyleName == mline.StyleName || style.ObjectHandle == mline.StyleHandle)
                {
                    linestlye = (CadMLineStyleObject)cadBaseObject;
                    break;
                }
            }

        }

        List<Vector3D2> points = new List<Vector3D2>();

        if (linestlye != null)
        {
            for (int i = 0; i < linestlye.ElementsNumber; i++)
            {
                // Element polylines are appended back to back, so n vertices and e elements give n
                // × e points, grouped element by element.
                points.AddRange(GetElementPoints(mline, renderer, linestlye.MLineStyleElements[i], linestlye.MLineStyleElements[0].ElementOffset));
            }
        }
        else
        {
            // Without a style, the multiline's own vertices are returned, transformed and
            // quantized the same way as the offset points.
            points = GetBasePoints(mline, renderer);
        }

        return points;
    }

    /// <summary>
    /// Returns each vector block's vertex, mapped through the renderer transform and quantized at
    /// the renderer's rasterization quality, with no style offsets applied.
    /// </summary>
    private static List<Vector3D2> GetBasePoints(CadMultiLine mline, CadRenderer renderer)
    {
        List<Vector3D2> points = new List<Vector3D2>();
        foreach (CadMultiLineVectorBlock block in mline.VectorBlocks)
        {
            Cad3DPoint point = block.Vertex;
            Point3D p = new Point3D(point.X, point.Y, point.Z);
            p.Transform(renderer.GetTransform());
            points.Add(PointQuantizer2.Quantize(p, renderer.GetRasterizationQuality()));
        }
        return points;
    }

    /// <summary>
    /// For each vertex, derives a signed distance from the element offset, the scale and the
    /// justification, lengthens it at corners, and moves the vertex by that distance against its
    /// normalized miter vector.
    /// </summary>
    private static List<Vector3D2> GetElementPoints(CadMultiLine mline, CadRenderer renderer, CadMLineStyleElement element, double offset)
    {
        List<Vector3D2> points = new List<Vector3D2>();
        for (int i = 0; i < mline.NumberOfVertices; i++)
        {
            // Example with Scale 2, element offset 0.5 and reference offset 0.5: justification 0
            // gives -1 + 1 = 0, 1 gives -1, and 2 gives -1 - 1 = -2. Under justification 0,
            // element 0 always lands at distance 0. Any other justification value leaves dist
            // unscaled.
            double dist = -element.ElementOffset;
            if (mline.Justification == 0) { dist *= mline.Scale; dist += offset * mline.Scale; }
            if (mline.Justification == 1) dist *= mline.Scale;
            if (mline.Justification == 2) { dist *= mline.Scale; dist -= offset * mline.Scale; }
            if (i > 0 && i < mline.NumberOfVertices - 1)
            {
                Cad3DPoint prev = mline.VectorBlocks[i - 1].Vertex;
                Cad3DPoint mid = mline.VectorBlocks[i].Vertex;
                Cad3DPoint next = mline.VectorBlocks[i + 1].Vertex;
                double angle = GeometryMath.AngleBetween(new Point3D(prev.X, prev.Y, prev.Z), new Point3D(mid.X, mid.Y, mid.Z), new Point3D(next.X, next.Y, next.Z));
                // Interior corners divide dist by the sine of half the angle so the parallel
                // segments still meet. For a right angle (π/2) the sine is about 0.707, so a
                // distance of 1 becomes about 1.414. A zero angle leaves dist as it is.
                if (angle != 0)
                {
                    dist = dist / Math.Sin(angle * 0.5);
                }
                // If the division still yields infinity, dist falls back to the multiline's scale.
                if (double.IsInfinity(dist))
                    dist = mline.Scale;
            }
            else if ((mline.Flags & ClosedFlag) == ClosedFlag)
            {
                if (i == 0)
                {
                    Cad3DPoint prev = mline.VectorBlocks[mline.NumberOfVertices - 1].Vertex;
                    Cad3DPoint mid = mline.VectorBlocks[0].Vertex;
                    Cad3DPoint next = mline.VectorBlocks[1].Vertex;
                    double angle = GeometryMath.AngleBetween(new Point3D(prev.X, prev.Y, prev.Z), new Point3D(mid.X, mid.Y, mid.Z), new Point3D(next.X, next.Y, next.Z));
                    if (angle != 0)
                    {
                        dist = dist / Math.Sin(angle * 0.5);
                    }

                }
                if (i == mline.NumberOfVertices - 1)
                {
                    Cad3DPoint prev = mline.VectorBlocks[mline.NumberOfVertices - 2].Vertex;
                    Cad3DPoint mid = mline.VectorBlocks[mline.NumberOfVertices - 1].Vertex;
                    Cad3DPoint next = mline.VectorBlocks[0].Vertex;
                    double angle = GeometryMath.AngleBetween(new Point3D(prev.X, prev.Y, prev.Z), new Point3D(mid.X, mid.Y, mid.Z), new Point3D(next.X, next.Y, next.Z));
                    if (angle != 0)
                    {
                        dist = dist / Math.Sin(angle * 0.5);
                    }
                }
            }

            // The vertex moves by -dist along the unit miter vector, so a positive dist shifts it
            // against the vector's direction.
            Point3D unit = new Point3D(mline.VectorBlocks[i].MilterVector.X, mline.VectorBlocks[i].MilterVector.Y, mline.VectorBlocks[i].MilterVector.Z);
            unit = unit.Normalize();
            Point3D point = new Point3D(mline.VectorBlocks[i].Vertex.X - dist * unit.X, mline.VectorBlocks[i].Vertex.Y - dist * unit.Y, mline.VectorBlocks[i].Vertex.Z - dist * unit.Z, 1);
            // The offset is applied in the entity's own coordinates, and only the shifted point
            // goes through the renderer transform.
            point.Transform(renderer.GetTransform());
            points.Add(PointQuantizer2.Quantize(point, renderer.GetRasterizationQuality()));
        }
        return points;
    }


    private static ShapeGroup CreatePathFigure(CadRenderer renderer, TransformEntry transform, CadMultiLine mLine, List<Vector3D2> points)
    {
        ShapeGroup cadPathFigure = DashPatternHelper.CreateLineWithDashes(transform, mLine.LineTypeName, mLine.LayerName, mLine.LineScale, renderer);
        PathGeometry3 figure = new PathGeometry3();
        figure.AddPolyline(points.ToArray());
        cadPathFigure.AddChild(figure);
        return cadPathFigure;
    }


    public override List<Vector3D2[]> ToRegions(CadEntityBase entity, CadRenderer renderer)
    {
        List<Vector3D2[]> regions = new List<Vector3D2[]>();
        // The whole multiline yields one region, taken from the base vertices and ignoring the
        // style's elements.
        regions.Add(GetBasePoints((CadMultiLine)entity, renderer).ToArray());
        return regions;
    }
}
