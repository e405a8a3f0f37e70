/*
 * Builds wire outlines (groups of PathGeometry3 lines) and face polygons for a revolved-surface
 * entity. It works from the ellipses returned by graph.GetConstraints() and from the insertion
 * points of the graph's route links. BuildSurface and BuildFaces branch on the ellipse count. One
 * ellipse gives a cone of lines or triangles to an apex. Two give end rings joined by side lines
 * or quads, plus isolines. More than two are handed to CreateTrimmedSurfaceMesh or
 * CreateTrimmedStripList. Outline methods project with PointQuantizer2.Quantize and face methods
 * with QuantizeRaw. The trimmed methods mark drawn ellipses hidden, which changes what later calls
 * on the same graph produce.
 */
using System;
using System.Collections.Generic;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

internal sealed class SurfaceOutlineBuilder : PathOrderOptimizer
{
    /// <summary>
    /// Returns null when the only ellipse is hidden or when nothing at all was drawn. With one
    /// ellipse and no links it instead returns the group as is, which may be empty. Cone lines and
    /// two-ellipse side lines are gathered in the lines group and added as one child.
    /// </summary>
    public override ShapeGroup BuildSurface(ValueNode entity, Dictionary<int, ValueNode> entities, Matrix4 transform, Matrix4 projection, ModelGraph graph, CadRenderer renderer, TransformEntry entry, RasterizationQualityValue quality)
    {
        RevolvedSurfaceObject surface = (RevolvedSurfaceObject)entity;
        // More than two ellipses go to the trimmed path, which returns a group (never null) and
        // bypasses the branches below.
        if (graph.GetConstraints().Count > 2)
        {
            return CreateTrimmedSurfaceMesh(surface, transform, projection, graph, renderer, quality);
        }

        ShapeGroup result = new ShapeGroup();
        ShapeGroup lines = new ShapeGroup();
        // Null when the graph has no links; otherwise the projected insertion points of the route
        // links, ordered along a path.
        Vector3D2[] boundary = ConvertPointsToMeshPoints(transform, projection, graph, quality);

        if (graph.GetConstraints().Count == 1)
        {
            // If the only ellipse is hidden (a trimmed call with a boundary marks it so), nothing
            // is drawn, not even the boundary.
            CadEllipse2 ellipse = graph.GetConstraints()[0];
            if (ellipse.GetIsHidden())
            {
                return null;
            }

            // The cone is drawn only when the ellipse center differs from the surface position and
            // the sweep step is nonzero. Otherwise only the boundary, if any, follows.
            double distance = Point3D.Distance(ellipse.GetCenter(), surface.GetPosition());
            if (distance > 0d)
            {
                if (Math.Abs(surface.GetSweepStep()) > 0f)
                {
                    // This is the unit vector from the ellipse center toward the surface position,
                    // so the apex is the center mirrored through that position. Center (0,0,0) and
                    // position (0,0,5) give distance 5, direction (0,0,1) and apex (0,0,10).
                    double directionX = -(ellipse.GetCenter().X - surface.GetPosition().X) / distance;
                    double directionY = -(ellipse.GetCenter().Y - surface.GetPosition().Y) / distance;
                    double directionZ = -(ellipse.GetCenter().Z - surface.GetPosition().Z) / distance;
                    Vector3D2 apex = PointQuantizer2.Quantize(
                        new Point3D(
                            ellipse.GetCenter().X + directionX * 2d * distance,
                            ellipse.GetCenter().Y + directionY * 2d * distance,
                            ellipse.GetCenter().Z + directionZ * 2d * distance,
                            1d),
                        transform,
                        projection,
                        quality);
                    // The cone uses a coarse sampling of 9. Each projected sample gets its own
                    // line to the apex rather than joining a polyline.
                    Point3D[] arcPoints = ArcTessellator.SampleArcRange(ellipse.GetMajorAxisLength(), ellipse.GetAxisRatio(), ellipse.GetCenter(), ellipse.GetNormalizedMajorAxis(), ellipse.GetNormal(), ellipse.GetStartParameter(), ellipse.GetEndParameter(), 9);
                    Vector3D2[] projected = new Vector3D2[arcPoints.Length];
                    for (int index = 0; index < arcPoints.Length; index++)
                    {
                        projected[index] = PointQuantizer2.Quantize(arcPoints[index], transform, projection, quality);
                        PathGeometry3 line = new PathGeometry3();
                        lines.AddChild(line);
                        line.AddLine(projected[index], apex);
                    }

                    result.AddChild(lines);
                }
            }

            // With one ellipse and no links the method returns here, even with an empty group, so
            // the final null check does not apply.
            if (boundary == null)
            {
                return result;
            }
        }

        if (boundary != null)
        {
            // Four boundary points are drawn as two separate edges, 0 to 3 and 1 to 2, not as a
            // closed quad. Any other count becomes one closed polyline.
            if (boundary.Length == 4)
            {
                PathGeometry3 firstEdge = new PathGeometry3();
                result.AddChild(firstEdge);
                firstEdge.AddLine(boundary[0], boundary[3]);
                PathGeometry3 secondEdge = new PathGeometry3();
                result.AddChild(secondEdge);
                secondEdge.AddLine(boundary[1], boundary[2]);
            }
            else
            {
                PathGeometry3 outline = CreatePolyline(boundary);
                result.AddChild(outline);
                outline.SetClosed(true);
            }
        }

        if (graph.GetConstraints().Count == 2)
        {
            CadEllipse2 start = graph.GetConstraints()[0];
            CadEllipse2 end = graph.GetConstraints()[1];
            // The converter is chosen from the start ellipse and is used for both ends, with no
            // entity map and no transform entry.
            EntityConverter converter = ConverterRegistry3.GetConverter(start);
            result.AddChild(converter.BuildSurface(start, null, transform, projection, graph, renderer, null, quality));
            result.AddChild(converter.BuildSurface(end, null, transform, projection, graph, renderer, null, quality));

            Point3D[] startPoints = ArcTessellator.SampleArcRange(start.GetMajorAxisLength(), start.GetAxisRatio(), start.GetCenter(), start.GetNormalizedMajorAxis(), start.GetNormal(), start.GetStartParameter(), start.GetEndParameter(), 9);
            Point3D[] endPoints = ArcTessellator.SampleArcRange(end.GetMajorAxisLength(), end.GetAxisRatio(), end.GetCenter(), end.GetNormalizedMajorAxis(), end.GetNormal(), end.GetStartParameter(), end.GetEndParameter(), 9);
            // Both ends are sampled at 9 and cut to the shorter count, so index i always pairs a
            // start sample with an end sample.
            int count = Math.Min(startPoints.Length, endPoints.Length);
            Vector3D2[] startProjected = new Vector3D2[count];
            Vector3D2[] endProjected = new Vector3D2[count];
            // Points are projected only where a later step reads them: isolines need a surface
            // object, and side lines need no links. Otherwise the arrays keep default entries.
            if (graph.GetLinks().Count == 0 || surface.GetSurface() != null)
            {
                for (int index = 0; index < count; index++)
                {
                    startProjected[index] = PointQuantizer2.Quantize(startPoints[index], transform, projection, quality);
                    endProjected[index] = PointQuantizer2.Quantize(endPoints[index], transform, projection, quality);
                }
            }

            if (surface.GetSurface() != null)
            {
                if (surface.GetSurface().CountIsolinesU != 0)
                {
                    // The step uses integer division. 10 samples with CountIsolinesU 4 give step 2
                    // and lines at indices 2, 4 and 6, so CountIsolinesU − 1 lines are drawn and
                    // index 0 is skipped.
                    int step = startProjected.Length / surface.GetSurface().CountIsolinesU;
                    for (int isoline = 0; isoline < surface.GetSurface().CountIsolinesU - 1; isoline++)
                    {
                        PathGeometry3 isolineU = new PathGeometry3();
                        result.AddChild(isolineU);
                        isolineU.AddLine(startProjected[(isoline + 1) * step], endProjected[(isoline + 1) * step]);
                    }
                }

                for (int isoline = 0; isoline < surface.GetSurface().CountIsolinesV; isoline++)
                {
                    // ratio runs from 0 up to but not including 1. CountIsolinesV 4 gives rings at
                    // 0, 0.25, 0.5 and 0.75 of the way from start to end, so no ring lies on the
                    // end ellipse.
                    float ratio = (float)isoline / (float)surface.GetSurface().CountIsolinesV;
                    double centerX = start.GetCenter().X + ratio * (end.GetCenter().X - start.GetCenter().X);
                    double centerY = start.GetCenter().Y + ratio * (end.GetCenter().Y - start.GetCenter().Y);
                    double centerZ = start.GetCenter().Z + ratio * (end.GetCenter().Z - start.GetCenter().Z);
                    // Each ring is a circle (axis ratio 1) whose center, major axis length and
                    // major axis vector are interpolated linearly. Its parameters and normal are
                    // copied from the start ellipse.
                    CadEllipse2 interpolated = new CadEllipse2();
                    interpolated.SetAxisRatio(1f);
                    interpolated.SetCenter(new Point3D(centerX, centerY, centerZ, 1d));
                    interpolated.SetStartParameter(start.GetStartParameter());
                    interpolated.SetEndParameter(start.GetEndParameter());
                    interpolated.SetMajorAxisLength(start.GetMajorAxisLength() + (end.GetMajorAxisLength() - start.GetMajorAxisLength()) * ratio);
                    interpolated.SetMajorAxis(new Point3D(
                        start.GetMajorAxis().X + ratio * (end.GetMajorAxis().X - start.GetMajorAxis().X),
                        start.GetMajorAxis().Y + ratio * (end.GetMajorAxis().Y - start.GetMajorAxis().Y),
                        start.GetMajorAxis().Z + ratio * (end.GetMajorAxis().Z - start.GetMajorAxis().Z),
                        1d));
                    interpolated.SetNormal(start.GetNormal());
                    // Rings are sampled at 360. A null sample leaves a default entry in ring, and
                    // SetClosed is not called on the ring polyline, unlike the boundary outline.
                    Point3D[] ringPoints = ArcTessellator.SampleArcRange(interpolated.GetMajorAxisLength(), interpolated.GetAxisRatio(), interpolated.GetCenter(), interpolated.GetNormalizedMajorAxis(), interpolated.GetNormal(), interpolated.GetStartParameter(), interpolated.GetEndParameter(), 360);
                    Vector3D2[] ring = new Vector3D2[ringPoints.Length];
                    for (int index = 0; index < ringPoints.Length; index++)
                    {
                        if (ringPoints[index] != null)
                        {
                            ring[index] = PointQuantizer2.Quantize(ringPoints[index], transform, projection, quality);
                        }
                    }

                    PathGeometry3 ringPath = CreatePolyline(ring);
                    result.AddChild(ringPath);
                }
            }

            if (graph.GetLinks().Count == 0)
            {
                // reversed is true when the start parameters differ by more than the surface
                // tolerance, or when the normalized major axes lie within that tolerance of each
                // other.
                bool reversed = Math.Abs(start.GetStartParameter() - end.GetStartParameter()) > surface.Tolerance()
                    || Point3D.Distance(start.GetNormalizedMajorAxis(), end.GetNormalizedMajorAxis()) < surface.Tolerance();
                for (int index = 0; index < startProjected.Length; index++)
                {
                    PathGeometry3 line = new PathGeometry3();
                    lines.AddChild(line);
                    if (reversed)
                    {
                        // Reversed pairing joins start samples in reverse order to end samples in
                        // order: with 10 samples, index 0 joins start 9 to end 0.
                        line.AddLine(startProjected[startProjected.Length - index - 1], endProjected[index]);
                    }
                    else
                    {
                        // Otherwise each start sample joins the end sample 4 places ahead, falling
                        // back to 4 places behind near the end: with 10 samples, index 7 joins end
                        // 3.
                        int shift = 4;
                        int target = index + shift >= startProjected.Length ? index - shift : index + shift;
                        line.AddLine(startProjected[index], endProjected[target]);
                    }
                }
            }

            result.AddChild(lines);
        }

        if (result.ChildCount() == 0)
        {
            return null;
        }

        return result;
    }

