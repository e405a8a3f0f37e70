/*
 * Turns a CAD viewport entity into clipped render nodes. Convert and Enumerate follow the same
 * path. GetViewportEntities sets shared renderer state (viewport, frozen layer names in elda,
 * linetype scale factor, base transform) and picks the entities to show. CreateClipShape builds
 * the clip outline and may add a frame rectangle. Each entity is then rendered, scaled by the
 * viewport scale and wrapped under the clip, offset to the viewport's lower-left corner and any
 * current insertion point. Both methods then reset that shared state, so each viewport's setup is
 * undone before the next one is drawn. GetPoints derives bounds from Convert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.Primitives;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.ImageOptions;

internal sealed class ViewportHandler : EntityRendererBase
{
    public override CadEntityTypeName GetEntityType() { return CadEntityTypeName.VIEWPORT; }

    private ICollection<CadEntityBase> GetViewportEntities(CadViewport element, CadRenderer d, double minimalScaleValue, out string ownerHandle)
    {
        // This changes shared renderer state. It stays set until Convert or Enumerate resets it at
        // the end.
        d.SetViewport(element);
        d.elda.AddRange(ViewportHelper.GetFrozenLayerNames(element, d.GetEldeTix().fnma()));
        Vector3D2 viewCenter = GetViewCenter(element, d);
        ApplyLinetypeScale(d, minimalScaleValue);
        ICollection<CadEntityBase> cadEntityBases;
        ownerHandle = null;
        // In paper space with extents present, the extents' entity list and soft owner are used as
        // they are. Otherwise a copy of the layout's entities, or of the top of the elco stack, is
        // used so that removals below do not touch the source.
        if (d.GetExtents() != null && d.spaceMode != CadEntitySpaceMode.ModelSpace)
        {
            cadEntityBases = d.GetExtents().essb;
            if (d.GetExtents().essa != null)
                ownerHandle = d.GetExtents().essa.SoftOwner;
        }
        else
        {
            ICollection<CadEntityBase> sourceEntities;
            if (d.GetLayoutInfo() != null && d.GetLayoutInfo().essa != null)
                sourceEntities = d.GetLayoutInfo().essa.Entities;
            else
                sourceEntities = d.elco.Peek();
            List<CadEntityBase> list = new List<CadEntityBase>(sourceEntities);
            // If any insert now on the insert stack is itself in the source list, null is returned
            // and the viewport renders no entities, only its frame.
            foreach (CadInsertObject liaz in d.GetInsertStack())
            {
                if (list.Contains(liaz))
                    return null;
            }
            list.Remove(element);
            // Removes every other viewport from the list. The index is stepped back after each
            // removal so the element that shifted into that slot is checked too.
            for (int index = 0; index < list.Count; ++index)
            {
                if (list[index] is CadViewport)
                {
                    list.RemoveAt(index);
                    --index;
                }
            }
            cadEntityBases = list.ToArray();
        }

        // The base offset puts the view center at the middle of the viewport. For example, width
        // 100, scale 2, target X 0 and center X 10 give x = 25 - 0 - 10 = 15. Height 50, target Y
        // 0 and center Y 5 give num2 = 12.5 + 0 - 5 = 7.5, which is passed as -7.5.
        Point3D lpe2 = GetViewTarget(element, d.IsLayoutMode());
        lpe2.gjmr(d.GetTransform());
        double x = 0.5 * element.Width / minimalScaleValue - lpe2.X - viewCenter.GetX();
        double num2 = 0.5 * element.Height / minimalScaleValue + lpe2.Y - viewCenter.GetY();
        d.SetBaseTransform(Matrix4.Scaling(x, -num2, 0.0));
        return FilterByViewport(cadEntityBases, element);
    }

    /// <summary>
    /// This is an iterator, so none of the setup runs until the first MoveNext. The state reset at
    /// the end runs only when the caller enumerates to completion.
    /// </summary>
    public override IEnumerable<NodeBase5> Enumerate(CadEntityBase t, CadRenderer plotInfo, TransformEntry cadCaps)
    {
        CadViewport element = (CadViewport)t;
        // Lower-left corner of the viewport. For example, center (50, 40), width 20 and height 10
        // give (40, 35).
        Vector3D2 point2D = new Vector3D2(element.CenterPoint.X - element.Width / 2.0, element.CenterPoint.Y - element.Height / 2.0);
        double viewportScaleFactor = ViewportHelper.GetViewportScale(element, plotInfo);
        float num = plotInfo.GetScaleFactor();
        string ownerHandle;
        ICollection<CadEntityBase> entities = this.GetViewportEntities(element, plotInfo, viewportScaleFactor, out ownerHandle);
        ShapeGroup frameShapes = DashPatternHelper.CreateLine(cadCaps, plotInfo);
        ShapeGroup clipShape = this.CreateClipShape(plotInfo, element, cadCaps, frameShapes, point2D);
        Transform2 offset = new Transform2();
        // The offset moves nodes from viewport-local coordinates to the lower-left corner, plus
        // the insertion point when the viewport is rendered inside an insert.
        offset.ayog(point2D.GetX(), point2D.GetY());
        if (plotInfo.PeekInsert() != null)
            offset.ayog(plotInfo.PeekInsert().InsertionPoint.X, plotInfo.PeekInsert().InsertionPoint.Y);
        Transform2 scaleTransform = this.CreateScaleTransform(viewportScaleFactor);
        if (entities != null)
        {
            foreach (CadEntityBase entity in entities)
            {
                // A fresh counter for each entity, so counts do not carry over between entities.
                Counter entryFragment = new Counter(0);
                foreach (NodeBase5 child in plotInfo.EnumerateBlockEntities(new CadEntityBase[] { entity }, ownerHandle, null, entryFragment))
                {
                    VisitableNode2 clipped = new VisitableNode2();
                    clipped.SetLabel(string.Concat(t.ObjectHandle ?? t.GetUID(), ResourceStrings2.GetString(-923309187)));
                    clipped.AddChild(child);
                    clipped.SetCurrent(scaleTransform);
                    clipped.__n6ce65e971ffa2bec8b20bacf(new Vector3D2(0.0, 0.0), new Vector3D2(element.Width, element.Height), null, 0.0, null, true, RenderMode5.Default, double.MaxValue, true);
                    // These checks come after the call above, which can disable the clipped node
                    // or leave it empty. Such nodes, and null or disabled children, are not
                    // yielded.
                    if (!clipped.IsEnabled() || clipped.ChildCount() == 0 || child == null || !child.IsEnabled())
                        continue;
                    VisitableNode2 form = new VisitableNode2();
                    form.SetLabel(string.Concat(t.ObjectHandle ?? t.GetUID(), ResourceStrings2.GetString(-923311948)));
                    if (clipShape != null)
                        form.SetNestedEntity(clipShape.Clone());
                    form.AddChild(clipped);
                    form.SetCurrent(offset);
                    yield return form;
                }
            }
        }
        // A frame node is yielded only when frame shapes exist, for example the rectangle
        // BuildClipShape adds when the layer is visible.
        if (frameShapes.ChildCount() != 0)
        {
            VisitableNode2 frame = new VisitableNode2();
            frame.SetLabel(string.Concat(t.ObjectHandle ?? t.GetUID(), ResourceStrings2.GetString(-923309187)));
            frame.AddChild(frameShapes);
            if (clipShape != null)
                frame.SetNestedEntity(clipShape.Clone());
            frame.SetCurrent(offset);
            yield return frame;
        }
        // Restores the caller's scale factor and clears the viewport, base transform and
        // frozen-layer list set during GetViewportEntities.
        plotInfo.SetScaleFactor(num);
        plotInfo.SetViewport(null);
        plotInfo.SetBaseTransform(null);
        plotInfo.elda.Clear();
    }

    private ShapeGroup CreateClipShape(CadRenderer plotInfo, CadViewport viewport, TransformEntry cadCaps, ShapeGroup frameShapes, Vector3D2 viewPointOrigin)
    {
        CadEntityBase clippingObject = FindClippingEntity(plotInfo.elco.Peek(), viewport);
        return BuildClipShape(plotInfo, plotInfo.elco.Peek(), viewport, frameShapes, viewPointOrigin, clippingObject, cadCaps.GetScale());
    }

    public override NodeBase5 Convert(CadEntityBase entity, CadRenderer plotInfo, TransformEntry cadCaps)
    {
        CadViewport element = (CadViewport)entity;
        Vector3D2 point2D = new Vector3D2(element.CenterPoint.X - element.Width / 2.0, element.CenterPoint.Y - element.Height / 2.0);
        double viewportScaleFactor = ViewportHelper.GetViewportScale(element, plotInfo);
        // The scale factor is read before GetViewportEntities sets it. So the value restored at
        // the end is the caller's earlier value.
        float num = plotInfo.GetScaleFactor();
        string ownerHandle;
        ICollection<CadEntityBase> list = this.GetViewportEntities(element, plotInfo, viewportScaleFactor, out ownerHandle);
        VisitableNode2 destImg = new VisitableNode2();

        ShapeGroup frameShapes = DashPatternHelper.CreateLine(cadCaps, plotInfo);
        ShapeGroup clipShape = this.CreateClipShape(plotInfo, element, cadCaps, frameShapes, point2D);
        if (list != null)
        {
            foreach (CadEntityBase liaz in list)
            {
                Counter entryFragment = new Counter(0);
                // A result that is not a VisitableNode2 is skipped. From each rendered node, only
                // its enabled children are moved into destImg.
                VisitableNode2 poy2 = plotInfo.RenderEntityArray(new CadEntityBase[] { liaz }, ownerHandle, null, entryFragment) as VisitableNode2;
                if (poy2 != null)
                {
                    destImg.SetCurrent(this.CreateScaleTransform(viewportScaleFactor));
                    poy2.SetCurrent(this.CreateScaleTransform(viewportScaleFactor));
                    poy2.__n6ce65e971ffa2bec8b20bacf(new Vector3D2(0.0, 0.0), new Vector3D2(element.Width, element.Height), null, 0.0, null, true, RenderMode5.Default, double.MaxValue, true);
                    for (int index = 0; index < poy2.ChildCount(); ++index)
                    {
                        if (poy2[index].IsEnabled())
                            destImg.AddChild(poy2[index]);
                    }
                }
            }
        }
        VisitableNode2 drz2 = null;
        // The result is null when no entity produced a visible child and there is no frame. Here
        // the clip shape is not cloned because only one node receives it.
        if (destImg != null && destImg.ChildCount() != 0 || frameShapes.ChildCount() != 0)
        {
            drz2 = new VisitableNode2();
            drz2.SetNestedEntity(clipShape);
            drz2.AddChild(destImg);
            drz2.AddChild(frameShapes);
            drz2.SetCurrent(new Transform2());
            drz2.GetCurrent().ayog(point2D.GetX(), point2D.GetY());
            if (plotInfo.PeekInsert() != null)
                drz2.GetCurrent().ayog(plotInfo.PeekInsert().InsertionPoint.X, plotInfo.PeekInsert().InsertionPoint.Y);
        }
        plotInfo.SetScaleFactor(num);
        plotInfo.SetViewport(null);
        plotInfo.SetBaseTransform(null);
        plotInfo.elda.Clear();
        return drz2;
    }

    public override List<Vector3D2> GetPoints(CadEntityBase t, CadRenderer plotInfo)
    {
        // No node gives an empty list. Otherwise the list always has two points, min then max.
        VisitableNode2 node = (VisitableNode2)this.Convert(t, plotInfo, plotInfo.CreateEntityInput(t));
        if (node == null)
            return new List<Vector3D2>();
        // The bounds start at the extreme values so that the first point the recalculation reaches
        // replaces them.
        Vector3D2 min = new Vector3D2(double.MaxValue, double.MaxValue);
        Vector3D2 max = new Vector3D2(double.MinValue, double.MinValue);
        // When a nested entity (the clip shape) is set, the bounds come from it under the node's
        // transform. Otherwise they come from the node's own contents.
        if (node.__n85d7affde94dbc39d11de3a6() != null)
            node.__n85d7affde94dbc39d11de3a6().Recalculate(ref min, ref max, node.GetCurrent(), false);
        else
            node.Recalculate(ref min, ref max, null, false);
        return new List<Vector3D2> { min, max };
    }

    private Transform2 CreateScaleTransform(double minimalScaleValue)
    {
        Transform2 transform = new Transform2();
        transform.ayof(minimalScaleValue, minimalScaleValue);
        return transform;
    }

    /// <summary>
    /// Returns the clip region in viewport-local coordinates and, when the viewport's layer is
    /// visible, adds a frame rectangle to frameShapes. The clipping entity's detached flag decides
    /// whether it is drawn as ordinary geometry.
    /// </summary>
    private static ShapeGroup BuildClipShape(
      CadRenderer plotInfo, CadEntityBase[] viewportObjectArray,
      CadViewport viewportObject, ShapeGroup frameShapes,
      Vector3D2 viewPointOrigin,
      CadEntityBase clippingObject,
      float viewportScale)
    {
        ShapeGroup lqv1 = new ShapeGroup();

        // The clipping entity starts detached. Only the collector branch below can attach it
        // again.
        if (clippingObject != null)
            clippingObject.SetIsDetached(true);
        CadLayerTable layer = plotInfo.GetEldeTix().fnma().GetLayer(viewportObject.LayerName);
        bool flag = plotInfo.GetFrozenLayers().Contains(layer.Name);
        bool viewportFrozen = plotInfo.GetOffLayers().Contains(layer.Name);
        bool layerFrozen = plotInfo.pendingLayerNames.Contains(layer.Name);
        bool flag2 = plotInfo.GetPlotDisabledLayers().Contains(layer.Name);
        // True only when the viewport's layer is neither in the off list nor in pendingLayerNames.
        // When false, the rectangle is used even if a clipping entity exists.
        bool flag5 = !(viewportFrozen | layerFrozen);
        bool hiddenForPrint;
        if (flag2)
        {
            CadRasterizationOptions options = plotInfo.GetRasterizationOptions();
            // A plot-disabled layer counts as hidden only when rasterization options exist and
            // their visibility mode is AsPrint.
            hiddenForPrint = options != null && options.VisibilityMode == VisibilityMode.AsPrint;
        }
        else
            hiddenForPrint = false;
        // True only when the layer is not hidden for printing, not frozen, not off and not
        // pending. This decides whether the outline is drawn.
        bool flag3 = !(hiddenForPrint | flag | viewportFrozen | layerFrozen);
        if (clippingObject == null || !flag5)
        {
            // Rectangle clip covering the whole viewport, from (0, 0) to (Width, Height).
            FloatRect clippingRect = new FloatRect(0.0f, 0.0f, (float)viewportObject.Width, (float)viewportObject.Height);
            lqv1 = ShapeGroup.FromBounds(clippingRect);
            PathGeometry3 clipRectangle = PathGeometry3.FromRectangle(clippingRect);
            if (flag3)
                frameShapes.AddChild(clipRectangle);
            if (clippingObject != null)
                clippingObject.SetIsDetached(true);
        }
        else if (EntityHandlerRegistry.GetHandler(clippingObject.TypeName) is IEntityCollector li)
        {
            // The collected outline points are shifted by the viewport's lower-left corner so that
            // they share the rectangle's local coordinates. If the handler is not an
            // IEntityCollector, the empty group created at the start is returned.
            lqv1 = ShapeGroup.FromShapes(OffsetPoints(li.CollectEntities(clippingObject, plotInfo, Matrix4.Translation(1.0, -1.0, 1.0), true).ToArray(), viewPointOrigin), true);
            if (flag3)
                clippingObject.SetIsDetached(false);
            else
                clippingObject.SetIsDetached(true);
        }

        return lqv1;
    }

    /// <summary>
    /// Changes the array in place and returns that same array. For example, point (45, 37) with
    /// origin (40, 35) becomes (5, 2).
    /// </summary>
    private static Vector3D2[] OffsetPoints(Vector3D2[] original, Vector3D2 viewPointOrigin)
    {
        for (int index = 0; index < original.Length; ++index)
            original[index] = new Vector3D2(original[index].GetX() - viewPointOrigin.GetX(), original[index].GetY() - viewPointOrigin.GetY());
        return original;
    }

    /// <summary>
    /// Returns the first entity whose handle matches the viewport's clipping object id and whose
    /// type is circle, lightweight polyline, spline, ellipse or region. A matching handle of any
    /// other type is passed over. The result is null when the id is null or empty or nothing
    /// qualifies.
    /// </summary>
    private static CadEntityBase FindClippingEntity(
  CadEntityBase[] viewportObjects,
  CadViewport viewport)
    {
        if (!string.IsNullOrEmpty(viewport.ViewportClippingObjectId))
        {
            foreach (CadEntityBase viewportObject in viewportObjects)
            {
                if (viewportObject.ObjectHandle == viewport.ViewportClippingObjectId)
                {
                    if (viewportObject.TypeName == CadEntityTypeName.CIRCLE || viewportObject.TypeName == CadEntityTypeName.LWPOLYLINE || viewportObject.TypeName == CadEntityTypeName.SPLINE || viewportObject.TypeName == CadEntityTypeName.ELLIPSE || viewportObject.TypeName == CadEntityTypeName.REGION)
                        return viewportObject;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// When PSLTSCALE is 1, linetype patterns scale by the inverse of the viewport scale (scale 2
    /// gives 0.5). Any other value, or a missing header, gives 1. Only the first parameter is read.
    /// </summary>
    private static void ApplyLinetypeScale(CadRenderer plotInfo, double d)
    {
        List<CadParameter> parameter = DashPatternHelper.GetHeaderParameters(CadHeaderAttribute.PSLTSCALE, plotInfo.GetEldeTix());
        if (parameter != null && ((CadShortParameter)parameter[0]).Value == 1)
            plotInfo.SetScaleFactor((float)(1.0 / d));
        else
            plotInfo.SetScaleFactor(1f);
    }

    private static Vector3D2 GetViewCenter(CadViewport viewport, CadRenderer plotConfig)
    {
        double num1 = viewport.ViewCenterPoint.X;
        double num2 = viewport.ViewCenterPoint.Y;
        // Both center coordinates must be within about 0.0001 of zero and the renderer must be in
        // layout mode before the xdata is used.
        if (Math.Abs(num1) < 9.9999997473787516E-05 && Math.Abs(num2) < 9.9999997473787516E-05 && plotConfig.IsLayoutMode())
        {
            CadXdata acadData = viewport.XdataContainer.GetAcadData();
            bool flag = false;
            if (acadData != null && acadData.DataList.Count > 0)
            {
                for (int index = 0; index < acadData.DataList.Count; ++index)
                {
                    // The marker entry must be found first. The first code-1040 entry after it
                    // then supplies the center from the entries two and three places further on.
                    if (acadData.DataList[index].Code == 1000 && acadData.DataList[index].Value == ResourceStrings2.GetString(-923311353))
                        flag = true;
                    if (flag && acadData.DataList[index].Code == 1040)
                    {
                        num1 = acadData.DataList[index + 2].GetDoubleValue();
                        num2 = acadData.DataList[index + 3].GetDoubleValue();
                        break;
                    }
                }
            }
        }
        return new Vector3D2(num1, num2);
    }

    public static double GetViewHeight(CadViewport viewport)
    {
        // A near-zero height is replaced by the value right after the first code-1040 entry at or
        // after the marker. With no marker the list is null, the loop does not run, and the stored
        // height is returned.
        double viewHeight = viewport.ViewHeight;
        if (Math.Abs(viewHeight) < 9.9999997473787516E-05)
        {
            int acadViewStart;
            List<CadCodeValue> codeValueList = GetAcadViewData(viewport, out acadViewStart);
            for (int index = acadViewStart; codeValueList != null && index < codeValueList.Count; ++index)
            {
                if (codeValueList[index].Code == 1040)
                {
                    viewHeight = codeValueList[index + 1].GetDoubleValue();
                    break;
                }
            }
        }
        return viewHeight;
    }

    /// <summary>
    /// Returns the whole xdata list and the index of the first code-1000 entry equal to the marker
    /// string. With no match it returns null and 0.
    /// </summary>
    private static List<CadCodeValue> GetAcadViewData(CadViewport viewport, out int acadViewStart)
    {
        CadXdata acadData = viewport.XdataContainer.GetAcadData();
        if (acadData != null && acadData.DataList.Count > 0)
        {
            for (int index = 0; index < acadData.DataList.Count; ++index)
            {
                if (acadData.DataList[index].Code == 1000 && acadData.DataList[index].Value == ResourceStrings2.GetString(-923311353))
                {
                    acadViewStart = index;
                    return acadData.DataList;
                }
            }
        }
        acadViewStart = 0;
        return null;
    }

    private static Point3D GetViewTarget(CadViewport viewport, bool viewportStatus)
    {
        Point3D Point3D = new Point3D(viewport.ViewTargetVector.X, viewport.ViewTargetVector.Y, viewport.ViewTargetVector.Z);
        // Only with a near-zero view height in layout mode is the target replaced, from xdata
        // entries 3, 4 and 5. Each coordinate is replaced only if its entry carries the code 1010,
        // 1020 or 1030 that matches its axis, and the list must hold at least six entries.
        if (Math.Abs(viewport.ViewHeight) < 9.9999997473787516E-05 & viewportStatus)
        {
            CadXdata acadData = viewport.XdataContainer.GetAcadData();
            if (acadData != null && acadData.DataList.Count >= 6)
            {
                if (acadData.DataList[3].Code == 1010)
                    Point3D.X = acadData.DataList[3].GetDoubleValue();
                if (acadData.DataList[4].Code == 1020)
                    Point3D.Y = acadData.DataList[4].GetDoubleValue();
                if (acadData.DataList[5].Code == 1030)
                    Point3D.Z = acadData.DataList[5].GetDoubleValue();
            }
        }
        return Point3D;
    }

    /// <summary>
    /// Keeps entities that have no associated viewport handle, plus those tied to this viewport's
    /// handle. Entities tied to any other viewport are dropped.
    /// </summary>
    private static CadEntityBase[] FilterByViewport(ICollection<CadEntityBase> entities, CadViewport parentViewport)
    {
        List<CadEntityBase> cadEntityBaseList = new List<CadEntityBase>();
        foreach (CadEntityBase cadEntityBase in entities)
        {
            if (!cadEntityBase.IsAssocViewPortHandleSet)
                cadEntityBaseList.Add(cadEntityBase);
            else if (cadEntityBase.AssocViewPortHandle == parentViewport.ObjectHandle)
                cadEntityBaseList.Add(cadEntityBase);
        }
        return cadEntityBaseList.ToArray();
    }
}
