/*
 * Turns a hatch entity into exportable geometry: boundary outlines, a fill brush and, when the
 * pattern calls for it, generated pattern lines. GetBoundaryPoints converts the hatch's boundary
 * paths into keyed groups of point lists. It either keeps each path apart or chains loose edge
 * pieces into one outline, then attaches polyline-flagged paths as extra rings matched by seed
 * point. GetHatchNodes picks a brush per group from the pattern name and rasterization quality. It
 * then calls CreatePatternNodes, which starts one HatchPatternBuilder thread per pattern
 * definition and collects the builders' geometry. The static helpers below do scan-line
 * intersection, dash splitting and point transforms, and the cancellation token from
 * options.bcdl() is checked throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;
using ZenviNor.ImageOptions;
using ZenviNor.Exporters.CadGarmenixEntitiesExporter;
using ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D;

/// <summary>
/// Exporter for entities whose type name is HATCH. It has no fields, so each call works only on its
/// arguments and on the objects it creates.
/// </summary>
internal sealed class HatchGeometryHelper : EntityExporterBase
{
    #region Methods

    public HatchGeometryHelper()
    {
    }

    public override CadEntityTypeName __n0374b2b91a48b2b311e7c98a()
    {
        return CadEntityTypeName.HATCH;
    }

    /// <summary>
    /// Casts the entity to CadHatch, so any other entity type throws InvalidCastException here. It
    /// builds the nodes with the matrix taken from options and wraps them in one EntityGroup; a
    /// null node array gives a null result.
    /// </summary>
    public override GeometryResult __n4476248168223e4cdc75c37f(CadEntityBase entity, dje_zG53WDVUPVU7FWN6NENC8CEHQDQK6DSTG98N6QTTQX3T8JKMKHE4DZLRJY978QMF78A_ejd options, CadBlockRecord ralnonoColor)
    {
        EntityGroup commonEntity = new EntityGroup();
        CadHatch hatch = (CadHatch)entity;
        GeometryResult[] nodes = GetHatchNodes(hatch, options, ralnonoColor, options.__n0798734989933a9341147434());
        if (nodes == null)
            return null;
        commonEntity.avdz(nodes);
        return commonEntity;
    }

    /// <summary>
    /// Returns every boundary point of the hatch as one flat list: all rings of all keys,
    /// concatenated in the order the dictionary enumerates them. Because rings are joined end to
    /// end, callers cannot tell where one loop stops and the next begins.
    /// </summary>
    public override List<PointD> __n3f4c9f560dd5026de91f67e4(CadEntityBase entity, dje_zG53WDVUPVU7FWN6NENC8CEHQDQK6DSTG98N6QTTQX3T8JKMKHE4DZLRJY978QMF78A_ejd options)
    {
        // Negates the second axis with Scale(1, -1, 1) and combines that with the matrix
        // MatrixFactory derives from the extrusion direction. GetHatchNodes builds the same
        // matrix, so both methods see the same boundary coordinates.
        TransformationMatrix matrix = TransformationMatrix.Scale(1, -1, 1) * MatrixFactory.dhrj(((CadHatch)entity).ExtrusionDirection);
        Dictionary<int, List<List<PointD>>> dict = GetBoundaryPoints((CadHatch)entity, options, matrix);

        List<PointD> result = new List<PointD>();
        foreach (var points in dict)
        {
            foreach (var ps in points.Value)
                result.AddRange(ps);
        }
        return result;
    }

    public override List<PointD[]> __n7898ced1321f8889312b899a(CadEntityBase entity, ExportOptions options)
    {
        CadHatch hatch = (CadHatch)entity;
        // Everything after the matrix is left to the fcul method of a freshly created helper, and
        // its list of point arrays is returned unchanged.
        TransformationMatrix m = MatrixFactory.dhrb(options, true, true, false);
        dje_zTBTKJEKMY935KA4S96NS646S9M342WDJJGGKGUDAW92Y3XZWBDTBP9AP6KX5T5WTRH6TEWQA2DQVSXC84AX2WFAFT857LDDUK2_ejd e = new dje_zTBTKJEKMY935KA4S96NS646S9M342WDJJGGKGUDAW92Y3XZWBDTBP9AP6KX5T5WTRH6TEWQA2DQVSXC84AX2WFAFT857LDDUK2_ejd();
        return e.fcul(hatch, options, m);
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Get nodes for the hatch
    /// </summary>
    /// <param name="hatch">Hatch entity</param>
    /// <param name="options">Exporter options</param>
    /// <param name="ralnonoColor">Color of the entity</param>
    /// <param name="matrix">Transformation matrix</param>
    /// <returns>The nodes</returns>
    private GeometryResult[] GetHatchNodes(CadHatch hatch, dje_zG53WDVUPVU7FWN6NENC8CEHQDQK6DSTG98N6QTTQX3T8JKMKHE4DZLRJY978QMF78A_ejd options, CadBlockRecord ralnonoColor, TransformationMatrix matrix)
    {
        // Passed by ref to every CreatePatternNodes call in the region loop below. Once one call
        // sets it to true it stays true for every later region, which lifts the far-from-origin
        // gate and makes each later builder use full density.
        bool isLinetypeGenerationSupported = false;
        // Without the bcdj() settings object the quality falls back to Low, and Low alone is
        // enough to switch on batch rendering on the next line.
        RasterizationQualityValue quality = options.bcdj() == null ? RasterizationQualityValue.Low : options.bcdj().Quality.Hatch;
        // Batch rendering is on at Low quality, or for one specific pattern name at any quality
        // below High. When it is on, no pattern lines are generated at all and every group goes
        // through the brush-only branch with the 50% PercentBrush.
        bool useFillPatternBatchRendering = quality == RasterizationQualityValue.Low ||
                                            (hatch.PatternName == StringDecoder.diwi(-943669439) &&
                                             quality != RasterizationQualityValue.High);
        List<GeometryResult> nodes = new List<GeometryResult>();

        // Boundary coordinates are computed in this mirrored extrusion space. The matrix argument
        // is applied only later, when CreatePolylines and the pattern builders emit points.
        TransformationMatrix boundaryMatrix = TransformationMatrix.Scale(1, -1, 1) * MatrixFactory.dhrj(hatch.ExtrusionDirection);
        Dictionary<int, List<List<PointD>>> dict = GetBoundaryPoints(hatch, options, boundaryMatrix);

        // A solid fill takes the block record's denw colour. Any other hatch asks GetFillColor,
        // which returns options.bcdn() unless an xdata override applies.
        ColorValue hatchColor = (hatch.SolidFillFlag == 1) ? ralnonoColor.denw() : GetFillColor(hatch, options);
        // One pass per boundary group. The line-pattern branch can add nodes on every pass, while
        // the other branch covers the whole hatch at once and leaves the loop.
        foreach (var kv in dict)
        {
            HatchFill composite = new HatchFill();
            var points = kv.Value;
            if (points.Count > 0)
            {
                // Line-style patterns and pattern types 0 and 2 are drawn as a plain fill plus
                // separately generated pattern lines, but only when batch rendering is off. Every
                // other case becomes a single brush-filled composite.
                if ((IsLinePattern(hatch.PatternName) || hatch.HatchPatternType == 0 || hatch.HatchPatternType == 2) && !useFillPatternBatchRendering)
                {
                    // The plain fill is emitted only when the hatch colour differs from
                    // options.bcdn(), so a hatch in that colour gets pattern lines only.
                    if (hatchColor != options.bcdn())
                    {
                        composite.__nf39fd9d5f364de27a972b4a1(new ColorBrush(hatchColor));
                        composite.avdz(CreatePolylines(points, matrix, options.bcdk()));
                        nodes.Add(composite);
                    }

                    // Merges all rings of this group into one sequence, inserting the first point
                    // of the first ring before each later ring. For example, rings [A, B, C] and
                    // [D, E] become A, B, C, A, D, E, so islands reach the builders as part of one
                    // point run tied to the outer ring.
                    List<PointD> nextPoints = new List<PointD>();
                    for (int i = 0; i < points.Count; i++)
                    {
                        if (i > 0)
                            nextPoints.Add(points[0][0]);
                        nextPoints.AddRange(points[i]);
                    }

                    // useBatchRendering is false here, so each pattern definition is generated
                    // completely rather than stopping at the first geometry.
                    List<GeometryResult> result = CreatePatternNodes(hatch, ralnonoColor, nextPoints, quality, matrix, options, false, ref isLinetypeGenerationSupported);
                    if (result != null)
                        nodes.AddRange(result);
                }
                else
                {
                    // Rings are concatenated with no linking point. This list is used only by the
                    // probe call below.
                    List<PointD> nextPoints = new List<PointD>();
                    foreach (var p in points)
                        nextPoints.AddRange(p);
                    // Under batch rendering no builder runs. Otherwise this call runs with
                    // stop-at-first set and serves only as a probe of whether the pattern yields
                    // any geometry; its nodes are not added.
                    List<GeometryResult> batch = useFillPatternBatchRendering ? null : CreatePatternNodes(hatch, ralnonoColor, nextPoints, quality, matrix, options, true, ref isLinetypeGenerationSupported);
                    // The named pattern brush from FillFactory is used when the probe found
                    // geometry, or when the hatch has no pattern definitions, and never under
                    // batch rendering. Every other case falls back to the 50% shade brush.
                    if (((batch != null && batch.Count > 0) || hatch.NumberOfPatternDefinitions == 0) && !useFillPatternBatchRendering)
                    {
                        composite.__nf39fd9d5f364de27a972b4a1(FillFactory.ceab(hatch.PatternName, hatch.HatchAngle, ralnonoColor.denw(), hatchColor, hatch.SolidFillFlag == 1));
                    }
                    else
                    {
                        //If pattern not found use solid
                        composite.__nf39fd9d5f364de27a972b4a1(new PercentBrush(ShadeDensity.Percent50, ralnonoColor.denw(), hatchColor));
                    }
                    // Collects the rings of every key in the dictionary, not only the current one.
                    // That is why the loop breaks right after adding this composite: the whole
                    // hatch becomes a single node.
                    List<List<PointD>> tmp = new List<List<PointD>>();
                    foreach (var intregionsPoints in dict)
                    {
                        tmp.AddRange(intregionsPoints.Value);
                    }
                    composite.avdz(CreatePolylines(tmp, matrix, options.bcdk()));
                    nodes.Add(composite);
                    break;
                }
            }

            // Checked once per group, after any nodes for that group have been added.
            options.bcdl().ThrowIfCancellationRequested();
        }
        return nodes.ToArray();
    }

    /// <summary>
    /// Returns boundary rings grouped by an integer key, where each list of point lists under a key
    /// is rendered together. Paths are read in one of two ways: each processable path as its own
    /// key, or every edge of every path chained greedily into one outline under key 0. When
    /// HatchStyle is not 2, polyline-flagged paths are then added, either as new keys or as extra
    /// closed rings under an existing key.
    /// </summary>
    internal static Dictionary<int, List<List<PointD>>> GetBoundaryPoints(CadHatch hatch, dje_zG53WDVUPVU7FWN6NENC8CEHQDQK6DSTG98N6QTTQX3T8JKMKHE4DZLRJY978QMF78A_ejd options, TransformationMatrix matrix)
    {

        Dictionary<int, List<List<PointD>>> result = new Dictionary<int, List<List<PointD>>>();

        // sortRequired stays true unless there are more than two paths and every path type matches
        // one of two layouts. In the first layout the first path is 33, every middle path is 33
        // and the last is 33 or 49. In the second, every path but the last is type 1 and the last
        // is type 17. For example, types [1, 1, 17] run the loop to its end, leave i equal to the
        // count and clear sortRequired.
        bool sortRequired = true;
        if (hatch.BoundaryPaths.Count > 2)
        {
            bool isFirstPathEdge = hatch.BoundaryPaths[0].PathType == 0x21; // 33;
            int i = 0;
            for (; i < hatch.BoundaryPaths.Count; i++)
            {
                CadHatchBoundaryPathContainer path = hatch.BoundaryPaths[i];
                if (isFirstPathEdge)
                {
                    if (i != hatch.BoundaryPaths.Count - 1 && path.PathType == 33)
                        continue;
                    if (i != hatch.BoundaryPaths.Count - 1)
                        break;
                    if (path.PathType == 33 || path.PathType == 49)
                        continue;
                    break;
                }
                // Read per position: before the last path this breaks on any type other than 1,
                // and at the last path it breaks on any type other than 17.
                if ((i == hatch.BoundaryPaths.Count - 1 || path.PathType != 1) && (i != hatch.BoundaryPaths.Count - 1 || path.PathType != 17))
                    break;
            }
            if (i == hatch.BoundaryPaths.Count)
                sortRequired = false;
        }

        // Each processable path gets the key equal to its index in BoundaryPaths. The counter also
        // advances for skipped paths, so keys can have gaps, such as 0 and 2 when path 1 is
        // rejected. All pieces of one path go into a single list, and type 33 paths are
        // reconnected end to end in CollectBoundaryPoints.
        if (sortRequired)
        {
            int counter = -1;

            foreach (CadHatchBoundaryPathContainer boundaryPath in hatch.BoundaryPaths)
            {
                counter++;
                List<PointD> list = new List<PointD>();
                if (IsBoundaryPathProcessable(boundaryPath))
                {
                    foreach (ICadBoundaryPath bPath in boundaryPath.BoundaryPath)
                    {
                        CollectBoundaryPoints(bPath, list, options, matrix, boundaryPath.PathType == 33);
                        options.bcdl().ThrowIfCancellationRequested();
                    }

                    result.Add(counter, new List<List<PointD>> { list });
                }
            }
        }
        else
        {
            // Chaining mode: every converted piece of every processable path becomes its own entry
            // in linesPoints, unoriented, for the greedy join below.
            List<List<PointD>> linesPoints = new List<List<PointD>>();
            for (int i = 0; i < hatch.BoundaryPaths.Count; i++)
            {
                CadHatchBoundaryPathContainer boundaryPath = hatch.BoundaryPaths[i];
                List<List<PointD>> points = new List<List<PointD>>();
                if (IsBoundaryPathProcessable(boundaryPath))
                {
                    foreach (ICadBoundaryPath bPath in boundaryPath.BoundaryPath)
                    {
                        // The lines of every ICadBoundaryPath in a container are collected
                        // before they reach linesPoints.
                        points.AddRange(GetBoundaryLines(bPath, options, matrix));
                        options.bcdl().ThrowIfCancellationRequested();
                    }

                    linesPoints.AddRange(points);
                }
            }

            // minPoint and maxPoint hold the two current ends of the chain, not coordinate
            // extremes. Only key 0 is ever used, because resultCounter never changes. Each
            // accepted piece is removed and i is stepped back, so the loop keeps running until
            // linesPoints is empty or no candidate is found.
            PointD minPoint = null;
            PointD maxPoint = null;
            int resultCounter = 0;
            for (int i = 0; i < linesPoints.Count; i++)
            {
                List<PointD> line = linesPoints[i];
                if (result.Count == 0)
                {
                    result.Add(resultCounter, new List<List<PointD>> { line });
                    minPoint = line[0];
                    maxPoint = line[line.Count - 1];

                    // Reached only on the first pass, when i is 0, so removing index 0 removes the
                    // piece just stored.
                    linesPoints.RemoveAt(0);
                    i--;
                }
                else
                {
                    // Four tests per candidate: chain start to piece start, chain end to piece
                    // start, chain start to piece end, chain end to piece end. Because the
                    // comparison is strict, on equal distances the first candidate and the earlier
                    // test keep the win.
                    double minDistance = double.MaxValue;
                    bool toFirstFirst = false;
                    bool toSecondFirst = false;
                    int minIndex = -1;
                    for (int j = 0; j < linesPoints.Count; j++)
                    {
                        List<PointD> ln = linesPoints[j];
                        double distance = SquaredDistance(minPoint, ln[0]);
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            toFirstFirst = true;
                            toSecondFirst = true;
                            minIndex = j;
                        }

                        distance = SquaredDistance(maxPoint, ln[0]);
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            toFirstFirst = true;
                            toSecondFirst = false;
                            minIndex = j;
                        }

                        distance = SquaredDistance(minPoint, ln[ln.Count - 1]);
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            toFirstFirst = false;
                            toSecondFirst = true;
                            minIndex = j;
                        }

                        distance = SquaredDistance(maxPoint, ln[ln.Count - 1]);
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            toFirstFirst = false;
                            toSecondFirst = false;
                            minIndex = j;
                        }
                    }

                    if (minIndex != -1)
                    {
                        List<PointD> bestChoice = linesPoints[minIndex];
                        // With a chain running S to E: a piece whose first point is nearest S is
                        // reversed and put in front, and one whose last point is nearest S goes in
                        // front as it is. A piece whose first point is nearest E is appended, and
                        // one whose last point is nearest E is reversed and appended. The joint
                        // points from both sides are kept, so the chain can repeat a point at each
                        // joint.
                        if (toFirstFirst && toSecondFirst)
                        {
                            bestChoice.Reverse();
                            result[resultCounter][0].InsertRange(0, bestChoice);
                            minPoint = bestChoice[0];
                        }

                        if (!toFirstFirst && toSecondFirst)
                        {
                            result[resultCounter][0].InsertRange(0, bestChoice);
                            minPoint = bestChoice[0];
                        }

                        if (toFirstFirst && !toSecondFirst)
                        {
                            result[resultCounter][0].AddRange(bestChoice);
                            maxPoint = bestChoice[bestChoice.Count - 1];
                        }

                        if (!toFirstFirst && !toSecondFirst)
                        {
                            bestChoice.Reverse();
                            result[resultCounter][0].AddRange(bestChoice);
                            maxPoint = bestChoice[bestChoice.Count - 1];
                        }

                        linesPoints.RemoveAt(minIndex);
                        i--;
                    }
                }
            }
        }

        // Paths with bit 0x10 set are added here only when seed points exist. Most of these paths
        // were rejected by IsBoundaryPathProcessable above, so this block decides whether they
        // become separate outlines or islands of an existing key.
        if (hatch.HatchStyle != 2)
        {
            List<int> used = new List<int>();
            int i = -1;
            foreach (CadHatchBoundaryPathContainer boundaryPath in hatch.BoundaryPaths)
            {
                i++;
                if ((boundaryPath.PathType & 0x10) == 0x10 && hatch.SeedPoints.Count > 0) //Polyline
                {
                    // Path i uses seed point i, or the last seed when there are fewer seeds than
                    // paths. j becomes the index of the first seed within about 1e-4 of it on both
                    // axes. Since the chosen seed is itself in the list, j is never past its
                    // index, and duplicate seeds map to their earliest position.
                    Cad2DPoint seedPoint = hatch.SeedPoints[hatch.SeedPoints.Count > i ? i : hatch.SeedPoints.Count - 1];
                    int j = 0;
                    for (; j < hatch.SeedPoints.Count; j++)
                    {
                        double dj = 0.0001f;
                        if (Math.Abs(hatch.SeedPoints[j].X - seedPoint.X) < dj &&
                            Math.Abs(hatch.SeedPoints[j].Y - seedPoint.Y) < dj)
                            break;
                    }
                    List<PointD> list = new List<PointD>();
                    foreach (ICadBoundaryPath bPath in boundaryPath.BoundaryPath)
                    {
                        CollectBoundaryPoints(bPath, list, options, matrix, false);
                        options.bcdl().ThrowIfCancellationRequested();
                    }
                    
                    // A path whose pieces produced no points is skipped entirely and creates no
                    // key.
                    if (list.Count == 0) continue;

                    // The first ring ever stored is closed by repeating its first point and stored
                    // under key 0, whatever its path index.
                    if (result.Count == 0)
                    {
                        list.Add(list[0]);
                        result.Add(result.Count, new List<List<PointD>> { list });
                        continue;
                    }

                    // The ring joins key j when that key exists. When j is 0 and key 0 is absent,
                    // it joins whichever key the dictionary enumerates last. Otherwise key stays
                    // -1 and the ring gets its own key below.
                    int key = -1;
                    if (result.ContainsKey(j))
                        key = j;
                    else if (j == 0 && result.Count > 0)
                    {
                        foreach (var kv in result) key = kv.Key;
                    }
                    
                    // Joining an existing key appends a closed copy of the ring, so islands are
                    // filled together with the outline stored under that key.
                    if (result.ContainsKey(key))
                    {
                        if (!used.Contains(key))
                        {
                            List<PointD> additionalArray = new List<PointD>();
                            additionalArray.AddRange(list);
                            additionalArray.Add(list[0]);
                            result[key].Add(additionalArray);
                        }
                    }
                    else
                    {
                        // A new key equal to the path index. It is closed the same way, by
                        // repeating its first point.
                        list.Add(list[0]);
                        result.Add(i, new List<List<PointD>> { list });
                    }
                }
            }
        }
        
        return result;
    }
    
    /// <summary>
    /// Squared distance over the cnzq and cnzs components. It is used only to rank candidates, so
    /// the square root is not needed.
    /// </summary>
    private static double SquaredDistance(PointD p1, PointD p2)
    {
        return (p1.cnzq() - p2.cnzq()) * (p1.cnzq() - p2.cnzq()) +
               (p1.cnzs() - p2.cnzs()) * (p1.cnzs() - p2.cnzs());
    }

    /// <summary>
    /// Rejects type 0x8 and any type with bit 0x10 set, except exactly 0x13. For example, 1 and 33
    /// (0x21) pass, while 17 (0x11) and 49 (0x31) are rejected and can only enter through the
    /// seed-point block in GetBoundaryPoints.
    /// </summary>
    private static bool IsBoundaryPathProcessable(CadHatchBoundaryPathContainer boundaryPath)
    {
        if(boundaryPath.PathType == 0x8)
        {
            return false;
        }
        return (boundaryPath.PathType & 0x10) != 0x10 || boundaryPath.PathType == 0x13;
    }

    /// <summary>
    /// Converts each boundary entity to points through the converter that EntityRegistry returns
    /// for its type name; entities with no converter or no points are skipped. Each piece after the
    /// first is flipped, when needed, so it starts at the end nearer the previous piece's last
    /// point. Edge paths are then reassembled by endpoint matching, while other paths are appended
    /// piece after piece. output is shared by all pieces of one container, so earlier pieces'
    /// points are already in it.
    /// </summary>
    private static void CollectBoundaryPoints(ICadBoundaryPath path, List<PointD> output, dje_zG53WDVUPVU7FWN6NENC8CEHQDQK6DSTG98N6QTTQX3T8JKMKHE4DZLRJY978QMF78A_ejd options, TransformationMatrix matrix, bool isEdgePath)
    {
        List<CadEntityBase> bPathEntities = GetBoundaryEntities(path);
        List<List<PointD>> linesPoints = new List<List<PointD>>();
        foreach (var entity in bPathEntities)
        {
            EntityConverter processable = EntityRegistry.cneh(entity.TypeName) as EntityConverter;
            if (processable != null)
            {
                List<PointD> linePoints = processable.__ndc365c87a824bd0be872569b(entity, options, matrix, false);
                if (linePoints != null && linePoints.Count > 0)
                {
                    //Make the whole line sorted (start point and end point of the next line)
                    if (linesPoints.Count > 0 && linePoints.Count > 1)
                    {
                        List<PointD> lastLine = linesPoints[linesPoints.Count - 1];
                        PointD lastPoint = lastLine[lastLine.Count - 1];
                        PointD firstPoint = linePoints[0];
                        PointD lastPoint2 = linePoints[linePoints.Count - 1];

                        // dis1 is the gap from the previous piece's last point to this piece's
                        // start, and dis2 the gap to this piece's end. For example, if the
                        // previous piece ends at P and this one runs Q to P, then dis2 is 0 and
                        // the piece is reversed to run P to Q.
                        double dis1 = Math.Sqrt((firstPoint.cnzq() - lastPoint.cnzq()) * (firstPoint.cnzq() - lastPoint.cnzq()) +
                                (firstPoint.cnzs() - lastPoint.cnzs()) * (firstPoint.cnzs() - lastPoint.cnzs()));
                        double dis2 = Math.Sqrt((lastPoint2.cnzq() - lastPoint.cnzq()) * (lastPoint2.cnzq() - lastPoint.cnzq()) +
                                (lastPoint2.cnzs() - lastPoint.cnzs()) * (lastPoint2.cnzs() - lastPoint.cnzs()));
                        if (dis1 > dis2)
                            linePoints.Reverse();
                    }
                    linesPoints.Add(linePoints);
                }
            }
        }

        if (isEdgePath)
        {
            // Exactly four two-point pieces are treated as a quadrilateral. Their distinct points
            // (by List.Contains) are sorted by angle around the centroid instead of being chained.
            // Points already in output from earlier pieces count toward the centroid and the sort
            // too.
            if (linesPoints.Count == 4 && linesPoints.FindAll(i => i.Count == 2).Count == linesPoints.Count)
            {
                CentroidComparer comparer = new CentroidComparer();
                foreach (var ln in linesPoints)
                    foreach(var p in ln)
                        if (!output.Contains(p))
                            output.Add(p);
                // Sums are reset first because the comparer is new, then divided by the point
                // count to give the centroid the comparer measures angles from.
                comparer.CenterX = 0;
                comparer.CenterY = 0;
                foreach (var p in output)
                {
                    comparer.CenterX += p.cnzq();
                    comparer.CenterY += p.cnzs();
                }
                comparer.CenterX /= output.Count;
                comparer.CenterY /= output.Count;
                output.Sort(comparer.Compare);
                return;
            }
            // Each pass first looks for a piece whose first point meets the current end, then for
            // one whose last point does. The loop stops at the first pass where neither connects,
            // and any pieces left over are dropped.
            while (linesPoints.Count > 0)
            {
                if (!ConnectLine(output, linesPoints, true) && !ConnectLine(output, linesPoints, false))
                    break;
            }
        }
        else
        {
            foreach (List<PointD> ps in linesPoints)
                output.AddRange(ps);
        }
    }

    /// <summary>
    /// Same per-entity conversion as CollectBoundaryPoints, but each piece is returned separately
    /// and unoriented, so the greedy chaining in GetBoundaryPoints can choose its direction.
    /// </summary>
    private static List<List<PointD>> GetBoundaryLines(ICadBoundaryPath path, dje_zG53WDVUPVU7FWN6NENC8CEHQDQK6DSTG98N6QTTQX3T8JKMKHE4DZLRJY978QMF78A_ejd options, TransformationMatrix matrix)
    {
        List<CadEntityBase> bPathEntities = GetBoundaryEntities(path);
        List<List<PointD>> linesPoints = new List<List<PointD>>();
        foreach (var entity in bPathEntities)
        {
            EntityConverter processable = EntityRegistry.cneh(entity.TypeName) as EntityConverter;
            if (processable != null)
            {
                List<PointD> linePoints = processable.__ndc365c87a824bd0be872569b(entity, options, matrix, false);
                if (linePoints != null && linePoints.Count > 0)
                {
                    linesPoints.Add(linePoints);
                }
            }
        }
        return linesPoints;
    }

    /// <summary>
    /// Appends the line that continues the collected points.
    /// </summary>
    /// <param name="output">Previous points to right connection</param>
    /// <param name="lines">List of the line points</param>
    /// <param name="toPrevious">Flag to detect direction of the line</param>
    /// <returns>True - line is connected to the previous points</returns>
    private static bool ConnectLine(List<PointD> output, List<List<PointD>> lines, bool toPrevious)
    {
        // With nothing collected yet, the first remaining line is taken as it is. Call order
        // therefore sets the starting piece.
        if (output.Count == 0)
        {
            output.AddRange(lines[0]);
            lines.RemoveAt(0);
            return true;
        }

        PointD pPoint = output[output.Count - 1];
        for (int i = 0; i < lines.Count; i++)
        {
            int checkIndex = toPrevious ? 0 : lines[i].Count - 1;
            PointD pLine = lines[i][checkIndex];
            // The tolerance is 0.0001f widened to double, applied on each axis separately.
            if (Math.Abs(pPoint.cnzq() - pLine.cnzq()) < 9.999999747378752e-05 &&
                Math.Abs(pPoint.cnzs() - pLine.cnzs()) < 9.999999747378752e-05)
            {
                //Remove duplicates
                lines[i].RemoveAt(checkIndex);

                // An end match is reversed after its matching point is removed, so it continues
                // away from the joint. Both the removal and the reversal change the caller's line
                // list in place.
                if (!toPrevious)
                    lines[i].Reverse();

                output.AddRange(lines[i]);
                lines.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Gets the fill color of the hatch
    /// </summary>
    /// <param name="hatch">Hatch entity</param>
    /// <param name="options">Exporter options</param>
    /// <returns>FillColor of the hatch</returns>
    private static ColorValue GetFillColor(CadHatch hatch, dje_zG53WDVUPVU7FWN6NENC8CEHQDQK6DSTG98N6QTTQX3T8JKMKHE4DZLRJY978QMF78A_ejd options)
    {
        // The override colour is read from the first 1071 code in the named xdata, and only under
        // UseObjectColor. Bit 0 of the top byte set marks an indexed colour in the low 16 bits;
        // otherwise the value is passed to ColorFactory with alpha 0xFF.
        CadCodeValue hatchColor = CadXdata.GetFirstValue(hatch.XdataContainer.GetData(StringDecoder.diwi(-943671180)), CadEntityAttribute.Cad1071);
        // The default options.bcdn() colour stays in place when there is no 1071 value, when
        // bcdj() is null or when the draw mode is anything other than UseObjectColor.
        ColorValue c = options.bcdn();
        if (hatchColor != null && options.bcdj() != null && options.bcdj().DrawType == CadDrawTypeMode.UseObjectColor)
        {
            // For example, 0x01000005 has the flag bit set and gives indexed colour 5. 0x00FF0000
            // does not, so it goes to ColorFactory as is.
            int rawColor = hatchColor.GetIntValue();
            short index = (short)rawColor;
            if (((rawColor >> 24) & 0x01) == 0x01)
            {
                IndexedColor color = new IndexedColor(index, options.fcbs());
                c = ColorValue.cher(color.dunj());
            }
            else
            {
                c = ColorFactory.bfjj(rawColor, 0xFF);
            }
        }
        return c;
    }

    /// <summary>
    /// Creates polylines with transformed points
    /// </summary>
    /// <param name="points">List of hatch points</param>
    /// <param name="matrix">Transformation matrix</param>
    /// <param name="quality">Rasterization Quality of entity</param>
    /// <returns>Array with polylines</returns>
    private static GeometryHelper[] CreatePolylines(List<List<PointD>> points, TransformationMatrix matrix, RasterizationQualityValue quality)
    {
        // Maps every point of each ring through bvnp with the matrix and quality. Empty rings
        // produce no polyline, so the array can be shorter than the input.
        List<GeometryHelper> resultList = new List<GeometryHelper>();
        foreach (List<PointD> pointList in points)
        {
            List<PointD> torgPointList = new List<PointD>();
            foreach (PointD dpoint in pointList)
            {
                torgPointList.Add(EntityExporterBase.bvnp(dpoint, matrix, quality));
            }

            if (torgPointList.Count > 0)
                resultList.Add(GeometryHelper.csik(torgPointList.ToArray(), false));
        }
        return resultList.ToArray();
    }

    /// <summary>
    /// Get hatch border entities like ellipses, polyline etc.
    /// </summary>
    /// <param name="path">Current path</param>
    /// <returns>List of the entities</returns>
    private static List<CadEntityBase> GetBoundaryEntities(ICadBoundaryPath path)
    {
        // A polyline path becomes one CadPolyline whose vertices come from the first MaxArrayLen
        // entries. Vertices, and Bugles when HasBugle is set, must hold at least that many items
        // or indexing throws. Edge paths become one entity per edge, and any other path type
        // throws NotSupportedException out through GetBoundaryPoints.
        List<CadEntityBase> entities = new List<CadEntityBase>();
        if (path is CadPolylineBoundaryPath)
        {
            CadPolylineBoundaryPath polylinePath = (CadPolylineBoundaryPath)path;
            CadPolyline polyline = new CadPolyline
            {
                ChildObjects = new List<CadEntityBase>(polylinePath.MaxArrayLen)
            };
            Cad3DVertex vertex;
            bool useFirstVertex = polylinePath.IsClosed && polylinePath.Vertices.Count > 0;
            for (int i = 0; i < polylinePath.MaxArrayLen; i++)
            {
                Point2D point = polylinePath.Vertices[i];

                vertex = new Cad3DVertex { LocationPoint = new Cad3DPoint(point.X, point.Y) };
                if (polylinePath.HasBugle)
                    vertex.Bugle = polylinePath.Bugles[i];
                polyline.ChildObjects.Add(vertex);
            }

            // Closing appends the first vertex object again, so the last vertex is the same
            // instance as the first.
            if (useFirstVertex)
                polyline.ChildObjects.Add(polyline.ChildObjects[0]);

            entities.Add(polyline);
        }
        else if (path is CadEdgeBoundaryPath)
        {
            foreach (ICadBoundaryPathEntity entity in ((CadEdgeBoundaryPath)path).Objects)
            {
                entities.Add(entity.ToCadBaseEntity());
            }
        }
        else
        {
            throw new NotSupportedException();
        }
        return entities;
    }

    /// <summary>
    /// Vertex entities are held in vertexList, created on first use. Any other entity is added to
    /// list and then flushes pending vertices as one polyline, which therefore lands after the
    /// entity that ended the run. Vertices at the end stay pending until FlushVertices is called.
    /// </summary>
    private static void AddEntity(CadEntityBase entity, ref List<CadEntityBase> list, ref List<CadEntityBase> vertexList)
    {
        if (entity is CadVertexBase)
        {
            if (vertexList == null)
                vertexList = new List<CadEntityBase>();

            vertexList.Add(entity);
        }
        else
        {
            list.Add(entity);
            FlushVertices(ref list, ref vertexList);
        }
    }

    /// <summary>
    /// Does nothing when no vertices are pending. Otherwise it adds a polyline built from them and
    /// resets vertexList to null, so the next vertex starts a new run.
    /// </summary>
    private static void FlushVertices(ref List<CadEntityBase> list, ref List<CadEntityBase> vertexList)
    {
        if (vertexList == null) return;

        CadPolyline polyline = new CadPolyline { ChildObjects = vertexList };
        list.Add(polyline);
        vertexList = null;
    }

    /// <summary>
    /// Membership test against a fixed list of pattern names, rebuilt on every call. A name that
    /// misses is tried again after two substrings are removed from it, so decorated variants of a
    /// listed name also match.
    /// </summary>
    private static bool IsLinePattern(string patternName)
    {
        List<string> style1Patterns = new List<string>
        {
            StringDecoder.diwi(-943670136),
            StringDecoder.diwi(-943670155),
            StringDecoder.diwi(-943670173),
            StringDecoder.diwi(-943670161),
            StringDecoder.diwi(-943670181),
            StringDecoder.diwi(-943670201),
            StringDecoder.diwi(-943670223),
            StringDecoder.diwi(-943670238),
            StringDecoder.diwi(-943670227),
            StringDecoder.diwi(-943670242),
            StringDecoder.diwi(-943670257),
            StringDecoder.diwi(-943669255),
            StringDecoder.diwi(-943669270),
            StringDecoder.diwi(-943669285),
            StringDecoder.diwi(-943669308),
            StringDecoder.diwi(-943669323),
            StringDecoder.diwi(-943669337),
            StringDecoder.diwi(-943669331),
            StringDecoder.diwi(-943669351),
            StringDecoder.diwi(-943669371),
            StringDecoder.diwi(-943669385),
            StringDecoder.diwi(-943669380),
            StringDecoder.diwi(-943669399),
            StringDecoder.diwi(-943669418),
            StringDecoder.diwi(-943669439),
            StringDecoder.diwi(-943669426),
            StringDecoder.diwi(-943669447),
            StringDecoder.diwi(-943669466),
            StringDecoder.diwi(-943669483),
            StringDecoder.diwi(-943669499),
            StringDecoder.diwi(-943669509),
            StringDecoder.diwi(-943669529),
            StringDecoder.diwi(-943669549),
            StringDecoder.diwi(-943669538),
            StringDecoder.diwi(-943669564),
            StringDecoder.diwi(-943669584),
            StringDecoder.diwi(-943669572),
            StringDecoder.diwi(-943669592),
            StringDecoder.diwi(-943669612),
            StringDecoder.diwi(-943669631),
            StringDecoder.diwi(-943669619),
            StringDecoder.diwi(-943669640),
            StringDecoder.diwi(-943669653),
            StringDecoder.diwi(-943669674),
            StringDecoder.diwi(-943669694),
            StringDecoder.diwi(-943669682),
            StringDecoder.diwi(-943669702),
            StringDecoder.diwi(-943669722),
            StringDecoder.diwi(-943669743),
            StringDecoder.diwi(-943669732),

            StringDecoder.diwi(-943670793),
            StringDecoder.diwi(-943670806),
            StringDecoder.diwi(-943670819),
            StringDecoder.diwi(-943670864),
            StringDecoder.diwi(-943670869),
            StringDecoder.diwi(-943670882),
            StringDecoder.diwi(-943670927),
            StringDecoder.diwi(-943670940),
            StringDecoder.diwi(-943670945),
            StringDecoder.diwi(-943670990),
            StringDecoder.diwi(-943671003),
            StringDecoder.diwi(-943671016),
            StringDecoder.diwi(-943671053),
            StringDecoder.diwi(-943671066),
            StringDecoder.diwi(-943671087),
            StringDecoder.diwi(-943671076),
            StringDecoder.diwi(-943671089),
            StringDecoder.diwi(-943671110),
            StringDecoder.diwi(-943671131),
            StringDecoder.diwi(-943671152),
            StringDecoder.diwi(-943671165)

        };
        return style1Patterns.Contains(patternName) || style1Patterns.Contains(patternName.Replace(StringDecoder.diwi(-943671154), string.Empty).Replace(StringDecoder.diwi(-943671215), string.Empty));
    }

    /// <summary>
    /// Same kind of test, with one substring removed on the retry. The result is passed to each
    /// builder's SetIsClipped in CreatePatternNodes.
    /// </summary>
    private static bool UsesAlternativeTransformation(string patternName)
    {
        List<string> nonOriginalTransformationApplyMethodPatterns = new List<string>
        {
            StringDecoder.diwi(-943670173),
            StringDecoder.diwi(-943670161),
            StringDecoder.diwi(-943670181),
            StringDecoder.diwi(-943670201),
            StringDecoder.diwi(-943670223),
            StringDecoder.diwi(-943670238),
            StringDecoder.diwi(-943670227),
            StringDecoder.diwi(-943670242),
            StringDecoder.diwi(-943669255),
            StringDecoder.diwi(-943669270),
            StringDecoder.diwi(-943669337),
            StringDecoder.diwi(-943669331),
            StringDecoder.diwi(-943669351),
            StringDecoder.diwi(-943669371),
            StringDecoder.diwi(-943669385),
            StringDecoder.diwi(-943669380),
            StringDecoder.diwi(-943669399),
            StringDecoder.diwi(-943669418),
            StringDecoder.diwi(-943669426),
            StringDecoder.diwi(-943669466),
            StringDecoder.diwi(-943669509),
            StringDecoder.diwi(-943669529),
            StringDecoder.diwi(-943669538),
            StringDecoder.diwi(-943669564),
            StringDecoder.diwi(-943669584),
            StringDecoder.diwi(-943669572),
            StringDecoder.diwi(-943669653),
            StringDecoder.diwi(-943669674),
            StringDecoder.diwi(-943669682),
            StringDecoder.diwi(-943669702),
            StringDecoder.diwi(-943669722),
            StringDecoder.diwi(-943669743),
            StringDecoder.diwi(-943669732),

            StringDecoder.diwi(-943670793),
            StringDecoder.diwi(-943670869),
            StringDecoder.diwi(-943671076),
            StringDecoder.diwi(-943671165)
        };
        return nonOriginalTransformationApplyMethodPatterns.Contains(patternName) || nonOriginalTransformationApplyMethodPatterns.Contains(patternName.Replace(StringDecoder.diwi(-943671154), string.Empty));
    }

    /// <summary>
    /// True only for two pattern names: the first at Medium or High quality, the second at Medium
    /// only. Low never matches. A true result makes CreatePatternNodes use the simpler
    /// shared-offset correction instead of the stepwise search.
    /// </summary>
    private static bool IsQualityRestrictedPattern(string patternName, RasterizationQualityValue quality)
    {
        string fixedName = patternName.Replace(StringDecoder.diwi(-943671154), string.Empty);
        Dictionary<string, List<RasterizationQualityValue>> dict = new Dictionary<string, List<RasterizationQualityValue>>();
        dict.Add(StringDecoder.diwi(-943669323), new List<RasterizationQualityValue> { RasterizationQualityValue.Medium, RasterizationQualityValue.High });
        dict.Add(StringDecoder.diwi(-943669549), new List<RasterizationQualityValue> { RasterizationQualityValue.Medium });
        return dict.ContainsKey(fixedName) && dict[fixedName].Contains(quality);
    }

    /// <summary>
    /// At Medium and High quality it first computes, for each dashed definition, a corrected origin
    /// near the boundary so that far-away base points do not need thousands of repeats. It then
    /// starts one thread per definition, each with its own copies of the inputs. It returns the
    /// builders' geometries in definition order, keeping only those with a positive count.
    /// isLinetypePatternSupported carries over between calls through the ref parameter.
    /// </summary>
    private List<GeometryResult> CreatePatternNodes(CadHatch hatch, CadBlockRecord ralnonoColor, List<PointD> points, RasterizationQualityValue quality, TransformationMatrix matrix, dje_zG53WDVUPVU7FWN6NENC8CEHQDQK6DSTG98N6QTTQX3T8JKMKHE4DZLRJY978QMF78A_ejd options, bool useBatchRendering, ref bool isLinetypePatternSupported)
    {
        List<GeometryResult> nodes = new List<GeometryResult>();
        bool skOnlyPolyOutline = UsesAlternativeTransformation(hatch.PatternName);
        Dictionary<int, Cad2DPoint> correctionPoint = new Dictionary<int, Cad2DPoint>();
        if (quality == RasterizationQualityValue.Medium || quality == RasterizationQualityValue.High)
        {
            // The reference point p is the midpoint of the first two points that baen returns, so
            // baen must return at least two points.
            List<PointD> outline = PointArrayUtil.baen(points);
            PointD outlineUnwind = new PointD(outline[1].cnzq() - outline[0].cnzq(), outline[1].cnzs() - outline[0].cnzs());
            PointD p = new PointD(outline[0].cnzq() + outlineUnwind.cnzq() / 2, outline[0].cnzs() + outlineUnwind.cnzs() / 2);
            
            double targetPointXCorrection = 0.0, targetPointYCorrection = 0.0;
            int outlierCount = 0;
            // Definitions without dash lengths are continuous lines and get no correction entry.
            for (int i = 0; i < hatch.NumberOfPatternDefinitions; i++)
            {
                CadHatchPatternData patBlock = hatch.PatternDefinitions[i];
                if (patBlock.DashLengths.Count == 0) continue;
                double deltaX = patBlock.LineBasePoint.X - p.cnzq();
                double deltaY = patBlock.LineBasePoint.Y - p.cnzs();
                // lineOffset becomes the vector of one full dash repeat taken along the
                // definition's line: SumAbsolute of the dashes, put through dhqw with LineAngle
                // about the base point, minus the base point. It is kept as origOffset, and the
                // definition's LineOffset is then added to give the step used for whole repeats.
                PointD lineOffset = new PointD(SumAbsolute(patBlock.DashLengths) + patBlock.LineBasePoint.X, patBlock.LineBasePoint.Y);
                lineOffset = GeometryMath.dhqw(lineOffset, patBlock.LineAngle, new PointD(patBlock.LineBasePoint.X, patBlock.LineBasePoint.Y), true);
                lineOffset.cnzr(lineOffset.cnzq() - patBlock.LineBasePoint.X);
                lineOffset.cnzt(lineOffset.cnzs() - patBlock.LineBasePoint.Y);

                double origOffsetX = lineOffset.cnzq();
                double origOffsetY = lineOffset.cnzs();

                lineOffset.cnzr(lineOffset.cnzq() + patBlock.LineOffset.X);
                lineOffset.cnzt(lineOffset.cnzs() + patBlock.LineOffset.Y);

                // Until the flag is set, only definitions whose base point lies beyond the
                // IsFarFromOrigin limits of p are corrected. The first one found sets the flag,
                // and every later definition in this and later calls is corrected.
                if (!isLinetypePatternSupported && !IsFarFromOrigin(deltaX, deltaY, quality))
                    continue;
                
                isLinetypePatternSupported = true;

                // Whole steps that fit into the distance, truncated toward zero. For example, a
                // delta of 10000 over a step of 3 gives 3333.
                int stepX = (int)(deltaX / lineOffset.cnzq());
                int stepY = (int)(deltaY / lineOffset.cnzs());

                // A step component under 1e-4 makes the quotient meaningless, so the LineOffset
                // part is removed again and the quotient recomputed with the bare repeat vector.
                // If the component is still near zero, the step is forced to 0 just below.
                if (Math.Abs(lineOffset.cnzq()) < 0.0001f)
                {
                    lineOffset.cnzr(lineOffset.cnzq() - patBlock.LineOffset.X);
                    lineOffset.cnzt(lineOffset.cnzs() - patBlock.LineOffset.Y);
                    stepX = (int) (deltaX / lineOffset.cnzq());
                }

                if (Math.Abs(lineOffset.cnzs()) < 0.0001f)
                {
                    lineOffset.cnzr(lineOffset.cnzq() - patBlock.LineOffset.X);
                    lineOffset.cnzt(lineOffset.cnzs() - patBlock.LineOffset.Y);
                    stepY = (int) (deltaY / lineOffset.cnzs());
                }

                if (Math.Abs(lineOffset.cnzq()) < 0.0001f)
                {
                    stepX = 0;
                }

                if (Math.Abs(lineOffset.cnzs()) < 0.0001f)
                {
                    stepY = 0;
                }

                Cad2DPoint outlier = new Cad2DPoint(patBlock.LineBasePoint.X, patBlock.LineBasePoint.Y);
                if (!IsQualityRestrictedPattern(hatch.PatternName, quality))
                {
                    // Both components are moved back by stepX whole steps, which starts the search
                    // near p.
                    outlier.X -= stepX * lineOffset.cnzq();
                    outlier.Y -= stepX * lineOffset.cnzs();

                    double x = Math.Abs(outlier.X - p.cnzq());
                    double y = Math.Abs(outlier.Y - p.cnzs());
                    int nearLimit = 0;

                    // distanceCounter counts cnzs-steps between the moved point and p. The divider
                    // is the next power of two at or above half of it, with a minimum of 1. For
                    // example, 40 gives 20, then power 5 and divider 32. The offsets start 32
                    // times larger, and the search runs 2 × 5 + 1 = 11 rounds.
                    int distanceCounter = (int) Math.Abs((outlier.Y - p.cnzs()) / lineOffset.cnzs());

                    double offsetX = patBlock.LineOffset.X;
                    double offsetY = patBlock.LineOffset.Y;

                    int divider = distanceCounter / 2;
                    if (divider == 0)
                        divider = 1;
                    double power = Math.Ceiling(Math.Log(divider, 2));
                    divider = (int) Math.Pow(2.0, power);

                    offsetX *= divider;
                    offsetY *= divider;

                    origOffsetX *= divider;
                    origOffsetY *= divider;

                    // Eight candidates per round: the current point plus or minus the repeat
                    // vector, the line offset, and both combined. A candidate is skipped if it is
                    // no closer to p on cnzs than the current point, unless candidates on both
                    // sides of p have already been seen. Because those flags build up during the
                    // inner loop, candidate order matters.
                    for (int s = 0; s <= 2.0 * power; s++)
                    {
                        PointD[] pp = new PointD[8];
                        pp[0] = new PointD(outlier.X + origOffsetX, outlier.Y + origOffsetY);
                        pp[1] = new PointD(outlier.X - origOffsetX, outlier.Y - origOffsetY);
                        pp[2] = new PointD(outlier.X + offsetX, outlier.Y + offsetY);
                        pp[3] = new PointD(outlier.X - offsetX, outlier.Y - offsetY);
                        pp[4] = new PointD(outlier.X + offsetX + origOffsetX, outlier.Y + offsetY + origOffsetY);
                        pp[5] = new PointD(outlier.X - offsetX + origOffsetX, outlier.Y - offsetY + origOffsetY);
                        pp[6] = new PointD(outlier.X + offsetX - origOffsetX, outlier.Y + offsetY - origOffsetY);
                        pp[7] = new PointD(outlier.X - offsetX - origOffsetX, outlier.Y - offsetY - origOffsetY);
                        PointD minPoint = null;
                        bool isLessFound = false, isMorefound = false;
                        for (int k = 0; k < 8; k++)
                        {
                            if (pp[k].cnzs() < p.cnzs())
                                isLessFound = true;
                            if (pp[k].cnzs() > p.cnzs())
                                isMorefound = true;

                            if (Math.Abs(pp[k].cnzs() - p.cnzs()) >= y && (!(isLessFound && isMorefound)))
                                continue;

                            if (minPoint == null)
                                minPoint = pp[k];
                            else if (Math.Abs(pp[k].cnzq() - p.cnzq()) < Math.Abs(minPoint.cnzq() - p.cnzq()))
                                minPoint = pp[k];
                        }

                        // No candidate qualified, so the point cannot move and the search for this
                        // definition ends.
                        if (minPoint == null)
                            break;

                        outlier.X = minPoint.cnzq();
                        outlier.Y = minPoint.cnzs();
                        y = Math.Abs(outlier.Y - p.cnzs());
                        // Counts rounds in a row in which the cnzq distance to p grew by more than
                        // 1e-4. Twelve in a row, which needs at least 13 rounds and so power 6 or
                        // more, gives up on the search. The plain whole-step shift is then
                        // recorded as the fallback correction and the definition counted as an
                        // outlier.
                        if (Math.Abs(outlier.X - p.cnzq()) - x > 0.0001f)
                            nearLimit++;
                        else nearLimit = 0;

                        x = Math.Abs(outlier.X - p.cnzq());
                        if (nearLimit == 12)
                        {
                            targetPointXCorrection = stepX * lineOffset.cnzq();
                            targetPointYCorrection = stepY * lineOffset.cnzs();
                            outlierCount++;
                            break;
                        }

                        // Once p lies between candidates, every third round halves all step sizes,
                        // so the search narrows in on p.
                        if ((isLessFound && isMorefound) && (s + 1) % 3 == 0)
                        {
                            offsetX /= 2f;
                            offsetY /= 2f;
                            origOffsetX /= 2f;
                            origOffsetY /= 2f;
                        }
                    }

                    // If the search ended farther from p than the original base point on either
                    // axis, the base point is kept unchanged.
                    if (Math.Abs(outlier.X - p.cnzq()) > Math.Abs(deltaX) ||
                        Math.Abs(outlier.Y - p.cnzs()) > Math.Abs(deltaY))
                        outlier = patBlock.LineBasePoint;

                    correctionPoint.Add(i, outlier);
                } else
                {
                    // The first restricted definition with a nonzero step sets a shared shift.
                    // Later restricted definitions reuse it, so their origins all move by the same
                    // vector.
                    if (Math.Abs(targetPointXCorrection) < 0.0001f && Math.Abs(targetPointYCorrection) < 0.0001f)
                    {
                        targetPointXCorrection = stepX * lineOffset.cnzq();
                        targetPointYCorrection = stepY * lineOffset.cnzs();
                    }

                    correctionPoint.Add(i, new Cad2DPoint(patBlock.LineBasePoint.X - targetPointXCorrection, patBlock.LineBasePoint.Y - targetPointYCorrection));
                }
            }

            // If more than half of the definitions hit the twelve-round fallback, every correction
            // is replaced by the one uniform shift. Undashed definitions count in the denominator.
            // For example, 2 outliers among 3 definitions gives 0.67 and triggers the reset.
            if (((double) outlierCount / hatch.NumberOfPatternDefinitions) > 0.5)
            {
                correctionPoint = new Dictionary<int, Cad2DPoint>();
                for (int i = 0; i < hatch.NumberOfPatternDefinitions; i++)
                {
                    CadHatchPatternData patBlock = hatch.PatternDefinitions[i];
                    if (patBlock.DashLengths.Count == 0) continue;
                    correctionPoint.Add(i, new Cad2DPoint(patBlock.LineBasePoint.X - targetPointXCorrection, patBlock.LineBasePoint.Y - targetPointYCorrection));
                }
            }
        }
        //Create and fill hatch by the pattern parallel lines
        List<Thread> threads = new List<Thread>();
        // Each builder gets its own copies of the matrix, the point list and the correction map,
        // plus a new block record, so threads share none of these collections. SetUseFullDensity
        // reads the flag as it stands after this call's correction pass.
        List<HatchPatternBuilder> taskList = new List<HatchPatternBuilder>();
        for (int i = 0; i < hatch.NumberOfPatternDefinitions; i++)
        {
            HatchPatternBuilder task = new HatchPatternBuilder();
            task.SetPatternData(hatch.PatternDefinitions[i]);
            task.SetBlock(new CadBlockRecord(ralnonoColor.denw(), ralnonoColor.deny()));
            task.SetTransform(TransformationMatrix.Copy(matrix));
            task.SetPoints(new List<PointD>(points.ToArray()));
            task.SetQuality(options.bcdk());
            task.SetCancelToken(options.bcdl());
            task.SetStopAtFirst(useBatchRendering);
            task.SetOriginPoints(new Dictionary<int, Cad2DPoint>(correctionPoint));
            task.SetPointKey(i);
            task.SetRotationAngle(hatch.HatchAngle);
            task.SetDetailQuality(quality);
            task.SetUseFullDensity(isLinetypePatternSupported);
            task.SetPatternOrigin(GetPatternOrigin(hatch));
            task.SetIsClipped(skOnlyPolyOutline);
            task.SetFillMode(options.bcch);
            HatchPatternBuilder task2 = task;
            taskList.Add(task2);
            Thread thread = new Thread(task.Generate);
            thread.Start();
            threads.Add(thread);

            options.bcdl().ThrowIfCancellationRequested();
            
            if (useBatchRendering && nodes.Count > 0) {
                for (int j = 0; j < threads.Count; j++)
                {
                    if (threads[j].IsAlive) continue;
                    if (taskList[j].GetGeometry() != null && taskList[j].GetGeometry().__nf43e68959c89af6f2caac4a3() > 0)
                    {
                        nodes.Add(taskList[j].GetGeometry());
                        return nodes;
                    }
                }
            }
        }

        // Waits for every builder in start order, checking cancellation before each join.
        foreach (Thread thread in threads)
        {
            options.bcdl().ThrowIfCancellationRequested();
            thread.Join();
        }

        // Results are collected in definition order, whatever order the threads finished in, and
        // empty geometries are dropped.
        foreach (HatchPatternBuilder task in taskList)
        {
            if (task.GetGeometry() != null && task.GetGeometry().__nf43e68959c89af6f2caac4a3() > 0)
                nodes.Add(task.GetGeometry());
        }
        return nodes;
    }

    /// <summary>
    /// Reads the hatch's application xdata. The first entry gives the first coordinate only if its
    /// code is 1010, and the second gives the second only if its code is 1020; anything else leaves
    /// that coordinate at 0. For example, [1010: 2.5, 1020: -1] yields (2.5, -1), and a list
    /// shorter than two entries yields (0, 0).
    /// </summary>
    internal static PointD GetPatternOrigin(CadHatch hatch) 
    {
        CadXdata data = hatch.XdataContainer.GetAcadData();
        double x = 0, y = 0;
        if (data != null && data.DataList != null && data.DataList.Count > 1)
        {
            if (data.DataList[0].Code == 1010) 
                x = data.DataList[0].GetDoubleValue();
            if (data.DataList[1].Code == 1020) 
                y = data.DataList[1].GetDoubleValue();
        }
        return new PointD(x, y);
    }
    
    /// <summary>
    /// Distance from point to the farthest of the four corners formed by mixing p2's and p3's cnzq
    /// and cnzs values, which are the corners of the box that p2 and p3 span.
    /// </summary>
    internal static double GetMaxDistance(PointD point, PointD p2, PointD p3)
    {
        double e12 = Math.Sqrt((point.cnzq() - p2.cnzq()) * (point.cnzq() - p2.cnzq()) +
                       (point.cnzs() - p2.cnzs()) * (point.cnzs() - p2.cnzs()));
        double e13 = Math.Sqrt((point.cnzq() - p2.cnzq()) * (point.cnzq() - p2.cnzq()) +
                       (point.cnzs() - p3.cnzs()) * (point.cnzs() - p3.cnzs()));
        double e23 = Math.Sqrt((point.cnzq() - p3.cnzq()) * (point.cnzq() - p3.cnzq()) +
                       (point.cnzs() - p2.cnzs()) * (point.cnzs() - p2.cnzs()));
        double e34 = Math.Sqrt((point.cnzq() - p3.cnzq()) * (point.cnzq() - p3.cnzq()) +
                       (point.cnzs() - p3.cnzs()) * (point.cnzs() - p3.cnzs()));
        return Math.Max(Math.Max(e12, e13), Math.Max(e23, e34));
    }

    /// <summary>
    /// Fills with plain parallel lines. The boundary is put through RotatePoints with -LineAngle
    /// about the base point, and horizontal scan lines are cut at the spacing derived from
    /// LineOffset. Inside spans are then mapped back through the RotationMatrix and the matrix.
    /// Where scanning starts depends on whether the base point lies below, above or within the
    /// boundary's cnzs range. With minimumPolyLine set, it returns as soon as any segment exists.
    /// </summary>
    private HatchFill CreatePatternLines(CadBlockRecord ralnonoColor, CadHatchPatternData definition, TransformationMatrix matrix, List<PointD> points, dje_zG53WDVUPVU7FWN6NENC8CEHQDQK6DSTG98N6QTTQX3T8JKMKHE4DZLRJY978QMF78A_ejd options, bool minimumPolyLine)
    {
        PointD lineBasePoint = new PointD(definition.LineBasePoint.X, definition.LineBasePoint.Y);
        HatchFill group = new HatchFill(EntityConverter2.bcyn(ralnonoColor));
        RotationMatrix ralnono = new RotationMatrix();
        ralnono.atvm(definition.LineAngle, lineBasePoint);

        List<PointD> lines = RotatePoints(points, -definition.LineAngle, lineBasePoint, true, out PointD min, out PointD max);
        double lineOffsetY = GeometryMath.dhqw(new PointD(definition.LineOffset.X, definition.LineOffset.Y), -definition.LineAngle, new PointD(0, 0), true).cnzs();
        bool isNegative = lineOffsetY < 0;
        // The spacing keeps its sign but is held to at least 1e-4 in magnitude, so the scan loops
        // always move.
        lineOffsetY = Math.Max(Math.Abs(lineOffsetY), (float)Math.Abs(0.0001f));
        if (isNegative)
            lineOffsetY = -lineOffsetY;
        // At exactly 90 or 270 degrees, within 1e-7, the spacing is taken directly from
        // LineOffset.X with the sign shown.
        if (Math.Abs(definition.LineAngle - 90) < 0.0000001f)
            lineOffsetY = -definition.LineOffset.X;
        if (Math.Abs(definition.LineAngle - 270) < 0.0000001f)
            lineOffsetY = definition.LineOffset.X;
        
        // Caps the number of scan lines near 20000. For example, a span of 1000 with spacing 0.01
        // gives a = 100000, so the spacing becomes 0.05.
        double a = Math.Abs(max.cnzs() - min.cnzs()) / Math.Abs(lineOffsetY);
        if (a > 20000)
        {
            lineOffsetY = lineOffsetY * (a / 20000);
        }

        bool invertOffset = false;

        //Go below current offset point
        if (lineBasePoint.cnzs() <= min.cnzs())
        {
            // The first line is aligned to the base point's grid just above min. For example, base
            // 0, min 2.3 and spacing 1 give inset 2.3, fractional part 0.3 and d = 2.3 + 0.7 =
            // 3.0.
            double inset = (min.cnzs() - lineBasePoint.cnzs()) / lineOffsetY;
            double d = min.cnzs() + lineOffsetY * (1 - (inset - (long)inset));
            double dd = Math.Abs(max.cnzs() - d);
            for (double y = d; y < max.cnzs() - 0.00001; y += lineOffsetY)
            {
                // With a negative spacing the lines move away from max. Once the distance to max
                // exceeds the starting distance, the step is flipped a single time.
                if (Math.Abs(max.cnzs() - y) > dd && !invertOffset)
                {
                    lineOffsetY = -lineOffsetY;
                    invertOffset = true;
                }

                group.avdz(CreateLineSegments(ralnono, matrix, IntersectHorizontal(lines, y, min.cnzq(), max.cnzq(), options.bcdl()), options));
                if (minimumPolyLine && group.__nf43e68959c89af6f2caac4a3() > 0)
                    return group;
            }
        }

        //Go upper current line
        if (lineBasePoint.cnzs() >= max.cnzs())
        {
            // Mirror of the case below: starts at the grid position just under max and walks down
            // toward min, with the same one-time flip of the step.
            double outset = (lineBasePoint.cnzs() - max.cnzs()) / lineOffsetY;
            double offsetMax = max.cnzs() - lineOffsetY * (1 - (outset - (long)outset));
            double dd = Math.Abs(min.cnzs() - offsetMax);
            for (double y = offsetMax; y > min.cnzs() + 0.00001; y -= lineOffsetY)
            {
                if (Math.Abs(min.cnzs() - y) > dd && !invertOffset)
                {
                    lineOffsetY = -lineOffsetY;
                    invertOffset = true;
                }

                group.avdz(CreateLineSegments(ralnono, matrix, IntersectHorizontal(lines, y, min.cnzq(), max.cnzq(), options.bcdl()), options));
                if (minimumPolyLine && group.__nf43e68959c89af6f2caac4a3() > 0)
                    return group;
            }
        }

        //Go forward offset point
        if (lineBasePoint.cnzs() > min.cnzs() && lineBasePoint.cnzs() < max.cnzs())
        {
            // From inside the range it walks up from the base point inclusive, then down from one
            // step below it, so the base line is drawn only once.
            lineOffsetY = Math.Abs(lineOffsetY);
            //Go to the max side
            for (double startY = lineBasePoint.cnzs(); startY < max.cnzs() - 0.00001; startY += lineOffsetY)
            {
                group.avdz(CreateLineSegments(ralnono, matrix, IntersectHorizontal(lines, startY, min.cnzq(), max.cnzq(), options.bcdl()), options));
                if (minimumPolyLine && group.__nf43e68959c89af6f2caac4a3() > 0)
                    return group;
            }

            //Go to the min side from the outline point
            for (double startY = lineBasePoint.cnzs() - lineOffsetY; startY > min.cnzs() + 0.00001; startY -= lineOffsetY)
            {
                group.avdz(CreateLineSegments(ralnono, matrix, IntersectHorizontal(lines, (double)startY, min.cnzq(), max.cnzq(), options.bcdl()), options));
                if (minimumPolyLine && group.__nf43e68959c89af6f2caac4a3() > 0)
                    return group;
            }
        }
        return group;
    }

    /// <summary>
    /// Treats the sorted points as entry and exit pairs: 0 to 1, 2 to 3, and so on. A trailing
    /// unpaired point is ignored.
    /// </summary>
    private GeometryResult[] CreateLineSegments(RotationMatrix ralnono, TransformationMatrix matrix, List<PointD> lines, dje_zG53WDVUPVU7FWN6NENC8CEHQDQK6DSTG98N6QTTQX3T8JKMKHE4DZLRJY978QMF78A_ejd options)
    {
        List<GeometryResult> geoms = new List<GeometryResult>();
        for (int i = 0; i < lines.Count - 1; i += 2)
        {
            GeometryHelper polyLine = new GeometryHelper();
            geoms.Add(polyLine);
            PointD point1 = TransformPoint(lines[i], ralnono, matrix, options.bcdk());
            PointD point2 = TransformPoint(lines[i + 1], ralnono, matrix, options.bcdk());
            polyLine.csip(point1, point2);
            options.bcdl().ThrowIfCancellationRequested();
        }

        return geoms.ToArray();
    }

    /// <summary>
    /// Emits one polyline from the first to the last node and puts the dash and gap on the group's
    /// __n6cbb902164d4a2e6d8c9a2df() object instead of emitting separate segments. Only the first
    /// two pattern entries are used. The nodes list is sorted in place, and at least two nodes are
    /// needed when the dash length is positive.
    /// </summary>
    private HatchFill CreateDashedLine(RotationMatrix ralnono, List<PointD> nodes, CadBlockRecord ralnonoColor, TransformationMatrix matrix, double[] pattern, RasterizationQualityValue quality)
    {
        HatchFill patrenGroup = new HatchFill();
        patrenGroup.__n6e22efb9a50a07d6295eda87(EntityConverter2.bcyn(ralnonoColor));
        
        float dashLength, gapLength;
        int i, j;

        GeometryHelper polyLine = new GeometryHelper();
        patrenGroup.__nec252819bd07980090cbd87f(polyLine);

        float gap;
        float[] gaps;
        bool gap1Defined, gap2Defined;
        float gapLength1 = 0;
        bool incorrectLeftGap = false;
        // Measures the first node pair with and without the matrix. If the two lengths differ by
        // more than 1e-4, the matrix changes lengths, so the pattern lengths must be measured
        // again in output space.
        if (nodes.Count > 1)
        {
            PointD start1 = TransformPoint(nodes[0], ralnono, matrix, quality);
            PointD end1 = TransformPoint(nodes[1], ralnono, matrix, quality);
            gapLength1 = (float)ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D.Distance(new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(start1), new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(end1));

            PointD start2 = TransformPoint(nodes[0], ralnono, null, quality);
            PointD end2 = TransformPoint(nodes[1], ralnono, null, quality);
            if (Math.Abs((float)ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D.Distance(new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(start2), new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(end2)) - gapLength1) > 0.0001f)
            {
                incorrectLeftGap = true;
            }
        }

        dashLength = (float)pattern[0];
        gapLength = (float)pattern[1];
        if (incorrectLeftGap)
        {
            gap1Defined = false;
            gap2Defined = false;
            // Takes the transformed length of the first node pair whose untransformed length
            // equals the dash, and of the first that equals the gap. For example, a matrix that
            // doubles lengths turns a 0.5 dash into 1.0.
            for (i = 0; i < nodes.Count - 1; i++)
            {
                PointD start1 = TransformPoint(nodes[i], ralnono, matrix, quality);
                PointD end1 = TransformPoint(nodes[i + 1], ralnono, matrix, quality);

                PointD start2 = TransformPoint(nodes[i], ralnono, null, quality);
                PointD end2 = TransformPoint(nodes[i + 1], ralnono, null, quality);
                gap = (float)ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D.Distance(new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(start1), new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(end1));
                double gap2 = ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D.Distance(new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(start2), new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(end2));
                if (Math.Abs(gap2 - dashLength) < 0.0001f && !gap1Defined)
                {
                    dashLength = gap;
                    gap1Defined = true;
                }

                if (Math.Abs(gap2 - gapLength) < 0.0001f && !gap2Defined)
                {
                    gapLength = gap;
                    gap2Defined = true;
                }

                if (gap1Defined && gap2Defined)
                {
                    break;
                }
            }
        }

        // With round end caps, the dash is shortened and the gap lengthened by one after scaling
        // by the pen width (at least 1).
        if (nodes.Count > 2)
        {
            if (patrenGroup.__n6cbb902164d4a2e6d8c9a2df().arfc() == EndCapStyle.Round || patrenGroup.__n6cbb902164d4a2e6d8c9a2df().arfe() == EndCapStyle.Round)
            {
                // For example, a dash of 4, a gap of 2 and arey() of 2 give the dash array [1, 2].
                gaps = new float[] { dashLength, gapLength };
                float divider = Math.Max(patrenGroup.__n6cbb902164d4a2e6d8c9a2df().arey(), 1);
                for (j = 0; j < gaps.Length; j++)
                    gaps[j] = gaps[j] / divider + ((j % 2 != 0) ? 1 : -1);
                patrenGroup.__n6cbb902164d4a2e6d8c9a2df().arft(gaps);
            }
            else
                patrenGroup.__n6cbb902164d4a2e6d8c9a2df().arft(new float[] { dashLength, gapLength });
        }
        //Coordinates of the first in source space
        if (dashLength > 0)
        {
            PointD targetStart = new PointD(nodes[0].cnzq(), nodes[0].cnzs());

            // Sorting by cnzq and then cnzs puts the line's extreme nodes at each end of the list.
            // targetStart keeps the original first node, to choose the direction of near-vertical
            // lines.
            nodes.Sort(CompareByXThenY);

            // The line counts as vertical when the first two sorted nodes share cnzq within 1e-4.
            // It is then drawn from whichever end lies nearer the original first node, and that
            // end's first pair length is passed to arfn.
            if (Math.Abs(nodes[0].cnzq() - nodes[1].cnzq()) < 0.0001f) //Is vertical
            {
                if (Math.Abs(targetStart.cnzs() - nodes[0].cnzs()) > Math.Abs(targetStart.cnzs() - nodes[nodes.Count - 1].cnzs()))
                {
                    polyLine.csip(
                        TransformPoint(nodes[nodes.Count - 1], ralnono, matrix, quality),
                        TransformPoint(nodes[0], ralnono, matrix, quality)
                    );

                    PointD start = TransformPoint(nodes[nodes.Count - 1], ralnono, matrix, quality);
                    PointD end = TransformPoint(nodes[nodes.Count - 2], ralnono, matrix, quality);
                    gapLength1 = (float)ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D.Distance(new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(start), new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(end));
                    patrenGroup.__n6cbb902164d4a2e6d8c9a2df().arfn(dashLength - gapLength1);
                }
                else
                {
                    polyLine.csip(
                        TransformPoint(nodes[0], ralnono, matrix, quality),
                        TransformPoint(nodes[nodes.Count - 1], ralnono, matrix, quality)
                    );

                    PointD start = TransformPoint(nodes[0], ralnono, matrix, quality);
                    PointD end = TransformPoint(nodes[1], ralnono, matrix, quality);
                    gapLength1 = (float)ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D.Distance(new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(start), new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(end));
                    patrenGroup.__n6cbb902164d4a2e6d8c9a2df().arfn(dashLength - gapLength1);
                }
            }
            else
            {
                polyLine.csip(
                    TransformPoint(nodes[0], ralnono, matrix, quality),
                    TransformPoint(nodes[nodes.Count - 1], ralnono, matrix, quality)
                );
                patrenGroup.__n6cbb902164d4a2e6d8c9a2df().arfn(dashLength - gapLength1);
            }
        }
        return patrenGroup;
    }

    /// <summary>
    /// Builds the dashed lines of one definition at a given hatch angle. It prepares the dash
    /// array, spacing and origin in a frame turned by the difference between the angle and
    /// LineAngle. It then walks the lines in the +1 direction, and walks the -1 direction as well
    /// when the first pass asks for it.
    /// </summary>
    internal HatchFill CreateDashedPattern(double angle, CadBlockRecord ralnonoColor, CadHatchPatternData definition, PointD center, double lineCount, TransformationMatrix matrix, List<PointD> points, bool isDashed, dje_zG53WDVUPVU7FWN6NENC8CEHQDQK6DSTG98N6QTTQX3T8JKMKHE4DZLRJY978QMF78A_ejd options, bool minimumPolyLine, Cad2DPoint basePoint)
    {
        double relativeAngle = angle - definition.LineAngle;
        double[] pattern = new double[Math.Max(2, definition.DashLengths.Count)];
        double patternLength = 0;
        double initialGap = 0;
        int shift = 0;
        // A leading negative entry is a starting gap: it is moved to the end of the array and kept
        // as initialGap. For example, [-0.25, 0.5, -0.25] becomes [0.5, 0.25, 0.25] and then, for
        // a count of 3, merges into [0.5, 0.5]. patternLength is 1.0. A single-dash definition
        // gets a zero gap, because the array has at least two slots.
        if (definition.DashLengths[0] < 0)
        {
            initialGap = -definition.DashLengths[0];
            shift = 1;
            pattern[definition.DashLengths.Count - 1] = initialGap;
            patternLength = initialGap;
        }
        for (int i = 0; i < definition.DashLengths.Count - shift; i++)
        {
            pattern[i] = Math.Abs(definition.DashLengths[i + shift]);
            patternLength += pattern[i];
        }
        if (definition.DashLengths[0] < 0)
        {
            if (definition.DashLengthCount == 3 || definition.DashLengthCount == 5)
            {
                pattern[definition.DashLengthCount - 2] += pattern[definition.DashLengthCount - 1];
                Array.Resize(ref pattern, definition.DashLengthCount - 1);
            }
        }

        // Spacing comes from the cnzs part of the offset after dhqw with the relative angle, held
        // to at least 1e-4 in magnitude. At relative angles of -90 and -270 it is replaced by the
        // raw cnzs or cnzq part.
        PointD lineOffset = GeometryMath.dhqw(new PointD(definition.LineOffset.X, definition.LineOffset.Y), relativeAngle, new PointD(0, 0), true);
        double lineOffsetY = lineOffset.cnzs();
        bool isNegative = lineOffsetY < 0;
        lineOffsetY = Math.Max(Math.Abs(lineOffsetY), Math.Abs(0.0001f));
        if (isNegative)
            lineOffsetY = -lineOffsetY;
        if (Math.Abs(relativeAngle + 90) < 0.0001f)
            lineOffsetY = lineOffset.cnzs();
        if (Math.Abs(relativeAngle + 270) < 0.0001f)
            lineOffsetY = lineOffset.cnzq();

        PointD origin = new PointD(basePoint.X, basePoint.Y);
        if (pattern.Length != 0)
            origin = GeometryMath.dhqw(origin, relativeAngle, center, true);
        PointD startPoint = new PointD(origin.cnzq(), origin.cnzs());

        // Each line is lengthened at both ends by lineCount whole pattern repeats, so dashes cover
        // the boundary from either side.
        int count = (int)lineCount;
        double extension = lineCount * patternLength;
        HatchFill group = new HatchFill(EntityConverter2.bcyn(ralnonoColor));
        RotationMatrix ralnono = new RotationMatrix();
        ralnono.atvm(-relativeAngle, center);

        List<PointD> rotated = RotatePoints(points, relativeAngle, center, true, out PointD min, out PointD max);
        PatternDescriptor descriptor = new PatternDescriptor();
        descriptor.SetColor(ralnonoColor);
        descriptor.SetPoints(rotated);
        descriptor.SetAngle(angle);
        descriptor.SetMinX(min.cnzq());
        descriptor.SetCurrentY(basePoint.Y);
        descriptor.SetMaxX(max.cnzq());
        descriptor.SetBasePoint(startPoint);
        descriptor.SetExtension(extension);
        descriptor.SetPattern(pattern);
        descriptor.SetInitialGap(initialGap);
        descriptor.SetRotation(ralnono);
        descriptor.SetMatrix(matrix);
        descriptor.SetLineOffset(lineOffset);
        descriptor.SetLineOffsetY(lineOffsetY);
        descriptor.SetLineCount(count);
        descriptor.SetDirection(1);
        descriptor.SetIsDashed(isDashed);
        descriptor.SetOptions(options);

        bool reverse;
        group.avdz(CreateDashedPatternLines(descriptor, minimumPolyLine, out reverse));
        // The second pass starts one offset behind the origin and walks with direction -1. Its
        // currentY is taken from the value the first pass left in the descriptor, minus one
        // spacing.
        if (reverse)
        {
            startPoint = new PointD(origin.cnzq() - lineOffset.cnzq(), origin.cnzs() - lineOffset.cnzs());
            descriptor.SetCurrentY(descriptor.GetCurrentY() - lineOffsetY);
            descriptor.SetBasePoint(startPoint);
            descriptor.SetDirection(-1);
            group.avdz(CreateDashedPatternLines(descriptor, minimumPolyLine, out reverse));
        }
        return group;
    }

    /// <summary>
    /// Walks up to LineCount parallel lines from the descriptor's base point. Each line is cut
    /// against the boundary with IntersectSegment and the inside spans are turned into dashes; the
    /// descriptor's currentY changes in place as it goes. Walking stops at the first empty line
    /// after lines with hits. reverse tells the caller to scan the opposite direction too.
    /// </summary>
    private GeometryResult[] CreateDashedPatternLines(PatternDescriptor descriptor, bool minimumPolyLine, out bool reverse)
    {
        CoordinateAccumulator accumulator = new CoordinateAccumulator();
        List<GeometryResult> nodes = new List<GeometryResult>();
        bool hasIntersections = false;
        double angle = GeometryUtils.ayiw(descriptor.GetAngle());
        double sin = Math.Sin(angle);
        double cos = Math.Cos(angle);
        int sign = GetDirectionSign(descriptor.GetAngle());
        double patternLength = Sum(descriptor.GetPattern());
        accumulator.SumX = 0;
        accumulator.SumY = 0;
        // The callback adds up coordinates while the arrays are filled, and the centroid used for
        // the direction test is derived from those sums.
        KeyValuePair<double[], double[]> coordinates = SplitCoordinates(descriptor.GetPoints(), new DoublePairAction<double, double>(accumulator.Add));
        double[] xs = coordinates.Key;
        double[] ys = coordinates.Value;
        double centerX = accumulator.SumX / xs.Length;
        double centerY = accumulator.SumY / ys.Length;
        double x = descriptor.GetBasePoint().cnzq();
        double y = descriptor.GetBasePoint().cnzs();
        double firstSide = 0;
        int direction = descriptor.GetDirection();
        int firstFilledLine = int.MaxValue;
        int i = 0;
        for (; i < descriptor.GetLineCount(); i++)
        {
            // Both ends come from dhqw at minX and maxX on the current row. The end is then
            // shifted so the segment starts exactly at (x, y), and a negative MoveTowards distance
            // pushes each end outward by the extension.
            PointD start = GeometryMath.dhqw(descriptor.GetMinX(), descriptor.GetCurrentY(), sin, cos, x, y);
            PointD end = GeometryMath.dhqw(descriptor.GetMaxX(), descriptor.GetCurrentY(), sin, cos, x, y);
            end.cnzr(end.cnzq() + (x - start.cnzq()));
            end.cnzt(end.cnzs() + (y - start.cnzs()));
            start = MoveTowards(x, y, end.cnzq(), end.cnzs(), -descriptor.GetExtension());
            end = MoveTowards(end.cnzq(), end.cnzs(), start.cnzq(), start.cnzs(), -descriptor.GetExtension() * sign);
            if (i == 0)
            {
                firstSide = GeometryUtils.ayje(centerX, centerY, start.cnzq(), start.cnzs(), end.cnzq(), end.cnzs());
            }
            else if (i == 1)
            {
                // If the second line's ayje value for the centroid has the same sign as the first
                // line's and a larger magnitude, and nothing has been hit yet, the walk is heading
                // the wrong way. It returns at once with reverse set.
                double side = GeometryUtils.ayje(centerX, centerY, start.cnzq(), start.cnzs(), end.cnzq(), end.cnzs());
                if (Math.Abs(side) > Math.Abs(firstSide) && !hasIntersections && Math.Sign(side) == Math.Sign(firstSide))
                {
                    reverse = true;
                    return nodes.ToArray();
                }
            }

            List<PointD> intersections = IntersectSegment(xs, ys, start.cnzq(), start.cnzs(), end.cnzq(), end.cnzs(), descriptor.GetOptions().bcdl());
            if (hasIntersections)
            {
                firstFilledLine = Math.Min(firstFilledLine, i);
                if (intersections.Count == 0)
                    break;
            }

            hasIntersections = AddDashSegments(descriptor, intersections, start, end, nodes, patternLength);
            // The base point moves by the full offset vector, and currentY by the scalar spacing,
            // both scaled by the direction.
            x += direction * descriptor.GetLineOffset().cnzq();
            y += direction * descriptor.GetLineOffset().cnzs();
            descriptor.SetCurrentY(descriptor.GetCurrentY() + direction * descriptor.GetLineOffsetY());
            if (minimumPolyLine && nodes.Count > 0)
            {
                reverse = false;
                return nodes.ToArray();
            }

            ThrowIfCancelled(descriptor.GetOptions());
        }

        reverse = firstFilledLine == 1 || i == descriptor.GetLineCount();
        return nodes.ToArray();
    }

    /// <summary>
    /// Pairs the sorted intersections into inside spans, each cut into dashes. The return value is
    /// true whenever any intersection exists, even a single unpaired one that yields no span.
    /// </summary>
    private bool AddDashSegments(PatternDescriptor descriptor, List<PointD> intersections, PointD start, PointD end, List<GeometryResult> nodes, double patternLength)
    {
        bool result = false;
        if (intersections.Count > 0)
        {
            result = true;
            // The dash phase starts initialGap along the line from its start. This point object is
            // handed to every span of the line, and BuildDashPoints may move it.
            PointD lineBasePoint = MoveTowards(start.cnzq(), start.cnzs(), end.cnzq(), end.cnzs(), descriptor.GetInitialGap());
            for (int i = 0; i < intersections.Count - 1; i += 2)
            {
                nodes.AddRange(CreateDashSegments(descriptor, descriptor.GetIsDashed(), start, end, intersections[i], intersections[i + 1], patternLength, lineBasePoint));
                ThrowIfCancelled(descriptor.GetOptions());
            }
        }
        return result;
    }

    /// <summary>
    /// An iterator, so its body runs only when AddRange enumerates it. A dashed definition yields
    /// one pen-dashed polyline, unless the fill mode is WireframeTransparent; otherwise it yields
    /// one segment per point pair.
    /// </summary>
    private IEnumerable<GeometryResult> CreateDashSegments(PatternDescriptor descriptor, bool isDashed, PointD from, PointD to, PointD minPoint, PointD maxPoint, double patternLength, PointD lineBasePoint)
    {
        List<PointD> points = BuildDashPoints(from, to, minPoint, maxPoint, descriptor.GetPattern(), patternLength, descriptor.GetInitialGap(), lineBasePoint, descriptor.GetOptions().bcdl());
        if (points.Count <= 0)
            yield break;

        if (isDashed && descriptor.GetOptions().bcch != FillStyle.WireframeTransparent)
        {
            yield return CreateDashedLine(descriptor.GetRotation(), points, descriptor.GetColor(), descriptor.GetMatrix(), descriptor.GetPattern(), descriptor.GetOptions().bcdk());
            yield break;
        }

        foreach (GeometryResult node in CreateLineSegments(descriptor.GetRotation(), descriptor.GetMatrix(), points, descriptor.GetOptions()))
            yield return node;
    }

    /// <summary>
    /// Copies the point components into two parallel arrays and feeds each pair to the callback in
    /// point order.
    /// </summary>
    internal static KeyValuePair<double[], double[]> SplitCoordinates(List<PointD> points, DoublePairAction<double, double> accumulate)
    {
        double[] xs = new double[points.Count];
        double[] ys = new double[points.Count];
        for (int i = 0; i < points.Count; i++)
        {
            xs[i] = points[i].cnzq();
            ys[i] = points[i].cnzs();
            accumulate.Invoke(xs[i], ys[i]);
        }
        return new KeyValuePair<double[], double[]>(xs, ys);
    }

    internal static void ThrowIfCancelled(dje_zG53WDVUPVU7FWN6NENC8CEHQDQK6DSTG98N6QTTQX3T8JKMKHE4DZLRJY978QMF78A_ejd options)
    {
        options.bcdl().ThrowIfCancellationRequested();
    }

    internal static double Sum(double[] values)
    {
        double result = 0;
        foreach (double value in values)
        {
            result += value;
        }
        return result;
    }
    
    internal static int GetDirectionSign(double angle)
    {
        return 1;
    }

    /// <summary>
    /// Applies the RotationMatrix first and then bvnp with the matrix, unless the matrix is null,
    /// and sets cnzv to 0. The null form gives CreateDashedLine its untransformed lengths.
    /// </summary>
    internal static PointD TransformPoint(PointD point, RotationMatrix ralnono, TransformationMatrix matrix, RasterizationQualityValue quality)
    {
        PointD activePoint = ralnono.atvg(point);
        activePoint = matrix == null ? activePoint : EntityExporterBase.bvnp(activePoint, matrix, quality);
        activePoint.cnzv(0.0);
        return activePoint;
    }
    
    /// <summary>
    /// Returns point pairs, each the part of one dash that lies inside the span from minPoint to
    /// maxPoint, for CreateLineSegments or CreateDashedLine to read pairwise. The first phase runs
    /// only when startDistance is positive and moves lineBasePoint in place. The second skips whole
    /// repeats to reach the span and stops at the line's end or once AddIntersection reports the
    /// walk has left the span.
    /// </summary>
    internal static List<PointD> BuildDashPoints(PointD from, PointD to, PointD minPoint, PointD maxPoint, double[] pattern, double patternLength, double startDistance, PointD lineBasePoint, CancellationToken cancellationToken)
    {
        List<PointD> lines = new List<PointD>();

        //Backward from the base point
        double distance = startDistance;
        bool found = false;
        while (distance > 0 && !found)
        {
            // Reads the pattern from its end as (gap, dash) pairs. Each pair moves the point away
            // from the line start by the gap and then by the dash, and that dash is tested against
            // the span.
            for (int s = pattern.Length - 1; s > 0; s -= 2)
            {
                PointD from2 = MoveTowards(lineBasePoint.cnzq(), lineBasePoint.cnzs(), from.cnzq(), from.cnzs(), -pattern[s]);
                PointD to2 = MoveTowards(from2.cnzq(), from2.cnzs(), from.cnzq(), from.cnzs(), -pattern[s - 1]);
                distance -= pattern[s] + pattern[s - 1];
                lineBasePoint.cnzr(to2.cnzq());
                lineBasePoint.cnzt(to2.cnzs());
                
                if (AddIntersection(minPoint, maxPoint, from2, to2, ref lines))
                {
                    found = true;
                    break;
                }

                cancellationToken.ThrowIfCancellationRequested();
            }
        }

        //Forward along the line
        distance = startDistance;
        double toMin = GeometryUtils.ayjc(from, minPoint);
        double toMax = GeometryUtils.ayjc(from, maxPoint);
        // Skips whole repeats up to the nearer span end. For example, pattern length 1, start 0.25
        // and a span end 3.7 away give a start distance of 3.25.
        distance += (int)(Math.Min(toMin, toMax) / patternLength) * patternLength;
        found = false;

        double length = GeometryUtils.ayjc(from, to);

        while (distance < length && !found)
        {
            for (int s = 0; s < pattern.Length - 1; s += 2)
            {
                PointD p1 = MoveTowards(from.cnzq(), from.cnzs(), to.cnzq(), to.cnzs(), distance);
                PointD p2 = MoveTowards(p1.cnzq(), p1.cnzs(), to.cnzq(), to.cnzs(), pattern[s]);
                distance += pattern[s] + pattern[s + 1];

                if (AddIntersection(minPoint, maxPoint, p1, p2, ref lines))
                {
                    found = true;
                    break;
                }

                cancellationToken.ThrowIfCancellationRequested();
            }
        }
        return lines;
    }

    /// <summary>
    /// The first two arguments are the span and the last two a dash. A span lying wholly inside the
    /// dash is added and ends the walk at once. Otherwise the part of the dash inside the span is
    /// added. True is returned only when nothing was added this time but earlier dashes were,
    /// meaning the walk has passed the span.
    /// </summary>
    private static bool AddIntersection(PointD pattern1First, PointD pattern2First, PointD pattern1Second, PointD pattern2Second, ref List<PointD> output)
    {
        bool input1First = IsPointOnSegment(pattern1Second, pattern2Second, pattern1First);
        bool input1Second = IsPointOnSegment(pattern1Second, pattern2Second, pattern2First);
        if (input1First && input1Second)
        {
            output.Add(pattern1First);
            output.Add(pattern2First);
            return true;
        }

        int count = output.Count;
        bool needed1First = IsPointOnSegment(pattern1First, pattern2First, pattern1Second);
        bool needed1Second = IsPointOnSegment(pattern1First, pattern2First, pattern2Second);
        if (needed1First && needed1Second)
        {
            output.Add(pattern1Second);
            output.Add(pattern2Second);
        }
        else if (input1Second)
        {
            if (needed1First)
            {
                output.Add(pattern1Second);
                output.Add(pattern2First);
            }

            if (needed1Second)
            {
                output.Add(pattern2Second);
                output.Add(pattern2First);
            }
        }
        else if (input1First)
        {
            if (needed1First)
            {
                output.Add(pattern1Second);
                output.Add(pattern1First);
            }

            if (needed1Second)
            {
                output.Add(pattern2Second);
                output.Add(pattern1First);
            }
        }
        return count == output.Count && output.Count > 0;
    }

    /// <summary>
    /// Moves along the unit direction from start to end by distance, and a negative distance moves
    /// away from the end. For example, from (0, 0) toward (3, 4) by 10 gives (6, 8). Coincident
    /// points return the start unchanged.
    /// </summary>
    internal static PointD MoveTowards(double xS, double yS, double xE, double yE, double distance)
    {
        double dX = xE - xS;
        double dY = yE - yS;

        double length = Math.Sqrt(dX * dX + dY * dY);

        if (length > 0)
        {
            double dXN = dX / length;
            double dYN = dY / length;

            double x2 = xS + dXN * distance;
            double y2 = yS + dYN * distance;

            return new PointD(x2, y2);
        }

        return new PointD(xS, yS);
    }

    internal static List<PointD> IntersectHorizontal(List<PointD> polyLine, double y, double minX, double maxX, CancellationToken token)
    {
        List<PointD> result = new List<PointD>();
        // Testing against y minus 1e-5 with strict bounds means a vertex lying exactly on the scan
        // line counts once, for the edge below it, and edges lying on the line count not at all.
        // The crossing itself is still computed at y.
        double j = y - 0.00001;
        for (int i = 0; i < polyLine.Count - 1; i++)
        {
            //Use real coordinates to preserve them from interpolation
            double min = Math.Min(polyLine[i].cnzs(), polyLine[i + 1].cnzs());
            double max = Math.Max(polyLine[i].cnzs(), polyLine[i + 1].cnzs());
            if (min < j && max > j)
            {
                    PointD minPoint = new PointD(minX, y);
                    PointD maxPoint = new PointD(maxX, y);

                    // The crossing is taken against the segment from minX to maxX on row y, and
                    // the results are then ordered by cnzq so that they pair into inside spans.
                    PointD inter = GeometryUtils.ayiz(polyLine[i], polyLine[i + 1], minPoint, maxPoint);
                    result.Add(inter);
            }
            token.ThrowIfCancellationRequested();
        }

        result.Sort(CompareByX);

        return result;
    }

    internal static List<PointD> IntersectSegment(double[] xs, double[] ys, double minX, double minY, double maxX, double maxY, CancellationToken token)
    {
        List<PointD> result = new List<PointD>();
        for (int i = 0; i < xs.Length - 1; i++)
        {
            // ayjb of the scan line's two ends against each boundary edge. A zero at the first
            // end, or no strict sign change between the ends, skips the edge.
            double a = GeometryUtils.ayjb(xs[i], ys[i], xs[i + 1], ys[i + 1], minX, minY);
            if (a == 0)
                continue;
            
            double b = GeometryUtils.ayjb(xs[i], ys[i], xs[i + 1], ys[i + 1], maxX, maxY);
            if (a * b >= 0) continue;
            
            double lineA = GeometryUtils.ayjb(minX, minY, maxX, maxY, xs[i], ys[i]);
            double lineB = GeometryUtils.ayjb(minX, minY, maxX, maxY, xs[i + 1], ys[i + 1]);
            // A strict sign change of the edge's ends against the line gives a proper crossing.
            // Otherwise any edge end within 1e-5 of the line is added once, deduplicated with
            // List.Contains.
            if (lineA * lineB < 0)
            {
                PointD inter = GeometryUtils.ayiz(xs[i], ys[i], xs[i + 1], ys[i + 1], minX, minY, maxX, maxY);
                result.Add(inter);
            }
            else
            {
                AddIfOnLine(ref result, lineA, new PointD(xs[i], ys[i]));
                AddIfOnLine(ref result, lineB, new PointD(xs[i + 1], ys[i + 1]));
            }

            token.ThrowIfCancellationRequested();
        }

        result.Sort(CompareByX);
        return result;
    }
    
    private static void AddIfOnLine(ref List<PointD> result, double d, PointD p)
    {
        double sm = 0.00001;
        if (Math.Abs(d) < sm && !result.Contains(p))
            result.Add(p);
    }

    /// <summary>
    /// Requires ayiy to accept the point with tolerance 0.5. A segment shorter than 1e-4 on both
    /// axes is rejected. Otherwise the point must lie between the ends, inclusive, on whichever
    /// component (cnzq or cnzs) the segment spans more.
    /// </summary>
    internal static bool IsPointOnSegment(PointD p1, PointD p2, PointD pToCompare)
    {
        const double tolerance = 0.5;
        
        if (GeometryUtils.ayiy(p1, p2, pToCompare, tolerance))
        {
            const double tol = 0.0001f;
            double dX = p2.cnzq() - p1.cnzq();
            double dY = p2.cnzs() - p1.cnzs();

            //if we have equal points
            if (Math.Abs(dX) < tol && Math.Abs(dY) < tol)
                return false;

            if (Math.Abs(dX) >= Math.Abs(dY))
            {
                if (dX > 0)
                    return p1.cnzq() <= pToCompare.cnzq() && pToCompare.cnzq() <= p2.cnzq();
                else
                    return p2.cnzq() <= pToCompare.cnzq() && pToCompare.cnzq() <= p1.cnzq();
            }
            else
            {
                if (dY > 0)
                    return p1.cnzs() <= pToCompare.cnzs() && pToCompare.cnzs() <= p2.cnzs();
                else
                    return p2.cnzs() <= pToCompare.cnzs() && pToCompare.cnzs() <= p1.cnzs();
            }
        }

        return false;
    }

    /// <summary>
    /// Maps each point through dhqw with the sine and cosine of the converted angle about indent,
    /// and tracks the bounding box of the results. An empty input leaves the box inverted, with min
    /// above max. close appends the first result object again, after the box is computed.
    /// </summary>
    internal static List<PointD> RotatePoints(List<PointD> linePoints, double rotateAngle, PointD indent, bool close, out PointD minPoint, out PointD maxPoint)
    {
        List<PointD> result = new List<PointD>();
        minPoint = maxPoint = null;
        double minX = float.MaxValue, maxX = float.MinValue, minY = float.MaxValue, maxY = float.MinValue;
        double angle = GeometryUtils.ayiw(rotateAngle);
        double sin = Math.Sin(angle);
        double cos = Math.Cos(angle);
        for (int i = 0; i < linePoints.Count; i++)
        {
            var point = GeometryMath.dhqw(linePoints[i], sin, cos, indent);
            result.Add(point);

            minX = Math.Min(minX, point.cnzq());
            maxX = Math.Max(maxX, point.cnzq());
            minY = Math.Min(minY, point.cnzs());
            maxY = Math.Max(maxY, point.cnzs());
        }

        minPoint = new PointD(minX, minY);
        maxPoint = new PointD(maxX, maxY);
        if (close && result.Count > 0)
            result.Add(result[0]);
        return result;
    }

    /// <summary>
    /// Perpendicular distance from p to the line through a and b. For example, with a and b 2 apart
    /// along cnzq and p 3 off in cnzs, the numerator is 6 and the result 3. Coincident a and b
    /// divide by zero.
    /// </summary>
    internal static double DistanceToLine(PointD a, PointD b, PointD p)
    {
        double dfX = b.cnzs() - a.cnzs();
        double f = p.cnzq();
        double dbX = b.cnzq() - a.cnzq();
        double e = p.cnzs();
        double db = b.cnzq();
        double c = a.cnzs();
        double db1 = b.cnzs();
        double b1 = a.cnzq();

        double d = Math.Abs(dfX * f - dbX * e + db * c - db1 * b1);
        double d1 = Math.Sqrt((a.cnzq() - b.cnzq()) * (a.cnzq() - b.cnzq()) + (a.cnzs() - b.cnzs()) * (a.cnzs() - b.cnzs()));
        double dist = d / d1;
        return dist;
    }

    private static int CompareByX(PointD a, PointD b)
    {
        return a.cnzq().CompareTo(b.cnzq());
    }
    
    internal static int CompareByXThenY(PointD a, PointD b)
    {
        // cnzq values within 1e-4 count as equal, and cnzs then decides, so nearly vertical runs
        // sort along cnzs.
        if (!(Math.Abs(a.cnzq() - b.cnzq()) < 0.0001f))
            return a.cnzq().CompareTo(b.cnzq());
        return a.cnzs().CompareTo(b.cnzs());
    }

    /// <summary>
    /// Low quality never counts as far. Medium needs more than 5000 on either axis, and High more
    /// than 100000.
    /// </summary>
    private bool IsFarFromOrigin(double deltaX, double deltaY, RasterizationQualityValue quality)
    {
        if (quality == RasterizationQualityValue.Medium && (Math.Abs(deltaX) > 5000 || Math.Abs(deltaY) > 5000))
            return true;
        if (quality == RasterizationQualityValue.High && (Math.Abs(deltaX) > 100000 || Math.Abs(deltaY) > 100000))
            return true;
        return false;
    }

    /// <summary>
    /// Total length of one dash repeat with gaps counted positive. For example, [0.5, -0.25] gives
    /// 0.75.
    /// </summary>
    internal static double SumAbsolute(List<double> lines)
    {
        double result = 0;
        for (int i = 0; i < lines.Count; i++)
        {
            result += Math.Abs(lines[i]);
        }
        return result;
    }
    
    /// <summary>
    /// Orders points by the Atan2 angle of the vector from each point to the centre, ascending.
    /// CenterX and CenterY must be set before Sort uses Compare.
    /// </summary>
    private sealed class CentroidComparer
    {
        #region Fields

        public double CenterY;

        public double CenterX;

        #endregion

        #region Methods

        internal int Compare(PointD a, PointD b)
        {
            return Math.Atan2(CenterY - a.cnzs(), CenterX - a.cnzq()).CompareTo(Math.Atan2(CenterY - b.cnzs(), CenterX - b.cnzq()));
        }

        #endregion
    }

    /// <summary>
    /// Running sums fed through SplitCoordinates' callback, and divided by the point count
    /// afterwards to give the centroid.
    /// </summary>
    private sealed class CoordinateAccumulator
    {
        #region Fields

        public double SumX;

        public double SumY;

        #endregion

        #region Methods

        internal void Add(double x, double y)
        {
            SumX += x;
            SumY += y;
        }

        #endregion
    }

    /// <summary>
    /// Mutable bundle of the inputs that CreateDashedPatternLines and its helpers read. One
    /// instance serves both passes of CreateDashedPattern, and currentY, basePoint and direction
    /// are rewritten between or during them.
    /// </summary>
    internal sealed class PatternDescriptor
    {
        #region Fields

        private CadBlockRecord color;

        private List<PointD> points;

        private double angle;

        private double minX;

        private double currentY;

        private double maxX;

        private PointD basePoint;

        private double extension;

        private double[] pattern;

        private double initialGap;

        private RotationMatrix rotation;

        private TransformationMatrix matrix;

        private PointD lineOffset;

        private double lineOffsetY;

        /// <summary>
        /// Upper bound on the lines one pass walks. A pass can stop earlier on an empty line or a
        /// direction reversal.
        /// </summary>
        private int lineCount;

        /// <summary>
        /// +1 or -1; it multiplies both the offset vector and the scalar spacing on every step.
        /// </summary>
        private int direction;

        private bool isDashed;

        private dje_zG53WDVUPVU7FWN6NENC8CEHQDQK6DSTG98N6QTTQX3T8JKMKHE4DZLRJY978QMF78A_ejd options;

        #endregion

        #region Methods

        public CadBlockRecord GetColor()
        {
            return color;
        }

        public void SetColor(CadBlockRecord value)
        {
            color = value;
        }

        public List<PointD> GetPoints()
        {
            return points;
        }

        public void SetPoints(List<PointD> value)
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

        public double GetMinX()
        {
            return minX;
        }

        public void SetMinX(double value)
        {
            minX = value;
        }

        public double GetCurrentY()
        {
            return currentY;
        }

        public void SetCurrentY(double value)
        {
            currentY = value;
        }

        public double GetMaxX()
        {
            return maxX;
        }

        public void SetMaxX(double value)
        {
            maxX = value;
        }

        public PointD GetBasePoint()
        {
            return basePoint;
        }

        public void SetBasePoint(PointD value)
        {
            basePoint = value;
        }

        public double GetExtension()
        {
            return extension;
        }

        public void SetExtension(double value)
        {
            extension = value;
        }

        public double[] GetPattern()
        {
            return pattern;
        }

        public void SetPattern(double[] value)
        {
            pattern = value;
        }

        public double GetInitialGap()
        {
            return initialGap;
        }

        public void SetInitialGap(double value)
        {
            initialGap = value;
        }

        public RotationMatrix GetRotation()
        {
            return rotation;
        }

        public void SetRotation(RotationMatrix value)
        {
            rotation = value;
        }

        public TransformationMatrix GetMatrix()
        {
            return matrix;
        }

        public void SetMatrix(TransformationMatrix value)
        {
            matrix = value;
        }

        public PointD GetLineOffset()
        {
            return lineOffset;
        }

        public void SetLineOffset(PointD value)
        {
            lineOffset = value;
        }

        public double GetLineOffsetY()
        {
            return lineOffsetY;
        }

        public void SetLineOffsetY(double value)
        {
            lineOffsetY = value;
        }

        public int GetLineCount()
        {
            return lineCount;
        }

        public void SetLineCount(int value)
        {
            lineCount = value;
        }

        public int GetDirection()
        {
            return direction;
        }

        public void SetDirection(int value)
        {
            direction = value;
        }

        public bool GetIsDashed()
        {
            return isDashed;
        }

        public void SetIsDashed(bool value)
        {
            isDashed = value;
        }

        public dje_zG53WDVUPVU7FWN6NENC8CEHQDQK6DSTG98N6QTTQX3T8JKMKHE4DZLRJY978QMF78A_ejd GetOptions()
        {
            return options;
        }

        public void SetOptions(dje_zG53WDVUPVU7FWN6NENC8CEHQDQK6DSTG98N6QTTQX3T8JKMKHE4DZLRJY978QMF78A_ejd value)
        {
            options = value;
        }

        #endregion
    }

    #endregion
}
