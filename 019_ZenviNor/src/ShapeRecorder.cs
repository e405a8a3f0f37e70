/*
 * Records drawing calls as a tree of layer nodes under RootLayer: lines, arcs, polygons, regions,
 * text and images each become a ShapeGroup, TextShape or bitmap node with a pen and/or brush built
 * from the handle table and the current device context. Outside capture mode a primitive goes
 * straight into CurrentLayer with the context's resolved transform. Between BeginCapture and a
 * CloseGroup* call, primitives collect in PendingPath instead; ClosePendingPath transforms that
 * path and appends it to PendingGroup, and CommitPendingGroup moves the group into the layer.
 * PushState and PopState save and restore the context, handle state and current layer on parallel
 * stacks, nesting one layer per push. SplitLayer starts a sibling layer before clip and pen-shift
 * operations.
 */
using System;

internal sealed class ShapeRecorder
{
    /// <summary>
    /// The api passed to the constructor; the same object is also handed to the DeviceContext4.
    /// </summary>
    private readonly ShallowCopyable owner;

    /// <summary>
    /// The working device context; PushState swaps in its Clone and PopState brings the saved one
    /// back, and its change callback ends any pending path.
    /// </summary>
    private DeviceContext4 context;

    /// <summary>
    /// Holds the selected fill, stroke and text handles that GetPen, GetBrush, GetBrushAt and
    /// GetTextStyle read; SaveState and RestoreState are paired with PushState and PopState.
    /// </summary>
    private HandleTable handles;

    /// <summary>
    /// Top of the recorded tree; GetRootLayer hands it out after applying the pending layer brush.
    /// </summary>
    protected VisitableNode2 RootLayer;
    /// <summary>
    /// Receives every new entity; PushState, PopState and StartNewLayer move it.
    /// </summary>
    protected VisitableNode2 CurrentLayer;

    /// <summary>
    /// Set by BeginCapture and cleared by FinishCapture or ResetCapture; while set, the path
    /// methods that check it add to PendingPath instead of committing a group.
    /// </summary>
    protected bool IsCapturing;

    /// <summary>
    /// Collects closed paths during capture; null outside capture and after a commit or
    /// ApplyPendingClip, and the CloseGroup* methods do nothing while it is null.
    /// </summary>
    protected ShapeGroup PendingGroup;
    /// <summary>
    /// The open path of the current capture, created lazily by EnsurePendingPath and set back to
    /// null each time it is closed into PendingGroup.
    /// </summary>
    protected PathGeometry3 PendingPath;
    /// <summary>
    /// Added to every per-character spacing in AddText; a nonzero value also asks for
    /// letter-by-letter layout.
    /// </summary>
    private int extraSpacing;

    /// <summary>
    /// layerStack and contextStack are pushed together in PushState and popped together in
    /// PopState, so both always hold the same number of entries.
    /// </summary>
    private readonly System.Collections.Generic.Stack<VisitableNode2> layerStack = new System.Collections.Generic.Stack<VisitableNode2>();
    private readonly System.Collections.Generic.Stack<DeviceContext4> contextStack = new System.Collections.Generic.Stack<DeviceContext4>();

    /// <summary>
    /// Starts with an empty root that has one empty child layer, and that child becomes
    /// CurrentLayer.
    /// </summary>
    public ShapeRecorder(ShallowCopyable api)
    {
        this.owner = api;
        this.handles = new HandleTable();
        // The context's change callback is wired here, before any pending path exists;
        // ClosePendingPath returns early on a null path, so an early callback is harmless.
        this.context = new DeviceContext4(api, new Appearance.ChangeCallback(this.OnContextChanged));
        this.CurrentLayer = new VisitableNode2();
        this.RootLayer = new VisitableNode2();
        this.RootLayer.AddChild(this.CurrentLayer);
    }

    /// <summary>
    /// CurrentLayer becomes the first VisitableNode2 among the given entities. If there is none, a
    /// new layer is made and added to RootLayer.
    /// </summary>
    public ShapeRecorder(ShallowCopyable api, ToleranceValue entities)
    {
        this.owner = api;
        this.handles = new HandleTable();
        this.context = new DeviceContext4(api, new Appearance.ChangeCallback(this.OnContextChanged));
        this.RootLayer = new VisitableNode2();
        // Every entity, including the one chosen as CurrentLayer, is added to RootLayer in its
        // original order; only the first VisitableNode2 found is taken as current.
        for (int iter = 0; iter < entities.ChildCount(); iter++)
        {
            NodeBase5 entity = entities[iter];
            if (this.CurrentLayer == null && entity is VisitableNode2)
            {
                this.CurrentLayer = entity as VisitableNode2;
            }

            this.RootLayer.AddChild(entity);
        }

        // Without a VisitableNode2 among the entities, including when there are none, a fresh
        // empty layer is appended after them.
        if (this.CurrentLayer == null)
        {
            this.CurrentLayer = new VisitableNode2();
            this.RootLayer.AddChild(this.CurrentLayer);
        }
    }

    public DeviceContext4 GetCurrentState()
    {
        return this.context;
    }

    public HandleTable GetResources()
    {
        return this.handles;
    }

    protected VisitableNode2 GetCurrentLayer()
    {
        return this.CurrentLayer;
    }

    /// <summary>
    /// The label is a rectangle at the text's position with the text's size, filled with textColor.
    /// It takes its current value from ayos on the text's, then has ayog applied with (0, minus
    /// font ascent) in Prepend order, so the offset acts in the label's own coordinates; an ascent
    /// of 12 gives (0, -12).
    /// </summary>
    public static ShapeGroup CreateRotatedLabel(TextShape entityAttributes, ArgbColor3 textColor)
    {
        Offset2D item = entityAttributes.GetPosition().ToPointF();
        ShapeGroup label = ShapeGroup.FromBounds(new FloatRect(item, entityAttributes.GetSize()));
        label.__na2028729eeacc9e341b77e27(new SolidFill(textColor));
        label.SetCurrent(entityAttributes.GetCurrent().ayos());
        label.GetCurrent().ayog(0.0, (double)(-entityAttributes.GetFont().GetAscent()), MatrixOrder.Prepend);
        return label;
    }

    public void AddPointMark(Offset2D pt)
    {
        // During capture a single point becomes a one-point polyline in the pending path; the
        // return keeps it from also being committed as a separate group.
        if (this.IsCapturing)
        {
            this.EnsurePendingPath();
            this.PendingPath.AddPolyline(new Vector3D2[] { (Vector3D2)pt });
            return;
        }

        // Outside capture the mark is a zero-length line from pt to pt, committed with the pen
        // only.
        var figure = PathGeometry3.FromLine((Vector3D2)pt, (Vector3D2)pt);
        this.CommitFillGroup(figure);
    }

    /// <summary>
    /// Same capture rule as AddPointMark: the segment joins the pending path, otherwise it becomes
    /// its own pen-only group.
    /// </summary>
    public void AddLine(Offset2D pt1, Offset2D pt2)
    {
        if (this.IsCapturing)
        {
            this.EnsurePendingPath();
            this.PendingPath.AddPolyline(new Vector3D2[] { (Vector3D2)pt1, (Vector3D2)pt2 });
        }
        else
        {
            var figure = PathGeometry3.FromLine((Vector3D2)pt1, (Vector3D2)pt2);
            this.CommitFillGroup(figure);
        }
    }

