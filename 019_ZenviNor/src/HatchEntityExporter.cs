/*
 * Turns a CAD hatch entity into a flat list of two-point page line segments. GetLineSegments
 * builds a view matrix and passes it to BuildHatchSegments, which joins the boundary loops of each
 * group into one point list and hands it to ComputePatternLines. ComputePatternLines first picks a
 * start position for each pattern definition, moving it toward the boundary's center when the
 * hatch sits far from the origin at Medium or High quality. It then draws either continuous scan
 * lines (ProcessSingleDash) or dashed lines (ProcessLineOffsets, GenerateDashedLines, AddSegments,
 * ClipSegments). Every emitted point is rotated back, matrix-transformed and given a zero Z by
 * TransformSegments and TransformPoint, and the cancellation token is polled throughout.
 */
using System;
using System.Collections.Generic;
using ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.ImageOptions;

/// <summary>
/// The class holds no fields, so all working state lives in locals and in the context object built
/// per call, and concurrent calls share nothing through the instance.
/// </summary>
internal sealed class HatchEntityExporter : CadEntityConverter
{
#pragma warning disable 1591

    [System.Runtime.CompilerServices.SpecialNameAttribute]
    public override ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName EntityTypeName()
    {
        return ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.HATCH;
    }

    public override List<PagePoint> GetHatchPoints(CadBaseEntity entity, EldeTixRasterizer rasterizer)
    {
        return null;
    }

    public override ExportResult ConvertEntity(CadBaseEntity entity, EldeTixRasterizer rasterizer, EntityRenderInfo renderInfo)
    {
        return null;
    }

    public override List<PagePoint[]> GetLineSegments(CadBaseEntity entity, CadExportOptions options)
    {
        // The cast throws InvalidCastException for any entity that is not a CadHatch, so only
        // hatch entities may reach this method.
        var hatch = (CadHatch)entity;
        TransformationMatrix tm = EntityTransforms.GetViewMatrix(options, true, true, false);
        List<PagePoint[]> __result = this.BuildHatchSegments(hatch, options, tm);
        return __result;
    }

    /// <summary>
    /// Produces the segments for every boundary group returned by BuildBoundaryLoops, in dictionary
    /// enumeration order, polling cancellation once per group after its work is done.
    /// </summary>
    internal List<PagePoint[]> BuildHatchSegments(CadHatch ent, CadExportOptions options, TransformationMatrix tm)
    {
        // Passed by ref into every ComputePatternLines call. Once any pattern definition in any
        // group is judged far from the origin, later definitions and later groups skip the
        // distance test and are relocated as well.
        bool isFarFromOrigin = false;
        // Missing rasterization options count as Low quality. With Low quality the pattern branch
        // below never runs, so the first non-empty group reaches the break and the method returns
        // an empty list.
        var rq = options.RasterizationOptions == null ? RasterizationQualityValue.Low : options.RasterizationOptions.Quality.Hatch;
        bool isLowQuality = rq == RasterizationQualityValue.Low;

        List<PagePoint[]> __result = new List<PagePoint[]>();
        // Boundary points are mapped through a Y flip combined with the hatch's extrusion matrix
        // before the loops are built.
        TransformationMatrix boundaryMatrix = TransformationMatrix.Scale(1, -1, 1) * EntityTransforms.GetExtrusionMatrix(ent.ExtrusionDirection);
        Dictionary<int, List<List<PagePoint>>> edgeData = HatchEntityConverter.BuildBoundaryLoops(ent, options.Rasterizer, boundaryMatrix);
        foreach (KeyValuePair<int, List<List<PagePoint>>> element in edgeData)
        {
            List<List<PagePoint>> edge = element.Value;
            if (edge.Count > 0)
            {
                // Only recognized pattern names, or the UserDefined and CustomDefined pattern
                // types, are drawn, and only above Low quality. Otherwise the break ends the whole
                // loop, so every remaining group is skipped as well, not just this one.
                if ((IsKnownPattern(ent.PatternName) || ent.HatchPatternType == CadHatchPatternType.UserDefined || ent.HatchPatternType == CadHatchPatternType.CustomDefined) && !isLowQuality)
                {
                    // Chains all loops of the group into one list. Before each loop after the
                    // first, the first point of loop 0 is inserted. For example, loops [a0,a1,a2]
                    // and [b0,b1] become [a0,a1,a2,a0,b0,b1].
                    List<PagePoint> edgePoints = new List<PagePoint>();
                    for (int i = 0; i < edge.Count; i++)
                    {
                        if (i > 0)
                        {
                            edgePoints.Add(edge[0][0]);
                        }

                        edgePoints.AddRange(edge[i]);
                    }

                    // stopAtFirst is false here, so every line of every pattern definition is
                    // generated rather than stopping at the first hit.
                    var hs = ComputePatternLines(ent, edgePoints, rq, tm, options.Rasterizer, false, ref isFarFromOrigin);
                    if (hs != null)
                    {
                        __result.AddRange(hs);
                    }
                }
                else
                {
                    break;
                }
            }
            options.CancellationToken.ThrowIfCancellationRequested();
        }

        return __result;
    }

