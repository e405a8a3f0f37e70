/*
 * Turns a lightweight polyline entity into a tree of drawable shape groups, and also gives
 * projected vertex lists to other consumers. Convert first drops a surplus leading origin vertex
 * and copies the vertices, repeating the first one when the Closed flag is set. It returns null
 * when the scaled chord length is positive but tiny. A matching style name sends the first segment
 * to a zigzag generator. Otherwise the polyline is drawn solid, or with a dash pattern fitted to
 * each segment or, when Plinegen is set, to the whole merged run.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

internal sealed class LwPolylineConverter : EntityConverterBase, IEntityCollector, ICadEntityHandler
{
    #region Overrides of EntityConverterBase

    /// <summary>
    /// Gets the type of the cad entity.
    /// </summary>
    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.LWPOLYLINE;
    }

    /// <summary>
    /// Converts the lightweight polyline into drawable geometry.
    /// </summary>
    /// <param name="entity">The CAD entity.</param>
    /// <param name="renderer">The renderer state.</param>
    /// <param name="transformEntry">The current transform entry.</param>
    /// <returns>Returns converted graphics structure.</returns>
    public override NodeBase5 Convert(CadEntityBase entity, CadRenderer renderer, TransformEntry transformEntry)
    {
        // Root node returned to the caller; every shape group built below is attached to it,
        // directly or through the first group.
        VisitableNode2 result = new VisitableNode2();
        CadLwPolyline lwPolyline = (CadLwPolyline)entity;
        // This changes the entity's own coordinate list, so Coordinates and PointCount line up
        // before the width and bulge lists are indexed by segment.
        RemoveLeadingOrigin(lwPolyline);
        float thickness = (float)lwPolyline.Thickness;
        float elevation = (float)lwPolyline.Elevation;
        // The extrusion matrix is passed with the renderer transform to every TransformPoint call,
        // so each vertex is mapped from the polyline's plane and then through the view.
        Matrix4 extrusion = ViewTransformBuilder.CreateExtrusionMatrix(lwPolyline.ExtrusionDirection);
        Matrix4 transform = renderer.GetTransform();

        List<Cad2DPoint> list_2DPoint = new List<Cad2DPoint>();
        for (int i = 0; i < lwPolyline.Coordinates.Count; i++)
        {
            list_2DPoint.Add(new Cad2DPoint(lwPolyline.Coordinates[i].X, lwPolyline.Coordinates[i].Y));
        }

        // A closed polyline gets its first vertex appended, so the closing edge becomes one more
        // segment whose index is that of the last vertex; bulge and width entries for the closing
        // edge are read at that index. Example: 4 closed vertices give 5 points and 4 segments.
        if ((lwPolyline.Flag & CadLwPolylineFlag.Closed) == CadLwPolylineFlag.Closed)
        {
            list_2DPoint.Add(list_2DPoint[0]);
        }

        // Sum of the straight chord lengths between consecutive untransformed points; bulges are
        // not taken into account here.
        float totalLength = 0f;
        for (int i = 0; i < list_2DPoint.Count - 1; i++)
        {
            totalLength += (float)list_2DPoint[i].Distance(list_2DPoint[i + 1]);
        }

        // The entity is skipped when its scaled length is positive yet under 0.0001. Example: a
        // chord length of 0.5 with ScaleFactor 0.0001 gives 0.00005, so null is returned; a length
        // of zero is not below tolerance and drawing goes on.
        if (renderer.ScaleFactor > 0d && IsBelowTolerance(null, totalLength * renderer.ScaleFactor))
        {
            return null;
        }

        // When the style name equals the resource string, only the first two points are used to
        // draw a zigzag, and no dashes, widths or bulges are applied.
        if (lwPolyline.StyleName == ResourceStrings2.GetString(-923308434))
        {
            return CreateZigzagLine(list_2DPoint, lwPolyline, renderer, transformEntry);
        }

        float patternLength;
        // patternLength receives the length of one full repeat of the pattern; a null dashes array
        // selects the solid branch below.
        float[] dashes = DashPatternHelper.GetDashPattern(lwPolyline.LineTypeName, lwPolyline.LayerName, lwPolyline.LineScale, renderer, out patternLength);
        CadLineTypeTableObject lineType = DashPatternHelper.GetLineType(lwPolyline.LineTypeName, lwPolyline.LayerName, renderer.GetEldeTix());

        // With no rasterization options the arc quality defaults to Medium.
        RasterizationQualityValue arcQuality = renderer.GetRasterizationOptions() == null
            ? RasterizationQualityValue.Medium
            : renderer.GetRasterizationOptions().Quality.Arc;

        // Solid branch: taken when there is no dash pattern, and also when arc quality is Low even
        // if a pattern exists. Consecutive straight zero-width segments are merged into one
        // polyline path, and arcs or width segments break that path.
        if (dashes == null || arcQuality == RasterizationQualityValue.Low)
        {
            ShapeGroup group = DashPatternHelper.CreateLine(transformEntry, renderer);
            result.AddChild(group);
            // Set after any arc or width segment so that the next straight segment starts a fresh
            // path. AppendSegment extends an existing path only by the new end point, so reusing
            // the old path would join the previous run's end directly to this segment's end,
            // bridging over the arc.
            bool pathInterrupted = false;
            PathGeometry3 path = new PathGeometry3();
            for (int segment = 0; segment < list_2DPoint.Count - 1; segment++)
            {
                // Bulge for this segment, or 0 when the bulge list has no entry at that index.
                double bulge = GetBulge(lwPolyline, segment, segment);
                // Width geometry is used as soon as both width lists are non-empty, even when the
                // stored values are zero; both lists are then indexed by segment number.
                if (lwPolyline.StartWidth.Count > 0 && lwPolyline.EndWidth.Count > 0)
                {
                    pathInterrupted = true;
                    // Widths are scaled by the geometric mean of the innermost insert's X and Y
                    // scales. Example: scales 2 and 8 give sqrt(16) = 4, so a stored width of 0.5
                    // is drawn as 2.
                    double widthScale = 1d;
                    if (renderer.PeekInsert() != null)
                    {
                        widthScale = Math.Sqrt(Math.Abs(renderer.PeekInsert().ScaleX * renderer.PeekInsert().ScaleY));
                    }

                    float startWidth = (float)(lwPolyline.StartWidth[segment] * widthScale);
                    float endWidth = (float)(lwPolyline.EndWidth[segment] * widthScale);
                    // Bundles the pen owner, start width, end points, renderer transform and
                    // extrusion matrix for the width helpers; the start width is kept in the scale
                    // slot and the extrusion matrix in the inverse-matrix slot, and both are read
                    // back from there.
                    TransformState2 state = new TransformState2();
                    state.SetTransform(transformEntry.GetOwner());
                    state.SetScale(startWidth);
                    state.SetStartPoint(list_2DPoint[segment]);
                    state.SetEndPoint(list_2DPoint[segment + 1]);
                    state.SetMatrix(transform);
                    state.SetInverseMatrix(extrusion);

                    // Start and end widths that differ by less than 0.0001 are drawn with a single
                    // pen of that width; otherwise a tapered arc or a tapered straight segment is
                    // built.
                    if (Math.Abs(startWidth - endWidth) < 0.0001f)
                    {
                        group.AddChild(CreateConstantWidthSegment(state, elevation, thickness, bulge, arcQuality, renderer.GetRasterizationQuality()));
                    }
                    else if (Math.Abs(bulge) > 0.001)
                    {
                        // A null result means the arc produced no tessellation; the segment is
                        // then left out, but the path is still marked as interrupted.
                        ShapeGroup[] arcSegments = CreateTaperedArc(state, bulge, list_2DPoint[segment], list_2DPoint[segment + 1], elevation, endWidth, transform, extrusion, arcQuality, renderer.GetRasterizationQuality());
                        if (arcSegments != null)
                        {
                            group.AddChildren(arcSegments);
                        }

                        pathInterrupted = true;
                    }
                    else
                    {
                        group.AddChildren(CreateWidthSegments(state, endWidth, elevation, renderer.GetRasterizationQuality()));
                    }
                }
                else if (Math.Abs(bulge) > 0.001)
                {
                    // Zero-width arc, tessellated into paths with a raised copy and vertical
                    // connectors when the polyline has thickness.
                    PathGeometry3[] arcPaths = CreateArcPaths(bulge, list_2DPoint[segment], list_2DPoint[segment + 1], elevation, thickness, transform, extrusion, arcQuality, renderer.GetRasterizationQuality());
                    if (arcPaths != null)
                    {
                        group.AddChildren(arcPaths);
                    }

                    pathInterrupted = true;
                }
                else
                {
                    // A straight segment that follows an arc or width segment first flushes the
                    // current run into the group, then starts a new path.
                    if (pathInterrupted)
                    {
                        if (path.ChildCount() > 0)
                        {
                            group.AddChild(path);
                        }

                        path = new PathGeometry3();
                    }

                    // On an existing path only this segment's end point is added, so the whole run
                    // stays one connected polyline.
                    AppendSegment(path, list_2DPoint[segment], list_2DPoint[segment + 1], elevation, transform, extrusion, renderer.GetRasterizationQuality());
                    // Line type elements receive the untransformed vertex coordinates at z 0 here,
                    // whereas the dashed branch passes transformed points.
                    List<Vector3D2> segmentPoints = new List<Vector3D2>
                    {
                        new Vector3D2(list_2DPoint[segment].X, list_2DPoint[segment].Y, 0d),
                        new Vector3D2(list_2DPoint[segment + 1].X, list_2DPoint[segment + 1].Y, 0d)
                    };
                    LineEntityConverter2.AddLineTypeElements(renderer, lineType, group, transformEntry, segmentPoints, lwPolyline.LineTypeParameters);
                    pathInterrupted = false;
                }
            }

            // The last straight run is never flushed inside the loop, so it is added here.
            if (path.ChildCount() > 0)
            {
                group.AddChild(path);
            }
        }
        else
        {
            if (renderer.GetZoom() < 0d)
            {
                dashes = DashPatternHelper.ScaleDashes(dashes, (float)(1d / renderer.GetZoom()));
            }

            // Paths and their measured length build up here. Without Plinegen they are flushed
            // after every segment; with Plinegen they collect across the whole polyline.
            List<PathGeometry3> pendingPaths = new List<PathGeometry3>();
            float pendingLength = 0f;
            for (int segment = 0; segment < list_2DPoint.Count - 1; segment++)
            {
                // Segments with a positive start or end width go as width geometry straight into
                // the result and skip dashing and length accumulation. Zero-width entries fall
                // through to normal dashed drawing. Widths here are not scaled by the insert.
                if (lwPolyline.StartWidth.Count > 0 && lwPolyline.EndWidth.Count > 0)
                {
                    if (lwPolyline.StartWidth[segment] > 0d || lwPolyline.EndWidth[segment] > 0d)
                    {
                        TransformState2 state = new TransformState2();
                        state.SetTransform(transformEntry.GetOwner());
                        state.SetScale((float)lwPolyline.StartWidth[segment]);
                        state.SetStartPoint(list_2DPoint[segment]);
                        state.SetEndPoint(list_2DPoint[segment + 1]);
                        state.SetMatrix(transform);
                        state.SetInverseMatrix(extrusion);
                        result.AddChildren(CreateWidthSegments(state, (float)lwPolyline.EndWidth[segment], elevation, renderer.GetRasterizationQuality()));
                        continue;
                    }
                }

                // Here the bulge is read only when the bulge list holds at least PointCount
                // entries; otherwise the segment is treated as straight.
                double bulge = GetBulge(lwPolyline, lwPolyline.PointCount - 1, segment);
                List<Vector3D2> linePoints = null;
                // This threshold is 0.0001, while CreateArcPaths tessellates only above 0.001, so
                // a bulge between the two gets the straight outline from CreateArcPaths' else
                // branch.
                if (Math.Abs(bulge) > 0.0001f)
                {
                    PathGeometry3[] arcPaths = CreateArcPaths(bulge, list_2DPoint[segment], list_2DPoint[segment + 1], elevation, thickness, transform, extrusion, arcQuality, renderer.GetRasterizationQuality());
                    if (arcPaths != null)
                    {
                        pendingLength += MeasureLength(arcPaths);
                        pendingPaths.AddRange(arcPaths);
                    }
                }
                else
                {
                    // linePoints stays null for arcs, so line type elements are only added for
                    // straight segments in this branch.
                    linePoints = new List<Vector3D2>
                    {
                        TransformPoint(list_2DPoint[segment], elevation, transform, extrusion, renderer.GetRasterizationQuality()),
                        TransformPoint(list_2DPoint[segment + 1], elevation, transform, extrusion, renderer.GetRasterizationQuality())
                    };
                    PathGeometry3 linePath = new PathGeometry3();
                    linePath.AddLine(linePoints[0], linePoints[1]);
                    pendingLength += MeasureLength(new PathGeometry3[] { linePath });
                    pendingPaths.Add(linePath);
                }

                // Without Plinegen each segment gets its own pen, and the pattern is fitted to
                // that segment's length alone, so every segment starts on a pattern boundary.
                if ((lwPolyline.Flag & CadLwPolylineFlag.Plinegen) != CadLwPolylineFlag.Plinegen)
                {
                    ShapeGroup dashedGroup = DashPatternHelper.CreateLine(transformEntry, renderer);
                    dashedGroup.SetPen(DashPatternHelper.CreatePenWithJoin(transformEntry, LineJoinStyle.Round));
                    float[] fittedDashes;
                    // When the segment is shorter than one pattern or the pattern is empty, no
                    // fitted pattern is set on the pen.
                    if (FitDashPattern(pendingLength, patternLength, dashes, true, out fittedDashes))
                    {
                        dashedGroup.GetPen().SetDashPattern(fittedDashes);
                    }

                    if (linePoints != null)
                    {
                        LineEntityConverter2.AddLineTypeElements(renderer, lineType, dashedGroup, transformEntry, linePoints, lwPolyline.LineTypeParameters);
                    }

                    dashedGroup.AddChildren(pendingPaths.ToArray());
                    result.AddChild(dashedGroup);
                    // Reset so the next segment is measured and dashed on its own.
                    pendingPaths.Clear();
                    pendingLength = 0f;
                }
            }

            // With Plinegen the pattern runs continuously: all collected paths are merged into a
            // single polyline and the pattern is fitted over their total length.
            if ((lwPolyline.Flag & CadLwPolylineFlag.Plinegen) == CadLwPolylineFlag.Plinegen)
            {
                bool isClosed = false;
                Vector3D2 lastPoint = new Vector3D2(list_2DPoint[list_2DPoint.Count - 1].X, list_2DPoint[list_2DPoint.Count - 1].Y, 0d);
                Vector3D2 firstPoint = new Vector3D2(list_2DPoint[0].X, list_2DPoint[0].Y, 0d);
                // The run counts as closed when its first and last vertices lie within one
                // ten-thousandth of the total length. Example: a total of 500 gives a tolerance of
                // 0.05; a polyline with the Closed flag has its first point appended, so its
                // distance is 0.
                if (GeometryMath.Distance(lastPoint, firstPoint) < pendingLength / 10000f)
                {
                    isClosed = true;
                }

                ShapeGroup continuousGroup = new ShapeGroup();
                continuousGroup.SetPen(DashPatternHelper.CreatePenWithJoin(transformEntry, LineJoinStyle.Round));
                float[] closedDashes;
                // A closed run is fitted without the extra trailing dash, because its pattern
                // wraps around onto its own start.
                bool isFitted = FitDashPattern(pendingLength, patternLength, dashes, !isClosed, out closedDashes);
                if (isFitted)
                {
                    continuousGroup.GetPen().SetDashPattern(closedDashes);
                }

                continuousGroup.AddChild(MergePaths(pendingPaths));
                result.AddChild(continuousGroup);

                // closedDashes is non-null exactly when fitting succeeded. Dash segments are
                // collected from everything built into the result so far, and a separate group
                // places the line type elements along them.
                if (closedDashes != null)
                {
                    List<LocatedPoint> dashSegments = DashPatternHelper.CollectDashSegments(result, null);
                    ShapeGroup shapeGroup = new ShapeGroup();
                    shapeGroup.SetPen(DashPatternHelper.CreatePenWithJoin(transformEntry, LineJoinStyle.Round));
                    if (isFitted)
                    {
                        shapeGroup.GetPen().SetDashPattern(closedDashes);
                    }

                    LineEntityConverter2.AddLineTypeElementsAlong(renderer, lineType, shapeGroup, transformEntry, lwPolyline.LineTypeParameters, dashSegments);
                    result.AddChild(shapeGroup);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the projected vertices of the polyline, including the raised ones when it has a thickness.
    /// </summary>
    public override List<Vector3D2> GetPoints(CadEntityBase entity, CadRenderer renderer)
    {
        CadLwPolyline lwPolyline = (CadLwPolyline)entity;
        RemoveLeadingOrigin(lwPolyline);
        float thickness = (float)lwPolyline.Thickness;
        float elevation = (float)lwPolyline.Elevation;
        Matrix4 extrusion = ViewTransformBuilder.CreateExtrusionMatrix(lwPolyline.ExtrusionDirection);
        Matrix4 transform = renderer.GetTransform();
        List<Cad2DPoint> coordinates = new List<Cad2DPoint>(lwPolyline.Coordinates);
        List<Vector3D2> points = new List<Vector3D2>();
        // Each vertex yields its projected point at the elevation and, when thickness exceeds
        // 0.0001, a raised point directly after it, so the list alternates bottom and top. Bulges
        // and the closing edge are not expanded.
        foreach (Cad2DPoint point in coordinates)
        {
            points.Add(TransformPoint(point, elevation, transform, extrusion, renderer.GetRasterizationQuality()));
            if (thickness > 0.0001f)
            {
                points.Add(TransformPoint(point, elevation + thickness, transform, extrusion, renderer.GetRasterizationQuality()));
            }
        }

        return points;
    }

    /// <summary>
    /// Returns the vertices of the polyline as a single point set.
    /// </summary>
    public override List<Vector3D2[]> GetPointSets(CadEntityBase entity, CadRenderer renderer)
    {
        CadLwPolyline lwPolyline = (CadLwPolyline)entity;
        RemoveLeadingOrigin(lwPolyline);
        float thickness = (float)lwPolyline.Thickness;
        float elevation = (float)lwPolyline.Elevation;
        List<Cad2DPoint> coordinates = new List<Cad2DPoint>(lwPolyline.Coordinates);
        List<Vector3D2> points = new List<Vector3D2>();
        // Unlike GetPoints, points here go through the block transform only, with no extrusion
        // matrix.
        Matrix4 blockTransform = ViewTransformBuilder.ComputeBlockTransform(renderer);
        foreach (Cad2DPoint point in coordinates)
        {
            Point3D bottom = new Point3D(point.X, point.Y, elevation);
            // The bottom and top points are both quantized with the block transform.
            points.Add(PointQuantizer2.QuantizeRaw(bottom, blockTransform, null, renderer.GetRasterizationQuality()));
            if (thickness > 0.0001f)
            {
                Point3D top = new Point3D(point.X, point.Y, elevation + thickness);
                points.Add(PointQuantizer2.QuantizeRaw(top, blockTransform, null, renderer.GetRasterizationQuality()));
            }
        }

        // All vertices are returned as one set, with the same bottom and top ordering as
        // GetPoints.
        return new List<Vector3D2[]> { points.ToArray() };
    }

    /// <summary>
    /// Checks whether the given length is positive but below the drawing tolerance.
    /// </summary>
    public override bool IsBelowTolerance(List<Vector3D2> points, double limit)
    {
        // Only a positive limit can be below tolerance; zero and negative limits return false.
        if (limit > 0)
        {
            return limit < 0.0001;
        }

        return false;
    }

    #endregion

    /// <summary>
    /// Projects each raw vertex with z 0 and w 1 through the given matrix. Elevation, thickness,
    /// bulges and the leading-origin cleanup are not applied here.
    /// </summary>
    public List<Vector3D2> CollectEntities(CadEntityBase entity, CadRenderer renderer, Matrix4 matrix, bool option)
    {
        CadLwPolyline lwPolyline = (CadLwPolyline)entity;
        int count = lwPolyline.Coordinates.Count;
        Vector3D2[] points = new Vector3D2[count];
        for (int i = 0; i < count; i++)
        {
            points[i] = EntityRendererBase.ProjectPoint(new Point3D(lwPolyline.Coordinates[i].X, lwPolyline.Coordinates[i].Y, 0d, 1d), matrix, renderer.GetRasterizationQuality());
        }

        return new List<Vector3D2>(points);
    }

    /// <summary>
    /// Joins the point sequences of all given paths into one open polyline. The first point seen is
    /// added once, and any later point that is the same object is skipped. Other points shared by
    /// consecutive paths are kept twice. Every child is cast to PointSequence3.
    /// </summary>
    private PathGeometry3 MergePaths(List<PathGeometry3> paths)
    {
        List<Vector3D2> merged = new List<Vector3D2>();
        Vector3D2 first = null;
        foreach (PathGeometry3 path in paths)
        {
            for (int i = 0; i < path.ChildCount(); i++)
            {
                PointSequence3 sequence = (PointSequence3)path[i];
                if (sequence.GetPoints().Count > 0 && first == null)
                {
                    first = sequence.GetPoints()[0];
                    merged.Add(first);
                }

                foreach (Vector3D2 point in sequence.GetPoints())
                {
                    if (!ReferenceEquals(point, first))
                    {
                        merged.Add(point);
                    }
                }
            }
        }

        PathGeometry3 result = new PathGeometry3();
        result.AddChild(new PointSequence3(merged));
        return result;
    }

    /// <summary>
    /// Stretches the dash pattern so that a whole number of patterns fits the given length.
    /// </summary>
    private bool FitDashPattern(float totalLength, float patternLength, float[] dashes, bool addFirstDash, out float[] fittedDashes)
    {
        // Returns false and leaves fittedDashes null for an empty pattern or a length shorter than
        // one pattern.
        fittedDashes = null;
        if (dashes.Length == 0)
        {
            return false;
        }

        float extraLength = 0f;
        // With an even number of entries and addFirstDash set, one extra leading dash is counted
        // into the target length, so an open run ends on a dash.
        if (addFirstDash)
        {
            if (dashes.Length % 2 == 0)
            {
                extraLength = dashes[0];
            }
        }

        if (totalLength < patternLength)
        {
            return false;
        }

        // Worked example: dashes [6, 4], pattern 10, length 25, extra dash 6 give a target of 2·10
        // + 6 = 26 and a scale of 25/26 ≈ 0.96, so the result is about [5.77, 3.85]. Without the
        // extra dash the target is 20, the scale 1.25, and the result [7.5, 5].
        float targetLength = (int)Math.Floor(totalLength / patternLength) * patternLength + extraLength;
        float scale = totalLength / targetLength;
        fittedDashes = new float[dashes.Length];
        for (int i = 0; i < fittedDashes.Length; i++)
        {
            fittedDashes[i] = dashes[i] * scale;
        }

        return true;
    }

    /// <summary>
    /// Sums point-to-point distances over every point sequence of each path. Sequences within one
    /// path continue from the previous sequence's last point, and each new path starts afresh.
    /// </summary>
    private float MeasureLength(PathGeometry3[] paths)
    {
        double length = 0d;
        foreach (PathGeometry3 path in paths)
        {
            Vector3D2 first = null;
            Vector3D2 previous = null;
            for (int i = 0; i < path.ChildCount(); i++)
            {
                NodeBase5 child = path[i];
                if (child is PointSequence3 sequence)
                {
                    if (first == null && sequence.GetPoints().Count > 0)
                    {
                        first = sequence.GetPoints()[0];
                        // previous starts at the first point, so that point adds a distance of
                        // zero.
                        previous = first;
                    }

                    foreach (Vector3D2 point in sequence.GetPoints())
                    {
                        length += GeometryMath.Distance(point, previous);
                        previous = point;
                    }
                }
            }

            // A closed path also counts the edge back to its first point.
            if (path.IsClosed())
            {
                length += GeometryMath.Distance(previous, first);
            }
        }

        return (float)length;
    }

    private VisitableNode2 CreateZigzagLine(List<Cad2DPoint> points, CadLwPolyline lwPolyline, CadRenderer renderer, TransformEntry transformEntry)
    {
        // Each zigzag leg is LineScale times 7.2 long.
        double length = lwPolyline.LineScale * 7.2;
        // Only the first two points are used, so a polyline with more vertices is drawn as a
        // zigzag over its first segment only.
        List<Cad2DPoint> zigzagPoints = ApproximateArc(points[0], points[1], length);
        List<Vector3D2> projected = new List<Vector3D2>();
        foreach (Cad2DPoint point in zigzagPoints)
        {
            projected.Add(TransformPoint(point, (float)lwPolyline.Elevation, renderer.GetTransform(), ViewTransformBuilder.CreateExtrusionMatrix(lwPolyline.ExtrusionDirection), renderer.GetRasterizationQuality()));
        }

        VisitableNode2 result = new VisitableNode2();
        ShapeGroup group = DashPatternHelper.CreateLine(transformEntry, renderer);
        result.AddChild(group);
        group.AddChild(PathGeometry3.FromPointsAndClosed(projected.ToArray(), false));
        return result;
    }

    /// <summary>
    /// Builds a zigzag along p1 to p2 out of repeated four-leg steps and centres them on the line.
    /// When no whole step fits, it returns just the two end points.
    /// </summary>
    public List<Cad2DPoint> ApproximateArc(Cad2DPoint p1, Cad2DPoint p2, double length)
    {
        List<Cad2DPoint> mypoints = new List<Cad2DPoint>();
        mypoints.Add(p1);
        mypoints.Add(p2);
        double dx = p2.X - p1.X;
        double dy = p2.Y - p1.Y;
        // One step advances 2·√2·length along the line; see CalculateSpace.
        double stepLength = CalculateSpace(length);
        double line_length = Math.Sqrt(dx * dx + dy * dy);
        // Rounding to two decimals and then truncating nearly always gives the whole number of
        // steps that fit. Example: a line of 100 with length 7.2 gives a step of about 20.36 and
        // 4.91 steps, so 4 intervals with about 18.55 left over.
        int numIntervals = (int)Math.Round(line_length / stepLength, 2);
        double dashOffset = line_length - stepLength * numIntervals;
        Cad2DPoint startPoint = p1;
        if (dashOffset > 0)
        {
            // Half of the leftover shifts the zigzag start along the line, about 9.27 in the
            // example, so the zigzag is centred.
            startPoint = CalculateEndPointForOtherPoint(p1, p2, dashOffset / 2);
        }

        if (numIntervals >= 1)
        {
            // The first call returns 5 points (start plus 4 leg ends) and each later call adds 4.
            // The last point of step j is therefore at index j·4, which seeds the next step.
            List<Cad2DPoint> dashes = GetLinesLinearly(startPoint, p1, p2, length, true);
            for (int j = 1; j < numIntervals; j++)
            {
                List<Cad2DPoint> newDashes = GetLinesLinearly(dashes[j * 4], p1, p2, length, false);
                dashes.AddRange(newDashes);
            }
            // The original end points are added so the drawn line still reaches p1 and p2 across
            // the centred gap.
            if (dashOffset > 0)
            {
                dashes.Insert(0, p1);
                dashes.Add(p2);
            }
            return dashes;
        }
        return mypoints;
    }

    private List<Cad2DPoint> GetLinesLinearly(Cad2DPoint startPoint, Cad2DPoint p1, Cad2DPoint p2, double length, bool includeStart)
    {
        List<Cad2DPoint> points = new List<Cad2DPoint>();
        if (includeStart)
        {
            points.Add(startPoint);
        }
        // Legs at +45, -45, -45 and +45 degrees to the line: the sideways offsets cancel out, so
        // each step ends back on the line one step length further along.
        var pDashPoint = CalculateEndPointForOtherPoint(startPoint, p1, p2, length, 45);
        points.Add(pDashPoint.Item2);
        var pGapPoint1 = CalculateEndPointForOtherPoint(pDashPoint.Item2, p1, p2, length, -45);
        points.Add(pGapPoint1.Item2);
        var pGapPoint2 = CalculateEndPointForOtherPoint(pGapPoint1.Item2, p1, p2, length, -45);
        points.Add(pGapPoint2.Item2);
        var pDashPoint2 = CalculateEndPointForOtherPoint(pGapPoint2.Item2, p1, p2, length, 45);
        points.Add(pDashPoint2.Item2);
        return points;
    }

    /// <summary>
    /// The angle is in degrees and is added to the direction of lineStart to lineEnd. Item1 is the
    /// start point unchanged and Item2 the point reached.
    /// </summary>
    private (Cad2DPoint, Cad2DPoint) CalculateEndPointForOtherPoint(Cad2DPoint startPoint, Cad2DPoint lineStart, Cad2DPoint lineEnd, double length, double angle)
    {
        var dx = lineEnd.X - lineStart.X;

        // calculate the direction of the line turned by the given angle
        double currentAngle = (Math.Atan2(lineEnd.Y - lineStart.Y, dx) * 180 / Math.PI + angle) * Math.PI / 180;

        // calculate the endpoint coordinates using the trigonometric functions
        double endX = startPoint.X + (length * Math.Cos(currentAngle));
        double endY = startPoint.Y + (length * Math.Sin(currentAngle));

        return (startPoint, new Cad2DPoint(endX, endY));
    }

    /// <summary>
    /// Calculates the length along the line covered by one zigzag step.
    /// </summary>
    /// <param name="patternLength"></param>
    /// <returns></returns>
    private double CalculateSpace(double patternLength)
    {
        // Four legs of length L at 45 degrees advance 4·L·cos45 = 2·√2·L along the line.
        return Math.Sqrt(2) * patternLength * 2;
    }

    /// <summary>
    /// Returns the point C on the line AB (from p1 towards p2) at the given distance from p1:
    /// x⋅c = x⋅1 + (x⋅2 - x⋅1) * Length / |AB|
    /// y⋅c = y⋅1 + (y⋅2 - y⋅1) * Length / |AB|
    /// </summary>
    private Cad2DPoint CalculateEndPointForOtherPoint(Cad2DPoint p1, Cad2DPoint p2, double Length)
    {
        double Cy = 0;
        double ABLength = Math.Sqrt(Math.Pow(p2.X - p1.X, 2)
                            + Math.Pow(p2.Y - p1.Y, 2));
        // u is the fraction of AB covered; a Length greater than |AB| gives a point beyond p2.
        double u = Length / ABLength;

        double Cx = p1.X + u * (p2.X - p1.X);
        Cy = p1.Y + u * (p2.Y - p1.Y);

        return new Cad2DPoint(Cx, Cy);
    }

    private void AppendSegment(PathGeometry3 path, Cad2DPoint start, Cad2DPoint end, float elevation, Matrix4 transform, Matrix4 extrusion, RasterizationQualityValue quality)
    {
        Vector3D2 from = TransformPoint(new Point3D(start.X, start.Y), elevation, transform, extrusion, quality);
        Vector3D2 to = TransformPoint(new Point3D(end.X, end.Y), elevation, transform, extrusion, quality);
        // An empty path gets its first segment as a plain line.
        if (path.ChildCount() == 0)
        {
            path.AddLine(from, to);
            return;
        }

        // Later segments rebuild the path as one polyline from its first child's points plus the
        // new end point; the start point is assumed to equal the previous end and is not added.
        List<Vector3D2> points = ((PointSequence3)path[0]).GetPoints();
        points.Add(to);
        path.ClearChildren();
        path.AddPolyline(points.ToArray());
    }

    private ShapeGroup CreateConstantWidthSegment(TransformState2 state, float elevation, float thickness, double bulge, RasterizationQualityValue arcQuality, RasterizationQualityValue quality)
    {
        // The pen width is the segment's start width, with miter joins.
        ShapeGroup group = new ShapeGroup(DashPatternHelper.CreatePenWithWidth(state.GetTransform(), state.GetScale(), LineJoinStyle.Miter));
        if (Math.Abs(bulge) > 0.001)
        {
            Point3D[] arcPoints = ArcTessellator.BulgeArc(
                new Point3D(state.GetStartPoint().X, state.GetStartPoint().Y),
                new Point3D(state.GetEndPoint().X, state.GetEndPoint().Y),
                bulge,
                arcQuality);
            if (arcPoints != null)
            {
                List<Vector3D2> bottom = new List<Vector3D2>();
                foreach (Point3D point in arcPoints)
                {
                    bottom.Add(TransformPoint(point, elevation, state.GetMatrix(), state.GetInverseMatrix(), quality));
                }

                group.AddChild(PathGeometry3.FromPointsAndClosed(bottom.ToArray(), false));
                if (thickness > 0.0001f)
                {
                    List<Vector3D2> top = new List<Vector3D2>();
                    foreach (Point3D point in arcPoints)
                    {
                        top.Add(TransformPoint(point, elevation + thickness, state.GetMatrix(), state.GetInverseMatrix(), quality));
                    }

                    group.AddChild(PathGeometry3.FromPointsAndClosed(top.ToArray(), false));
                    // Vertical connectors join bottom and top at every step-th arc point. Example:
                    // 100 arc points give a step of 2 and 50 connectors, and 30 points give a step
                    // of 1 and a connector at each point.
                    int step = Math.Max(1, arcPoints.Length / 40);
                    for (int i = 0; i < arcPoints.Length; i += step)
                    {
                        group.AddChild(PathGeometry3.FromLine(bottom[i], top[i]));
                    }
                }
            }
        }
        else
        {
            // A straight constant-width segment is a single line at the elevation; thickness is
            // not drawn for it.
            PathGeometry3 line = PathGeometry3.FromLine(
                TransformPoint(state.GetStartPoint(), elevation, state.GetMatrix(), state.GetInverseMatrix(), quality),
                TransformPoint(state.GetEndPoint(), elevation, state.GetMatrix(), state.GetInverseMatrix(), quality));
            group.AddChild(line);
        }

        return group;
    }

    private static double GetBulge(CadLwPolyline lwPolyline, int requiredIndex, int index)
    {
        // requiredIndex sets how long the list must be and index selects the entry; Convert passes
        // either the segment itself or PointCount - 1.
        if (lwPolyline.Bugle.Count > requiredIndex)
        {
            return lwPolyline.Bugle[index];
        }

        return 0d;
    }

    private PathGeometry3[] CreateArcPaths(double bulge, Cad2DPoint start, Cad2DPoint end, float elevation, float thickness, Matrix4 transform, Matrix4 extrusion, RasterizationQualityValue arcQuality, RasterizationQualityValue quality)
    {
        List<PathGeometry3> paths = new List<PathGeometry3>();
        if (Math.Abs(bulge) > 0.001)
        {
            Point3D[] arcPoints = ArcTessellator.BulgeArc(new Point3D(start.X, start.Y), new Point3D(end.X, end.Y), bulge, arcQuality);
            // A null tessellation makes the whole result null, and callers then add nothing for
            // the segment.
            if (arcPoints == null)
            {
                return null;
            }

            List<Vector3D2> bottom = new List<Vector3D2>();
            foreach (Point3D point in arcPoints)
            {
                bottom.Add(TransformPoint(point, elevation, transform, extrusion, quality));
            }

            paths.Add(PathGeometry3.FromPointsAndClosed(bottom.ToArray(), false));
            if (thickness > 0.0001f)
            {
                List<Vector3D2> top = new List<Vector3D2>();
                foreach (Point3D point in arcPoints)
                {
                    top.Add(TransformPoint(point, elevation + thickness, transform, extrusion, quality));
                }

                paths.Add(PathGeometry3.FromPointsAndClosed(top.ToArray(), false));
                // Same connector spacing as in CreateConstantWidthSegment: at most about 40
                // connectors, or one per point for short arcs.
                int step = Math.Max(1, arcPoints.Length / 40);
                for (int i = 0; i < arcPoints.Length; i += step)
                {
                    paths.Add(PathGeometry3.FromLine(bottom[i], top[i]));
                }
            }
        }
        else
        {
            // Straight fallback: the bottom edge alone, or with thickness a quad from start to
            // end, then up to the raised end and back to the raised start.
            List<Vector3D2> outline = new List<Vector3D2>
            {
                TransformPoint(new Point3D(start.X, start.Y), elevation, transform, extrusion, quality),
                TransformPoint(new Point3D(end.X, end.Y), elevation, transform, extrusion, quality)
            };
            if (thickness > 0.0001f)
            {
                outline.Add(TransformPoint(end, elevation + thickness, transform, extrusion, quality));
                outline.Add(TransformPoint(start, elevation + thickness, transform, extrusion, quality));
            }

            // The outline is closed only when it is the four-point quad.
            paths.Add(PathGeometry3.FromPointsAndClosed(outline.ToArray(), outline.Count == 4));
        }

        return paths.ToArray();
    }

    private ShapeGroup[] CreateTaperedArc(TransformState2 state, double bulge, Cad2DPoint start, Cad2DPoint end, float elevation, float endWidth, Matrix4 transform, Matrix4 extrusion, RasterizationQualityValue arcQuality, RasterizationQualityValue quality)
    {
        List<ShapeGroup> groups = new List<ShapeGroup>();
        Point3D[] arcPoints = ArcTessellator.BulgeArc(new Point3D(start.X, start.Y), new Point3D(end.X, end.Y), bulge, arcQuality);
        if (arcPoints == null)
        {
            return null;
        }

        List<Vector3D2> projected = new List<Vector3D2>();
        foreach (Point3D point in arcPoints)
        {
            projected.Add(TransformPoint(point, elevation, state.GetMatrix(), extrusion, quality));
        }

        int segmentCount = projected.Count - 1;
        // Each chord's pen width steps linearly from the start width toward endWidth. Example:
        // widths 1 to 3 over 4 chords give 1.5, 2, 2.5 and 3, so the last chord is exactly
        // endWidth.
        float widthStep = (endWidth - state.GetScale()) / segmentCount;
        Cad2DPoint previous = new Cad2DPoint(projected[0].GetX(), projected[0].GetY());
        for (int i = 1; i < projected.Count; i++)
        {
            ShapeGroup group = new ShapeGroup(DashPatternHelper.CreatePenWithWidth(state.GetTransform(), state.GetScale() + i * widthStep, LineJoinStyle.Miter));
            groups.Add(group);
            Cad2DPoint current = new Cad2DPoint(projected[i].GetX(), projected[i].GetY());
            // Each chord is rebuilt from the projected X and Y only, so the projected depth is not
            // kept.
            PathGeometry3 line = PathGeometry3.FromLine(new Vector3D2(previous.X, previous.Y), new Vector3D2(current.X, current.Y));
            group.AddChild(line);
            previous = current;
        }

        return groups.ToArray();
    }

    /// <summary>
    /// Drops a leading vertex at the origin when the coordinate list holds more points than the declared count.
    /// </summary>
    private static void RemoveLeadingOrigin(CadLwPolyline lwPolyline)
    {
        // Nothing is removed unless the list holds more points than the declared count, so only a
        // surplus leading origin vertex is dropped.
        if (lwPolyline.Coordinates.Count <= 0 || lwPolyline.Coordinates.Count <= lwPolyline.PointCount)
        {
            return;
        }

        // The leading vertex is removed only when both coordinates are within 0.0001 of zero.
        // Example: PointCount 3 with vertices (0,0), (1,0), (1,1), (0,1) drops (0,0); once the
        // counts match, later calls return early.
        if (Math.Abs(lwPolyline.Coordinates[0].X) < 0.0001f && Math.Abs(lwPolyline.Coordinates[0].Y) < 0.0001f)
        {
            lwPolyline.Coordinates.RemoveAt(0);
        }
    }
}