    /// <summary>
    /// Goes through the PathGeometry3 overload, so the rectangle gets the bevel-capped pen and the
    /// brush.
    /// </summary>
    public void AddFilledRectangle(FloatRect bounds)
    {
        var resultGraphicsContext = PathGeometry3.FromRectangle(bounds);
        this.AddFilledAndStroked(resultGraphicsContext);
    }

    /// <summary>
    /// Gets the brush and no pen, through AddFilledOnly.
    /// </summary>
    public void AddOutlineRectangle(FloatRect bounds)
    {
        var resultGraphicsContext = PathGeometry3.FromRectangle(bounds);
        this.AddFilledOnly(resultGraphicsContext);
    }

    /// <summary>
    /// A zero margin adds only a plain rectangle. rect is moved through the four corners clockwise
    /// from the top-left, and each corner gets a 90 degree arc.
    /// </summary>
    public void AddRoundedRectangle(FloatRect bounds, FloatPoint margin)
    {
        // rect is the corner box: it starts at the top-left of bounds and is exactly margin in
        // size, so margin gives the full width and height of each corner ellipse. For bounds
        // (0,0,100,50) and margin (20,10), the boxes are at (0,0), (80,0), (80,40) and (0,40).
        FloatRect rect = new FloatRect(bounds.GetLocation(), margin);

        var resultGraphicsContext = new ShapeGroup();
        // Both branches commit a ShapeGroup, so they use the plain pen through the ShapeGroup
        // overload of AddFilledAndStroked, not the bevel pen.
        if (margin.IsZero())
        {
            var entity1 = PathGeometry3.FromRectangle(bounds);
            resultGraphicsContext.AddChild(entity1);

            this.AddFilledAndStroked(resultGraphicsContext);
            return;
        }

        // Each block adds one quarter-arc and then moves rect to the next corner. The start angles
        // 180, 270, 0 and 90 match the top-left, top-right, bottom-right and bottom-left corners
        // in that order.
        var entity = new PathGeometry3();
        {
            var item = new EllipseArcConverter(rect, 180.0, 90.0);
            entity.AddCurves(item);
            rect.SetX(bounds.GetRight() - margin.GetX());
        }

        {
            var item = new EllipseArcConverter(rect, 270.0, 90.0);
            entity.AddCurves(item);
            rect.SetY(bounds.GetBottom() - margin.GetY());
        }

        {
            var item = new EllipseArcConverter(rect, 0.0, 90.0);
            entity.AddCurves(item);
            rect.SetX(bounds.GetLeft());
        }

        {
            var item = new EllipseArcConverter(rect, 90.0, 90.0);
            entity.AddCurves(item);
        }

        // Marking the path closed joins the last quarter back to the first.
        entity.SetClosed(true);
        resultGraphicsContext.AddChild(entity);
        this.AddFilledAndStroked(resultGraphicsContext);
    }

    /// <summary>
    /// This overload ignores capture mode and always commits a pen-only group. Two equal points
    /// give a full ellipse; otherwise start and sweep come from the two points and the current
    /// transform.
    /// </summary>
    public void AddArc(IntRectangle bounds, IntPoint cCW, IntPoint cCCW)
    {
        var entitySeg = new PathGeometry3();
        if (cCW != cCCW)
        {
            float start, sweepAngle;
            ArcGeometry6.GetSweepAngles(bounds, cCW, cCCW, (ProcessingTarget)this.context.GetTransform(), out start, out sweepAngle);
            var item = new EllipseArcConverter((FloatRect)bounds, (double)start, (double)sweepAngle);
            entitySeg.AddCurves(item);
        }
        else
        {
            var item = new EllipseArcConverter((FloatRect)bounds);
            entitySeg.AddCurves(item);
        }

        this.CommitFillGroup(entitySeg);
    }

    /// <summary>
    /// Capture-aware arc: during capture it extends the pending path; otherwise it becomes its own
    /// pen-only group.
    /// </summary>
    public void AddArc(FloatRect bounds, float start, float sweepAngle)
    {
        if (this.IsCapturing)
        {
            this.EnsurePendingPath();
            var item = new EllipseArcConverter(bounds, (double)start, (double)sweepAngle);
            this.PendingPath.AddCurves(item);
        }
        else
        {
            var entitySeg = new PathGeometry3();
            var item = new EllipseArcConverter(bounds, (double)start, (double)sweepAngle);
            entitySeg.AddCurves(item);

            this.CommitFillGroup(entitySeg);
        }
    }

    /// <summary>
    /// A full ellipse with the bevel pen and the brush, always committed directly, even while
    /// capturing.
    /// </summary>
    public void AddEllipse(FloatRect bounds)
    {
        var entitySeg = new PathGeometry3();
        var item = new EllipseArcConverter(bounds);
        entitySeg.AddCurves(item);

        this.AddFilledAndStroked(entitySeg);
    }

    // close entity
    public void AddArcOutline(IntRectangle bounds, IntPoint cCW, IntPoint cCCW)
    {
        // With distinct points the arc is marked closed, which joins its two ends, and it is
        // filled as well as stroked; equal points give a full ellipse.
        var entitySeg = new PathGeometry3();
        if (cCW != cCCW)
        {
            float start, sweepAngle;
            ArcGeometry6.GetSweepAngles(bounds, cCW, cCCW, (ProcessingTarget)this.context.GetTransform(), out start, out sweepAngle);

            entitySeg.AddCurves(new EllipseArcConverter((FloatRect)bounds, (double)start, (double)sweepAngle));

            entitySeg.SetClosed(true);
        }
        else
        {
            var item = new EllipseArcConverter((FloatRect)bounds);
            entitySeg.AddCurves(item);
        }

        this.AddFilledAndStroked(entitySeg);
    }

    /// <summary>
    /// With distinct points the computed start and sweep go to the FloatRect overload as its second
    /// and third arguments. With equal points the result is a full ellipse with the bevel pen and
    /// brush.
    /// </summary>
    public void AddSector(IntRectangle bounds, IntPoint cCW, IntPoint cCCW)
    {
        var entitySeg = new PathGeometry3();
        if (cCW != cCCW)
        {
            float start, sweepAngle;
            ArcGeometry6.GetSweepAngles(bounds, cCW, cCCW, (ProcessingTarget)this.context.GetTransform(), out start, out sweepAngle);
            this.AddSector((FloatRect)bounds, start, sweepAngle);
        }
        else
        {
            var item = new EllipseArcConverter((FloatRect)bounds);
            entitySeg.AddCurves(item);

            this.AddFilledAndStroked(entitySeg);
        }
    }

    /// <summary>
    /// The centre of bounds is the sector's apex; for bounds (10,20,100,60) it is (60,50). endAngle
    /// goes to EllipseArcConverter in the third slot, the same slot AddArc fills with a sweep.
    /// </summary>
    public void AddSector(FloatRect bounds, float startAngle, float endAngle)
    {
        var entitySeg = new PathGeometry3();
        var x = bounds.GetX() + bounds.GetWidth() / 2.0f;
        var y = bounds.GetY() + bounds.GetHeight() / 2.0f;
        var item = new EllipseArcConverter(bounds, (double)startAngle, (double)endAngle);
        entitySeg.AddCurves(item);

        // The line runs from the centre to the point dakq gives for the first curve segment, or to
        // Vector3D2.eqis when the arc added no segments; closing the path then joins the ends.
        var slag = entitySeg.ChildCount() > 0 ? ((BezierSegment)entitySeg[0]).GetCurve().dakq() : Vector3D2.eqis;
        entitySeg.AddLine(new Vector3D2((double)x, (double)y), slag);
        entitySeg.SetClosed(true);

        this.AddFilledAndStroked(entitySeg);
    }

