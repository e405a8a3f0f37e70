/*
 * Turns a CAD reader's drawing callbacks into a tree of visitable nodes: Create picks a shape
 * renderer for the reader, builds this visitor over it and returns the root node. Each Visit call
 * takes pen, brush, fill mode and display transform from the renderer's canvas state and appends a
 * shape to the current node. Between EndBatch and BeginLayer, geometry instead collects into a
 * path that SetVisible moves into a batch group, which FillBatch, EndGroup or Flush commit as a
 * shape, or SetState attaches as a clip. OnEndDocument and OnBeginScope push and pop nested nodes,
 * and the state's clip is attached when a scope closes.
 */
using System.Collections;

internal sealed class DrawingBuilder : RenderingVisitor
{
    /// <summary>
    /// Position last passed to AddText, before any substitution; Empty until the first text
    /// arrives.
    /// </summary>
    private Offset2D lastTextPosition = Offset2D.Empty;

    private readonly ShapeRendererBase renderer = null;

    /// <summary>
    /// Group gathering paths in batch mode; null before the first EndBatch and after each commit or
    /// SetState.
    /// </summary>
    private ShapeGroup batchGroup = null;

    /// <summary>
    /// Set by EndBatch and cleared only by BeginLayer, so it stays true after a batch is committed.
    /// </summary>
    private bool inBatch = false;

    /// <summary>
    /// Path that batch-mode geometry is appended to; created by EnsurePath and handed to batchGroup
    /// by SetVisible.
    /// </summary>
    private PathGeometry3 currentPath = null;

    private readonly VisitableNode2 rootNode = null;

    private VisitableNode2 currentNode = null;

    /// <summary>
    /// Nodes saved by OnEndDocument and restored by OnBeginScope, so those calls must pair up;
    /// popping an empty Stack throws InvalidOperationException.
    /// </summary>
    private readonly Stack nodeStack = new Stack();

    private DrawingBuilder(CadFileReader reader, ShapeRendererBase shapeRenderer, FloatPoint size)
    {
        renderer = shapeRenderer;
        rootNode = new VisitableNode2();
        VisitableNode2 layer = new VisitableNode2();
        rootNode.AddChild(layer);
        currentNode = layer;
        FloatRect bounds = reader.GetBounds();
        // Scales the drawing bounds onto the requested size; a zero width or height in the bounds
        // keeps a scale of 1 on that axis. For example, a 200×100 area on a 400×400 target gives
        // scales of 2 and 4.
        float scaleX = bounds.GetWidth() != 0 ? size.GetX() / bounds.GetWidth() : 1f;
        float scaleY = bounds.GetHeight() != 0 ? size.GetY() / bounds.GetHeight() : 1f;
        currentNode.SetCurrent(new Transform2((double)scaleX, 0d, 0d, (double)scaleY, 0d, 0d));
        // Prepend makes the translation act before the scale, so a point maps to ((x - X) *
        // scaleX, (y - Y) * scaleY); with bounds at X 50 and scaleX 2, x 60 lands at 20.
        currentNode.GetCurrent().Translate((double)(- bounds.GetX()), (double)(- bounds.GetY()), MatrixOrder.Prepend);
    }

    public static VisitableNode2 LoadFromBytes(byte[] data, FloatPoint size, BoolState state)
    {
        CadFileReader reader = new CadFileReader(data);
        VisitableNode2 result = Create(reader, size, state);
        return result;
    }

    public static VisitableNode2 Create(CadFileReader reader, FloatPoint size, BoolState state)
    {
        ShapeRendererBase shapeRenderer = ShapeRendererBase.CreateRenderer(reader.GetRendererKind());
        DrawingBuilder builder = new DrawingBuilder(reader, shapeRenderer, size);
        // The builder must exist before Initialize because the renderer receives it as its
        // visitor; the caller gets the root node, one level above the scaled layer.
        shapeRenderer.Initialize(reader, (RenderingVisitor)builder, state);
        return builder.GetRootLayer();
    }

    internal override void InitializeExtent()
    {
        FloatPoint extent = renderer.GetContext().GetExtent();
        renderer.SetOffset(extent);
        renderer.GetState().SetCustomExtent(extent);
    }

    internal override void VisitNote(Offset2D position, string text)
    {
        AddText(position, text);
    }

    internal override void VisitLabel(Offset2D position, string text)
    {
        AddText(position, text);
    }

