/*
 * Turns a hatch entity into renderable nodes. Boundary paths become point loops, and the loops are
 * filled with a solid or hatch brush and overlaid with pattern line geometry taken from the
 * hatch's pattern definitions. Convert calls BuildPrimitives, which gets keyed loops from
 * BuildBoundaryLoops and then asks BuildPatternFill to compute base points for each definition and
 * pass each one to a HatchPatternBuilder. The later helpers (BuildDashedFill, ScanLines,
 * AddDashes, GenerateHatchLines, ClipDash, IntersectSegments) sweep parallel lines across a
 * rotated loop, intersect them with it and cut dashes from the spans inside. The renderer's
 * cancellation token is checked inside most loops, so a cancelled render ends with an
 * OperationCanceledException. ScanParameters carries sweep state from BuildDashedFill into
 * ScanLines, which advances its OriginY as it goes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

/// <summary>
/// Entity renderer for hatches; it holds no instance state, so one instance can convert any number
/// of hatches in sequence.
/// </summary>
internal sealed class HatchEntityConverter2 : EntityRendererBase
{
    /// <summary>
    /// Shared epsilon for per-axis point matching, near-zero step tests and length matching; the
    /// float constant is widened to double wherever it is compared.
    /// </summary>
    private const float Tolerance = 0.0001f;
    /// <summary>
    /// Per-axis distance below which AppendConnectedSegment treats a chain end and a segment end as
    /// the same point.
    /// </summary>
    private const double JoinTolerance = 0.0004999999655410647;

    /// <summary>
    /// Reports the entity type this converter handles.
    /// </summary>
    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.HATCH;
    }

    /// <summary>
    /// Wraps the fill and pattern nodes in one container. The outline group for trace paths is
    /// attached as a nested entity only when BuildPrimitives produced one.
    /// </summary>
    public override NodeBase5 Convert(CadEntityBase cadObject, CadRenderer renderer, TransformEntry context)
    {
        VisitableNode2 container = new VisitableNode2();
        CadHatch hatch = (CadHatch)cadObject;

        ShapeGroup traceGroup;
        // The renderer's transform is passed on so ToPaths and the pattern builders project OCS
        // points into output space.
        NodeBase5[] primitives = BuildPrimitives(hatch, renderer, context, renderer.GetTransform(), out traceGroup);

        if (primitives == null)
            return null;

        container.AddChildren(primitives);

        if (traceGroup != null)
            container.SetNestedEntity(traceGroup);

        return container;
    }

    /// <summary>
    /// Returns every boundary point of the hatch as one flat list. Contours are concatenated in
    /// dictionary enumeration order, with no separators between loops.
    /// </summary>
    public override List<Vector3D2> GetPoints(CadEntityBase cadObject, CadRenderer renderer)
    {
        CadHatch hatch = (CadHatch)cadObject;
        // Uses the same translation-times-extrusion matrix as BuildPrimitives, so these points
        // line up with the filled geometry.
        Matrix4 matrix = Matrix4.Translation(1d, -1d, 1d) * ViewTransformBuilder.CreateExtrusionMatrix(hatch.ExtrusionDirection);
        Dictionary<int, List<List<Vector3D2>>> hatchDict = BuildBoundaryLoops(hatch, renderer, matrix);

        List<Vector3D2> result = new List<Vector3D2>();
        foreach (KeyValuePair<int, List<List<Vector3D2>>> pair in hatchDict)
        {
            foreach (List<Vector3D2> contour in pair.Value)
            {
                result.AddRange(contour);
            }
        }

        return result;
    }

    /// <summary>
    /// Dash segments come entirely from HatchHandler using the block transform; none of this
    /// class's scan-line code runs here.
    /// </summary>
    public override List<Vector3D2[]> GetLineSegments(CadEntityBase cadObject, CadRenderer renderer)
    {
        CadHatch hatch = (CadHatch)cadObject;
        Matrix4 matrix = ViewTransformBuilder.ComputeBlockTransform(renderer);
        HatchHandler handler = new HatchHandler();
        return handler.BuildHatchSegments(hatch, renderer, matrix);
    }

    /// <summary>
    /// Builds the fill and pattern nodes for every boundary loop and returns them as an array.
    /// traceGroup receives the outlines when any loop came from a path with bit 8 set, and null
    /// otherwise.
    /// </summary>
    private NodeBase5[] BuildPrimitives(CadHatch hatch, CadRenderer renderer, TransformEntry context, Matrix4 transform, out ShapeGroup traceGroup)
    {
        // Only this exact combination of the three gradient fields counts as a gradient fill, and
        // it only changes the brush choice in the non-solid branch.
        bool isGradientFill = hatch.SolidOrGradient == 1 && hatch.GradientType == 0 && hatch.GradientColorsType == 2;
        bool useShiftedOrigins = false;

        // With no rasterization options the quality falls back to Low, and Low alone forces
        // skipPattern.
        RasterizationQualityValue rasterizationQuality = renderer.GetRasterizationOptions() == null
            ? RasterizationQualityValue.Low
            : renderer.GetRasterizationOptions().Quality.Hatch;
        // Because && binds tighter than ||, patterns are skipped at Low quality, and the single
        // pattern named here is also skipped at Medium, so it is drawn only at High.
        bool skipPattern = rasterizationQuality == RasterizationQualityValue.Low
            || hatch.PatternName == ResourceStrings2.GetString(-923308610) && rasterizationQuality != RasterizationQualityValue.High;

        List<NodeBase5> rasterizeResult = new List<NodeBase5>();

        Matrix4 ocsMatrix = Matrix4.Translation(1d, -1d, 1d) * ViewTransformBuilder.CreateExtrusionMatrix(hatch.ExtrusionDirection);
        Dictionary<int, List<List<Vector3D2>>> hatchDict = BuildBoundaryLoops(hatch, renderer, ocsMatrix);

        // SolidFillFlag 1 takes the owner colour from the context; otherwise GetSolidFillColor
        // reads it from xdata and falls back to the background colour.
        ArgbColor3 solidColour = hatch.SolidFillFlag == 1 ? context.GetOwner() : GetSolidFillColor(hatch, renderer);

        // When every boundary path produced exactly one dictionary entry, each key is taken as a
        // path index below. If the counts differ, which happens after chaining or after seed loops
        // are added, no path is treated as a trace.
        bool hasTraceEdges = hatchDict.Count == hatch.BoundaryPaths.Count;
        bool hasTraces = false;

        foreach (KeyValuePair<int, List<List<Vector3D2>>> pair in hatchDict)
        {
            ShapeGroup boundaryGroup = new ShapeGroup();
            List<List<Vector3D2>> pts = pair.Value;

            // A path whose type has bit 8 set is a trace. Its loop gets no solid brush and no
            // pattern and is drawn only as an outline in traceGroup.
            bool isTrace = hasTraceEdges && (hatch.BoundaryPaths[pair.Key].PathType & 8) == 8;
            if (isTrace)
            {
                hasTraces = true;
            }

            // An entry with no contours adds nothing, but the cancellation check at the end of the
            // loop still runs.
            if (pts.Count > 0)
            {
                // Predefined names and pattern types 0 and 2 take the per-loop branch, where each
                // loop gets its own solid group and pattern nodes.
                bool isSolidLike = IsPredefinedPattern(hatch.PatternName) || hatch.HatchPatternType == 0 || hatch.HatchPatternType == 2;
                if (isSolidLike && !skipPattern)
                {
                    // The solid group is added only when its colour differs from the background
                    // colour and the loop is not a trace.
                    if (solidColour != renderer.GetBackgroundColor() && !isTrace)
                    {
                        boundaryGroup.SetBrush(new SolidFill(solidColour));
                        boundaryGroup.AddChildren(ToPaths(pts, transform, renderer.GetRasterizationQuality(), false));
                        rasterizeResult.Add(boundaryGroup);
                    }

                    // Combine contours into a single outline
                    List<Vector3D2> combinedShape = new List<Vector3D2>();
                    // Each contour after the first is preceded by the first point of the first
                    // contour, so every contour joins the shape through that one anchor. For
                    // example, contours [A,B,C] and [D,E] give [A,B,C,A,D,E].
                    for (int j = 0; j < pts.Count; j++)
                    {
                        if (j > 0)
                        {
                            combinedShape.Add(pts[0][0]);
                        }

                        combinedShape.AddRange(pts[j]);
                    }

                    if (!isTrace)
                    {
                        // stopOnFirst is false here, so nodes from every pattern definition are
                        // collected. useShiftedOrigins is passed by reference so a shift turned on
                        // for one loop stays on for later loops.
                        List<NodeBase5> patternNodes = BuildPatternFill(hatch, context, combinedShape, rasterizationQuality, transform, renderer, false, ref useShiftedOrigins);
                        if (patternNodes != null)
                        {
                            rasterizeResult.AddRange(patternNodes);
                        }
                    }
                }
                else
                {
                    // All contours are flattened into one point list, which is used for the probe
                    // call and, for gradients, for the bounding box.
                    List<Vector3D2> allPoints = new List<Vector3D2>();
                    foreach (List<Vector3D2> contour in pts)
                    {
                        allPoints.AddRange(contour);
                    }

                    // The probe passes stopOnFirst true. Its nodes are never added to the output;
                    // it only shows whether any definition yields visible lines.
                    List<NodeBase5> probe = skipPattern ? null : BuildPatternFill(hatch, context, allPoints, rasterizationQuality, transform, renderer, true, ref useShiftedOrigins);

                    // A real hatch brush is chosen when the probe found lines or the hatch has no
                    // pattern definitions. Otherwise, and always when skipPattern is set, the 50
                    // percent fallback brush is used.
                    if ((probe != null && probe.Count > 0 || hatch.NumberOfPatternDefinitions == 0) && !skipPattern)
                    {
                        // The native boundary-based brush applies only to gradient fills on the
                        // native backend with the object-colour draw type. Every other case gets a
                        // named pattern brush.
                        if (isGradientFill && renderer.renderBackend == FillMode.Native
                            && renderer.GetRasterizationOptions().DrawType == CadDrawTypeMode.UseObjectColor)
                        {
                            boundaryGroup.SetBrush(HatchFactory.CreateHatchFromBoundary(hatch, renderer.GetZoom(), CadLayoutRenderer.GetMinMaxBounds(allPoints), solidColour));
                        }
                        else
                        {
                            boundaryGroup.SetBrush(HatchFactory.CreateHatchPattern(hatch.PatternName, hatch.HatchAngle, context.GetOwner(), solidColour, hatch.SolidFillFlag == 1));
                        }
                    }
                    else
                    {
                        boundaryGroup.SetBrush(new HatchEntityAdapter(HatchStyle2.Percent50, context.GetOwner(), solidColour));
                    }

                    // This group takes the contours of every dictionary entry, not only the
                    // current one, and the loop breaks right after. So a non-solid hatch yields
                    // exactly one group covering all loops.
                    List<List<Vector3D2>> allContours = new List<List<Vector3D2>>();
                    foreach (KeyValuePair<int, List<List<Vector3D2>>> entry in hatchDict)
                    {
                        allContours.AddRange(entry.Value);
                    }

                    boundaryGroup.AddChildren(ToPaths(allContours, transform, renderer.GetRasterizationQuality(), false));
                    rasterizeResult.Add(boundaryGroup);
                    break;
                }
            }

            // Cancellation is checked once per boundary entry, after its nodes are built.
            renderer.GetCancellationToken().ThrowIfCancellationRequested();
        }

        // The trace group holds the contours of every entry as closed paths. No brush is set on it
        // here.
        if (hasTraces)
        {
            traceGroup = new ShapeGroup();
            List<List<Vector3D2>> traceContours = new List<List<Vector3D2>>();
            foreach (KeyValuePair<int, List<List<Vector3D2>>> entry in hatchDict)
            {
                traceContours.AddRange(entry.Value);
            }

            traceGroup.AddChildren(ToPaths(traceContours, transform, renderer.GetRasterizationQuality(), true));
        }
        else
        {
            traceGroup = null;
        }

        return rasterizeResult.ToArray();
    }

    /// <summary>
    /// Returns boundary loops keyed by an integer, each value being a list of contours. There are
    /// two modes: each usable path as its own loop under its path index, or every edge chained into
    /// one loop under key 0. Seed-point loops may then be appended.
    /// </summary>
    internal static Dictionary<int, List<List<Vector3D2>>> BuildBoundaryLoops(CadHatch hatch, CadRenderer renderer, Matrix4 ocsMatrix)
    {
        Dictionary<int, List<List<Vector3D2>>> rasterizedBorderDict = new Dictionary<int, List<List<Vector3D2>>>();
        int index = -1;
        bool separateContours = true;

        // With more than two paths the type sequence is checked against two shapes. If the first
        // path has type 33, every path but the last must be 33 and the last must be 33 or 49.
        // Otherwise every path but the last must be type 1 and the last type 17. Only a full match
        // selects chaining.
        if (hatch.BoundaryPaths.Count > 2)
        {
            bool isPath1Trace = hatch.BoundaryPaths[0].PathType == 33;

            int conduct = 0;
            for (; conduct < hatch.BoundaryPaths.Count; conduct++)
            {
                CadHatchBoundaryPathContainer container = hatch.BoundaryPaths[conduct];
                bool isLast = conduct == hatch.BoundaryPaths.Count - 1;

                if (isPath1Trace)
                {
                    // In the type-33 shape, a non-last path with type 33 passes and any other
                    // non-last type stops the check early.
                    if (!isLast && container.PathType == 33)
                    {
                        continue;
                    }

                    if (!isLast)
                    {
                        break;
                    }

                    if (container.PathType == 33 || container.PathType == 49)
                    {
                        continue;
                    }

                    break;
                }

                // In the other shape, a non-last path must be type 1 and the last path type 17;
                // anything else stops the check.
                if ((isLast || container.PathType != 1) && (!isLast || container.PathType != 17))
                {
                    break;
                }
            }

            // Only a complete pass leaves conduct equal to the path count; an early break keeps
            // separate contours.
            if (conduct == hatch.BoundaryPaths.Count)
            {
                separateContours = false;
            }
        }

        if (separateContours)
        {
            // index is incremented before the usability check, so skipped paths leave gaps and
            // every key still equals its path's position in BoundaryPaths.
            foreach (CadHatchBoundaryPathContainer container in hatch.BoundaryPaths)
            {
                index++;
                List<Vector3D2> borderPts = new List<Vector3D2>();

                // Unusable paths are dropped unless the hatch has only this one path; then it is
                // kept anyway.
                if (!IsBoundaryUsable(container) && hatch.BoundaryPaths.Count != 1)
                {
                    continue;
                }

                foreach (ICadBoundaryPath pathEntity in container.BoundaryPath)
                {
                    // Paths of type 33 are collected in trace mode, where CollectBoundaryPoints
                    // reorders edges instead of just concatenating them.
                    CollectBoundaryPoints(pathEntity, borderPts, renderer, ocsMatrix, container.PathType == 33);
                    renderer.GetCancellationToken().ThrowIfCancellationRequested();
                }

                rasterizedBorderDict.Add(index, new List<List<Vector3D2>>() { borderPts });
            }
        }
        else
        {
            // Chaining mode keeps each edge entity's points as a separate segment list so the
            // chaining step below can orient each one.
            List<List<Vector3D2>> segments = new List<List<Vector3D2>>();
            for (int conduct = 0; conduct < hatch.BoundaryPaths.Count; conduct++)
            {
                CadHatchBoundaryPathContainer container = hatch.BoundaryPaths[conduct];
                List<List<Vector3D2>> localContainerCollection = new List<List<Vector3D2>>();

                if (IsBoundaryUsable(container))
                {
                    foreach (ICadBoundaryPath pathEntity in container.BoundaryPath)
                    {
                        localContainerCollection.AddRange(CollectBoundarySegments(pathEntity, renderer, ocsMatrix));
                        renderer.GetCancellationToken().ThrowIfCancellationRequested();
                    }

                    segments.AddRange(localContainerCollection);
                }
            }

            // Chain the segments into one contour, always taking the nearest free end
            Vector3D2 chainStart = null;
            Vector3D2 chainEnd = null;
            index = 0;
            // The first segment seeds key 0 and is removed. After that, every pass removes the
            // nearest candidate and decrements i, so the loop keeps going until the segment list
            // is empty.
            for (int i = 0; i < segments.Count; i++)
            {
                List<Vector3D2> segment = segments[i];
                if (rasterizedBorderDict.Count == 0)
                {
                    rasterizedBorderDict.Add(index, new List<List<Vector3D2>>() { segment });
                    chainStart = segment[0];
                    chainEnd = segment[segment.Count - 1];
                    segments.RemoveAt(0);
                    i--;
                    continue;
                }

                // Four endpoint pairs are compared for each candidate. A strictly smaller distance
                // wins, so on ties the earlier candidate and the earlier test keep the choice.
                double bestDistance = double.MaxValue;
                bool atSegmentStart = false;
                bool atChainStart = false;
                int bestIndex = -1;

                for (int candidateIndex = 0; candidateIndex < segments.Count; candidateIndex++)
                {
                    List<Vector3D2> candidate = segments[candidateIndex];

                    double distance = SquaredDistance(chainStart, candidate[0]);
                    if (distance < bestDistance)
                    {
                        bestDistance = distance;
                        atSegmentStart = true;
                        atChainStart = true;
                        bestIndex = candidateIndex;
                    }

                    distance = SquaredDistance(chainEnd, candidate[0]);
                    if (distance < bestDistance)
                    {
                        bestDistance = distance;
                        atSegmentStart = true;
                        atChainStart = false;
                        bestIndex = candidateIndex;
                    }

                    distance = SquaredDistance(chainStart, candidate[candidate.Count - 1]);
                    if (distance < bestDistance)
                    {
                        bestDistance = distance;
                        atSegmentStart = false;
                        atChainStart = true;
                        bestIndex = candidateIndex;
                    }

                    distance = SquaredDistance(chainEnd, candidate[candidate.Count - 1]);
                    if (distance < bestDistance)
                    {
                        bestDistance = distance;
                        atSegmentStart = false;
                        atChainStart = false;
                        bestIndex = candidateIndex;
                    }
                }

                if (bestIndex != -1)
                {
                    segment = segments[bestIndex];
                    // Candidate start near chain start: the candidate is reversed and prepended so
                    // its former start sits next to the chain, and chainStart becomes its former
                    // end.
                    if (atSegmentStart && atChainStart)
                    {
                        segment.Reverse();
                        rasterizedBorderDict[index][0].InsertRange(0, segment);
                        chainStart = segment[0];
                    }
                    else if (!atSegmentStart && atChainStart)
                    {
                        // Candidate end near chain start: the candidate is prepended as it is and
                        // its first point becomes the new chainStart.
                        rasterizedBorderDict[index][0].InsertRange(0, segment);
                        chainStart = segment[0];
                    }
                    else if (atSegmentStart)
                    {
                        // Candidate start near chain end: the candidate is appended as it is and
                        // its last point becomes the new chainEnd.
                        rasterizedBorderDict[index][0].AddRange(segment);
                        chainEnd = segment[segment.Count - 1];
                    }
                    else
                    {
                        // Candidate end near chain end: the candidate is reversed and appended.
                        // For example, a chain ending at (5,0) and a candidate (9,0)-(5,0) becomes
                        // ...(5,0),(5,0),(9,0), because the shared point is kept twice.
                        segment.Reverse();
                        rasterizedBorderDict[index][0].AddRange(segment);
                        chainEnd = segment[segment.Count - 1];
                    }

                    segments.RemoveAt(bestIndex);
                    i--;
                }
            }
        }

        // Seed pass: with hatch style other than 2 and more than one path, each path with bit 16
        // set and a non-empty seed list gets an extra closed loop.
        if (hatch.HatchStyle != 2 && hatch.BoundaryPaths.Count > 1)
        {
            int pathIndex = -1;
            foreach (CadHatchBoundaryPathContainer container in hatch.BoundaryPaths)
            {
                pathIndex++;
                if ((container.PathType & 16) != 16 || hatch.SeedPoints.Count == 0)
                {
                    continue;
                }

                // The seed is taken at the path's index, clamped to the last seed. For example,
                // with 3 seeds and pathIndex 5 the seed at index 2 is used.
                Cad2DPoint seed = hatch.SeedPoints[hatch.SeedPoints.Count > pathIndex ? pathIndex : hatch.SeedPoints.Count - 1];

                // num becomes the first seed that equals the chosen one within Tolerance on both
                // axes. The chosen seed is in the list, so num is at most its index and duplicate
                // seeds resolve to the earliest.
                int num = 0;
                for (; num < hatch.SeedPoints.Count; num++)
                {
                    if (Math.Abs(hatch.SeedPoints[num].X - seed.X) < Tolerance &&
                        Math.Abs(hatch.SeedPoints[num].Y - seed.Y) < Tolerance)
                    {
                        break;
                    }
                }

                List<Vector3D2> polyObjectLines = new List<Vector3D2>();
                foreach (ICadBoundaryPath pathEntity in container.BoundaryPath)
                {
                    CollectBoundaryPoints(pathEntity, polyObjectLines, renderer, ocsMatrix, false);
                    renderer.GetCancellationToken().ThrowIfCancellationRequested();
                }

                if (polyObjectLines.Count == 0)
                {
                    continue;
                }

                // With no loops yet, the path's points are closed by repeating the first point and
                // stored under key 0.
                if (rasterizedBorderDict.Count == 0)
                {
                    polyObjectLines.Add(polyObjectLines[0]);
                    rasterizedBorderDict.Add(rasterizedBorderDict.Count, new List<List<Vector3D2>>() { polyObjectLines });
                    continue;
                }

                // The loop joins the entry keyed by num if one exists. If num is 0 it joins the
                // last key in enumeration order instead. Otherwise the key stays -1, which no
                // entry uses.
                int key = -1;
                if (rasterizedBorderDict.ContainsKey(num))
                {
                    key = num;
                }
                else if (num == 0 && rasterizedBorderDict.Count > 0)
                {
                    foreach (KeyValuePair<int, List<List<Vector3D2>>> pair in rasterizedBorderDict)
                    {
                        key = pair.Key;
                    }
                }

                // A matched entry receives a closed copy as an extra contour of the same group.
                // Without a match, the closed points become a new entry under the path's own
                // index.
                if (rasterizedBorderDict.ContainsKey(key))
                {
                    List<Vector3D2> closedPoly = new List<Vector3D2>();
                    closedPoly.AddRange(polyObjectLines);
                    closedPoly.Add(polyObjectLines[0]);
                    rasterizedBorderDict[key].Add(closedPoly);
                }
                else
                {
                    polyObjectLines.Add(polyObjectLines[0]);
                    rasterizedBorderDict.Add(pathIndex, new List<List<Vector3D2>>() { polyObjectLines });
                }
            }
        }

        return rasterizedBorderDict;
    }

    /// <summary>
    /// Squared planar distance with Z ignored; it is only used for comparisons, so the square root
    /// is skipped.
    /// </summary>
    private static double SquaredDistance(Vector3D2 a, Vector3D2 b)
    {
        return (a.GetX() - b.GetX()) * (a.GetX() - b.GetX()) + (a.GetY() - b.GetY()) * (a.GetY() - b.GetY());
    }

    /// <summary>
    /// Decides whether a path contributes to the loops. Type exactly 8 is rejected, any type
    /// without bit 16 is accepted, and with bit 16 only exact type 19 passes. For example: 1 gives
    /// true, 17 false, 19 true, 24 false.
    /// </summary>
    private static bool IsBoundaryUsable(CadHatchBoundaryPathContainer container)
    {
        if (container.PathType == 8)
        {
            return false;
        }

        if ((container.PathType & 16) != 16)
        {
            return true;
        }

        return container.PathType == 19;
    }

    /// <summary>
    /// Appends one path's points to borderPts, which belongs to the caller. Each entity is
    /// converted by its registered collector; entities without a collector, or whose collector
    /// returns null or nothing, add nothing.
    /// </summary>
    private static void CollectBoundaryPoints(ICadBoundaryPath boundaryPath, List<Vector3D2> borderPts, CadRenderer renderer, Matrix4 matrix, bool isTrace)
    {
        List<List<Vector3D2>> results = new List<List<Vector3D2>>();

        foreach (CadEntityBase entity in GetBoundaryEntities(boundaryPath))
        {
            IEntityCollector currentHandler = EntityHandlerRegistry.GetHandler(entity.TypeName) as IEntityCollector;
            if (currentHandler == null)
            {
                continue;
            }

            List<Vector3D2> result = currentHandler.CollectEntities(entity, renderer, matrix, false);
            if (result == null)
            {
                continue;
            }

            if (result.Count > 0)
            {
                // Each later result with two or more points is reversed when its end lies nearer
                // the previous result's last vertex than its start, so edges run head to tail. For
                // example, with the previous edge ending at (0,0), [(3,0),(0,1)] has distances 3
                // and 1 and is reversed.
                if (results.Count > 0 && result.Count > 1)
                {
                    List<Vector3D2> lastContainerVertext = results[results.Count - 1];
                    Vector3D2 lastVertex = lastContainerVertext[lastContainerVertext.Count - 1];
                    Vector3D2 aVertex = result[0];
                    Vector3D2 bVertex = result[result.Count - 1];
                    double distanceA = Math.Sqrt(
                        (aVertex.GetX() - lastVertex.GetX()) * (aVertex.GetX() - lastVertex.GetX()) +
                        (aVertex.GetY() - lastVertex.GetY()) * (aVertex.GetY() - lastVertex.GetY()));
                    double distanceB = Math.Sqrt(
                        (bVertex.GetX() - lastVertex.GetX()) * (bVertex.GetX() - lastVertex.GetX()) +
                        (bVertex.GetY() - lastVertex.GetY()) * (bVertex.GetY() - lastVertex.GetY()));

                    if (distanceA > distanceB)
                    {
                        result.Reverse();
                    }
                }

                results.Add(result);
            }
        }

        if (isTrace)
        {
            // Four two-point edges are treated as a quadrilateral and handled by corners instead
            // of by chaining.
            if (results.Count == 4 && results.FindAll(s => s.Count == 2).Count == results.Count)
            {
                // Four two-point edges: order the corners around their centre
                foreach (List<Vector3D2> edge in results)
                {
                    foreach (Vector3D2 point in edge)
                    {
                        // Shared corners are skipped through List.Contains, which compares with
                        // the vector type's Equals.
                        if (!borderPts.Contains(point))
                        {
                            borderPts.Add(point);
                        }
                    }
                }

                // The corners are sorted by the Atan2 angle of the vector from each corner to
                // their mean. For example, a unit square with centre (0.5,0.5) sorts as
                // (1,1),(0,1),(0,0),(1,0), which is counter-clockwise.
                double centerX = 0d;
                double centerY = 0d;
                foreach (Vector3D2 point in borderPts)
                {
                    centerX += point.GetX();
                    centerY += point.GetY();
                }

                centerX /= borderPts.Count;
                centerY /= borderPts.Count;

                borderPts.Sort((first, second) =>
                    Math.Atan2(centerY - first.GetY(), centerX - first.GetX())
                        .CompareTo(Math.Atan2(centerY - second.GetY(), centerX - second.GetX())));
                return;
            }

            // Other trace paths are chained by first trying to attach a segment by its start, then
            // by its end. When neither attaches, chaining stops and the leftover edges are
            // dropped.
            while (results.Count > 0)
            {
                if (!AppendConnectedSegment(borderPts, results, true) && !AppendConnectedSegment(borderPts, results, false))
                {
                    break;
                }
            }
        }
        else
        {
            // For non-trace paths, results are concatenated in entity order after the orientation
            // step above.
            foreach (List<Vector3D2> result in results)
            {
                borderPts.AddRange(result);
            }
        }
    }

    /// <summary>
    /// Same entity conversion as CollectBoundaryPoints, but each entity's points stay in their own
    /// list and no orientation is applied, because the chaining in BuildBoundaryLoops decides
    /// direction.
    /// </summary>
    private static List<List<Vector3D2>> CollectBoundarySegments(ICadBoundaryPath boundaryPath, CadRenderer renderer, Matrix4 matrix)
    {
        List<List<Vector3D2>> results = new List<List<Vector3D2>>();

        foreach (CadEntityBase entity in GetBoundaryEntities(boundaryPath))
        {
            IEntityCollector currentHandler = EntityHandlerRegistry.GetHandler(entity.TypeName) as IEntityCollector;
            if (currentHandler == null)
            {
                continue;
            }

            List<Vector3D2> result = currentHandler.CollectEntities(entity, renderer, matrix, false);
            if (result != null && result.Count > 0)
            {
                results.Add(result);
            }
        }

        return results;
    }

    /// <summary>
    /// Extends chain by one segment and removes that segment from the list. An empty chain simply
    /// takes the first segment. Otherwise the first segment whose chosen end lies within
    /// JoinTolerance of the chain's last point is used. Returns false when no segment attaches.
    /// </summary>
    private static bool AppendConnectedSegment(List<Vector3D2> chain, List<List<Vector3D2>> segments, bool fromStart)
    {
        if (chain.Count == 0)
        {
            chain.AddRange(segments[0]);
            segments.RemoveAt(0);
            return true;
        }

        Vector3D2 lastPoint = chain[chain.Count - 1];
        for (int i = 0; i < segments.Count; i++)
        {
            int joint = fromStart ? 0 : segments[i].Count - 1;
            Vector3D2 candidate = segments[i][joint];
            if (Math.Abs(lastPoint.GetX() - candidate.GetX()) < JoinTolerance &&
                Math.Abs(lastPoint.GetY() - candidate.GetY()) < JoinTolerance)
            {
                // The joint point is removed before any reversal, so the shared vertex is not
                // doubled. For example, a chain ending at (2,0) matched by the end of
                // [(5,0),(2,0)] gains only (5,0).
                segments[i].RemoveAt(joint);
                if (!fromStart)
                {
                    segments[i].Reverse();
                }

                chain.AddRange(segments[i]);
                segments.RemoveAt(i);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Reads the first 1071-code value of the named xdata application. It applies only when the
    /// draw type is UseObjectColor; otherwise the background colour is returned.
    /// </summary>
    private static ArgbColor3 GetSolidFillColor(CadHatch hatch, CadRenderer renderer)
    {
        CadCodeValue colorValue = CadXdata.GetFirstValue(hatch.XdataContainer.GetData(ResourceStrings2.GetString(-923311927)), CadEntityAttribute.Cad1071);
        ArgbColor3 color = renderer.GetBackgroundColor();

        if (colorValue != null && renderer.GetRasterizationOptions() != null
            && renderer.GetRasterizationOptions().DrawType == CadDrawTypeMode.UseObjectColor)
        {
            // Bit 0 of the top byte set marks a palette index in the low 16 bits; clear, the value
            // is read as packed RGB.
            int rawColor = colorValue.GetIntValue();
            // The short cast keeps the low 16 bits as the index. For example, 0x01000005 has
            // top-byte bit 0 set and resolves to palette index 5.
            short colorIndex = (short)rawColor;
            if (((rawColor >> 24) & 0x01) == 0x01)
            {
                PaletteColor2 paletteColor = new PaletteColor2(colorIndex, renderer.GetStyles());
                color = ArgbColor3.FromNativeColor(paletteColor.ToColor());
            }
            else
            {
                color = CadColorResolver.FromRgbValue(rawColor, 255);
            }
        }

        return color;
    }

    /// <summary>
    /// Projects every contour through transform into a path. Empty contours are dropped, and
    /// isClosed decides whether each path closes back to its start.
    /// </summary>
    private static PathGeometry3[] ToPaths(List<List<Vector3D2>> contours, Matrix4 transform, RasterizationQualityValue quality, bool isClosed)
    {
        List<PathGeometry3> paths = new List<PathGeometry3>();
        foreach (List<Vector3D2> contour in contours)
        {
            List<Vector3D2> projected = new List<Vector3D2>();
            foreach (Vector3D2 point in contour)
            {
                projected.Add(EntityRendererBase.ProjectPoint(point, transform, quality));
            }

            if (projected.Count > 0)
            {
                paths.Add(PathGeometry3.FromPointsAndClosed(projected.ToArray(), isClosed));
            }
        }

        return paths.ToArray();
    }

    /// <summary>
    /// Converts a boundary path into entities; polyline paths become a polyline of vertices.
    /// </summary>
    private static List<CadEntityBase> GetBoundaryEntities(ICadBoundaryPath boundaryInstance)
    {
        List<CadEntityBase> sceneNodeCollection = new List<CadEntityBase>();

        // The vertex count is clamped to the smaller of MaxArrayLen and the actual vertex count,
        // never below zero. Bulges are copied only where HasBugle is set and a value exists at
        // that index.
        if (boundaryInstance is CadPolylineBoundaryPath)
        {
            CadPolylineBoundaryPath boundaryPath = (CadPolylineBoundaryPath)boundaryInstance;
            int vertexCount = Math.Max(0, Math.Min(boundaryPath.MaxArrayLen, boundaryPath.Vertices.Count));
            CadPolyline entity = new CadPolyline
            {
                ChildObjects = new List<CadEntityBase>(vertexCount)
            };

            bool closed = boundaryPath.IsClosed && vertexCount > 0;
            for (int idx = 0; idx < vertexCount; idx++)
            {
                Point2D wCount = boundaryPath.Vertices[idx];
                Cad3DVertex vertex = new Cad3DVertex
                {
                    LocationPoint = new Cad3DPoint(wCount.X, wCount.Y)
                };

                if (boundaryPath.HasBugle && boundaryPath.Bugles != null && idx < boundaryPath.Bugles.Count)
                {
                    vertex.Bugle = boundaryPath.Bugles[idx];
                }

                entity.ChildObjects.Add(vertex);
            }

            // A closed path repeats its first vertex object at the end, so the polyline ends where
            // it began.
            if (closed)
            {
                entity.ChildObjects.Add(entity.ChildObjects[0]);
            }

            sceneNodeCollection.Add(entity);
        }
        else if (boundaryInstance is CadEdgeBoundaryPath)
        {
            foreach (ICadBoundaryPathEntity pathEntity in ((CadEdgeBoundaryPath)boundaryInstance).Objects)
            {
                sceneNodeCollection.Add(pathEntity.ToCadBaseEntity());
            }
        }
        else
        {
            // Any other boundary path kind throws, and the exception travels out through
            // BuildBoundaryLoops to the caller.
            throw new NotImplementedException();
        }

        return sceneNodeCollection;
    }

    /// <summary>
    /// Matches the name against a fixed list, either exactly or after removing two resource
    /// substrings. A null name fails the first Contains and then throws at Replace.
    /// </summary>
    private static bool IsPredefinedPattern(string patternName)
    {
        List<string> names = new List<string>()
        {
            ResourceStrings2.GetString(-923308859), ResourceStrings2.GetString(-923308854), ResourceStrings2.GetString(-923308848),
            ResourceStrings2.GetString(-923308892), ResourceStrings2.GetString(-923308888), ResourceStrings2.GetString(-923308868),
            ResourceStrings2.GetString(-923308914), ResourceStrings2.GetString(-923308897), ResourceStrings2.GetString(-923308958),
            ResourceStrings2.GetString(-923308941), ResourceStrings2.GetString(-923308988), ResourceStrings2.GetString(-923308970),
            ResourceStrings2.GetString(-923309017), ResourceStrings2.GetString(-923309016), ResourceStrings2.GetString(-923308999),
            ResourceStrings2.GetString(-923309046), ResourceStrings2.GetString(-923309028), ResourceStrings2.GetString(-923308574),
            ResourceStrings2.GetString(-923308554), ResourceStrings2.GetString(-923308550), ResourceStrings2.GetString(-923308596),
            ResourceStrings2.GetString(-923308591), ResourceStrings2.GetString(-923308634), ResourceStrings2.GetString(-923308629),
            ResourceStrings2.GetString(-923308610), ResourceStrings2.GetString(-923308669), ResourceStrings2.GetString(-923308650),
            ResourceStrings2.GetString(-923308645), ResourceStrings2.GetString(-923308694), ResourceStrings2.GetString(-923308678),
            ResourceStrings2.GetString(-923308728), ResourceStrings2.GetString(-923308708), ResourceStrings2.GetString(-923308768),
            ResourceStrings2.GetString(-923308749), ResourceStrings2.GetString(-923308743), ResourceStrings2.GetString(-923308787),
            ResourceStrings2.GetString(-923308783), ResourceStrings2.GetString(-923308315), ResourceStrings2.GetString(-923308311),
            ResourceStrings2.GetString(-923308290), ResourceStrings2.GetString(-923308350), ResourceStrings2.GetString(-923308331),
            ResourceStrings2.GetString(-923308328), ResourceStrings2.GetString(-923308373), ResourceStrings2.GetString(-923308353),
            ResourceStrings2.GetString(-923308413), ResourceStrings2.GetString(-923308393), ResourceStrings2.GetString(-923308389),
            ResourceStrings2.GetString(-923308434), ResourceStrings2.GetString(-923308431), ResourceStrings2.GetString(-923308468),
            ResourceStrings2.GetString(-923308505), ResourceStrings2.GetString(-923308494), ResourceStrings2.GetString(-923308531),
            ResourceStrings2.GetString(-923308520), ResourceStrings2.GetString(-923308045), ResourceStrings2.GetString(-923308082),
            ResourceStrings2.GetString(-923308071), ResourceStrings2.GetString(-923308108), ResourceStrings2.GetString(-923308145),
            ResourceStrings2.GetString(-923308134), ResourceStrings2.GetString(-923308171), ResourceStrings2.GetString(-923308224),
            ResourceStrings2.GetString(-923308197), ResourceStrings2.GetString(-923308242), ResourceStrings2.GetString(-923308239),
            ResourceStrings2.GetString(-923308284), ResourceStrings2.GetString(-923308265), ResourceStrings2.GetString(-923308262),
            ResourceStrings2.GetString(-923311891), ResourceStrings2.GetString(-923311888)
        };

        return names.Contains(patternName)
            || names.Contains(patternName.Replace(ResourceStrings2.GetString(-923311933), string.Empty).Replace(ResourceStrings2.GetString(-923311954), string.Empty));
    }

    /// <summary>
    /// Same style of lookup over a narrower list, but only the first substring is removed. The
    /// result is passed to HatchPatternBuilder.SetReversed.
    /// </summary>
    private static bool UsesReversedDirection(string patternName)
    {
        List<string> names = new List<string>()
        {
            ResourceStrings2.GetString(-923308848), ResourceStrings2.GetString(-923308892), ResourceStrings2.GetString(-923308888),
            ResourceStrings2.GetString(-923308868), ResourceStrings2.GetString(-923308914), ResourceStrings2.GetString(-923308897),
            ResourceStrings2.GetString(-923308958), ResourceStrings2.GetString(-923308941), ResourceStrings2.GetString(-923308970),
            ResourceStrings2.GetString(-923309017), ResourceStrings2.GetString(-923309028), ResourceStrings2.GetString(-923308574),
            ResourceStrings2.GetString(-923308554), ResourceStrings2.GetString(-923308550), ResourceStrings2.GetString(-923308596),
            ResourceStrings2.GetString(-923308591), ResourceStrings2.GetString(-923308634), ResourceStrings2.GetString(-923308629),
            ResourceStrings2.GetString(-923308669), ResourceStrings2.GetString(-923308645), ResourceStrings2.GetString(-923308728),
            ResourceStrings2.GetString(-923308708), ResourceStrings2.GetString(-923308749), ResourceStrings2.GetString(-923308743),
            ResourceStrings2.GetString(-923308787), ResourceStrings2.GetString(-923308783), ResourceStrings2.GetString(-923308328),
            ResourceStrings2.GetString(-923308373), ResourceStrings2.GetString(-923308413), ResourceStrings2.GetString(-923308393),
            ResourceStrings2.GetString(-923308389), ResourceStrings2.GetString(-923308434), ResourceStrings2.GetString(-923308431),
            ResourceStrings2.GetString(-923308468), ResourceStrings2.GetString(-923308520), ResourceStrings2.GetString(-923308239),
            ResourceStrings2.GetString(-923311888)
        };

        return names.Contains(patternName)
            || names.Contains(patternName.Replace(ResourceStrings2.GetString(-923311933), string.Empty));
    }

    /// <summary>
    /// Two names use one shared shift for every definition instead of a walk per definition: the
    /// first at Medium or High, the second only at Medium.
    /// </summary>
    private static bool UsesSharedOffset(string patternName, RasterizationQualityValue quality)
    {
        string name = patternName.Replace(ResourceStrings2.GetString(-923311933), string.Empty);
        Dictionary<string, List<RasterizationQualityValue>> qualities = new Dictionary<string, List<RasterizationQualityValue>>();
        qualities.Add(ResourceStrings2.GetString(-923309046), new List<RasterizationQualityValue>() { RasterizationQualityValue.Medium, RasterizationQualityValue.High });
        qualities.Add(ResourceStrings2.GetString(-923308768), new List<RasterizationQualityValue>() { RasterizationQualityValue.Medium });
        return qualities.ContainsKey(name) && qualities[name].Contains(quality);
    }

    /// <summary>
    /// Returns the non-empty fills of every pattern definition, or only the first when stopOnFirst
    /// is set. More than 1000 definitions returns null, which BuildPrimitives treats as no pattern.
    /// Base points are computed only at Medium or High; at Low the dictionary stays empty.
    /// </summary>
    private List<NodeBase5> BuildPatternFill(CadHatch hatch, TransformEntry context, List<Vector3D2> pts, RasterizationQualityValue quality, Matrix4 transform, CadRenderer renderer, bool stopOnFirst, ref bool useShiftedOrigins)
    {
        if (hatch.NumberOfPatternDefinitions > 1000)
        {
            return null;
        }

        List<NodeBase5> fills = new List<NodeBase5>();
        bool reversed = UsesReversedDirection(hatch.PatternName);
        Dictionary<int, Cad2DPoint> basePoints = new Dictionary<int, Cad2DPoint>();

        if (quality == RasterizationQualityValue.Medium || quality == RasterizationQualityValue.High)
        {
            List<Vector3D2> bounds;
            if (pts.Count > 0)
            {
                bounds = CadLayoutRenderer.GetMinMaxBounds(pts);
            }
            else
            {
                bounds = new List<Vector3D2>() { new Vector3D2(double.MaxValue, double.MaxValue), new Vector3D2(double.MinValue, double.MinValue) };
            }

            // Size and centre of the loop's bounding box; index 0 of the bounds is the minimum
            // corner and index 1 the maximum.
            Vector3D2 size = new Vector3D2(bounds[1].GetX() - bounds[0].GetX(), bounds[1].GetY() - bounds[0].GetY());
            Vector3D2 center = new Vector3D2(bounds[0].GetX() + size.GetX() / 2d, bounds[0].GetY() + size.GetY() / 2d);

            double sharedOffsetX = 0d;
            double sharedOffsetY = 0d;
            int convergedCount = 0;

            for (int j = 0; j < hatch.NumberOfPatternDefinitions; j++)
            {
                CadHatchPatternData pattern = hatch.PatternDefinitions[j];
                // Definitions without dash lengths get no base-point entry.
                if (pattern.DashLengths.Count == 0)
                {
                    continue;
                }

                double deltaX = pattern.LineBasePoint.X - center.GetX();
                double deltaY = pattern.LineBasePoint.Y - center.GetY();

                // The summed dash magnitudes, rotated by the line angle about the base point and
                // then re-based, give one pattern period along the line as (dashX,dashY). Adding
                // LineOffset gives the combined step. For example, dashes [0.5,-0.25] at 0 degrees
                // with offset (0,1) give a dash vector (0.75,0) and a step (0.75,1).
                Vector3D2 step = PointQuantizer2.Rotate(
                    new Vector3D2(SumAbsolute(pattern.DashLengths) + pattern.LineBasePoint.X, pattern.LineBasePoint.Y),
                    pattern.LineAngle,
                    new Vector3D2(pattern.LineBasePoint.X, pattern.LineBasePoint.Y),
                    true);
                step.SetX(step.GetX() - pattern.LineBasePoint.X);
                step.SetY(step.GetY() - pattern.LineBasePoint.Y);
                double dashX = step.GetX();
                double dashY = step.GetY();
                step.SetX(step.GetX() + pattern.LineOffset.X);
                step.SetY(step.GetY() + pattern.LineOffset.Y);

                // Shifting starts only when a base point lies far from the centre. Once set,
                // useShiftedOrigins stays true for all later definitions and is passed back to the
                // caller.
                if (!useShiftedOrigins && !IsFarFromCenter(deltaX, deltaY, quality))
                {
                    continue;
                }

                useShiftedOrigins = true;
                // Step counts truncate toward zero. A near-zero step component drops the offset
                // and recounts from the dash vector alone; if it is still near zero, that count
                // becomes zero.
                int stepsX = (int)(deltaX / step.GetX());
                int stepsY = (int)(deltaY / step.GetY());

                if (Math.Abs(step.GetX()) < Tolerance)
                {
                    step.SetX(step.GetX() - pattern.LineOffset.X);
                    step.SetY(step.GetY() - pattern.LineOffset.Y);
                    stepsX = (int)(deltaX / step.GetX());
                }

                if (Math.Abs(step.GetY()) < Tolerance)
                {
                    step.SetX(step.GetX() - pattern.LineOffset.X);
                    step.SetY(step.GetY() - pattern.LineOffset.Y);
                    stepsY = (int)(deltaY / step.GetY());
                }

                if (Math.Abs(step.GetX()) < Tolerance)
                {
                    stepsX = 0;
                }

                if (Math.Abs(step.GetY()) < Tolerance)
                {
                    stepsY = 0;
                }

                Cad2DPoint origin = new Cad2DPoint(pattern.LineBasePoint.X, pattern.LineBasePoint.Y);

                if (!UsesSharedOffset(hatch.PatternName, quality))
                {
                    // The origin moves back by stepsX whole steps along the combined step vector,
                    // so X and Y both use stepsX.
                    origin.X -= stepsX * step.GetX();
                    origin.Y -= stepsX * step.GetY();

                    double distanceX = Math.Abs(origin.X - center.GetX());
                    double distanceY = Math.Abs(origin.Y - center.GetY());
                    int growCount = 0;
                    // rows counts the steps between origin and centre in Y. scale is the smallest
                    // power of two at or above rows/2, with a minimum of 1. For example, rows 10
                    // gives 5, then power 3 and scale 8, allowing 7 iterations.
                    int rows = (int)Math.Abs((origin.Y - center.GetY()) / step.GetY());
                    double offsetX = pattern.LineOffset.X;
                    double offsetY = pattern.LineOffset.Y;

                    int scale = rows / 2;
                    if (scale == 0)
                    {
                        scale = 1;
                    }

                    double power = Math.Ceiling(Math.Log(scale, 2d));
                    scale = (int)Math.Pow(2d, power);
                    offsetX *= scale;
                    offsetY *= scale;
                    dashX *= scale;
                    dashY *= scale;

                    // Walk the origin towards the centre with halving steps
                    for (int iteration = 0; iteration <= 2d * power; iteration++)
                    {
                        // The eight candidates are the origin moved by plus or minus the dash
                        // vector, plus or minus the offset vector, and the four mixed sums.
                        Vector3D2[] candidates = new Vector3D2[8];
                        candidates[0] = new Vector3D2(origin.X + dashX, origin.Y + dashY);
                        candidates[1] = new Vector3D2(origin.X - dashX, origin.Y - dashY);
                        candidates[2] = new Vector3D2(origin.X + offsetX, origin.Y + offsetY);
                        candidates[3] = new Vector3D2(origin.X - offsetX, origin.Y - offsetY);
                        candidates[4] = new Vector3D2(origin.X + offsetX + dashX, origin.Y + offsetY + dashY);
                        candidates[5] = new Vector3D2(origin.X - offsetX + dashX, origin.Y - offsetY + dashY);
                        candidates[6] = new Vector3D2(origin.X + offsetX - dashX, origin.Y + offsetY - dashY);
                        candidates[7] = new Vector3D2(origin.X - offsetX - dashX, origin.Y - offsetY - dashY);

                        Vector3D2 best = null;
                        bool below = false;
                        bool above = false;
                        for (int c = 0; c < 8; c++)
                        {
                            if (candidates[c].GetY() < center.GetY())
                            {
                                below = true;
                            }

                            if (candidates[c].GetY() > center.GetY())
                            {
                                above = true;
                            }

                            // A candidate qualifies if it is no farther from the centre in Y than
                            // now, or once candidates on both sides of the centre have been seen.
                            // The flags build up in candidate order, so later candidates are
                            // judged more loosely. Among qualifiers the one nearest the centre
                            // wins.
                            if (!(Math.Abs(candidates[c].GetY() - center.GetY()) >= distanceY) || below && above)
                            {
                                if (best == null)
                                {
                                    best = candidates[c];
                                }
                                else if (Vector3D2.Magnitude(candidates[c] - center) < Vector3D2.Magnitude(best - center))
                                {
                                    best = candidates[c];
                                }
                            }
                        }

                        if (best == null)
                        {
                            break;
                        }

                        origin.X = best.GetX();
                        origin.Y = best.GetY();
                        distanceY = Math.Abs(origin.Y - center.GetY());

                        // growCount counts consecutive moves that widen the X distance by more
                        // than Tolerance. At 12 the walk stops and records the whole-step shift,
                        // which needs a power of at least 6 to be reachable.
                        if (Math.Abs(origin.X - center.GetX()) - distanceX > Tolerance)
                        {
                            growCount++;
                        }
                        else
                        {
                            growCount = 0;
                        }

                        distanceX = Math.Abs(origin.X - center.GetX());

                        if (growCount == 12)
                        {
                            sharedOffsetX = stepsX * step.GetX();
                            sharedOffsetY = stepsY * step.GetY();
                            convergedCount++;
                            break;
                        }

                        // The move vectors are halved every third iteration, but only when that
                        // iteration's candidates fell on both sides of the centre.
                        if (below && above && (iteration + 1) % 3 == 0)
                        {
                            offsetX /= 2d;
                            offsetY /= 2d;
                            dashX /= 2d;
                            dashY /= 2d;
                        }
                    }

                    // If the walk ended farther from the centre than the original base point on
                    // both axes, the original base point is kept.
                    if (Math.Abs(origin.X - center.GetX()) > Math.Abs(deltaX) && Math.Abs(origin.Y - center.GetY()) > Math.Abs(deltaY))
                    {
                        basePoints.Add(j, pattern.LineBasePoint);
                    }
                    else
                    {
                        basePoints.Add(j, origin);
                    }
                }
                else
                {
                    // The shared shift is fixed by the first definition that gives a non-zero
                    // value, and every shared-offset definition is then moved by it.
                    if (Math.Abs(sharedOffsetX) < Tolerance && Math.Abs(sharedOffsetY) < Tolerance)
                    {
                        sharedOffsetX = stepsX * step.GetX();
                        sharedOffsetY = stepsY * step.GetY();
                    }

                    basePoints.Add(j, new Cad2DPoint(pattern.LineBasePoint.X - sharedOffsetX, pattern.LineBasePoint.Y - sharedOffsetY));
                }
            }

            // If more than half the definitions stopped on growCount, every base point is replaced
            // by the shared shift. For example, 2 of 3 gives 0.67. With zero definitions, 0/0 is
            // NaN and the test fails.
            if ((double)convergedCount / hatch.NumberOfPatternDefinitions > 0.5)
            {
                basePoints = new Dictionary<int, Cad2DPoint>();
                for (int j = 0; j < hatch.NumberOfPatternDefinitions; j++)
                {
                    CadHatchPatternData pattern = hatch.PatternDefinitions[j];
                    if (pattern.DashLengths.Count != 0)
                    {
                        basePoints.Add(j, new Cad2DPoint(pattern.LineBasePoint.X - sharedOffsetX, pattern.LineBasePoint.Y - sharedOffsetY));
                    }
                }
            }
        }

        for (int j = 0; j < hatch.NumberOfPatternDefinitions; j++)
        {
            // One builder per definition, each given its own copies of the transform, points and
            // base points, so no builder can change another's input.
            HatchPatternBuilder fillMaker = new HatchPatternBuilder();
            fillMaker.SetPatternData(hatch.PatternDefinitions[j]);
            fillMaker.SetDocument(new TransformEntry(context.GetOwner(), context.GetScale()));
            fillMaker.SetTransform(Matrix4.CopyOf(transform));
            fillMaker.SetPoints(new List<Vector3D2>(pts.ToArray()));
            fillMaker.SetQuality(renderer.GetRasterizationQuality());
            fillMaker.SetCancellation(renderer.GetCancellationToken());
            fillMaker.SetStopOnFirst(stopOnFirst);
            fillMaker.SetBasePoints(new Dictionary<int, Cad2DPoint>(basePoints));
            fillMaker.SetDashIndex(j);
            fillMaker.SetAngle(hatch.HatchAngle);
            fillMaker.SetRasterQuality(quality);
            fillMaker.SetHighQuality(useShiftedOrigins);
            fillMaker.SetStartPoint(GetPatternOrigin(hatch));
            fillMaker.SetReversed(reversed);
            fillMaker.SetHatchStyle(renderer.renderBackend);

            renderer.GetCancellationToken().ThrowIfCancellationRequested();

            fillMaker.BuildDashedLines();
            if (fillMaker.GetHatchFill() != null && fillMaker.GetHatchFill().ChildCount() > 0)
            {
                fills.Add(fillMaker.GetHatchFill());
                // With stopOnFirst the first definition that yields children returns at once, and
                // later definitions are not built.
                if (stopOnFirst && fills.Count > 0)
                {
                    return fills;
                }
            }
        }

        return fills;
    }

    /// <summary>
    /// Reads the pattern origin from the first two entries of the hatch's ACAD xdata when their
    /// codes are 1010 and 1020. Each axis that does not match stays 0.
    /// </summary>
    internal static Vector3D2 GetPatternOrigin(CadHatch hatch)
    {
        CadXdata xdata = hatch.XdataContainer.GetAcadData();
        double x = 0d;
        double y = 0d;

        if (xdata != null && xdata.DataList != null && xdata.DataList.Count > 1)
        {
            if (xdata.DataList[0].Code == 1010)
            {
                x = xdata.DataList[0].GetDoubleValue();
            }

            if (xdata.DataList[1].Code == 1020)
            {
                y = xdata.DataList[1].GetDoubleValue();
            }
        }

        return new Vector3D2(x, y);
    }

    /// <summary>
    /// Returns the largest of four distances from p1. Each one pairs the X difference to p2 or p3
    /// with the Y difference to p2 or p3, as written.
    /// </summary>
    internal static double MaxTriangleSide(Vector3D2 p1, Vector3D2 p2, Vector3D2 p3)
    {
        double side1 = Math.Sqrt((p1.GetX() - p2.GetX()) * (p1.GetX() - p2.GetX()) + (p1.GetY() - p2.GetY()) * (p1.GetY() - p2.GetY()));
        double side2 = Math.Sqrt((p1.GetX() - p2.GetX()) * (p1.GetX() - p2.GetX()) + (p1.GetY() - p3.GetY()) * (p1.GetY() - p3.GetY()));
        double side3 = Math.Sqrt((p1.GetX() - p3.GetX()) * (p1.GetX() - p3.GetX()) + (p1.GetY() - p2.GetY()) * (p1.GetY() - p2.GetY()));
        double side4 = Math.Sqrt((p1.GetX() - p3.GetX()) * (p1.GetX() - p3.GetX()) + (p1.GetY() - p3.GetY()) * (p1.GetY() - p3.GetY()));
        return Math.Max(Math.Max(side1, side2), Math.Max(side3, side4));
    }

    /// <summary>
    /// Treats points as consecutive start/end pairs, one line path per pair; an odd trailing point
    /// is ignored.
    /// </summary>
    private NodeBase5[] BuildSegments(Transform2 rotation, Matrix4 projection, List<Vector3D2> points, CadRenderer renderer)
    {
        List<NodeBase5> segments = new List<NodeBase5>();
        for (int i = 0; i < points.Count - 1; i += 2)
        {
            PathGeometry3 path = new PathGeometry3();
            segments.Add(path);
            Vector3D2 start = TransformPoint(points[i], rotation, projection, renderer.GetRasterizationQuality());
            Vector3D2 end = TransformPoint(points[i + 1], rotation, projection, renderer.GetRasterizationQuality());
            path.AddLine(start, end);
            renderer.GetCancellationToken().ThrowIfCancellationRequested();
        }

        return segments.ToArray();
    }

    /// <summary>
    /// Draws a whole row of dashes as one line stroked with a dash pattern on the pen, instead of
    /// one path per dash. Scaling is detected by comparing the first pair's projected length with
    /// its rotated-only length.
    /// </summary>
    private ShapeGroup BuildDashedLine(Transform2 rotation, List<Vector3D2> points, TransformEntry context, Matrix4 projection, double[] dashLengths, RasterizationQualityValue quality)
    {
        ShapeGroup group = new ShapeGroup();
        group.SetPen(DashPatternHelper.CreatePenForLine(context));
        PathGeometry3 path = new PathGeometry3();
        group.AddChild(path);

        bool isScaled = false;
        float projectedLength = 0f;

        if (points.Count > 1)
        {
            Vector3D2 first = TransformPoint(points[0], rotation, projection, quality);
            Vector3D2 second = TransformPoint(points[1], rotation, projection, quality);
            projectedLength = (float)Point3D.Distance(new Point3D(first), new Point3D(second));

            Vector3D2 rawFirst = TransformPoint(points[0], rotation, null, quality);
            Vector3D2 rawSecond = TransformPoint(points[1], rotation, null, quality);
            if (Math.Abs((float)Point3D.Distance(new Point3D(rawFirst), new Point3D(rawSecond)) - projectedLength) > Tolerance)
            {
                isScaled = true;
            }
        }

        // dashLengths needs at least two entries; BuildDashedFill always allocates at least two.
        float dash = (float)dashLengths[0];
        float gap = (float)dashLengths[1];

        if (isScaled)
        {
            // Find the projected lengths of the dash and the gap
            bool dashFound = false;
            bool gapFound = false;
            // Takes the projected length of the first point pair whose rotated-only length matches
            // the dash, and of the first that matches the gap, and stops once both are found.
            for (int i = 0; i < points.Count - 1; i++)
            {
                Vector3D2 start = TransformPoint(points[i], rotation, projection, quality);
                Vector3D2 end = TransformPoint(points[i + 1], rotation, projection, quality);
                Vector3D2 rawStart = TransformPoint(points[i], rotation, null, quality);
                Vector3D2 rawEnd = TransformPoint(points[i + 1], rotation, null, quality);
                double projected = Point3D.Distance(new Point3D(start), new Point3D(end));
                double raw = Point3D.Distance(new Point3D(rawStart), new Point3D(rawEnd));

                if (Math.Abs(raw - dash) < Tolerance && !dashFound)
                {
                    dash = (float)projected;
                    dashFound = true;
                }

                if (Math.Abs(raw - gap) < Tolerance && !gapFound)
                {
                    gap = (float)projected;
                    gapFound = true;
                }

                if (dashFound && gapFound)
                {
                    break;
                }
            }
        }

        // A dash pattern is set only when there are more than two points, that is, more than one
        // dash.
        if (points.Count > 2)
        {
            if (group.GetPen().GetStartCap() == LineCap3.Round || group.GetPen().GetEndCap() == LineCap3.Round)
            {
                float[] pattern = new float[] { dash, gap };
                float width = Math.Max(group.GetPen().GetWidth(), 1f);
                for (int i = 0; i < pattern.Length; i++)
                {
                    // With round caps, the dash pattern is set in units of pen width. Dashes are
                    // shortened and gaps lengthened by one width, so the caps do not grow into the
                    // gaps. Example: a dash of 4 and a gap of 2 with width 2 give {1, 2}.
                    pattern[i] = pattern[i] / width + (i % 2 != 0 ? 1 : -1);
                }

                group.GetPen().SetDashPattern(pattern);
            }
            else
            {
                group.GetPen().SetDashPattern(new float[] { dash, gap });
            }
        }

        if (dash > 0f)
        {
            Vector3D2 start = new Vector3D2(points[0].GetX(), points[0].GetY());
            // Sorting reorders the caller's list by X and then Y. The original first point is
            // saved beforehand to choose the drawing direction.
            points.Sort(CompareByXThenY);

            if (Math.Abs(points[0].GetX() - points[1].GetX()) < Tolerance)
            {
                // On a vertical row the line runs from whichever sorted end lies nearer the
                // original first point. The dash offset is the dash minus that end pair's
                // projected length, which sets the pattern's phase at the start.
                if (Math.Abs(start.GetY() - points[0].GetY()) > Math.Abs(start.GetY() - points[points.Count - 1].GetY()))
                {
                    path.AddLine(TransformPoint(points[points.Count - 1], rotation, projection, quality), TransformPoint(points[0], rotation, projection, quality));
                    Vector3D2 last = TransformPoint(points[points.Count - 1], rotation, projection, quality);
                    Vector3D2 beforeLast = TransformPoint(points[points.Count - 2], rotation, projection, quality);
                    projectedLength = (float)Point3D.Distance(new Point3D(last), new Point3D(beforeLast));
                    group.GetPen().SetDashOffset(dash - projectedLength);
                }
                else
                {
                    path.AddLine(TransformPoint(points[0], rotation, projection, quality), TransformPoint(points[points.Count - 1], rotation, projection, quality));
                    Vector3D2 first = TransformPoint(points[0], rotation, projection, quality);
                    Vector3D2 second = TransformPoint(points[1], rotation, projection, quality);
                    projectedLength = (float)Point3D.Distance(new Point3D(first), new Point3D(second));
                    group.GetPen().SetDashOffset(dash - projectedLength);
                }
            }
            else
            {
                // Otherwise the line always runs from the smallest X to the largest. The offset
                // uses the first pair's projected length measured before sorting.
                path.AddLine(TransformPoint(points[0], rotation, projection, quality), TransformPoint(points[points.Count - 1], rotation, projection, quality));
                group.GetPen().SetDashOffset(dash - projectedLength);
            }
        }

        return group;
    }

    /// <summary>
    /// Builds the line fill for one pattern definition. Negative lengths are gaps, and a leading
    /// gap moves to the end and becomes the start offset. A sweep then runs from the base point
    /// and, if needed, back the other way. DashLengths must not be empty, or index 0 throws.
    /// </summary>
    internal ShapeGroup BuildDashedFill(double angle, TransformEntry context, CadHatchPatternData pattern, Vector3D2 center, double scale, Matrix4 projection, List<Vector3D2> points, bool useLinePattern, CadRenderer renderer, bool stopOnFirst, Cad2DPoint basePoint)
    {
        double relativeAngle = angle - pattern.LineAngle;
        double[] dashes = new double[Math.Max(2, pattern.DashLengths.Count)];
        double patternLength = 0d;
        double leadingGap = 0d;
        int shift = 0;

        // For example, [-0.2,0.5,-0.3] gives a leading gap of 0.2 and dashes [0.5,0.3,0.2] with
        // length 1.0. The merge step below then folds them to [0.5,0.5].
        if (pattern.DashLengths[0] < 0d)
        {
            leadingGap = -pattern.DashLengths[0];
            shift = 1;
            dashes[pattern.DashLengths.Count - 1] = leadingGap;
            patternLength = leadingGap;
        }

        for (int i = 0; i < pattern.DashLengths.Count - shift; i++)
        {
            dashes[i] = Math.Abs(pattern.DashLengths[i + shift]);
            patternLength += dashes[i];
        }

        // With 3 or 5 entries and a leading gap, the moved gap is merged into the gap before it,
        // keeping the array as dash/gap pairs.
        if (pattern.DashLengths[0] < 0d &&
            (pattern.DashLengthCount == 3 || pattern.DashLengthCount == 5))
        {
            dashes[pattern.DashLengthCount - 2] += dashes[pattern.DashLengthCount - 1];
            Array.Resize(ref dashes, pattern.DashLengthCount - 1);
        }

        // LineOffset rotated into line space; its Y is the spacing between lines, kept at least
        // Tolerance in size with its sign, so a zero offset still advances the sweep.
        Vector3D2 step = PointQuantizer2.Rotate(new Vector3D2(pattern.LineOffset.X, pattern.LineOffset.Y), relativeAngle, new Vector3D2(0d, 0d), true);
        double stepLength = step.GetY();
        bool isNegative = stepLength < 0d;
        stepLength = Math.Max(Math.Abs(stepLength), Tolerance);
        if (isNegative)
        {
            stepLength = -stepLength;
        }

        // At relative angles of -90 and -270 degrees the raw Y or X component is used instead,
        // without the minimum-size clamp.
        if (Math.Abs(relativeAngle + 90d) < Tolerance)
        {
            stepLength = step.GetY();
        }

        if (Math.Abs(relativeAngle + 270d) < Tolerance)
        {
            stepLength = step.GetX();
        }

        Vector3D2 rotatedBase = new Vector3D2(basePoint.X, basePoint.Y);
        if (dashes.Length != 0)
        {
            rotatedBase = PointQuantizer2.Rotate(rotatedBase, relativeAngle, center, true);
        }

        Vector3D2 origin = new Vector3D2(rotatedBase.GetX(), rotatedBase.GetY());
        // iterations caps the lines per direction at the truncated scale. spacing is how far
        // ScanLines extends each line past both ends.
        int iterations = (int)scale;
        double spacing = scale * patternLength;

        ShapeGroup group = new ShapeGroup(DashPatternHelper.CreatePenForLine(context));
        Transform2 rotation = new Transform2();
        rotation.SetRotation(-relativeAngle, center);

        Vector3D2 min, max;
        // The loop is rotated into line space and closed; its X range bounds each scan line.
        List<Vector3D2> projectedLoop = ProjectLoop(points, relativeAngle, center, true, out min, out max);

        ScanParameters parameters = new ScanParameters();
        parameters.SetContext(context);
        parameters.SetPoints(projectedLoop);
        parameters.SetAngle(angle);
        parameters.SetOriginX(min.GetX());
        parameters.SetOriginY(basePoint.Y);
        parameters.SetMaxX(max.GetX());
        parameters.SetOrigin(origin);
        parameters.SetSpacing(spacing);
        parameters.SetDashLengths(dashes);
        parameters.SetOffset(leadingGap);
        parameters.SetTransform(rotation);
        parameters.SetProjection(projection);
        parameters.SetStep(step);
        parameters.SetStepLength(stepLength);
        parameters.SetIterations(iterations);
        parameters.SetDirection(1);
        parameters.SetIsClosed(useLinePattern);
        parameters.SetProgress(renderer);

        bool reachedEnd;
        group.AddChildren(ScanLines(parameters, stopOnFirst, out reachedEnd));

        if (reachedEnd)
        {
            // Continue in the opposite direction
            origin = new Vector3D2(rotatedBase.GetX() - step.GetX(), rotatedBase.GetY() - step.GetY());
            // The backward sweep starts one step behind the base point, so the line at the base
            // point is not drawn twice.
            parameters.SetOriginY(parameters.GetOriginY() - stepLength);
            parameters.SetOrigin(origin);
            parameters.SetDirection(-1);
            group.AddChildren(ScanLines(parameters, stopOnFirst, out reachedEnd));
        }

        return group;
    }

    private NodeBase5[] ScanLines(ScanParameters parameters, bool stopOnFirst, out bool reachedEnd)
    {
        bool hadCrossings = false;
        List<NodeBase5> nodes = new List<NodeBase5>();

        double radians = GeometryMath.DegreesToRadians(parameters.GetAngle());
        double sin = Math.Sin(radians);
        double cos = Math.Cos(radians);

        int scaleFactor = GetScaleFactor(parameters.GetAngle());
        double patternLength = SumValues(parameters.GetDashLengths());

        double sumX = 0d;
        double sumY = 0d;
        // The callback sums coordinates for the centroid. The closing point repeats the first, so
        // that point counts twice.
        KeyValuePair<double[], double[]> coordinates = SplitCoordinates(parameters.GetPoints(), (x, y) =>
        {
            sumX += x;
            sumY += y;
        });
        double[] xs = coordinates.Key;
        double[] ys = coordinates.Value;
        double centerX = sumX / xs.Length;
        double centerY = sumY / ys.Length;

        double originX = parameters.GetOrigin().GetX();
        double originY = parameters.GetOrigin().GetY();
        double firstDistance = 0d;
        int direction = parameters.GetDirection();
        int firstLineAfterHit = int.MaxValue;

        int line = 0;
        for (; line < parameters.GetIterations(); line++)
        {
            // Both ends are rotated from (OriginX..MaxX, OriginY) about the moving origin. The end
            // is then shifted by the same amount that puts the start on the origin.
            Vector3D2 start = PointQuantizer2.Rotate(parameters.GetOriginX(), parameters.GetOriginY(), sin, cos, originX, originY);
            Vector3D2 end = PointQuantizer2.Rotate(parameters.GetMaxX(), parameters.GetOriginY(), sin, cos, originX, originY);
            end.SetX(end.GetX() + (originX - start.GetX()));
            end.SetY(end.GetY() + (originY - start.GetY()));
            // A negative distance moves away from the target, so the start is pulled back by
            // spacing and the end pushed out by spacing times the scale factor.
            start = OffsetPoint(originX, originY, end.GetX(), end.GetY(), -parameters.GetSpacing());
            end = OffsetPoint(end.GetX(), end.GetY(), start.GetX(), start.GetY(), -parameters.GetSpacing() * scaleFactor);

            if (line == 0)
            {
                firstDistance = GeometryMath.SignedDistanceToLine(centerX, centerY, start.GetX(), start.GetY(), end.GetX(), end.GetY());
            }
            else if (line == 1)
            {
                double distance = GeometryMath.SignedDistanceToLine(centerX, centerY, start.GetX(), start.GetY(), end.GetX(), end.GetY());
                if (Math.Abs(distance) > Math.Abs(firstDistance) && !hadCrossings && Math.Sign(distance) == Math.Sign(firstDistance))
                {
                    reachedEnd = true;
                    return nodes.ToArray();
                }
            }

            List<Vector3D2> crossings = IntersectSegments(xs, ys, start.GetX(), start.GetY(), end.GetX(), end.GetY(), parameters.GetProgress().GetCancellationToken());

            if (hadCrossings)
            {
                firstLineAfterHit = Math.Min(firstLineAfterHit, line);
                if (crossings.Count == 0)
                {
                    break;
                }
            }

            hadCrossings = AddDashes(parameters, crossings, start, end, nodes, patternLength);

            // The origin moves one step in the sweep direction, and OriginY moves by stepLength so
            // the next line's unrotated Y follows.
            originX += direction * parameters.GetStep().GetX();
            originY += direction * parameters.GetStep().GetY();
            parameters.SetOriginY(parameters.GetOriginY() + direction * parameters.GetStepLength());

            if (stopOnFirst && nodes.Count > 0)
            {
                reachedEnd = false;
                return nodes.ToArray();
            }

            ThrowIfCancelled(parameters.GetProgress());
        }

        // The opposite sweep is worth running when the very first line already crossed the loop or
        // the cap was reached.
        reachedEnd = firstLineAfterHit == 1 || line == parameters.GetIterations();
        return nodes.ToArray();
    }

    /// <summary>
    /// Crossings sorted by X are used in pairs as entry and exit of the loop, so an odd last
    /// crossing is ignored. Dashes start from the line start moved by the leading gap.
    /// </summary>
    private bool AddDashes(ScanParameters parameters, List<Vector3D2> crossings, Vector3D2 start, Vector3D2 end, List<NodeBase5> nodes, double patternLength)
    {
        bool hasCrossings = false;
        if (crossings.Count > 0)
        {
            hasCrossings = true;
            Vector3D2 dashOrigin = OffsetPoint(start.GetX(), start.GetY(), end.GetX(), end.GetY(), parameters.GetOffset());
            for (int i = 0; i < crossings.Count - 1; i += 2)
            {
                nodes.AddRange(EnumerateDashes(parameters, parameters.GetIsClosed(), start, end, crossings[i], crossings[i + 1], patternLength, dashOrigin));
                ThrowIfCancelled(parameters.GetProgress());
            }
        }

        return hasCrossings;
    }

    /// <summary>
    /// Lazy iterator that builds dashes for one entry/exit span. Line-pattern fills off the native
    /// backend yield one pen-dashed group; all others yield one path per dash.
    /// </summary>
    private IEnumerable<NodeBase5> EnumerateDashes(ScanParameters parameters, bool useLinePattern, Vector3D2 startPoint, Vector3D2 endPoint, Vector3D2 firstCorner, Vector3D2 secondCorner, double patternLength, Vector3D2 stepOrigin)
    {
        List<Vector3D2> dashPoints = GenerateHatchLines(startPoint, endPoint, firstCorner, secondCorner, parameters.GetDashLengths(), patternLength, parameters.GetOffset(), stepOrigin, parameters.GetProgress().GetCancellationToken());
        if (dashPoints.Count <= 0)
        {
            yield break;
        }

        if (useLinePattern && parameters.GetProgress().renderBackend != FillMode.Native)
        {
            yield return BuildDashedLine(parameters.GetTransform(), dashPoints, parameters.GetContext(), parameters.GetProjection(), parameters.GetDashLengths(), parameters.GetProgress().GetRasterizationQuality());
            yield break;
        }

        foreach (NodeBase5 segment in BuildSegments(parameters.GetTransform(), parameters.GetProjection(), dashPoints, parameters.GetProgress()))
        {
            yield return segment;
        }
    }

    /// <summary>
    /// Splits points into X and Y arrays and calls the callback for each point in order.
    /// </summary>
    internal static KeyValuePair<double[], double[]> SplitCoordinates(List<Vector3D2> points, PairCallback<double, double> callback)
    {
        double[] xs = new double[points.Count];
        double[] ys = new double[points.Count];
        for (int i = 0; i < points.Count; i++)
        {
            xs[i] = points[i].GetX();
            ys[i] = points[i].GetY();
            callback(xs[i], ys[i]);
        }

        return new KeyValuePair<double[], double[]>(xs, ys);
    }

    internal static void ThrowIfCancelled(CadRenderer renderer)
    {
        renderer.GetCancellationToken().ThrowIfCancellationRequested();
    }

    internal static double SumValues(double[] values)
    {
        double sum = 0d;
        foreach (double value in values)
        {
            sum += value;
        }

        return sum;
    }

    /// <summary>
    /// Returns 1 for every angle, so the far end of a scan line extends by the same spacing as the
    /// start.
    /// </summary>
    internal static int GetScaleFactor(double angle)
    {
        return 1;
    }

    /// <summary>
    /// Rotates and then optionally projects; a null projection gives rotated-only coordinates,
    /// which BuildDashedLine uses as raw lengths. Z is cleared in both cases.
    /// </summary>
    internal static Vector3D2 TransformPoint(Vector3D2 point, Transform2 rotation, Matrix4 projection, RasterizationQualityValue quality)
    {
        Vector3D2 result = rotation.Apply(point);
        result = projection == null ? result : EntityRendererBase.ProjectPoint(result, projection, quality);
        result.SetZ(0d);
        return result;
    }

    /// <summary>
    /// Returns a flat list of point pairs, each a dash clipped to the span between the two corners.
    /// A backward phase from cursor covers the leading offset, and a forward phase covers the line.
    /// </summary>
    internal static List<Vector3D2> GenerateHatchLines(Vector3D2 lineStart, Vector3D2 lineEnd, Vector3D2 firstCorner, Vector3D2 secondCorner, double[] dashLengths, double patternLength, double offset, Vector3D2 cursor, CancellationToken token)
    {
        List<Vector3D2> result = new List<Vector3D2>();

        // Dashes before the line start, walking backwards
        double position = offset;
        bool done = false;
        // Runs only for a positive offset. Each pass steps back by gap then dash, taken from the
        // end of the array, and moves cursor, which changes the caller's vector.
        while (position > 0d && !done)
        {
            for (int i = dashLengths.Length - 1; i > 0; i -= 2)
            {
                Vector3D2 gapStart = OffsetPoint(cursor.GetX(), cursor.GetY(), lineStart.GetX(), lineStart.GetY(), -dashLengths[i]);
                Vector3D2 dashStart = OffsetPoint(gapStart.GetX(), gapStart.GetY(), lineStart.GetX(), lineStart.GetY(), -dashLengths[i - 1]);
                position -= dashLengths[i] + dashLengths[i - 1];
                cursor.SetX(dashStart.GetX());
                cursor.SetY(dashStart.GetY());

                if (ClipDash(firstCorner, secondCorner, gapStart, dashStart, ref result))
                {
                    done = true;
                    break;
                }

                token.ThrowIfCancellationRequested();
            }
        }

        // Dashes along the line
        position = offset;
        double toFirst = GeometryMath.Distance(lineStart, firstCorner);
        double toSecond = GeometryMath.Distance(lineStart, secondCorner);
        // Whole pattern periods up to the nearer corner are skipped at once. For example, a corner
        // 10.3 away with a pattern length of 1 starts at offset plus 10.
        position += (int)(Math.Min(toFirst, toSecond) / patternLength) * patternLength;
        done = false;
        double lineLength = GeometryMath.Distance(lineStart, lineEnd);
        // Each dash starts at position and runs dashLengths[i] toward lineEnd; position then also
        // skips the following gap.
        while (position < lineLength && !done)
        {
            for (int i = 0; i < dashLengths.Length - 1; i += 2)
            {
                Vector3D2 dashStart = OffsetPoint(lineStart.GetX(), lineStart.GetY(), lineEnd.GetX(), lineEnd.GetY(), position);
                Vector3D2 dashEnd = OffsetPoint(dashStart.GetX(), dashStart.GetY(), lineEnd.GetX(), lineEnd.GetY(), dashLengths[i]);
                position += dashLengths[i] + dashLengths[i + 1];

                if (ClipDash(firstCorner, secondCorner, dashStart, dashEnd, ref result))
                {
                    done = true;
                    break;
                }

                token.ThrowIfCancellationRequested();
            }
        }

        return result;
    }

    /// <summary>
    /// Clips a dash to the span: the whole span if the dash covers it, the whole dash if the span
    /// covers it, or the overlapping part at either span end. Returns true when the span is
    /// covered, or when this dash added nothing after earlier output, which means the dashes have
    /// passed the span.
    /// </summary>
    private static bool ClipDash(Vector3D2 segmentStart, Vector3D2 segmentEnd, Vector3D2 dashStart, Vector3D2 dashEnd, ref List<Vector3D2> result)
    {
        bool startOnDash = IsPointOnSegment(dashStart, dashEnd, segmentStart);
        bool endOnDash = IsPointOnSegment(dashStart, dashEnd, segmentEnd);
        if (startOnDash && endOnDash)
        {
            result.Add(segmentStart);
            result.Add(segmentEnd);
            return true;
        }

        int count = result.Count;
        bool dashStartOnSegment = IsPointOnSegment(segmentStart, segmentEnd, dashStart);
        bool dashEndOnSegment = IsPointOnSegment(segmentStart, segmentEnd, dashEnd);

        if (dashStartOnSegment && dashEndOnSegment)
        {
            result.Add(dashStart);
            result.Add(dashEnd);
        }
        else if (endOnDash)
        {
            if (dashStartOnSegment)
            {
                result.Add(dashStart);
                result.Add(segmentEnd);
            }

            if (dashEndOnSegment)
            {
                result.Add(dashEnd);
                result.Add(segmentEnd);
            }
        }
        else if (startOnDash)
        {
            if (dashStartOnSegment)
            {
                result.Add(dashStart);
                result.Add(segmentStart);
            }

            if (dashEndOnSegment)
            {
                result.Add(dashEnd);
                result.Add(segmentStart);
            }
        }

        // For example, once dashes have been added and the next dash lies beyond the span, the
        // count is unchanged and generation stops.
        return count == result.Count && result.Count > 0;
    }

    /// <summary>
    /// Moves distance along the unit direction from the first point toward the second, and a
    /// negative distance moves away. For example, from (0,0) toward (3,4) with distance 10 gives
    /// (6,8). Coincident points return the start unchanged.
    /// </summary>
    internal static Vector3D2 OffsetPoint(double fromX, double fromY, double toX, double toY, double distance)
    {
        double deltaX = toX - fromX;
        double deltaY = toY - fromY;
        double length = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
        if (length > 0d)
        {
            double unitX = deltaX / length;
            double unitY = deltaY / length;
            return new Vector3D2(fromX + unitX * distance, fromY + unitY * distance);
        }

        return new Vector3D2(fromX, fromY);
    }

    /// <summary>
    /// The test line is lowered by 1e-05 and compared strictly, so a vertex exactly at y counts for
    /// one edge only and horizontal edges never cross. Intersections are still computed on the line
    /// at y and returned sorted by X.
    /// </summary>
    internal static List<Vector3D2> FindHorizontalCrossings(List<Vector3D2> points, double y, double minX, double maxX, CancellationToken token)
    {
        List<Vector3D2> crossings = new List<Vector3D2>();
        double scanY = y - 1e-05;
        for (int i = 0; i < points.Count - 1; i++)
        {
            double low = Math.Min(points[i].GetY(), points[i + 1].GetY());
            double high = Math.Max(points[i].GetY(), points[i + 1].GetY());
            if (low < scanY && high > scanY)
            {
                Vector3D2 lineStart = new Vector3D2(minX, y);
                Vector3D2 lineEnd = new Vector3D2(maxX, y);
                crossings.Add(GeometryMath.IntersectLines(points[i], points[i + 1], lineStart, lineEnd));
            }

            token.ThrowIfCancellationRequested();
        }

        crossings.Sort(CompareByX);
        return crossings;
    }

    /// <summary>
    /// For each edge: skip it when the scan start lies exactly on the edge's line, or when both
    /// scan ends are on one side. A proper crossing is intersected; otherwise edge endpoints lying
    /// on the scan line are added once. Results are sorted by X for pairing.
    /// </summary>
    internal static List<Vector3D2> IntersectSegments(double[] xs, double[] ys, double x1, double y1, double x2, double y2, CancellationToken token)
    {
        List<Vector3D2> result = new List<Vector3D2>();
        for (int i = 0; i < xs.Length - 1; i++)
        {
            double startSide = GeometryMath.Orient(xs[i], ys[i], xs[i + 1], ys[i + 1], x1, y1);
            if (startSide == 0d)
            {
                continue;
            }

            double endSide = GeometryMath.Orient(xs[i], ys[i], xs[i + 1], ys[i + 1], x2, y2);
            if (startSide * endSide >= 0d)
            {
                continue;
            }

            double firstSide = GeometryMath.Orient(x1, y1, x2, y2, xs[i], ys[i]);
            double secondSide = GeometryMath.Orient(x1, y1, x2, y2, xs[i + 1], ys[i + 1]);
            if (firstSide * secondSide < 0d)
            {
                result.Add(GeometryMath.IntersectLines(xs[i], ys[i], xs[i + 1], ys[i + 1], x1, y1, x2, y2));
            }
            else
            {
                AddIfOnLine(ref result, firstSide, new Vector3D2(xs[i], ys[i]));
                AddIfOnLine(ref result, secondSide, new Vector3D2(xs[i + 1], ys[i + 1]));
            }

            token.ThrowIfCancellationRequested();
        }

        result.Sort(CompareByX);
        return result;
    }

    /// <summary>
    /// The 1e-05 threshold applies to the orientation value, not to a distance; Contains avoids
    /// adding the same vertex twice.
    /// </summary>
    private static void AddIfOnLine(ref List<Vector3D2> points, double side, Vector3D2 point)
    {
        if (Math.Abs(side) < 1e-05 && !points.Contains(point))
        {
            points.Add(point);
        }
    }

    /// <summary>
    /// Collinear within 0.5, non-degenerate, and inside the segment's range on its dominant axis,
    /// ends included. For example, (5,0.5) lies on (0,0)-(10,1) because X dominates and 0 ≤ 5 ≤ 10.
    /// </summary>
    internal static bool IsPointOnSegment(Vector3D2 start, Vector3D2 end, Vector3D2 point)
    {
        if (!GeometryMath.IsCollinear(start, end, point, 0.5))
        {
            return false;
        }

        double deltaX = end.GetX() - start.GetX();
        double deltaY = end.GetY() - start.GetY();
        if (Math.Abs(deltaX) < Tolerance && Math.Abs(deltaY) < Tolerance)
        {
            return false;
        }

        if (Math.Abs(deltaX) >= Math.Abs(deltaY))
        {
            return deltaX > 0d
                ? start.GetX() <= point.GetX() && point.GetX() <= end.GetX()
                : end.GetX() <= point.GetX() && point.GetX() <= start.GetX();
        }

        return deltaY > 0d
            ? start.GetY() <= point.GetY() && point.GetY() <= end.GetY()
            : end.GetY() <= point.GetY() && point.GetY() <= start.GetY();
    }

    /// <summary>
    /// Rotates every point about center and tracks the rotated bounds. With no points, min and max
    /// keep their float extremes. close repeats the first rotated point at the end.
    /// </summary>
    internal static List<Vector3D2> ProjectLoop(List<Vector3D2> points, double angle, Vector3D2 center, bool close, out Vector3D2 min, out Vector3D2 max)
    {
        List<Vector3D2> result = new List<Vector3D2>();
        double minX = float.MaxValue;
        double maxX = float.MinValue;
        double minY = float.MaxValue;
        double maxY = float.MinValue;

        double radians = GeometryMath.DegreesToRadians(angle);
        double sin = Math.Sin(radians);
        double cos = Math.Cos(radians);

        foreach (Vector3D2 point in points)
        {
            Vector3D2 rotated = PointQuantizer2.Rotate(point, sin, cos, center);
            result.Add(rotated);
            minX = Math.Min(minX, rotated.GetX());
            maxX = Math.Max(maxX, rotated.GetX());
            minY = Math.Min(minY, rotated.GetY());
            maxY = Math.Max(maxY, rotated.GetY());
        }

        min = new Vector3D2(minX, minY);
        max = new Vector3D2(maxX, maxY);

        if (close && result.Count > 0)
        {
            result.Add(result[0]);
        }

        return result;
    }

    /// <summary>
    /// Perpendicular distance from the cross-product formula; coincident line ends divide by zero.
    /// </summary>
    internal static double PointLineDistance(Vector3D2 lineStart, Vector3D2 lineEnd, Vector3D2 point)
    {
        double numerator = Math.Abs(
            (lineEnd.GetY() - lineStart.GetY()) * point.GetX()
            - (lineEnd.GetX() - lineStart.GetX()) * point.GetY()
            + lineEnd.GetX() * lineStart.GetY()
            - lineEnd.GetY() * lineStart.GetX());
        double length = Math.Sqrt(
            (lineStart.GetX() - lineEnd.GetX()) * (lineStart.GetX() - lineEnd.GetX())
            + (lineStart.GetY() - lineEnd.GetY()) * (lineStart.GetY() - lineEnd.GetY()));
        return numerator / length;
    }

    private static int CompareByX(Vector3D2 a, Vector3D2 b)
    {
        return a.GetX().CompareTo(b.GetX());
    }

    /// <summary>
    /// X values within Tolerance count as equal, and then Y decides the order.
    /// </summary>
    internal static int CompareByXThenY(Vector3D2 a, Vector3D2 b)
    {
        if (!(Math.Abs(a.GetX() - b.GetX()) < Tolerance))
        {
            return a.GetX().CompareTo(b.GetX());
        }

        return a.GetY().CompareTo(b.GetY());
    }

    /// <summary>
    /// Medium counts beyond 5000 on either axis as far, High beyond 100000; Low never does.
    /// </summary>
    private bool IsFarFromCenter(double deltaX, double deltaY, RasterizationQualityValue quality)
    {
        if (quality == RasterizationQualityValue.Medium && (Math.Abs(deltaX) > 5000d || Math.Abs(deltaY) > 5000d))
        {
            return true;
        }

        if (quality == RasterizationQualityValue.High && (Math.Abs(deltaX) > 100000d || Math.Abs(deltaY) > 100000d))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Gaps are stored as negative lengths, so magnitudes are summed to get the full period. For
    /// example, [0.5,-0.25] gives 0.75.
    /// </summary>
    internal static double SumAbsolute(List<double> values)
    {
        double sum = 0d;
        for (int i = 0; i < values.Count; i++)
        {
            sum += Math.Abs(values[i]);
        }

        return sum;
    }

    /// <summary>
    /// Mutable sweep state filled by BuildDashedFill. ScanLines advances OriginY in place, so the
    /// backward sweep continues from where the forward sweep left it after its own adjustments.
    /// </summary>
    internal sealed class ScanParameters
    {
        private TransformEntry context;
        private List<Vector3D2> points;
        private double angle;
        /// <summary>
        /// Unrotated X where each scan line starts, the loop's minimum X in line space.
        /// </summary>
        private double originX;
        /// <summary>
        /// Unrotated Y of the current scan line, advanced by stepLength per line.
        /// </summary>
        private double originY;
        private double maxX;
        /// <summary>
        /// Rotated anchor that each scan line is shifted onto.
        /// </summary>
        private Vector3D2 origin;
        private double spacing;
        private double[] dashLengths;
        private double offset;
        private Transform2 transform;
        private Matrix4 projection;
        /// <summary>
        /// Per-line step vector added to the origin coordinates in ScanLines.
        /// </summary>
        private Vector3D2 step;
        private double stepLength;
        private int iterations;
        /// <summary>
        /// 1 for the forward sweep, -1 for the backward one.
        /// </summary>
        private int direction;
        private bool isClosed;
        /// <summary>
        /// Renderer used for cancellation, backend and rasterization quality.
        /// </summary>
        private CadRenderer progress;

        public TransformEntry GetContext()
        {
            return context;
        }

        public void SetContext(TransformEntry value)
        {
            context = value;
        }

        public List<Vector3D2> GetPoints()
        {
            return points;
        }

        public void SetPoints(List<Vector3D2> value)
        {
            points = value;
        }

        public double GetAngle()
        {
            return angle;
        }

        public void SetAngle(double value)
        {
            angle = value;
        }

        public double GetOriginX()
        {
            return originX;
        }

        public void SetOriginX(double value)
        {
            originX = value;
        }

        public double GetOriginY()
        {
            return originY;
        }

        public void SetOriginY(double value)
        {
            originY = value;
        }

        public double GetMaxX()
        {
            return maxX;
        }

        public void SetMaxX(double value)
        {
            maxX = value;
        }

        public Vector3D2 GetOrigin()
        {
            return origin;
        }

        public void SetOrigin(Vector3D2 value)
        {
            origin = value;
        }

        public double GetSpacing()
        {
            return spacing;
        }

        public void SetSpacing(double value)
        {
            spacing = value;
        }

        public double[] GetDashLengths()
        {
            return dashLengths;
        }

        public void SetDashLengths(double[] value)
        {
            dashLengths = value;
        }

        public double GetOffset()
        {
            return offset;
        }

        public void SetOffset(double value)
        {
            offset = value;
        }

        public Transform2 GetTransform()
        {
            return transform;
        }

        public void SetTransform(Transform2 value)
        {
            transform = value;
        }

        public Matrix4 GetProjection()
        {
            return projection;
        }

        public void SetProjection(Matrix4 value)
        {
            projection = value;
        }

        public Vector3D2 GetStep()
        {
            return step;
        }

        public void SetStep(Vector3D2 value)
        {
            step = value;
        }

        public double GetStepLength()
        {
            return stepLength;
        }

        public void SetStepLength(double value)
        {
            stepLength = value;
        }

        public int GetIterations()
        {
            return iterations;
        }

        public void SetIterations(int value)
        {
            iterations = value;
        }

        public int GetDirection()
        {
            return direction;
        }

        public void SetDirection(int value)
        {
            direction = value;
        }

        public bool GetIsClosed()
        {
            return isClosed;
        }

        public void SetIsClosed(bool value)
        {
            isClosed = value;
        }

        public CadRenderer GetProgress()
        {
            return progress;
        }

        public void SetProgress(CadRenderer value)
        {
            progress = value;
        }
    }
}