    /// <summary>
    /// Checks the name against a fixed list, first as given and then with one substring removed.
    /// The comparison uses the default ordinal string equality, so case matters. The list is
    /// rebuilt on every call.
    /// </summary>
    private static bool IsKnownPattern(string patternName)
    {
        List<string> knownPatterns = new List<string>()
        {
                StringTable.GetString(1544449895),
                StringTable.GetString(1544449884),
                StringTable.GetString(1544449866),
                StringTable.GetString(1544449862),
                StringTable.GetString(1544449970),
                StringTable.GetString(1544449966),
                StringTable.GetString(1544449944),
                StringTable.GetString(1544449929),
                StringTable.GetString(1544449924),
                StringTable.GetString(1544450037),
                StringTable.GetString(1544450022),
                StringTable.GetString(1544450000),
                StringTable.GetString(1544449985),
                StringTable.GetString(1544449586),
                StringTable.GetString(1544449571),
                StringTable.GetString(1544449564),
                StringTable.GetString(1544449550),
                StringTable.GetString(1544449540),
                StringTable.GetString(1544449648),
                StringTable.GetString(1544449644),
                StringTable.GetString(1544449630),
                StringTable.GetString(1544449611),
                StringTable.GetString(1544449600),
                StringTable.GetString(1544449725),
                StringTable.GetString(1544449704),
                StringTable.GetString(1544449701),
                StringTable.GetString(1544449680),
                StringTable.GetString(1544449677),
                StringTable.GetString(1544449788),
                StringTable.GetString(1544449772),
                StringTable.GetString(1544449746),
                StringTable.GetString(1544449742),
                StringTable.GetString(1544449338),
                StringTable.GetString(1544449333),
                StringTable.GetString(1544449315),
                StringTable.GetString(1544449311),
                StringTable.GetString(1544449291),
                StringTable.GetString(1544449287),
                StringTable.GetString(1544449395),
                StringTable.GetString(1544449384),
                StringTable.GetString(1544449380),
                StringTable.GetString(1544449367),
                StringTable.GetString(1544449346),
                StringTable.GetString(1544449469),
                StringTable.GetString(1544449449),
                StringTable.GetString(1544449445),
                StringTable.GetString(1544449425),
                StringTable.GetString(1544449421),
                StringTable.GetString(1544449528),
                StringTable.GetString(1544449515),
                StringTable.GetString(1544449502),
                StringTable.GetString(1544449473),
                StringTable.GetString(1544449076),
                StringTable.GetString(1544449055),
                StringTable.GetString(1544449026),
                StringTable.GetString(1544449141),
                StringTable.GetString(1544449112),
                StringTable.GetString(1544449091),
                StringTable.GetString(1544449206),
                StringTable.GetString(1544449177),
                StringTable.GetString(1544449164),
                StringTable.GetString(1544449271),
                StringTable.GetString(1544449242),
                StringTable.GetString(1544449229),
                StringTable.GetString(1544448824),
                StringTable.GetString(1544448811),
                StringTable.GetString(1544448806),
                StringTable.GetString(1544448785),
                StringTable.GetString(1544448780),
                StringTable.GetString(1544448895),
                StringTable.GetString(1544448874)
        };
        // A null name fails the first Contains and then throws NullReferenceException on Replace.
        bool retV = knownPatterns.Contains(patternName) || knownPatterns.Contains(patternName.Replace(StringTable.GetString(1544448869), string.Empty));
        return retV;
    }

    /// <summary>
    /// Returns true only for the two listed names, after the same substring removal as in
    /// IsKnownPattern, and only at the listed qualities. The first name matches at Medium or High,
    /// the second only at Medium, and Low never matches. A null name throws on Replace.
    /// </summary>
    private static bool IsQualitySensitivePattern(string pn, RasterizationQualityValue rq)
    {
        var filteredPattern = pn.Replace(StringTable.GetString(1544448869), string.Empty);
        var patterns = new Dictionary<string, List<RasterizationQualityValue>>()
        {
            { StringTable.GetString(1544449564), new List<RasterizationQualityValue>() { RasterizationQualityValue.Medium, RasterizationQualityValue.High } },
            { StringTable.GetString(1544449338), new List<RasterizationQualityValue>() { RasterizationQualityValue.Medium } }
        };

        var retV = patterns.ContainsKey(filteredPattern) && patterns[filteredPattern].Contains(rq);
        return retV;
    }