    /// <summary>
    /// In capture mode each polygon is closed at once into its own clipped group inside
    /// PendingGroup, so it keeps the clip filter in effect at that moment. Outside capture it gets
    /// pen, brush and clip filter.
    /// </summary>
    public void AddPolygon(Offset2D[] pts)
    {
        if (this.IsCapturing)
        {
            this.EnsurePendingPath();
            this.PendingPath.AddPolyline(Vector3D2.FromPointFArray(pts));
            this.ClosePendingPathWithClip(true);
        }
        else
        {
            var figure = PathGeometry3.FromPointsAndClosed(Vector3D2.FromPointFArray(pts), true);

            this.AddClippedFilled(figure);
        }
    }

    /// <summary>
    /// In capture mode the polyline is not closed, so later calls keep adding to the same pending
    /// path.
    /// </summary>
    public void AddPolyline(Offset2D[] pts)
    {
        if (this.IsCapturing)
        {
            this.EnsurePendingPath();
            this.PendingPath.AddPolyline(Vector3D2.FromPointFArray(pts));
        }
        else
        {
            var figure = PathGeometry3.FromPointsAndClosed(Vector3D2.FromPointFArray(pts), false);

            this.CommitFillGroup(figure);
        }
    }

    public void AddPolylines(Offset2D[][] pts)
    {
        if (this.IsCapturing)
        {
            // Each polyline is ended as an open path. EnsurePendingPath runs on every pass because
            // ClosePendingPath clears PendingPath; a path left pending from earlier calls absorbs
            // the first polyline.
            for (int i = 0; i < pts.Length; i++)
            {
                this.EnsurePendingPath();
                this.PendingPath.AddPolyline(Vector3D2.FromPointFArray(pts[i]));
                this.ClosePendingPath(false);
            }
        }
        else
        {
            // All polylines share one pen-only group; an empty array still commits an empty group.
            var resultGraphicsContext = new ShapeGroup();
            for (int i = 0; i < pts.Length; i++)
            {
                resultGraphicsContext.AddChild(PathGeometry3.FromPointsAndClosed(Vector3D2.FromPointFArray(pts[i]), false));
            }

            this.CommitFillGroup(resultGraphicsContext);
        }
    }

    public void AddPolygons(Offset2D[][] pts)
    {
        if (this.IsCapturing)
        {
            // As in AddPolygon, every polygon becomes its own clipped, closed entry in
            // PendingGroup.
            for (int i = 0; i < pts.Length; i++)
            {
                this.EnsurePendingPath();
                this.PendingPath.AddPolyline(Vector3D2.FromPointFArray(pts[i]));
                this.ClosePendingPathWithClip(true);
            }
        }
        else
        {
            // One group holds all the polygons and carries the pen, brush and clip filter.
            var resultGraphicsContext = new ShapeGroup();
            for (int i = 0; i < pts.Length; i++)
            {
                resultGraphicsContext.AddChild(PathGeometry3.FromPointsAndClosed(Vector3D2.FromPointFArray(pts[i]), true));
            }

            this.AddClippedFilled(resultGraphicsContext);
        }
    }

    /// <summary>
    /// The points go to AddBezierSegments, the same call AddFlaggedPath uses with four points per
    /// cubic. The result is committed with the pen only.
    /// </summary>
    public void AddFilledPath(Offset2D[] pts)
    {
        var entitySeg = new PathGeometry3();
        if (this.IsCapturing)
        {
            this.EnsurePendingPath();
            this.PendingPath.AddBezierSegments(Vector3D2.FromPointFArray(pts));
        }
        else
        {
            entitySeg.AddBezierSegments(Vector3D2.FromPointFArray(pts));

            this.CommitFillGroup(entitySeg);
        }
    }

    /// <summary>
    /// While capturing, the segments are written straight into PendingPath and nothing is committed
    /// here. Otherwise a fresh path is built and committed with the pen.
    /// </summary>
    public void AddFlaggedPath(Offset2D[] pts, OleValue[] types)
    {
        PathGeometry3 resultGraphicsContext;
        if (this.IsCapturing)
        {
            this.EnsurePendingPath();
            resultGraphicsContext = this.PendingPath;
        }
        else
        {
            resultGraphicsContext = new PathGeometry3();
        }

        // Drawing starts from the context's current offset, and pts must have at least as many
        // entries as types.
        var currentPoint = this.context.GetOffset().ToPointF();
        for (var index = 0; index < types.Length; index++)
        {
            var type = types[index];

            // The flag tests run in the order MoveTo, LineTo, BezierTo, so an entry matching more
            // than one is handled by the first match. An entry matching none is skipped and leaves
            // currentPoint unchanged.
            if ((type & OleValue.MoveTo) == OleValue.MoveTo)
            {
                currentPoint = pts[index];
            }
            // Line
            else if ((type & OleValue.LineTo) == OleValue.LineTo)
            {
                resultGraphicsContext.AddLine((Vector3D2)currentPoint, (Vector3D2)pts[index]);
                currentPoint = pts[index];

                // A CloseFigure flag does not end the loop; any points after it are still read.
            }
            // Bezier
            else if ((type & OleValue.BezierTo) == OleValue.BezierTo)
            {
                // A Bezier needs the next two entries to be BezierTo; the last may carry the close
                // flag. currentPoint is the first control point, so four points make one cubic
                // segment, and index moves past the two extra points it used.
                if (index + 2 >= types.Length || types[index + 1] != OleValue.BezierTo ||
                    (types[index + 2] & ~OleValue.CloseFigure) != OleValue.BezierTo)
                {
                    throw new BlockFormatException(ResourceStrings2.GetString(-923685282));
                }

                // Example: types MoveTo, LineTo, BezierTo, BezierTo, BezierTo|CloseFigure with pts
                // p0..p4 gives a line p0–p1 and a cubic p1,p2,p3,p4. Index jumps to 4 and the loop
                // ends with currentPoint at p4.
                resultGraphicsContext.AddBezierSegments(new Vector3D2[] { (Vector3D2)currentPoint, (Vector3D2)pts[index], (Vector3D2)pts[index + 1], (Vector3D2)pts[index + 2] });
                currentPoint = pts[index + 2];

                index = index + 2;
            }
        }

        // The last point reached becomes the context's offset, so a following flagged path
        // continues from it.
        this.context.SetOffset((Vector3D2)currentPoint);

        if (!this.IsCapturing)
        {
            this.CommitFillGroup(resultGraphicsContext);
        }
    }

