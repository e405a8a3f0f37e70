/*
 * Turns a CAD hatch entity into page output: boundary outlines filled with a colour, a brush or a
 * pattern, plus pattern line figures clipped to the boundary. ConvertEntity hands the hatch to
 * BuildHatchResults. That method gets boundary loops from BuildBoundaryLoops, which converts each
 * boundary path's edges through registered converters, joins the pieces end to end and attaches
 * seed-matched hole loops to an outer loop. BuildPatternLines may move each pattern definition's
 * base point towards the boundary centre, then runs one thread per definition and joins them all
 * before it collects their figures. BuildDashedLines and the helpers after it rotate the boundary,
 * scan parallel rows across it, find where each row crosses the polygon and cut the inside spans
 * into dashes. Cancellation is checked throughout with the token that rasterizer.cagt() returns.
 */
using ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;
using ZenviNor.ImageOptions;
using System;
using System.Collections.Generic;
using System.Threading;

#pragma warning disable 169, 1591

/// <summary>
/// No method here keeps state between calls. The only value shared across steps is the origin-shift
/// flag, which is passed by reference between the pattern calls made for one hatch.
/// </summary>
internal sealed class HatchEntityConverter : CadEntityConverter
{
    public HatchEntityConverter() : base() { }

    public override CadEntityTypeName EntityTypeName()
    {
        return CadEntityTypeName.HATCH;
    }

    /// <summary>
    /// The entity is cast straight to CadHatch, so passing any other entity type throws
    /// InvalidCastException. The matrix from __ned8ac0aa937d563095e43a4e is used only for outlines
    /// and pattern lines. The boundary geometry is built inside with its own extrusion transform. A
    /// null array from BuildHatchResults becomes a null result; any other array is wrapped in a
    /// PageContent.
    /// </summary>
    public override ExportResult ConvertEntity(CadBaseEntity entity, EldeTixRasterizer rasterizer, EntityRenderInfo renderInfo)
    {
        PageContent content = new PageContent();
        ExportResult[] results = BuildHatchResults((CadHatch)entity, rasterizer, renderInfo, rasterizer.__ned8ac0aa937d563095e43a4e());
        if (results == null)
        {
            return null;
        }
        content.aoyn(results);
        return content;
    }

    /// <summary>
    /// Every loop of every boundary, holes included, is flattened into one list. Dictionary order
    /// is kept and nothing separates one loop from the next, so callers receive a point sequence
    /// rather than distinct rings. Here the loops are built with the rasterizer's page matrix,
    /// whereas BuildHatchResults builds them with the extrusion transform.
    /// </summary>
    public override List<PagePoint> GetHatchPoints(CadBaseEntity entity, EldeTixRasterizer rasterizer)
    {
        Dictionary<int, List<List<PagePoint>>> loops = BuildBoundaryLoops((CadHatch)entity, rasterizer, rasterizer.__ned8ac0aa937d563095e43a4e());
        List<PagePoint> points = new List<PagePoint>();
        foreach (var loop in loops)
        {
            for (int x = 0, count = loop.Value.Count; x < count; x++)
            {
                List<PagePoint> part = loop.Value[x];
                points.AddRange(part);
            }
        }
        return points;
    }

    /// <summary>
    /// The work is delegated to HatchEntityExporter, using a matrix that EntityTransforms.aovz
    /// builds from the options with the flags true, true, false. The exporter's list is returned
    /// unchanged.
    /// </summary>
    public override List<PagePoint[]> __nbecc43dbfcbe9a5dc6c22a58(CadBaseEntity entity, CadExportOptions options)
    {
        CadHatch hatch = (CadHatch)entity;
        TransformationMatrix matrix = EntityTransforms.aovz(options, true, true, false);

        HatchEntityExporter exporter = new HatchEntityExporter();
        List<PagePoint[]> result = exporter.eags(hatch, options, matrix);

        return result;
    }

    /// <summary>
    /// Each entry of the boundary dictionary is one outer loop with its holes. If the hatch draws
    /// patterns, each entry may get a filled outline batch followed by its pattern line figures.
    /// Otherwise one batch with a pattern brush or a fallback brush covers the outlines of every
    /// boundary, and the loop stops there. The results keep boundary order.
    /// </summary>
    private ExportResult[] BuildHatchResults(CadHatch entity, EldeTixRasterizer rasterizer, EntityRenderInfo renderInfo, TransformationMatrix matrix)
    {
        List<List<PagePoint>> loops;

        // When cagr() returns null, the null-conditional yields null and the coalesce falls back
        // to Low, which in turn makes skipPattern true.
        RasterizationQualityValue quality = rasterizer.cagr()?.Quality.Hatch ?? RasterizationQualityValue.Low;
        // && binds tighter than ||. Patterns are skipped at Low quality, and for one named pattern
        // at any quality below High. For example, that pattern at Medium is skipped, while at High
        // it is drawn.
        bool skipPattern = quality == RasterizationQualityValue.Low || entity.PatternName == StringTable.vpv(1544449704) && quality != RasterizationQualityValue.High;
        List<ExportResult> results = new List<ExportResult>();

        // This flag is passed by reference into every BuildPatternLines call for this hatch. Once
        // one call shifts pattern origins, all later calls shift them too.
        bool shiftOrigins = false;

        // Boundary points are built with a Y flip combined with the extrusion-direction transform.
        // The page matrix is applied only later, when outlines and pattern lines are produced.
        TransformationMatrix extrusion = TransformationMatrix.Scale(1, -1, 1) * EntityTransforms.aowh(entity.ExtrusionDirection);

        Dictionary<int, List<List<PagePoint>>> boundaries = BuildBoundaryLoops(entity, rasterizer, extrusion);

        // With SolidFillFlag equal to 1, the entity colour from renderInfo.bpks() is used.
        // Otherwise GetHatchColor supplies the colour, and it returns rasterizer.cagv() when no
        // usable colour xdata is found.
        ExportContext fillColor = entity.SolidFillFlag == 1 ? renderInfo.bpks() : GetHatchColor(entity, rasterizer);

        foreach (var boundary in boundaries)
        {
            BatchBuilder batch = new BatchBuilder();
            loops = boundary.Value;

            if (loops.Count > 0)
            {
                // This test depends only on the entity, never on the boundary. It therefore picks
                // the same branch for every boundary of one hatch.
                bool drawPattern = (IsPredefinedPattern(entity.PatternName) || entity.HatchPatternType == 0 || entity.HatchPatternType == 2) && !skipPattern;
                if (drawPattern)
                {
                    // When the fill colour equals rasterizer.cagv(), no filled outline batch is
                    // added, and only pattern lines are emitted for this boundary.
                    if (fillColor != rasterizer.cagv())
                    {
                        batch.__n1a551578b30618c8ebecd83a(new SolidColorOverride(fillColor));
                        batch.aoyn(BuildOutlines(loops, matrix, rasterizer.cags()));
                        results.Add(batch);
                    }
                    // The outer loop and its holes are joined into one polygon, and the outer
                    // loop's first point is inserted before each later loop. Example: loops
                    // [a,b,c] and [h,i,j] give [a,b,c,a,h,i,j].
                    List<PagePoint> combined = new List<PagePoint>();
                    for (int x = 0; x < loops.Count; x++)
                    {
                        if (x > 0)
                        {
                            combined.Add(loops[0][0]);
                        }
                        combined.AddRange(loops[x]);
                    }
                    // With stopAtFirst false, the figures of every pattern definition are gathered
                    // for this boundary.
                    var patternLines = BuildPatternLines(entity, renderInfo, combined, quality, matrix, rasterizer, false, ref shiftOrigins);
                    if (patternLines != null)
                    {
                        results.AddRange(patternLines);
                    }
                }
                else
                {
                    List<PagePoint> allPoints = new List<PagePoint>();
                    foreach (var part in loops)
                    {
                        allPoints.AddRange(part);
                    }
                    // These lines are used only to choose between the pattern brush and the
                    // fallback brush; the figures themselves are never added to the results. They
                    // are not computed at all when patterns are skipped.
                    var patternLines = skipPattern ? null : BuildPatternLines(entity, renderInfo, allPoints, quality, matrix, rasterizer, true, ref shiftOrigins);
                    // The pattern brush is used when there are pattern lines, or when the hatch
                    // has no pattern definitions at all, provided patterns are not skipped.
                    // Otherwise a bhf brush with jkl.Percent50 and the entity and fill colours is
                    // used.
                    bool usePattern = ((patternLines != null && patternLines.Count > 0) || entity.NumberOfPatternDefinitions == 0) && !skipPattern;
                    if (usePattern)
                    {
                        batch.__n1a551578b30618c8ebecd83a(boi.ahin(entity.PatternName, entity.HatchAngle, renderInfo.bpks(), fillColor, entity.SolidFillFlag == 1));
                    }
                    else
                    {
                        bhf brush = new bhf(jkl.Percent50, renderInfo.bpks(), fillColor);
                        batch.__n1a551578b30618c8ebecd83a(brush);
                    }
                    // The outlines of every boundary go into this one batch. Because this branch
                    // would be taken for every boundary, the break below stops the loop after the
                    // first non-empty boundary and avoids repeating the batch.
                    List<List<PagePoint>> allLoops = new List<List<PagePoint>>();
                    foreach (var item in boundaries)
                    {
                        allLoops.AddRange(item.Value);
                    }
                    batch.aoyn(BuildOutlines(allLoops, matrix, rasterizer.cags()));

                    results.Add(batch);
                    break;
                }
            }
            rasterizer.cagt();
            // Throws OperationCanceledException between boundaries once the token from cagt() is
            // cancelled.
            rasterizer.cagt().ThrowIfCancellationRequested();
        }
        return results.ToArray();
    }