    /// <summary>
    /// Works in two phases. For Medium or High quality it fills significantPositions with a start
    /// point per dashed definition. It then draws each definition from that point, or from its own
    /// base point when no entry was made. With stopAtFirst it returns as soon as any segment
    /// exists.
    /// </summary>
    private List<PagePoint[]> ComputePatternLines(CadHatch e, List<PagePoint> loopEdge, RasterizationQualityValue quality, TransformationMatrix matrix, EldeTixRasterizer rasterizer, bool stopAtFirst, ref bool isFarFromOrigin)
    {
        var retV = new List<PagePoint[]>();
        // Keyed by pattern definition index. Each index is added at most once per phase, because
        // Dictionary.Add throws on a duplicate key.
        var significantPositions = new Dictionary<int, Cad2DPoint>();
        bool isDetailed = quality == RasterizationQualityValue.Medium || quality == RasterizationQualityValue.High;

        if (isDetailed)
        {
            // corners[0] and corners[1] are used as opposite corners of the loop's box, and center
            // is their midpoint. For example, (0,0) and (10,4) give size (10,4) and center (5,2).
            List<PagePoint> corners = PageBuilder.GetBoundingCorners(loopEdge);
            var size = new PagePoint(corners[1].X - corners[0].X, corners[1].Y - corners[0].Y);
            var center = new PagePoint(corners[0].X + size.X / 2d, corners[0].Y + size.Y / 2d);
            // These shifts carry over between definitions. A growth fallback overwrites them,
            // while the quality-sensitive branch sets them only while they are still near zero, so
            // the first definition that sets them fixes the shift for later quality-sensitive
            // definitions.
            double shiftX = 0d;
            double shiftY = 0d;
            // Counts definitions whose search below ended by hitting 12 consecutive growth steps.
            // More than half of the definitions doing so triggers the global fallback after the
            // loop.
            int fallbackCount = 0;

            for (int index = 0; index < e.NumberOfPatternDefinitions; index++)
            {
                var item = e.PatternDefinitions[index];
                // Definitions without dashes get no relocation and are later drawn as continuous
                // lines by ProcessSingleDash.
                if (item.DashLengths.Count == 0)
                {
                    continue;
                }

                double distanceX = item.LineBasePoint.X - center.X;
                double distanceY = item.LineBasePoint.Y - center.Y;

                // period becomes the vector of one full dash pattern along the line angle: the
                // point dashSum ahead of the base is rotated about the base, and the base is then
                // subtracted. At angle 0 with dashes summing to 3, this gives (3,0).
                double dashSum = HatchEntityConverter.SumAbsoluteValues(item.DashLengths);
                var period = GeometryUtils.RotatePoint(new PagePoint(dashSum + item.LineBasePoint.X, item.LineBasePoint.Y),
                    item.LineAngle,
                    new PagePoint(item.LineBasePoint.X, item.LineBasePoint.Y),
                    true);
                period.X = period.X - item.LineBasePoint.X;
                period.Y = period.Y - item.LineBasePoint.Y;
                // periodX and periodY keep the pure dash vector for the search. period itself then
                // adds LineOffset to form the combined step, so (3,0) plus an offset of (0,1)
                // gives (3,1).
                double periodX = period.X;
                double periodY = period.Y;

                period.X = period.X + item.LineOffset.X;
                period.Y = period.Y + item.LineOffset.Y;

                // Relocation happens only once this or an earlier definition is far from the
                // origin. A definition skipped here gets no entry and is drawn later from its own
                // base point.
                if (!(isFarFromOrigin || IsFarFromOrigin(distanceX, distanceY, quality)))
                {
                    continue;
                }

                isFarFromOrigin = true;
                // The number of whole combined steps between base and center, truncated toward
                // zero. For example, a distanceX of 10500 with a period.X of 1000 gives 10.
                int countX = (int)(distanceX / period.X);
                int countY = (int)(distanceY / period.Y);

                // When a component of the combined step is almost zero, the offset is taken out
                // again to avoid dividing by a near-zero value.
                if (Math.Abs(period.X) < 1e-4f)
                {
                    period.X = period.X - item.LineOffset.X;
                    period.Y = period.Y - item.LineOffset.Y;
                    countX = (int)(distanceX / period.X);
                }
                if (Math.Abs(period.Y) < 1e-4f)
                {
                    period.X = period.X - item.LineOffset.X;
                    period.Y = period.Y - item.LineOffset.Y;
                    countY = (int)(distanceY / period.Y);
                }

                // A component that is still below 1e-4 after removing the offset forces its count
                // to 0, overriding whatever the division above produced.
                if (Math.Abs(period.X) < 1e-4f)
                {
                    countX = 0;
                }

                if (Math.Abs(period.Y) < 1e-4f)
                {
                    countY = 0;
                }

                var basePoint = new Cad2DPoint(item.LineBasePoint.X, item.LineBasePoint.Y);
                if (!IsQualitySensitivePattern(e.PatternName, quality))
                {
                    // Steps the base point back along the combined step vector countX times,
                    // bringing it close to the center before the fine search begins.
                    basePoint.X -= countX * period.X;
                    basePoint.Y -= countX * period.Y;
                    // bestX and bestY hold the current per-axis distance to the center. A
                    // candidate must bring Y closer, unless the candidates seen so far straddle
                    // the center line, and among the accepted candidates the one nearest in X
                    // wins.
                    double bestX = Math.Abs(basePoint.X - center.X);
                    double bestY = Math.Abs(basePoint.Y - center.Y);
                    int growthCount = 0;
                    // The number of offset steps still between the base and the center in Y, used
                    // to size the first search step.
                    int lineCount = (int)Math.Abs((basePoint.Y - center.Y) / period.Y);
                    double stepX = item.LineOffset.X;
                    double stepY = item.LineOffset.Y;
                    // Rounds lineCount/2 up to a power of two, with a minimum of 1. For example,
                    // lineCount 10 gives 5, then ceil(log2 5) = 3, so the multiplier is 8. A
                    // lineCount of 0 or 1 gives a multiplier of 1 and an exponent of 0.
                    int multiplier = lineCount / 2;

                    if (multiplier == 0)
                    {
                        multiplier = 1;
                    }

                    double exponent = Math.Ceiling(Math.Log(multiplier, 2d));
                    double power = Math.Pow(2d, exponent);
                    multiplier = (int)power;

                    stepX *= multiplier;
                    stepY *= multiplier;
                    periodX *= multiplier;
                    periodY *= multiplier;

                    // Runs 2*exponent+1 iterations, such as 7 for exponent 3, moving from coarse
                    // steps to finer ones. Reaching growthCount 12 needs at least 12 iterations,
                    // so it can only happen when the exponent is 6 or more.
                    for (int iteration = 0; iteration <= 2d * exponent; iteration++)
                    {
                        // Eight moves: plus or minus the dash vector, plus or minus the offset
                        // step, and the four diagonal combinations of the two.
                        var candidates = new PagePoint[8];
                        candidates[0] = new PagePoint(basePoint.X + periodX, basePoint.Y + periodY);
                        candidates[1] = new PagePoint(basePoint.X - periodX, basePoint.Y - periodY);
                        candidates[2] = new PagePoint(basePoint.X + stepX, basePoint.Y + stepY);
                        candidates[3] = new PagePoint(basePoint.X - stepX, basePoint.Y - stepY);
                        candidates[4] = new PagePoint(basePoint.X + stepX + periodX, basePoint.Y + stepY + periodY);
                        candidates[5] = new PagePoint(basePoint.X - stepX + periodX, basePoint.Y - stepY + periodY);
                        candidates[6] = new PagePoint(basePoint.X + stepX - periodX, basePoint.Y + stepY - periodY);
                        candidates[7] = new PagePoint(basePoint.X - stepX - periodX, basePoint.Y - stepY - periodY);

                        PagePoint best = null;
                        bool hasLower = false, hasHigher = false;
                        for (int i = 0; i < 8; i++)
                        {
                            // hasLower and hasHigher accumulate over the candidates in order. Once
                            // the candidates checked so far lie on both sides of center.Y, the
                            // Y-improvement filter stops applying to the rest.
                            if (candidates[i].Y < center.Y)
                            {
                                hasLower = true;
                            }

                            if (candidates[i].Y > center.Y)
                            {
                                hasHigher = true;
                            }

                            if (Math.Abs(candidates[i].Y - center.Y) >= bestY && !(hasLower && hasHigher))
                            {
                                continue;
                            }

                            if (best == null)
                            {
                                best = candidates[i];
                            }
                            else
                            {
                                if (Math.Abs(candidates[i].X - center.X) < Math.Abs(best.X - center.X))
                                {
                                    best = candidates[i];
                                }
                            }
                        }

                        // No candidate was accepted, so the search cannot improve and stops.
                        if (best == null)
                        {
                            break;
                        }

                        basePoint.X = best.X;
                        basePoint.Y = best.Y;
                        bestY = Math.Abs(basePoint.Y - center.Y);

                        // growthCount counts consecutive moves that increased the X distance by
                        // more than 1e-4, and any other move resets it to zero.
                        if (Math.Abs(basePoint.X - center.X) - bestX > 1e-4f)
                        {
                            growthCount++;
                        }
                        else
                        {
                            growthCount = 0;
                        }

                        bestX = Math.Abs(basePoint.X - center.X);
                        // After 12 consecutive growing moves the search gives up. The plain
                        // count-based shift is recorded and the definition is counted toward the
                        // fallback.
                        if (growthCount == 12)
                        {
                            shiftX = countX * period.X;
                            shiftY = countY * period.Y;
                            fallbackCount++;
                            break;
                        }

                        // Once the candidates straddle the center, all steps are halved after
                        // iterations 2, 5, 8 and so on, which refines the position.
                        if (hasLower && hasHigher && (iteration + 1) % 3 == 0)
                        {
                            stepX /= 2d;
                            stepY /= 2d;
                            periodX /= 2d;
                            periodY /= 2d;
                        }
                    }

                    // If the search ended farther from the center than the original base on either
                    // axis, the original base point is kept. Otherwise the searched point is used.
                    if (Math.Abs(basePoint.X - center.X) > Math.Abs(distanceX) || Math.Abs(basePoint.Y - center.Y) > Math.Abs(distanceY))
                    {
                        significantPositions.Add(index, item.LineBasePoint);
                    }
                    else
                    {
                        significantPositions.Add(index, basePoint);
                    }
                }
                else
                {
                    // Quality-sensitive patterns skip the search and share one shift. It is taken
                    // from this definition's counts only when no shift exists yet.
                    if (Math.Abs(shiftX) < 1e-4f && Math.Abs(shiftY) < 1e-4f)
                    {
                        shiftX = countX * period.X;
                        shiftY = countY * period.Y;
                    }

                    significantPositions.Add(index, new Cad2DPoint(
                        item.LineBasePoint.X - shiftX,
                        item.LineBasePoint.Y - shiftY));
                }
            }

            // If more than half of all definitions, dashless ones included, fell back, every
            // per-definition result is discarded and each dashed base point is moved by the last
            // recorded shift. For example, 2 fallbacks out of 3 definitions gives 0.67. With zero
            // definitions, 0/0 is NaN and the test is false.
            if ((double)fallbackCount / e.NumberOfPatternDefinitions > 0.5)
            {
                significantPositions = new Dictionary<int, Cad2DPoint>();
                for (int p = 0; p < e.NumberOfPatternDefinitions; p++)
                {
                    var pattern = e.PatternDefinitions[p];
                    if (pattern.DashLengths.Count == 0)
                    {
                        continue;
                    }
                    significantPositions.Add(p, new Cad2DPoint(pattern.LineBasePoint.X - shiftX,
                        pattern.LineBasePoint.Y - shiftY));
                }
            }
        }

        for (int index = 0; index < e.NumberOfPatternDefinitions; index++)
        {
            var item = e.PatternDefinitions[index];
            if (item.DashLengths.Count == 0)
            {
                // Dashless definitions are drawn as unbroken scan lines across the boundary.
                var scanLines = this.ProcessSingleDash(item, matrix, loopEdge, rasterizer, stopAtFirst);
                retV.AddRange(scanLines);
                if (stopAtFirst && retV.Count > 0)
                {
                    break;
                }
            }
            else
            {
                // Definitions not placed in the first phase, such as at Low quality or when near
                // the origin, start from their own base point.
                if (!significantPositions.ContainsKey(index))
                {
                    significantPositions.Add(index, item.LineBasePoint);
                }

                double dashSum = 0d;
                for (int i = 0; i < item.DashLengths.Count; i++)
                {
                    dashSum += Math.Abs(item.DashLengths[i]);
                }

                var basePoint = new PagePoint(significantPositions[index].X, significantPositions[index].Y);
                var rotatedBase = new PagePoint(significantPositions[index].X, significantPositions[index].Y);
                double baseY = significantPositions[index].Y;

                // Normalizes the hatch angle. Negative values gain 360, and values strictly
                // between 90 and 270 gain 180. For example, -45 becomes 315 and 120 becomes 300.
                double hatchAngle = e.HatchAngle;
                if (hatchAngle < 0d)
                {
                    hatchAngle += 360d;
                }

                if (hatchAngle > 90d && hatchAngle < 270d)
                {
                    hatchAngle += 180d;
                }
                double relativeAngle = hatchAngle - item.LineAngle;

                var offset = new PagePoint(item.LineOffset.X, item.LineOffset.Y);
                var rotatedOffset = GeometryUtils.RotatePoint(offset, relativeAngle, new PagePoint(0d, 0d), true);
                // Bounds the loop after rotating it by relativeAngle about the base point.
                // maxDistance is the reach used below to size the number of offset lines and the
                // number of repeats.
                HatchEntityConverter.TransformAndBound(loopEdge, relativeAngle, basePoint, false, out PagePoint minPoint, out PagePoint maxPoint);
                double maxDistance = HatchEntityConverter.MaxDistanceToCorners(basePoint, minPoint, maxPoint);
                rotatedBase = GeometryUtils.RotatePoint(rotatedBase, relativeAngle, basePoint, true);
                var pivot = new PagePoint(rotatedBase.X, rotatedBase.Y);
                // Builds a horizontal line at the base height spanning the box, rotates both ends
                // by the hatch angle about the pivot, then translates it so that lineStart lands
                // exactly on the pivot.
                var lineStart = new PagePoint(minPoint.X, baseY);
                var lineEnd = new PagePoint(maxPoint.X, baseY);
                lineStart = GeometryUtils.RotatePoint(lineStart, hatchAngle, pivot, true);
                lineEnd = GeometryUtils.RotatePoint(lineEnd, hatchAngle, pivot, true);
                double deltaX = pivot.X - lineStart.X;
                double deltaY = pivot.Y - lineStart.Y;
                lineStart.X = lineStart.X + deltaX;
                lineStart.Y = lineStart.Y + deltaY;
                lineEnd.X = lineEnd.X + deltaX;
                lineEnd.Y = lineEnd.Y + deltaY;

                // lineSpacing only decides whether offsets are effectively zero. When hatchAngle +
                // LineAngle equals 90 or 270, the raw Y or X offset is used instead of the cosine
                // form.
                double lineSpacing = item.LineOffset.Y * Math.Cos(AngleMath.ToRadians(relativeAngle));
                if (Math.Abs(hatchAngle - 90d + item.LineAngle) < 1e-4f)
                {
                    lineSpacing = item.LineOffset.Y;
                }
                if (Math.Abs(hatchAngle - 270d + item.LineAngle) < 1e-4f)
                {
                    lineSpacing = item.LineOffset.X;
                }

                int offsetCount = 0;
                // offsetCount is the number of offset lines needed to span maxDistance:
                // maxDistance divided by the perpendicular distance of one offset step, rounded
                // and capped at 500000. For example, 100 / 2.5 gives 40. A near-zero spacing falls
                // back to 20000.
                if (Math.Abs(lineSpacing) > 1e-05)
                {
                    double distance = HatchEntityConverter.PointLineDistance(lineStart, lineEnd, new PagePoint(lineEnd.X + rotatedOffset.X, lineEnd.Y + rotatedOffset.Y));
                    if (distance > 0d)
                    {
                        offsetCount = (int)Math.Min(maxDistance / distance + 0.5, 500000d);
                    }
                }
                else
                {
                    offsetCount = 20000;
                }

                // For example, a maxDistance of 100 and a dashSum of 4 give max(100, 25) + 40,
                // which rounds to 140. Medium quality without far-origin relocation divides this
                // by 3, giving 46.
                int repeatCount = (int)(Math.Max(100d, maxDistance / dashSum) + offsetCount + 0.5);
                if (quality == RasterizationQualityValue.Medium && !isFarFromOrigin)
                {
                    repeatCount /= 3;
                }

                PagePoint hatchOrigin = HatchEntityConverter.GetHatchOrigin(e);
                var lines = ProcessLineOffsets(hatchAngle, null, item, hatchOrigin, repeatCount, matrix, loopEdge, rasterizer, stopAtFirst, significantPositions[index]);
                if (lines != null && lines.Count > 0)
                {
                    retV.AddRange(lines);
                }

                rasterizer.CancellationToken.ThrowIfCancellationRequested();
                if (stopAtFirst && retV.Count > 0)
                {
                    break;
                }
            }
        }

        return retV;
    }

