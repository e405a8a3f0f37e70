/*
 * Turns a polyline entity into vector drawing nodes or flat point lists. Convert picks a path from
 * the first vertex: poly-face meshes draw each face record as an outline, polygon meshes draw a
 * grid of quads plus optional closing edges, and every other polyline goes through BuildPoints.
 * BuildPoints tessellates bulged segments and fills two width lists in step with its point pieces.
 * The pieces are then drawn as one path, as per-piece variable-width segments, or segment by
 * segment with a dash pattern. GetVertices always runs first, and the point-only entry points
 * reuse BuildPoints and CombineSegments.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;
using System;
using System.Collections.Generic;

internal sealed class PolylineConverter : EntityConverterBase, IEntityCollector, ICadEntityHandler
{

    public override CadEntityTypeName GetEntityType() => CadEntityTypeName.POLYLINE;

    /// <summary>
    /// Returns null for an empty vertex list, for more than 100000 entries, or when a solid
    /// polyline's extent falls under the minimum length; otherwise returns a VisitableNode2 holding
    /// the drawn shapes.
    /// </summary>
    public override NodeBase5 Convert(CadEntityBase cadObject, CadRenderer image, TransformEntry workingPage)
    {
        var cadObjectPolyline = (CadPolylineBase)cadObject;
        var vertices = GetVertices(cadObjectPolyline);
        // This guard must come before vertices[0] is read below.
        if (vertices.Count == 0 || IsTooVeryLongPolyline(vertices))
            return null;
        if (vertices[0] is CadVertexPolyFaceMesh)
        {
            return RenderPolyFaceMesh(vertices, workingPage, image);
        }

        // A 3D vertex is treated as a mesh only when both the M and N vertex counts are positive;
        // otherwise it falls through to the ordinary polyline path.
        if ((vertices[0] is CadPolygonMeshVertex) ||
            (vertices[0] is Cad3DVertex && cadObjectPolyline.MeshMVertexCount > 0 && cadObjectPolyline.MeshNVertexCount > 0))
        {
            // For spline-fit meshes the surface densities become the grid dimensions instead of
            // the vertex counts; GetVertices has already dropped the mesh control vertices for
            // such polylines.
            if ((cadObjectPolyline.Flag & CadPolylineFlag.SPLINE_FIT) == CadPolylineFlag.SPLINE_FIT)
            {
                return RenderPolygonMesh(vertices, workingPage, image, cadObjectPolyline.SurfaceMDensity, cadObjectPolyline.SurfaceNDensity, cadObjectPolyline.Flag);
            }
            return RenderPolygonMesh(vertices, workingPage, image, cadObjectPolyline.MeshMVertexCount, cadObjectPolyline.MeshNVertexCount, cadObjectPolyline.Flag);
        }

        VisitableNode2 vectorPaths = new VisitableNode2();
        float lengthScale;
        // A null pattern selects the solid branch below; a non-null one selects the per-segment
        // dashed branch.
        float[] customLineSegments = DashPatternHelper.GetDashPattern(cadObjectPolyline.LineTypeName, cadObjectPolyline.LayerName, cadObjectPolyline.LineScale, image, out lengthScale);
        RasterizationQualityValue rasterizationOptions = image.GetRasterizationOptions() == null ? RasterizationQualityValue.Medium : image.GetRasterizationOptions().Quality.Arc;
        var ltScales = new List<List<float>>();
        var ltPatternsSums = new List<List<float>>();
        // Despite their names, ltScales receives start widths and ltPatternsSums end widths, one
        // inner list per point piece, each as long as that piece.
        var points2 = BuildPoints(image, vertices, image.GetTransform(), rasterizationOptions, ref ltScales, ref ltPatternsSums, false);
        var startPatterns = new List<float>();
        var endPatterns = new List<float>();
        if (customLineSegments == null)
        {
            // Any vertex whose start or end width differs from the first vertex's start width
            // switches to drawing each piece as its own variable-width segment.
            bool isFullPolylinePatterns = HasVariableLineWidth(vertices);
            List<Vector3D2> points;
            if (isFullPolylinePatterns)
            {
                // CombineLines keeps the duplicated joint points, so point i still lines up with
                // width entry i in the flattened width lists built below.
                points = CombineLines(points2);
            }
            else
            {
                // CombineSegments drops each joint duplicate, so the path runs through every point
                // once.
                points = CombineSegments(points2, false);
            }
            // A ScaleFactor of zero or less skips the minimum-length test.
            if ((image.ScaleFactor > 0.0) && IsBelowMinimumLength(points, image.ScaleFactor))
            {
                return null;
            }
            if (isFullPolylinePatterns)
            {
                foreach (var item in ltScales)
                {
                    startPatterns.AddRange(item);
                }
                foreach (var item in ltPatternsSums)
                {
                    endPatterns.AddRange(item);
                }

                // Pair i runs from point i to point i+1 and takes width entry i. A straight piece
                // with widths 1 to 3 contributes starts [1,1] and ends [3,3]; its pair (p0,p1)
                // gets 1 to 3, and the pair crossing into the next piece joins two equal points
                // and is skipped.
                for (int i = 0; i < points.Count - 1; i++)
                {
                    if (!points[i].Equals(points[i + 1]))
                    {
                        var segment = new TransformState2();
                        segment.SetTransform(workingPage.GetOwner());
                        segment.SetScale(startPatterns[i]);
                        // Y is negated here, while the single-path branch passes the projected
                        // points unchanged.
                        segment.SetStartPoint(new Cad2DPoint(points[i].GetX(), -points[i].GetY()));
                        segment.SetEndPoint(new Cad2DPoint(points[i + 1].GetX(), -points[i + 1].GetY()));
                        segment.SetMatrix(new Matrix4());
                        segment.SetInverseMatrix(new Matrix4());
                        vectorPaths.AddChildren(CreateVariableWidthSegments(segment, endPatterns[i], 0f, image.GetRasterizationQuality()));
                    }
                }

            }
            else
            {
                // Widths are uniform along the polyline, so a single path is drawn with the
                // polyline's StartWidth.
                vectorPaths.AddChild(CreatePolylineEntity(workingPage, points, null, cadObjectPolyline.StartWidth));
            }
        }
        else
        {
            var lineType = DashPatternHelper.GetLineType(cadObjectPolyline.LineTypeName, cadObjectPolyline.LayerName, image.GetEldeTix());
            // With no line type found the threshold is 0, so every segment that isn't degenerate
            // gets the dash pattern.
            double dashStartLen = lineType == null ? 0.0 : lineType.PatternLength;
            var lastPoint = GetVertexLocationPoint(vertices[0]);
            for (int idxV = 1; idxV < vertices.Count; idxV++)
            {
                var point = GetVertexLocationPoint(vertices[idxV]);
                // Points within 0.0001 on every axis count as equal; such a vertex draws nothing,
                // and lastPoint stays put.
                bool isEqualPoints = Math.Abs(lastPoint.X - point.X) < 0.0001f && Math.Abs(lastPoint.Y - point.Y) < 0.0001f && Math.Abs(lastPoint.Z - point.Z) < 0.0001f;
                if (!isEqualPoints)
                {
                    if (vertices[idxV].TypeName == CadEntityTypeName.VERTEX)
                    {
                        var lineDash = lastPoint.DistanceTo(point) > dashStartLen;
                        // BuildPoints also emits a piece for a zero-length segment, so
                        // points2[idxV - 1] is the piece ending at vertex idxV. Segments no longer
                        // than the pattern length are drawn solid, because null is passed as the
                        // pattern.
                        vectorPaths.AddChild(CreatePolylineEntity(workingPage, points2[idxV - 1], lineDash ? customLineSegments : null, cadObjectPolyline.StartWidth));
                    }

                    lastPoint = point;
                }
            }
        }
        return vectorPaths;
    }

    /// <summary>
    /// Takes the smaller of the bounds' width and height, scaled by lsf. Bounds 0.5 wide and
    /// 0.00002 high with lsf 2 give 0.00004, so the result is true. A result of exactly zero, as
    /// for a perfectly straight horizontal run, never counts as too short.
    /// </summary>
    public override bool IsBelowMinimumLength(List<Vector3D2> points, double lsf)
    {
        List<Vector3D2> tempPoints = CadLayoutRenderer.GetMinMaxBounds(points);
        double value = (tempPoints[1].GetX() - tempPoints[0].GetX());
        double value2 = Math.Min(tempPoints[1].GetY() - tempPoints[0].GetY(), value) * lsf;
        return value2 > 0 && value2 < 0.0001;
    }

    /// <summary>
    /// Entries that are not vertices are ignored, and an empty list gives false. A first vertex
    /// with widths 1/1 followed by one with 1/2 gives true.
    /// </summary>
    private static bool HasVariableLineWidth(List<CadEntityBase> vertices)
    {
        double? firstWidth = null; //starting width of the first vertex
        foreach (var entity in vertices)
        {
            var current_vertex = entity as CadVertexBase;
            if (current_vertex == null)
                continue;

            if (!firstWidth.HasValue)
                firstWidth = current_vertex.StartingWidth;

            if (firstWidth != current_vertex.StartingWidth ||
                firstWidth != current_vertex.EndingWidth)
                return true;
        }

        return false;
    }


    private bool IsTooVeryLongPolyline(List<CadEntityBase> vertices)
    {
        // The count includes the repeated first vertex that GetVertices appends to closed
        // polylines.
        const int MaxCount = 100000;
        return vertices.Count > MaxCount;
    }


    /// <summary>
    /// Uses the caller's transform and falls back to Low quality, whereas GetPoints and
    /// GetPolylineMultiplePoints fall back to Medium.
    /// </summary>
    public List<Vector3D2> CollectEntities(CadEntityBase cadObject, CadRenderer image, Matrix4 transform, bool isOnlyFirstAndLast)
    {
        RasterizationQualityValue rasterizationOptions =
            image.GetRasterizationOptions() == null
                ? RasterizationQualityValue.Low
                : image.GetRasterizationOptions().Quality.Arc;
        return GetPolylinePoints(image, cadObject, transform, rasterizationOptions);
    }

    public override List<Vector3D2> GetPoints(CadEntityBase cadObject, CadRenderer image)
    {
        RasterizationQualityValue rasterizationOptions =
            image.GetRasterizationOptions() == null
                ? RasterizationQualityValue.Medium
                : image.GetRasterizationOptions().Quality.Arc;

        return GetPolylinePoints(image, cadObject, image.GetTransform(), rasterizationOptions);
    }

    /// <summary>
    /// Always returns a single array, built with the block transform rather than the renderer's
    /// transform.
    /// </summary>
    public override List<Vector3D2[]> GetPolylineMultiplePoints(CadEntityBase cadObject, CadRenderer image)
    {
        var rasterizationOptions =
            image.GetRasterizationOptions() == null
                ? RasterizationQualityValue.Medium
                : image.GetRasterizationOptions().Quality.Arc;
        var transform = ViewTransformBuilder.ComputeBlockTransform(image);
        var result = new List<Vector3D2[]>();
        result.Add(GetPolylinePoints(image, cadObject, transform, rasterizationOptions).ToArray());
        return result;
    }

    private List<Vector3D2> GetPolylinePoints(CadRenderer image, CadEntityBase cadObject, Matrix4 transform,
        RasterizationQualityValue rasterizationQuality)
    {
        var vertices = GetVertices((CadPolylineBase)cadObject);
        var points2 = new List<List<float>>();
        var points3 = new List<List<float>>();
        // Only the Rasterized render mode quantizes points with QuantizeRaw; every other case
        // projects them with ProjectPoint.
        bool usePerformance = image.GetRasterizationOptions() != null &&
                              image.GetRasterizationOptions().RenderMode == RenderMode.Rasterized;
        // The width lists are filled but not used, because only the joined points are returned.
        var points = BuildPoints(image, vertices, transform, rasterizationQuality, ref points2, ref points3, usePerformance);

        return CombineSegments(points, false);
    }

    #region Help methods

    /// <summary>
    /// The pen width is replaced only when pathWidth differs from the pen's current width and is
    /// below 100. The extended-data entry is added only together with that override; otherwise the
    /// width from CreatePenWithJoin stays.
    /// </summary>
    internal static ShapeGroup CreatePolylineEntity(TransformEntry transformEntry, List<Vector3D2> points, float[] lineSegments, double pathWidth)
    {
        float maxWidth = 100f;
        var shape = new ShapeGroup(DashPatternHelper.CreatePenWithJoin(transformEntry, LineJoinStyle.Round));
        if (lineSegments != null)
            shape.GetPen().SetDashPattern(lineSegments);
        if (shape.GetPen() != null && Math.Abs(shape.GetPen().GetWidth() - (float)pathWidth) > float.Epsilon && pathWidth < maxWidth)
        {
            shape.GetPen().SetWidth((float)pathWidth);
            shape.GetExtendedData().Add(ResourceStrings2.GetString(-923311254), ResourceStrings2.GetString(-923311240));
        }

        var polyline = new PathGeometry3();
        polyline.AddPolyline(points.ToArray());
        shape.AddChild(polyline);
        return shape;
    }

    #endregion

    /// <summary>
    /// Changes the caller's lists in place: when one piece's last point equals the next piece's
    /// first point, that first point is removed. Every caller in this class passes false, so no
    /// decimation happens.
    /// </summary>
    private static List<Vector3D2> CombineSegments(List<List<Vector3D2>> points, bool decimatePoints)
    {
        for (int i = 0; i < points.Count - 1; i++)
        {
            if (points[i].Count != 0)
            {
                Vector3D2 lastVertPoint = points[i][points[i].Count - 1];
                Vector3D2 firstVertPoint = points[i + 1][0];
                if (lastVertPoint.Equals(firstVertPoint))
                {
                    points[i + 1].RemoveAt(0);
                }
            }
        }

        List<Vector3D2> result = new List<Vector3D2>();
        foreach (var segmentPoints in points)
        {
            result.AddRange(
                !decimatePoints ? segmentPoints : PointQuantizer2.DecimatePoints(segmentPoints));
        }

        return result;
    }

    /// <summary>
    /// Plain concatenation in piece order that keeps the joint duplicates.
    /// </summary>
    private static List<Vector3D2> CombineLines(List<List<Vector3D2>> points)
    {
        List<Vector3D2> res = new List<Vector3D2>();
        foreach (var currentPoints in points)
        {
            foreach (var point in currentPoints)
            {
                res.Add(point);
            }
        }

        return res;
    }

    private static List<CadEntityBase> GetVertices(CadPolylineBase polyline)
    {
        // The copy lets the removals and the appended closing vertex leave the polyline's own
        // child list unchanged.
        var vertices = new List<CadEntityBase>(polyline.ChildObjects);
        vertices.RemoveAll(IsSeqendEntity);
        if ((polyline.Flag & CadPolylineFlag.SPLINE_FIT) == CadPolylineFlag.SPLINE_FIT)
        {
            vertices.RemoveAll(IsControlVertex2D);
            vertices.RemoveAll(IsControlVertex3D);
            vertices.RemoveAll(IsPolygonMeshControlVertex);
        }

        // Closed polylines repeat their first vertex at the end, so the closing edge becomes an
        // ordinary segment. Poly-face meshes are excluded because their face records refer to
        // vertices by position.
        if ((polyline.Flag & CadPolylineFlag.CLOSED_POLY) == CadPolylineFlag.CLOSED_POLY && vertices.Count > 0 &&
            !(vertices[0] is CadVertexPolyFaceMesh))
        {
            vertices.Add(vertices[0]);
        }

        return vertices;
    }

    private static bool IsSeqendEntity(CadEntityBase entity)
    {
        return entity is CadSeqend;
    }

    private static bool IsControlVertex2D(CadEntityBase entity)
    {
        var vertex = entity as Cad2DVertex;
        // A 2D vertex is removed when its flags have a value that is neither 0 nor 8; a null flag
        // keeps it.
        return vertex != null && vertex.Flags != 8 && vertex.Flags != 0 && vertex.Flags.HasValue;
    }

    private static bool IsControlVertex3D(CadEntityBase entity)
    {
        var vertex = entity as Cad3DVertex;
        // A 3D vertex is removed when its flags are nonzero and bit 8 is clear.
        return vertex != null && (vertex.Flags & 8) != 8 && vertex.Flags != 8 && vertex.Flags != 0 && vertex.Flags.HasValue;
    }

    private static bool IsPolygonMeshControlVertex(CadEntityBase entity)
    {
        var vertex = entity as CadPolygonMeshVertex;
        // A polygon mesh vertex is removed when bit 16 of its flags is set.
        return vertex != null && (vertex.Flags & 16) == 16 && vertex.Flags != 0 && vertex.Flags.HasValue;
    }

    /// <summary>
    /// For each VERTEX entry after the first, emits the piece from the previous vertex to it, with
    /// one start width and one end width per point. The bulge always comes from the earlier vertex.
    /// Entries of any other type emit nothing and don't move lastVert.
    /// </summary>
    private static List<List<Vector3D2>> BuildPoints(
        CadRenderer image,
        List<CadEntityBase> vertices,
        Matrix4 transform,
        RasterizationQualityValue rasterizationQuality,
        ref List<List<float>> startWidths,
        ref List<List<float>> endWidths,
        bool usePerformance)
    {
        var result = new List<List<Vector3D2>>();
        if (vertices.Count == 0)
            return result;

        Cad3DPoint lastVert = GetVertexLocationPoint(vertices[0]);
        // Normally the widths come from the earlier vertex of each pair; under this rule they come
        // from the later one.
        bool startWidthFromCurrentVert = ShouldGetStartWidthFromCurrentVertex(image);
        for (int index = 1; index < vertices.Count; index++)
        {
            var pointsList = new List<Vector3D2>();
            var leadStarts = new List<float>();
            var leadEnds = new List<float>();
            if (vertices[index].TypeName == CadEntityTypeName.VERTEX)
            {
                Cad3DPoint currVert = GetVertexLocationPoint(vertices[index]);
                double currVertBulge = GetBulgeMain(vertices[index - 1], null);
                float w = (float)((CadVertexBase)vertices[index - 1]).StartingWidth;
                float endWidth = (float)((CadVertexBase)vertices[index - 1]).EndingWidth;
                if (startWidthFromCurrentVert)
                {
                    w = (float)((CadVertexBase)vertices[index]).StartingWidth;
                    endWidth = (float)((CadVertexBase)vertices[index]).EndingWidth;
                }
                // A bulge with magnitude up to 0.001 is drawn as a straight segment.
                if (Math.Abs(currVertBulge) > 0.001)
                {
                    Point3D[] points = ArcTessellator.BulgeArc(new Point3D(lastVert.X, lastVert.Y, lastVert.Z), new Point3D(currVert.X, currVert.Y, currVert.Z), currVertBulge, rasterizationQuality);

                    // A null arc adds nothing, and the Count check below then drops the piece.
                    if (points != null)
                    {
                        // The width ramp is split over the arc's point count. For 4 points going
                        // from width 0 to 4 the step is 1, giving starts 0,1,2,3 and ends 1,2,3,4.
                        float w1 = (endWidth - w) / points.Length;
                        leadStarts.Add(w);
                        leadEnds.Add(w + w1);
                        for (int i = 0; i < points.Length; i++)
                        {
                            if (usePerformance)
                                pointsList.Add(PointQuantizer2.QuantizeRaw(points[i], transform, null, image.GetRasterizationQuality()));
                            else
                                pointsList.Add(EntityRendererBase.ProjectPoint(points[i], transform, image.GetRasterizationQuality()));
                            if (i != 0 && i != points.Length - 1)
                            {
                                leadStarts.Add(w + i * w1);
                                leadEnds.Add(w + (i + 1) * w1);
                            }
                        }
                        leadStarts.Add(endWidth - w1);
                        leadEnds.Add(endWidth);
                    }
                }
                else
                {
                    // There are two entries each, to match the two points of a straight piece.
                    leadStarts.Add(w);
                    leadEnds.Add(endWidth);
                    leadStarts.Add(w);
                    leadEnds.Add(endWidth);
                    if (usePerformance)
                    {
                        pointsList.Add(PointQuantizer2.QuantizeRaw(new Point3D(lastVert.X, lastVert.Y, lastVert.Z), transform, null, image.GetRasterizationQuality()));
                        pointsList.Add(PointQuantizer2.QuantizeRaw(new Point3D(currVert.X, currVert.Y, currVert.Z), transform, null, image.GetRasterizationQuality()));
                    }
                    else
                    {
                        pointsList.Add(EntityRendererBase.ProjectPoint(new Point3D(lastVert.X, lastVert.Y, lastVert.Z), transform, image.GetRasterizationQuality()));
                        pointsList.Add(EntityRendererBase.ProjectPoint(new Point3D(currVert.X, currVert.Y, currVert.Z), transform, image.GetRasterizationQuality()));
                    }
                }
                lastVert = currVert;
            }

            // Only non-empty pieces are appended, which keeps the three lists parallel.
            if (pointsList.Count > 0)
            {
                result.Add(pointsList);
                startWidths.Add(leadStarts);
                endWidths.Add(leadEnds);
            }
        }

        return result;
    }

    /// <summary>
    /// For R12 drawings the widths are taken from the current vertex.
    /// </summary>
    private static bool ShouldGetStartWidthFromCurrentVertex(CadRenderer image)
    {
        // Only a source format value of 0 qualifies; a missing header or a missing ACADVER entry
        // also gives false.
        if ((int)image.GetEldeTix().GetSourceFormat() != 0)
            return false;
        if (image.GetEldeTix().Header == null)
            return false;
        if (!image.GetEldeTix().Header.HeaderProperties.ContainsKey(CadHeaderAttribute.ACADVER))
            return false;

        return image.GetEldeTix().Header.AcadVersion == CadAcadVersion.AC1009;
    }


    /// <summary>
    /// Returns the first entry's bulge if it is a VERTEX, or the second's when the first is a
    /// SEQEND and the second a VERTEX, and 0 otherwise. The only caller passes null as the second,
    /// so only the first case applies there.
    /// </summary>
    private static double GetBulgeMain(CadEntityBase firstVertex, CadEntityBase secondVertex)
    {
        CadEntityBase cadEntityBase = null;
        if (firstVertex.TypeName == CadEntityTypeName.VERTEX)
            cadEntityBase = firstVertex;
        if (firstVertex.TypeName == CadEntityTypeName.SEQEND && secondVertex != null &&
            secondVertex.TypeName == CadEntityTypeName.VERTEX)
            cadEntityBase = secondVertex;
        if (cadEntityBase != null)
            return ((CadVertexBase)cadEntityBase).Bugle;
        return 0;
    }


    /// <summary>
    /// Face records hold 1-based vertex indexes, which may be negative. All faces are added to one
    /// ShapeGroup, each as its own path. Entries that are not face records are skipped.
    /// </summary>
    private VisitableNode2 RenderPolyFaceMesh(List<CadEntityBase> vertices, TransformEntry base_image, CadRenderer image)
    {
        VisitableNode2 vectorPaths = new VisitableNode2();
        ShapeGroup shape = DashPatternHelper.CreateLine(base_image, image);
        vectorPaths.AddChild(shape);

        for (var i = 0; i < vertices.Count; i++)
        {
            if ((vertices[i] is CadFaceRecord))
            {
                var cadFaceRecord = (CadFaceRecord)vertices[i];
                var v2ints = new List<short>();
                v2ints.Add(cadFaceRecord.MeshVertexIndex1.GetValueOrDefault());
                v2ints.Add(cadFaceRecord.MeshVertexIndex2.GetValueOrDefault());
                v2ints.Add(cadFaceRecord.MeshVertexIndex3.GetValueOrDefault());
                v2ints.Add(cadFaceRecord.MeshVertexIndex4.GetValueOrDefault());
                var verticesIndexes = v2ints;
                // Zeros are removed from the second to fourth slots only, so 5,6,7,0 becomes the
                // triangle 5,6,7. A zero first index maps to -1 and fails the range check.
                for (int j = 3; j > 0; j--)
                {
                    if (verticesIndexes[j] == 0)
                        verticesIndexes.RemoveAt(j);
                }
                if (!AreIndexesInRange(vertices, verticesIndexes, true))
                    continue;
                var path = new PathGeometry3();
                shape.AddChild(path);
                var points = GetPointListFromVertices(vertices,
                        verticesIndexes, image.GetTransform(), image.GetRasterizationQuality(), true);
                // An edge is drawn only when the index it starts from is non-negative. For 3,-4,5
                // the edge 3 to 4 is drawn, 4 to 5 is skipped, and 5 back to 3 is drawn.
                for (int j = 0; j < points.Count - 1; j++)
                {
                    if (verticesIndexes[j] >= 0)
                    {
                        path.AddLine(points[j], points[j + 1]);
                    }
                }
                // The closing edge back to the first corner is added only when the last index is
                // positive.
                if (verticesIndexes[points.Count - 1] > 0)
                    path.AddLine(points[points.Count - 1], points[0]);
            }
        }

        return vectorPaths;
    }

    /// <summary>
    /// Vertices are read row by row, N per row. Quad i joins i, i+1, i+N+1 and i+N, and the last
    /// column is skipped. With N=3, i=0 gives 0,1,4,3, and i=2 is skipped because 2%3 equals 2.
    /// </summary>
    private VisitableNode2 RenderPolygonMesh(List<CadEntityBase> vertices, TransformEntry base_image, CadRenderer image, short meshMVertexCount, short meshNVertexCount, CadPolylineFlag flags)
    {
        short i;

        VisitableNode2 vectorPaths = new VisitableNode2();
        ShapeGroup shape = DashPatternHelper.CreateLine(base_image, image);
        vectorPaths.AddChild(shape);
        // With N at or below zero, or more vertices than a short can index, an empty shape group
        // is returned.
        if (meshNVertexCount <= 0 || vertices.Count > short.MaxValue)
            return vectorPaths;
        for (i = 0; i < vertices.Count - meshNVertexCount - 1; i++)
        {
            var path = new PathGeometry3();
            shape.AddChild(path);
            var verticesIndexes = new List<short>();
            if (i % meshNVertexCount != meshNVertexCount - 1)
            {
                verticesIndexes.Add(i);
                verticesIndexes.Add((short)(i + 1));
                verticesIndexes.Add((short)(i + meshNVertexCount + 1));
                verticesIndexes.Add((short)(i + meshNVertexCount));
                if (!AreIndexesInRange(vertices, verticesIndexes, false))
                    continue;
                var points = GetPointListFromVertices(vertices,
                        verticesIndexes, image.GetTransform(), image.GetRasterizationQuality(), false);
                for (int j = 0; j < points.Count - 1; j++)
                {
                    path.AddLine(points[j], points[j + 1]);
                }
                path.AddLine(points[points.Count - 1], points[0]);
            }
        }
        // Each column's first vertex is joined to its vertex in the last row. With M=4 and N=3 the
        // pairs are 0-9, 1-10 and 2-11.
        if ((flags & CadPolylineFlag.CLOSED_POLY) == CadPolylineFlag.CLOSED_POLY)
        {
            for (short l = 0; l < meshNVertexCount; l++)
            {
                var path = new PathGeometry3();
                shape.AddChild(path);
                var l2ints = new List<short>();
                l2ints.Add(l);
                l2ints.Add((short)(l + (meshMVertexCount - 1) * meshNVertexCount));
                if (!AreIndexesInRange(vertices, l2ints, false))
                    continue;
                var points = GetPointListFromVertices(vertices,
                        l2ints, image.GetTransform(), image.GetRasterizationQuality(), false);
                path.AddLine(points[0], points[1]);
            }
        }
        // Each row's first vertex is joined to its last. With N=3 the pairs are 0-2, 3-5 and so
        // on.
        if ((flags & CadPolylineFlag.CLOSED_POLY_MESH) == CadPolylineFlag.CLOSED_POLY_MESH)
        {
            for (int i2 = 0; i2 < vertices.Count - 1; i2 += meshNVertexCount)
            {
                var path = new PathGeometry3();
                shape.AddChild(path);
                var i2ints = new List<short>();
                i2ints.Add((short)i2);
                i2ints.Add((short)(i2 + meshNVertexCount - 1));
                if (!AreIndexesInRange(vertices, i2ints, false))
                    continue;
                var points = GetPointListFromVertices(vertices,
                        i2ints, image.GetTransform(), image.GetRasterizationQuality(), false);
                path.AddLine(points[0], points[1]);
            }
        }

        return vectorPaths;
    }

    /// <summary>
    /// Returns null for entries that are not vertices.
    /// </summary>
    private static Cad3DPoint GetVertexLocationPoint(CadEntityBase cadObj)
    {
        if (cadObj is CadVertexBase)
        {
            return ((CadVertexBase)cadObj).LocationPoint;
        }
        return null;
    }

    private List<Vector3D2> GetPointListFromVertices(List<CadEntityBase> vertices, List<short> vertexIndexes,
        Matrix4 transform, RasterizationQualityValue rasterizationQuality, bool indexStartsWith1)
    {
        var points = new List<Vector3D2>();
        foreach (var item in vertexIndexes)
        {
            int index = -1;
            // With 1-based indexes the sign is dropped before subtracting 1, so -4 reads vertex 3.
            index = indexStartsWith1 ? Math.Abs((int)item) - 1 : item;
            var point = ((CadVertexBase)vertices[index]).LocationPoint;
            points.Add(EntityRendererBase.ProjectPoint(point, transform, rasterizationQuality));
        }
        return points;
    }

    /// <summary>
    /// Converts indexes the same way as GetPointListFromVertices, so a list that passes this check
    /// can be read there without going out of bounds.
    /// </summary>
    private static bool AreIndexesInRange(List<CadEntityBase> vertices, List<short> vertexIndexes, bool indexStartsWith1)
    {
        foreach (var item in vertexIndexes)
        {
            int index = indexStartsWith1 ? Math.Abs((int)item) - 1 : item;
            if (index < 0 || index >= vertices.Count)
                return false;
        }
        return true;
    }
}