    /// <summary>
    /// Face counterpart of BuildSurface. It branches the same way on the ellipse count but returns
    /// polygons projected with QuantizeRaw, and a boundary of exactly four points adds no face.
    /// </summary>
    public override List<Vector3D2[]> BuildFaces(ValueNode entity, Dictionary<int, ValueNode> entities, Matrix4 transform, Matrix4 projection, ModelGraph graph, CadRenderer renderer, TransformEntry entry, RasterizationQualityValue quality)
    {
        RevolvedSurfaceObject surface = (RevolvedSurfaceObject)entity;
        if (graph.GetConstraints().Count > 2)
        {
            return CreateTrimmedStripList(surface, transform, projection, graph, renderer, quality);
        }

        List<Vector3D2[]> faces = new List<Vector3D2[]>();
        Vector3D2[] boundary = ConvertPointsToRawMeshPoints(transform, projection, graph, quality);

        if (graph.GetConstraints().Count == 1)
        {
            CadEllipse2 ellipse = graph.GetConstraints()[0];
            if (ellipse.GetIsHidden())
            {
                return null;
            }

            double distance = Point3D.Distance(ellipse.GetCenter(), surface.GetPosition());
            if (distance > 0d)
            {
                if (Math.Abs(surface.GetSweepStep()) > 0f)
                {
                    double directionX = -(ellipse.GetCenter().X - surface.GetPosition().X) / distance;
                    double directionY = -(ellipse.GetCenter().Y - surface.GetPosition().Y) / distance;
                    double directionZ = -(ellipse.GetCenter().Z - surface.GetPosition().Z) / distance;
                    // Same mirrored apex as BuildSurface, projected with QuantizeRaw.
                    Vector3D2 apex = PointQuantizer2.QuantizeRaw(
                        new Point3D(
                            ellipse.GetCenter().X + directionX * 2d * distance,
                            ellipse.GetCenter().Y + directionY * 2d * distance,
                            ellipse.GetCenter().Z + directionZ * 2d * distance,
                            1d),
                        transform,
                        projection,
                        quality);
                    // The cone faces use 360 samples rather than 9. n samples give n − 1
                    // triangles, each made of two neighbouring arc points and the apex.
                    Point3D[] arcPoints = ArcTessellator.SampleArcRange(ellipse.GetMajorAxisLength(), ellipse.GetAxisRatio(), ellipse.GetCenter(), ellipse.GetNormalizedMajorAxis(), ellipse.GetNormal(), ellipse.GetStartParameter(), ellipse.GetEndParameter(), 360);
                    Vector3D2[] projected = new Vector3D2[arcPoints.Length];
                    for (int index = 0; index < arcPoints.Length; index++)
                    {
                        projected[index] = PointQuantizer2.QuantizeRaw(arcPoints[index], transform, projection, quality);
                    }

                    for (int index = 0; index < projected.Length - 1; index++)
                    {
                        faces.Add(new Vector3D2[] { projected[index], projected[index + 1], apex });
                    }
                }
            }

            // With one ellipse and no links the list is returned here even if empty, so this path
            // yields an empty list rather than null.
            if (boundary == null)
            {
                return faces;
            }
        }

        // A four-point boundary adds no face here, while BuildSurface draws it as two edges. Any
        // other boundary becomes one polygon face.
        if (boundary != null && boundary.Length != 4)
        {
            faces.Add(boundary);
        }

        if (graph.GetConstraints().Count == 2)
        {
            CadEllipse2 start = graph.GetConstraints()[0];
            CadEllipse2 end = graph.GetConstraints()[1];
            EntityConverter converter = ConverterRegistry3.GetConverter(start);
            // Only the first face of each end is read, without checks, so each returned list needs
            // at least one face.
            List<Vector3D2[]> startFaces = converter.BuildFaces(start, null, transform, projection, graph, renderer, null, quality);
            List<Vector3D2[]> endFaces = converter.BuildFaces(end, null, transform, projection, graph, renderer, null, quality);

            List<Vector3D2> cap = new List<Vector3D2>();
            cap.AddRange(startFaces[0]);
            // Array.Reverse changes endFaces[0] in place. The cap therefore runs around the start
            // ring, back along the end ring, and closes on the first start point. The side quads
            // below also read the end ring in this reversed order.
            Array.Reverse(endFaces[0]);
            cap.AddRange(endFaces[0]);
            cap.Add(startFaces[0][0]);
            faces.Add(cap.ToArray());

            if (graph.GetLinks().Count == 0)
            {
                // One quad per pair of neighbouring start samples, paired by index with the
                // reversed end ring. endFaces[0] needs at least as many points as startFaces[0].
                for (int index = 0; index < startFaces[0].Length - 1; index++)
                {
                    faces.Add(new Vector3D2[] { startFaces[0][index], endFaces[0][index], endFaces[0][index + 1], startFaces[0][index + 1] });
                }
            }
        }

        if (faces.Count == 0)
        {
            return null;
        }

        return faces;
    }