    /// <summary>
    /// Draws continuous lines. The boundary is rotated by -LineAngle about the base so the pattern
    /// lines become horizontal, y values are swept across the rotated box, each crossing set is
    /// turned into segments, and the segments are rotated back by LineAngle and mapped by tm.
    /// </summary>
    private List<PagePoint[]> ProcessSingleDash(CadHatchPatternData lineSegment, TransformationMatrix tm, List<PagePoint> pathEdge, EldeTixRasterizer rasterizer, bool earlyExit)
    {
        var basePoint = new PagePoint(lineSegment.LineBasePoint.X, lineSegment.LineBasePoint.Y);
        var retV = new List<PagePoint[]>();

        var rotation = new DrawOptions();
        rotation.SetRotation(lineSegment.LineAngle, basePoint);

        List<PagePoint> rotatedEdge = HatchEntityConverter.TransformAndBound(pathEdge, -lineSegment.LineAngle, basePoint, true, out var minPoint, out var maxPoint);
        // The line spacing along the rotated Y axis is the Y offset divided by cos(angle), rounded
        // to 9 places. For example, an offset of 1 at 60 degrees gives 2. Near 90 and 270 degrees
        // the cosine vanishes, so the X offset is used instead.
        double spacing = Math.Round(lineSegment.LineOffset.Y / Math.Cos(AngleMath.ToRadians(lineSegment.LineAngle)), 9);

        if (Math.Abs(lineSegment.LineAngle - 90) < 1.0000000116860974E-07)
        {
            spacing = -lineSegment.LineOffset.X;
        }
        if (Math.Abs(lineSegment.LineAngle - 270) < 1.0000000116860974E-07)
        {
            spacing = lineSegment.LineOffset.X;
        }

        // isReversed is shared by the two outside sweeps, so the spacing sign is flipped at most
        // once in total.
        var isReversed = false;
        if (basePoint.Y <= minPoint.Y)
        {
            // The first line at or past minPoint.Y that lies on the base point's grid. For
            // example, base 0, min 2.5 and spacing 1 give steps 2.5 and start 3.0. When min falls
            // exactly on a grid line, start is one full spacing above it.
            var steps = (minPoint.Y - basePoint.Y) / spacing;
            var start = minPoint.Y + (spacing * (1 - (steps - (long)steps)));
            var startDistance = Math.Abs(maxPoint.Y - start);
            var y = start;
            for (; y < maxPoint.Y - 1E-05; y += spacing)
            {
                // A negative spacing moves y away from maxPoint.Y. The first time the distance
                // exceeds the starting distance, the sign is flipped so that the sweep heads
                // toward the far edge.
                if (Math.Abs(maxPoint.Y - y) > startDistance && !isReversed)
                {
                    spacing *= -1;
                    isReversed = true;
                }
                retV.AddRange(
                    this.TransformSegments(rotation,
                        tm,
                        HatchEntityConverter.CollectHorizontalCrossings(rotatedEdge, y, minPoint.X, maxPoint.X, rasterizer.CancellationToken),
                        rasterizer));

                if (earlyExit && retV.Count > 0)
                {
                    return retV;
                }
            }
        }

        // Mirror case: the base lies above the box, and the sweep runs downward from the first
        // grid line below maxPoint.Y.
        if (basePoint.Y >= maxPoint.Y)
        {
            var steps = (basePoint.Y - maxPoint.Y) / spacing;
            var start = maxPoint.Y - (spacing * (1 - (steps - (long)steps)));
            var startDistance = Math.Abs(minPoint.Y - start);
            var y = start;
            for (; y > minPoint.Y + 1E-05; y -= spacing)
            {
                if (Math.Abs(minPoint.Y - y) > startDistance && !isReversed)
                {
                    spacing *= -1;
                    isReversed = true;
                }
                retV.AddRange(
                    this.TransformSegments(
                        rotation,
                        tm,
                        HatchEntityConverter.CollectHorizontalCrossings(rotatedEdge, y, minPoint.X, maxPoint.X, rasterizer.CancellationToken),
                        rasterizer));

                if (earlyExit && retV.Count > 0)
                {
                    return retV;
                }
            }
        }

        // When the base lies inside the box, the sweep goes up from the base line itself and then
        // down starting one step below it, so the base line is emitted exactly once.
        if (basePoint.Y > minPoint.Y && basePoint.Y < maxPoint.Y)
        {
            spacing = Math.Abs(spacing);
            for (var y = basePoint.Y; y < maxPoint.Y - 1E-05; y += spacing)
            {
                retV.AddRange(
                    this.TransformSegments(
                        rotation,
                        tm,
                        HatchEntityConverter.CollectHorizontalCrossings(rotatedEdge, y, minPoint.X, maxPoint.X, rasterizer.CancellationToken),
                        rasterizer));

                if (earlyExit && retV.Count > 0)
                {
                    return retV;
                }
            }

            for (var y = basePoint.Y - spacing;
                y > minPoint.Y + 1E-05;
                y -= spacing)
            {
                retV.AddRange(
                    this.TransformSegments(
                        rotation,
                        tm,
                        HatchEntityConverter.CollectHorizontalCrossings(rotatedEdge, y, minPoint.X, maxPoint.X, rasterizer.CancellationToken),
                        rasterizer));

                if (earlyExit && retV.Count > 0)
                {
                    return retV;
                }
            }
        }
        return retV;
    }