    public void AddRasterImage(LayoutWriter path, int sIWRatio)
    {
        // The regions come from path under the resolved transform. They are added without a
        // SetCurrent call, unlike groups passed through AddToCurrentLayer.
        var splinedEntity = BinaryRecordReader5.ToResultList(RegionFactory.CreateRegionSet(path, this.context.GetResolved()));
        // GetBrushAt casts the handle at index sIWRatio to RenderContext3, so a handle of another
        // type throws InvalidCastException.
        var pen = this.GetBrushAt(sIWRatio);

        splinedEntity.__na2028729eeacc9e341b77e27(pen);
        this.CurrentLayer.AddChild(splinedEntity);
    }

    public void AddOffsetOutlines(int horDist, int verDist, LayoutWriter path, int sIWRatio)
    {
        var pen = this.GetBrushAt(sIWRatio);

        var resultGraphicsContext = new ShapeGroup();
        resultGraphicsContext.__na2028729eeacc9e341b77e27(pen);

        var entityItem = new PathGeometry3();
        // Each bounds rectangle becomes one 8-point polyline: its four corners clockwise, then the
        // same corners pushed outward by horDist and verDist. For rect (10,10)-(20,20) with
        // horDist 2 and verDist 3, the outer corners are (8,7), (22,7), (22,23) and (8,23).
        foreach (var rect in path.GetBounds())
        {
            var pts = new Offset2D[8];
            pts[0].SetX(rect.Left);
            pts[0].SetY(rect.Top);
            pts[1].SetX(rect.Right);
            pts[1].SetY(rect.Top);
            pts[2].SetX(rect.Right);
            pts[2].SetY(rect.Bottom);
            pts[3].SetX(rect.Left);
            pts[3].SetY(rect.Bottom);

            pts[4].SetX(rect.Left - horDist);
            pts[4].SetY(rect.Top - verDist);
            pts[5].SetX(rect.Right + horDist);
            pts[5].SetY(rect.Top - verDist);
            pts[6].SetX(rect.Right + horDist);
            pts[6].SetY(rect.Bottom + verDist);
            pts[7].SetX(rect.Left - horDist);
            pts[7].SetY(rect.Bottom + verDist);

            entityItem.AddPolyline(Vector3D2.FromPointFArray(pts));
        }

        // All rectangles share one path in a group filled with the indexed brush and given no pen.
        resultGraphicsContext.AddChild(entityItem);

        this.AddToCurrentLayer(resultGraphicsContext);
    }

    /// <summary>
    /// Each bounds rectangle becomes a rectangle in one shared path, filled with the current brush;
    /// GetBrush may return null, and that null is passed on unchanged.
    /// </summary>
    public void AddRegionRectangles(LayoutWriter path)
    {
        var entitySeg = new ShapeGroup();

        var pen = this.GetBrush();
        entitySeg.__na2028729eeacc9e341b77e27(pen);

        var entityItem = new PathGeometry3();

        foreach (var rect in path.GetBounds())
        {
            entityItem.AddRectangle((FloatRect)RectangleConversion.eaxt(rect));
        }
        entitySeg.AddChild(entityItem);

        this.AddToCurrentLayer(entitySeg);
    }

    public void RenderRegion(StreamBundle document, ZenviNor.Rectangle sourceRectangle, ZenviNor.Rectangle destRectangle, AffineMatrix7 size, PackedColor4 units, int resolution)
    {
        RasterCanvas cachedSourceBitmap = null;
        RasterCanvas img = null;
        try
        {
            // LoadScaledImage may change destRectangle through ref, and BlendAndAddImage receives
            // the changed value.
            cachedSourceBitmap =
                ImageLoaderHelper.LoadScaledImage(document, sourceRectangle, ref destRectangle, size, resolution, this.context.GetPaintMode());

            // The buffer has the source rectangle's size and is blended only if both it and the
            // loaded image are non-null.
            img = this.CreateBitmapBuffer(sourceRectangle);
            if (cachedSourceBitmap != null && img != null)
            {
                this.BlendAndAddImage(cachedSourceBitmap, destRectangle, img, sourceRectangle, units);
            }
        }
        finally
        {
            // Both bitmaps are disposed even when loading or blending throws. By this point
            // AddRasterEntity has already encoded the buffer into bytes, so the recorded entity
            // does not depend on the disposed objects.
            if (cachedSourceBitmap != null)
                cachedSourceBitmap.Dispose();
            if (img != null)
                img.Dispose();
        }
    }

    private void BlendAndAddImage(RasterCanvas sourceBitmap, ZenviNor.Rectangle destRectangle, RasterCanvas maskBitmap, ZenviNor.Rectangle sourceRectangle, PackedColor4 units)
    {
        // The filter wraps maskBitmap with units. The source is registered in the shared
        // RenderCache under the cache's hash XOR the bitmap's hash, then rendered through the
        // filter over a rectangle at (0,0) with destRectangle's size.
        IRegionFiller cachedInput = new AlphaBlendFilter2(maskBitmap, units);

        RenderCache cachedResampler = RenderCache.GetInstance();
        cachedResampler.Register(sourceBitmap, cachedResampler.GetHashCode() ^ sourceBitmap.GetHashCode());
        cachedResampler.Render(sourceBitmap, new ZenviNor.Rectangle(0, 0, destRectangle.Width, destRectangle.Height), cachedInput);

        // The entity is built from maskBitmap, not sourceBitmap, and placed at sourceRectangle's
        // origin and size.
        this.AddRasterEntity(sourceRectangle, maskBitmap);
    }