    /// <summary>
    /// Draws each visible ellipse as a 360-sample polyline, then the boundary, then isolines when
    /// there are exactly two ellipses. It returns the group even when empty. With exactly one
    /// ellipse and a boundary, the ellipse is first trimmed to the span between the boundary
    /// corners it passes near.
    /// </summary>
    public ShapeGroup CreateTrimmedSurfaceMesh(RevolvedSurfaceObject surface, Matrix4 transform, Matrix4 projection, ModelGraph graph, CadRenderer renderer, RasterizationQualityValue quality)
    {
        ShapeGroup result = new ShapeGroup();
        List<Vector3D2[]> rings = new List<Vector3D2[]>();
        Vector3D2[] boundary = ConvertPointsToMeshPoints(transform, projection, graph, quality);

        foreach (CadEllipse2 ellipse in graph.GetConstraints())
        {
            Point3D[] arcPoints = ArcTessellator.SampleArcRange(ellipse.GetMajorAxisLength(), ellipse.GetAxisRatio(), ellipse.GetCenter(), ellipse.GetNormalizedMajorAxis(), ellipse.GetNormal(), ellipse.GetStartParameter(), ellipse.GetEndParameter(), 360);
            Vector3D2[] projected = new Vector3D2[arcPoints.Length];
            for (int index = 0; index < arcPoints.Length; index++)
            {
                projected[index] = PointQuantizer2.Quantize(arcPoints[index], transform, projection, quality);
            }

            if (graph.GetConstraints().Count == 1 && boundary != null)
            {
                // Collects every sample index close to any corner, corner by corner, so one corner
                // can add several neighbouring indices. At least two matches are needed for the
                // indexing below.
                List<int> matches = new List<int>();
                foreach (Vector3D2 corner in boundary)
                {
                    for (int index = 0; index < projected.Length; index++)
                    {
                        if (ArePointsClose(corner, projected[index]))
                        {
                            matches.Add(index);
                        }
                    }
                }

                // The span lies between the last match (modulo 360) and the larger of the first
                // and second-to-last matches. Matches 30, 90 and 360 give from 0 and to 90, so
                // samples 0 to 89 are kept.
                int from = matches[matches.Count - 1] % 360;
                int to = Math.Max(matches[0], matches[matches.Count - 2]);
                // The swap keeps the copy length to − from non-negative. The sample at index to is
                // excluded.
                if (from > to)
                {
                    int swap = from;
                    from = to;
                    to = swap;
                }

                Vector3D2[] trimmed = new Vector3D2[to - from];
                Array.Copy(projected, from, trimmed, 0, to - from);
                projected = trimmed;
            }

            // Every ellipse adds its ring, hidden or not, so rings[0] and rings[1] line up with
            // the first two ellipses for the isolines.
            rings.Add(projected);
            // A visible ellipse is drawn. With a boundary it is also marked hidden on the entity,
            // so later calls on the same graph skip its outline, and the one-ellipse paths of
            // BuildSurface and BuildFaces return null.
            if (!ellipse.GetIsHidden())
            {
                if (boundary != null)
                {
                    ellipse.SetIsHidden(true);
                }

                PathGeometry3 outline = CreatePolyline(projected);
                result.AddChild(outline);
            }
        }

        // Without links the group is returned with no boundary and no isolines.
        if (boundary == null)
        {
            return result;
        }

        if (boundary.Length == 4)
        {
            PathGeometry3 firstEdge = new PathGeometry3();
            result.AddChild(firstEdge);
            firstEdge.AddLine(boundary[0], boundary[3]);
            PathGeometry3 secondEdge = new PathGeometry3();
            result.AddChild(secondEdge);
            secondEdge.AddLine(boundary[1], boundary[2]);
        }
        else
        {
            PathGeometry3 outline = CreatePolyline(boundary);
            result.AddChild(outline);
            outline.SetClosed(true);
        }

        // The isolines here use the 360-sample rings of the first two ellipses instead of the
        // 9-sample arrays used by BuildSurface. The V rings are built as in BuildSurface.
        if (graph.GetConstraints().Count == 2 && surface.GetSurface() != null && rings.Count > 1)
        {
            CadEllipse2 start = graph.GetConstraints()[0];
            CadEllipse2 end = graph.GetConstraints()[1];
            if (surface.GetSurface().CountIsolinesU != 0)
            {
                // rings[1] is read at the same indices as rings[0], which sets the step.
                int step = rings[0].Length / surface.GetSurface().CountIsolinesU;
                for (int isoline = 0; isoline < surface.GetSurface().CountIsolinesU - 1; isoline++)
                {
                    PathGeometry3 isolineU = new PathGeometry3();
                    result.AddChild(isolineU);
                    isolineU.AddLine(rings[0][(isoline + 1) * step], rings[1][(isoline + 1) * step]);
                }
            }

            for (int isoline = 0; isoline < surface.GetSurface().CountIsolinesV; isoline++)
            {
                float ratio = (float)isoline / (float)surface.GetSurface().CountIsolinesV;
                double centerX = start.GetCenter().X + ratio * (end.GetCenter().X - start.GetCenter().X);
                double centerY = start.GetCenter().Y + ratio * (end.GetCenter().Y - start.GetCenter().Y);
                double centerZ = start.GetCenter().Z + ratio * (end.GetCenter().Z - start.GetCenter().Z);
                CadEllipse2 interpolated = new CadEllipse2();
                interpolated.SetAxisRatio(1f);
                interpolated.SetCenter(new Point3D(centerX, centerY, centerZ, 1d));
                interpolated.SetStartParameter(start.GetStartParameter());
                interpolated.SetEndParameter(start.GetEndParameter());
                interpolated.SetMajorAxisLength(start.GetMajorAxisLength() + (end.GetMajorAxisLength() - start.GetMajorAxisLength()) * ratio);
                interpolated.SetMajorAxis(new Point3D(
                    start.GetMajorAxis().X + ratio * (end.GetMajorAxis().X - start.GetMajorAxis().X),
                    start.GetMajorAxis().Y + ratio * (end.GetMajorAxis().Y - start.GetMajorAxis().Y),
                    start.GetMajorAxis().Z + ratio * (end.GetMajorAxis().Z - start.GetMajorAxis().Z),
                    1d));
                interpolated.SetNormal(start.GetNormal());
                Point3D[] ringPoints = ArcTessellator.SampleArcRange(interpolated.GetMajorAxisLength(), interpolated.GetAxisRatio(), interpolated.GetCenter(), interpolated.GetNormalizedMajorAxis(), interpolated.GetNormal(), interpolated.GetStartParameter(), interpolated.GetEndParameter(), 360);
                Vector3D2[] ring = new Vector3D2[ringPoints.Length];
                for (int index = 0; index < ringPoints.Length; index++)
                {
                    if (ringPoints[index] != null)
                    {
                        ring[index] = PointQuantizer2.Quantize(ringPoints[index], transform, projection, quality);
                    }
                }

                PathGeometry3 ringPath = CreatePolyline(ring);
                result.AddChild(ringPath);
            }
        }

        return result;
    }