    private void AddText(Offset2D position, string text)
    {
        // With the CastTextFrameDiscard flag set, text given again at the previous position
        // continues where the last text ended instead of starting over there.
        bool continuesText = (renderer.GetState().GetSnapFlags() & SnapFlags.CastTextFrameDiscard) != 0;
        Offset2D givenPosition = position;

        if (continuesText && position == lastTextPosition)
        {
            position = renderer.GetPaint();
        }
        // The given position, not the substituted one, is remembered, so repeated calls at one
        // position keep chaining: at (10,20) with a first text 30 wide, the second is drawn at
        // (40,20).
        lastTextPosition = givenPosition;
        CanvasState state = renderer.GetState();
        FloatPoint textSize = state.MeasureText(text);
        TextShape shape = new TextShape(state.GetFontMetrics(), state.GetSecondaryColor(), ArgbColor3.Transparent, (Vector3D2)position, text, textSize, (float)state.GetOffsetX());
        // points[0] is read back after ComputeGlyphTransform receives the array, so any change it
        // writes there becomes the shape's position.
        Offset2D[] points = new Offset2D[1] { position };

        shape.SetCurrent(state.ComputeGlyphTransform(points, textSize, shape.GetFont()));
        shape.SetPosition((Vector3D2)points[0]);
        // The background is added before the text shape, so it precedes the text among the node's
        // children.
        AddTextBackground(shape);
        currentNode.AddChild(shape);

        if (continuesText)
        {
            // Moves the paint position to the end of this text along X, where the next continued
            // text starts.
            renderer.SetPaint(new Offset2D(position.GetX() + textSize.GetX(), position.GetY()));
        }
    }

    internal override void VisitPointAnnotation(Offset2D point, ArgbColor3 color)
    {
        // A point annotation is a shape built from two equal points and has only a pen, so its
        // own pen is passed on with no brush.
        ShapeGroup group = ShapeGroup.FromShapeUnion((Vector3D2)point, (Vector3D2)point);
        group.SetPen(new PenSettings(color));
        AddShape(group, group.GetPen(), (Brush3)null);
    }

    internal override void VisitPoint(Offset2D point)
    {
        Offset2D[] segment = default;

        // In batch mode the segment from the current paint position to the point joins the pending
        // path; otherwise it becomes a stroke-only shape. The paint position is not moved either
        // way.
        if (inBatch)
        {
            EnsurePath();
            segment = new Offset2D[2] { renderer.GetPaint(), point };
            currentPath.AddPolyline(Vector3D2.FromPointFArray(segment));
        }
        else
        {
            ShapeGroup group = ShapeGroup.FromShapeUnion((Vector3D2)renderer.GetPaint(), (Vector3D2)point);
            AddShape(group, true, false);
        }
    }

    internal override void VisitSolid(FloatRect bounds)
    {
        ShapeGroup group = ShapeGroup.FromBounds(bounds);
        AddShape(group, true, true);
    }

    internal void FillRectOnly(FloatRect bounds)
    {
        ShapeGroup group = ShapeGroup.FromBounds(bounds);
        AddShape(group, true, false);
    }

    internal override void VisitBody(FloatRect bounds)
    {
        ShapeGroup group = ShapeGroup.FromBounds(bounds);
        AddShape(group, false, true);
    }

    internal override void VisitGroup(FloatRect bounds)
    {
        ShapeGroup group = ShapeGroup.FromBounds(bounds);
        AddShape(group, false, true, true);
    }

    internal override void VisitFaceSet(ReaderState2 state, PenSettings pen, Brush3 brush)
    {
        ShapeGroup group = new ShapeGroup();
        // Each region rectangle becomes its own child path, and the caller's pen and brush are
        // used instead of the canvas state's.
        for (int i = 0; i < state.GetRegions().Count; ++i)
        {
            group.AddChild(PathGeometry3.FromRectangle(state.GetRegions()[i]));
        }
        AddShape(group, pen, brush);
    }

    internal override void VisitPolygon(Offset2D[] points)
    {
        // An empty array adds nothing. In batch mode the points extend the pending path without
        // finishing it, so later geometry joins the same figure; outside it they form an open,
        // stroke-only path.
        if (points.Length != 0)
        {
            if (inBatch)
            {
                EnsurePath();
                currentPath.AddPolyline(Vector3D2.FromPointFArray(points));
            }
            else
            {
                ShapeGroup group = PathFactory2.BuildPath(points, false);
                AddShape(group, true, false);
            }
        }
    }

