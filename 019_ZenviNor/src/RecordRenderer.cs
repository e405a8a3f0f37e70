/*
 * Plays a sequence of metafile records onto a DrawingCanvas, one record at a time and in order.
 * Each record is dispatched on its GetSource() key and cast to its concrete record type. Its
 * fields then go to canvas drawing calls, to the draw-state object table, to render-context
 * settings, or to host settings that hold the current position and world transform. State carries
 * from record to record. recordIndex counts every record. isPlayingEmbedded filters records while
 * an EmfPlus container from a GdiComment is being played into pageDrawer. The last text bounds let
 * a following ExtTextOutW run be pulled left next to the previous run.
 */
using System;

internal sealed class RecordRenderer
{
    private readonly TaggedBlock block;

    private readonly DrawingCanvas canvas;

    private readonly PageDrawer pageDrawer;

    /// <summary>
    /// Playback filter. In EmfPlusOnly mode, only GdiComment records reach the dispatch; every
    /// other record is dropped right after recordIndex is advanced.
    /// </summary>
    private readonly ChunkHeader3 mode;

    /// <summary>
    /// Minimum horizontal distance (strictly greater than 100) between the end of the previous text
    /// run and the start of the next before the next run is considered for realignment.
    /// </summary>
    private readonly int minTextGap = 100;

    /// <summary>
    /// Exclusive lower limit for the gap between consecutive text record bounds. It is readonly
    /// with no initializer and the constructor does not set it, so it stays 0.
    /// </summary>
    private readonly int minBoundsGap;

    /// <summary>
    /// Exclusive upper limit for the same bounds gap, so only gaps of 1 to 9 units trigger
    /// realignment.
    /// </summary>
    private readonly int maxBoundsGap = 10;

    /// <summary>
    /// Its dvnk() value is compared with eyx.specificConverter and eyx.wmf to decide whether
    /// embedded EmfPlus content is played and whether records are filtered during playback.
    /// </summary>
    private IViewState viewState;

    private bool stateSaved;

    /// <summary>
    /// True from the moment an EmfPlus GdiComment starts playing until the player reports that it
    /// is finished or has an open path. While true, records that are not ContainerObject are
    /// skipped unless dvnk() is specificConverter or wmf.
    /// </summary>
    private bool isPlayingEmbedded;

    /// <summary>
    /// Whether the record handled just before this one was an ExtTextOutW. It is only updated when
    /// a record reaches the end of Render, so records dropped by the early returns leave it
    /// unchanged.
    /// </summary>
    private bool lastWasText;

    /// <summary>
    /// Starts at -1 so the first record rendered gets index 0. It is incremented before any
    /// filtering, so skipped records are counted too. The value is handed to EmfRecordPlayer as the
    /// position of the container record.
    /// </summary>
    private int recordIndex = -1;

    /// <summary>
    /// Clip bounds of the last ExtTextOutW run after drawing. Its X + Width is the right edge that
    /// the next run's location is compared against.
    /// </summary>
    private ZenviNor.RectangleF lastTextBounds;

    /// <summary>
    /// Record bounds of the last ExtTextOutW, used to measure the gap to the next record's bounds
    /// independently of the text-run location.
    /// </summary>
    private ZenviNor.Rectangle lastTextRectangle;

    /// <summary>
    /// Passed as the third argument to DrawPathPoints for PolyDraw and PolyDraw16 records. It is
    /// set only from outside through SetPolyDrawFlag.
    /// </summary>
    private bool polyDrawFlag;

    public RecordRenderer(TaggedBlock block, DrawingCanvas canvas, ChunkHeader3 mode, IViewState viewState, IContentSource contentSource)
    {
        this.block = block;
        this.canvas = canvas;
        // The PageDrawer shares this canvas and receives the content source. Embedded EmfPlus
        // playback draws into its root group, which is later detached and appended to the canvas.
        pageDrawer = new PageDrawer(canvas, contentSource);
        this.mode = mode;
        this.viewState = viewState;
    }

    public bool GetPolyDrawFlag()
    {
        return polyDrawFlag;
    }

    public void SetPolyDrawFlag(bool value)
    {
        polyDrawFlag = value;
    }

    /// <summary>
    /// Renders the records in enumeration order. Order matters because the current position, the
    /// object table, the text alignment state and the embedded-playback flag all carry forward from
    /// one record to the next.
    /// </summary>
    public void Render(ItemCollection7 records)
    {
        foreach (ImageWrapper2 item in records)
        {
            Render(item);
        }
    }