    /// <summary>
    /// Takes points in pairs (0,1), (2,3) and so on, one segment per pair. An odd trailing point is
    /// ignored, and fewer than two points yield an empty list.
    /// </summary>
    private List<PagePoint[]> TransformSegments(DrawOptions rotation, TransformationMatrix tm, List<PagePoint> hatchPathsPoints, EldeTixRasterizer rasterizer)
    {
        List<PagePoint[]> retV = new List<PagePoint[]>();
        // draw lines segments. 2 points per line.
        for (int i = 0; i < hatchPathsPoints.Count - 1; i = i + 2)
        {
            PagePoint[] temp = new PagePoint[2];
            // The array is added before it is filled and is then filled in place, so the list
            // holds the finished segment.
            retV.Add(temp);
            PagePoint x1 = TransformPoint(hatchPathsPoints[i], rotation, tm,
                rasterizer.Quality);
            PagePoint x2 = TransformPoint(hatchPathsPoints[i + 1], rotation, tm,
                rasterizer.Quality);
            temp[0] = x1;
            temp[1] = x2;
            rasterizer.CancellationToken.ThrowIfCancellationRequested();
        }
        return retV;
    }

    /// <summary>
    /// Draws the dashed lines of one definition. A first pass steps the offset in the positive
    /// direction. If it reports finished, a second pass starts one offset back and steps in the
    /// negative direction, covering the other side of the base line.
    /// </summary>
    private List<PagePoint[]> ProcessLineOffsets(double hatchAngle, EntityRenderInfo renderInfo, CadHatchPatternData pd, PagePoint hatchOrigin, double repeat, TransformationMatrix tm, List<PagePoint> loopEdge, EldeTixRasterizer rasterizer, bool stopAtFirst, Cad2DPoint basePoint)
    {
        double relativeAngle = hatchAngle - pd.LineAngle;
        // A leading negative entry, a gap, is moved to the end and the rest shift left. For
        // example, [-1,2,-3] gives [2,3,1] with a patternLength of 6. A single dash [5] gives
        // [5,0]. DashLengths must be non-empty, which the caller ensures.
        double[] dashes = new double[Math.Max(2, pd.DashLengths.Count)];
        double patternLength = 0;
        double leadingGap = 0;
        int shift = 0;

        if (pd.DashLengths[0] < 0)
        {
            leadingGap = -pd.DashLengths[0];
            shift = 1;
            dashes[pd.DashLengths.Count - 1] = leadingGap;
            patternLength = leadingGap;
        }

        for (int i = 0; i < pd.DashLengths.Count - shift; i++)
        {
            dashes[i] = Math.Abs(pd.DashLengths[i + shift]);
            patternLength += dashes[i];
        }

        // With a leading gap and a DashLengthCount of 3 or 5, the moved gap is merged into the
        // preceding entry and the array shrinks by one. If the [2,3,1] example also has a
        // DashLengthCount of 3, it becomes [2,4]. The total stays equal to patternLength.
        if (pd.DashLengths[0] < 0 && (pd.DashLengthCount == 3 ||
                                      pd.DashLengthCount == 5))
        {
            dashes[pd.DashLengthCount - 2] += dashes[pd.DashLengthCount - 1];
            Array.Resize(ref dashes, pd.DashLengthCount - 1);
        }

        // The offset is rotated into the frame of the rotated boundary. stepScale is the matching
        // Y advance per line, with the -90 and -270 cases taking a raw component because the
        // cosine vanishes there.
        PagePoint offset = GeometryUtils.RotatePoint(
            new PagePoint(pd.LineOffset.X, pd.LineOffset.Y), relativeAngle, new PagePoint(0, 0), true);
        double stepScale = offset.Y * Math.Cos(AngleMath.ToRadians(relativeAngle));

        if (Math.Abs(relativeAngle + 90) < 1e-4f)
        {
            stepScale = offset.Y;
        }

        if (Math.Abs(relativeAngle + 270) < 1e-4f)
        {
            stepScale = offset.X;
        }

        PagePoint start = new PagePoint(basePoint.X, basePoint.Y);

        if (dashes.Length > 0)
        {
            start = GeometryUtils.RotatePoint(start, relativeAngle, hatchOrigin, true);
        }
        var origin = new PagePoint(start.X, start.Y);

        int repeatCount = (int)repeat;
        // The full reach of repeat patterns. GenerateDashedLines uses it to push both line ends
        // outward. For example, 140 repeats of a 6-unit pattern give 840.
        double spacing = repeat * patternLength;

        List<PagePoint[]> retV = new List<PagePoint[]>();
        var rotation = new DrawOptions();
        // Undoes the +relativeAngle rotation applied to the boundary below, so output points
        // return to the original frame.
        rotation.SetRotation(-relativeAngle, hatchOrigin);

        List<PagePoint> rotatedEdge = HatchEntityConverter.TransformAndBound(loopEdge, relativeAngle, hatchOrigin, true,
            out PagePoint minPoint, out PagePoint maxPoint);
        HatchEntityConverter.HatchSegmentContext context = new HatchEntityConverter.HatchSegmentContext();
        context.RenderInfo = renderInfo;
        context.Points = rotatedEdge;
        context.StartAngle = hatchAngle;
        context.BaseX = minPoint.X;
        context.BaseY = basePoint.Y;
        context.EndX = maxPoint.X;
        context.Origin = origin;
        context.Spacing = spacing;
        context.DashLengths = dashes;
        // This field carries the leading gap length rather than an angle. AddSegments and
        // ComputeDashPositions use it as the offset of the dash phase along each line.
        context.PatternAngle = leadingGap;
        context.Pattern = rotation;
        context.Matrix = tm;
        context.Shift = offset;
        context.StepScale = stepScale;
        context.RepeatCount = repeatCount;
        // The step sign for the first pass: +1 moves the origin forward by Shift on each line, and
        // the second pass uses -1.
        context.CurrentIndex = 1;
        context.IsClosed = false;
        context.Progress = rasterizer;

        retV.AddRange(this.GenerateDashedLines(context, stopAtFirst, out bool isSet));

        // The first pass has advanced context.BaseY on each line. The second pass therefore
        // continues from that mutated value and moves one stepScale back from it.
        if (isSet)
        {
            origin = new PagePoint(start.X - offset.X, start.Y - offset.Y);
            context.BaseY = context.BaseY - stepScale;
            context.Origin = origin;
            context.CurrentIndex = -1;
            retV.AddRange(this.GenerateDashedLines(context, stopAtFirst, out isSet));
        }

        return retV;
    }

