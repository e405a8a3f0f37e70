/*
 * Turns a CAD text entity (MText, MLeader, tolerance or plain text) into one of three results: a
 * drawable shape node, a flat list of outline points, or closed boundary loops. Every path
 * converts the entity with ConvertToTextObject and calls TextBlockBuilder.BuildTextEntities twice.
 * The first call passes true, then AlignTextBlock resets and re-anchors the block, and the second
 * call passes false and gives the result. BuildTextShape also looks up, and later stores, finished
 * shapes in the renderer's bounds cache, keyed by object handle. GetBoundaryLoops post-processes
 * the raw contours: it bridges each outer contour to its holes with quads, orients every loop, and
 * splits self-intersecting loops.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadTextOutliner
{
    public NodeBase5 CreateShape(CadEntityBase cadEntityBase, CadRenderer context, TransformEntry rotation, Cad3DPoint textObjectTargetPosition)
    {
        List<Vector3D2> list = new List<Vector3D2>();

        // The point list is local and thrown away, so only the node matters; isDoingSimulation is
        // false, so a newly built shape may be stored in the cache.
        return BuildTextShape(cadEntityBase, context, rotation, textObjectTargetPosition, false, ref list, null);
    }

    public List<Vector3D2> GetOutlinePoints(CadEntityBase cadEntityBase, CadRenderer context, Cad3DPoint textObjectTargetPosition)
    {
        List<Vector3D2> list = new List<Vector3D2>();
        // perform necessary operations
        BuildTextShape(cadEntityBase, context, new TransformEntry(ArgbColor3.Black, 0f), textObjectTargetPosition, true, ref list, null);
        // Only in WCS extrusion mode is each point passed through the renderer's transform and
        // rasterization quality, replacing it in place.
        if (context.ExtrusionMode == ExtrusionMode.WCS)
        {
            for (int i = 0; i < list.Count; i++)
            {
                list[i] = PointQuantizer2.Quantize(new ZenviNor.Primitives.Point3D(list[i].GetX(), list[i].GetY(), list[i].GetZ()), context.GetTransform(), null, context.GetRasterizationQuality());
            }
        }
        // returns list of text positions
        return list;
    }

    // This signature returns contours list.
    public List<Vector3D2[]> GetBoundaryLoops(CadEntityBase cadEntityBase, CadRenderer context, Cad3DPoint textObjectTargetPosition)
    {
        List<Vector3D2[]> contours = new List<Vector3D2[]>();
        // The block transform is passed as the holder to both build passes, so the contours come
        // back already transformed by it.
        Matrix4 blockTransform = ViewTransformBuilder.ComputeBlockTransform(context);

        // The builder fills contours. Below, a zero-length array ends a group made of one outer
        // contour followed by the inner contours that belong to it.
        BuildTextContours(cadEntityBase, context, new TransformEntry(ArgbColor3.Black, 0f), textObjectTargetPosition, true, ref contours, blockTransform);

        List<Vector3D2[]> result = new List<Vector3D2[]>();
        List<Vector3D2[]> outContours = new List<Vector3D2[]>();
        try
        {
            // i is set to j at the end of each group, so after i++ the next group starts just past
            // the empty separator. When no separator ends the group, j equals Count and the loop
            // ends.
            for (int i = 0; i < contours.Count - 1; i++)
            {
                Vector3D2[] perimeter = contours[i];
                if (perimeter.Length != 0)
                {
                    // A closing point that repeats the first vertex is dropped, so the wrap-around
                    // index arithmetic below sees each vertex once.
                    if (perimeter[0].Equals(perimeter[perimeter.Length - 1]))
                    {
                        List<Vector3D2> L = new List<Vector3D2>(perimeter);
                        L.RemoveAt(L.Count - 1);
                        perimeter = L.ToArray();
                    }
                }
                bool nodesCreated = false;
                int j;
                for (j = i + 1; j < contours.Count; j++)
                {
                    Vector3D2[] innerPerimeter = contours[j];

                    // An empty entry ends the group. When no inner contour came before it, the
                    // outer contour is kept unchanged as an output loop.
                    if (innerPerimeter.Length == 0)
                    {
                        if (!nodesCreated)
                        {
                            outContours.Add(perimeter);
                        }
                        break;
                    }

                    nodesCreated = true;

                    // Connect outer and inner contours with cross-contour
                    List<int> ids = new List<int>();
                    // ids[n] becomes the index of the outer vertex nearest to inner vertex n. For
                    // example, an inner triangle could map to ids [0,0,2].
                    for (int k = 0; k < innerPerimeter.Length; k++)
                    {
                        FindNearestPointIndex(innerPerimeter[k], perimeter, ref ids);
                    }

                    List<int> doneIds = new List<int>();
                    // With an empty outer contour, every id is -1, so the group is abandoned here
                    // before any indexing.
                    if (perimeter.Length == 0)
                    {
                        break;
                    }

                    // Each inner edge n to j1, including the wrap from the last vertex to the
                    // first, is joined to its two nearest outer vertices as a quad. With ids
                    // [0,0,2] this gives (in0,out0,out0,in1), (in1,out0,out2,in2) and
                    // (in2,out2,out0,in0), which together fill the ring between the contours.
                    for (int n = 0; n < innerPerimeter.Length; n++)
                    {
                        int j1 = n + 1;
                        if (n == innerPerimeter.Length - 1)
                        {
                            j1 = 0;
                        }

                        List<Vector3D2> tlist = new List<Vector3D2>();
                        tlist.Add(innerPerimeter[n]);
                        tlist.Add(perimeter[ids[n]]);
                        tlist.Add(perimeter[ids[j1]]);
                        tlist.Add(innerPerimeter[j1]);
                        doneIds.Add(ids[n]);
                        doneIds.Add(ids[j1]);
                        outContours.Add(tlist.ToArray());
                    }

                    // Collect outer perimeter nodes not connected with the inner contour
                    List<Vector3D2> leftnodes = new List<Vector3D2>();
                    // An outer vertex stays when at least one of its neighbours, wrapping at both
                    // ends, was not used by a quad. With 5 vertices and used ids {0,2}, vertex 1
                    // is dropped and vertices 0, 2, 3 and 4 stay.
                    for (int m = 0; m < perimeter.Length; m++)
                    {
                        int k1 = m - 1;
                        int j1 = m + 1;
                        if (m == perimeter.Length - 1)
                        {
                            j1 = 0;
                        }
                        if (m == 0)
                        {
                            k1 = perimeter.Length - 1;
                        }

                        if (!doneIds.Contains(k1) || !doneIds.Contains(j1))
                        {
                            leftnodes.Add(perimeter[m]);
                        }
                    }
                    // Two or fewer leftover vertices cannot form a loop, and perimeter is left as
                    // it was.
                    if (leftnodes.Count > 2)
                    {
                        // When the next entry is the separator, this was the last hole and the
                        // leftover vertices become a loop of their own. Otherwise they become the
                        // outer contour that the next hole is bridged to.
                        if (contours[j + 1].Length == 0)
                        {
                            var d1 = leftnodes[1] - leftnodes[0];
                            var d2 = leftnodes[2] - leftnodes[1];

                            if (d1.GetX() * d2.GetY() - d1.GetY() * d2.GetX() > 0.0)
                            {
                                leftnodes.Reverse();
                            }
                            outContours.Add(leftnodes.ToArray());
                        }
                        else
                            perimeter = leftnodes.ToArray();
                    }
                }
                i = j;
            }
            foreach (Vector3D2[] points in outContours)
            {
                // Loops with fewer than three points are dropped and never reach the splitter.
                if (points.Length >= 3)
                {
                    var d1 = points[1] - points[0];
                    var d2 = points[2] - points[1];
                    if (d1.GetX() * d2.GetY() - d1.GetY() * d2.GetX() > 0.0)
                    {
                        Array.Reverse(points);
                    }

                    // Eliminate self-crossings
                    List<Vector3D2[]> cContours = SplitSelfIntersecting(points);
                    result.AddRange(cContours);
                }
            }
        }
        catch
        {
            // Any exception raised while building the loops makes the whole method return null
            // instead of a partial list.
            return null;
        }
        return result;
    }

    /// <summary>
    /// Uses Manhattan distance over x, y and z. The strict comparison keeps the first vertex on
    /// ties, and an empty array appends -1.
    /// </summary>
    private void FindNearestPointIndex(Vector3D2 targetPoint, Vector3D2[] points, ref List<int> ids)
    {
        double minDist = double.MaxValue;
        int minDistId = -1;
        for (int i = 0; i < points.Length; i++)
        {
            double dist = Math.Abs(targetPoint.GetX() - points[i].GetX()) + Math.Abs(targetPoint.GetY() - points[i].GetY()) + Math.Abs(targetPoint.GetZ() - points[i].GetZ());
            if (dist < minDist)
            {
                minDist = dist;
                minDistId = i;
            }
        }
        ids.Add(minDistId);
    }

    /// <summary>
    /// Splits a polygon in two at its first reflex vertex whose ray hits another edge, then
    /// recurses on both halves. Pieces with fewer than three points are discarded.
    /// </summary>
    private List<Vector3D2[]> SplitSelfIntersecting(Vector3D2[] points)
    {
        List<Vector3D2[]> res = new List<Vector3D2[]>();
        // Divide polygon to outer and inner polygons


        bool crossedParts = false;

        List<Vector3D2> outer7 = new List<Vector3D2>();
        List<Vector3D2> inner7 = new List<Vector3D2>();
        // The loop stops at the first successful split. A reflex vertex that yields no usable
        // split lets the scan move on to the next triple.
        for (int i = 0; i < points.Length - 2; i++)
        {
            if (crossedParts)
                break;

            Vector3D2 vectMul = Vector3D2.NormalizedCross(points[i] - points[i + 1], points[i + 2] - points[i + 1]);
            // A negative z in the normalized cross of the two edges at points[i+1] marks that
            // vertex as the candidate for a split.
            if (vectMul.GetZ() < 0)
            {
                // Point is not "local" maximum
                var tempPoints = new List<Vector3D2>();
                // 1) Shift the list
                for (int j = i; j < points.Length; j++)
                {
                    tempPoints.Add(points[j]);
                }

                for (int j = 0; j < i; j++)
                {
                    tempPoints.Add(points[j]);
                }

                var pt = new Vector3D2();
                double minD = double.MaxValue;
                var minD_p2 = new Vector3D2();
                bool ppF = false;
                // Tests the edges tempPoints[2]→[3] through the edge that ends at the last
                // element. The edge that carries the ray and the edge that follows it are skipped.
                for (int j = 0; j < tempPoints.Count-3; j++)
                {
                    // 3) Find out intersections of the line with the polygon
                    var ip = new Vector3D2();
                    // The fourth argument is the edge's direction vector, not its end point, as
                    // IntersectRayWithSegment expects.
                    if (IntersectRayWithSegment(tempPoints[0], tempPoints[1] - tempPoints[0], tempPoints[j + 2],
                        tempPoints[j + 3] - tempPoints[j + 2], ref ip))
                    {
                        // 4) Find out the closest point
                        var d = ((tempPoints[1].GetX() - ip.GetX()) * (tempPoints[1].GetX() - ip.GetX())) + ((tempPoints[1].GetY() - ip.GetY()) * (tempPoints[1].GetY() - ip.GetY())) + ((tempPoints[1].GetZ() - ip.GetZ()) * (tempPoints[1].GetZ() - ip.GetZ()));
                        ppF = true;
                        if (d < minD)
                        {
                            minD = d;
                            pt = new Vector3D2(ip.GetX(), ip.GetY(), ip.GetZ());
                            minD_p2 = new Vector3D2(tempPoints[j + 3].GetX(), tempPoints[j + 3].GetY(), tempPoints[j + 3].GetZ());
                        }
                    }
                }

                if (ppF==true)
                {
                    // Positions are found with Equals, so the first vertex equal to each point is
                    // the one used.
                    int ii = Array.IndexOf(points, tempPoints[1]);
                    int ii2 = Array.IndexOf(points, pt);
                    // When the hit is not an existing vertex, it is inserted before the hit edge's
                    // end vertex, which splits that edge, so ii2 then indexes pt. ii is looked up
                    // again because the insertion may shift it.
                    if (ii2 == -1)
                    {
                        List<Vector3D2> lp = new List<Vector3D2>(points);
                        ii2 = Array.LastIndexOf(points, minD_p2);
                        lp.Insert(ii2, pt);
                        points = lp.ToArray();
                        ii = Array.IndexOf(points, tempPoints[1]);
                    }
                    // 5) Divide the polygon
                    if (Math.Abs(ii2 - ii) > 1)
                    {
                        if (ii2 > ii)
                        {
                            for (int j = 0; j < points.Length; j++)
                            {
                                if (j == ii || j == ii2)
                                {
                                    if (points[j].Equals(pt) || points[j].Equals(tempPoints[1]))
                                    {
                                        inner7.Add(points[j]);
                                        outer7.Add(points[j]);
                                        continue;
                                    }
                                }
                                if (j > ii && j < ii2)
                                {
                                    inner7.Add(points[j]);
                                }
                                else
                                {
                                    outer7.Add(points[j]);
                                }
                            }
                        }
                        else
                        {
                            for (int j = 0; j < points.Length; j++)
                            {
                                if (j == ii || j == ii2)
                                {
                                    if (points[j].Equals(pt) || points[j].Equals(tempPoints[1]))
                                    {
                                        inner7.Add(points[j]);
                                        outer7.Add(points[j]);
                                        continue;
                                    }
                                }
                                if (j > ii2 && j < ii)
                                {
                                    inner7.Add(points[j]);
                                }
                                else
                                {
                                    outer7.Add(points[j]);
                                }
                            }
                        }
                        crossedParts = true;
                    }
                }
            }
        }

        if (!crossedParts)
        {
            if (points.Length > 2)
            {
                res.Add(points);
            }
        }
        else
        {
            // Recursively analyse the result contours
            res.AddRange(SplitSelfIntersecting(outer7.ToArray()));
            res.AddRange(SplitSelfIntersecting(inner7.ToArray()));
        }
        return res;
    }

    /// <summary>
    /// Find intersections of the vector with the segment
    /// </summary>
    private bool IntersectRayWithSegment(Vector3D2 vA, Vector3D2 dirA, Vector3D2 sA, Vector3D2 sB, ref Vector3D2 intPt)
    {
        // tA is the position along the segment sA + t·sB and tB the position along the line vA +
        // s·dirA, both found from 2D cross products. For example, vA=(0,0), dirA=(1,0), sA=(2,-1),
        // sB=(0,2) gives a denominator of 2, tA=0.5, tB=2 and a hit at (2,0).
        double tA = ((dirA.GetX() * (vA.GetY() - sA.GetY())) + (dirA.GetY() * (sA.GetX() - vA.GetX()))) / ((sB.GetY() * dirA.GetX()) - (dirA.GetY() * sB.GetX()));
        double tB = ((sB.GetX() * (vA.GetY() - sA.GetY())) + (sB.GetY() * (sA.GetX() - vA.GetX()))) / ((sB.GetY() * dirA.GetX()) - (dirA.GetY() * sB.GetX()));

        // Parallel lines make the denominator zero, so tB becomes NaN or infinite and no hit is
        // reported.
        if (double.IsNaN(tB) || double.IsInfinity(tB))
        {
            return false;
        }

        // Only tA is range-checked. tB is not, so the hit can lie on either side of vA. Z is
        // carried along dirA with tB, while the solve itself uses only x and y.
        if (tA >= 0 && tA <= 1)
        {
            intPt = new Vector3D2(vA.GetX() + (dirA.GetX() * tB), vA.GetY() + (dirA.GetY() * tB), vA.GetZ()+ (dirA.GetZ()*tB) );
        }
        else
            return false;

        return true;
    }

    private NodeBase5 BuildTextShape(CadEntityBase cadEntityBase, CadRenderer context, TransformEntry rotation, Cad3DPoint textObjectTargetPosition, bool isDoingSimulation, ref List<Vector3D2> points, Matrix4 holder = null)
    {
        NodeBase5 drawableTexts = null;
        TextStyle4 textObj = ConvertToTextObject(cadEntityBase, context, rotation, textObjectTargetPosition);
        textObj.SetTitle(cadEntityBase.LayerName);
        textObj.SetParentId(cadEntityBase.Transparency);
        String additionalHashSet = string.Empty;
        // The cache is only used when the renderer has bounds and the entity has a handle.
        if (context.GetBounds() != null)
        {
            if (!String.IsNullOrEmpty(cadEntityBase.ObjectHandle))
            {
                var elements = context.GetTransform().GetElements();
                // This is the length of the transform's second column, used as the vertical scale
                // when deciding whether a run is tiny.
                double scale = Math.Sqrt(Math.Pow(elements[1, 1], 2) + Math.Pow(elements[2, 1], 2) + Math.Pow(elements[0, 1], 2));
                bool isSingleColor = true;
                ArgbColor3 commonColor = null;
                // Resolves every run's color to learn whether all runs share one color, because
                // only single-color text is looked up in the cache.
                foreach (RenderSettings12 text in textObj.GetSegments())
                {
                    ArgbColor3 color = TextBlockBuilder.ResolveRunColor(context, rotation.GetOwner(), textObj, text, isDoingSimulation);
                    if (commonColor == null)
                        commonColor = color;
                    else if (commonColor != color)
                    {
                        isSingleColor = false;
                    }

                    // Each tagged run adds one of two suffixes to the cache key, depending on
                    // whether its scaled font size times the zoom (a zero zoom counts as 1) times
                    // scale is under 0.07. This keeps tiny and normal-size renderings under
                    // separate keys.
                    if (!String.IsNullOrEmpty(text.GetTag()))
                    {
                        if (FontScaling.ScaleFontSize(TextBlockBuilder.GetTextFont(context, text, context.GetEldeTix().DefaultFont).GetFontFace(), text.GetWidth(), true) *
                            (context.GetZoom() == 0 ? 1 : context.GetZoom()) * scale < 0.07)
                        {
                            additionalHashSet += ResourceStrings2.GetString(-923305820);
                        }
                        else
                        {
                            additionalHashSet += ResourceStrings2.GetString(-923305816);
                        }
                    }
                }
                // Normalization needs rasterization options, and then either text thickness
                // normalization or a zero style scale. A normalized pen has width 1e-06 instead of
                // the style scale with round joins.
                bool normalize = context.GetRasterizationOptions() != null && (context.GetRasterizationOptions().Quality.TextThicknessNormalization || (rotation.GetScale() == 0));

                if (isSingleColor)
                {
                    // When no run supplied a color, the style's own owner color is used for the
                    // pen and the brush.
                    TransformEntry style = new TransformEntry(commonColor != null ? commonColor : rotation.GetOwner(), rotation.GetScale());
                    PenSettings pen = normalize ? new PenSettings(style.GetOwner(), 1e-06f) : new PenSettings(style.GetOwner(), style.GetScale(), LineJoinStyle.Round);
                    Brush3 brush = HatchFactory.CreateHatchPattern(ResourceStrings2.GetString(-923319220), 0, style.GetOwner(), context.GetBackgroundColor(), false);
                    drawableTexts = context.GetBounds().FindShape(cadEntityBase.ObjectHandle + additionalHashSet, null, null, pen, brush, null);
                }
            }
        }

        if (drawableTexts == null)
        {
            if (textObj == null || textObj.GetSegments().Count == 0)
            {
                return null;
            }
            // Built on a cache miss, for multi-colored text, or when the cache is not used at all.
            var builder = new TextBlockBuilder(isDoingSimulation, ref points);
            try
            {
                // The skipped flag is set only around each pass and is cleared in finally, so an
                // exception cannot leave it set.
                context.SetSkipped(true);
                builder.BuildTextEntities(context, rotation, textObj, true, null, false);
            }
            finally
            {
                context.SetSkipped(false);
            }
            // Must sit between the two passes: the second pass builds from the location and offset
            // that this call sets.
            AlignTextBlock(textObj);
            try
            {
                context.SetSkipped(true);
                drawableTexts = builder.BuildTextEntities(context, rotation, textObj, false, null, false);
            }
            finally
            {
                context.SetSkipped(false);
            }
            // Simulated builds are never cached, so point extraction never puts entries into the
            // cache.
            if (context.GetBounds() != null && !isDoingSimulation && !String.IsNullOrEmpty(cadEntityBase.ObjectHandle))
            {
                context.GetBounds().StoreShape(cadEntityBase.ObjectHandle + additionalHashSet, drawableTexts);
            }
        }

        if (drawableTexts != null)
        {
            List<Vector3D2> transformedPoints = new List<Vector3D2>();
            TransformExtensions.ApplyTransform(drawableTexts, context, holder, transformedPoints);
            if (transformedPoints.Count > 0)
            {
                // The caller's list is replaced only when the transform produced points; otherwise
                // points keeps what it already held.
                points = transformedPoints;
            }
        }

        return drawableTexts;
    }

    private NodeBase5 BuildTextContours(CadEntityBase cadEntityBase, CadRenderer context, TransformEntry rotation,
                          Cad3DPoint textObjectTargetPosition, bool isDoingSimulation, ref List<Vector3D2[]> contours, Matrix4 holder = null)
    {
        TextStyle4 textObj = ConvertToTextObject(cadEntityBase, context, rotation, textObjectTargetPosition);
        if (textObj == null || textObj.GetSegments().Count == 0)
        {
            return null;
        }
        var builder = new TextBlockBuilder(isDoingSimulation, ref contours);
        builder.BuildTextEntities(context, rotation, textObj, true, holder, true);
        AlignTextBlock(textObj);
        // Same two-pass sequence as BuildTextShape, but without the cache or the skipped flag, and
        // with the holder transform and a final argument of true passed to both passes.
        return builder.BuildTextEntities(context, rotation, textObj, false, holder, true);
    }

    private TextStyle4 ConvertToTextObject(CadEntityBase cadEntityBase, CadRenderer context, TransformEntry rotation, Cad3DPoint textObjectTargetPosition)
    {
        CadTextConverter3 textConverter = new CadTextConverter3();
        TextStyle4 textObj;

        // Any entity type not listed here is cast to CadText, which throws for other types. Plain
        // text falls back to its first alignment point when no target position is given.
        if (cadEntityBase is CadMText)
            textObj = textConverter.BuildMText(context, (CadMText)cadEntityBase, false);
        else if (cadEntityBase is CadMLeader)
            textObj = textConverter.BuildMLeader(context, (CadMLeader)cadEntityBase, textObjectTargetPosition);
        else if (cadEntityBase is CadTolerance)
            textObj = textConverter.BuildTolerance(context, (CadTolerance)cadEntityBase, rotation, textObjectTargetPosition);
        else
            textObj = textConverter.BuildText(context, (CadText)cadEntityBase, rotation, textObjectTargetPosition ?? ((CadText)cadEntityBase).FirstAlignment);
        textObj.SetTitle(cadEntityBase.LayerName);
        textObj.SetParentId(cadEntityBase.Transparency);
        return textObj;
    }

    private void AlignTextBlock(TextStyle4 drawableTextObj)
    {
        // The sum of location Y and the rotation value is stored as the tolerance, which the
        // offsets below use as the block height, before the location is reset to the origin.
        drawableTextObj.SetTolerance(drawableTextObj.GetLocation().Y + drawableTextObj.GetRotation());
        drawableTextObj.GetLocation().Y = 0;
        drawableTextObj.GetLocation().X = 0;

        // move text block to vertical center if middle alignment is specified
        if (drawableTextObj.GetAttachment() == CadAttachmentPoint.MiddleCenter
            || drawableTextObj.GetAttachment() == CadAttachmentPoint.MiddleLeft
            || drawableTextObj.GetAttachment() == CadAttachmentPoint.MiddleRight)
        {
            // For example, Y=3 and a rotation value of 7 give a tolerance of 10. MiddleLeft then
            // moves Y to -5 and BottomRight moves it to -10, while top attachments stay at 0.
            drawableTextObj.GetLocation().Y += (-drawableTextObj.GetTolerance() / 2.0);
        }

        // push text block up at height of total text if bottom align is specified
        if (drawableTextObj.GetAttachment() == CadAttachmentPoint.BottomLeft
            || drawableTextObj.GetAttachment() == CadAttachmentPoint.BottomCenter
            || drawableTextObj.GetAttachment() == CadAttachmentPoint.BottomRight)
        {
            drawableTextObj.GetLocation().Y += (-drawableTextObj.GetTolerance());
        }
    }
}