    internal override void VisitPointList(Offset2D[] points)
    {
        if (points.Length != 0)
        {
            if (inBatch)
            {
                // In batch mode the points are appended as Bezier segments rather than straight
                // lines.
                EnsurePath();
                currentPath.AddBezierSegments(Vector3D2.FromPointFArray(points));
            }
            else
            {
                ShapeGroup group = PathFactory2.BuildOpenPath(points);
                AddShape(group, true, false);
            }
        }
    }

    internal override void VisitOpenPolygonSet(Offset2D[][] polygons)
    {
        if (polygons != null)
        {
            if (inBatch)
            {
                // Each polygon is finished as its own open figure, so none joins the next.
                foreach (Offset2D[] polygon in polygons)
                {
                    EnsurePath();
                    currentPath.AddPolyline(Vector3D2.FromPointFArray(polygon));
                    SetVisible(false);
                }
            }
            else
            {
                ShapeGroup group = PathFactory2.BuildPaths(polygons, false);
                AddShape(group, true, false);
            }
        }
    }

    internal override void VisitPolyline(Offset2D[] points)
    {
        if (points.Length != 0)
        {
            // In batch mode the polyline is finished as a closed figure; outside it the shape gets
            // both stroke and fill.
            if (inBatch)
            {
                EnsurePath();
                currentPath.AddPolyline(Vector3D2.FromPointFArray(points));
                SetVisible(true);
            }
            else
            {
                ShapeGroup group = PathFactory2.BuildPath(points, true);
                AddShape(group, true, true);
            }
        }
    }

    internal void StrokePolygon(Offset2D[] points)
    {
        if (points.Length != 0)
        {
            ShapeGroup group = PathFactory2.BuildPath(points, true);
            AddShape(group, false, true);
        }
    }

    internal void FillPolygonOnly(Offset2D[] points)
    {
        if (points.Length != 0)
        {
            ShapeGroup group = PathFactory2.BuildPath(points, true);
            AddShape(group, true, false);
        }
    }

    internal override void VisitPolygonSet(Offset2D[][] polygons)
    {
        if (polygons.Length != 0)
        {
            // Each polygon becomes a closed figure in batch mode; outside it they are stroked and
            // filled as one group.
            if (inBatch)
            {
                foreach (Offset2D[] polygon in polygons)
                {
                    EnsurePath();
                    currentPath.AddPolyline(Vector3D2.FromPointFArray(polygon));
                    SetVisible(true);
                }
            }
            else
            {
                ShapeGroup group = PathFactory2.BuildPaths(polygons, true);
                AddShape(group, true, true);
            }
        }
    }

    internal override void VisitLineSegment(FloatRect bounds, Offset2D start, Offset2D end)
    {
        ShapeGroup group = PathFactory2.CreateLinePath(bounds, start, end);
        AddShape(group, true, false);
    }

    internal override void VisitElement(FloatRect bounds)
    {
        ShapeGroup group = PathFactory2.CreateRectanglePath(bounds);
        AddShape(group, true, true);
    }

    internal void FillEllipseOnly(FloatRect bounds)
    {
        ShapeGroup group = PathFactory2.CreateRectanglePath(bounds);
        AddShape(group, true, false);
    }

    internal void StrokeEllipse(FloatRect bounds)
    {
        ShapeGroup group = PathFactory2.CreateRectanglePath(bounds);
        AddShape(group, false, true);
    }

    internal override void VisitDimension(FloatRect bounds, Offset2D start, Offset2D end)
    {
        ShapeGroup group = PathFactory2.CreateRoundedRectPath(bounds, start, end);
        AddShape(group, true, true);
    }

    internal void FillRoundedRectOnly(FloatRect bounds, float startAngle, float sweepAngle)
    {
        ShapeGroup group = PathFactory2.CreateRoundedRectPathOffset(bounds, startAngle, sweepAngle);
        AddShape(group, true, false);
    }

    internal override void VisitCurve(FloatRect bounds, Offset2D start, Offset2D end)
    {
        ShapeGroup group = PathFactory2.CreateCornerPath(bounds, start, end);
        AddShape(group, true, true);
    }

    internal override void VisitStyledElement(FloatRect bounds, FloatPoint radius)
    {
        ShapeGroup group = PathFactory2.CreateRoundedRectangle(bounds, radius);
        AddShape(group, true, true);
    }

    internal override void VisitBinaryLink(FloatRect sourceBounds, FloatRect bounds, byte[] data)
    {
        VisitableNode2 node = new VisitableNode2();
        // The bitmap sits at the destination bounds in its own node, which carries the current
        // display transform.
        Vector3D2 location = new Vector3D2((double)bounds.GetLeft(), bounds.GetTop());
        FloatPoint size = new FloatPoint(bounds.GetWidth(), bounds.GetHeight());
        BitmapTexture texture = new BitmapTexture(location, size, data);
        node.AddChild(texture);
        node.SetCurrent(renderer.GetState().GetDisplayTransform().Clone());
        currentNode.AddChild(node);
    }