    /// <summary>
    /// Emits up to RepeatCount parallel lines. Each line is built through the current origin,
    /// extended, intersected with the boundary polygon and cut into dashes, and the origin then
    /// moves by Shift times the step sign. isFinished tells the caller whether to run the
    /// opposite-direction pass.
    /// </summary>
    private List<PagePoint[]> GenerateDashedLines(HatchEntityConverter.HatchSegmentContext context, bool stopAtFirst, out bool isFinished)
    {
        var accumulator = new OffsetAccumulator();
        var segments = new List<PagePoint[]>();
        bool hasCrossings = false;
        double angle = AngleMath.ToRadians(context.StartAngle);
        double sin = Math.Sin(angle);
        double cos = Math.Cos(angle);
        int direction = HatchEntityConverter.DirectionSign(context.StartAngle);
        double patternLength = HatchEntityConverter.SumArray(context.DashLengths);
        accumulator.TotalX = 0d;
        accumulator.TotalY = 0d;

        // The callback sums every coordinate into the accumulator, so the totals divided by the
        // point count give the boundary's mean point. An empty boundary gives NaN here.
        KeyValuePair<double[], double[]> coordinates = HatchEntityConverter.SplitCoordinates(context.Points, new DoubleAction<double, double>(accumulator.Accumulate));
        double[] xs = coordinates.Key;
        double[] ys = coordinates.Value;
        double centerX = accumulator.TotalX / xs.Length;
        double centerY = accumulator.TotalY / ys.Length;
        double originX = context.Origin.X;
        double originY = context.Origin.Y;
        double firstDistance = 0d;
        int step = context.CurrentIndex;
        int firstEmptyIndex = int.MaxValue;

        int index = 0;
        for (; index < context.RepeatCount; index++)
        {
            // Rotates the base span about the origin, slides it so its start sits on the origin,
            // then extends the start backward by Spacing and the end forward by Spacing times the
            // direction sign of the angle.
            PagePoint start = GeometryUtils.RotatePoint(context.BaseX, context.BaseY, sin, cos, originX, originY);
            PagePoint end = GeometryUtils.RotatePoint(context.EndX, context.BaseY, sin, cos, originX, originY);
            end.X = end.X + (originX - start.X);
            end.Y = end.Y + (originY - start.Y);
            start = HatchEntityConverter.ComputeOffsetPoint(originX, originY, end.X, end.Y, -context.Spacing);
            end = HatchEntityConverter.ComputeOffsetPoint(end.X, end.Y, start.X, start.Y, context.Spacing * direction);

            if (index == 0)
            {
                firstDistance = AngleMath.SignedDistance(centerX, centerY, start.X, start.Y, end.X, end.Y);
            }
            else if (index == 1)
            {
                double distance = AngleMath.SignedDistance(centerX, centerY, start.X, start.Y, end.X, end.Y);
                if (Math.Abs(distance) > Math.Abs(firstDistance) && !hasCrossings && Math.Sign(distance) == Math.Sign(firstDistance))
                {
                    isFinished = true;
                    return segments;
                }
            }

            List<PagePoint> crossings = HatchEntityConverter.FindPolygonCrossings(xs, ys, start.X, start.Y, end.X, end.Y, context.Progress.CancellationToken);
            // Once the previous line crossed the boundary, the first line with no crossings means
            // the shape has been passed, so the loop ends.
            if (hasCrossings)
            {
                firstEmptyIndex = Math.Min(firstEmptyIndex, index);
                if (crossings.Count == 0)
                {
                    break;
                }
            }

            hasCrossings = AddSegments(context, crossings, start, end, segments, patternLength);
            originX += step * context.Shift.X;
            originY += step * context.Shift.Y;
            context.BaseY = context.BaseY + step * context.StepScale;

            if (stopAtFirst && segments.Count > 0)
            {
                isFinished = false;
                return segments;
            }

            HatchEntityConverter.ThrowIfCancelled(context.Progress);
        }

        isFinished = firstEmptyIndex == 1 || index == context.RepeatCount;
        return segments;
    }