    /// <summary>
    /// Returns a map from key to loops: the first loop under a key is an outer ring, and any later
    /// loops are holes. In separate mode each usable path becomes its own loop, keyed by its path
    /// index. In chained mode every edge of every usable path is stitched into the single loop
    /// under key 0. Afterwards, when HatchStyle is not 2, paths whose type has bit 16 set are
    /// attached as holes or added as new loops.
    /// </summary>
    internal static Dictionary<int, List<List<PagePoint>>> BuildBoundaryLoops(CadHatch hatch, EldeTixRasterizer rasterizer, TransformationMatrix matrix)
    {
        Dictionary<int, List<List<PagePoint>>> loops = new Dictionary<int, List<List<PagePoint>>>();

        int loopIndex = -1;
        bool separatePaths = true;

        // Chained mode needs more than two paths in a fixed type sequence. When the first type is
        // 33, every path but the last must be 33, and the last must be 33 or 49. Otherwise every
        // path but the last must be 1, and the last must be 17. Example: types [1,1,17] are
        // chained, while [1,17,17] stay separate.
        if (hatch.BoundaryPaths.Count > 2)
        {
            bool outerFirst = hatch.BoundaryPaths[0].PathType == 33;
            int pathIndex = 0;
            for (; pathIndex < hatch.BoundaryPaths.Count; pathIndex++)
            {
                CadHatchBoundaryPathContainer container = hatch.BoundaryPaths[pathIndex];
                bool isLast = pathIndex == hatch.BoundaryPaths.Count - 1;
                if (outerFirst)
                {
                    if ((isLast || container.PathType != 33) &&
                        (!isLast || container.PathType != 33 && container.PathType != 49))
                    {
                        break;
                    }
                }
                else
                {
                    if ((isLast || container.PathType != 1) &&
                        (!isLast || container.PathType != 17))
                    {
                        break;
                    }
                }
            }
            // The loop reaches the count only when no path broke the sequence.
            if (pathIndex == hatch.BoundaryPaths.Count)
            {
                separatePaths = false;
            }
        }

        if (separatePaths)
        {
            foreach (CadHatchBoundaryPathContainer container in hatch.BoundaryPaths)
            {
                // The key grows for every path, unusable ones included, so keys match path
                // positions and can have gaps. Example: paths [usable, type 8, usable] give keys 0
                // and 2.
                loopIndex++;

                List<PagePoint> points = new List<PagePoint>();

                if (IsBoundaryUsable(container))
                {
                    foreach (ICadBoundaryPath path in container.BoundaryPath)
                    {
                        // Only type 33 paths have their points sorted around a centre; all other
                        // types are chained end to end.
                        CollectBoundaryPoints(path, points, rasterizer, matrix, container.PathType == 33);

                        rasterizer.cagt();
                        CancellationToken token = rasterizer.cagt();
                        token.ThrowIfCancellationRequested();
                    }

                    loops.Add(loopIndex, new List<List<PagePoint>> { points });
                }
            }
        }
        else
        {
            // Every edge stays a separate segment so that the stitching below can join them in
            // whatever order they fit. The last path in a chained sequence, when its type is 17 or
            // 49, has bit 16 set and is left out here; the hole pass below brings it in.
            List<List<PagePoint>> segments = new List<List<PagePoint>>();

            for (int pathIndex = 0; pathIndex < hatch.BoundaryPaths.Count; pathIndex++)
            {
                CadHatchBoundaryPathContainer container = hatch.BoundaryPaths[pathIndex];

                List<List<PagePoint>> pathSegments = new List<List<PagePoint>>();

                if (IsBoundaryUsable(container))
                {
                    foreach (ICadBoundaryPath path in container.BoundaryPath)
                    {
                        pathSegments.AddRange(CollectBoundarySegments(path, rasterizer, matrix));

                        rasterizer.cagt();
                        CancellationToken token = rasterizer.cagt();
                        token.ThrowIfCancellationRequested();
                    }
                    segments.AddRange(pathSegments);
                }
            }

            PagePoint chainStart = null;
            PagePoint chainEnd = null;

            loopIndex = 0;

            // The first segment seeds loop 0. Each later pass scans every remaining segment for
            // the endpoint nearest either end of the chain, joins that segment and removes it.
            // Since x is decremented after each removal, the loop runs until no segments remain,
            // so every segment ends up in the loop however large the gap. On equal distances, the
            // earlier test and the earlier segment win.
            for (int x = 0; x < segments.Count; x++)
            {
                List<PagePoint> segment = segments[x];

                if (loops.Count == 0)
                {
                    loops.Add(loopIndex, new List<List<PagePoint>> { segment });
                    chainStart = segment[0];
                    chainEnd = segment[segment.Count - 1];

                    segments.RemoveAt(0);
                    x--;
                }
                else
                {
                    double nearest = double.MaxValue;
                    bool matchStart = false;
                    bool attachFront = false;
                    int nearestIndex = -1;

                    for (int candidateIndex = 0; candidateIndex < segments.Count; candidateIndex++)
                    {
                        List<PagePoint> candidate = segments[candidateIndex];

                        // The four tests below are: candidate start to chain start (reverse, then
                        // prepend), candidate start to chain end (append), candidate end to chain
                        // start (prepend), and candidate end to chain end (reverse, then append).
                        double distance = SquaredDistance(chainStart, candidate[0]);
                        if (distance < nearest)
                        {
                            nearest = distance;
                            matchStart = true;
                            attachFront = true;
                            nearestIndex = candidateIndex;
                        }

                        distance = SquaredDistance(chainEnd, candidate[0]);
                        if (distance < nearest)
                        {
                            nearest = distance;
                            matchStart = true;
                            attachFront = false;
                            nearestIndex = candidateIndex;
                        }

                        distance = SquaredDistance(chainStart, candidate[candidate.Count - 1]);
                        if (distance < nearest)
                        {
                            nearest = distance;
                            matchStart = false;
                            attachFront = true;
                            nearestIndex = candidateIndex;
                        }

                        distance = SquaredDistance(chainEnd, candidate[candidate.Count - 1]);
                        if (distance < nearest)
                        {
                            nearest = distance;
                            matchStart = false;
                            attachFront = false;
                            nearestIndex = candidateIndex;
                        }
                    }

                    if (nearestIndex != -1)
                    {
                        segment = segments[nearestIndex];

                        if (matchStart && attachFront)
                        {
                            // Example: the chain starts at (0,0) and the candidate runs
                            // (0,0)→(0,1). After reversing, the candidate is (0,1),(0,0), so the
                            // chain now starts at (0,1) and the shared point appears twice.
                            segment.Reverse();
                            loops[loopIndex][0].InsertRange(0, segment);
                            chainStart = segment[0];
                        }
                        if (!matchStart && attachFront)
                        {
                            loops[loopIndex][0].InsertRange(0, segment);
                            chainStart = segment[0];
                        }
                        if (matchStart && !attachFront)
                        {
                            // Example: the chain ends at (1,0) and the candidate runs (1,0)→(1,1).
                            // It is appended as is, so the joint point appears twice and the new
                            // chain end is (1,1).
                            loops[loopIndex][0].AddRange(segment);
                            chainEnd = segment[segment.Count - 1];
                        }
                        if (!matchStart && !attachFront)
                        {
                            segment.Reverse();
                            loops[loopIndex][0].AddRange(segment);
                            chainEnd = segment[segment.Count - 1];
                        }

                        segments.RemoveAt(nearestIndex);
                        x--;
                    }
                }
            }
        }
        // Paths with bit 16 set were left out above unless their type is 19; this pass adds them.
        // Each one uses a seed point to pick the outer loop it belongs to.
        if (hatch.HatchStyle != 2)
        {
            int pathIndex = -1;

            foreach (CadHatchBoundaryPathContainer container in hatch.BoundaryPaths)
            {
                pathIndex++;

                // Bit 16 of the path type. Examples: 17 and 49 have it set, 1 and 33 do not.
                int flag = container.PathType & 16;
                if (flag == 16 && hatch.SeedPoints.Count > 0)
                {
                    // Uses the seed at this path's index, or the last seed when there are fewer
                    // seeds than paths. Example: with 3 seeds, path 5 uses seed 2.
                    Cad2DPoint seed = hatch.SeedPoints[hatch.SeedPoints.Count > pathIndex ? pathIndex : hatch.SeedPoints.Count - 1];

                    // The search returns the first seed equal to the chosen one within 0.0001 on
                    // both axes, so duplicate seeds map to the earliest index.
                    int seedIndex = 0;
                    for (; seedIndex < hatch.SeedPoints.Count; seedIndex++)
                    {
                        if (Math.Abs(hatch.SeedPoints[seedIndex].X - seed.X) < 0.0001f &&
                            Math.Abs(hatch.SeedPoints[seedIndex].Y - seed.Y) < 0.0001f)
                        {
                            break;
                        }
                    }

                    List<PagePoint> points = new List<PagePoint>();

                    foreach (ICadBoundaryPath path in container.BoundaryPath)
                    {
                        CollectBoundaryPoints(path, points, rasterizer, matrix, false);

                        rasterizer.cagt();
                        CancellationToken token = rasterizer.cagt();
                        token.ThrowIfCancellationRequested();
                    }

                    if (points.Count == 0)
                    {
                        continue;
                    }

                    // If no outer loop exists yet, this path becomes key 0. It is closed by
                    // repeating its first point.
                    if (loops.Count == 0)
                    {
                        points.Add(points[0]);
                        loops.Add(loops.Count, new List<List<PagePoint>> { points });
                    }
                    else
                    {
                        int targetIndex = -1;
                        if (loops.ContainsKey(seedIndex))
                        {
                            targetIndex = seedIndex;
                        }
                        else if (seedIndex == 0 && loops.Count > 0)
                        {
                            // When no loop uses seedIndex as its key and the seed index is 0, the
                            // last key in dictionary order becomes the target.
                            foreach (var loop in loops)
                            {
                                targetIndex = loop.Key;
                            }
                        }

                        if (loops.ContainsKey(targetIndex))
                        {
                            // The hole is a new list closed by repeating its first point, and it
                            // is added after the target's outer ring.
                            var hole = new List<PagePoint>();
                            hole.AddRange(points);
                            hole.Add(points[0]);
                            loops[targetIndex].Add(hole);
                        }
                        else
                        {
                            // When no target is found, the path becomes an outer loop keyed by its
                            // path index.
                            points.Add(points[0]);
                            loops.Add(pathIndex, new List<List<PagePoint>> { points });
                        }
                    }
                }
            }
        }
        return loops;
    }

    /// <summary>
    /// The squared distance is used only to compare candidates, so no square root is needed.
    /// Example: (0,0) and (3,4) give 25.
    /// </summary>
    private static double SquaredDistance(PagePoint first, PagePoint second)
    {
        double distance = (first.atka() - second.atka()) * (first.atka() - second.atka()) + (first.atkc() - second.atkc()) * (first.atkc() - second.atkc());
        return distance;
    }

    /// <summary>
    /// Type 8 is rejected, and so is any type with bit 16 set, except 19. Examples: 1 passes, 8
    /// fails, 17 fails, 19 passes, 24 fails.
    /// </summary>
    private static bool IsBoundaryUsable(CadHatchBoundaryPathContainer container)
    {
        if (container.PathType == 8)
        {
            return false;
        }
        int flag = container.PathType & 16;
        return flag != 16 || container.PathType == 19;
    }

    /// <summary>
    /// Each edge entity is turned into points by its registered gaa converter; entities without one
    /// are skipped. Each new part with more than one point is reversed when its last point lies
    /// nearer the previous part's end than its first point does, so consecutive edges run head to
    /// tail. The points list may already hold points from earlier paths of the same container.
    /// </summary>
    private static void CollectBoundaryPoints(ICadBoundaryPath path, List<PagePoint> points, EldeTixRasterizer rasterizer, TransformationMatrix matrix, bool sortAroundCentre)
    {
        List<CadBaseEntity> entities = GetBoundaryEntities(path);

        List<List<PagePoint>> parts = new List<List<PagePoint>>();

        foreach (CadBaseEntity entity in entities)
        {
            gaa converter = EntityTypeRegistry.cunt(entity.TypeName) as gaa;
            if (converter == null)
            {
                continue;
            }

            List<PagePoint> part = converter.__nc778fbcc8e161a33edce9e09(entity, rasterizer, matrix, false);
            if (part != null && part.Count > 0)
            {
                if (parts.Count > 0 && part.Count > 1)
                {
                    List<PagePoint> previous = parts[parts.Count - 1];
                    PagePoint previousEnd = previous[previous.Count - 1];

                    PagePoint first = part[0];
                    PagePoint last = part[part.Count - 1];

                    double toFirst = Math.Sqrt((first.atka() - previousEnd.atka()) * (first.atka() - previousEnd.atka()) + (first.atkc() - previousEnd.atkc()) * (first.atkc() - previousEnd.atkc()));
                    double toLast = Math.Sqrt((last.atka() - previousEnd.atka()) * (last.atka() - previousEnd.atka()) + (last.atkc() - previousEnd.atkc()) * (last.atkc() - previousEnd.atkc()));
                    if (toFirst > toLast)
                    {
                        part.Reverse();
                    }
                }
                parts.Add(part);
            }
        }

        // Four two-point parts, such as a rectangle made of four lines, are reduced to distinct
        // points and ordered by angle. Any other shape is chained by exact endpoint matches.
        if (sortAroundCentre)
        {
            if (parts.Count == 4 &&
                parts.FindAll(candidate => candidate.Count == 2).Count == parts.Count)
            {
                foreach (List<PagePoint> item in parts)
                {
                    foreach (PagePoint point in item)
                    {
                        // Duplicates are dropped through List.Contains, so the result depends on
                        // how PagePoint compares for equality.
                        if (!points.Contains(point))
                        {
                            points.Add(point);
                        }
                    }
                }

                // The centroid includes any points that earlier paths of the container already
                // placed in this list.
                double centreX = 0;
                double centreY = 0;
                foreach (PagePoint point in points)
                {
                    centreX += point.atka();
                    centreY += point.atkc();
                }
                centreX /= points.Count;
                centreY /= points.Count;

                // The sort uses the angle of the vector from each point to the centroid. Example
                // around (0,0): (0,1) gives −π/2, (−1,0) gives 0, (0,−1) gives π/2 and (1,0) gives
                // π, so the order is (0,1), (−1,0), (0,−1), (1,0).
                points.Sort((left, right) => Math.Atan2(centreY - left.atkc(), centreX - left.atka()).CompareTo(Math.Atan2(centreY - right.atkc(), centreX - right.atka())));
            }
            else
            {
                // Each step first looks for a part whose start matches the chain end, then for one
                // whose end matches. The loop stops when neither exists, and any unmatched parts
                // are left out of the points.
                while (parts.Count > 0)
                {
                    if (TryAppendChain(points, parts, true))
                    {
                        continue;
                    }

                    if (!TryAppendChain(points, parts, false))
                    {
                        break;
                    }
                }
            }
        }
        else
        {
            // Without sorting, the reoriented parts are appended in edge order.
            foreach (List<PagePoint> item in parts)
            {
                points.AddRange(item);
            }
        }
    }

