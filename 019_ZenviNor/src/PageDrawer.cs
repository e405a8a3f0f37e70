/*
 * Turns a sequence of drawing calls into a retained tree. The tree has a root VisitableNode2 whose
 * group nodes hold ShapeGroup, TextShape and image children, each placed with the transform
 * resolved from currentState. EnsureRootGroup must run before any Add method, because they all
 * dereference currentNode, and DetachRootGroup hands the finished tree over and clears it.
 * PushState, PopState and their Begin/End aliases save and restore the drawing state under integer
 * ids. AddShape, AddPathShape, AddRectangleShape and OffsetShape (when a pen is set) first commit
 * the pending appearance and open a new sibling node; the other Add methods attach groups styled
 * from styleTable entries selected by index.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Collects the drawing operations of a page into a tree of shape groups.
/// </summary>
internal sealed class PageDrawer
{
    private readonly CanvasBase canvas;
    /// <summary>
    /// The active drawing state. Its resolved transform places every added shape, and each push
    /// replaces it with a fresh state.
    /// </summary>
    private ScaledElement currentState;
    /// <summary>
    /// Can be set to a non-null value only once; see SetClipPath.
    /// </summary>
    private FlagsState clipPath;
    /// <summary>
    /// The node that new shapes are appended to. It is null until EnsureRootGroup runs and becomes
    /// null again after DetachRootGroup.
    /// </summary>
    private VisitableNode2 currentNode;
    private VisitableNode2 rootNode;
    private IContentSource contentSource;
    /// <summary>
    /// Holds the pens and brushes that the styleIndex arguments look up through GetKkrItem and
    /// GetHqzItem.
    /// </summary>
    private readonly ItemRegistry styleTable = new ItemRegistry();
    /// <summary>
    /// States saved by the push methods, keyed by the id that the matching pop must supply. Pushing
    /// the same id twice overwrites the earlier saved state.
    /// </summary>
    private readonly Dictionary<int, ScaledElement> savedStates = new Dictionary<int, ScaledElement>();

    public PageDrawer(CanvasBase canvas, IContentSource contentSource)
    {
        this.canvas = canvas;
        currentState = new ScaledElement(null);
        this.contentSource = contentSource;
    }

    /// <summary>
    /// A single static instance used for alignment whenever a caller passes no DrawingState4, so
    /// every PageDrawer reads the same object.
    /// </summary>
    private static DrawingState4 DefaultTextState = new DrawingState4();

    public ItemRegistry GetStyleTable()
    {
        return styleTable;
    }

    public ScaledElement GetCurrentState()
    {
        return currentState;
    }

    public FlagsState GetClipPath()
    {
        return clipPath;
    }

    /// <summary>
    /// Throws ArgumentException once a non-null clip path has been stored. Until then any value,
    /// including null, is accepted.
    /// </summary>
    public void SetClipPath(FlagsState value)
    {
        if (clipPath != null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923688736));
        }
        clipPath = value;
    }

    /// <summary>
    /// Creates the root with one child group and makes that child current, so StartNewNode always
    /// finds a parent. Repeated calls keep the existing tree.
    /// </summary>
    public void EnsureRootGroup()
    {
        if (rootNode == null)
        {
            rootNode = new VisitableNode2();
            currentNode = new VisitableNode2();
            rootNode.AddChild(currentNode);
        }
    }

    /// <summary>
    /// Returns the tree, or null if none was started, and clears both node fields. currentState and
    /// the saved states are left unchanged.
    /// </summary>
    public VisitableNode2 DetachRootGroup()
    {
        VisitableNode2 root = rootNode;
        rootNode = null;
        currentNode = null;
        return root;
    }

    /// <summary>
    /// Saves the current state under id and starts a fresh one whose unit bounds map source onto
    /// target. For example, a 100-wide source at X 10 drawn into a 200-wide target at X 50 gives
    /// scale 2 and offset 40. A zero source width or height gives infinite or NaN scales rather
    /// than an exception.
    /// </summary>
    public void PushScaledState(RecordKind4 kind, FloatRect target, FloatRect source, int id)
    {
        savedStates[id] = currentState;
        currentState = new ScaledElement(null);
        float scaleX = (float)target.GetWidth() / source.GetWidth();
        float scaleY = (float)target.GetHeight() / source.GetHeight();
        float offsetX = target.GetX() - source.GetX();
        float offsetY = target.GetY() - source.GetY();
        currentState.SetUnitBounds(kind, offsetX, offsetY, scaleX, scaleY);
    }

    public void PushState(int id)
    {
        savedStates[id] = currentState;
        currentState = new ScaledElement(null);
    }

    /// <summary>
    /// Restores the state saved under id and removes it from the saved states. An id that was never
    /// pushed, or was already popped, throws KeyNotFoundException.
    /// </summary>
    public void PopState(int id)
    {
        currentState = savedStates[id];
        savedStates.Remove(id);
    }

    public void BeginState(int id)
    {
        PushState(id);
    }

    public void EndState(int id)
    {
        PopState(id);
    }

    /// <summary>
    /// PrepareGroup runs first, so the shape lands in a new node after any pending brush has been
    /// committed. The resolved transform is pushed down to the converted group's children before
    /// the paint is applied.
    /// </summary>
    public void AddShape(BlendMode4 mode, ShapeGeometry3 geometry)
    {
        PrepareGroup();
        ShapeGroup group = GeometryConverter.ConvertPath(geometry);
        group.PropagateToChildren(currentState.GetResolved());
        // On .NET Core, any exception from applying the paint is published to MessageBus as an
        // error and swallowed. On other platforms the exception propagates to the caller.
        if (RuntimeHelper.GetPlatform() == PlatformKind.NetCore)
        {
            try
            {
                PropertyApplier.ApplyPaintValue(currentState, EnumConverter2.ToAbum(mode), group);
                return;
            }
            catch (Exception ex)
            {
                MessageBus.Publish(ex.Message, LogLevel.Error);
                return;
            }
        }
        PropertyApplier.ApplyPaintValue(currentState, EnumConverter2.ToAbum(mode), group);
    }

    public void AddPathShape(BlendMode4 mode, EntryCollection7 entries)
    {
        PrepareGroup();
        // The path is converted with the resolved transform applied. The stroke then goes through
        // the same platform-dependent error handling as in AddShape.
        StoreHandle handle = PathConverter.ConvertPath(entries, currentState.GetResolved());
        if (RuntimeHelper.GetPlatform() == PlatformKind.NetCore)
        {
            try
            {
                PropertyApplier.ApplyStrokeValue(currentState, EnumConverter2.ToAbum(mode), handle);
                return;
            }
            catch (Exception ex)
            {
                MessageBus.Publish(ex.Message, LogLevel.Error);
                return;
            }
        }
        PropertyApplier.ApplyStrokeValue(currentState, EnumConverter2.ToAbum(mode), handle);
    }

    public void AddRectangleShape(BlendMode4 mode, FloatRect rect)
    {
        PrepareGroup();
        // Only the transformed bounds of the rectangle reach ApplyColorValue.
        FloatRect transformed = currentState.GetResolved().TransformRectangle(rect);
        if (RuntimeHelper.GetPlatform() == PlatformKind.NetCore)
        {
            try
            {
                PropertyApplier.ApplyColorValue(currentState, EnumConverter2.ToAbum(mode), transformed);
                return;
            }
            catch (Exception ex)
            {
                MessageBus.Publish(ex.Message, LogLevel.Error);
                return;
            }
        }
        PropertyApplier.ApplyColorValue(currentState, EnumConverter2.ToAbum(mode), transformed);
    }

    /// <summary>
    /// Does nothing when the state has no pen. Otherwise it scales the offset by the transform's
    /// scale factors and stores the moved pen back in the state; for example, dx 10 at scale X 0.5
    /// moves the pen by 5.
    /// </summary>
    public void OffsetShape(int dx, int dy)
    {
        StoreHandle pen = currentState.GetPen();
        if (pen != null)
        {
            PrepareGroup();
            Transform2 transform = currentState.GetResolved();
            float offsetX = (float)(dx * transform.GetScaleX());
            float offsetY = (float)(dy * transform.GetScaleY());
            pen.Translate(offsetX, offsetY);
            currentState.SetPen(pen);
        }
    }

    /// <summary>
    /// Builds the arc from the start and sweep angles and adds it stroked with the pen selected by
    /// styleIndex, with no fill.
    /// </summary>
    public void AddEllipse(float startAngle, float sweepAngle, FloatRect rect, int styleIndex)
    {
        EllipseArcConverter arc = new EllipseArcConverter(rect, (double)startAngle, (double)sweepAngle);
        PathGeometry3 path = new PathGeometry3();
        path.AddCurves(arc);
        AddToCurrent(path, styleIndex);
    }

    /// <summary>
    /// The points are used as Bezier segment points, not as polyline vertices. closed decides
    /// whether the path is closed.
    /// </summary>
    public void AddPolygon(Offset2D[] points, int styleIndex, bool closed)
    {
        PathGeometry3 path = new PathGeometry3();
        path.AddBezierSegments(Vector3D2.FromPointFArray(points));
        path.SetClosed(closed);
        AddToCurrent(path, styleIndex);
    }

    /// <summary>
    /// Turns the points into an open spline with the given tension, then adds it through
    /// AddPolygon.
    /// </summary>
    public void AddOffsetPolygon(Offset2D[] points, float tension, int styleIndex, bool closed)
    {
        Offset2D[] segments = BezierSpline.BuildBezierSegments(points, false, tension);
        AddPolygon(segments, styleIndex, closed);
    }

    /// <summary>
    /// Builds a closed spline and wraps it in a group whose fill mode is Winding or Alternate,
    /// depending on the winding flag. The group is added with a fill rather than a pen.
    /// </summary>
    public void AddStrokedPolygon(Offset2D[] points, float tension, bool filled, int styleIndex, bool winding)
    {
        Offset2D[] segments = BezierSpline.BuildBezierSegments(points, true, tension);
        PathGeometry3 path = new PathGeometry3();
        path.AddBezierSegments(Vector3D2.FromPointFArray(segments));
        path.SetClosed(true);
        ShapeGroup group = new ShapeGroup();
        group.SetClip(winding ? PolygonFillMode.Winding : PolygonFillMode.Alternate);
        group.AddChild(path);
        AddToCurrent(group, filled, styleIndex);
    }

    /// <summary>
    /// Draws the curves that EllipseArcConverter produces from the rectangle alone.
    /// AddRectanglePath instead builds its path directly from the rectangle.
    /// </summary>
    public void AddRectangle(FloatRect rect, int styleIndex)
    {
        EllipseArcConverter arc = new EllipseArcConverter(rect);
        PathGeometry3 path = new PathGeometry3();
        path.AddCurves(arc);
        AddToCurrent(path, styleIndex);
    }

    public void AddFilledRectangle(FloatRect rect, bool filled, int styleIndex)
    {
        EllipseArcConverter arc = new EllipseArcConverter(rect);
        PathGeometry3 path = new PathGeometry3();
        path.AddCurves(arc);
        AddToCurrent(path, filled, styleIndex);
    }

    /// <summary>
    /// The path is built open and is then closed only if closed is set.
    /// </summary>
    public void AddPolyline(Offset2D[] points, int styleIndex, bool closed)
    {
        PathGeometry3 path = PathGeometry3.FromPointsAndClosed(Vector3D2.FromPointFArray(points), false);
        path.SetClosed(closed);
        AddToCurrent(path, styleIndex);
    }

    /// <summary>
    /// Unlike AddShape, this does not start a new node. The group's pen and fill are replaced by
    /// the style chosen through styleIndex.
    /// </summary>
    public void AddImage(ShapeGeometry3 geometry, int styleIndex)
    {
        ShapeGroup group = GeometryConverter.ConvertPath(geometry);
        AddToCurrent(group, styleIndex);
    }

    public void AddFilledImage(ShapeGeometry3 geometry, bool filled, int styleIndex)
    {
        ShapeGroup group = GeometryConverter.ConvertPath(geometry);
        AddToCurrent(group, filled, styleIndex);
    }

    /// <summary>
    /// Adds the pie outline built by CreatePiePath, stroked with the selected pen.
    /// </summary>
    public void AddRotatedRectangle(float startAngle, float sweepAngle, FloatRect rect, int styleIndex)
    {
        PathGeometry3 path = CreatePiePath(rect, startAngle, sweepAngle);
        AddToCurrent(path, styleIndex);
    }

    public void AddRotatedRectangleFilled(float startAngle, float sweepAngle, FloatRect rect, bool filled, int styleIndex)
    {
        PathGeometry3 path = CreatePiePath(rect, startAngle, sweepAngle);
        AddToCurrent(path, filled, styleIndex);
    }

    public void AddRectanglePath(FloatRect rect, int styleIndex)
    {
        PathGeometry3 path = PathGeometry3.FromRectangle(rect);
        AddToCurrent(path, styleIndex);
    }

    public void AddPolygonBlock(Offset2D[] points, bool filled, int styleIndex)
    {
        PathGeometry3 path = PathGeometry3.FromPointsAndClosed(Vector3D2.FromPointFArray(points), false);
        AddToCurrent(path, filled, styleIndex);
    }

    /// <summary>
    /// All rectangles go into one path that shares one fill. An empty array still adds an empty
    /// group.
    /// </summary>
    public void AddRectangles(FloatRect[] rects, bool filled, int styleIndex)
    {
        PathGeometry3 path = new PathGeometry3();
        foreach (FloatRect rect in rects)
        {
            path.AddRectangle(rect);
        }
        AddToCurrent(path, filled, styleIndex);
    }

    /// <summary>
    /// Places the text at the first point only. origin is a one-element copy, so
    /// CreateTextTransform's rewrite of its point leaves the caller's array untouched. Alignment
    /// comes from DefaultTextState.
    /// </summary>
    public void AddTextLine(string text, Offset2D[] points, TextFont2 font, bool unused, int color, Transform2 transform)
    {
        FloatPoint size = font.MeasureSize(text);
        TextShape shape = new TextShape(font, new ArgbColor3(color), ArgbColor3.Transparent, (Vector3D2)points[0], text, size, 0f);
        Offset2D[] origin = new Offset2D[1];
        origin[0] = points[0];
        shape.SetCurrent(CreateTextTransform(origin, size, shape.GetFont(), DefaultTextState, currentState.GetResolved()));
        shape.SetPosition((Vector3D2)origin[0]);
        currentNode.AddChild(shape);
    }

    /// <summary>
    /// Lays out each line of text inside rect. The first baseline comes from the vertical alignment
    /// and the font ascent. Each line's X comes from the horizontal alignment and the GetOpacity
    /// and GetScaleY values, and Y then advances by each line's measured height. The block height
    /// used for vertical alignment is the font height times the line count, so it can differ from
    /// the sum of the line heights.
    /// </summary>
    public void AddTextBlock(TextFont2 font, int color, DrawingState4 state, ZenviNor.RectangleF rect, string text)
    {
        if (state == null)
        {
            state = DefaultTextState;
        }
        string[] lines = SplitLines(text);
        FloatPoint textSize = MeasureText(text, font);
        FloatRect bounds = RectangleConverter2.ConvertRectangleF(rect);
        FloatPoint boxSize = bounds.GetSize();
        float y = GetFirstLineY(textSize, boxSize, font, state);
        Offset2D location = PointExtensions.ToVector(rect.Location);
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i];
            FloatPoint lineSize = font.MeasureSize(line);
            TextShape shape = new TextShape(font, new ArgbColor3(color), ArgbColor3.Transparent, (Vector3D2)location, line, lineSize, state.GetScaleX() - 1f);
            shape.SetCurrent(currentState.GetResolved().Clone());
            shape.GetCurrent().Translate((double)GetLineX(lineSize, boxSize, state), (double)y);
            currentNode.AddChild(shape);
            y += lineSize.GetY();
        }
    }

    /// <summary>
    /// Uses targetBounds when given. Otherwise it derives bounds from three points: origin at
    /// points[0], width from points[1].X and height from points[2].Y, so at least three points are
    /// needed. The scale maps sourceBounds onto these bounds; for example, a 100 by 50 source drawn
    /// into 200 by 100 gives 2 and 2.
    /// </summary>
    public void AddImageData(LinkHolder link, ObjectEntryRecord entry, FloatRect sourceBounds, FloatRect? targetBounds, Offset2D[] points, RecordKind4 kind)
    {
        FloatRect bounds;
        if (targetBounds.HasValue)
        {
            bounds = targetBounds.Value;
        }
        else
        {
            Offset2D origin = new Offset2D(points[0].GetX(), points[0].GetY());
            float width = points[1].GetX() - points[0].GetX();
            float height = points[2].GetY() - points[0].GetY();
            bounds = new FloatRect(origin, new FloatPoint(width, height));
        }

        float scaleX = bounds.GetWidth() / sourceBounds.GetWidth();
        float scaleY = bounds.GetHeight() / sourceBounds.GetHeight();

        switch (link.GetSecondaryLink())
        {
            case ImageDataType.ImageDataTypeBitmap:
            {
                byte[] pixelData;
                TextStyle5 bitmap = (TextStyle5)link.GetPrimaryLink();
                BitmapDataType2 dataType = bitmap.GetEndIndex();
                // Uncompressed bitmaps are rendered tile by tile through PngPixelWriter and
                // encoded to a byte array. Compressed bitmaps supply their stored bytes as they
                // are. Any other type adds nothing.
                if (dataType == BitmapDataType2.BitmapDataTypeUncompressed)
                {
                    using (PngPixelWriter writer = new PngPixelWriter(bitmap, sourceBounds))
                    {
                        ZenviNor.Rectangle area = new ZenviNor.Rectangle(0, 0, (int)sourceBounds.GetWidth(), (int)sourceBounds.GetHeight());
                        TileWriter2.WriteTiles(area, writer, null);
                        pixelData = ImageStreamHelper.RenderToStream(writer.GetCanvas()).ToArray();
                    }
                }
                else if (dataType == BitmapDataType2.BitmapDataTypeCompressed)
                {
                    pixelData = ((BinaryPayload5)bitmap.GetFont()).GetData();
                }
                else
                {
                    return;
                }

                BitmapTexture texture = new BitmapTexture(Vector3D2.Zero, sourceBounds.GetSize(), pixelData);
                // The bitmap starts from the resolved state transform and then gets the bounds
                // translation and scale. The raster and metafile branches instead build the
                // translation and scale first and then multiply the state transform in.
                Transform2 bitmapTransform = currentState.GetResolved();
                bitmapTransform.Translate((double)bounds.GetX(), (double)bounds.GetY());
                bitmapTransform.Scale((double)scaleX, (double)scaleY);
                ShapeGroup bitmapGroup = new ShapeGroup();
                bitmapGroup.SetCurrent(bitmapTransform);
                bitmapGroup.AddChild(texture);
                currentNode.AddChild(bitmapGroup);
                return;
            }
            case ImageDataType.ImageDataTypeMetafile:
            {
                ChunkInfo3 chunk = (ChunkInfo3)link.GetPrimaryLink();
                ChunkHeader3 header = chunk.GetHeader();
                byte[] payload = chunk.GetPayload();

                // Bitmap and device independent bitmap payloads are decoded from the whole payload
                // array and rendered into a new group.
                if (header == ChunkHeader3.Bitmap || header == ChunkHeader3.DeviceIndependentBitmap)
                {
                    ShapeGroup rasterGroup = new ShapeGroup();
                    using (Stream stream = new MemoryStream(payload, 0, payload.Length, false, false))
                    {
                        ZenviNor.StreamContainer container = null;
                        try
                        {
                            container = new ZenviNor.StreamContainer(stream);
                            using (CachedRasterImage image = (CachedRasterImage)new CadBlockStreamReader(stream).GetFormatInfo())
                            {
                                ImageRenderer5.Render(rasterGroup, image, container, RenderFlags.None);
                            }
                        }
                        finally
                        {
                            // The container is released in finally, even when reading or rendering
                            // throws. If its construction failed, it is still null at this point.
                            ImageCache.GetInstance().ReleaseContainer(container);
                        }
                    }

                    Transform2 rasterTransform = new Transform2();
                    rasterTransform.Translate((double)bounds.GetX(), (double)bounds.GetY());
                    rasterTransform.Scale((double)scaleX, (double)scaleY);
                    rasterTransform.Multiply(currentState.GetResolved());
                    rasterGroup.SetCurrent(rasterTransform);
                    currentNode.AddChild(rasterGroup);
                    return;
                }

                // Metafile payloads are read only up to chunk.GetLength(), not the full array. A
                // fit transform built from the image frame and its DPI comes before the bounds
                // translation and scale.
                if (header == ChunkHeader3.Metafile || header == ChunkHeader3.EnhancedMetafile || header == ChunkHeader3.EnhancedMetafilePlus)
                {
                    ShapeGroup metafileGroup = new ShapeGroup();
                    using (Stream stream = new MemoryStream(payload, 0, chunk.GetLength(), false, false))
                    {
                        ZenviNor.StreamContainer container = null;
                        try
                        {
                            container = new ZenviNor.StreamContainer(stream);
                            using (CachedImage2 image = (CachedImage2)new RecordStreamReader4(container, true).GetFormatInfo())
                            {
                                image.CacheContainer(true);
                                PageRenderer4.RenderTo(metafileGroup, image, container, chunk.GetHeader(), new IViewState());
                                Transform2 metafileTransform = PageRenderer4.CreateFitTransform(image.GetDataSource().GetFrame(), image.GetDpiX(), image.GetDpiY());
                                metafileTransform.Translate((double)bounds.GetX(), (double)bounds.GetY());
                                metafileTransform.Scale((double)scaleX, (double)scaleY);
                                metafileTransform.Multiply(currentState.GetResolved());
                                metafileGroup.SetCurrent(metafileTransform);
                            }
                        }
                        finally
                        {
                            ImageCache.GetInstance().ReleaseContainer(container);
                        }
                    }

                    // A metafile that rendered no children adds nothing to the tree. Headers of
                    // any other kind reach the return below without adding anything.
                    if (metafileGroup.ChildCount() > 0)
                    {
                        currentNode.AddChild(metafileGroup);
                    }
                }
                return;
            }
            case ImageDataType.ImageDataTypeUnknown:
                return;
            default:
                return;
        }
    }

    /// <summary>
    /// Prepends the alignment offset and then removes any mirroring. Each negative scale element is
    /// made positive and the matching point coordinate is negated. A translation is replaced by its
    /// absolute value where its axis was mirrored and kept unchanged otherwise. For elements -2, 0,
    /// 0, 3, -10, 20 and point 5, 7, the result is point -5, 7 and elements 2, 0, 0, 3, 10, 20. A
    /// zero scale element gives sign 0, which sets that point coordinate to zero.
    /// </summary>
    private static Transform2 CreateTextTransform(Offset2D[] points, FloatPoint size, TextFont2 font, DrawingState4 state, Transform2 transform)
    {
        transform.Translate((double)(-GetHorizontalOffset(size, state)), (double)GetVerticalOffset(size, state), MatrixOrder.Prepend);
        double[] elements = transform.GetElements();
        float[] signs = new float[] { Math.Sign(elements[0]), Math.Sign(elements[3]), Math.Sign(elements[4]), Math.Sign(elements[5]) };
        signs[2] = signs[0] < 0f ? signs[2] : 1f;
        signs[3] = signs[1] < 0f ? signs[3] : 1f;
        points[0] = new Offset2D(signs[0] * points[0].GetX(), signs[1] * points[0].GetY());
        transform = new Transform2(signs[0] * elements[0], elements[1], elements[2], signs[1] * elements[3], signs[2] * elements[4], signs[3] * elements[5]);
        return transform;
    }

    /// <summary>
    /// Near, or any other value, gives 0. Center gives half the width and Far gives the full width,
    /// so an 80-wide text gives 40 or 80.
    /// </summary>
    private static float GetHorizontalOffset(FloatPoint size, DrawingState4 state)
    {
        switch (state.GetFillPen())
        {
            case TextAlignmentKind.Center:
                return size.GetX() / 2f;
            case TextAlignmentKind.Far:
                return size.GetX();
            case TextAlignmentKind.Near:
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Chooses by the same GetFillPen value as GetHorizontalOffset and returns 0, half or all of
    /// the height.
    /// </summary>
    private static float GetVerticalOffset(FloatPoint size, DrawingState4 state)
    {
        switch (state.GetFillPen())
        {
            case TextAlignmentKind.Center:
                return size.GetY() / 2f;
            case TextAlignmentKind.Far:
                return size.GetY();
            case TextAlignmentKind.Near:
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Returns the X of a line inside the box, with GetOpacity acting as the left inset and
    /// GetScaleY as the right. With a box of 200, a line of 100 and values 10 and 20, this gives 35
    /// for Center, 80 for Far and 10 for Near.
    /// </summary>
    private static float GetLineX(FloatPoint lineSize, FloatPoint boxSize, DrawingState4 state)
    {
        switch (state.GetFillPen())
        {
            case TextAlignmentKind.Center:
                return (boxSize.GetX() - lineSize.GetX() - state.GetOpacity() - state.GetScaleY()) / 2f;
            case TextAlignmentKind.Far:
                return boxSize.GetX() - lineSize.GetX() - state.GetScaleY();
            case TextAlignmentKind.Near:
            default:
                return state.GetOpacity();
        }
    }

    /// <summary>
    /// Vertical alignment is read from GetOutlinePen, and the result is the first baseline. With
    /// ascent 12, box height 100 and text height 40, this gives 42 for Center and 72 for Far.
    /// </summary>
    private static float GetFirstLineY(FloatPoint textSize, FloatPoint boxSize, TextFont2 font, DrawingState4 state)
    {
        switch (state.GetOutlinePen())
        {
            case TextAlignmentKind.Center:
                return font.GetAscent() + (boxSize.GetY() - textSize.GetY()) / 2f;
            case TextAlignmentKind.Far:
                return font.GetAscent() + boxSize.GetY() - textSize.GetY();
            case TextAlignmentKind.Near:
            default:
                return font.GetAscent();
        }
    }

    /// <summary>
    /// Removes every occurrence of a resource string, trims surrounding whitespace and newlines,
    /// then splits on '\n'. Empty text yields a single empty line.
    /// </summary>
    private static string[] SplitLines(string text)
    {
        return text.Replace(ResourceStrings2.GetString(-923330462), string.Empty).Trim().Trim(new char[] { '\n' }).Split(new char[] { '\n' });
    }

    /// <summary>
    /// The width is that of the widest line, and the height is the font height times the line
    /// count; three lines at height 14 give 42.
    /// </summary>
    private static FloatPoint MeasureText(string text, TextFont2 font)
    {
        string[] lines = SplitLines(text);
        float maxWidth = 0f;
        foreach (string line in lines)
        {
            float width = font.MeasureWidth(line);
            if (width > maxWidth)
            {
                maxWidth = width;
            }
        }
        return new FloatPoint(maxWidth, font.GetHeight() * lines.Length);
    }

    /// <summary>
    /// Commits the state's brush to the current node if needed. It then makes a new sibling node
    /// current, which inherits the old node's transform.
    /// </summary>
    private void PrepareGroup()
    {
        ApplyPendingAppearance();
        StartNewNode();
    }

    /// <summary>
    /// A state with only a pen set still passes the check below, so its brush is stored as the
    /// node's nested entity. A node that already has a nested entity with children is left
    /// unchanged.
    /// </summary>
    private void ApplyPendingAppearance()
    {
        if (currentNode.GetNestedEntity() != null && currentNode.GetNestedEntity().ChildCount() != 0)
        {
            return;
        }
        if (currentState.IsPenUnset() && currentState.IsBrushUnset())
        {
            return;
        }
        currentNode.SetNestedEntity(currentState.GetBrush());
    }

    /// <summary>
    /// The new node copies the current node's transform and is added to the current node's parent.
    /// That parent must be a ContainerElement, or the cast throws.
    /// </summary>
    private void StartNewNode()
    {
        VisitableNode2 node = new VisitableNode2();
        node.SetCurrent(currentNode.GetCurrent());
        ((ContainerElement)currentNode.GetParent()).AddChild(node);
        currentNode = node;
    }

    /// <summary>
    /// When filled is set, styleIndex is taken as an ARGB color for a solid fill. Otherwise it
    /// selects a brush from styleTable.
    /// </summary>
    private Brush3 CreateFill(bool filled, int styleIndex)
    {
        if (filled)
        {
            return new SolidFill(new ArgbColor3(styleIndex));
        }
        return BrushConverter4.ToBrush(styleTable.GetHqzItem(styleIndex));
    }

    /// <summary>
    /// The stroked variants take the pen selected by styleIndex and no fill. The filled variants
    /// below take a fill and no pen.
    /// </summary>
    private void AddToCurrent(ShapeGroup group, int styleIndex)
    {
        AddToCurrent(group, ShapeExtensions.ToStyledLine(styleTable.GetKkrItem(styleIndex)), (Brush3)null);
    }

    private void AddToCurrent(ShapeGroup group, bool filled, int styleIndex)
    {
        AddToCurrent(group, (PenSettings)null, CreateFill(filled, styleIndex));
    }

    private void AddToCurrent(PathGeometry3 path, int styleIndex)
    {
        AddToCurrent(path, ShapeExtensions.ToStyledLine(styleTable.GetKkrItem(styleIndex)), (Brush3)null);
    }

    private void AddToCurrent(PathGeometry3 path, bool filled, int styleIndex)
    {
        AddToCurrent(path, (PenSettings)null, CreateFill(filled, styleIndex));
    }

    /// <summary>
    /// Any pen, fill or transform already on the group is replaced by the given pen, the given fill
    /// and the resolved state transform.
    /// </summary>
    private void AddToCurrent(ShapeGroup group, PenSettings pen, Brush3 fill)
    {
        group.SetPenSettings(pen);
        group.SetFill(fill);
        group.SetCurrent(currentState.GetResolved());
        currentNode.AddChild(group);
    }

    private void AddToCurrent(PathGeometry3 path, PenSettings pen, Brush3 fill)
    {
        ShapeGroup group = new ShapeGroup();
        group.AddChild(path);
        group.SetPenSettings(pen);
        group.SetFill(fill);
        group.SetCurrent(currentState.GetResolved());
        currentNode.AddChild(group);
    }

    /// <summary>
    /// Adds the arc, then a line from the rectangle's center to the arc's start, and closes the
    /// path into a pie shape. If the arc produced no segments, the line starts at the zero vector.
    /// </summary>
    private PathGeometry3 CreatePiePath(FloatRect rect, float startAngle, float sweepAngle)
    {
        PathGeometry3 path = new PathGeometry3();
        float centerX = rect.GetX() + rect.GetWidth() / 2f;
        float centerY = rect.GetY() + rect.GetHeight() / 2f;
        path.AddCurves(new EllipseArcConverter(rect, (double)startAngle, (double)sweepAngle));
        Vector3D2 arcStart = path.ChildCount() > 0 ? ((BezierSegment)path[0]).GetCurve().GetStartPoint() : Vector3D2.Zero;
        path.AddLine(new Vector3D2((double)centerX, (double)centerY), arcStart);
        path.SetClosed(true);
        return path;
    }
}