    /// <summary>
    /// Treats crossings as consecutive inside spans (0,1), (2,3) and so on, and an odd trailing
    /// crossing is unused. The dash phase origin is the line start moved by the leading gap. The
    /// method returns whether this line had any crossings.
    /// </summary>
    private bool AddSegments(HatchEntityConverter.HatchSegmentContext context, List<PagePoint> crossings, PagePoint start,
        PagePoint end, List<PagePoint[]> segments, double patternLength)
    {
        bool found = false;

        if (crossings.Count > 0)
        {
            found = true;
            PagePoint origin = HatchEntityConverter.ComputeOffsetPoint(start.X, start.Y, end.X, end.Y, context.PatternAngle);
            for (int i = 0; i < crossings.Count - 1; i = i + 2)
            {
                segments.AddRange(this.ClipSegments(context, context.IsClosed, start, end, crossings[i], crossings[i + 1], patternLength, origin));
                HatchEntityConverter.ThrowIfCancelled(context.Progress);
            }
        }
        return found;
    }

    /// <summary>
    /// An iterator, so dash positions are computed only when AddRange enumerates the result. An
    /// empty position list yields nothing.
    /// </summary>
    private IEnumerable<PagePoint[]> ClipSegments(HatchEntityConverter.HatchSegmentContext context, bool stopAtFirst,
        PagePoint boundaryStart, PagePoint boundaryEnd, PagePoint segmentStart,
        PagePoint segmentEnd, double offset,
        PagePoint origin)
    {
        List<PagePoint> positions = HatchEntityConverter.ComputeDashPositions(boundaryStart, boundaryEnd, segmentStart, segmentEnd,
            context.DashLengths, offset, context.PatternAngle, origin, context.Progress.CancellationToken);

        if (positions.Count == 0)
        {
            yield break;
        }

        foreach (PagePoint[] line in this.TransformSegments(context.Pattern, context.Matrix, positions, context.Progress))
        {
            yield return line;
        }
    }