    /// <summary>
    /// Handles one record by its source key. Keys without a case fall through the switch doing
    /// nothing except updating lastWasText.
    /// </summary>
    public void Render(ImageWrapper2 record)
    {
        // Advanced before either filter below, so EmfRecordPlayer sees the record's absolute
        // position in the stream.
        recordIndex++;
        if (mode == ChunkHeader3.EmfPlusOnly && record.GetSource() != HandlerKey.GdiComment)
        {
            return;
        }
        // While an embedded container is still playing, ordinary GDI records are dropped so they
        // do not draw over the EmfPlus output. Another ContainerObject still passes, as does any
        // record when dvnk() is specificConverter or wmf.
        if (isPlayingEmbedded && !(record is ContainerObject) && viewState.dvnk() != eyx.specificConverter && viewState.dvnk() != eyx.wmf)
        {
            return;
        }
        // Captured before dispatch and stored into lastWasText after the switch. Only ExtTextOutW
        // counts as text for the realignment logic; ExtTextOutA and the PolyTextOut records do
        // not.
        bool isTextOut = record.GetSource() == HandlerKey.ExtTextOutW;
        switch (record.GetSource())
        {
            case HandlerKey.AlphaBlend:
                {
                    ShapeSettings2 shapeSettings = (ShapeSettings2)(object)record;
                    // Only the None and Solid text styles are blitted; records with any other
                    // style are ignored.
                    if (shapeSettings.GetTextStyle() != Brush2.None && shapeSettings.GetTextStyle() != Brush2.Solid)
                    {
                        break;
                    }
                    // The record's start/end values form the source rectangle. Its weight,
                    // opacity, flags and rotation values form the destination rectangle passed to
                    // RenderBitmapRegion.
                    ZenviNor.Rectangle sourceRectangle = new ZenviNor.Rectangle(shapeSettings.GetStartX(), shapeSettings.GetStartY(), shapeSettings.GetEndX(), shapeSettings.GetEndY());
                    ZenviNor.Rectangle destRectangle = new ZenviNor.Rectangle(shapeSettings.GetWeight(), shapeSettings.GetOpacity(), shapeSettings.GetFlags(), shapeSettings.GetRotation());
                    canvas.RenderBitmapRegion(shapeSettings.GetTransform(), sourceRectangle, destRectangle, shapeSettings.GetPenStyle(), shapeSettings.GetFillStyle(), shapeSettings.GetPriority());
                    break;
                }
            case HandlerKey.BitBlt:
                {
                    ViewportState3 viewportState = (ViewportState3)(object)record;
                    canvas.ExecuteDrawCommand(viewportState.GetRoute(), viewportState.GetLevel1(), viewportState.GetLevel2(), viewportState.GetLevel3(), viewportState.GetLevel4(), viewportState.GetProvider(), viewportState.GetLevel5(), viewportState.GetLevel6(), viewportState.GetHandler(), viewportState.GetLevel7(), viewportState.GetScope());
                    break;
                }
            case HandlerKey.StretchBlt:
                {
                    ViewState4 imageView = (ViewState4)(object)record;
                    // A record with no brush draws nothing. Otherwise origin and content size are
                    // converted to internal geometry and drawn with the record's canvas value.
                    if (imageView.GetBrush() != null)
                    {
                        canvas.DrawImage(imageView.GetBrush(), GeometryConverter3.ToInternal(new ZenviNor.PointF(imageView.GetOriginX(), imageView.GetOriginY())), GeometryConverter3.ToInternal(new ZenviNor.SizeF(imageView.GetContentWidth(), imageView.GetContentHeight())), imageView.GetCanvas());
                    }
                    break;
                }
            case HandlerKey.StretchDIBits:
                {
                    RenderSettings renderSettings = (RenderSettings)(object)record;
                    // Height, Quality, Threshold and Offset make the integer source rectangle.
                    // Depth/Width are the destination point and Flags/Index the destination size.
                    canvas.DrawImageInteractive(renderSettings.Source(), new IntRectangle(renderSettings.Height(), renderSettings.Quality(), renderSettings.Threshold(), renderSettings.Offset()), GeometryConverter3.ToInternal(new ZenviNor.PointF(renderSettings.Depth(), renderSettings.Width())), GeometryConverter3.ToInternal(new ZenviNor.SizeF(renderSettings.Flags(), renderSettings.Index())), renderSettings.Layer());
                    break;
                }
            case HandlerKey.ExcludeClipRect:
                {
                    BoundsHolder4 boundsHolder = (BoundsHolder4)(object)record;
                    canvas.DrawRectangleFrame(boundsHolder.GetBounds());
                    break;
                }
            case HandlerKey.ExtSelectClipRgn:
                {
                    ResourceHolder6 resourceHolder = (ResourceHolder6)(object)record;
                    canvas.DrawWithFallback(resourceHolder.GetOwner(), resourceHolder.GetSource());
                    break;
                }
            case HandlerKey.IntersectClipRect:
                {
                    BoundsHolder3 boundsHolder = (BoundsHolder3)(object)record;
                    canvas.DrawRectangleSafe(boundsHolder.GetBounds());
                    break;
                }
            case HandlerKey.OffsetClipRgn:
                {
                    AnchorHolder anchorHolder = (AnchorHolder)(object)record;
                    // The anchor's X and Y shift the canvas's current transform by that offset.
                    canvas.OffsetCurrentTransform(anchorHolder.GetAnchor().X, anchorHolder.GetAnchor().Y);
                    break;
                }
            case HandlerKey.SelectClipPath:
                {
                    OwnerHolder2 ownerHolder = (OwnerHolder2)(object)record;
                    canvas.FlushPendingPath(ownerHolder.GetTarget());
                    break;
                }
            case HandlerKey.SetMetaRgn:
                canvas.ClearClip();
                break;
            case HandlerKey.GdiComment:
                {
                    DepthNode depthNode = (DepthNode)(object)record;
                    // Only EmfPlus containers are played, and not when dvnk() is
                    // specificConverter; other comment records are ignored.
                    if (depthNode.CreateState() != DepthNode.ContainerKind.EmfPlus || viewState.dvnk() == eyx.specificConverter)
                    {
                        break;
                    }
                    // Set before the data check, so a container with null or empty data still
                    // leaves the flag set. Later non-container records are then filtered as well.
                    isPlayingEmbedded = true;
                    ContainerObject container = (ContainerObject)(object)depthNode;
                    if (container.djwh() == null || container.djwh().Length == 0)
                    {
                        break;
                    }
                    // A root group must exist on pageDrawer before the player draws into it. The
                    // group is only detached once playback finishes or leaves an open path.
                    pageDrawer.EnsureRootGroup();
                    EmfRecordPlayer player = new EmfRecordPlayer(container.djwh(), recordIndex, pageDrawer);
                    try
                    {
                        player.Play();
                    }
                    catch
                    {
                        isPlayingEmbedded = false;
                        stateSaved = false;
                    }
                    stateSaved = player.IsStateSaved();
                    // When the player is neither finished nor holding an open path, the root group
                    // stays on pageDrawer. Playback continues with the next container record, and
                    // the embedded flag stays set unless the catch cleared it.
                    if (!player.IsPathOpen() && !player.IsFinished())
                    {
                        break;
                    }
                    isPlayingEmbedded = false;
                    VisitableNode2 rootGroup = pageDrawer.DetachRootGroup();
                    // An empty root group is dropped instead of being appended to the canvas.
                    if (rootGroup.ChildCount() > 0)
                    {
                        canvas.AppendContainer(rootGroup);
                    }
                    break;
                }
            case HandlerKey.Eof:
                {
                    BinaryRecord5 eofRecord = (BinaryRecord5)(object)record;
                    // At end of file, a fresh drawing state carrying the record's palette becomes
                    // the render context's state.
                    DrawingState6 drawingState = new DrawingState6();
                    drawingState.SetPalette(eofRecord.bvcd());
                    canvas.GetRenderContext().SetState(drawingState);
                    // Flushes any root group still held by pageDrawer, such as after an unfinished
                    // embedded playback. It may be null here when the group was already detached,
                    // hence the extra check.
                    VisitableNode2 rootGroup2 = pageDrawer.DetachRootGroup();
                    if (rootGroup2 != null && rootGroup2.ChildCount() > 0)
                    {
                        canvas.AppendContainer(rootGroup2);
                    }
                    break;
                }
            case HandlerKey.AngleArc:
                {
                    DrawingStyle drawingStyle = (DrawingStyle)(object)record;
                    // The record's index value is the radius and its position the centre. The
                    // local names width and height actually hold the left and top of the bounding
                    // square. Example: centre (50, 40), radius 10 gives rectangle (40, 30, 20,
                    // 20).
                    int radius = drawingStyle.GetIndex();
                    int width = drawingStyle.GetPosition().X - radius;
                    int height = drawingStyle.GetPosition().Y - radius;
                    ZenviNor.Rectangle destRect = new ZenviNor.Rectangle(width, height, radius * 2, radius * 2);
                    canvas.AddArc(destRect, drawingStyle.GetOpacity(), drawingStyle.GetScale());
                    break;
                }
            case HandlerKey.Arc:
                {
                    BoundsInfo boundsInfo = (BoundsInfo)(object)record;
                    canvas.AddArcBetweenPoints(boundsInfo.GetBounds(), boundsInfo.GetAnchor(), boundsInfo.GetOffset());
                    break;
                }
            case HandlerKey.ArcTo:
                {
                    LayoutBox2 layoutBox = (LayoutBox2)(object)record;
                    ZenviNor.Point point = layoutBox.GetOrigin();
                    // Draws the arc ending at the origin point, then makes that point the current
                    // position so later LineTo and ...To records continue from it. Arc, Chord and
                    // Pie leave the current position unchanged.
                    canvas.AddArcBetweenPoints(layoutBox.GetBounds(), layoutBox.GetAnchor(), point);
                    canvas.GetHostSettings().SetOffset(point);
                    break;
                }
            case HandlerKey.Chord:
                {
                    ViewBounds2 viewBounds = (ViewBounds2)(object)record;
                    canvas.AddClosedArcBetweenPoints(viewBounds.GetBounds(), viewBounds.GetOrigin(), viewBounds.GetAnchor());
                    break;
                }
            case HandlerKey.Ellipse:
                {
                    BoundsHolder6 boundsHolder = (BoundsHolder6)(object)record;
                    canvas.AddEllipse(boundsHolder.GetBounds());
                    break;
                }
            case HandlerKey.ExtTextOutA:
                {
                    RenderState2 renderState = (RenderState2)(object)record;
                    ShapeState3 textRun2 = renderState.GetTransform();
                    canvas.DrawTextRunsAt(textRun2, renderState.GetPen(), renderState.GetScale(), renderState.GetAngle());
                    break;
                }
            case HandlerKey.ExtTextOutW:
                {
                    FrameSettings frameSettings = (FrameSettings)(object)record;
                    ShapeState3 textRun = frameSettings.GetMaterial();
                    // Realignment applies only when the previous record was also ExtTextOutW, the
                    // Y positions match within 0.01, and the new run starts more than minTextGap
                    // past the previous run's right edge.
                    if (lastWasText && Math.Abs(textRun.GetLocation().Y - lastTextBounds.Y) <= 0.01 && (float)(textRun.GetLocation().X - lastTextBounds.X - lastTextBounds.Width) > minTextGap)
                    {
                        // Gap between this record's bounds and the previous record's bounds,
                        // measured from the previous right edge. Example: previous rectangle X 0,
                        // width 300, new bounds X 305 gives a gap of 5, inside the (0, 10) window.
                        int boundsGap = frameSettings.GetBounds().X - lastTextRectangle.X - lastTextRectangle.Width;
                        if (boundsGap > minBoundsGap && boundsGap < maxBoundsGap)
                        {
                            // Moves the run to 5 units past the previous run's right edge, keeping
                            // its Y. Example: previous bounds X 10, width 50, new location X 200:
                            // the text gap is 140 > 100, so with a bounds gap of 5 the new X
                            // becomes (int)(60 + 5) = 65.
                            textRun.SetLocation(new ZenviNor.Point((int)(lastTextBounds.X + lastTextBounds.Width + 5f), textRun.GetLocation().Y));
                        }
                    }
                    canvas.DrawTextRunsAt(textRun, frameSettings.GetPivot(), frameSettings.GetScaleX(), frameSettings.GetScaleY());
                    // Stored after drawing, so the next run is compared with where this run
                    // actually ended.
                    lastTextBounds = textRun.GetClipBounds();
                    lastTextRectangle = frameSettings.GetBounds();
                    break;
                }
            case HandlerKey.FillPath:
                canvas.CommitStyle();
                break;
            case HandlerKey.FillRgn:
                {
                    RegionState regionState = (RegionState)(object)record;
                    canvas.DrawRegionOutline(regionState.GetStyle(), regionState.GetLimit());
                    break;
                }
            case HandlerKey.FrameRgn:
                {
                    LayoutInfo3 layoutInfo = (LayoutInfo3)(object)record;
                    canvas.DrawRectanglesWithShadow(layoutInfo.GetStride(), layoutInfo.GetOffset(), layoutInfo.GetParent(), layoutInfo.GetCount());
                    break;
                }
            case HandlerKey.LineTo:
                {
                    AnchorState anchorState = (AnchorState)(object)record;
                    // Draws from the current position to the anchor, then moves the current
                    // position there.
                    Vector3D2 currentPosition = canvas.GetHostSettings().GetOffset();
                    ZenviNor.Point point2 = anchorState.GetAnchor();
                    canvas.AddLine(currentPosition, point2);
                    canvas.GetHostSettings().SetOffset(point2);
                    break;
                }
            case HandlerKey.PaintRgn:
                {
                    TileState tileState = (TileState)(object)record;
                    canvas.FillRegion(tileState.GetSource());
                    break;
                }
            case HandlerKey.Pie:
                {
                    BoundsState3 boundsState = (BoundsState3)(object)record;
                    canvas.AddPieBetweenPoints(boundsState.GetBounds(), boundsState.GetAnchorPoint(), boundsState.GetSecondaryPoint());
                    break;
                }
            case HandlerKey.PolyBezier:
                {
                    ZenviNor.PointF[] points5 = PointConverter2.ToPointF(((Outline)(object)record).Points());
                    canvas.AddPolyline(points5);
                    break;
                }
            case HandlerKey.PolyBezier16:
                {
                    ZenviNor.PointF[] points5 = PointConverter2.ToPointF(((BoundsShape)(object)record).GetPoints());
                    canvas.AddPolyline(points5);
                    break;
                }
            case HandlerKey.PolyBezierTo:
                {
                    // The point list is converted relative to the current position. The last
                    // converted point becomes the new current position, so a chain of ...To
                    // records stays connected. The PolyBezierTo16, PolylineTo and PolylineTo16
                    // cases follow the same pattern.
                    ZenviNor.PointF[] array = PointConverter3.ConvertPoints(((PolygonRegion2)(object)record).GetPoints(), new ZenviNor.PointF((float)canvas.GetHostSettings().GetOffset().GetX(), (float)canvas.GetHostSettings().GetOffset().GetY()));
                    canvas.AddPolyline(array);
                    canvas.GetHostSettings().SetOffset(array[array.Length - 1]);
                    break;
                }
            case HandlerKey.PolyBezierTo16:
                {
                    ZenviNor.PointF[] array = PointConverter3.ConvertPoints(((RegionBounds)(object)record).GetPoints(), new ZenviNor.PointF((float)canvas.GetHostSettings().GetOffset().GetX(), (float)canvas.GetHostSettings().GetOffset().GetY()));
                    canvas.AddPolyline(array);
                    canvas.GetHostSettings().SetOffset(array[array.Length - 1]);
                    break;
                }
            case HandlerKey.PolyDraw:
                {
                    ShapeState2 shapeState = (ShapeState2)(object)record;
                    ZenviNor.PointF[] points4 = PointConverter2.ToPointF(shapeState.GetPoints());
                    // PolyDraw and PolyDraw16 pass their point types together with polyDrawFlag to
                    // DrawPathPoints, which builds the path from them.
                    canvas.DrawPathPoints(points4, shapeState.GetSegments(), GetPolyDrawFlag());
                    break;
                }
            case HandlerKey.PolyDraw16:
                {
                    ShapeGeometry2 shapeGeometry = (ShapeGeometry2)(object)record;
                    ZenviNor.PointF[] points3 = PointConverter2.ToPointF(shapeGeometry.GetPoints());
                    canvas.DrawPathPoints(points3, shapeGeometry.GetChildren(), GetPolyDrawFlag());
                    break;
                }
            case HandlerKey.Polygon:
                {
                    // Polygon records become closed curves, while the Polyline records below
                    // become open curves. Neither changes the current position.
                    ZenviNor.PointF[] points = PointConverter2.ToPointF(((PolygonRegion)(object)record).GetPoints());
                    canvas.AddClosedCurve(points);
                    break;
                }
            case HandlerKey.Polygon16:
                {
                    ZenviNor.PointF[] points = PointConverter2.ToPointF(((ViewportBounds)(object)record).GetPoints());
                    canvas.AddClosedCurve(points);
                    break;
                }
            case HandlerKey.Polyline:
                {
                    ZenviNor.PointF[] ofPoints = PointConverter2.ToPointF(((ShapeBounds)(object)record).GetPoints());
                    canvas.AddCurve(ofPoints);
                    break;
                }
            case HandlerKey.Polyline16:
                {
                    ZenviNor.PointF[] ofPoints = PointConverter2.ToPointF(((ClipRegion3)(object)record).GetCorners());
                    canvas.AddCurve(ofPoints);
                    break;
                }
            case HandlerKey.PolylineTo:
                {
                    ZenviNor.PointF[] array = PointConverter3.ConvertPoints(((RegionSelection)(object)record).Points, new ZenviNor.PointF((float)canvas.GetHostSettings().GetOffset().GetX(), (float)canvas.GetHostSettings().GetOffset().GetY()));
                    canvas.AddCurve(array);
                    canvas.GetHostSettings().SetOffset(array[array.Length - 1]);
                    break;
                }
            case HandlerKey.PolylineTo16:
                {
                    ZenviNor.PointF[] array = PointConverter3.ConvertPoints(((ClipRegion2)(object)record).GetPoints(), new ZenviNor.PointF((float)canvas.GetHostSettings().GetOffset().GetX(), (float)canvas.GetHostSettings().GetOffset().GetY()));
                    canvas.AddCurve(array);
                    canvas.GetHostSettings().SetOffset(array[array.Length - 1]);
                    break;
                }
            case HandlerKey.PolyPolygon:
                {
                    // Each inner array is one polygon. All are wrapped in a single PointPaths so
                    // they are added together as closed curves. The PolyPolyline cases do the same
                    // with open curves.
                    ZenviNor.PointF[][] pathPoints2 = PointConverter2.ToPointF(((ShapeRegion)(object)record).GetPolygons());
                    canvas.AddClosedCurves(new PointPaths(pathPoints2));
                    break;
                }
            case HandlerKey.PolyPolygon16:
                {
                    ZenviNor.PointF[][] pathPoints2 = PointConverter2.ToPointF(((ClipRegion4)(object)record).GetOutlines());
                    canvas.AddClosedCurves(new PointPaths(pathPoints2));
                    break;
                }
            case HandlerKey.PolyPolyline:
                {
                    ZenviNor.PointF[][] pathPoints = PointConverter2.ToPointF(((PathGeometryData)(object)record).GetPaths());
                    canvas.AddCurves(new PointPaths(pathPoints));
                    break;
                }
            case HandlerKey.PolyPolyline16:
                {
                    ZenviNor.PointF[][] pathPoints = PointConverter2.ToPointF(((ShapeGeometry)(object)record).GetPointGroups());
                    canvas.AddCurves(new PointPaths(pathPoints));
                    break;
                }
            case HandlerKey.PolyTextOutA:
                {
                    ImageTiling imageTiling = (ImageTiling)(object)record;
                    // Each tile is drawn as its own text run, with the record's shared source and
                    // scale values.
                    foreach (ShapeState3 item in imageTiling.GetTiles())
                    {
                        canvas.DrawTextRunsAt(item, imageTiling.GetSource(), imageTiling.GetScaleX(), imageTiling.GetScaleY());
                    }
                    break;
                }
            case HandlerKey.PolyTextOutW:
                {
                    ShapeInfo shapeInfo = (ShapeInfo)(object)record;
                    foreach (ShapeState3 item2 in shapeInfo.Handles())
                    {
                        canvas.DrawTextRunsAt(item2, shapeInfo.Style(), shapeInfo.Thickness(), shapeInfo.Opacity());
                    }
                    break;
                }
            case HandlerKey.Rectangle:
                {
                    BoundsHolder2 boundsHolder = (BoundsHolder2)(object)record;
                    ZenviNor.RectangleF bounds = boundsHolder.GetBounds();
                    AbstractIndexedEntity fill = canvas.GetDrawState().GetFill();
                    // When the selected fill carries the NullStyle bits, the outline is drawn 1
                    // unit smaller in each direction. Example: a 10 by 20 rectangle becomes 9 by
                    // 19. Without a fill, or without those bits, the bounds are used unchanged.
                    if (fill != null && (fill.GetIndex() & ElementNode2.NullStyle) == ElementNode2.NullStyle)
                    {
                        bounds.Width -= 1f;
                        bounds.Height -= 1f;
                    }
                    canvas.AddRectangleOutline(bounds);
                    break;
                }
            case HandlerKey.RoundRect:
                {
                    BoundsHolder9 boundsHolder = (BoundsHolder9)(object)record;
                    canvas.AddRoundedRectangle(boundsHolder.GetBounds(), boundsHolder.GetPageSize());
                    break;
                }
            case HandlerKey.SetPixelV:
                {
                    ZenviNor.PointF color = PointConverter2.ToPointF(((OriginIndexPair)(object)record).GetOrigin());
                    canvas.AddPoint(color);
                    break;
                }
            case HandlerKey.StrokeAndFillPath:
                canvas.CommitBrushAndStyle();
                break;
            case HandlerKey.StrokePath:
                canvas.CommitBrush();
                break;
            case HandlerKey.CreateBrushIndirect:
                {
                    ValueHolder17 valueHolder = (ValueHolder17)(object)record;
                    // The Create records store their object in the draw-state table under the
                    // record's index. Later SelectObject, SelectPalette and SetColorSpace records
                    // pick it by that index, and Delete records remove it.
                    canvas.GetDrawState().AddObject(valueHolder.GetIndex(), valueHolder.GetValue());
                    break;
                }
            case HandlerKey.CreateColorSpace:
                {
                    ObjectHeaderInfo headerInfo = (ObjectHeaderInfo)(object)record;
                    canvas.GetDrawState().AddObject(headerInfo.Offset(), headerInfo.Header());
                    break;
                }
            case HandlerKey.CreateColorSpaceW:
                {
                    FontTableInfo fontTableInfo = (FontTableInfo)(object)record;
                    canvas.GetDrawState().AddObject(fontTableInfo.GetOffset(), fontTableInfo.GetMetrics());
                    break;
                }
            case HandlerKey.CreateDibPatternBrushPt:
                {
                    LayerRecord2 layerRecord = (LayerRecord2)(object)record;
                    // The layer and style of the pattern-brush record are bundled into an
                    // OwnerLinkPair before it is stored.
                    OwnerLinkPair ownerLinkPair = new OwnerLinkPair();
                    ownerLinkPair.SetStateKind(layerRecord.GetLayer());
                    ownerLinkPair.SetPayload(layerRecord.GetStyle());
                    canvas.GetDrawState().AddObject(layerRecord.GetIndex(), ownerLinkPair);
                    break;
                }
            case HandlerKey.CreateMonoBrush:
                {
                    RoutingEntry routingEntry = (RoutingEntry)(object)record;
                    canvas.GetDrawState().AddObject(routingEntry.GetPriority(), routingEntry.GetTarget());
                    break;
                }
            case HandlerKey.CreatePalette:
                {
                    ObjectState2 objectState = (ObjectState2)(object)record;
                    canvas.GetDrawState().AddObject(objectState.GetIndex(), objectState.GetTarget());
                    break;
                }
            case HandlerKey.CreatePen:
                {
                    LayerEntry3 layerEntry = (LayerEntry3)(object)record;
                    canvas.GetDrawState().AddObject(layerEntry.GetIndex(), layerEntry.GetLayer());
                    break;
                }
            case HandlerKey.ExtCreateFontIndirectW:
                {
                    IndexHandleState indexHandleState = (IndexHandleState)(object)record;
                    canvas.GetDrawState().AddObject(indexHandleState.GetIndex(), indexHandleState.GetHandle());
                    break;
                }
            case HandlerKey.ExtCreatePen:
                {
                    PacketState packetState = (PacketState)(object)record;
                    IndexedShape2 indexedShape = packetState.Header;
                    // The payload is attached to the header object as its clip path, and that
                    // header object is what gets stored in the table.
                    indexedShape.SetClipPath(packetState.Payload);
                    canvas.GetDrawState().AddObject(packetState.Sequence, indexedShape);
                    break;
                }
            case HandlerKey.DeleteColorSpace:
                {
                    CountRecord countRecord = (CountRecord)(object)record;
                    canvas.GetDrawState().RemoveObject(countRecord.GetValue());
                    break;
                }
            case HandlerKey.DeleteObject:
                {
                    ValueHolder valueHolder = (ValueHolder)(object)record;
                    canvas.GetDrawState().RemoveObject(valueHolder.GetValue());
                    break;
                }
            case HandlerKey.SelectObject:
                {
                    int value = ((IndexHolder)(object)record).GetIndex();
                    canvas.GetDrawState().SelectObject(value);
                    break;
                }
            case HandlerKey.SelectPalette:
                {
                    DepthTracker depthTracker = (DepthTracker)(object)record;
                    canvas.GetDrawState().SelectObject(depthTracker.GetDepth());
                    break;
                }
            case HandlerKey.SetColorSpace:
                {
                    OffsetState offsetState = (OffsetState)(object)record;
                    canvas.GetDrawState().SelectObject(offsetState.GetOffset());
                    break;
                }
            case HandlerKey.SetPaletteEntries:
                {
                    NumericRecord numericRecord = (NumericRecord)(object)record;
                    // The palette is the table object at GetFirstCount(), which is cast to
                    // DrawingState6. GetSecondCount() is the first palette slot to overwrite and
                    // GetThirdCount() the number of entries.
                    DrawingState6 paletteState = (DrawingState6)canvas.GetDrawState().GetObject(numericRecord.GetFirstCount());
                    int[] entries = numericRecord.GetIndices();
                    int[] palette = paletteState.GetPalette();
                    int start = numericRecord.GetSecondCount();
                    int count = numericRecord.GetThirdCount();
                    // Rejects a start or count below zero, a start past the palette, counts that
                    // do not fit in the palette or the entries, and missing entries; count may
                    // fill the space left after start.
                    if (start < 0 || count < 0 || start >= palette.Length || count > palette.Length - start || entries == null || count > entries.Length)
                    {
                        throw new BlockFormatException(ResourceStrings2.GetString(-923684967));
                    }
                    // Offsets and lengths are in bytes, hence the factor of 4 per int. Example:
                    // start 2, count 3 copies entries[0..2] into palette[2..4].
                    Buffer.BlockCopy(entries, 0, palette, start * 4, count * 4);
                    break;
                }
            // AbortPath, BeginPath, CloseFigure and EndPath map to resetting, opening, flushing
            // and closing the canvas group used for path construction.
            case HandlerKey.AbortPath:
                canvas.ResetGroup();
                break;
            case HandlerKey.BeginPath:
                canvas.BeginGroup();
                break;
            case HandlerKey.CloseFigure:
                canvas.FlushGroup();
                break;
            case HandlerKey.EndPath:
                canvas.EndGroup();
                break;
            case HandlerKey.ColorMatchToTargetW:
                {
                    TextPayloadMessage message = (TextPayloadMessage)(object)record;
                    CadRasterizeOptions.ImageResource imageResource = canvas.GetRenderContext().GetEmbeddedImage();
                    switch (message.GetHeader())
                    {
                        case RecordHeader20.EMR_EXTESCAPE_DRAWINGMODE_ON:
                            // Embedded is set and the file name stored before the context is
                            // checked. A record with the wrong context therefore throws
                            // NotSupportedException after those two values have already changed.
                            imageResource.SetIsEmbedded(true);
                            imageResource.SetFileName(message.GetText());
                            if (message.GetContext() != ParseContext.ExtTextOutWOptions)
                            {
                                throw new NotSupportedException();
                            }
                            imageResource.SetData(message.GetPayload());
                            break;
                        case RecordHeader20.EMR_EXTESCAPE_DRAWINGMODE_OFF:
                            imageResource.SetIsEmbedded(false);
                            break;
                        case RecordHeader20.EMR_EXTESCAPE_SET_FLOAT_PRECISION:
                            // The image resource is reset when the rotation setting is anything
                            // other than ValueSource.generic; with generic the record is rejected.
                            // Headers other than the three handled are ignored.
                            if (canvas.GetRenderContext().GetRotation() != ValueSource.generic)
                            {
                                imageResource.Reset();
                            }
                            else
                            {
                                throw new NotSupportedException();
                            }
                            break;
                    }
                    break;
                }
            case HandlerKey.MoveToEx:
                {
                    LocatedItem locatedItem = (LocatedItem)(object)record;
                    // Only moves the current position; nothing is drawn.
                    canvas.GetHostSettings().SetOffset(locatedItem.GetLocation());
                    break;
                }
            case HandlerKey.PixelFormat:
                {
                    TargetHolder6 targetHolder = (TargetHolder6)(object)record;
                    canvas.GetRenderContext().SetFillStyle(targetHolder.GetTarget());
                    break;
                }
            case HandlerKey.RealizePalette:
                canvas.GetRenderContext().ResetState3();
                break;
            case HandlerKey.RestoreDC:
                {
                    SelectionOptions selectionOptions = (SelectionOptions)(object)record;
                    // A selection index of 0 is rejected. Any other value, negative included, is
                    // passed to RestoreState.
                    if (selectionOptions.GetSelectionIndex() == 0)
                    {
                        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923685086), ResourceStrings2.GetString(-923685068));
                    }
                    canvas.RestoreState(selectionOptions.GetSelectionIndex());
                    break;
                }
            case HandlerKey.SaveDC:
                canvas.SaveState();
                break;
            case HandlerKey.ScaleViewportExtEx:
                {
                    // Scaling applies only when the render context uses scaled mapping; otherwise
                    // the record is ignored.
                    if (!canvas.GetRenderContext().UsesScaledMapping())
                    {
                        break;
                    }
                    BorderMargins margins = (BorderMargins)(object)record;
                    PixelPoint extent = canvas.GetRenderContext().GetViewportExtent();
                    // X is multiplied by left over top and Y by right over bottom, multiplying
                    // before dividing. Example: extent X 100 with left 3 and top 2 gives 100 * 3 /
                    // 2 = 150.
                    extent.SetX(extent.GetX() * margins.GetLeft() / margins.GetTop());
                    extent.SetY(extent.GetY() * margins.GetRight() / margins.GetBottom());
                    canvas.GetRenderContext().SetViewportExtent(extent);
                    break;
                }
            case HandlerKey.ScaleWindowExtEx:
                {
                    if (!canvas.GetRenderContext().UsesScaledMapping())
                    {
                        break;
                    }
                    BoundsRecord3 scaleRecord = (BoundsRecord3)(object)record;
                    PixelPoint extent = canvas.GetRenderContext().GetWindowExtent();
                    // The window extent is scaled in the same way as the viewport extent above.
                    // Example: Y 80 with right 1 and bottom 4 becomes 20.
                    extent.SetX(extent.GetX() * scaleRecord.GetLeft() / scaleRecord.GetTop());
                    extent.SetY(extent.GetY() * scaleRecord.GetRight() / scaleRecord.GetBottom());
                    canvas.GetRenderContext().SetWindowExtent(extent);
                    break;
                }
            case HandlerKey.SetArcDirection:
                {
                    TargetHolder4 targetHolder = (TargetHolder4)(object)record;
                    canvas.GetRenderContext().SetTransform(targetHolder.GetTarget());
                    break;
                }
            case HandlerKey.SetBkColor:
                {
                    IntHolder intHolder = (IntHolder)(object)record;
                    canvas.GetRenderContext().SetColorValue(intHolder.GetCount());
                    break;
                }
            case HandlerKey.SetBkMode:
                {
                    CallbackSlot callbackSlot = (CallbackSlot)(object)record;
                    canvas.GetRenderContext().SetColorMode(callbackSlot.GetCallback());
                    break;
                }
            case HandlerKey.SetBrushOrgEx:
                {
                    PointHolder3 pointHolder = (PointHolder3)(object)record;
                    // The record's location is passed through ayod of the resolved host settings
                    // before being stored as a PointF.
                    canvas.GetRenderContext().SetLineStyle(canvas.GetHostSettings().GetResolved().ayod(pointHolder.GetLocation()).ToPointF());
                    break;
                }
            case HandlerKey.SetColorAdjustment:
                {
                    ReferenceSlot referenceSlot = (ReferenceSlot)(object)record;
                    canvas.GetRenderContext().SetTextAlignment(referenceSlot.GetReference());
                    break;
                }
            case HandlerKey.SetIcmMode:
                {
                    TafHolder tafHolder = (TafHolder)(object)record;
                    canvas.GetRenderContext().SetRotation(tafHolder.GetValue());
                    break;
                }
            case HandlerKey.SetIcmProfileA:
                {
                    StringBlockRecord stringBlockRecord = (StringBlockRecord)(object)record;
                    ResourceRecord3 profile = new ResourceRecord3();
                    profile.SetCode(stringBlockRecord.GetRecordIndex());
                    profile.SetLabel(stringBlockRecord.GetText());
                    profile.SetPayload(stringBlockRecord.GetPayloadBytes());
                    canvas.GetRenderContext().SetPenSettings(profile);
                    break;
                }
            case HandlerKey.SetIcmProfileW:
                {
                    ByteRangeRecord byteRangeRecord = (ByteRangeRecord)(object)record;
                    ResourceRecord3 profile = new ResourceRecord3();
                    profile.SetCode(byteRangeRecord.GetStartOffset());
                    profile.SetLabel(byteRangeRecord.GetText());
                    profile.SetPayload(byteRangeRecord.GetTrimmedPayload());
                    canvas.GetRenderContext().SetPenSettings(profile);
                    break;
                }
            case HandlerKey.SetLayout:
                {
                    ReaderHolder readerHolder = (ReaderHolder)(object)record;
                    canvas.GetRenderContext().SetClipRegion(readerHolder.GetReader());
                    break;
                }
            case HandlerKey.SetLinkedUfis:
                {
                    ItemSet itemSet = (ItemSet)(object)record;
                    canvas.GetRenderContext().SetLayers(itemSet.GetItems());
                    break;
                }
            case HandlerKey.SetMapMode:
                {
                    PixelModeRecord pixelModeRecord = (PixelModeRecord)(object)record;
                    canvas.GetRenderContext().SetMapMode(pixelModeRecord.GetMode());
                    break;
                }
            case HandlerKey.SetMapperFlags:
                {
                    ItemCounter itemCounter = (ItemCounter)(object)record;
                    canvas.GetRenderContext().SetPixelWidth(itemCounter.GetItemCount());
                    break;
                }
            case HandlerKey.SetMiterLimit:
                {
                    CounterHolder counterHolder = (CounterHolder)(object)record;
                    canvas.GetRenderContext().SetPixelHeight(counterHolder.GetCount());
                    break;
                }
            case HandlerKey.SetPolyFillMode:
                {
                    OwnerHolder ownerHolder = (OwnerHolder)(object)record;
                    // The record's owner value is converted by NativeEnumMapper.ToFillRule before
                    // it is set as the filter.
                    canvas.GetRenderContext().SetFilter(NativeEnumMapper.ToFillRule(ownerHolder.GetOwner()));
                    break;
                }
            case HandlerKey.SetRop2:
                {
                    SourceHolder2 sourceHolder = (SourceHolder2)(object)record;
                    canvas.GetRenderContext().SetHatchStyle(sourceHolder.GetSource());
                    break;
                }
            case HandlerKey.SetStretchBltMode:
                {
                    TargetHolder3 targetHolder = (TargetHolder3)(object)record;
                    canvas.GetRenderContext().SetFontSettings(targetHolder.GetTarget());
                    break;
                }
            case HandlerKey.SetTextAlign:
                {
                    SelectionHolder selectionHolder = (SelectionHolder)(object)record;
                    canvas.GetRenderContext().SetDpiX(selectionHolder.GetSelectedIndex());
                    break;
                }
            case HandlerKey.SetTextColor:
                {
                    IntValueHolder2 intValueHolder = (IntValueHolder2)(object)record;
                    canvas.GetRenderContext().SetDpiY(intValueHolder.GetValue());
                    break;
                }
            case HandlerKey.SetTextJustification:
                {
                    SizeInfo sizeInfo = (SizeInfo)(object)record;
                    // The record's height and width are copied into a new ViewSize, which replaces
                    // the render context's view size.
                    CadRasterizeOptions.ViewSize viewSize = new CadRasterizeOptions.ViewSize();
                    viewSize.SetHeight(sizeInfo.GetHeight());
                    viewSize.SetWidth(sizeInfo.GetWidth());
                    canvas.GetRenderContext().SetViewSize(viewSize);
                    break;
                }
            case HandlerKey.SetViewportExtEx:
                {
                    SizeHolder2 sizeHolder = (SizeHolder2)(object)record;
                    // The four SetViewport/SetWindow extent and origin records convert their value
                    // to internal geometry and replace the matching render-context setting
                    // outright, unlike the Scale records above, which multiply it.
                    canvas.GetRenderContext().SetViewportExtent(GeometryConverter3.ToInternal(sizeHolder.GetSize()));
                    break;
                }
            case HandlerKey.SetViewportOrgEx:
                {
                    PositionHolder positionHolder = (PositionHolder)(object)record;
                    canvas.GetRenderContext().SetViewportOrigin(GeometryConverter3.ToInternal(positionHolder.GetPosition()));
                    break;
                }
            case HandlerKey.SetWindowExtEx:
                {
                    SizeHolder sizeHolder = (SizeHolder)(object)record;
                    canvas.GetRenderContext().SetWindowExtent(GeometryConverter3.ToInternal(sizeHolder.GetSize()));
                    break;
                }
            case HandlerKey.SetWindowOrgEx:
                {
                    ReferencePoint referencePoint = (ReferencePoint)(object)record;
                    canvas.GetRenderContext().SetWindowOrigin(GeometryConverter3.ToInternal(referencePoint.GetOrigin()));
                    break;
                }
            case HandlerKey.ModifyWorldTransform:
                {
                    TargetReference targetReference = (TargetReference)(object)record;
                    switch (targetReference.GetTarget())
                    {
                        // Identity resets the host transform state. LeftMultiply prepends and
                        // RightMultiply appends the record's matrix. Set replaces the overrides.
                        // Any other mode throws NotSupportedException.
                        case hoa.Identity:
                            canvas.GetHostSettings().ResetState();
                            break;
                        case hoa.LeftMultiply:
                            {
                                Transform2 transform2 = ZgeExtensions.ToBounds(targetReference.GetStyle());
                                canvas.GetHostSettings().AddOverride(transform2, MatrixOrder.Prepend);
                                break;
                            }
                        case hoa.RightMultiply:
                            {
                                Transform2 transform2 = ZgeExtensions.ToBounds(targetReference.GetStyle());
                                canvas.GetHostSettings().AddOverride(transform2, MatrixOrder.Append);
                                break;
                            }
                        case hoa.Set:
                            {
                                Transform2 transform2 = ZgeExtensions.ToBounds(targetReference.GetStyle());
                                canvas.GetHostSettings().SetOverrides(transform2);
                                break;
                            }
                        default:
                            throw new NotSupportedException();
                    }
                    break;
                }
            case HandlerKey.SetWorldTransform:
                // Replaces the overrides with the record's matrix, the same as the Set mode of
                // ModifyWorldTransform.
                Transform2 transform = ZgeExtensions.ToBounds(((PointList)(object)record).GetStyle());
                canvas.GetHostSettings().SetOverrides(transform);
                break;
        }
        // Reached only when the record was dispatched without throwing. It records whether this
        // record was ExtTextOutW for the next call's realignment check.
        lastWasText = isTextOut;
    }
}