    public void RenderBitmapTile(StreamBundle document, int horOffset, int verOffset, int width, int height, ColorIndex rasterOperation, int destX, int destY, AffineMatrix7 size, int resolution, Brush2 brush)
    {
        // The source and destination rectangles share width and height and differ only in origin.
        var sourceRectangle = new ZenviNor.Rectangle(horOffset, verOffset, width, height);
        var destRectangle = new ZenviNor.Rectangle(destX, destY, width, height);
        using (RasterCanvas cachedSourceBitmap =
            ImageLoaderHelper.LoadScaledImage(document, sourceRectangle, ref destRectangle, size, resolution, this.context.GetPaintMode()))
        {
            switch (rasterOperation)
            {
                // PatCopy records a brush-only rectangle over the source area instead of the
                // image.
                case ColorIndex.PatCopy:
                    {
                        FloatRect rect = (FloatRect)GeometryConverter3.ToInternal(sourceRectangle);
                        this.AddOutlineRectangle(rect);
                        break;
                    }
                case ColorIndex.SourceCopy:
                    {
                        // SourceCopy falls back to the same brush-only rectangle when the image
                        // could not be loaded. Any other raster operation records nothing.
                        if (cachedSourceBitmap == null)
                        {
                            FloatRect rect = (FloatRect)GeometryConverter3.ToInternal(sourceRectangle);
                            this.AddOutlineRectangle(rect);
                            break;
                        }
                        // The entity is encoded into bytes here, before the using block disposes
                        // the bitmap.
                        this.AddRasterEntity(sourceRectangle, cachedSourceBitmap);
                        break;
                    }
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The decoded image bytes become a BitmapTexture at pt with textSize. It is wrapped in its own
    /// layer node that carries the resolved transform.
    /// </summary>
    public void AddEmbeddedImage(StreamBundle document, Offset2D pt, FloatPoint textSize, ColorIndex align)
    {
        var img = BitmapWriter.BuildBitmapBytes(document);
        var entity = new BitmapTexture((Vector3D2)pt, textSize, img);
        var entityCollection = new VisitableNode2();
        entityCollection.AddChild(entity);
        entityCollection.SetCurrent(this.context.GetResolved());
        this.CurrentLayer.AddChild(entityCollection);
    }

    /// <summary>
    /// Builds the same entity as AddEmbeddedImage; rect supplies the texture size.
    /// </summary>
    public void AddEmbeddedBitmap(StreamBundle document, Offset2D pt, FloatPoint rect, ColorIndex align)
    {
        var img = BitmapWriter.BuildBitmapBytes(document);
        var entity = new BitmapTexture((Vector3D2)pt, rect, img);
        var entityCollection = new VisitableNode2();
        entityCollection.AddChild(entity);
        entityCollection.SetCurrent(this.context.GetResolved());

        this.CurrentLayer.AddChild(entityCollection);
    }

    /// <summary>
    /// Discards the bound boxes, so the glyphs are added to the layer.
    /// </summary>
    public void AddText(ShapeState3 text, Pen2 textStyle, float boxWidth, float boxHeight)
    {
        this.AddText(text, textStyle, boxWidth, boxHeight, false);
    }

    public ZenviNor.Rectangle[] AddText(ShapeState3 text, Pen2 textStyle, float boxWidth, float boxHeight, bool returnBoundBoxes)
    {
        // Bit 0 of GetBackgroundColor chooses where the text starts. When it is set, text starts
        // at the context's offset, and that offset is moved past the text at the end. When it is
        // clear, text starts at the text's own location.
        bool zAxisNormalMode = (this.context.GetBackgroundColor() & 1) == 1;
        Offset2D insPt;
        if (zAxisNormalMode)
        {
            insPt = this.context.GetOffset().ToPointF();
        }
        else
        {
            insPt = (Offset2D)GeometryConverter3.ToInternal(text.GetLocation());
        }

        // The text handle may be null, in which case both extra-space counts stay 0. Otherwise
        // they come from GetBitDepth and GetChannelCount.
        var style = this.handles.GetText();

        int addSpaceBeforeText = 0;
        int addSpaceAfterText = 0;

        if (style != null)
        {
            addSpaceBeforeText = style.GetBitDepth();
            addSpaceAfterText = style.GetChannelCount();
        }

        var letterSpacing = this.GetTextStyle();

        // The text colour comes from GetStateIndex, which is the context's default palette.
        // rtlText repeats that colour when addSpaceBeforeText is positive and is transparent
        // otherwise.
        var baseTransformMatrix = new ArgbColor3(this.GetStateIndex());
        TextShape entities;
        var rtlText = addSpaceBeforeText > 0 ? baseTransformMatrix : ArgbColor3.Transparent;

        Offset2D currentInsPoint = insPt;

        // Per-character layout needs a non-empty spacing cache or a nonzero extraSpacing. It also
        // needs addSpaceAfterText of 0 and a GetBackgroundColor value of 25 or 0. Otherwise the
        // whole string becomes one TextShape and the loop stops after one pass.
        bool useLetterByLetter = (text.GetCache() != null && text.GetCache().Length != 0) ||
                                 (this.extraSpacing != 0);

        bool letterByLetter = useLetterByLetter &&
                              addSpaceAfterText == 0 &&
                              (this.context.GetBackgroundColor() == 25 || this.context.GetBackgroundColor() == 0);

        int currentIndex = 0;
        int attachmentPointOffset = 1;
        int spacing = 0;
        int currentTotalIndex = 0;
        ZenviNor.Rectangle[] result;

        // The result has one slot per character, but without letter-by-letter layout only slot 0
        // is filled.
        if (returnBoundBoxes)
            result = new ZenviNor.Rectangle[text.GetName().Length];
        else
            result = null;

        var tmpStr = text.GetName();

        for (var charIndex = 0; charIndex < tmpStr.Length; charIndex++)
        {
            char current = tmpStr[charIndex];

            // Every character but the last gets cache[currentIndex] plus extraSpacing, so the
            // cache needs at least length − 1 entries. The last character keeps the previous
            // value: cache [3,4,5], extraSpacing 1 and "abc" give 4, 5, 5.
            if (letterByLetter && (currentIndex < text.GetName().Length - 1))
            {
                spacing = 0;
                if (text.GetCache() != null && text.GetCache().Length != 0)
                {
                    spacing = text.GetCache()[currentIndex];
                }
                spacing += this.extraSpacing;
            }

            string substring = letterByLetter ? current.ToString() : text.GetName();

            var boundBox = letterSpacing.MeasureSize(substring);

            // The measured width is raised to at least the spacing; a width of 6 with spacing 8
            // becomes 8.
            boundBox.SetX(boundBox.GetX() < spacing ? spacing : boundBox.GetX());

            entities = new TextShape(letterSpacing, baseTransformMatrix, rtlText,
                (Vector3D2)currentInsPoint,
                substring, boundBox, (float)spacing);

            var pointArr = new Offset2D[1];
            // attachmentPointOffset is 1 on the first pass. After that it is a product of signs,
            // so it can mirror the X coordinate for later glyphs.
            currentInsPoint.SetX(currentInsPoint.GetX() * attachmentPointOffset);
            pointArr[0] = currentInsPoint;

            // ComputeGlyphTransform may flip the signs of pointArr[0], and the flipped point
            // becomes the glyph's position.
            entities.SetCurrent(this.ComputeGlyphTransform(pointArr, boundBox, entities.GetFont()));

            entities.SetPosition((Vector3D2)pointArr[0]);

            // In opaque mode a background label is added before the glyph, so it comes first among
            // the layer's children.
            if (this.context.GetForegroundMix() == ComponentFlags.Opaque)
            {
                var er_entitiesLayer = CreateRotatedLabel(entities, new ArgbColor3(this.context.GetColorRgb()));
                this.CurrentLayer.AddChild(er_entitiesLayer);
            }

            // Only when boxes are not requested is the glyph added to the layer and the text's
            // clip bounds updated. The first glyph sets x, y and width, later glyphs add their
            // width, and the height is always 0.
            if (!returnBoundBoxes)
            {
                this.CurrentLayer.AddChild(entities);
                if (currentIndex == 0)
                {
                    text.SetClipBounds(new ZenviNor.RectangleF(
                        (float)entities.GetPosition().GetX(),
                        (float)entities.GetPosition().GetY(),
                        entities.GetSize().GetX(),
                        0f
                        ));
                }
                else
                {
                    text.SetClipBounds(new ZenviNor.RectangleF(
                        text.GetClipBounds().X,
                        text.GetClipBounds().Y,
                        text.GetClipBounds().Width + entities.GetSize().GetX(),
                        0f
                    ));
                }
            }
            else
            {
                // When boxes are requested the glyph is only measured: its bounding box is rounded
                // to integers and stored, and nothing is added to the layer.
                result[currentTotalIndex++] = new ZenviNor.Rectangle(
                    (int)System.Math.Round((double)entities.GetBoundingBox().GetX()),
                    (int)System.Math.Round((double)entities.GetBoundingBox().GetY()),
                    (int)System.Math.Round((double)entities.GetBoundingBox().GetWidth()),
                    (int)System.Math.Round((double)entities.GetBoundingBox().GetHeight()));
            }

            // After the first glyph the factor becomes the sign of the insertion x times the sign
            // of the placed x. For x 50 placed at −50 it is −1, so later insertion x values are
            // negated. A zero falls back to the sign of ayny()[0] of the resolved transform.
            if (currentIndex == 0)
            {
                attachmentPointOffset = System.Math.Sign(currentInsPoint.GetX()) * System.Math.Sign(entities.GetPosition().GetX());
                if (attachmentPointOffset == 0)
                {
                    attachmentPointOffset = System.Math.Sign(this.context.GetResolved().ayny()[0]);
                }
            }

            // The next glyph starts at the placed x plus the advance width minus 0.5; position 100
            // with width 8 gives 107.5.
            currentInsPoint.SetX((float)(entities.GetPosition().GetX() + boundBox.GetX() - 0.5));

            if (!letterByLetter)
            {
                break;
            }
            currentIndex++;
        }

        // Only in offset mode is the end point written back as the context's offset.
        if (zAxisNormalMode)
            this.context.SetOffset(new Vector3D2((double)currentInsPoint.GetX(), (double)currentInsPoint.GetY()));

        return result;
    }

    public void CloseGroupFilled()
    {
        // Without a pending group or a brush this returns and leaves PendingGroup as it is, so it
        // remains pending for a later close call.
        var hatch = this.GetBrush();
        if (this.PendingGroup == null || hatch == null)
        {
            return;
        }

        // The open path is closed into the group first, so its points are transformed and included
        // before the brush and clip are set.
        this.ClosePendingPath(true);

        this.PendingGroup.__na2028729eeacc9e341b77e27(hatch);
        this.PendingGroup.SetClip(this.context.GetFilter());

        this.CommitPendingGroup();
    }

    public void CloseGroupStroked()
    {
        // Needs a pen; the last path is ended open, so it is stroked without a closing edge.
        var fill = this.GetPen();
        if (this.PendingGroup == null || fill == null)
        {
            return;
        }

        this.ClosePendingPath(false);

        this.PendingGroup.__n19e5a9addd6a0a6ef4851aa5(fill);

        this.CommitPendingGroup();
    }

    /// <summary>
    /// Unlike the other two close methods, this checks only the group, so a null pen or brush is
    /// passed on unchanged.
    /// </summary>
    public void CloseGroupBoth()
    {
        var fill = this.GetPen();
        var hatch = this.GetBrush();
        if (this.PendingGroup == null)
        {
            return;
        }

        this.ClosePendingPath(true);

        this.PendingGroup.__n19e5a9addd6a0a6ef4851aa5(fill);
        this.PendingGroup.__na2028729eeacc9e341b77e27(hatch);
        this.PendingGroup.SetClip(this.context.GetFilter());

        this.CommitPendingGroup();
    }

    public void SetExtraSpacing(int ee)
    {
        this.extraSpacing = ee;
    }

    /// <summary>
    /// Sets the context's current offset, the point AddFlaggedPath and offset-mode AddText start
    /// from.
    /// </summary>
    public void SetTranslation(IntPoint pt)
    {
        this.context.SetOffset(new Vector3D2((double)pt.GetX(), (double)pt.GetY()));
    }

    /// <summary>
    /// Drops the pending group and path without committing them.
    /// </summary>
    public void ResetCapture()
    {
        this.IsCapturing = false;
        this.PendingGroup = null;
        this.PendingPath = null;
    }

    /// <summary>
    /// Any earlier pending group is discarded and replaced by an empty one. PendingPath starts
    /// null, so the first capturing primitive creates it.
    /// </summary>
    public void BeginCapture()
    {
        this.IsCapturing = true;
        this.PendingGroup = new ShapeGroup();
        this.PendingPath = null;
    }

    /// <summary>
    /// Ends the last path open and leaves capture mode, but keeps PendingGroup so a CloseGroup*
    /// call can still commit it.
    /// </summary>
    public void FinishCapture()
    {
        this.ClosePendingPath(false);
        this.IsCapturing = false;
    }

    /// <summary>
    /// Closes the current path as a closed figure and stays in capture mode.
    /// </summary>
    public void FlushCapture()
    {
        this.ClosePendingPath(true);
    }

    /// <summary>
    /// The layer is split first, so what the applier changes starts in a fresh layer. The bounds
    /// polygon is built under the resolved transform and passed with Brushes.Exclude.
    /// </summary>
    public void DrawFilledShape(IntRectangle bounds)
    {
        this.SplitLayer();

        var resultGraphicsContext = RectangleConversion.ToPolygonFromBounds(bounds, this.context.GetResolved());
        PropertyApplier.ApplyColorValue(this.context, Brushes.Exclude, resultGraphicsContext);
    }

    /// <summary>
    /// Identical to DrawFilledShape except that it passes Brushes.Intersect.
    /// </summary>
    public void DrawStrokedShape(IntRectangle bounds)
    {
        this.SplitLayer();

        var entitySeg = RectangleConversion.ToPolygonFromBounds(bounds, this.context.GetResolved());
        PropertyApplier.ApplyColorValue(this.context, Brushes.Intersect, entitySeg);
    }

    /// <summary>
    /// Does nothing when the context has no pen. Otherwise the pen is moved by oldIndex times
    /// ayou() and newIndex times ayox() of the resolved transform and stored back; oldIndex 5 with
    /// ayou() 2 gives 10.
    /// </summary>
    public void ShiftTransform(int oldIndex, int newIndex)
    {
        var extPen = this.context.GetPen();
        if (extPen != null)
        {
            this.SplitLayer();

            var transform = this.context.GetResolved();
            var minLineWidth = (float)(oldIndex * transform.ayou());
            var maxLineWidth = (float)(newIndex * transform.ayox());

            extPen.Translate(minLineWidth, maxLineWidth);

            this.context.SetPen(extPen);
        }
    }

    /// <summary>
    /// Splits the layer, builds regions from path under the resolved transform, and hands them to
    /// ApplyStrokeValue with the cap style mapped from type.
    /// </summary>
    public void ApplyClip(ClipHandle type, LayoutWriter path)
    {
        this.SplitLayer();
        var bi = RegionFactory.CreateRegionSet(path, this.context.GetResolved());

        PropertyApplier.ApplyStrokeValue(this.context, NativeEnumMapper.ToCapStyle(type), bi);
    }

    /// <summary>
    /// The pending group is closed and detached rather than committed, so its shapes are used for
    /// the applied value and are never added to a layer.
    /// </summary>
    public void ApplyPendingClip(ClipHandle type)
    {
        if (this.PendingGroup == null)
        {
            return;
        }

        this.ClosePendingPath(true);

        var entities = this.PendingGroup;
        this.PendingGroup = null;

        this.SplitLayer();

        PropertyApplier.ApplyPaintValue(this.context, NativeEnumMapper.ToCapStyle(type), entities);
    }

    /// <summary>
    /// After this, ShiftTransform does nothing until a pen is set again.
    /// </summary>
    public void ClearTransform()
    {
        this.context.SetPen(null);
    }

    // save the current 'state' of api
    public void PushState()
    {
        // The current context goes on the stack and work continues on the object Clone returns.
        // The new layer is nested inside the current one, so popping returns to its parent.
        this.contextStack.Push(this.context);
        this.context = this.context.Clone();
        this.handles.SaveState();
        this.layerStack.Push(this.CurrentLayer);
        var newEntitiesCollection = new VisitableNode2();
        this.CurrentLayer.AddChild(newEntitiesCollection);

        this.CurrentLayer = newEntitiesCollection;
    }

    // restore the previously saved api state
    public void PopState(int levelsToRestore)
    {
        // levelsToRestore must be negative and counts levels to restore: −2 pops twice. Zero or a
        // positive value throws, and popping more levels than were pushed makes Stack.Pop throw
        // InvalidOperationException.
        if (levelsToRestore >= 0)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923685354));
        }

        // The brush is applied only to the innermost layer before it is left.
        this.ApplyLayerBrush();

        do
        {
            this.CurrentLayer = this.layerStack.Pop();
            this.context = this.contextStack.Pop();
            this.handles.RestoreState();
            levelsToRestore++;
        } while (levelsToRestore < 0);
    }

