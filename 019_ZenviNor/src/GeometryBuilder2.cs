/*
 * Turns a plane surface entity and its owning model graph into drawable geometry. BuildSurface
 * returns a group of line paths, converted link shapes, tessellated ellipse arcs and, when the
 * entity has a plane surface, U and V isolines. CollectPoints walks the same cases without drawing
 * and returns the gathered vertices as one array. Both append points to the entity's region when
 * it exists. Private helpers pair insert points into edges, chain them into an outline, reshape
 * three, four and six point outlines, and clip evenly spaced isolines to the original outline.
 */
using System;
using System.Collections.Generic;
using ZenviNor.ImageOptions;
using Primitives = ZenviNor.Primitives;

internal sealed class GeometryBuilder2 : PathOrderOptimizer
{
    /// <summary>
    /// Works in three stages: edges from the owner's links, then its ellipse constraints, then the
    /// fill marker. When owner is null, or has neither links nor constraints, the result is an
    /// empty group that still carries the marker. Most branches that draw a segment also append its
    /// endpoints to the entity's region when one exists, quantized with the two-argument Quantize
    /// overload.
    /// </summary>
    public override ShapeGroup BuildSurface(ValueNode entity1, Dictionary<int, ValueNode> collectionCurObjs, Matrix4 transform, Matrix4 viewTransform, ModelGraph owner, CadRenderer renderer, TransformEntry transformEntry, RasterizationQualityValue rasterizationQualityValue)
    {
        var entity = (PlaneSurfaceEntity)entity1;

        ShapeGroup svgLabelElem = new ShapeGroup();
        int i;

        if (owner != null && owner.GetLinks().Count > 0)
        {
            if (entity.GetRegion() != null)
            {
                // The links count as finished only when every link's width has a magnitude of at
                // least Tolerance(). With widths 0.5 and 0.0 and a positive tolerance, the second
                // link fails, the loop stops, and each link is then drawn segment by segment
                // instead.
                bool isAllFinished = true;
                for (i = 0; i < owner.GetLinks().Count; i++)
                {
                    if (Math.Abs(owner.GetLinks()[i].GetWidth()) < Tolerance())
                    {
                        isAllFinished = false;
                        break;
                    }
                }

                if (isAllFinished)
                {

                    for (int indexOfVertex = 0; indexOfVertex < owner.GetLinks().Count; indexOfVertex++)
                    {

                        // Each link is drawn by the converter the registry returns for it, with no
                        // collection or transform entry. Its raw points go into the region without
                        // quantizing.
                        var vertexConverter = ConverterRegistry3.GetConverter(owner.GetLinks()[indexOfVertex]);
                        svgLabelElem.AddChild(vertexConverter.BuildSurface(owner.GetLinks()[indexOfVertex], null, transform, viewTransform, owner, renderer, null, rasterizationQualityValue));

                        entity.GetRegion().Lorrivans.AddRange(owner.GetLinks()[indexOfVertex].GetPoints());
                    }


                }
                else
                {

                    // When the number of links differs from the number of route links, each link
                    // yields segments by the first rule that applies. The rules, in order, use the
                    // two block parents of its result value, then other links lying straight ahead
                    // of its start, then the first route link straight ahead. When the counts
                    // match, edges come from the owner's modules instead.
                    if (owner.GetLinks().Count != owner.GetRouteLinks().Count)
                    {
                        for (int v = 0; v < owner.GetLinks().Count; v++)
                        {
                            var face = owner.GetLinks()[v];
                            // This shortcut applies only when the whole chain exists: result
                            // value, start and end blocks, and both their parents. The segment
                            // then joins the two parents' insertion points, and the rest of the
                            // loop body is skipped.
                            if (face.GetResultValue() != null && face.GetResultValue().GetStartBlock() != null && face.GetResultValue().GetEndBlock() != null && face.GetResultValue().GetStartBlock().GetParent2() != null && face.GetResultValue().GetEndBlock().GetParent2() != null)
                            {
                                var startInsert = face.GetResultValue().GetStartBlock().GetParent2();
                                var endInsert = face.GetResultValue().GetEndBlock().GetParent2();
                                var localTransformedLineOD = new Primitives.Point3D((double)startInsert.GetInsertionX(), (double)startInsert.GetInsertionY(), (double)startInsert.GetInsertionZ());
                                var localTransformedLineOC = new Primitives.Point3D((double)endInsert.GetInsertionX(), (double)endInsert.GetInsertionY(), (double)endInsert.GetInsertionZ());
                                var drawLine2 = new PathGeometry3();
                                svgLabelElem.AddChild(drawLine2);
                                drawLine2.AddLine(PointQuantizer2.Quantize(localTransformedLineOD, transform, viewTransform, rasterizationQualityValue), PointQuantizer2.Quantize(localTransformedLineOC, transform, viewTransform, rasterizationQualityValue));

                                if (entity.GetRegion() != null)
                                {
                                    entity.GetRegion().Lorrivans.Add(PointQuantizer2.Quantize(localTransformedLineOD, rasterizationQualityValue));
                                    entity.GetRegion().Lorrivans.Add(PointQuantizer2.Quantize(localTransformedLineOC, rasterizationQualityValue));
                                }

                                continue;
                            }

                            // The link's end point, normalized, is the direction to match. A
                            // candidate matches when EqualsSoft, with tolerance 0.0001, finds the
                            // unit vector from this link's start toward it equal to this
                            // direction.
                            Primitives.Point3D lineSP = face.GetEndPoint().Normalize();
                            bool isFind = false;
                            // A temporary insert at the link's start, narrowed to float, serves
                            // only as a probe. List.Contains compares it with the route links
                            // through CadInsertEntity's equality, so the link is handled only if
                            // its start coincides with a route link under that comparison.
                            CadInsertEntity v3 = new CadInsertEntity();
                            v3.SetInsertionX((float)face.GetStartPoint().X);
                            v3.SetInsertionY((float)face.GetStartPoint().Y);
                            v3.SetInsertionZ((float)face.GetStartPoint().Z);
                            if (owner.GetRouteLinks().Contains(v3))
                            {
                                // Every other link whose start lies along the direction gets its
                                // own segment from this link's start, so several matches draw
                                // several segments. The link's own index is skipped.
                                for (int cV1 = 0; cV1 < owner.GetLinks().Count; cV1++)
                                {
                                    if (v != cV1)
                                    {
                                        var face1 = owner.GetLinks()[cV1];
                                        if ((new Primitives.Point3D(face1.GetStartPoint().X - face.GetStartPoint().X, face1.GetStartPoint().Y - face.GetStartPoint().Y, face1.GetStartPoint().Z - face.GetStartPoint().Z, 1)).Normalize().EqualsSoft(lineSP, 0.0001))
                                        {
                                            var localTransformedLineP1 = face.GetStartPoint().Copy();
                                            var localTransformedLineP2 = face1.GetStartPoint().Copy();
                                            var drawLine2 = new PathGeometry3();
                                            svgLabelElem.AddChild(drawLine2);

                                            drawLine2.AddLine(PointQuantizer2.Quantize(localTransformedLineP1, transform, viewTransform, rasterizationQualityValue),
                                                PointQuantizer2.Quantize(localTransformedLineP2, transform, viewTransform, rasterizationQualityValue));

                                            isFind = true;
                                            if (entity.GetRegion() != null)
                                            {
                                                entity.GetRegion().Lorrivans.Add(PointQuantizer2.Quantize(localTransformedLineP1, rasterizationQualityValue));
                                                entity.GetRegion().Lorrivans.Add(PointQuantizer2.Quantize(localTransformedLineP2, rasterizationQualityValue));
                                            }
                                        }
                                    }
                                }

                                // The route links are searched only when no other link matched.
                                // The first route link in the matching direction gets a segment
                                // and ends the search, whether or not a region exists.
                                if (!isFind)
                                {
                                    for (int c = 0; c < owner.GetRouteLinks().Count; c++)
                                    {
                                        var w = new Primitives.Point3D(
                                            owner.GetRouteLinks()[c].GetInsertionX() - face.GetStartPoint().X,
                                            owner.GetRouteLinks()[c].GetInsertionY() - face.GetStartPoint().Y,
                                            owner.GetRouteLinks()[c].GetInsertionZ() - face.GetStartPoint().Z, 1);
                                        CadInsertEntity v31 = new CadInsertEntity();
                                        v31.SetInsertionX((float)face.GetStartPoint().X);
                                        v31.SetInsertionY((float)face.GetStartPoint().Y);
                                        v31.SetInsertionZ((float)face.GetStartPoint().Z);
                                        if (
                                            owner.GetRouteLinks().Contains(
                                                   v31))
                                        {
                                            w = w.Normalize();
                                            if (w.EqualsSoft(lineSP, 0.0001))
                                            {

                                                var localTransformedLineP1 = face.GetStartPoint().Copy();
                                                var localTransformedLineP2 = new Primitives.Point3D(
                                                    (double)owner.GetRouteLinks()[c].GetInsertionX(), (double)owner.GetRouteLinks()[c].GetInsertionY(),
                                                    (double)owner.GetRouteLinks()[c].GetInsertionZ(), 1);

                                                var drawLine2 = new PathGeometry3();
                                                svgLabelElem.AddChild(drawLine2);

                                                drawLine2.AddLine(PointQuantizer2.Quantize(localTransformedLineP1, transform, viewTransform, rasterizationQualityValue),
                                                    PointQuantizer2.Quantize(
                                                        localTransformedLineP2, transform, viewTransform, rasterizationQualityValue));

                                                if (entity.GetRegion() == null)
                                                {
                                                    break;
                                                }
                                                entity.GetRegion().Lorrivans.Add(PointQuantizer2.Quantize(localTransformedLineP1, rasterizationQualityValue));
                                                entity.GetRegion().Lorrivans.Add(PointQuantizer2.Quantize(localTransformedLineP2, rasterizationQualityValue));
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // CalculateEdges needs these lists, but they are discarded here. Only the
                        // segments it adds to the group are kept.
                        List<Primitives.Point3D> PP = new List<Primitives.Point3D>();
                        List<Vector3D2> MV = new List<Vector3D2>();

                        CalculateEdges(owner.GetModules(), transform, viewTransform, collectionCurObjs, renderer, rasterizationQualityValue, ref PP, ref MV, ref svgLabelElem);
                    }
                }
            }
            else
            {
                // Module edges are gathered both as model-space points and as quantized vertices.
                // ReorderByPath turns them into the ordered outline and the sub-mesh indices that
                // the isoline calculation needs.
                List<Primitives.Point3D> Points = new List<Primitives.Point3D>();
                List<Vector3D2> MVertices = new List<Vector3D2>();
                CalculateEdges(owner.GetModules(), transform, viewTransform, collectionCurObjs, renderer, rasterizationQualityValue, ref Points, ref MVertices, ref svgLabelElem);

                int[] subMeshIndices;
                Vector3D2[] meshLorrivans = ReorderByPath(Points, MVertices, entity.GetPlaneSurface() != null, out subMeshIndices);

                if (entity.GetPlaneSurface() != null)
                {
                    List<NodeBase5> meshList = CalculateMeshTriIsolines(entity, transform, viewTransform, owner, renderer, meshLorrivans, subMeshIndices, rasterizationQualityValue);
                    svgLabelElem.AddChildren(meshList.ToArray());
                }
            }
        }

        if (owner != null && owner.GetConstraints().Count > 0)
        {
            // Each constraint is cast to an ellipse arc by the foreach. A hidden arc is not drawn,
            // but its attribute points still extend the region. A visible arc takes the entity's
            // text as its layer and is sampled by ArcTessellator with 360 as the last argument.
            // Its samples are quantized with both transforms, added to the region and drawn as one
            // polyline.
            foreach (CadEllipse2 line in owner.GetConstraints())
            {

                if (line.GetIsHidden())
                {
                    if (entity.GetRegion() != null)
                    {
                        entity.GetRegion().Lorrivans.AddRange(line.GetAttributes());
                    }
                }
                else
                {
                    line.SetLayer(entity.GetText());
                    var cords = ArcTessellator.SampleArcRange(line.GetMajorAxisLength(), line.GetAxisRatio(), line.GetCenter(), line.GetNormalizedMajorAxis(), line.GetNormal(), line.GetStartParameter(), line.GetEndParameter(), 360);
                    var cadVerts = new Vector3D2[cords.Length];
                    for (i = 0; i < cords.Length; i++)
                    {
                        cadVerts[i] = PointQuantizer2.Quantize(cords[i], transform, viewTransform, rasterizationQualityValue);
                    }

                    if (entity.GetRegion() != null)
                    {
                        entity.GetRegion().Lorrivans.AddRange(cadVerts);
                    }

                    var nPath = CreatePolyline(cadVerts);
                    svgLabelElem.AddChild(nPath);
                }
            }
        }

        // The fill marker is set on every returned group, including an empty one.
        svgLabelElem.GetExtendedData().Set(MeshExportVisitor.FillMarkerName, MeshExportVisitor.FillMarkerKey);
        return svgLabelElem;
    }
    /// <summary>
    /// Follows BuildSurface's case analysis but draws nothing, and returns a list holding one
    /// vertex array. That array receives only module-edge vertices and visible arc samples; points
    /// derived from links go only to the region. owner must be non-null here, since it is used
    /// without a check. There is no shortcut through a link's result-value blocks.
    /// </summary>
    public override List<Vector3D2[]> CollectPoints(ValueNode entity1, Dictionary<int, ValueNode> collectionCurObjs, Matrix4 transform, Matrix4 viewTransform, ModelGraph owner, CadRenderer renderer, TransformEntry transformEntry, RasterizationQualityValue rasterizationQualityValue)
    {
        var entity = (PlaneSurfaceEntity)entity1;

        List<Vector3D2> MV = new List<Vector3D2>();

        if (owner.GetLinks().Count > 0)
        {
            if (entity.GetRegion() != null)
            {
                bool isAllFinished = true;
                for (int i = 0; i < owner.GetLinks().Count; i++)
                {
                    if (Math.Abs(owner.GetLinks()[i].GetWidth()) < Tolerance())
                    {
                        isAllFinished = false;
                        break;
                    }
                }

                if (isAllFinished)
                {
                    for (int indexOfVertex = 0; indexOfVertex < owner.GetLinks().Count; indexOfVertex++)
                    {
                        entity.GetRegion().Lorrivans.AddRange(owner.GetLinks()[indexOfVertex].GetPoints());
                    }
                }
                else
                {

                    if (owner.GetLinks().Count != owner.GetRouteLinks().Count)
                    {
                        for (int v = 0; v < owner.GetLinks().Count; v++)
                        {
                            var face = owner.GetLinks()[v];

                            Primitives.Point3D lineSP = face.GetEndPoint().Normalize();
                            bool isFind = false;
                            CadInsertEntity outVar4 = new CadInsertEntity();
                            outVar4.SetInsertionX((float)face.GetStartPoint().X);
                            outVar4.SetInsertionY((float)face.GetStartPoint().Y);
                            outVar4.SetInsertionZ((float)face.GetStartPoint().Z);
                            if (owner.GetRouteLinks().Contains(outVar4))
                            {
                                for (int cV1 = 0; cV1 < owner.GetLinks().Count; cV1++)
                                {
                                    if (v != cV1)
                                    {
                                        var face1 = owner.GetLinks()[cV1];
                                        if ((new Primitives.Point3D(face1.GetStartPoint().X - face.GetStartPoint().X, face1.GetStartPoint().Y - face.GetStartPoint().Y, face1.GetStartPoint().Z - face.GetStartPoint().Z, 1)).Normalize().EqualsSoft(lineSP, 0.0001))
                                        {
                                            var localTransformedLineP1 = face.GetStartPoint().Copy();
                                            var localTransformedLineP2 = face1.GetStartPoint().Copy();
                                            isFind = true;
                                            if (entity.GetRegion() != null)
                                            {
                                                entity.GetRegion().Lorrivans.Add(PointQuantizer2.Quantize(localTransformedLineP1, rasterizationQualityValue));
                                                entity.GetRegion().Lorrivans.Add(PointQuantizer2.Quantize(localTransformedLineP2, rasterizationQualityValue));
                                            }
                                        }
                                    }
                                }

                                if (!isFind)
                                {
                                    for (int c = 0; c < owner.GetRouteLinks().Count; c++)
                                    {
                                        var w = new Primitives.Point3D(
                                            owner.GetRouteLinks()[c].GetInsertionX() - face.GetStartPoint().X,
                                            owner.GetRouteLinks()[c].GetInsertionY() - face.GetStartPoint().Y,
                                            owner.GetRouteLinks()[c].GetInsertionZ() - face.GetStartPoint().Z, 1);
                                        CadInsertEntity outVar5 = new CadInsertEntity();
                                        outVar5.SetInsertionX((float)face.GetStartPoint().X);
                                        outVar5.SetInsertionY((float)face.GetStartPoint().Y);
                                        outVar5.SetInsertionZ((float)face.GetStartPoint().Z);
                                        if (
                                            owner.GetRouteLinks().Contains(outVar5))
                                        {
                                            w = w.Normalize();
                                            if (w.EqualsSoft(lineSP, 0.0001))
                                            {

                                                var localTransformedLineP1 = face.GetStartPoint().Copy();
                                                var localTransformedLineP2 = new Primitives.Point3D(
                                                    (double)owner.GetRouteLinks()[c].GetInsertionX(), (double)owner.GetRouteLinks()[c].GetInsertionY(),
                                                    (double)owner.GetRouteLinks()[c].GetInsertionZ(), 1);

                                                if (entity.GetRegion() == null)
                                                {
                                                    break;
                                                }
                                                entity.GetRegion().Lorrivans.Add(PointQuantizer2.Quantize(localTransformedLineP1, rasterizationQualityValue));
                                                entity.GetRegion().Lorrivans.Add(PointQuantizer2.Quantize(localTransformedLineP2, rasterizationQualityValue));
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // With matching counts, CalculateMeshTriNotSetEdges chains the module
                        // edges into an ordered outline, and the result receives them.
                        List<Vector3D2> mverticList = new List<Vector3D2>();
                        CalculateMeshTriNotSetEdges(owner.GetModules(), viewTransform, collectionCurObjs, rasterizationQualityValue, ref mverticList);
                        MV.AddRange(mverticList);
                    }
                }
            }
            else
            {
                List<Vector3D2> MVertices = new List<Vector3D2>();

                CalculateMeshTriNotSetEdges(owner.GetModules(), viewTransform, collectionCurObjs, rasterizationQualityValue, ref MVertices);
                MV.AddRange(MVertices);
            }
        }

        if (owner.GetConstraints().Count > 0)
        {
            Matrix4 blockTransform;
            foreach (CadEllipse2 line in owner.GetConstraints())
            {

                if (line.GetIsHidden())
                {
                    if (entity.GetRegion() != null)
                    {
                        entity.GetRegion().Lorrivans.AddRange(line.GetAttributes());
                    }
                }
                else
                {
                    line.SetLayer(entity.GetText());
                    var cords = ArcTessellator.SampleArcRange(line.GetMajorAxisLength(), line.GetAxisRatio(), line.GetCenter(), line.GetNormalizedMajorAxis(), line.GetNormal(), line.GetStartParameter(), line.GetEndParameter(), 360);
                    var cadVerts = new Vector3D2[cords.Length];
                    // Arc samples here use the block transform computed from the renderer and
                    // QuantizeRaw, not the caller's transform and Quantize. They extend the
                    // returned list rather than the region.
                    blockTransform = ViewTransformBuilder.ComputeBlockTransform(renderer);
                    for (int i = 0; i < cords.Length; i++)
                    {
                        cadVerts[i] = PointQuantizer2.QuantizeRaw(cords[i], blockTransform, viewTransform, rasterizationQualityValue);
                    }

                    if (cadVerts.Length > 0)
                    {
                        MV.AddRange(cadVerts);
                    }
                }
            }
        }


        // Even with no vertices, the caller receives a list holding exactly one array.
        return new List<Vector3D2[]>() { MV.ToArray() };
    }
    /// <summary>
    /// Yields at most one edge per module. Only indices that resolve to a LinkedItem2 whose last
    /// index resolves to a CadInsertEntity qualify. The first qualifying insert becomes the start,
    /// and each later one overwrites the end. With qualifying indices 5, 7 and 9, the edge runs
    /// from 5's insert to 9's; a module with fewer than two qualifying indices yields no edge. Each
    /// edge becomes a new path in the group. PP and MV gain its model-space and quantized endpoints
    /// only when List.Contains does not already find them.
    /// </summary>
    private void CalculateEdges(List<TraceEntity> stripVertices, Matrix4 transform, Matrix4 viewTransform, Dictionary<int, ValueNode> collectionCurObjs, CadRenderer renderer, RasterizationQualityValue rasterizationQualityValue, ref List<Primitives.Point3D> PP, ref List<Vector3D2> MV, ref ShapeGroup svgLabelElem)
    {
        CadInsertEntity Sp = null;
        CadInsertEntity Ep = null;
        LinkedItem2 link;
        int count;
        Primitives.Point3D pp1, pp2;
        Vector3D2 Shp, Ehp;
        PathGeometry3 svgLineElem;

        foreach (var figure in stripVertices)
        {
            // Resetting per module keeps an unmatched start from pairing with a later module's
            // insert.
            Sp = null;
            Ep = null;
            foreach (var l in figure.GetIndices())
            {
                if (!collectionCurObjs.ContainsKey(l) || !(collectionCurObjs[l] is LinkedItem2))
                {
                    continue;
                }

                link = (LinkedItem2)collectionCurObjs[l];
                count = link.GetIndices().Count;
                // This reads the last entry of the link's index list, so any link reaching here
                // needs at least one index.
                if (!collectionCurObjs.ContainsKey(link.GetIndices()[count - 1]) || !(collectionCurObjs[link.GetIndices()[count - 1]] is CadInsertEntity))
                {
                    continue;
                }

                if (Sp == null)
                {
                    Sp = (CadInsertEntity)collectionCurObjs[link.GetIndices()[count - 1]];
                    continue;
                }

                Ep = (CadInsertEntity)collectionCurObjs[link.GetIndices()[count - 1]];
            }
            if ((Sp != null) && (Ep != null))
            {
                pp1 = new Primitives.Point3D((double)Sp.GetInsertionX(), (double)Sp.GetInsertionY(), (double)Sp.GetInsertionZ());
                pp2 = new Primitives.Point3D((double)Ep.GetInsertionX(), (double)Ep.GetInsertionY(), (double)Ep.GetInsertionZ());

                if (!PP.Contains(pp1))
                {
                    PP.Add(pp1.Copy());
                }

                if (!PP.Contains(pp2))
                {
                    PP.Add(pp2.Copy());
                }
                Shp = PointQuantizer2.Quantize(pp1, transform, viewTransform, rasterizationQualityValue);
                Ehp = PointQuantizer2.Quantize(pp2, transform, viewTransform, rasterizationQualityValue);

                svgLineElem = new PathGeometry3();
                svgLabelElem.AddChild(svgLineElem);
                svgLineElem.AddLine(Shp, Ehp);

                if (!MV.Contains(Shp))
                {
                    MV.Add(Shp);
                }

                if (!MV.Contains(Ehp))
                {
                    MV.Add(Ehp);
                }
            }
        }
    }


    /// <summary>
    /// Finds each module's start and end insert the same way as CalculateEdges. It quantizes them
    /// with QuantizeRaw, passing null as the first matrix, and threads them into one ordered list
    /// without drawing. From [A, B], the edge (B, C) appends C because B is last, giving [A, B, C].
    /// The edge (A, D) then inserts D at A's index, giving [D, A, B, C].
    /// </summary>
    private void CalculateMeshTriNotSetEdges(List<TraceEntity> stripVertices, Matrix4 viewTransform, Dictionary<int, ValueNode> collectionCurObjs, RasterizationQualityValue rasterizationQualityValue, ref List<Vector3D2> MVertices)
    {
        CadInsertEntity Sp = null, Ep = null;
        LinkedItem2 link;
        int count;
        foreach (var figure in stripVertices)
        {
            Sp = null;
            Ep = null;

            foreach (var l in figure.GetIndices())
            {
                if (!collectionCurObjs.ContainsKey(l))
                {
                    continue;
                }

                if (collectionCurObjs[l] is LinkedItem2)
                {
                    link = (LinkedItem2)collectionCurObjs[l];
                    count = link.GetIndices().Count;
                    if (!collectionCurObjs.ContainsKey(link.GetIndices()[count - 1]) || !(collectionCurObjs[link.GetIndices()[count - 1]] is CadInsertEntity))
                    {
                        continue;
                    }

                    if (Sp == null)
                    {
                        Sp = (CadInsertEntity)collectionCurObjs[link.GetIndices()[count - 1]];
                        continue;
                    }

                    Ep = (CadInsertEntity)collectionCurObjs[link.GetIndices()[count - 1]];
                }
            }
            if ((Sp != null) && (Ep != null))
            {
                Primitives.Point3D pp1 = null, pp2 = null;

                pp1 = new Primitives.Point3D((double)Sp.GetInsertionX(), (double)Sp.GetInsertionY(), (double)Sp.GetInsertionZ());
                pp2 = new Primitives.Point3D((double)Ep.GetInsertionX(), (double)Ep.GetInsertionY(), (double)Ep.GetInsertionZ());

                Vector3D2 Shp = PointQuantizer2.QuantizeRaw(pp1, null, viewTransform, rasterizationQualityValue);
                Vector3D2 Ehp = PointQuantizer2.QuantizeRaw(pp2, null, viewTransform, rasterizationQualityValue);

                // An edge with both ends already listed adds nothing. An edge with neither end
                // listed is appended as a pair, which starts a new run if it touches nothing yet.
                if (!MVertices.Contains(Shp) && !MVertices.Contains(Ehp))
                {
                    MVertices.Add(Shp);
                    MVertices.Add(Ehp);
                }
                else if (!MVertices.Contains(Shp) || !MVertices.Contains(Ehp))
                {
                    if (MVertices.Contains(Shp))
                    {
                        var iShp = MVertices.IndexOf(Shp);
                        // If the known end is last, the new end follows it. Otherwise the new end
                        // is inserted at the known end's index, just before it.
                        if (iShp == MVertices.Count - 1)
                        {
                            MVertices.Add(Ehp);
                        }
                        else
                        {
                            MVertices.Insert(iShp, Ehp);
                        }
                    }
                    else
                    {
                        var iEp = MVertices.IndexOf(Ehp);
                        if (iEp == MVertices.Count - 1)
                        {
                            MVertices.Add(Shp);
                        }
                        else
                        {
                            MVertices.Insert(iEp, Shp);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Draws countU plus countV isolines over the outline meshLorrivans. The outline is copied
    /// first, so clipping uses the original shape even after the switch reshapes the working array;
    /// other lengths are used unchanged. Route positions are gathered in subMeshIndices order, so
    /// that array needs at least as many entries as there are route links.
    /// </summary>
    private List<NodeBase5> CalculateMeshTriIsolines(PlaneSurfaceEntity meshEntity, Matrix4 transform, Matrix4 viewTransform, ModelGraph owner, CadRenderer renderer, Vector3D2[] meshLorrivans, int[] subMeshIndices, RasterizationQualityValue rasterizationQualityValue)
    {
        int i, j;

        var result = new List<NodeBase5>();
        var meshVertexList = new List<Vector3D2>(meshLorrivans);

        List<Primitives.Point3D> verticesList = new List<Primitives.Point3D>();
        for (i = 0; i < owner.GetRouteLinks().Count; i++)
        {
            var route = owner.GetRouteLinks()[subMeshIndices[i]];
            var v = new Primitives.Point3D((double)route.GetInsertionX(), (double)route.GetInsertionY(), (double)route.GetInsertionZ(), 1);
            verticesList.Add(v);
        }

        // Three vertices are treated as a triangle, and four as a quad whose obtuse corners are
        // squared off. Six become four corners, so after case 6 the array has length 4 and the
        // index formulas below see a quad.
        switch (meshLorrivans.Length)
        {
            case 3:
                meshLorrivans = CalculateQuadIsolineBySmooth(meshEntity, meshLorrivans, verticesList, meshEntity.GetText().StartsWith(ResourceStrings2.GetString(-923311307)));
                break;
            case 4:
                meshLorrivans = CalculateQuadIsolineByPerpendicular(verticesList, meshLorrivans, transform, viewTransform, renderer, rasterizationQualityValue);
                break;
            case 6:
                meshLorrivans = CalculateQuadIsolineByFlat(verticesList, meshLorrivans);
                break;
            default:
                break;
        }

        int countU = meshEntity.GetPlaneSurface().CountIsolinesU;
        int countV = meshEntity.GetPlaneSurface().CountIsolinesV;
        // idx00 is 1 only for a triangle whose text starts with the same resource string that
        // chose the oriented rotation. It shifts which edge the V lines start from.
        int idx00 = meshLorrivans.Length == 3 && meshEntity.GetText().StartsWith(ResourceStrings2.GetString(-923311307)) ? 1 : 0;

        float currWeight;
        Vector3D2 mp1;
        Vector3D2 mp2;

        for (i = 0; i < countU; i++)
        {
            var drawLine = new PathGeometry3();
            result.Add(drawLine);

            // The weight (i + 1) / (countU - i) puts each divided point at fraction (i + 1) /
            // (countU + 1) along its edge, so the lines are evenly spaced. With countU = 3 the
            // weights are 1/3, 1 and 3, giving points a quarter, half and three quarters along.
            currWeight = (i + 1.0f) / (countU - i);

            // For an outline of length n, U lines join the edge from vertex n-1 toward n-2 with
            // the edge from 0 toward 1. For a quad that is edge 3 to 2 against edge 0 to 1; for a
            // triangle, edge 2 to 1 against 0 to 1.
            mp1 = WeightedDivide(meshLorrivans, 2 + meshLorrivans.Length - 3, 1 + meshLorrivans.Length - 3, currWeight);
            mp2 = WeightedDivide(meshLorrivans, 0, 1, currWeight);
            ChangeMVPoints(ref mp1, ref mp2, meshVertexList);
            drawLine.AddLine(mp1, mp2);
        }

        for (j = 0; j < countV; j++)
        {
            var drawLine = new PathGeometry3();
            result.Add(drawLine);

            currWeight = (j + 1.0f) / (countV - j);

            // V lines join the edge from 1 - idx00 toward 2 - idx00 with the edge from 0 toward
            // n-1. For a quad these are edges 1 to 2 and 0 to 3. For a triangle they are 1 to 2,
            // or 0 to 1 when idx00 is 1, each against 0 to 2.
            mp1 = WeightedDivide(meshLorrivans, 1 - idx00, 2 - idx00, currWeight);
            mp2 = WeightedDivide(meshLorrivans, 0, 2 + meshLorrivans.Length - 3, currWeight);
            ChangeMVPoints(ref mp1, ref mp2, meshVertexList);
            drawLine.AddLine(mp1, mp2);
        }

        return result;
    }
    /// <summary>
    /// Clips the segment MV1 to MV2 to the closed polygon meshVertexList, whose last vertex wraps
    /// to the first. Each polygon edge is intersected with the segment in XY. koefA gives the
    /// position along the segment and koefB the position along the edge; both are rounded to four
    /// decimals and accepted in [0, 1]. Edges whose cross term is under 0.0001 are skipped. Each
    /// hit point's Z is interpolated along the segment.
    /// </summary>
    private void ChangeMVPoints(ref Vector3D2 MV1, ref Vector3D2 MV2, List<Vector3D2> meshVertexList)
    {
        Vector3D2 p3;
        int i;
        float koefA;
        List<Vector3D2> points = new List<Vector3D2>();
        for (i = 0; i < meshVertexList.Count; i++)
        {
            p3 = meshVertexList[i];
            Vector3D2 p4 = i == meshVertexList.Count - 1 ? meshVertexList[0] : meshVertexList[i + 1];

            double divisor = (MV2.GetX() - MV1.GetX()) * (p4.GetY() - p3.GetY()) - (MV2.GetY() - MV1.GetY()) * (p4.GetX() - p3.GetX());

            if (!(Math.Abs(divisor) < 0.0001f))
            {
                koefA = (float)Math.Round(((MV1.GetY() - p3.GetY()) * (p4.GetX() - p3.GetX()) - (MV1.GetX() - p3.GetX()) * (p4.GetY() - p3.GetY())) / divisor, 4);

                float koefB = (float)Math.Round(((MV1.GetY() - p3.GetY()) * (MV2.GetX() - MV1.GetX()) - (MV1.GetX() - p3.GetX()) * (MV2.GetY() - MV1.GetY())) / divisor, 4);

                if (!(koefA < 0) && !(koefA > 1) && !(koefB < 0) && !(koefB > 1))
                {
                    var intersection = new Vector3D2(MV1.GetX() + koefA * (MV2.GetX() - MV1.GetX()), MV1.GetY() + koefA * (MV2.GetY() - MV1.GetY()), MV1.GetZ() + koefA * (MV2.GetZ() - MV1.GetZ()));
                    points.Add(intersection);
                }
            }
        }
        // The ends are replaced only when exactly two crossings are found. With none, one, or more
        // than two, as when the segment passes a corner shared by two edges, the segment stays as
        // given. Hits follow the polygon's edge order, so the ends may swap.
        if (points.Count == 2)
        {
            MV1 = points[0];
            MV2 = points[1];
        }
    }

    /// <summary>
    /// Squares off obtuse corners of a four-point outline. angles[k] belongs to vertex k + 1. When
    /// it exceeds 90, that vertex becomes V[k] + V[k+2] - V[k-1], which completes a parallelogram
    /// with its two neighbours and the opposite vertex. For example, V0 = (0,0,0), V2 = (2,2,0) and
    /// V3 = (0,2,0) turn an obtuse V1 into (2,0,0). Angles are whole degrees, so exactly 90 stays.
    /// Replacements use the original model vertices and are then quantized.
    /// </summary>
    private Vector3D2[] CalculateQuadIsolineByPerpendicular(List<Primitives.Point3D> mViewVertices, Vector3D2[] quadVertex, Matrix4 transform, Matrix4 viewTransform, CadRenderer renderer, RasterizationQualityValue rasterizationQualityValue)
    {
        var result = new Vector3D2[4];
        Array.Copy(quadVertex, result, 4);

        var angles = CheckAngles(mViewVertices);

        for (int componen = 0; componen < angles.Count; componen++)
        {
            if (angles[componen] > 90)
            {
                int prevIdx = componen == 0 ? 3 : componen - 1;
                int nextIdx = componen == 3 ? 0 : componen + 1;
                int nextnextIdx = nextIdx == 3 ? 0 : nextIdx + 1;

                var perpendicularVertexX = mViewVertices[componen].X + mViewVertices[nextnextIdx].X - mViewVertices[prevIdx].X;
                var perpendicularVertexY = mViewVertices[componen].Y + mViewVertices[nextnextIdx].Y - mViewVertices[prevIdx].Y;
                var perpendicularVertexZ = mViewVertices[componen].Z + mViewVertices[nextnextIdx].Z - mViewVertices[prevIdx].Z;

                var perpendicularVertex = new Primitives.Point3D(perpendicularVertexX, perpendicularVertexY, perpendicularVertexZ, 1.0);
                result[nextIdx] = PointQuantizer2.Quantize(perpendicularVertex, transform, viewTransform, rasterizationQualityValue);
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the point at fraction W / (1 + W) from catalog[index] toward catalog[nextIndex]. W =
    /// 1 gives the midpoint and W = 3 the point three quarters along. The callers' weights are
    /// always positive, so the divisor is never zero.
    /// </summary>
    private Vector3D2 WeightedDivide(Vector3D2[] catalog, int index, int nextIndex, float W)
    {
        var newWX = (catalog[index].GetX() + W * catalog[nextIndex].GetX()) / (1 + W);
        var newWY = (catalog[index].GetY() + W * catalog[nextIndex].GetY()) / (1 + W);
        var newWZ = (catalog[index].GetZ() + W * catalog[nextIndex].GetZ()) / (1 + W);

        return new Vector3D2(newWX, newWY, newWZ);
    }

    /// <summary>
    /// Orders a triangle's corners. If any route vertex lies within Tolerance() of the entity's
    /// position on all three axes, both arrays are rotated in place by one: left when
    /// isOrientedVer, otherwise right. The result is then [m1, m2, m0]. From [A, B, C], found and
    /// oriented gives [C, A, B], found and not oriented gives [A, B, C], and not found gives [B, C,
    /// A]. verticesList must be at least as long as meshLorrivans.
    /// </summary>
    private Vector3D2[] CalculateQuadIsolineBySmooth(PlaneSurfaceEntity meshEntity, Vector3D2[] meshLorrivans, List<Primitives.Point3D> verticesList, bool isOrientedVer)
    {
        int i, j;
        var result = new Vector3D2[meshLorrivans.Length];
        bool isFound = false;

        foreach (Primitives.Point3D vertex in verticesList)
        {
            if (Math.Abs(vertex.X - meshEntity.GetPosition().X) < Tolerance()
                && Math.Abs(vertex.Y - meshEntity.GetPosition().Y) < Tolerance()
                && Math.Abs(vertex.Z - meshEntity.GetPosition().Z) < Tolerance())
            {
                isFound = true;
            }
        }

        if (isFound)
        {
            if (isOrientedVer)
            {
                var firstVertex = meshLorrivans[0];
                var firstPoint = verticesList[0];
                for (i = 0; i < meshLorrivans.Length - 1; i++)
                {
                    meshLorrivans[i] = meshLorrivans[i + 1];
                    verticesList[i] = verticesList[i + 1];
                }
                meshLorrivans[meshLorrivans.Length - 1] = firstVertex;
                verticesList[meshLorrivans.Length - 1] = firstPoint;
            }
            else
            {
                var lastVertex = meshLorrivans[meshLorrivans.Length - 1];
                var lastPoint = verticesList[meshLorrivans.Length - 1];
                for (j = meshLorrivans.Length - 1; j > 0; j--)
                {
                    meshLorrivans[j] = meshLorrivans[j - 1];
                    verticesList[j] = verticesList[j - 1];
                }
                meshLorrivans[0] = lastVertex;
                verticesList[0] = lastPoint;
            }
        }

        Array.Copy(meshLorrivans, 1, result, 0, 2);
        Array.Copy(meshLorrivans, 0, result, 2, 1);
        return result;
    }

    /// <summary>
    /// Reduces a six-point outline to four XY corners. angles[c] belongs to vertex c + 1. At a
    /// right angle, that vertex is kept as a corner. Any other angle starts a chamfer: the line
    /// through vertices c and c+1 meets the line through c+2 and c+3, and the extra c++ skips the
    /// chamfer's second angle. Two right angles and two chamfers exactly fill the four slots.
    /// Intersected corners are built from X and Y only.
    /// </summary>
    private Vector3D2[] CalculateQuadIsolineByFlat(List<Primitives.Point3D> mViewVertices, Vector3D2[] flatVertex)
    {
        List<int> angles = CheckAngles(mViewVertices);
        var result = new Vector3D2[4];
        int resultIdx = 0;
        bool isShifted = false;

        for (int c = 0; c < angles.Count; c++)
        {
            int nextIdx = c < angles.Count - 1 ? c + 1 : 0;
            int nextnextIdx = nextIdx == angles.Count - 1 ? 0 : nextIdx + 1;
            int lastIdx = nextnextIdx == angles.Count - 1 ? 0 : nextnextIdx + 1;

            if (angles[c] == 90)
            {
                // This becomes true on the first right angle with c below angles.Count - 2, which
                // for six angles means any right angle at vertices 1 through 4.
                if (!isShifted && c < angles.Count - 2)
                {
                    isShifted = true;
                }

                result[resultIdx] = flatVertex[nextIdx];
                resultIdx++;
            }
            else
            {
                double x1 = flatVertex[c].GetX();
                double y1 = flatVertex[c].GetY();
                double x2 = flatVertex[nextIdx].GetX();
                double y2 = flatVertex[nextIdx].GetY();
                double x3 = flatVertex[nextnextIdx].GetX();
                double y3 = flatVertex[nextnextIdx].GetY();
                double x4 = flatVertex[lastIdx].GetX();
                double y4 = flatVertex[lastIdx].GetY();

                // Each line is written as a x + b y + c = 0, and Cramer's rule gives the crossing.
                // Parallel lines make det zero.
                double a1 = y1 - y2;
                double b1 = x2 - x1;
                double c1 = x1 * y2 - x2 * y1;
                double a2 = y3 - y4;
                double b2 = x4 - x3;
                double c2 = x3 * y4 - x4 * y3;
                double det = a1 * b2 - a2 * b1;

                float crossX = (float)((b1 * c2 - b2 * c1) / det);
                float crossY = (float)((a2 * c1 - a1 * c2) / det);

                result[resultIdx] = new Vector3D2(crossX, crossY);
                resultIdx++;
                c++;
            }
        }

        // The four corners are rotated right by one, so the corner found last moves to the front.
        if (isShifted)
        {
            var lastVertex = result[3];
            Array.Copy(result, 0, result, 1, 3);
            result[0] = lastVertex;
        }

        return result;
    }

    /// <summary>
    /// Returns the angle in whole degrees at each vertex of a closed polygon, between the vectors
    /// toward its two neighbours. The first two points are appended, so entry c is the angle at
    /// vertex c + 1 and the last entry wraps to vertex 0; a unit square yields 90 four times.
    /// Convert.ToInt32 rounds halves to even and throws OverflowException for the NaN that
    /// coincident points produce. A list with fewer than two points fails while padding.
    /// </summary>
    private static List<int> CheckAngles(List<Primitives.Point3D> vertices)
    {
        var closed = new List<Primitives.Point3D>(vertices);
        var result = new List<int>();
        closed.Add(closed[0]);
        closed.Add(closed[1]);

        for (int c = 0; c < closed.Count - 2; c++)
        {
            var prev = closed[c];
            var curr = closed[c + 1];
            var next = closed[c + 2];

            double ax = curr.X - prev.X;
            double ay = curr.Y - prev.Y;
            double az = curr.Z - prev.Z;
            double bx = curr.X - next.X;
            double by = curr.Y - next.Y;
            double bz = curr.Z - next.Z;

            double angle = Math.Acos((ax * bx + ay * by + az * bz) / (Math.Sqrt(ax * ax + ay * ay + az * az) * Math.Sqrt(bx * bx + by * by + bz * bz))) * 180d / Math.PI;
            result.Add(Convert.ToInt32(angle));
        }

        return result;
    }
}