    internal override void VisitEmbeddedImage(FloatRect sourceBounds, FloatRect bounds, Transform2 transform, ArgbColor3 color, ImageFormat2 format, byte[] data)
    {
        VisitableNode2 node = new VisitableNode2();
        Vector3D2 location = new Vector3D2((double)bounds.GetLeft(), bounds.GetTop());
        FloatPoint size = new FloatPoint(bounds.GetWidth(), bounds.GetHeight());
        BitmapTexture texture = new BitmapTexture(location, size, data);
        node.AddChild(texture);
        node.SetCurrent(renderer.GetState().GetDisplayTransform().Clone());
        // Prepending applies the image's own transform before the display transform.
        node.GetCurrent().Multiply(transform, MatrixOrder.Prepend);
        currentNode.AddChild(node);
    }

    private void AddShape(ShapeGroup group, bool stroke, bool fill)
    {
        AddShape(group, stroke, fill, false);
    }

    private void AddShape(ShapeGroup group, bool stroke, bool fill, bool solidFill)
    {
        // Stroke takes the state's pen and fill takes its brush; either may still be null if the
        // state has none.
        CanvasState state = renderer.GetState(); PenSettings pen = stroke ? state.GetLayout() : null; Brush3 brush = fill ? state.GetRunLayout() : null;

        // solidFill swaps an existing brush for a solid fill of the state's fill brush, but never
        // adds a brush where fill gave none.
        if (solidFill)
        {
            if (brush != null)
            {
                brush = new SolidFill(state.GetFillBrush());
            }
        }
        AddShape(group, pen, brush);
    }

    private void AddShape(ShapeGroup group, PenSettings pen, Brush3 brush)
    {
        // A shape with neither pen nor brush would draw nothing, so it is dropped.
        if (pen == null && brush == null)
        {
            return;
        }
        group.SetPen(pen);
        group.SetBrush(brush);
        CanvasState state = renderer.GetState();
        group.SetClip(ShapeRendererBase.ConvertFillMode(state.GetAlignment()));
        group.SetCurrent(state.GetDisplayTransform().Clone());
        currentNode.AddChild(group);
    }

    internal override void ApplyOptions(FillRule options)
    {
        // Outside batch mode the option is ignored; inside it, only the batch group's fill mode is
        // updated.
        if (inBatch)
        {
            batchGroup.SetClip(ShapeRendererBase.ConvertFillMode(renderer.GetState().GetAlignment()));
        }
    }

    private void AddTextBackground(TextShape shape)
    {
        ShapeGroup group = ShapeGroup.FromBounds(new FloatRect(shape.GetPosition().ToPointF(), shape.GetSize()));
        group.SetBrush(new SolidFill(renderer.GetState().GetFillBrush()));
        group.SetCurrent(shape.GetCurrent().Clone());
        // Prepending the shift by minus the ascent moves the box up by the ascent in text space,
        // so its top sits one ascent above the text position.
        group.GetCurrent().Translate(0d, (double)(- shape.GetFont().GetAscent()), MatrixOrder.Prepend);
        currentNode.AddChild(group);
    }

    internal VisitableNode2 GetRootLayer()
    {
        return rootNode;
    }

    private void EnsurePath()
    {
        if (currentPath == null)
        {
            currentPath = new PathGeometry3();
        }
    }

    internal override void CloseFigure()
    {
        SetVisible(true);
    }

    internal override void EndBatch()
    {
        // Enters batch mode with a fresh batch group; geometry collects there until FillBatch,
        // EndGroup, Flush or SetState takes it.
        inBatch = true;
        batchGroup = new ShapeGroup();
    }

    internal override void BeginLayer()
    {
        // Finishes any pending path as open and leaves batch mode; the batch group itself waits
        // for a later commit.
        SetVisible(false);
        ApplyBatchTransform();
        inBatch = false;
    }

    internal override void BeginBatch()
    {
        ApplyBatchTransform();
    }

    private void ApplyBatchTransform()
    {
        // Only the first call for a batch group sets its transform, so the display transform at
        // that moment applies to the whole batch.
        if (inBatch && batchGroup.GetCurrent() == null)
        {
            batchGroup.SetCurrent(renderer.GetState().GetDisplayTransform().Clone());
        }
    }