    /// <summary>
    /// Works like CollectBoundaryPoints but keeps each edge as a separate list and never reorients
    /// it. The stitching in BuildBoundaryLoops handles the orientation later.
    /// </summary>
    private static List<List<PagePoint>> CollectBoundarySegments(ICadBoundaryPath path, EldeTixRasterizer rasterizer, TransformationMatrix matrix)
    {
        List<CadBaseEntity> entities = GetBoundaryEntities(path);

        List<List<PagePoint>> segments = new List<List<PagePoint>>();

        foreach (CadBaseEntity entity in entities)
        {
            gaa converter = EntityTypeRegistry.cunt(entity.TypeName) as gaa;
            if (converter == null)
            {
                continue;
            }
            List<PagePoint> segment = converter.__nc778fbcc8e161a33edce9e09(entity, rasterizer, matrix, false);
            if (segment != null && segment.Count > 0)
            {
                segments.Add(segment);
            }
        }
        return segments;
    }

    /// <summary>
    /// An empty chain takes the first part whole. Otherwise the first part whose start (or, when
    /// fromStart is false, whose end) matches the chain end within 0.0001 on both axes is joined.
    /// The matching point is removed from the part first, so the shared vertex is not repeated.
    /// Example: the chain ends at (2,0) and the part is [(3,1),(2,0)]; with fromStart false the
    /// part becomes [(3,1)], and (3,1) is appended. Both the matched part and the parts list are
    /// modified.
    /// </summary>
    private static bool TryAppendChain(List<PagePoint> chain, List<List<PagePoint>> parts, bool fromStart)
    {
        if (chain.Count == 0)
        {
            chain.AddRange(parts[0]);
            parts.RemoveAt(0);

            return true;
        }

        var chainEnd = chain[chain.Count - 1];

        for (int x = 0; x < parts.Count; x++)
        {
            int index = fromStart ? 0 : parts[x].Count - 1;

            PagePoint candidate = parts[x][index];

            if (Math.Abs(chainEnd.atka() - candidate.atka()) < 0.0001f &&
                Math.Abs(chainEnd.atkc() - candidate.atkc()) < 0.0001f)
            {
                parts[x].RemoveAt(index);
                if (!fromStart)
                {
                    parts[x].Reverse();
                }
                chain.AddRange(parts[x]);
                parts.RemoveAt(x);

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Starts from rasterizer.cagv(). That default is replaced only when the xdata named by a table
    /// string has a code-1071 value, cagr() is not null and the draw type is UseObjectColor.
    /// </summary>
    private static ExportContext GetHatchColor(CadHatch hatch, EldeTixRasterizer rasterizer)
    {
        CadCodeValue value = CadXdata.GetFirstValue(hatch.XdataContainer.GetData(StringTable.vpv(1544448851)), CadEntityAttribute.Cad1071);
        ExportContext color = rasterizer.cagv();
        if (value != null && rasterizer.cagr() != null && rasterizer.cagr().DrawType == CadDrawTypeMode.UseObjectColor)
        {
            int rawColor = value.GetIntValue();
            // Example: rawColor 0x01000005 has bit 0 of the top byte set, so it is read as indexed
            // colour 5. A value with that bit clear goes whole to EntityInfoFactory.cghy with 255.
            short colorIndex = (short)rawColor;
            // Bit 0 of the top byte set marks an indexed colour in the low 16 bits, and clear a
            // true colour, as CadColorResolver.TryDecodeColorIndex reads it. The value is used only
            // in object-colour draw mode.
            bool isIndexed = ((rawColor >> 24) & 0x01) == 0x01;
            if (isIndexed)
            {
                euw indexedColor = new euw(colorIndex, rasterizer.dzjc());
                color = ExportContext.agzs(indexedColor.awvf());
            }
            else
            {
                color = EntityInfoFactory.cghy(rawColor, 255);
            }
        }
        return color;
    }

    /// <summary>
    /// Each loop is mapped point by point through bfhx with the matrix and quality, and becomes one
    /// HatchLine through caal with false. Empty loops produce no line.
    /// </summary>
    private static HatchLine[] BuildOutlines(List<List<PagePoint>> loops, TransformationMatrix matrix, RasterizationQualityValue quality)
    {
        List<HatchLine> lines = new List<HatchLine>();
        foreach (var loop in loops)
        {
            List<PagePoint> transformed = new List<PagePoint>();
            foreach (var point in loop)
            {
                transformed.Add(CadEntityConverter.bfhx(point, matrix, quality));
            }
            if (transformed.Count > 0)
            {
                lines.Add(HatchLine.caal(transformed.ToArray(), false));
            }
        }
        return lines.ToArray();
    }

    /// <summary>
    /// A polyline path becomes one CadPolyline of vertices, and an edge path becomes one entity per
    /// edge. Any other path kind throws NotSupportedException, which propagates out through
    /// BuildBoundaryLoops and ConvertEntity.
    /// </summary>
    private static List<CadBaseEntity> GetBoundaryEntities(ICadBoundaryPath path)
    {
        List<CadBaseEntity> entities = new List<CadBaseEntity>();

        if (path is CadPolylineBoundaryPath polylinePath)
        {
            CadPolyline polyline = new CadPolyline
            {
                ChildObjects = new List<CadBaseEntity>(polylinePath.MaxArrayLen)
            };

            bool closeLoop = polylinePath.IsClosed && polylinePath.Vertices.Count > 0;

            // The loop runs to MaxArrayLen, not Vertices.Count. Vertices, and Bugles when HasBugle
            // is set, must hold at least that many entries, or the indexing throws.
            for (int x = 0; x < polylinePath.MaxArrayLen; x++)
            {
                var vertexPoint = polylinePath.Vertices[x];

                Cad3DVertex vertex = new Cad3DVertex
                {
                    LocationPoint = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint(vertexPoint.X, vertexPoint.Y)
                };
                if (polylinePath.HasBugle)
                {
                    vertex.Bugle = polylinePath.Bugles[x];
                }
                polyline.ChildObjects.Add(vertex);
            }

            if (closeLoop)
            {
                // A closed path repeats its first vertex object at the end, so the polyline
                // returns to its start.
                polyline.ChildObjects.Add(polyline.ChildObjects[0]);
            }

            entities.Add(polyline);
        }
        else if (path is CadEdgeBoundaryPath edgePath)
        {
            foreach (ICadBoundaryPathEntity edge in edgePath.Objects)
            {
                entities.Add(edge.ToCadBaseEntity());
            }
        }
        else
        {
            throw new NotSupportedException();
        }

        return entities;
    }

    /// <summary>
    /// Membership test against a fixed table of pattern names. The result controls whether
    /// BuildHatchResults draws pattern lines.
    /// </summary>
    private static bool IsPredefinedPattern(string patternName)
    {
        List<string> names = new List<string>
        {
            StringTable.vpv(1544449895),
            StringTable.vpv(1544449884),
            StringTable.vpv(1544449866),
            StringTable.vpv(1544449862),
            StringTable.vpv(1544449970),
            StringTable.vpv(1544449966),
            StringTable.vpv(1544449944),
            StringTable.vpv(1544449929),
            StringTable.vpv(1544449924),
            StringTable.vpv(1544450037),
            StringTable.vpv(1544450022),
            StringTable.vpv(1544450000),
            StringTable.vpv(1544449985),
            StringTable.vpv(1544449586),
            StringTable.vpv(1544449571),
            StringTable.vpv(1544449564),
            StringTable.vpv(1544449550),
            StringTable.vpv(1544449540),
            StringTable.vpv(1544449648),
            StringTable.vpv(1544449644),
            StringTable.vpv(1544449630),
            StringTable.vpv(1544449611),
            StringTable.vpv(1544449600),
            StringTable.vpv(1544449725),
            StringTable.vpv(1544449704),
            StringTable.vpv(1544449701),
            StringTable.vpv(1544449680),
            StringTable.vpv(1544449677),
            StringTable.vpv(1544449788),
            StringTable.vpv(1544449772),
            StringTable.vpv(1544449746),
            StringTable.vpv(1544449742),
            StringTable.vpv(1544449338),
            StringTable.vpv(1544449333),
            StringTable.vpv(1544449315),
            StringTable.vpv(1544449311),
            StringTable.vpv(1544449291),
            StringTable.vpv(1544449287),
            StringTable.vpv(1544449395),
            StringTable.vpv(1544449384),
            StringTable.vpv(1544449380),
            StringTable.vpv(1544449367),
            StringTable.vpv(1544449346),
            StringTable.vpv(1544449469),
            StringTable.vpv(1544449449),
            StringTable.vpv(1544449445),
            StringTable.vpv(1544449425),
            StringTable.vpv(1544449421),
            StringTable.vpv(1544449528),
            StringTable.vpv(1544449515),
            StringTable.vpv(1544449502),
            StringTable.vpv(1544449473),
            StringTable.vpv(1544449076),
            StringTable.vpv(1544449055),
            StringTable.vpv(1544449026),
            StringTable.vpv(1544449141),
            StringTable.vpv(1544449112),
            StringTable.vpv(1544449091),
            StringTable.vpv(1544449206),
            StringTable.vpv(1544449177),
            StringTable.vpv(1544449164),
            StringTable.vpv(1544449271),
            StringTable.vpv(1544449242),
            StringTable.vpv(1544449229),
            StringTable.vpv(1544448824),
            StringTable.vpv(1544448811),
            StringTable.vpv(1544448806),
            StringTable.vpv(1544448785),
            StringTable.vpv(1544448780),
            StringTable.vpv(1544448895),
            StringTable.vpv(1544448874),
        };
        // The second test removes two fixed substrings from the name before the lookup, so a name
        // that differs from a listed one only by those substrings still matches. A null name
        // passes the first test as false and then throws NullReferenceException at Replace.
        return names.Contains(patternName) || names.Contains(patternName.Replace(StringTable.vpv(1544448869), string.Empty).Replace(StringTable.vpv(1544448952), string.Empty));
    }

    /// <summary>
    /// Looks up a smaller fixed table. Only the first of the two substrings is removed before the
    /// second lookup. The result is passed to every line builder through SetIsClosed.
    /// </summary>
    private static bool IsClosedPattern(string patternName)
    {
        List<string> names = new List<string>
        {
            StringTable.vpv(1544449866),
            StringTable.vpv(1544449862),
            StringTable.vpv(1544449970),
            StringTable.vpv(1544449966),
            StringTable.vpv(1544449944),
            StringTable.vpv(1544449929),
            StringTable.vpv(1544449924),
            StringTable.vpv(1544450037),
            StringTable.vpv(1544450000),
            StringTable.vpv(1544449985),
            StringTable.vpv(1544449550),
            StringTable.vpv(1544449540),
            StringTable.vpv(1544449648),
            StringTable.vpv(1544449644),
            StringTable.vpv(1544449630),
            StringTable.vpv(1544449611),
            StringTable.vpv(1544449600),
            StringTable.vpv(1544449725),
            StringTable.vpv(1544449701),
            StringTable.vpv(1544449677),
            StringTable.vpv(1544449746),
            StringTable.vpv(1544449742),
            StringTable.vpv(1544449333),
            StringTable.vpv(1544449315),
            StringTable.vpv(1544449311),
            StringTable.vpv(1544449291),
            StringTable.vpv(1544449346),
            StringTable.vpv(1544449469),
            StringTable.vpv(1544449445),
            StringTable.vpv(1544449425),
            StringTable.vpv(1544449421),
            StringTable.vpv(1544449528),
            StringTable.vpv(1544449515),
            StringTable.vpv(1544449502),
            StringTable.vpv(1544449026),
            StringTable.vpv(1544448811),
            StringTable.vpv(1544448874),
        };
        return names.Contains(patternName) || names.Contains(patternName.Replace(StringTable.vpv(1544448869), string.Empty));
    }

    /// <summary>
    /// Two names are mapped to the quality levels where they are true: the first at Medium or High,
    /// the second only at Medium. When true, BuildPatternLines moves the base point by the shared
    /// shift instead of running the origin search.
    /// </summary>
    private static bool UsesSimpleOrigin(string patternName, RasterizationQualityValue quality)
    {
        string name = patternName.Replace(StringTable.vpv(1544448869), string.Empty);
        var qualities = new Dictionary<string, List<RasterizationQualityValue>>();
        qualities.Add(StringTable.vpv(1544449564), new List<RasterizationQualityValue> { RasterizationQualityValue.Medium, RasterizationQualityValue.High });
        qualities.Add(StringTable.vpv(1544449338), new List<RasterizationQualityValue> { RasterizationQualityValue.Medium });
        return qualities.ContainsKey(name) && qualities[name].Contains(quality);
    }

    /// <summary>
    /// At Medium or High quality, a new origin is chosen for each pattern definition that has
    /// dashes. Then one builder thread is started per definition, each with its own list, matrix
    /// copy and origin dictionary. The method checks for cancellation before each join, waits for
    /// every thread and keeps each figure whose __n5afcb43d7b41b97ff6993159() is above zero, in
    /// definition order. shiftOrigins is both read and set here.
    /// </summary>
    private List<ExportResult> BuildPatternLines(CadHatch hatch, EntityRenderInfo renderInfo, List<PagePoint> boundary, RasterizationQualityValue quality, TransformationMatrix matrix, EldeTixRasterizer rasterizer, bool stopAtFirst, ref bool shiftOrigins)
    {
        List<ExportResult> results = new List<ExportResult>();
        bool closedPattern = IsClosedPattern(hatch.PatternName);
        Dictionary<int, Cad2DPoint> origins = new Dictionary<int, Cad2DPoint>();

        if (quality == RasterizationQualityValue.Medium ||
            quality == RasterizationQualityValue.High)
        {
            // The first two entries from PageBuilder.cnms are treated as opposite corners, and the
            // centre is their midpoint. The list must have at least two entries.
            List<PagePoint> page = PageBuilder.cnms(boundary);
            PagePoint delta = new PagePoint(page[1].atka() - page[0].atka(), page[1].atkc() - page[0].atkc());
            PagePoint centre = new PagePoint(page[0].atka() + delta.atka() / 2, page[0].atkc() + delta.atkc() / 2);
            double shiftX = 0;
            double shiftY = 0;
            int stuckCount = 0;

            for (int index = 0; index < hatch.NumberOfPatternDefinitions; index++)
            {
                CadHatchPatternData pattern = hatch.PatternDefinitions[index];

                // Definitions without dashes get no entry in origins.
                if (pattern.DashLengths.Count == 0)
                {
                    continue;
                }

                double offsetX = pattern.LineBasePoint.X - centre.atka();
                double offsetY = pattern.LineBasePoint.Y - centre.atkc();

                // step starts as czxn's result for the point one dash period along X from the base
                // point, minus the base point. That becomes the dash step vector. LineOffset is
                // then added, giving the combined step used to count whole steps.
                double dashTotal = SumAbsoluteValues(pattern.DashLengths);
                PagePoint step = GeometryUtils.czxn(new PagePoint(dashTotal + pattern.LineBasePoint.X, pattern.LineBasePoint.Y), pattern.LineAngle, new PagePoint(pattern.LineBasePoint.X, pattern.LineBasePoint.Y), true);
                step.atkb(step.atka() - pattern.LineBasePoint.X);
                step.atkd(step.atkc() - pattern.LineBasePoint.Y);
                double dashStepX = step.atka();
                double dashStepY = step.atkc();
                step.atkb(step.atka() + pattern.LineOffset.X);
                step.atkd(step.atkc() + pattern.LineOffset.Y);

                // The shift applies from the first definition whose base point lies too far from
                // the centre, and to every definition after it, including those in later calls for
                // the same hatch.
                if (shiftOrigins || IsFarFromOrigin(offsetX, offsetY, quality))
                {
                    shiftOrigins = true;

                    // The casts truncate towards zero. Example: an offset of 12.5 with a step of 5
                    // gives 2. A step component near zero gives an infinite or NaN quotient; the
                    // checks below recompute it with LineOffset removed, and set it to zero if it
                    // is still near zero.
                    int stepsX = (int)(offsetX / step.atka());
                    int stepsY = (int)(offsetY / step.atkc());

                    if (Math.Abs(step.atka()) < 0.0001f)
                    {
                        step.atkb(step.atka() - pattern.LineOffset.X);
                        step.atkd(step.atkc() - pattern.LineOffset.Y);
                        stepsX = (int)(offsetX / step.atka());
                    }
                    if (Math.Abs(step.atkc()) < 0.0001f)
                    {
                        step.atkb(step.atka() - pattern.LineOffset.X);
                        step.atkd(step.atkc() - pattern.LineOffset.Y);
                        stepsY = (int)(offsetY / step.atkc());
                    }

                    if (Math.Abs(step.atka()) < 0.0001f)
                    {
                        stepsX = 0;
                    }

                    if (Math.Abs(step.atkc()) < 0.0001f)
                    {
                        stepsY = 0;
                    }

                    Cad2DPoint origin = new Cad2DPoint(pattern.LineBasePoint.X, pattern.LineBasePoint.Y);

                    if (!UsesSimpleOrigin(hatch.PatternName, quality))
                    {
                        origin.X -= stepsX * step.atka();
                        origin.Y -= stepsX * step.atkc();

                        double distanceX = Math.Abs(origin.X - centre.atka());
                        double distanceY = Math.Abs(origin.Y - centre.atkc());

                        int growCount = 0;
                        // rowCount is the number of steps between origin and centre in Y. Half of
                        // it, with a minimum of 1, is rounded up to a power of two. Example:
                        // rowCount 20 gives 10, log2 is about 3.32, power is 4 and the divider is
                        // 16. All steps are scaled by 16, and the search runs 2×4+1 = 9 times.
                        int rowCount = (int)Math.Abs((origin.Y - centre.atkc()) / step.atkc());

                        double offsetStepX = pattern.LineOffset.X;
                        double offsetStepY = pattern.LineOffset.Y;
                        int divider = rowCount / 2;
                        if (divider == 0)
                        {
                            divider = 1;
                        }
                        var power = Math.Ceiling(Math.Log(divider, 2));
                        var scale = Math.Pow(2, power);
                        divider = (int)scale;
                        offsetStepX *= divider;
                        offsetStepY *= divider;
                        dashStepX *= divider;
                        dashStepY *= divider;

                        // A coarse-to-fine search. Each iteration tries eight moves made of ± dash
                        // step, ± offset step and their sums. The origin moves to the eligible
                        // candidate closest in X to the centre, and the steps are halved on some
                        // iterations.
                        for (int iteration = 0; iteration <= 2 * power; iteration++)
                        {
                            PagePoint[] candidates = new PagePoint[8];
                            candidates[0] = new PagePoint(origin.X + dashStepX, origin.Y + dashStepY);
                            candidates[1] = new PagePoint(origin.X - dashStepX, origin.Y - dashStepY);

                            candidates[2] = new PagePoint(origin.X + offsetStepX, origin.Y + offsetStepY);
                            candidates[3] = new PagePoint(origin.X - offsetStepX, origin.Y - offsetStepY);

                            candidates[4] = new PagePoint(origin.X + offsetStepX + dashStepX, origin.Y + offsetStepY + dashStepY);
                            candidates[5] = new PagePoint(origin.X - offsetStepX + dashStepX, origin.Y - offsetStepY + dashStepY);
                            candidates[6] = new PagePoint(origin.X + offsetStepX - dashStepX, origin.Y + offsetStepY - dashStepY);
                            candidates[7] = new PagePoint(origin.X - offsetStepX - dashStepX, origin.Y - offsetStepY - dashStepY);

                            PagePoint best = null;
                            bool below = false;
                            bool above = false;

                            for (int candidateIndex = 0; candidateIndex < 8; candidateIndex++)
                            {
                                // The below and above flags build up over the candidates as they
                                // are checked. A candidate is eligible if it brings Y closer to
                                // the centre, or if the candidates so far have already fallen on
                                // both sides of the centre.
                                if (candidates[candidateIndex].atkc() < centre.atkc())
                                {
                                    below = true;
                                }

                                if (candidates[candidateIndex].atkc() > centre.atkc())
                                {
                                    above = true;
                                }

                                if (Math.Abs(candidates[candidateIndex].atkc() - centre.atkc()) >= distanceY && !(below && above))
                                {
                                    continue;
                                }

                                if (best == null)
                                {
                                    best = candidates[candidateIndex];
                                }
                                else if (Math.Abs(candidates[candidateIndex].atka() - centre.atka()) < Math.Abs(best.atka() - centre.atka()))
                                {
                                    best = candidates[candidateIndex];
                                }
                            }

                            if (best == null)
                            {
                                break;
                            }
                            origin.X = best.atka();
                            origin.Y = best.atkc();

                            distanceY = Math.Abs(origin.Y - centre.atkc());

                            // growCount counts consecutive moves in which the X distance grew by
                            // more than 0.0001. Reaching 12 needs at least 12 iterations, that is
                            // power 6 or more. When it happens, the shared shift is recorded from
                            // stepsX and stepsY and the definition is counted as stuck.
                            if (Math.Abs(origin.X - centre.atka()) - distanceX > 0.0001f)
                            {
                                growCount++;
                            }
                            else
                            {
                                growCount = 0;
                            }

                            distanceX = Math.Abs(origin.X - centre.atka());

                            if (growCount == 12)
                            {
                                shiftX = stepsX * step.atka();
                                shiftY = stepsY * step.atkc();
                                stuckCount++;
                                break;
                            }

                            // The flags are reset on every iteration. On iterations 2, 5, 8 and so
                            // on, the steps are halved if that iteration's candidates fell on both
                            // sides of the centre.
                            if (below && above && (iteration + 1) % 3 == 0)
                            {
                                offsetStepX /= 2;
                                offsetStepY /= 2;
                                dashStepX /= 2;
                                dashStepY /= 2;
                            }
                        }

                        // If the search ends farther from the centre than the starting offset on
                        // either axis, the original base point is kept.
                        if (Math.Abs(origin.X - centre.atka()) > Math.Abs(offsetX) || Math.Abs(origin.Y - centre.atkc()) > Math.Abs(offsetY))
                        {
                            origins.Add(index, pattern.LineBasePoint);
                        }
                        else
                        {
                            origins.Add(index, origin);
                        }
                    }
                    else
                    {
                        // The first simple-origin definition sets the shared shift unless a stuck
                        // search already set it. Later definitions reuse that shift, so they all
                        // move by the same amount and keep their relative alignment.
                        if (Math.Abs(shiftX) < 0.0001f && Math.Abs(shiftY) < 0.0001f)
                        {
                            shiftX = stepsX * step.atka();
                            shiftY = stepsY * step.atkc();
                        }
                        origins.Add(index, new Cad2DPoint(pattern.LineBasePoint.X - shiftX, pattern.LineBasePoint.Y - shiftY));
                    }
                }
            }

            // When more than half of the definitions got stuck, every dashed definition is rebuilt
            // with the shared shift. Example: 2 stuck out of 3 gives 0.67. With no definitions,
            // 0/0 is NaN and the test is false.
            if ((double)stuckCount / (double)hatch.NumberOfPatternDefinitions > 0.5)
            {
                origins = new Dictionary<int, Cad2DPoint>();

                for (int index = 0; index < hatch.NumberOfPatternDefinitions; index++)
                {
                    CadHatchPatternData pattern = hatch.PatternDefinitions[index];

                    if (pattern.DashLengths.Count == 0)
                    {
                        continue;
                    }

                    origins.Add(index, new Cad2DPoint(pattern.LineBasePoint.X - shiftX, pattern.LineBasePoint.Y - shiftY));
                }
            }
        }

        // The builders list mirrors threads index for index, so each figure can be read back from
        // the builder whose thread produced it.
        List<Thread> threads = new List<Thread>();
        List<dje_z5W4VWS2BVD62QC4GR5R9574TU6MSVPBD2NTHWXM2GJ6FW3D2WXZV755PL6WSEDLVD4YFPBTNN8GD7A9D5BUQXG5795Y6M6AWCW_ejd> builders = new List<dje_z5W4VWS2BVD62QC4GR5R9574TU6MSVPBD2NTHWXM2GJ6FW3D2WXZV755PL6WSEDLVD4YFPBTNN8GD7A9D5BUQXG5795Y6M6AWCW_ejd>();

        for (int index = 0; index < hatch.NumberOfPatternDefinitions; index++)
        {
            dje_z5W4VWS2BVD62QC4GR5R9574TU6MSVPBD2NTHWXM2GJ6FW3D2WXZV755PL6WSEDLVD4YFPBTNN8GD7A9D5BUQXG5795Y6M6AWCW_ejd builder = new dje_z5W4VWS2BVD62QC4GR5R9574TU6MSVPBD2NTHWXM2GJ6FW3D2WXZV755PL6WSEDLVD4YFPBTNN8GD7A9D5BUQXG5795Y6M6AWCW_ejd();
            builder.SetPatternData(hatch.PatternDefinitions[index]);

            // Each builder gets a new EntityRenderInfo made from bpks() and bpku().
            EntityRenderInfo source = new EntityRenderInfo(renderInfo.bpks(), renderInfo.bpku());
            builder.SetSource(source);
            builder.SetTransform(TransformationMatrix.Copy(matrix));
            // The list is new, but the PagePoint objects in it are the same ones the caller holds.
            builder.SetPoints(new List<PagePoint>(boundary.ToArray()));
            // Two different quality values are passed: rasterizer.cags() here, and the hatch
            // quality through SetPatternQuality below.
            builder.SetQuality(rasterizer.cags());
            builder.SetCancellation(rasterizer.cagt());
            builder.SetKeepAll(stopAtFirst);
            builder.SetOrigins(new Dictionary<int, Cad2DPoint>(origins));
            builder.SetIndex(index);
            builder.SetAngle(hatch.HatchAngle);
            builder.SetPatternQuality(quality);
            builder.SetIsAlternate(shiftOrigins);
            builder.SetAnchor(GetHatchOrigin(hatch));
            builder.SetIsClosed(closedPattern);
            builder.SetFillMode(rasterizer.cafw);

            builders.Add(builder);

            // A dedicated thread is started for each definition, and all of them start before any
            // is joined.
            Thread thread = new Thread(builder.BuildLines);
            thread.Start();
            threads.Add(thread);

            rasterizer.cagt();
            rasterizer.cagt().ThrowIfCancellationRequested();

            if (stopAtFirst && results.Count > 0)
            {
                for (int x = 0; x < threads.Count; x++)
                {
                    if (threads[x].IsAlive)
                    {
                        continue;
                    }

                    if (builders[x].GetFigure() == null ||
                        builders[x].GetFigure().__n5afcb43d7b41b97ff6993159() <= 0)
                    {
                        continue;
                    }

                    results.Add(builders[x].GetFigure());
                    return results;
                }
            }
        }

        // The cancellation check runs before each join. If it throws, the threads not yet joined
        // are not waited for.
        foreach (var thread in threads)
        {
            rasterizer.cagt();
            rasterizer.cagt().ThrowIfCancellationRequested();
            thread.Join();
        }

        // Figures are read only after every thread has been joined. Null figures and figures whose
        // __n5afcb43d7b41b97ff6993159() is zero or less are dropped.
        foreach (var builder in builders)
        {
            if (builder.GetFigure() == null ||
                builder.GetFigure().__n5afcb43d7b41b97ff6993159() <= 0)
            {
                continue;
            }
            results.Add(builder.GetFigure());
        }

        return results;
    }

    /// <summary>
    /// The X value is read from the first ACAD xdata entry when its code is 1010, and the Y value
    /// from the second entry when its code is 1020. Each one defaults to 0. Example: [1010: 3.5,
    /// 1020: −2] gives (3.5, −2), while [1010: 3.5, 1040: 1] gives (3.5, 0). Fewer than two entries
    /// gives (0, 0).
    /// </summary>
    internal static PagePoint GetHatchOrigin(CadHatch hatch)
    {
        CadXdata data = hatch.XdataContainer.GetAcadData();

        double x = 0;
        double y = 0;

        if (data != null && data.DataList != null && data.DataList.Count > 1)
        {
            if (data.DataList[0].Code == 1010)
            {
                x = data.DataList[0].GetDoubleValue();
            }
            if (data.DataList[1].Code == 1020)
            {
                y = data.DataList[1].GetDoubleValue();
            }
        }

        PagePoint origin = new PagePoint(x, y);
        return origin;
    }

    /// <summary>
    /// Returns the largest Euclidean distance from the point to the four corners of the box.
    /// Example: point (0,0) with min (−1,−1) and max (3,2) gives distances 1.41, 2.24, 3.16 and
    /// 3.61, so the result is 3.61.
    /// </summary>
    internal static double MaxDistanceToCorners(PagePoint point, PagePoint min, PagePoint max)
    {
        double first = Math.Sqrt((point.atka() - min.atka()) * (point.atka() - min.atka()) + (point.atkc() - min.atkc()) * (point.atkc() - min.atkc()));
        double second = Math.Sqrt((point.atka() - min.atka()) * (point.atka() - min.atka()) + (point.atkc() - max.atkc()) * (point.atkc() - max.atkc()));
        double third = Math.Sqrt((point.atka() - max.atka()) * (point.atka() - max.atka()) + (point.atkc() - min.atkc()) * (point.atkc() - min.atkc()));
        double fourth = Math.Sqrt((point.atka() - max.atka()) * (point.atka() - max.atka()) + (point.atkc() - max.atkc()) * (point.atkc() - max.atkc()));

        double maximum = Math.Max(Math.Max(first, second), Math.Max(third, fourth));
        return maximum;
    }

    /// <summary>
    /// Points are taken in pairs (0,1), (2,3) and so on, and each pair becomes one HatchLine. An
    /// odd last point is ignored. Each point goes through the options and then the matrix.
    /// </summary>
    private ExportResult[] BuildSegments(DrawOptions options, TransformationMatrix matrix, List<PagePoint> points, EldeTixRasterizer rasterizer)
    {
        List<ExportResult> segments = new List<ExportResult>();

        for (int x = 0; x < points.Count - 1; x += 2)
        {
            HatchLine line = new HatchLine();
            segments.Add(line);

            PagePoint start = TransformPoint(points[x], options, matrix, rasterizer.cags());
            PagePoint end = TransformPoint(points[x + 1], options, matrix, rasterizer.cags());

            line.caaq(start, end);

            rasterizer.cagt();
            CancellationToken token = rasterizer.cagt();
            token.ThrowIfCancellationRequested();
        }

        return segments.ToArray();
    }

    /// <summary>
    /// Builds one HatchLine from end to end of the positions and puts the dash and gap on the pen,
    /// so a single line draws every dash. If the matrix changes lengths, the scaled dash and gap
    /// are taken from the first consecutive pairs whose untransformed lengths match them.
    /// dashLengths needs at least two entries.
    /// </summary>
    private BatchBuilder BuildDashedSegment(DrawOptions options, List<PagePoint> points, EntityRenderInfo renderInfo, TransformationMatrix matrix, double[] dashLengths, RasterizationQualityValue quality)
    {
        BatchBuilder batch = new BatchBuilder();
        batch.__n4eb8446ac51e286e70b92cf2(CadUtility.ceex(renderInfo));
        HatchLine line = new HatchLine();
        batch.__n891719284a443842bb815bb1(line);

        bool scaled = false;

        float dash, length = 0;

        if (points.Count > 1)
        {
            PagePoint start = TransformPoint(points[0], options, matrix, quality);
            PagePoint end = TransformPoint(points[1], options, matrix, quality);

            // The transformed length of the first pair is compared with its length under the
            // options alone, which is measured with a null matrix, to find out whether the matrix
            // scales lengths.
            length = (float)Point3D.Distance(new Point3D(start), new Point3D(end));

            PagePoint rawStart = TransformPoint(points[0], options, null, quality);
            PagePoint rawEnd = TransformPoint(points[1], options, null, quality);

            float rawLength = (float)Point3D.Distance(new Point3D(rawStart), new Point3D(rawEnd));
            if (Math.Abs(rawLength - length) > 0.0001f)
            {
                scaled = true;
            }
        }

        dash = (float)dashLengths[0];

        float gap = (float)dashLengths[1];

        if (scaled)
        {
            bool dashFound = false;
            bool gapFound = false;

            for (int x = 0; x < points.Count - 1; x++)
            {
                PagePoint start = TransformPoint(points[x], options, matrix, quality);
                PagePoint end = TransformPoint(points[x + 1], options, matrix, quality);

                PagePoint rawStart = TransformPoint(points[x], options, null, quality);
                PagePoint rawEnd = TransformPoint(points[x + 1], options, null, quality);

                double scaledLength = Point3D.Distance(new Point3D(start), new Point3D(end));
                double rawLength = Point3D.Distance(new Point3D(rawStart), new Point3D(rawEnd));

                if (Math.Abs(rawLength - dash) < 0.0001f && !dashFound)
                {
                    dash = (float)scaledLength;
                    dashFound = true;
                }

                if (Math.Abs(rawLength - gap) < 0.0001f && !gapFound)
                {
                    gap = (float)scaledLength;
                    gapFound = true;
                }

                if (dashFound && gapFound)
                {
                    break;
                }
            }
        }

        // With only two positions, that is a single dash, no dash pattern is set on the pen.
        if (points.Count > 2)
        {
            if (batch.__nad6d3001d1fc8d5c6b894124().cubj() == CapStyle.Round ||
                batch.__nad6d3001d1fc8d5c6b894124().cubl() == CapStyle.Round)
            {
                // With round caps, dash and gap are divided by the pen width, and one is taken from
                // the dash and added to the gap to allow for the cap length.
                float[] pattern = new float[] { dash, gap };

                // The width is at least 1. Example: width 2, dash 6 and gap 4 give {6/2 − 1, 4/2 +
                // 1} = {2, 3}.
                float width = Math.Max(batch.__nad6d3001d1fc8d5c6b894124().cubf(), 1);

                for (int x = 0; x < pattern.Length; x++)
                {
                    pattern[x] = pattern[x] / width + ((x % 2 != 0) ? 1 : -1);
                }

                batch.__nad6d3001d1fc8d5c6b894124().cuca(pattern);
            }
            else
            {
                batch.__nad6d3001d1fc8d5c6b894124().cuca(new float[] { dash, gap });
            }
        }

        // The caller's positions are sorted in place by X, with ties broken by Y. The line runs
        // between the extreme points and cubu gets the dash minus the first pair's length, for
        // example 5 − 3 = 2. With no positive dash, the line keeps no end points.
        if (dash > 0)
        {
            PagePoint firstPoint = new PagePoint(points[0].atka(), points[0].atkc());

            points.Sort(CompareByYThenX);

            // For a vertical run, where the first two sorted points share an X, the line starts at
            // whichever end lies nearer in Y to the original first point, and the length is
            // measured from the pair at that end.
            if (Math.Abs(points[0].atka() - points[1].atka()) < 0.0001f)
            {
                if (Math.Abs(firstPoint.atkc() - points[0].atkc()) > Math.Abs(firstPoint.atkc() - points[points.Count - 1].atkc()))
                {
                    line.caaq(TransformPoint(points[points.Count - 1], options, matrix, quality), TransformPoint(points[0], options, matrix, quality));
                    PagePoint lastPoint = TransformPoint(points[points.Count - 1], options, matrix, quality);
                    PagePoint beforeLast = TransformPoint(points[points.Count - 2], options, matrix, quality);
                    length = (float)Point3D.Distance(new Point3D(lastPoint), new Point3D(beforeLast));

                    batch.__nad6d3001d1fc8d5c6b894124().cubu(dash - length);
                }
                else
                {
                    line.caaq(TransformPoint(points[0], options, matrix, quality), TransformPoint(points[points.Count - 1], options, matrix, quality));
                    PagePoint first = TransformPoint(points[0], options, matrix, quality);
                    PagePoint second = TransformPoint(points[1], options, matrix, quality);
                    length = (float)Point3D.Distance(new Point3D(first), new Point3D(second));

                    batch.__nad6d3001d1fc8d5c6b894124().cubu(dash - length);
                }
            }
            else
            {
                line.caaq(TransformPoint(points[0], options, matrix, quality), TransformPoint(points[points.Count - 1], options, matrix, quality));
                batch.__nad6d3001d1fc8d5c6b894124().cubu(dash - length);
            }
        }
        return batch;
    }

    /// <summary>
    /// Fills a HatchSegmentContext and runs BuildDashRows forwards with step +1. If that pass asks
    /// for a reverse, it runs again from one row back with step −1. Both passes add to the same
    /// batch.
    /// </summary>
    internal BatchBuilder BuildDashedLines(double angle, EntityRenderInfo renderInfo, CadHatchPatternData pattern, PagePoint centre, double repeatScale, TransformationMatrix matrix, List<PagePoint> boundary, bool isClosed, EldeTixRasterizer rasterizer, bool stopAtFirst, Cad2DPoint origin)
    {
        double rowStep;
        double[] dashes;
        // Angle of the pattern line relative to the hatch angle. Rows are built in a frame rotated
        // by this angle.
        double relativeAngle = angle - pattern.LineAngle;

        // The array has at least two entries, so a single-entry pattern gets a zero gap. Example:
        // {3} becomes {3, 0}.
        dashes = new double[Math.Max(2, pattern.DashLengths.Count)];
        double dashTotal = 0;
        double leadingGap = 0;
        int skip = 0;
        PagePoint rowOrigin;
        BatchBuilder result;

        // A leading negative entry is a gap whose size is moved to the end of the array, and it
        // still counts towards dashTotal. DashLengths must not be empty.
        if (pattern.DashLengths[0] < 0)
        {
            leadingGap = -pattern.DashLengths[0];
            skip = 1;

            dashes[pattern.DashLengths.Count - 1] = leadingGap;
            dashTotal = leadingGap;
        }

        // Every entry is stored as an absolute value. Position in the array, not sign, decides
        // what is dash and what is gap.
        for (int x = 0; x < pattern.DashLengths.Count - skip; x++)
        {
            dashes[x] = Math.Abs(pattern.DashLengths[x + skip]);
            dashTotal += dashes[x];
        }
        // With a leading gap and three or five dash entries, the rotated gap sits last. It is
        // merged into the entry before it and the array shrinks by one. Example: {-1, 2, -3} gives
        // {2, 3, 1} and then {2, 4}.
        if (pattern.DashLengths[0] < 0 && (pattern.DashLengthCount == 3 || pattern.DashLengthCount == 5))
        {
            dashes[pattern.DashLengthCount - 2] += dashes[pattern.DashLengthCount - 1];
            Array.Resize(ref dashes, pattern.DashLengthCount - 1);
        }

        // rowStep is the Y component of the rotated line offset. It is kept at a magnitude of at
        // least 0.0001 with its sign preserved. Example: 0.00002 becomes 0.0001, and −0.00002
        // becomes −0.0001.
        PagePoint offset = GeometryUtils.czxn(new PagePoint(pattern.LineOffset.X, pattern.LineOffset.Y), relativeAngle, new PagePoint(0, 0), true);

        rowStep = offset.atkc();

        bool negative = rowStep < 0;
        rowStep = Math.Max(Math.Abs(rowStep), (double)Math.Abs(0.0001f));
        if (negative)
        {
            rowStep = -rowStep;
        }

        // At a relative angle of −90 the raw Y component is used, and at −270 the raw X component.
        // Both bypass the minimum set above.
        if (Math.Abs(relativeAngle + 90) < 0.0001f)
        {
            rowStep = offset.atkc();
        }
        if (Math.Abs(relativeAngle + 270) < 0.0001f)
        {
            rowStep = offset.atka();
        }

        PagePoint start = new PagePoint(origin.X, origin.Y);

        if (dashes.Length != 0)
        {
            start = GeometryUtils.czxn(start, relativeAngle, centre, true);
        }
        rowOrigin = new PagePoint(start.atka(), start.atkc());

        // repeatScale is truncated to the number of rows. spacing is how far each row is extended
        // past its ends. Example: repeatScale 40.7 with dashTotal 6 gives 40 rows and a spacing of
        // 244.2.
        int repeatCount = (int)repeatScale;
        double spacing = repeatScale * dashTotal;

        result = new BatchBuilder(CadUtility.ceex(renderInfo));
        DrawOptions options = new DrawOptions();
        // The options are given the negative of the angle the boundary is rotated by below, around
        // the same centre.
        options.agrl(-relativeAngle, centre);

        List<PagePoint> rotated = TransformAndBound(boundary, relativeAngle, centre, true, out PagePoint min, out PagePoint max);

        HatchSegmentContext context = new HatchSegmentContext();

        context.SetContext(renderInfo);
        context.SetPoints(rotated);
        context.SetStartAngle(angle);
        context.SetBaseX(min.atka());
        context.SetBaseY(origin.Y);
        context.SetEndX(max.atka());
        context.SetOrigin(rowOrigin);
        context.SetSpacing(spacing);
        context.SetDashLengths(dashes);
        // PatternAngle holds the leading gap. Later helpers use it as a distance along the row.
        context.SetPatternAngle(leadingGap);
        context.SetPattern(options);
        context.SetMatrix(matrix);
        context.SetShift(offset);
        context.SetStepScale(rowStep);
        context.SetRepeatCount(repeatCount);
        context.SetCurrentIndex(1);
        context.SetIsClosed(isClosed);
        context.SetProgress(rasterizer);

        bool reverse;

        result.aoyn(BuildDashRows(context, stopAtFirst, out reverse));

        // The second pass starts from the first pass's start point minus one offset, with BaseY
        // one rowStep below the value the first pass left. It steps with −1 per row.
        if (reverse)
        {
            rowOrigin = new PagePoint(start.atka() - offset.atka(), start.atkc() - offset.atkc());
            context.SetBaseY(context.BaseY() - rowStep);
            context.SetOrigin(rowOrigin);
            context.SetCurrentIndex(-1);

            result.aoyn(BuildDashRows(context, stopAtFirst, out reverse));
        }

        return result;
    }

    /// <summary>
    /// For each row up to RepeatCount, the line from BaseX to EndX at BaseY is built with sin and
    /// cos around the row origin and extended by Spacing at both ends. Its crossings with the
    /// boundary give the spans that become dashes. After each row the origin moves by step × Shift,
    /// and BaseY moves by step × StepScale.
    /// </summary>
    private ExportResult[] BuildDashRows(HatchSegmentContext context, bool stopAtFirst, out bool reverse)
    {
        bool hadSegments = false;
        List<ExportResult> results = new List<ExportResult>();

        double radians = AngleMath.afal(context.StartAngle());
        double sin = Math.Sin(radians);

        double cos = Math.Cos(radians);

        int direction = DirectionSign(context.StartAngle());

        double dashTotal = SumArray(context.DashLengths());

        double sumX = 0;
        double sumY = 0;

        // The rotated boundary ends with its first point repeated, so the first vertex counts
        // twice in the centroid.
        var coordinates = SplitCoordinates(context.Points(), (px, py) =>
        {
            sumX += px;
            sumY += py;
        });

        double[] xs = coordinates.Key;
        double[] ys = coordinates.Value;

        double centreX = sumX / xs.Length;
        double centreY = sumY / ys.Length;

        double originX = context.Origin().atka();
        double originY = context.Origin().atkc();
        double firstDistance = 0;

        int step = context.CurrentIndex();
        int firstRowAfterHit = int.MaxValue;

        int row = 0;
        for (; row < context.RepeatCount(); row++)
        {
            PagePoint start = GeometryUtils.czxn(context.BaseX(), context.BaseY(), sin, cos, originX, originY);
            PagePoint end = GeometryUtils.czxn(context.EndX(), context.BaseY(), sin, cos, originX, originY);

            // The end point is moved so that the row starts at the current origin.
            end.atkb(end.atka() + (originX - start.atka()));
            end.atkd(end.atkc() + (originY - start.atkc()));

            start = ComputeOffsetPoint(originX, originY, end.atka(), end.atkc(), -context.Spacing());
            end = ComputeOffsetPoint(end.atka(), end.atkc(), start.atka(), start.atkc(), context.Spacing() * direction);

            if (row == 0)
            {
                firstDistance = AngleMath.afat(centreX, centreY, start.atka(), start.atkc(), end.atka(), end.atkc());
            }
            else if (row == 1)
            {
                double distance = AngleMath.afat(centreX, centreY, start.atka(), start.atkc(), end.atka(), end.atkc());

                // If row 1 gives a larger value than row 0 for the centroid, with the same sign,
                // and nothing has crossed yet, the rows are heading away from the shape. The pass
                // stops and asks for the reverse pass.
                if (Math.Abs(distance) > Math.Abs(firstDistance) &&
                    !hadSegments && Math.Sign(distance) == Math.Sign(firstDistance))
                {
                    reverse = true;

                    return results.ToArray();
                }
            }

            List<PagePoint> crossings = FindPolygonCrossings(xs, ys, start.atka(), start.atkc(), end.atka(), end.atkc(), context.Progress().cagt());

            // After the first row with crossings, scanning stops at the first row that has none.
            if (hadSegments)
            {
                firstRowAfterHit = Math.Min(firstRowAfterHit, row);
                if (crossings.Count == 0)
                {
                    break;
                }
            }

            hadSegments = AddRowSegments(context, crossings, start, end, results, dashTotal);

            originX += step * context.Shift().atka();
            originY += step * context.Shift().atkc();
            context.SetBaseY(context.BaseY() + step * context.StepScale());

            // In stop-at-first mode the pass returns after the first row that produced output, and
            // no reverse pass is requested.
            if (stopAtFirst && results.Count > 0)
            {
                reverse = false;
                return results.ToArray();
            }

            ThrowIfCancelled(context.Progress());
        }

        // A reverse pass is requested when row 0 already crossed the boundary, which makes the
        // first row after a hit row 1, or when every row was used without stopping.
        reverse = firstRowAfterHit == 1 || row == context.RepeatCount();
        return results.ToArray();
    }

    /// <summary>
    /// Sorted crossings are paired (0,1), (2,3) and so on into inside spans, and an odd last
    /// crossing is ignored. extraPoint is shared by all spans of the row, and ComputeDashPositions
    /// moves it in place, so each span after the first starts from where the previous one left it.
    /// </summary>
    private bool AddRowSegments(HatchSegmentContext context, List<PagePoint> crossings, PagePoint rowStart, PagePoint rowEnd, List<ExportResult> results, double dashTotal)
    {
        bool added = false;
        if (crossings.Count > 0)
        {
            added = true;

            PagePoint extraPoint = ComputeOffsetPoint(rowStart.atka(), rowStart.atkc(), rowEnd.atka(), rowEnd.atkc(), context.PatternAngle());

            for (int x = 0; x < crossings.Count - 1; x += 2)
            {
                results.AddRange(EnumerateSegments(context, context.IsClosed(), rowStart, rowEnd, crossings[x], crossings[x + 1], dashTotal, extraPoint));
                ThrowIfCancelled(context.Progress());
            }
        }
        return added;
    }

    /// <summary>
    /// An iterator, so its body runs only when AddRange enumerates it. Closed patterns give one
    /// dashed line unless the fill mode is Aboveline; in every other case each dash pair becomes
    /// its own line.
    /// </summary>
    private IEnumerable<ExportResult> EnumerateSegments(HatchSegmentContext context, bool isClosedPath, PagePoint startPoint, PagePoint endPoint, PagePoint firstPoint, PagePoint lastPoint, double spacing, PagePoint extraPoint)
    {
        List<PagePoint> positions = ComputeDashPositions(startPoint, endPoint, firstPoint, lastPoint, context.DashLengths(), spacing, context.PatternAngle(), extraPoint, context.Progress().cagt());
        if (positions.Count > 0)
        {
            if (isClosedPath && !(context.Progress().cafw == FillMode.Aboveline))
            {
                yield return BuildDashedSegment(context.Pattern(), positions, context.Context(), context.Matrix(), context.DashLengths(), context.Progress().cags());
            }
            else
            {
                ExportResult[] segments = BuildSegments(context.Pattern(), context.Matrix(), positions, context.Progress());

                foreach (ExportResult segment in segments)
                {
                    yield return segment;
                }
            }
        }
    }

    /// <summary>
    /// Copies the X values into one array and the Y values into another, and calls the callback
    /// once per point in order.
    /// </summary>
    internal static KeyValuePair<double[], double[]> SplitCoordinates(List<PagePoint> points, DoubleAction<double, double> callback)
    {
        double[] xs = new double[points.Count];
        double[] ys = new double[points.Count];

        for (int x = 0; x < points.Count; x++)
        {
            xs[x] = points[x].atka();
            ys[x] = points[x].atkc();
            callback(xs[x], ys[x]);
        }

        return new KeyValuePair<double[], double[]>(xs, ys);
    }

    internal static void ThrowIfCancelled(EldeTixRasterizer rasterizer)
    {
        rasterizer.cagt();
        rasterizer.cagt().ThrowIfCancellationRequested();
    }

    internal static double SumArray(double[] values)
    {
        double sum = 0;

        foreach (double value in values)
        {
            sum += value;
        }

        return sum;
    }

    /// <summary>
    /// Returns −1 within 0.00001 of 90 or 270 degrees, and 1 otherwise. Example: 90.000001 gives
    /// −1, and 45 gives 1.
    /// </summary>
    internal static int DirectionSign(double angle)
    {
        return Math.Abs(angle - 90) < 0.00001 || Math.Abs(angle - 270) < 0.00001 ? -1 : 1;
    }

    /// <summary>
    /// The point goes through the options first, then through bfhx with the matrix. A null matrix
    /// skips the matrix step, which is how BuildDashedSegment measures untransformed lengths.
    /// </summary>
    internal static PagePoint TransformPoint(PagePoint point, DrawOptions options, TransformationMatrix matrix, RasterizationQualityValue quality)
    {
        PagePoint result = options.agrf(point);
        result = matrix == null ? result : CadEntityConverter.bfhx(result, matrix, quality);
        result.atkf(0);
        return result;
    }

    /// <summary>
    /// Returns a flat list of dash start and end points, clipped to the span from first to last. A
    /// backward pass runs only when offset is above 0: it steps extraPoint backwards through the
    /// pattern pairs until the offset is used up. The forward pass then starts at offset plus the
    /// whole periods that fit before the nearer span end. It stops at the row length or once
    /// ClipSegment reports the span finished.
    /// </summary>
    internal static List<PagePoint> ComputeDashPositions(PagePoint start, PagePoint end, PagePoint first, PagePoint last, double[] dashLengths, double spacing, double offset, PagePoint extraPoint, CancellationToken token)
    {
        List<PagePoint> positions = new List<PagePoint>();

        double distance = offset;
        bool done = false;

        while (distance > 0 && !done)
        {
            // Pairs are read backwards as (gap at x, dash at x−1). Example: with three entries
            // only the pair (2,1) is read.
            for (int x = dashLengths.Length - 1; x > 0; x -= 2)
            {
                PagePoint dashEnd = ComputeOffsetPoint(extraPoint.atka(), extraPoint.atkc(), start.atka(), start.atkc(), -dashLengths[x]);
                PagePoint dashStart = ComputeOffsetPoint(dashEnd.atka(), dashEnd.atkc(), start.atka(), start.atkc(), -dashLengths[x - 1]);

                distance -= dashLengths[x] + dashLengths[x - 1];

                extraPoint.atkb(dashStart.atka());
                extraPoint.atkd(dashStart.atkc());

                if (ClipSegment(first, last, dashEnd, dashStart, ref positions))
                {
                    done = true;
                    break;
                }

                token.ThrowIfCancellationRequested();
            }
        }

        distance = offset;

        double toFirst = AngleMath.afar(start, first);
        double toLast = AngleMath.afar(start, last);

        // Example: offset 1, spacing 6 and the nearer span end at 20 give (int)(20/6) = 3 whole
        // periods, so the forward pass starts at 19.
        distance += (int)(Math.Min(toFirst, toLast) / spacing) * spacing;

        done = false;

        double length = AngleMath.afar(start, end);

        while (distance < length && !done)
        {
            for (int x = 0; x < dashLengths.Length - 1; x += 2)
            {
                PagePoint dashStart = ComputeOffsetPoint(start.atka(), start.atkc(), end.atka(), end.atkc(), distance);
                PagePoint dashEnd = ComputeOffsetPoint(dashStart.atka(), dashStart.atkc(), end.atka(), end.atkc(), dashLengths[x]);

                distance += dashLengths[x] + dashLengths[x + 1];

                if (ClipSegment(first, last, dashStart, dashEnd, ref positions))
                {
                    done = true;
                    break;
                }

                token.ThrowIfCancellationRequested();
            }
        }

        return positions;
    }

    /// <summary>
    /// Appends the part of the dash that lies within the span from first to last, always as a pair
    /// of points. Returns true when the dash covers the whole span. It also returns true when this
    /// dash added nothing after earlier dashes had, which means the dashes have passed the span.
    /// </summary>
    private static bool ClipSegment(PagePoint first, PagePoint last, PagePoint dashStart, PagePoint dashEnd, ref List<PagePoint> positions)
    {
        bool startOnClip;
        bool endOnClip;
        bool finished;

        bool firstInside = IsPointOnSegment(dashStart, dashEnd, first);
        bool lastInside = IsPointOnSegment(dashStart, dashEnd, last);

        if (firstInside & lastInside)
        {
            positions.Add(first);
            positions.Add(last);
            finished = true;
        }
        else
        {
            int count = positions.Count;

            startOnClip = IsPointOnSegment(first, last, dashStart);
            endOnClip = IsPointOnSegment(first, last, dashEnd);

            if (startOnClip & endOnClip)
            {
                positions.Add(dashStart);
                positions.Add(dashEnd);
            }
            else if (lastInside)
            {
                if (startOnClip)
                {
                    positions.Add(dashStart);
                    positions.Add(last);
                }

                if (endOnClip)
                {
                    positions.Add(dashEnd);
                    positions.Add(last);
                }
            }
            else if (firstInside)
            {
                if (startOnClip)
                {
                    positions.Add(dashStart);
                    positions.Add(first);
                }

                if (endOnClip)
                {
                    positions.Add(dashEnd);
                    positions.Add(first);
                }
            }

            // Example: a dash lying wholly before the span adds nothing while the list is still
            // empty, so scanning goes on.
            finished = count == positions.Count && positions.Count > 0;
        }

        return finished;
    }

    /// <summary>
    /// Moves from (x1,y1) along the line through both points. When the line is vertical within
    /// 0.001, a positive distance moves towards (x2,y2). Otherwise a positive distance moves
    /// towards larger X, whichever side (x2,y2) is on. Example: from (0,0) with distance 5, both
    /// (3,4) and (−3,−4) as second point give (3,4).
    /// </summary>
    internal static PagePoint ComputeOffsetPoint(double x1, double y1, double x2, double y2, double distance)
    {
        PagePoint result;
        double slope;
        double x;

        if (Math.Abs(x2 - x1) < 0.001)
        {
            if (y1 > y2)
            {
                result = distance > 0 ? new PagePoint(x1, y1 - distance) : new PagePoint(x1, y1 + Math.Abs(distance));
            }
            else
            {
                result = distance < 0 ? new PagePoint(x1, y1 - Math.Abs(distance)) : new PagePoint(x1, y1 + distance);
            }
        }
        else
        {
            slope = (y2 - y1) / (x2 - x1);
            x = x1 + (distance < 0 ? -1 : 1) * Math.Sqrt(distance * distance / (1 + slope * slope));

            double y = slope * (x - x1) + y1;

            result = new PagePoint(x, y);
        }

        return result;
    }

    /// <summary>
    /// An edge counts when its lower end lies below y − 1e-05 and its upper end lies above it. A
    /// vertex exactly at y is therefore counted only by the edges that rise to it. Crossings are
    /// sorted by X.
    /// </summary>
    internal static List<PagePoint> CollectHorizontalCrossings(List<PagePoint> points, double y, double minX, double maxX, CancellationToken token)
    {
        List<PagePoint> crossings = new List<PagePoint>();
        double level = y - 1e-05;

        for (int x = 0; x < points.Count - 1; x++)
        {
            double low = Math.Min(points[x].atkc(), points[x + 1].atkc());
            double high = Math.Max(points[x].atkc(), points[x + 1].atkc());

            if (low < level && high > level)
            {
                PagePoint lineStart = new PagePoint(minX, y);
                PagePoint lineEnd = new PagePoint(maxX, y);

                PagePoint crossing = AngleMath.afao(points[x], points[x + 1], lineStart, lineEnd);
                crossings.Add(crossing);
            }

            token.ThrowIfCancellationRequested();
        }

        crossings.Sort(CompareByX);
        return crossings;
    }

    /// <summary>
    /// An edge is skipped if the row start lies exactly on its line, or if the row start and end
    /// are not on opposite sides of it. It gives an intersection when its endpoints lie on opposite
    /// sides of the row line. Otherwise each endpoint whose afaq value is within 0.00001 of zero is
    /// added once. Sorting by X lets callers pair crossings into spans.
    /// </summary>
    internal static List<PagePoint> FindPolygonCrossings(double[] xs, double[] ys, double startX, double startY, double endX, double endY, CancellationToken token)
    {
        List<PagePoint> crossings = new List<PagePoint>();

        for (int x = 0; x < xs.Length - 1; x++)
        {
            double startSide = AngleMath.afaq(xs[x], ys[x], xs[x + 1], ys[x + 1], startX, startY);
            if (Math.Abs(startSide) == 0)
            {
                continue;
            }

            double endSide = AngleMath.afaq(xs[x], ys[x], xs[x + 1], ys[x + 1], endX, endY);
            if (startSide * endSide >= 0)
            {
                continue;
            }

            double firstSide = AngleMath.afaq(startX, startY, endX, endY, xs[x], ys[x]);
            double secondSide = AngleMath.afaq(startX, startY, endX, endY, xs[x + 1], ys[x + 1]);

            if (firstSide * secondSide < 0)
            {
                PagePoint crossing = AngleMath.afao(xs[x], ys[x], xs[x + 1], ys[x + 1], startX, startY, endX, endY);
                crossings.Add(crossing);
            }
            else
            {
                AddIfOnLine(ref crossings, firstSide, new PagePoint(xs[x], ys[x]));
                AddIfOnLine(ref crossings, secondSide, new PagePoint(xs[x + 1], ys[x + 1]));
            }

            token.ThrowIfCancellationRequested();
        }

        crossings.Sort(CompareByX);

        return crossings;
    }

    private static void AddIfOnLine(ref List<PagePoint> crossings, double side, PagePoint point)
    {
        if (Math.Abs(side) < 0.00001 && !crossings.Contains(point))
        {
            crossings.Add(point);
        }
    }

    /// <summary>
    /// The point must first pass AngleMath.afan with tolerance 0.5. It is then checked, bounds
    /// included, along the segment's larger axis. A segment shorter than 0.0001 on both axes always
    /// returns false. Example: for (0,0)→(10,2), X is the larger axis, so the point's X must be
    /// between 0 and 10.
    /// </summary>
    internal static bool IsPointOnSegment(PagePoint start, PagePoint end, PagePoint point)
    {
        bool result;

        if (AngleMath.afan(start, end, point, 0.5))
        {
            double dx = end.atka() - start.atka();
            double dy = end.atkc() - start.atkc();

            if (Math.Abs(dx) < 0.0001f && Math.Abs(dy) < 0.0001f)
            {
                result = false;
            }
            else
            {
                if (Math.Abs(dx) >= Math.Abs(dy))
                {
                    result = dx > 0 ? start.atka() <= point.atka() && point.atka() <= end.atka() : end.atka() <= point.atka() && point.atka() <= start.atka();
                }
                else
                {
                    result = dy > 0 ? start.atkc() <= point.atkc() && point.atkc() <= end.atkc() : end.atkc() <= point.atkc() && point.atkc() <= start.atkc();
                }
            }
        }
        else
        {
            result = false;
        }

        return result;
    }

    /// <summary>
    /// Each point is rotated by the angle about the centre, and the box of the rotated points is
    /// tracked. The bounds start at float extremes, so an empty input gives min above max. The
    /// closing copy of the first point is added after the bounds are taken.
    /// </summary>
    internal static List<PagePoint> TransformAndBound(List<PagePoint> points, double angle, PagePoint centre, bool close, out PagePoint min, out PagePoint max)
    {
        List<PagePoint> result = new List<PagePoint>();

        PagePoint rotated;
        double minX = float.MaxValue;
        double maxX = float.MinValue;
        double minY = float.MaxValue;
        double maxY = float.MinValue;

        double radians = AngleMath.afal(angle);
        double sin = Math.Sin(radians);
        double cos = Math.Cos(radians);

        foreach (PagePoint point in points)
        {
            rotated = GeometryUtils.czxn(point, sin, cos, centre);
            result.Add(rotated);

            minX = Math.Min(minX, rotated.atka());
            maxX = Math.Max(maxX, rotated.atka());
            minY = Math.Min(minY, rotated.atkc());
            maxY = Math.Max(maxY, rotated.atkc());
        }

        min = new PagePoint(minX, minY);
        max = new PagePoint(maxX, maxY);

        if (close && result.Count > 0)
        {
            result.Add(result[0]);
        }

        return result;
    }

    /// <summary>
    /// Perpendicular distance from the point to the infinite line through a and b. Example: a
    /// (0,0), b (4,0) and point (1,3) give |−12| / 4 = 3. Equal a and b divide by zero.
    /// </summary>
    internal static double PointLineDistance(PagePoint a, PagePoint b, PagePoint point)
    {
        double distance = Math.Abs((b.atkc() - a.atkc()) * point.atka() - (b.atka() - a.atka()) * point.atkc() + b.atka() * a.atkc() - b.atkc() * a.atka()) / Math.Sqrt((a.atka() - b.atka()) * (a.atka() - b.atka()) + (a.atkc() - b.atkc()) * (a.atkc() - b.atkc()));
        return distance;
    }

    private static int CompareByX(PagePoint first, PagePoint second)
    {
        double x = first.atka();
        return x.CompareTo(second.atka());
    }

    /// <summary>
    /// Despite the name, points are ordered by X first. Y breaks a tie only when the X values are
    /// within 0.0001.
    /// </summary>
    internal static int CompareByYThenX(PagePoint first, PagePoint second)
    {
        return Math.Abs(first.atka() - second.atka()) < 0.0001f ?
            first.atkc().CompareTo(second.atkc()) : first.atka().CompareTo(second.atka());
    }

    /// <summary>
    /// Low quality never counts as far. Medium counts when either offset exceeds 5000, and High
    /// when either exceeds 100000.
    /// </summary>
    private bool IsFarFromOrigin(double offsetX, double offsetY, RasterizationQualityValue quality)
    {
        return quality == RasterizationQualityValue.Medium && (Math.Abs(offsetX) > 5000 || Math.Abs(offsetY) > 5000) ? true : quality == RasterizationQualityValue.High && (Math.Abs(offsetX) > 100000 || Math.Abs(offsetY) > 100000);
    }

    /// <summary>
    /// Adds up magnitudes, so negative gaps count as lengths. Example: {2, −1, 0.5} gives 3.5.
    /// </summary>
    internal static double SumAbsoluteValues(List<double> values)
    {
        double sum = 0;

        for (int x = 0; x < values.Count; x++)
        {
            sum += Math.Abs(values[x]);
        }
        return sum;
    }

    /// <summary>
    /// Mutable holder for one row scan, filled by BuildDashedLines and read by BuildDashRows,
    /// AddRowSegments and EnumerateSegments. BuildDashRows changes BaseY in place on every row.
    /// </summary>
    internal sealed class HatchSegmentContext
    {
        private EntityRenderInfo context;
        /// <summary>
        /// Boundary rotated into the row frame and closed.
        /// </summary>
        private List<PagePoint> points;
        private double startAngle;
        /// <summary>
        /// baseX and endX hold the X extent of the rotated boundary, the span that every row covers
        /// before extension.
        /// </summary>
        private double baseX;
        /// <summary>
        /// Y of the current row. It is advanced by currentIndex × stepScale after each row.
        /// </summary>
        private double baseY;
        private double endX;
        /// <summary>
        /// Current row origin, moved by shift after each row.
        /// </summary>
        private PagePoint origin;
        /// <summary>
        /// Extra length added past each row end. It is also the period used to skip ahead in
        /// ComputeDashPositions.
        /// </summary>
        private double spacing;
        private double[] dashLengths;
        /// <summary>
        /// Holds the leading pattern gap, used as a distance.
        /// </summary>
        private double patternAngle;
        /// <summary>
        /// Options used to map dash points back out of the rotated frame.
        /// </summary>
        private DrawOptions pattern;
        private TransformationMatrix matrix;
        private PagePoint shift;
        private double stepScale;
        /// <summary>
        /// Upper limit on rows per pass.
        /// </summary>
        private int repeatCount;
        /// <summary>
        /// +1 on the forward pass and −1 on the reverse pass.
        /// </summary>
        private int currentIndex;
        private bool isClosed;
        /// <summary>
        /// Rasterizer used for the cancellation token, the quality and the fill mode.
        /// </summary>
        private EldeTixRasterizer progress;

        public HatchSegmentContext() { }

        public EntityRenderInfo Context() { return this.context; }

        public void SetContext(EntityRenderInfo value) { this.context = value; }

        public List<PagePoint> Points() { return this.points; }

        public void SetPoints(List<PagePoint> value) { this.points = value; }

        public double StartAngle() { return this.startAngle; }

        public void SetStartAngle(double value) { this.startAngle = value; }

        public double BaseX() { return this.baseX; }

        public void SetBaseX(double value) { this.baseX = value; }

        public double BaseY() { return this.baseY; }

        public void SetBaseY(double value) { this.baseY = value; }

        public double EndX() { return this.endX; }

        public void SetEndX(double value) { this.endX = value; }

        public PagePoint Origin() { return this.origin; }

        public void SetOrigin(PagePoint value) { this.origin = value; }

        public double Spacing() { return this.spacing; }

        public void SetSpacing(double value) { this.spacing = value; }

        public double[] DashLengths() { return this.dashLengths; }

        public void SetDashLengths(double[] value) { this.dashLengths = value; }

        public double PatternAngle() { return this.patternAngle; }

        public void SetPatternAngle(double value) { this.patternAngle = value; }

        public DrawOptions Pattern() { return this.pattern; }

        public void SetPattern(DrawOptions value) { this.pattern = value; }

        public TransformationMatrix Matrix() { return this.matrix; }

        public void SetMatrix(TransformationMatrix value) { this.matrix = value; }

        public PagePoint Shift() { return this.shift; }

        public void SetShift(PagePoint value) { this.shift = value; }

        public double StepScale() { return this.stepScale; }

        public void SetStepScale(double value) { this.stepScale = value; }

        public int RepeatCount() { return this.repeatCount; }

        public void SetRepeatCount(int value) { this.repeatCount = value; }

        public int CurrentIndex() { return this.currentIndex; }

        public void SetCurrentIndex(int value) { this.currentIndex = value; }

        public bool IsClosed() { return this.isClosed; }

        public void SetIsClosed(bool value) { this.isClosed = value; }

        public EldeTixRasterizer Progress() { return this.progress; }

        public void SetProgress(EldeTixRasterizer value) { this.progress = value; }
    }
}