    /// <summary>
    /// Creates an uncompressed RGBA TIFF image sized to rect's width and height; its position is
    /// ignored.
    /// </summary>
    public RasterCanvas CreateBitmapBuffer(ZenviNor.Rectangle rect)
    {
        return new TiffImage(new TiffRasterImage(new TiffImageOptions(ZenviNor.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffNoCompressionRgba), rect.Width, rect.Height));
    }

    public void AddLayer(VisitableNode2 item)
    {
        this.CurrentLayer.AddChild(item);
    }

    /// <summary>
    /// Applies the pending layer brush first, so the last layer gets its brush before the tree is
    /// handed out.
    /// </summary>
    public VisitableNode2 GetRootLayer()
    {
        this.ApplyLayerBrush();
        return this.RootLayer;
    }

    // add entity to database
    private void AddToCurrentLayer(ShapeGroup item)
    {
        // Each group committed through the helpers below carries the transform that was resolved
        // at commit time.
        item.SetCurrent(this.context.GetResolved());
        this.CurrentLayer.AddChild(item);
    }

    // add entity to database
    private void CommitFillGroup(ShapeGroup item)
    {
        // Pen only, with no brush.
        item.__n19e5a9addd6a0a6ef4851aa5(this.GetPen());

        this.AddToCurrentLayer(item);
    }