    /// <summary>
    /// Applies the rotation first and the matrix second, skipping the matrix when it is null. Z is
    /// forced to 0 so every output point lies in the page plane.
    /// </summary>
    private static PagePoint TransformPoint(PagePoint point,
        DrawOptions rotation,
        TransformationMatrix tm,
        RasterizationQualityValue rq)
    {
        PagePoint result = rotation.Apply(point);
        result = tm == null
            ? result
            : GeometryUtils.TransformPoint(new Point3D(result), tm, null, rq);
        result.Z = 0;
        return result;
    }

    /// <summary>
    /// The threshold depends on quality: Medium needs more than 5000 on either axis and High more
    /// than 100000, while Low is never far. For example, (6000, 0) is far at Medium but not at
    /// High.
    /// </summary>
    private bool IsFarFromOrigin(double distanceX, double distanceY, RasterizationQualityValue gb)
    {
        if (gb == RasterizationQualityValue.Medium
            && (Math.Abs(distanceX) > 5000 || Math.Abs(distanceY) > 5000))
        {
            return true;
        }

        if (gb == RasterizationQualityValue.High
            && (Math.Abs(distanceX) > 100000 || Math.Abs(distanceY) > 100000))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Holds running coordinate sums filled through the SplitCoordinates callback. A fresh instance
    /// per GenerateDashedLines call keeps the totals from leaking between passes.
    /// </summary>
    private sealed class OffsetAccumulator
    {
        public double TotalX;
        public double TotalY;

        internal void Accumulate(double x, double y)
        {
            TotalX += x;
            TotalY += y;
        }
    }

#pragma warning restore 1591
}