    /// <summary>
    /// Raw-projection counterpart of CreateTrimmedSurfaceMesh that returns point strips instead of
    /// paths and builds no isolines. Hidden ellipses add no strip, and the same one-ellipse
    /// trimming and hidden marking apply.
    /// </summary>
    public List<Vector3D2[]> CreateTrimmedStripList(RevolvedSurfaceObject surface, Matrix4 transform, Matrix4 projection, ModelGraph graph, CadRenderer renderer, RasterizationQualityValue quality)
    {
        List<Vector3D2[]> strips = new List<Vector3D2[]>();
        Vector3D2[] boundary = ConvertPointsToRawMeshPoints(transform, projection, graph, quality);

        foreach (CadEllipse2 ellipse in graph.GetConstraints())
        {
            Point3D[] arcPoints = ArcTessellator.SampleArcRange(ellipse.GetMajorAxisLength(), ellipse.GetAxisRatio(), ellipse.GetCenter(), ellipse.GetNormalizedMajorAxis(), ellipse.GetNormal(), ellipse.GetStartParameter(), ellipse.GetEndParameter(), 360);
            Vector3D2[] projected = new Vector3D2[arcPoints.Length];
            for (int index = 0; index < arcPoints.Length; index++)
            {
                projected[index] = PointQuantizer2.QuantizeRaw(arcPoints[index], transform, projection, quality);
            }

            if (graph.GetConstraints().Count == 1 && boundary != null)
            {
                List<int> matches = new List<int>();
                foreach (Vector3D2 corner in boundary)
                {
                    for (int index = 0; index < projected.Length; index++)
                    {
                        if (ArePointsClose(corner, projected[index]))
                        {
                            matches.Add(index);
                        }
                    }
                }

                // Same span rule as CreateTrimmedSurfaceMesh: from is the last match modulo 360,
                // to is the larger of the first and second-to-last matches, and the two are
                // swapped if needed.
                int from = matches[matches.Count - 1] % 360;
                int to = Math.Max(matches[0], matches[matches.Count - 2]);
                if (from > to)
                {
                    int swap = from;
                    from = to;
                    to = swap;
                }

                Vector3D2[] trimmed = new Vector3D2[to - from];
                Array.Copy(projected, from, trimmed, 0, to - from);
                projected = trimmed;
            }

            if (!ellipse.GetIsHidden())
            {
                if (boundary != null)
                {
                    ellipse.SetIsHidden(true);
                }

                strips.Add(projected);
            }
        }

        if (boundary == null)
        {
            return strips;
        }

        // A four-point boundary becomes two 2-point strips, 0 to 3 and 1 to 2, matching the two
        // edges drawn by the outline methods.
        if (boundary.Length == 4)
        {
            strips.Add(new Vector3D2[] { boundary[0], boundary[3] });
            strips.Add(new Vector3D2[] { boundary[1], boundary[2] });
        }
        else
        {
            strips.Add(boundary);
        }

        return strips;
    }