    // add entity to database with hatch
    private void AddFilledAndStroked(ShapeGroup item)
    {
        // Plain pen plus brush; the PathGeometry3 overload further down uses the bevel pen
        // instead.
        item.__n19e5a9addd6a0a6ef4851aa5(this.GetPen());
        item.__na2028729eeacc9e341b77e27(this.GetBrush());

        this.AddToCurrentLayer(item);
    }

    // add entity to database with hatch
    private void AddClippedFilled(ShapeGroup item)
    {
        // Pen, brush and the context's clip filter, all set on the group.
        item.__n19e5a9addd6a0a6ef4851aa5(this.GetPen());
        item.__na2028729eeacc9e341b77e27(this.GetBrush());
        item.SetClip(this.context.GetFilter());

        this.AddToCurrentLayer(item);
    }

    protected void CommitFillGroup(PathGeometry3 geometryItem)
    {
        var item = new ShapeGroup();
        item.__n19e5a9addd6a0a6ef4851aa5(this.GetPen());
        item.AddChild(geometryItem);
        this.AddToCurrentLayer(item);
    }

    private void AddFilledOnly(PathGeometry3 geometryItem)
    {
        var item = new ShapeGroup();
        item.__na2028729eeacc9e341b77e27(this.GetBrush());
        item.AddChild(geometryItem);

        this.AddToCurrentLayer(item);
    }

    /// <summary>
    /// The only helper that uses GetBevelPen.
    /// </summary>
    private void AddFilledAndStroked(PathGeometry3 geometryItem)
    {
        var item = new ShapeGroup();
        item.__n19e5a9addd6a0a6ef4851aa5(this.GetBevelPen());
        item.__na2028729eeacc9e341b77e27(this.GetBrush());
        item.AddChild(geometryItem);
        this.AddToCurrentLayer(item);
    }

    private void AddClippedFilled(PathGeometry3 geometryItem)
    {
        var item = new ShapeGroup();
        item.__n19e5a9addd6a0a6ef4851aa5(this.GetPen());
        item.__na2028729eeacc9e341b77e27(this.GetBrush());
        item.SetClip(this.context.GetFilter());

        item.AddChild(geometryItem);

        this.AddToCurrentLayer(item);
    }

    private void AddRasterEntity(ZenviNor.Rectangle destRectangle, RasterCanvas rasterImage)
    {
        // The image is encoded into a byte array at once, so the entity keeps no reference to the
        // RasterCanvas and the caller may dispose it.
        byte[] memstreamImage = ImageStreamHelper.RenderToStream(rasterImage).ToArray();

        var entity = new BitmapTexture(new Vector3D2((double)destRectangle.X, (double)destRectangle.Y), new FloatPoint((float)destRectangle.Width, (float)destRectangle.Height), memstreamImage);

        var entities = new ShapeGroup();
        entities.SetCurrent(this.context.GetResolved());
        entities.AddChild(entity);

        this.CurrentLayer.AddChild(entities);
    }

    protected void EnsurePendingPath()
    {
        if (this.PendingPath == null)
        {
            this.PendingPath = new PathGeometry3();
        }
    }

    /// <summary>
    /// hasSolidFill only sets the closed flag. The path's points are transformed by the resolved
    /// transform unless aynx returns true. PendingGroup must be non-null whenever a path is
    /// pending.
    /// </summary>
    private void ClosePendingPath(bool hasSolidFill)
    {
        if (this.PendingPath == null)
        {
            return;
        }

        this.PendingPath.SetClosed(hasSolidFill);
        var ocstranstogcs = this.context.GetResolved();
        if (!ocstranstogcs.aynx())
        {
            this.PendingPath.Transform(ocstranstogcs);
        }

        this.PendingGroup.AddChild(this.PendingPath);
        this.PendingPath = null;
    }

    /// <summary>
    /// Same as ClosePendingPath, but the path is wrapped in its own group that carries the clip
    /// filter current at close time.
    /// </summary>
    private void ClosePendingPathWithClip(bool hasSolidFill)
    {
        if (this.PendingPath == null)
        {
            return;
        }

        this.PendingPath.SetClosed(hasSolidFill);
        if (!this.context.GetResolved().aynx())
        {
            this.PendingPath.Transform(this.context.GetResolved());
        }

        var fill = new ShapeGroup();
        fill.SetClip(this.context.GetFilter());
        fill.AddChild(this.PendingPath);

        this.PendingGroup.AddChild(fill);
        this.PendingPath = null;
    }

    /// <summary>
    /// Geometry was already transformed when each path closed. Here the group gets no SetCurrent;
    /// instead the object from __n09ddfa621a3ff899c84a3726 and the paint are adjusted with the
    /// resolved transform. PendingGroup must be non-null.
    /// </summary>
    protected void CommitPendingGroup()
    {
        if (this.PendingGroup.__n09ddfa621a3ff899c84a3726() != null)
        {
            ShapeFactory2.ApplyScale(this.PendingGroup.__n09ddfa621a3ff899c84a3726(), this.context.GetResolved());
        }

        if (this.PendingGroup.GetPaint() != null)
        {
            FillFactory2.ApplyTransform(this.PendingGroup.GetPaint(), this.context.GetResolved());
        }

        this.CurrentLayer.AddChild(this.PendingGroup);
        this.PendingGroup = null;
    }