    public override void SetVisible(bool closed)
    {
        // With no pending path this does nothing; otherwise the path is marked closed or open and
        // moved into the batch group, and the next EnsurePath starts a new one.
        if (currentPath == null)
        {
            return;
        }
        currentPath.SetClosed(closed);
        batchGroup.AddChild(currentPath);
        currentPath = null;
    }

    internal override void FillBatch()
    {
        // Fill-only commit: nothing happens without a batch group or a state brush, and the last
        // path is closed first.
        Brush3 brush = renderer.GetState().GetRunLayout();
        if (batchGroup == null || brush == null)
        {
            return;
        }
        SetVisible(true);
        batchGroup.SetBrush(brush);
        CommitBatch();
    }

    internal override void EndGroup()
    {
        // Stroke-only commit that needs a state pen; the last path is left open.
        PenSettings pen = renderer.GetState().GetLayout();
        if (batchGroup == null || pen == null)
        {
            return;
        }
        SetVisible(false);
        batchGroup.SetPen(pen);
        CommitBatch();
    }

    internal override void Flush()
    {
        // Commits with whatever pen and brush exist, needing at least one; the last path is left
        // open.
        Brush3 brush = renderer.GetState().GetRunLayout(); PenSettings pen = renderer.GetState().GetLayout(); if (batchGroup == null || (brush == null && pen == null))
        {
            return;
        }
        SetVisible(false);
        batchGroup.SetBrush(brush);
        batchGroup.SetPen(pen);
        CommitBatch();
    }

    private void CommitBatch()
    {
        // After this, the next batch needs EndBatch to create a new group.
        currentNode.AddChild(batchGroup);
        batchGroup = null;
    }

    internal override void SetState(DrawState state)
    {
        // Instead of being drawn, the batch geometry becomes the clip of the current node and the
        // group is dropped.
        if (batchGroup == null)
        {
            return;
        }
        SetVisible(true);
        AttachClip(batchGroup);
        batchGroup = null;
    }

    internal override void OnEndDocument()
    {
        // Saves the current node and nests a new child under it; the matching OnBeginScope returns
        // to the saved node.
        nodeStack.Push(currentNode);
        VisitableNode2 node = new VisitableNode2();
        currentNode.AddChild(node);
        currentNode = node;
    }

    internal override void AddClipRect(FloatRect bounds)
    {
        // Closes the current node first, then adds the bounds to the state's clip geometry, which
        // the next ApplyPendingClip attaches to the new sibling.
        OnEndScope();
        StoreHandle clip = renderer.GetState().GetClipGeometry();
        clip.Add(bounds);
    }

    internal override void OnEndElement(FloatRect bounds)
    {
        OnEndScope();
        StoreHandle clip = renderer.GetState().GetClipGeometry();
        // Like AddClipRect, except the clip geometry is replaced by the bounds rather than
        // extended.
        clip.Set(bounds);
    }

    internal override void OnEndScope()
    {
        // Attaches any pending clip to the node being left, then continues in a sibling with the
        // same transform.
        ApplyPendingClip();
        StartSiblingNode();
    }

    internal override void OnBeginScope()
    {
        ApplyPendingClip();
        currentNode = (VisitableNode2)nodeStack.Pop();
    }

    private void AttachClip(ShapeGroup group)
    {
        // The group's transform is pushed down to its children and cleared, so the clip geometry
        // carries the transform itself.
        if (group.GetCurrent() != null)
        {
            group.PropagateToChildren(group.GetCurrent());
            group.SetCurrent(null);
        }
        currentNode.SetNestedEntity(group);
    }

    private void ApplyPendingClip()
    {
        CanvasState state = renderer.GetState(); if (state.HasClipGeometry())
        {
            // The state's clip is attached only when the node has no clip yet or an empty one, so
            // an existing non-empty clip is kept.
            if (currentNode.GetNestedEntity() == null || currentNode.GetNestedEntity().ChildCount() == 0)
            {
                ShapeGroup clip = BinaryRecordReader5.ToResultList(state.GetClipGeometry());
                AttachClip(clip);
            }
        }
    }

    private void StartSiblingNode()
    {
        VisitableNode2 node = new VisitableNode2();
        ContainerElement parent = (ContainerElement)currentNode.GetParent();
        // The sibling receives the current node's transform; with no parent it is left detached
        // from the tree.
        node.SetCurrent(currentNode.GetCurrent());
        if (parent != null)
        {
            parent.AddChild(node);
        }
        currentNode = node;
    }
}