    /// <summary>
    /// The emptiness check reads GetLinks, while the points come from GetRouteLinks. Each insertion
    /// point (w = 1) is projected with Quantize. Copies of the model-space points go to
    /// ReorderByPath alongside the projections, and its order output is not used.
    /// </summary>
    protected Vector3D2[] ConvertPointsToMeshPoints(Matrix4 transform, Matrix4 projection, ModelGraph graph, RasterizationQualityValue quality)
    {
        if (graph.GetLinks().Count == 0)
        {
            return null;
        }

        List<Vector3D2> projected = new List<Vector3D2>();
        List<Point3D> points = new List<Point3D>();
        foreach (CadInsertEntity insert in graph.GetRouteLinks())
        {
            Point3D point = new Point3D(insert.GetInsertionX(), insert.GetInsertionY(), insert.GetInsertionZ(), 1d);
            points.Add(point.Copy());
            projected.Add(PointQuantizer2.Quantize(point, transform, projection, quality));
        }

        int[] order;
        return PathOrderOptimizer.ReorderByPath(points, projected, true, out order);
    }

    /// <summary>
    /// Raw variant: it projects with QuantizeRaw, keeps no model-space points, and orders the
    /// projections alone with ReorderVertices.
    /// </summary>
    protected Vector3D2[] ConvertPointsToRawMeshPoints(Matrix4 transform, Matrix4 projection, ModelGraph graph, RasterizationQualityValue quality)
    {
        if (graph.GetLinks().Count == 0)
        {
            return null;
        }

        List<Vector3D2> projected = new List<Vector3D2>();
        foreach (CadInsertEntity insert in graph.GetRouteLinks())
        {
            Vector3D2 point = PointQuantizer2.QuantizeRaw(new Point3D(insert.GetInsertionX(), insert.GetInsertionY(), insert.GetInsertionZ(), 1d), transform, projection, quality);
            projected.Add(point);
        }

        return PathOrderOptimizer.ReorderVertices(projected);
    }

    /// <summary>
    /// A box test, not a distance: points match when X, Y and Z each differ by less than 5, so
    /// (0,0,0) and (4.9,4.9,4.9) match but (5,0,0) does not.
    /// </summary>
    private bool ArePointsClose(Vector3D2 first, Vector3D2 second)
    {
        float tolerance = 5f;
        if (Math.Abs(first.GetX() - second.GetX()) < tolerance)
        {
            if (Math.Abs(first.GetY() - second.GetY()) < tolerance)
            {
                return Math.Abs(first.GetZ() - second.GetZ()) < tolerance;
            }
        }

        return false;
    }
}