    /// <summary>
    /// Each context change ends the open pending path without closing it, so later points start a
    /// new path.
    /// </summary>
    private void OnContextChanged()
    {
        this.ClosePendingPath(false);
    }

    private void SplitLayer()
    {
        // The old layer gets its brush before a new sibling becomes current.
        this.ApplyLayerBrush();
        this.StartNewLayer();
    }

    // adds current brush to the layer if needed
    private void ApplyLayerBrush()
    {
        // Skips when the layer already holds a non-empty nested entity, or when the context has
        // neither pen nor brush set. Otherwise the context's brush becomes the nested entity.
        if (this.CurrentLayer.__n85d7affde94dbc39d11de3a6() != null &&
            this.CurrentLayer.__n85d7affde94dbc39d11de3a6().ChildCount() != 0)
        {
            return;
        }

        if (this.context.IsPenUnset() && this.context.IsBrushUnset())
        {
            return;
        }

        this.CurrentLayer.SetNestedEntity(this.context.GetBrush());
    }

    /// <summary>
    /// The new layer is a sibling of the current one: it takes the same transform and is added to
    /// the same parent. This fails if the current layer has no parent.
    /// </summary>
    private void StartNewLayer()
    {
        var items = new VisitableNode2();
        items.SetCurrent(this.CurrentLayer.GetCurrent());
        ((ContainerElement)this.CurrentLayer.GetParent()).AddChild(items);

        // Earlier entities stay in the old layer; everything recorded from now on goes into the
        // sibling.
        this.CurrentLayer = items;
    }

    protected Transform2 ComputeGlyphTransform(Offset2D[] cPt, FloatPoint dim, TextFont2 textProps)
    {
        var oldMatrix = this.context.GetResolved();

        // ayog is prepended with the negated horizontal offset and the vertical offset signed like
        // ayox(). It runs before ayny() is read, so both offsets are included in scaleFactors.
        oldMatrix.ayog(
              (double)(-this.GetHorizontalAlignOffset(dim)),
              (double)(System.Math.Sign(oldMatrix.ayox()) * this.GetVerticalAlignOffset(textProps)),
              MatrixOrder.Prepend
            );

        double[] scaleFactors = oldMatrix.ayny();

        // Signs of elements 0, 3, 4 and 5. Element 4's sign is kept only when element 0 is
        // negative, and element 5's only when element 3 is negative; otherwise they become 1. For
        // [2,0,0,−2,30,40] the signs are 1, −1, 1, 1.
        double[] signs = new double[] {
            System.Math.Sign(scaleFactors[0]),
            System.Math.Sign(scaleFactors[3]),
            System.Math.Sign(scaleFactors[4]),
            System.Math.Sign(scaleFactors[5]),
        };

        signs[2] = signs[0] < 0d ? signs[2] : 1d;
        signs[3] = signs[1] < 0d ? signs[3] : 1d;

        // The point and the matrix are flipped by the same signs. With the example above, (5,7)
        // becomes (5,−7) and the matrix becomes (2,0,0,2,30,40).
        cPt[0] = new Offset2D((float)(signs[0] * cPt[0].GetX()), (float)(signs[1] * cPt[0].GetY()));
        oldMatrix = new Transform2(signs[0] * scaleFactors[0], scaleFactors[1], scaleFactors[2],
            signs[1] * scaleFactors[3], signs[2] * scaleFactors[4], signs[3] * scaleFactors[5]);
        // ayoj gets minus the text handle's height times the sign of y over ten, about (x, y minus
        // the vertical offset); a text handle is required here.
        oldMatrix.ayoj(
            (double)(-this.handles.GetText().GetHeight() * System.Math.Sign(cPt[0].GetY()) / 10f),
            new Vector3D2((double)cPt[0].GetX(), (double)(cPt[0].GetY() - this.GetVerticalAlignOffset(textProps))),
            MatrixOrder.Prepend);

        return oldMatrix;
    }

    /// <summary>
    /// Looks at bits 1–2 of GetBackgroundColor: 2 gives the full width, 6 gives half of it, and
    /// anything else gives 0. A width of 40 with both bits set gives 20.
    /// </summary>
    private float GetHorizontalAlignOffset(FloatPoint textSize)
    {
        int num = 6 & this.context.GetBackgroundColor();
        if (num != 2)
        {
            if (num != 6)
            {
                return 0f;
            }
            return textSize.GetX() / 2f;
        }
        else
        {
            return textSize.GetX();
        }
    }

    /// <summary>
    /// Looks at bits 3–4: 0 gives the font ascent, 8 gives minus the descent, and 16 or 24 give 0.
    /// </summary>
    private float GetVerticalAlignOffset(TextFont2 textProps)
    {
        int num = 24 & this.context.GetBackgroundColor();
        if (num != 0)
        {
            if (num != 8)
            {
                return 0f;
            }
            return -textProps.GetDescent();
        }
        else
        {
            return textProps.GetAscent();
        }
    }

    /// <summary>
    /// Built from the fill handle and the context colour; the result may be null, which GetBevelPen
    /// checks for.
    /// </summary>
    protected PenSettings GetPen()
    {
        return ShapeFactory2.ToShape(this.handles.GetFill(), this.context.GetColorRgb());
    }

    /// <summary>
    /// A fresh pen whose custom end cap is set to Bevel; null passes through unchanged.
    /// </summary>
    protected PenSettings GetBevelPen()
    {
        PenSettings item = ShapeFactory2.ToShape(this.handles.GetFill(), this.context.GetColorRgb());

        if (item != null)
        {
            item.SetCustomEndCap(LineJoinStyle.Bevel);
        }

        return item;
    }

    /// <summary>
    /// The stroke handle chooses the brush. A RenderContext3 gives a fill from the colour and
    /// palette, and an OwnerLinkPair gives a tile fill from cqga of the resolved transform.
    /// Anything else, or no handle, gives null.
    /// </summary>
    protected Brush3 GetBrush()
    {
        object fillVector = this.handles.GetStroke();
        if (fillVector == null)
            return null;

        RenderContext3 vHatch = fillVector as RenderContext3;
        if (vHatch != null)
            return FillFactory2.CreateFill(vHatch, this.context.GetColorRgb(), this.context.GetDefaultPalette());

        OwnerLinkPair rectHatch = fillVector as OwnerLinkPair;
        if (rectHatch != null)
            return FillFactory2.CreateTileFill(rectHatch, TransformBuilder.cqga(this.context.GetResolved()));

        return null;
    }

    protected Brush3 GetBrushAt(int sIWRatio)
    {
        // The handle at index sIWRatio must be a RenderContext3 or null, because the cast throws
        // on any other type.
        RenderContext3 fill = (RenderContext3)(object)this.handles.GetObject(sIWRatio);
        return FillFactory2.CreateFill(fill, this.context.GetColorRgb(), this.context.GetDefaultPalette());
    }

    protected TextFont2 GetTextStyle()
    {
        return FontExtensions.ToFont(this.handles.GetText());
    }

    /// <summary>
    /// Returns the context's default palette, which AddText uses as its text colour.
    /// </summary>
    protected int GetStateIndex()
    {
        return this.context.GetDefaultPalette();
    }
}
