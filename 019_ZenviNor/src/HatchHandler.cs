using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

/// <summary>
/// Entity handler for Hatch objects
/// </summary>
internal sealed class HatchHandler : EntityRendererBase
{
    private const float Tolerance = 1e-4f;

    /// <summary>
    /// Gets the type corresponding to this handler implementation.
    /// </summary>
    /// <returns></returns>
    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.HATCH;
    }

    /// <summary>
    /// Converts the entity; hatches produce no node.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <param name="imgHelper">The renderer.</param>
    /// <param name="transform">The transform entry.</param>
    /// <returns></returns>
    public override NodeBase5 Convert(CadEntityBase entity, CadRenderer imgHelper, TransformEntry transform)
    {
        return null;
    }

    /// <summary>
    /// Gets the point list.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <param name="imgHelper">The renderer.</param>
    /// <returns></returns>
    public override List<Vector3D2> GetPoints(CadEntityBase entity, CadRenderer imgHelper)
    {
        return null;
    }

    /// <summary>
    /// Gets the hatch line segments.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <param name="imgHelper">The renderer.</param>
    /// <returns></returns>
    public override List<Vector3D2[]> GetSegments(CadEntityBase entity, CadRenderer imgHelper)
    {
        // The cast throws InvalidCastException for any entity that is not a CadHatch. The block
        // transform from ViewTransformBuilder is applied to every output point inside
        // BuildHatchSegments.
        var hatch = (CadHatch)entity;
        Matrix4 matrix = ViewTransformBuilder.ComputeBlockTransform(imgHelper);
        return BuildHatchSegments(hatch, imgHelper, matrix);
    }

    /// <summary>
    /// Produces two-point segments for every non-empty boundary group whose pattern qualifies,
    /// walking the groups in dictionary order. An empty group is skipped, but the first non-empty
    /// group that fails the pattern test or meets Low quality ends the walk, leaving later groups
    /// undrawn. Each produced point is mapped through matrix in place before its array joins the
    /// result.
    /// </summary>
    internal List<Vector3D2[]> BuildHatchSegments(CadHatch hatch, CadRenderer imgHelper, Matrix4 matrix)
    {
        List<List<Vector3D2>> hatchPointsComponent;       //  hatch points for boundaries
        int j;
        List<Vector3D2> allPts;
        List<Vector3D2[]> allPoints = new List<Vector3D2[]>();
        // With no rasterization options the quality is taken as Low. Low quality never reaches the
        // fill code, so the method then returns an empty list.
        RasterizationQualityValue qlt = imgHelper.GetRasterizationOptions() == null ? RasterizationQualityValue.Low : imgHelper.GetRasterizationOptions().Quality.Hatch;
        bool isLow = (qlt == RasterizationQualityValue.Low);
        // Passed by ref into every GetPatternFillComponents call, so once one group sets it, later
        // groups skip the distance threshold in FindRegistrationPoint and Medium quality no longer
        // divides the line count by three.
        bool patternProcessed = false;          //  pattern already processed and not need to continue

        // The product of Matrix4.Translation(1, -1, 1) and the hatch's extrusion matrix is handed
        // to BuildBoundaryLoops, which returns boundary loops grouped under integer keys.
        Matrix4 miror = Matrix4.Translation(1d, -1d, 1d) * ViewTransformBuilder.CreateExtrusionMatrix(hatch.ExtrusionDirection);
        Dictionary<int, List<List<Vector3D2>>> hatchPoints = HatchEntityConverter2.BuildBoundaryLoops(hatch, imgHelper, miror);
        foreach (var item in hatchPoints)
        {
            hatchPointsComponent = item.Value;
            if (hatchPointsComponent.Count > 0)
            {
                // A pattern qualifies when its name is in the built-in list or its
                // HatchPatternType is 0 or 2; any other type with an unlisted name stops the loop
                // at the break below.
                if ((CheckPresenceIntoBuildInPatterns(hatch.PatternName) || hatch.HatchPatternType == 0 || hatch.HatchPatternType == 2))
                {
                    if (!isLow)
                    {
                        allPts = new List<Vector3D2>();
                        // Loops are joined into one point list with the first point of the first
                        // loop reinserted before each later loop. For loops A, B and C this gives
                        // A…, A[0], B…, A[0], C…. If the first loop is empty, indexing [0][0]
                        // throws.
                        for (int listIndex = 0; listIndex < hatchPointsComponent.Count; listIndex++)
                        {
                            if (listIndex > 0)
                                allPts.Add(hatchPointsComponent[0][0]);
                            allPts.AddRange(hatchPointsComponent[listIndex]);
                        }


                        // calculateFromStart is false here, so every pattern definition is scanned
                        // to the end rather than stopping at the first segment found.
                        var fillCentre = GetPatternFillComponents(hatch, allPts, qlt, imgHelper, false, ref patternProcessed); //  build in or file patterns

                        if (fillCentre != null)
                        {
                            foreach (Vector3D2[] v in fillCentre)
                            {
                                for (j = 0; j < v.Length; j++)
                                {
                                    // The arrays are rewritten element by element, so the
                                    // transformed points replace the untransformed ones in the
                                    // same arrays that are added below.
                                    v[j] = PointQuantizer2.TransformPoint(v[j], matrix);
                                }
                            }
                            allPoints.AddRange(fillCentre);
                        }
                        imgHelper.GetCancellationToken().ThrowIfCancellationRequested();
                        continue;
                    }
                }

                // Reached only for a non-empty group that cannot be filled, and it stops
                // processing of all remaining groups.
                break;
            }
            // Empty groups reach this check; filled groups take their own check before continue.
            imgHelper.GetCancellationToken().ThrowIfCancellationRequested();
        }
        return allPoints;
    }

    /// <summary>
    /// Check if pattern is of type built-in
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private static bool CheckPresenceIntoBuildInPatterns(string name)
    {
        // The list is rebuilt from resource lookups on every call; comparison is exact and
        // case-sensitive through List.Contains.
        List<string> buildInPatterns = new List<string>
            {
                ResourceStrings2.GetString(-923308859), ResourceStrings2.GetString(-923308854), ResourceStrings2.GetString(-923308848), ResourceStrings2.GetString(-923308892),
                ResourceStrings2.GetString(-923308888), ResourceStrings2.GetString(-923308868), ResourceStrings2.GetString(-923308914), ResourceStrings2.GetString(-923308897),
                ResourceStrings2.GetString(-923308958), ResourceStrings2.GetString(-923308941), ResourceStrings2.GetString(-923308988), ResourceStrings2.GetString(-923308970),
                ResourceStrings2.GetString(-923309017), ResourceStrings2.GetString(-923309016), ResourceStrings2.GetString(-923308999), ResourceStrings2.GetString(-923309046),
                ResourceStrings2.GetString(-923309028), ResourceStrings2.GetString(-923308574), ResourceStrings2.GetString(-923308554), ResourceStrings2.GetString(-923308550),
                ResourceStrings2.GetString(-923308596), ResourceStrings2.GetString(-923308591), ResourceStrings2.GetString(-923308634), ResourceStrings2.GetString(-923308629),
                ResourceStrings2.GetString(-923308610), ResourceStrings2.GetString(-923308669), ResourceStrings2.GetString(-923308650), ResourceStrings2.GetString(-923308645),
                ResourceStrings2.GetString(-923308694), ResourceStrings2.GetString(-923308678), ResourceStrings2.GetString(-923308728), ResourceStrings2.GetString(-923308708),
                ResourceStrings2.GetString(-923308768), ResourceStrings2.GetString(-923308749), ResourceStrings2.GetString(-923308743), ResourceStrings2.GetString(-923308787),
                ResourceStrings2.GetString(-923308783), ResourceStrings2.GetString(-923308315), ResourceStrings2.GetString(-923308311), ResourceStrings2.GetString(-923308290),
                ResourceStrings2.GetString(-923308350), ResourceStrings2.GetString(-923308331), ResourceStrings2.GetString(-923308328), ResourceStrings2.GetString(-923308373),
                ResourceStrings2.GetString(-923308353), ResourceStrings2.GetString(-923308413), ResourceStrings2.GetString(-923308393), ResourceStrings2.GetString(-923308389),
                ResourceStrings2.GetString(-923308434), ResourceStrings2.GetString(-923308431), ResourceStrings2.GetString(-923308468), ResourceStrings2.GetString(-923308505),
                ResourceStrings2.GetString(-923308494), ResourceStrings2.GetString(-923308531), ResourceStrings2.GetString(-923308520), ResourceStrings2.GetString(-923308045),
                ResourceStrings2.GetString(-923308082), ResourceStrings2.GetString(-923308071), ResourceStrings2.GetString(-923308108), ResourceStrings2.GetString(-923308145),
                ResourceStrings2.GetString(-923308134), ResourceStrings2.GetString(-923308171), ResourceStrings2.GetString(-923308224), ResourceStrings2.GetString(-923308197),
                ResourceStrings2.GetString(-923308242), ResourceStrings2.GetString(-923308239), ResourceStrings2.GetString(-923308284), ResourceStrings2.GetString(-923308265),
                ResourceStrings2.GetString(-923308262), ResourceStrings2.GetString(-923311891), ResourceStrings2.GetString(-923311888)
            };
        // A name matches either as given or after one resource substring is removed from it. When
        // the first lookup fails, a null name reaches Replace and throws.
        return buildInPatterns.Contains(name) || buildInPatterns.Contains(name.Replace(ResourceStrings2.GetString(-923311933), string.Empty));
    }

    /// <summary>
    /// Check if pattern should be drawn directly. Or should be drawn only on High or Medium mode
    /// </summary>
    /// <param name="name"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    private static bool IsPatternForMediumOnly(string name, RasterizationQualityValue type)
    {
        // The same resource substring is stripped here as in CheckPresenceIntoBuildInPatterns, so
        // both checks compare names in the same form.
        string tempName = name.Replace(ResourceStrings2.GetString(-923311933), string.Empty);
        // Both keys use ids that also appear in the built-in list. The first applies at Medium and
        // High quality, the second only at Medium.
        Dictionary<string, List<RasterizationQualityValue>> patterns = new Dictionary<string, List<RasterizationQualityValue>>
        {
            { ResourceStrings2.GetString(-923309046), new List<RasterizationQualityValue>() { RasterizationQualityValue.Medium, RasterizationQualityValue.High } },
            { ResourceStrings2.GetString(-923308768), new List<RasterizationQualityValue>() { RasterizationQualityValue.Medium } }
        };

        // The key check comes first, so the indexer never throws for an unknown name.
        return patterns.ContainsKey(tempName) && patterns[tempName].Contains(type);
    }

    /// <summary>
    /// Works in two phases. At Medium or High quality, each dashed definition may first get a
    /// shifted base point near the centre of the boundary's bounding box, stored in basePoints
    /// under the definition's index. Then every definition is filled: dashless ones by
    /// BuildPatternComponents, dashed ones by GetPatternPolygonsFill using a computed line count.
    /// With calculateFromStart true, it returns as soon as any segment exists.
    /// </summary>
    private List<Vector3D2[]> GetPatternFillComponents(CadHatch hatch, List<Vector3D2> allPts, RasterizationQualityValue qlt, CadRenderer imgHelper, bool calculateFromStart, ref bool patternProcessed)
    {
        CadHatchPatternData patternDefinition;
        Vector3D2 dirVec;
        Cad2DPoint basePoint;
        Dictionary<int, Cad2DPoint> basePoints = new Dictionary<int, Cad2DPoint>();

        Vector3D2 tempPoint;
        Vector3D2 pt;

        Vector3D2[] t;
        List<Vector3D2[]> templist = new List<Vector3D2[]>();
        List<Vector3D2[]> fillCentre = new List<Vector3D2[]>();

        int I;
        int G;
        int H;
        //  big pattern scale => fix all co-ordinates to start from 0,0
        if (qlt == RasterizationQualityValue.Medium || qlt == RasterizationQualityValue.High)
        {
            // extrems[0] is taken as the minimum corner and extrems[1] as the maximum corner.
            List<Vector3D2> extrems = CadLayoutRenderer.GetMinMaxBounds(allPts);
            Vector3D2 sz = new Vector3D2(extrems[1].GetX() - extrems[0].GetX(), extrems[1].GetY() - extrems[0].GetY());
            // pnt is the bounding-box centre; for min (0,0) and max (10,4), sz is (10,4) and pnt
            // is (5,2).
            Vector3D2 pnt = new Vector3D2(extrems[0].GetX() + sz.GetX() / 2d, extrems[0].GetY() + sz.GetY() / 2d);

            double centeredX = 0;        //  pattern top left co-ordiantes
            double centeredY = 0;

            int cnt = 0;
            for (H = 0; H < hatch.NumberOfPatternDefinitions; H++)
            {
                patternDefinition = hatch.PatternDefinitions[H];
                // Dashless definitions get no base point in this phase; they are handled as
                // continuous lines later.
                if (patternDefinition.DashLengths.Count == 0)
                    continue;

                // oX and oY measure how far the definition's base point lies from the boundary
                // centre.
                double oX = patternDefinition.LineBasePoint.X - pnt.GetX();
                double oY = patternDefinition.LineBasePoint.Y - pnt.GetY();

                // df is the base point moved along X by one full dash period.
                Vector3D2 df = new Vector3D2(HatchEntityConverter2.SumAbsolute(patternDefinition.DashLengths) + patternDefinition.LineBasePoint.X, patternDefinition.LineBasePoint.Y);
                // Rotating df by LineAngle about the base point gives the period along the line
                // direction.
                dirVec = PointQuantizer2.Rotate(df, patternDefinition.LineAngle, new Vector3D2(patternDefinition.LineBasePoint.X, patternDefinition.LineBasePoint.Y), true);
                // tangent vector
                dirVec.SetX(dirVec.GetX() - patternDefinition.LineBasePoint.X);
                // After the subtraction, dirVec is one dash period along the line. For dashes
                // [0.5, -0.25] at angle 0 it is (0.75, 0), which is also kept as xtgtan and
                // ytgtan. Adding LineOffset (0, 0.5) then gives (0.75, 0.5), one period along the
                // line plus one line step.
                dirVec.SetY(dirVec.GetY() - patternDefinition.LineBasePoint.Y);
                double xtgtan = dirVec.GetX();
                double ytgtan = dirVec.GetY();
                dirVec.SetX(dirVec.GetX() + patternDefinition.LineOffset.X);
                dirVec.SetY(dirVec.GetY() + patternDefinition.LineOffset.Y);
                // Repositioning happens only when the base point is far from the centre (see
                // FindRegistrationPoint) or an earlier definition or group already triggered it.
                // The flag then stays true.
                if (patternProcessed || FindRegistrationPoint(oX, oY, qlt))
                {
                    patternProcessed = true;
                    // The casts truncate toward zero. With oX = -6000 and dirVec.X = 0.75, N is
                    // -8000.
                    int N = (int)(oX / dirVec.GetX());
                    int N1 = (int)(oY / dirVec.GetY());
                    // A near-zero component would make the count meaningless, so the offset is
                    // removed again to fall back on the pure tangent before recounting. The Y
                    // check below sees the vector as it stands after this X adjustment.
                    if (Math.Abs(dirVec.GetX()) < Tolerance)
                    {
                        dirVec.SetX(dirVec.GetX() - patternDefinition.LineOffset.X);
                        dirVec.SetY(dirVec.GetY() - patternDefinition.LineOffset.Y);
                        N = (int)(oX / dirVec.GetX());
                    }
                    if (Math.Abs(dirVec.GetY()) < Tolerance)
                    {
                        dirVec.SetX(dirVec.GetX() - patternDefinition.LineOffset.X);
                        dirVec.SetY(dirVec.GetY() - patternDefinition.LineOffset.Y);
                        N1 = (int)(oY / dirVec.GetY());
                    }

                    // If a component is still near zero, no shift is applied along that axis.
                    if (Math.Abs(dirVec.GetX()) < Tolerance) N = 0;
                    if (Math.Abs(dirVec.GetY()) < Tolerance) N1 = 0;

                    basePoint = new Cad2DPoint(patternDefinition.LineBasePoint.X, patternDefinition.LineBasePoint.Y);      //  new base point for pattern definition
                    if (!IsPatternForMediumOnly(hatch.PatternName, qlt))
                    {
                        // Moving back N whole steps puts the base point on the same pattern
                        // lattice near the centre in X. A base X of -5995 with centre X 5 and step
                        // 0.75 ends at 5.
                        basePoint.X = (basePoint.X - N * dirVec.GetX());                     //  start next pattern line
                        basePoint.Y = (basePoint.Y - N * dirVec.GetY());                     //  start next pattern line

                        // dx and dy are the distances the search below must beat; nmm counts
                        // consecutive iterations in which the X distance grew.
                        double dx = Math.Abs(basePoint.X - pnt.GetX());
                        double dy = Math.Abs(basePoint.Y - pnt.GetY());
                        int nmm = 0;

                        // N2 counts line steps, in Y, between the shifted base point and the
                        // centre.
                        int N2 = (int)Math.Abs((basePoint.Y - pnt.GetY()) / dirVec.GetY());


                        double registrationPointX = patternDefinition.LineOffset.X;
                        double registrationPointY = patternDefinition.LineOffset.Y;
                        // The search step starts at the power of two at or above N2/2, with a
                        // minimum of 1. For N2 = 40: ily = 20, lN = ceil(log2 20) = 5, ily = 32.
                        // The loop then runs 2·lN + 1 = 11 times.
                        int ily = N2 / 2;
                        if (ily == 0)
                            ily = 1;
                        double lN = Math.Ceiling(Math.Log(ily, 2));
                        ily = (int)Math.Pow(2, lN);
                        registrationPointX *= ily;
                        registrationPointY *= ily;
                        xtgtan *= ily;
                        ytgtan *= ily;

                        // The 12-growth exit below needs at least 13 iterations, so it can only
                        // fire when lN is at least 6, which requires N2 to be at least 66.
                        for (G = 0; G <= 2 * lN; G++)
                        {
                            // The eight candidates are the current point moved by plus or minus
                            // the scaled tangent, plus or minus the scaled line offset, and the
                            // four sums of offset and tangent.
                            t = new Vector3D2[8];

                            t[0] = new Vector3D2(basePoint.X + xtgtan, basePoint.Y + ytgtan);
                            t[1] = new Vector3D2(basePoint.X - xtgtan, basePoint.Y - ytgtan);
                            t[2] = new Vector3D2(basePoint.X + registrationPointX, basePoint.Y + registrationPointY);
                            t[3] = new Vector3D2(basePoint.X - registrationPointX, basePoint.Y - registrationPointY);
                            t[4] = new Vector3D2(basePoint.X + registrationPointX + xtgtan, basePoint.Y + registrationPointY + ytgtan);
                            t[5] = new Vector3D2(basePoint.X - registrationPointX + xtgtan, basePoint.Y - registrationPointY + ytgtan);
                            t[6] = new Vector3D2(basePoint.X + registrationPointX - xtgtan, basePoint.Y + registrationPointY - ytgtan);
                            t[7] = new Vector3D2(basePoint.X - registrationPointX - xtgtan, basePoint.Y - registrationPointY - ytgtan);
                            tempPoint = null;


                            // These flags accumulate in candidate order and are not reset per
                            // candidate, so once a candidate has been seen on each side of the
                            // centre's Y, every later candidate is accepted.
                            bool beyondUp = false;
                            bool beyondDown = false;
                            //  Find closest pattern line
                            for (I = 0; I < 8; I++)
                            {
                                if (t[I].GetY() < pnt.GetY())
                                {
                                    beyondUp = true;
                                }

                                if (t[I].GetY() > pnt.GetY())
                                {
                                    beyondDown = true;
                                }

                                // A candidate is accepted if it is strictly closer to the centre
                                // in Y than the current point, or once both sides have been seen.
                                // Among accepted candidates the one closest in X wins.
                                if (!(Math.Abs(t[I].GetY() - pnt.GetY()) >= dy) || (beyondUp && beyondDown))
                                {
                                    if (tempPoint == null)
                                    {
                                        tempPoint = t[I];
                                    }
                                    else if (Math.Abs(t[I].GetX() - pnt.GetX()) < Math.Abs(tempPoint.GetX() - pnt.GetX()))
                                    {
                                        tempPoint = t[I];
                                    }
                                }
                            }

                            // With no candidate the search stops and keeps the current base point.
                            if (tempPoint == null)
                                break;
                            basePoint.X = tempPoint.GetX();
                            basePoint.Y = tempPoint.GetY();
                            dy = Math.Abs(basePoint.Y - pnt.GetY());


                            // Growth counts only when it exceeds Tolerance; any other step resets
                            // the streak.
                            if (Math.Abs(basePoint.X - pnt.GetX()) - dx > Tolerance)
                            {
                                nmm++;
                            }
                            else
                            {
                                nmm = 0;
                            }
                            dx = Math.Abs(basePoint.X - pnt.GetX());

                            // Twelve consecutive steps moving away in X abandon the search. The
                            // whole-step shift is recorded for the return-to-origin fallback and
                            // counted in cnt.
                            if (nmm == 12)
                            {
                                centeredX = N * dirVec.GetX();
                                centeredY = N1 * dirVec.GetY();

                                cnt++;
                                break;
                            }

                            // After both sides are seen, every third iteration halves all step
                            // sizes, so the search narrows like a bisection, for example 32, 16, 8
                            // at G = 2, 5, 8.
                            if (beyondUp && beyondDown && (G + 1) % 3 == 0)
                            {
                                registrationPointX /= 2; registrationPointY /= 2; xtgtan /= 2; ytgtan /= 2;
                            }
                        }

                        // If the search ended farther from the centre than the original offset on
                        // either axis, the original base point is kept instead.
                        if (Math.Abs(basePoint.X - pnt.GetX()) > Math.Abs(oX) || Math.Abs(basePoint.Y - pnt.GetY()) > Math.Abs(oY))
                        {                 //  Too complicated => paint from lowest dx
                            basePoints.Add(H, patternDefinition.LineBasePoint);
                        }
                        else
                            basePoints.Add(H, basePoint);
                        // Each index H is added once per pass, so the Add calls here cannot
                        // collide.
                        continue;
                    }
                    else
                    {
                        // Only the first computed shift is stored, and later medium-only
                        // definitions reuse it, so all lines of the pattern move by the same
                        // amount.
                        if (Math.Abs(centeredX) < Tolerance && Math.Abs(centeredY) < Tolerance)
                        {
                            centeredX = N * dirVec.GetX();
                            centeredY = N1 * dirVec.GetY();
                        }
                        basePoints.Add(H, new Cad2DPoint(patternDefinition.LineBasePoint.X - centeredX, patternDefinition.LineBasePoint.Y - centeredY));
                    }
                }
            }
            // If more than half of all definitions (dashless ones included in the count) abandoned
            // the search, every dashed definition is shifted by the last recorded centeredX and
            // centeredY instead. With 3 definitions and 2 abandoned, 2/3 > 0.5. With zero
            // definitions, 0/0 is NaN and the test is false.
            if ((double)cnt / hatch.NumberOfPatternDefinitions > 0.5)  // Return to origin
            {
                basePoints = new Dictionary<int, Cad2DPoint>();
                for (I = 0; I < hatch.NumberOfPatternDefinitions; I++)
                {
                    patternDefinition = hatch.PatternDefinitions[I];

                    if (patternDefinition.DashLengths.Count == 0)
                        continue;
                    basePoints.Add(I, new Cad2DPoint(patternDefinition.LineBasePoint.X - centeredX, patternDefinition.LineBasePoint.Y - centeredY));
                }
            }
        }

        for (I = 0; I < hatch.NumberOfPatternDefinitions; I++)
        {
            //  updating base point (calculated for Medium) or set original base point
            patternDefinition = hatch.PatternDefinitions[I];
            // A dashless definition is drawn as continuous lines clipped to the boundary.
            if (patternDefinition.DashLengths.Count == 0)
            {
                templist = BuildPatternComponents(patternDefinition, allPts, imgHelper, calculateFromStart);
                fillCentre.AddRange(templist);
                if (calculateFromStart && fillCentre.Count > 0)
                    break;
                continue;
            }
            //  found nearest distance from pattern basePoint to Hatch factors
            if (!basePoints.ContainsKey(I))
                basePoints.Add(I, patternDefinition.LineBasePoint);           //  start from pattern base point
            // Definitions with no entry above, for example at Low quality or when the threshold
            // was not met, start from their own base point. lineScale is the dash period, e.g.
            // 0.75 for [0.5, -0.25].
            double lineScale = 0;

            for (H = 0; H < patternDefinition.DashLengths.Count; H++)
            {
                lineScale += Math.Abs(patternDefinition.DashLengths[H]);
            }

            Vector3D2 origin = new Vector3D2(basePoints[I].X, basePoints[I].Y);
            pt = new Vector3D2(basePoints[I].X, basePoints[I].Y);
            double baseY = basePoints[I].Y;

            // The hatch angle is normalised into [0, 360), then angles strictly between 90 and 270
            // are turned half a turn. 135 becomes 315, and -45 becomes 315 without the extra half
            // turn.
            double vrt = hatch.HatchAngle;
            if (vrt < 0)
                vrt += 360;

            if (vrt > 90 && vrt < 270)
                vrt += 180;

            // dirVecX is the hatch angle relative to the line angle. roughPt is the line offset
            // rotated into that frame, a step from one pattern line to the next.
            double dirVecX = vrt - patternDefinition.LineAngle;
            // tangent vector
            Vector3D2 roughPt = PointQuantizer2.Rotate(new Vector3D2(patternDefinition.LineOffset.X, patternDefinition.LineOffset.Y), dirVecX, new Vector3D2(0d, 0d), true);
            Vector3D2 p1;
            Vector3D2 p2;
            // p1 and p2 are the extents of the boundary projected at dirVecX about the base point.
            // dist, the largest side of the triangle they form with the base point, bounds the
            // span the lines must cover.
            HatchEntityConverter2.ProjectLoop(allPts, dirVecX, origin, false, out p1, out p2);
            double dist = HatchEntityConverter2.MaxTriangleSide(origin, p1, p2);
            pt = PointQuantizer2.Rotate(pt, dirVecX, origin, true);
            Vector3D2 center = new Vector3D2(pt.GetX(), pt.GetY());
            // minPt and maxPt lie on the base line at the projected X extents; after rotation they
            // are translated so minPt lands on the rotated base point.
            var minPt = new Vector3D2(p1.GetX(), baseY);
            var maxPt = new Vector3D2(p2.GetX(), baseY);

            // dirVec for sort angle
            minPt = PointQuantizer2.Rotate(minPt, vrt, center, true);
            maxPt = PointQuantizer2.Rotate(maxPt, vrt, center, true);
            // move towards Hatch origin
            double newX = center.GetX() - minPt.GetX();
            double newY = center.GetY() - minPt.GetY();
            minPt.SetX(minPt.GetX() + newX);
            minPt.SetY(minPt.GetY() + newY);
            maxPt.SetX(maxPt.GetX() + newX);
            maxPt.SetY(maxPt.GetY() + newY);
            // dirMultiplier only decides whether a line step exists. The two angle cases below
            // replace the cosine form where it would give zero or the wrong component.
            double dirMultiplier = patternDefinition.LineOffset.Y * Math.Cos(GeometryMath.DegreesToRadians(dirVecX));//  optimize integration step
                                                                                                               //  Other values for tangentAngle in case dirVecX = 90 or 270

            if (Math.Abs(vrt - 90 + patternDefinition.LineAngle) < Tolerance)
            {
                dirMultiplier = patternDefinition.LineOffset.Y;
            }

            if (Math.Abs(vrt - 270 + patternDefinition.LineAngle) < Tolerance)
            {
                dirMultiplier = patternDefinition.LineOffset.X;
            }

            int i = 0;
            // i estimates how many line steps span dist: the distance from maxPt + roughPt to the
            // minPt–maxPt line, rounded, capped at 500000. With dist 100 and step 0.5, i is 200. A
            // non-positive step leaves i at 0; a zero multiplier uses a fixed 20000.
            if (Math.Abs(dirMultiplier) > 0.00001)
            {
                double intStep = HatchEntityConverter2.PointLineDistance(minPt, maxPt,
                    new Vector3D2(maxPt.GetX() + roughPt.GetX(), maxPt.GetY() + roughPt.GetY()));
                if (intStep > 0)
                    i = (int)Math.Min(dist / intStep + .5, 500000);

            }
            else
                i = 20000;

            // The line count adds dash periods across the span, at least 100, to the step count.
            // With dist 100, lineScale 0.75 and i 200, this gives 133.3 + 200 rounded to 333. At
            // Medium quality without repositioning, integer division makes it 111.
            int points = (int)(Math.Max(100, dist / lineScale) + i + 0.5d);
            if (qlt == RasterizationQualityValue.Medium && !patternProcessed)
            {
                points /= 3;
            }

            Vector3D2 patternOrigin = HatchEntityConverter2.GetPatternOrigin(hatch);
            // No transform context is passed, and basePoints[I] is the per-definition start chosen
            // above.
            templist = GetPatternPolygonsFill(vrt, null, patternDefinition, patternOrigin, points, allPts, imgHelper, calculateFromStart, basePoints[I]);
            if (templist != null && templist.Count > 0)
                fillCentre.AddRange(templist);
            imgHelper.GetCancellationToken().ThrowIfCancellationRequested();

            // Only the first non-empty definition is kept when calculateFromStart is set.
            if (calculateFromStart && fillCentre.Count > 0)
                break;
        }
        return fillCentre;
    }

    /// <summary>
    /// Fills one dashless definition. The boundary is rotated by -LineAngle about the base point so
    /// pattern lines become horizontal. Each horizontal line at a multiple of the line spacing from
    /// the base Y is intersected with the rotated boundary, and the crossing pairs are rotated back
    /// by mat.
    /// </summary>
    private List<Vector3D2[]> BuildPatternComponents(CadHatchPatternData patternDefinition, List<Vector3D2> allPts, CadRenderer imgHelper, bool calculateFromStart)
    {
        double dirMultiplier;
        List<Vector3D2[]> seed = new List<Vector3D2[]>();
        Vector3D2 dirVec = new Vector3D2(patternDefinition.LineBasePoint.X, patternDefinition.LineBasePoint.Y);
        Transform2 mat = new Transform2();
        mat.SetRotation(patternDefinition.LineAngle, dirVec);
        Vector3D2 pttemp;
        Vector3D2 pt2;
        var tempList = HatchEntityConverter2.ProjectLoop(allPts, -patternDefinition.LineAngle, dirVec, true, out pttemp, out pt2);
        // The spacing between horizontal scan lines is LineOffset.Y divided by the cosine of the
        // line angle, rounded to 9 decimals. At 90 and 270 degrees the cosine is replaced by the X
        // offset, with opposite signs.
        dirMultiplier = Math.Round(patternDefinition.LineOffset.Y / Math.Cos(GeometryMath.DegreesToRadians(patternDefinition.LineAngle)), 9);

        //  Other values for tangentAngle in case dirVecX = 90 or 270
        if (Math.Abs(patternDefinition.LineAngle - 90) < 1e-7f)
        {
            dirMultiplier = -patternDefinition.LineOffset.X;
        }
        if (Math.Abs(patternDefinition.LineAngle - 270) < 1e-7f)
        {
            dirMultiplier = patternDefinition.LineOffset.X;
        }

        // Shared by both outer-side scans, so the sign of the spacing can flip at most once in the
        // call.
        bool calcLimits = false;
        //  Set the same scan lines for Hatch
        if (dirVec.GetY() <= pttemp.GetY())
        {
            // This block runs when the base Y is at or below the lowest projected Y. The first
            // line is the next lattice line above the minimum: base 0, minimum 2.3, spacing 1
            // gives cnt 2.3 and a start of 2.3 + 0.7 = 3.0. An exact multiple starts one spacing
            // above the minimum.
            double cnt = (pttemp.GetY() - dirVec.GetY()) / dirMultiplier;
            double startPoint = pttemp.GetY() + dirMultiplier * (1 - (cnt - (long)cnt));
            // calculate border precision
            double prec = Math.Abs(pt2.GetY() - startPoint);
            for (double y = startPoint; y < pt2.GetY() - 1e-05; y += dirMultiplier)
            {
                // With a negative spacing, Y moves away from pt2. The second line then lies
                // farther than prec, and the sign flips so the scan turns toward pt2.
                if (Math.Abs(pt2.GetY() - y) > prec && !calcLimits)
                {
                    dirMultiplier *= -1;
                    calcLimits = true;
                }
                // FindHorizontalCrossings supplies the boundary crossings at this Y, which are
                // paired into segments.
                seed.AddRange(BuildPatternLineComponents(mat, HatchEntityConverter2.FindHorizontalCrossings(tempList, y, pttemp.GetX(), pt2.GetX(), imgHelper.GetCancellationToken()), imgHelper));
                if (calculateFromStart && seed.Count > 0)
                    return seed;
            }
        }
        // This block mirrors the one above for a base Y at or above the highest projected Y,
        // scanning downward from the first lattice line below the maximum.
        if (dirVec.GetY() >= pt2.GetY())
        {
            double cnt = (dirVec.GetY() - pt2.GetY()) / dirMultiplier;
            double startPoint = pt2.GetY() - dirMultiplier * (1 - (cnt - (long)cnt));
            double prec = Math.Abs(pttemp.GetY() - startPoint);
            // calculate border precision
            for (double y = startPoint; y > pttemp.GetY() + 1e-05; y -= dirMultiplier)
            {
                if (Math.Abs(pttemp.GetY() - y) > prec && !calcLimits)
                {
                    dirMultiplier *= -1;
                    calcLimits = true;
                }

                seed.AddRange(BuildPatternLineComponents(mat, HatchEntityConverter2.FindHorizontalCrossings(tempList, y, pttemp.GetX(), pt2.GetX(), imgHelper.GetCancellationToken()), imgHelper));
                if (calculateFromStart && seed.Count > 0)
                    return seed;
            }
        }
        // For a base inside the Y range, lines are scanned upward from the base itself, then
        // downward starting one spacing below it, so the base line is drawn once.
        if (dirVec.GetY() > pttemp.GetY() && dirVec.GetY() < pt2.GetY())
        {
            dirMultiplier = Math.Abs(dirMultiplier);
            for (double y = dirVec.GetY(); y < pt2.GetY() - 1e-05; y += dirMultiplier)
            {
                seed.AddRange(BuildPatternLineComponents(mat, HatchEntityConverter2.FindHorizontalCrossings(tempList, y, pttemp.GetX(), pt2.GetX(), imgHelper.GetCancellationToken()), imgHelper));
                if (calculateFromStart && seed.Count > 0)
                    return seed;
            }
            for (double y = dirVec.GetY() - dirMultiplier; y > pttemp.GetY() + 1e-05; y -= dirMultiplier)
            {
                seed.AddRange(BuildPatternLineComponents(mat, HatchEntityConverter2.FindHorizontalCrossings(tempList, y, pttemp.GetX(), pt2.GetX(), imgHelper.GetCancellationToken()), imgHelper));
                if (calculateFromStart && seed.Count > 0)
                    return seed;
            }
        }
        return seed;
    }

    /// <summary>
    /// Points are consumed in pairs (0–1, 2–3, …), so five points give two segments and an odd last
    /// point is ignored. Each point is mapped through mat at the renderer's quality.
    /// </summary>
    private List<Vector3D2[]> BuildPatternLineComponents(Transform2 mat, List<Vector3D2> pt, CadRenderer imgHelper)
    {
        List<Vector3D2[]> seed = new List<Vector3D2[]>();
        var dirVecX1 = 0;

        while (dirVecX1 < pt.Count - 1)
        {
            Vector3D2[] seed1 = new Vector3D2[2];
            seed.Add(seed1);
            Vector3D2 p1 = ConvertToCurrent(pt[dirVecX1], mat, null, imgHelper.GetRasterizationQuality());
            Vector3D2 p2 = ConvertToCurrent(pt[dirVecX1 + 1], mat, null, imgHelper.GetRasterizationQuality());
            seed1[0] = p1;
            seed1[1] = p2;
            imgHelper.GetCancellationToken().ThrowIfCancellationRequested();
            dirVecX1 += 2;
        }

        return seed;
    }

    /// <summary>
    /// Hatch pattern line fill from selected side.
    /// For each DashLenth create sevral dashLenths
    /// </summary>
    /// <param name="angle"></param>
    /// <param name="context"></param>
    /// <param name="patternDefinition"></param>
    /// <param name="patternOrigin"></param>
    /// <param name="scal"></param>
    /// <param name="allPts"></param>
    /// <param name="imgHelper"></param>
    /// <param name="calculateFromStart"></param>
    /// <param name="basePoint"></param>
    /// <returns></returns>
    private List<Vector3D2[]> GetPatternPolygonsFill(double angle, TransformEntry context, CadHatchPatternData patternDefinition, Vector3D2 patternOrigin, double scal, List<Vector3D2> allPts, CadRenderer imgHelper, bool calculateFromStart, Cad2DPoint basePoint)
    {
        double dirVecX = angle - patternDefinition.LineAngle;
        // The array has at least two slots, so a single dash d becomes [d, 0].
        double[] dashLen = new double[Math.Max(2, patternDefinition.DashLengths.Count)];

        // rough multiplyer
        double lineScale = 0;
        double leadingGap = 0;
        int shift = 0;
        // A leading gap is moved to the end of the cycle and also kept as leadingGap for the
        // offset at line start. For [-0.25, 0.5, -0.1]: leadingGap 0.25, and after the loop the
        // array is [0.5, 0.1, 0.25] with lineScale 0.85. Callers pass only definitions with
        // dashes, so index 0 exists.
        if (patternDefinition.DashLengths[0] < 0d)
        {
            leadingGap = -patternDefinition.DashLengths[0];
            shift = 1;
            dashLen[patternDefinition.DashLengths.Count - 1] = leadingGap;
            lineScale = leadingGap;
        }

        for (int i = 0; i < patternDefinition.DashLengths.Count - shift; i++)
        {
            dashLen[i] = Math.Abs(patternDefinition.DashLengths[i + shift]);
            lineScale += dashLen[i];
        }

        if (patternDefinition.DashLengths[0] < 0d)
        {
            // For a DashLengthCount of 3 or 5, the moved gap is merged into the preceding gap and
            // the array shrinks by one. The example above becomes [0.5, 0.35].
            if (patternDefinition.DashLengthCount == 3 || patternDefinition.DashLengthCount == 5)
            {
                dashLen[patternDefinition.DashLengthCount - 2] += dashLen[patternDefinition.DashLengthCount - 1];
                Array.Resize(ref dashLen, patternDefinition.DashLengthCount - 1);
            }
        }

        // tangent vector
        Vector3D2 roughPt = PointQuantizer2.Rotate(new Vector3D2(patternDefinition.LineOffset.X, patternDefinition.LineOffset.Y), dirVecX, new Vector3D2(0d, 0d), true);
        // multiplyer is the per-line shift of the scan origin's Y. At -90 and -270 degrees the
        // cosine form is replaced by a raw component of the rotated offset.
        double multiplyer = roughPt.GetY() * Math.Cos(GeometryMath.DegreesToRadians(dirVecX));// optimize integration step
        if (Math.Abs(dirVecX + 90) < Tolerance)
        {
            multiplyer = roughPt.GetY();
        }

        if (Math.Abs(dirVecX + 270) < Tolerance)
        {
            multiplyer = roughPt.GetX();
        }

        Vector3D2 center = new Vector3D2(basePoint.X, basePoint.Y);

        if (dashLen.Length > 0)
            center = PointQuantizer2.Rotate(center, dirVecX, patternOrigin, true);

        Vector3D2 centerOrigin = new Vector3D2(center.GetX(), center.GetY());
        // scal is the line count from GetPatternFillComponents: it sets how many lines may be
        // scanned, and, multiplied by the dash period, how far each scan line is lengthened (333 ×
        // 0.75 = 249.75).
        int iterations = (int)scal;
        double spacing = scal * lineScale;
        var hatchAreaPattern = new List<Vector3D2[]>();
        Transform2 transform = new Transform2();
        // This rotation undoes the dirVecX projection; it is applied to dash endpoints in
        // BuildPatternLineComponents.
        transform.SetRotation(-dirVecX, patternOrigin);
        Vector3D2 minPt;
        Vector3D2 maxPt;
        // minPt and maxPt give the X span of each scan line in the projected frame.
        List<Vector3D2> projected = HatchEntityConverter2.ProjectLoop(allPts, dirVecX, patternOrigin, true, out minPt, out maxPt);

        var parameters = new HatchEntityConverter2.ScanParameters();
        parameters.SetContext(context);
        parameters.SetPoints(projected);
        parameters.SetAngle(angle);
        parameters.SetOriginX(minPt.GetX());
        parameters.SetOriginY(basePoint.Y);
        parameters.SetMaxX(maxPt.GetX());
        parameters.SetOrigin(centerOrigin);
        parameters.SetSpacing(spacing);
        parameters.SetDashLengths(dashLen);
        parameters.SetOffset(leadingGap);
        parameters.SetTransform(transform);
        parameters.SetStep(roughPt);
        parameters.SetStepLength(multiplyer);
        parameters.SetIterations(iterations);
        parameters.SetDirection(1);
        parameters.SetIsClosed(false);
        parameters.SetProgress(imgHelper);

        bool needBack;
        // needBack reports that the forward scan did not cover the boundary on the far side of the
        // start line.
        hatchAreaPattern.AddRange(ScanPatternLines(parameters, calculateFromStart, out needBack));
        if (needBack)
        {
            // go back from the start line in the opposite direction
            centerOrigin = new Vector3D2(center.GetX() - roughPt.GetX(), center.GetY() - roughPt.GetY());
            // The second pass starts one step behind the original start point and runs in the
            // opposite direction. OriginY is lowered from the value the forward scan advanced it
            // to.
            parameters.SetOriginY(parameters.GetOriginY() - multiplyer);
            parameters.SetOrigin(centerOrigin);
            parameters.SetDirection(-1);
            hatchAreaPattern.AddRange(ScanPatternLines(parameters, calculateFromStart, out needBack));
        }

        return hatchAreaPattern;
    }

    /// <summary>
    /// Walks parallel scan lines from the origin in the parameters' direction, intersecting each
    /// with the boundary edges and emitting dashes between crossing pairs. The walk stops after the
    /// first empty line once lines have hit the boundary, or after the iteration limit. The
    /// parameters object is mutated through its OriginY.
    /// </summary>
    private List<Vector3D2[]> ScanPatternLines(HatchEntityConverter2.ScanParameters parameters, bool calculateFromStart, out bool needBack)
    {
        var accumulator = new OffsetAccumulator();
        List<Vector3D2[]> result = new List<Vector3D2[]>();
        bool hadCrossings = false;
        double angleRad = GeometryMath.DegreesToRadians(parameters.GetAngle());
        double sin = Math.Sin(angleRad);
        double cos = Math.Cos(angleRad);
        // GetScaleFactor depends only on the angle and scales how far the far end of each scan
        // line is pushed.
        int scaleFactor = HatchEntityConverter2.GetScaleFactor(parameters.GetAngle());
        double dashTotal = HatchEntityConverter2.SumValues(parameters.GetDashLengths());

        accumulator.TotalX = 0d;
        accumulator.TotalY = 0d;
        // SplitCoordinates calls Accumulate for each point, so the totals must be zeroed before
        // this and yield the vertex centroid below. With no points the centroid is NaN.
        KeyValuePair<double[], double[]> split = HatchEntityConverter2.SplitCoordinates(parameters.GetPoints(), new PairCallback<double, double>(accumulator.Accumulate));
        double[] xs = split.Key;
        double[] ys = split.Value;
        double centerX = accumulator.TotalX / xs.Length;
        double centerY = accumulator.TotalY / ys.Length;

        double x = parameters.GetOrigin().GetX();
        double y = parameters.GetOrigin().GetY();
        double firstDistance = 0d;
        int direction = parameters.GetDirection();
        int firstAfterCrossing = int.MaxValue;
        int j = 0;
        for (; j < parameters.GetIterations(); j++)
        {
            // The line's ends are OriginX and MaxX at the current OriginY, rotated. The end is
            // then translated so the start coincides with the scan position (x, y).
            Vector3D2 start = PointQuantizer2.Rotate(parameters.GetOriginX(), parameters.GetOriginY(), sin, cos, x, y);
            Vector3D2 end = PointQuantizer2.Rotate(parameters.GetMaxX(), parameters.GetOriginY(), sin, cos, x, y);
            end.SetX(end.GetX() + (x - start.GetX()));
            end.SetY(end.GetY() + (y - start.GetY()));
            // Both ends are passed through OffsetPoint using the spacing, the far end scaled by
            // scaleFactor, to lengthen the line.
            start = HatchEntityConverter2.OffsetPoint(x, y, end.GetX(), end.GetY(), -parameters.GetSpacing());
            end = HatchEntityConverter2.OffsetPoint(end.GetX(), end.GetY(), start.GetX(), start.GetY(), parameters.GetSpacing() * scaleFactor);

            if (j == 0)
            {
                // The signed distance of the first line from the boundary centroid is the
                // reference for the direction test on the next line.
                firstDistance = GeometryMath.SignedDistanceToLine(centerX, centerY, start.GetX(), start.GetY(), end.GetX(), end.GetY());
            }
            else if (j == 1)
            {
                double distance = GeometryMath.SignedDistanceToLine(centerX, centerY, start.GetX(), start.GetY(), end.GetX(), end.GetY());
                // moving away from the boundary centre: scan the other side instead
                if (Math.Abs(distance) > Math.Abs(firstDistance) && !hadCrossings && Math.Sign(distance) == Math.Sign(firstDistance))
                {
                    // If the second line is farther from the centroid on the same side and nothing
                    // has been hit yet, this direction leads away from the boundary, so the scan
                    // hands back to the opposite pass.
                    needBack = true;
                    return result;
                }
            }

            List<Vector3D2> crossings = HatchEntityConverter2.IntersectSegments(xs, ys, start.GetX(), start.GetY(), end.GetX(), end.GetY(), parameters.GetProgress().GetCancellationToken());
            if (hadCrossings)
            {
                firstAfterCrossing = Math.Min(firstAfterCrossing, j);
                if (crossings.Count == 0)
                    break;
            }

            // Every scan line advances by one step vector, and OriginY by the step length, in the
            // current direction.
            hadCrossings = AddLineSegments(parameters, crossings, start, end, result, dashTotal);
            x += direction * parameters.GetStep().GetX();
            y += direction * parameters.GetStep().GetY();
            parameters.SetOriginY(parameters.GetOriginY() + direction * parameters.GetStepLength());

            if (calculateFromStart && result.Count > 0)
            {
                needBack = false;
                return result;
            }

            HatchEntityConverter2.ThrowIfCancelled(parameters.GetProgress());
        }

        needBack = firstAfterCrossing == 1 || j == parameters.GetIterations();
        return result;
    }

    /// <summary>
    /// Crossings are taken in pairs as inside spans, and an odd trailing crossing is ignored. The
    /// dash cycle is measured from the line start moved by the leading gap. The return value is
    /// true for any non-empty crossing list.
    /// </summary>
    private bool AddLineSegments(HatchEntityConverter2.ScanParameters parameters, List<Vector3D2> crossings, Vector3D2 start, Vector3D2 end, List<Vector3D2[]> result, double dashTotal)
    {
        bool found = false;
        if (crossings.Count > 0)
        {
            found = true;
            Vector3D2 dashStart = HatchEntityConverter2.OffsetPoint(start.GetX(), start.GetY(), end.GetX(), end.GetY(), parameters.GetOffset());
            for (int n = 0; n < crossings.Count - 1; n += 2)
            {
                result.AddRange(EnumerateDashes(parameters, parameters.GetIsClosed(), start, end, crossings[n], crossings[n + 1], dashTotal, dashStart));
                HatchEntityConverter2.ThrowIfCancelled(parameters.GetProgress());
            }
        }

        return found;
    }

    /// <summary>
    /// The offset parameter receives the full dash period and limit receives the gap-shifted line
    /// start. Being an iterator, it does no work until the caller's AddRange enumerates it.
    /// </summary>
    private IEnumerable<Vector3D2[]> EnumerateDashes(HatchEntityConverter2.ScanParameters context, bool isClosed, Vector3D2 origin, Vector3D2 direction, Vector3D2 segmentStart, Vector3D2 segmentEnd, double offset, Vector3D2 limit)
    {
        // GenerateHatchLines returns dash endpoints within the span, which are then paired and
        // rotated back by the context transform.
        List<Vector3D2> dashes = HatchEntityConverter2.GenerateHatchLines(origin, direction, segmentStart, segmentEnd, context.GetDashLengths(), offset, context.GetOffset(), limit, context.GetProgress().GetCancellationToken());
        if (dashes.Count > 0)
        {
            foreach (Vector3D2[] segment in BuildPatternLineComponents(context.GetTransform(), dashes, context.GetProgress()))
            {
                yield return segment;
            }
        }
    }

    /// <summary>
    /// Calls in this class pass a null matrix, so only the 2D transform applies before Z is forced
    /// to 0.
    /// </summary>
    private static Vector3D2 ConvertToCurrent(Vector3D2 point, Transform2 transform, Matrix4 matrix, RasterizationQualityValue quality)
    {
        Vector3D2 result = transform.Apply(point);
        result = matrix == null ? result : PointQuantizer2.QuantizeRaw(new Point3D(result), matrix, null, quality);
        result.SetZ(0d);
        return result;
    }

    /// <summary>
    /// Only Medium and High quality can trigger repositioning. Medium needs an offset above 5000 on
    /// either axis, High above 100000; (6000, 0) returns true at Medium and false at High.
    /// </summary>
    private bool FindRegistrationPoint(double offsetX, double offsetY, RasterizationQualityValue quality)
    {
        if (quality == RasterizationQualityValue.Medium && (Math.Abs(offsetX) > 5000d || Math.Abs(offsetY) > 5000d))
        {
            return true;
        }

        if (quality == RasterizationQualityValue.High && (Math.Abs(offsetX) > 100000d || Math.Abs(offsetY) > 100000d))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Receives per-point callbacks from SplitCoordinates and sums X and Y for the centroid in
    /// ScanPatternLines; the totals are reset there before each use.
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
}
