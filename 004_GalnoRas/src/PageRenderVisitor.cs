/*
 * Flattens a drawing tree for display. It visits each node and composes the node's transform onto
 * a stack, then builds a new tree of copies whose coordinates already include those transforms. A
 * second stack of output containers moves in step with the first: entering a group pushes onto
 * both stacks and leaving it pops both. An annotation fill with a non-identity brush, or an image
 * with shear, is drawn into a bitmap when the view state is active. Otherwise a warning is logged
 * and the element is copied. Coordinates are clamped to the Int16 range.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
#pragma warning disable
sealed class PageRenderVisitor : NodeVisitor, IAnnotationSink
{
    #region Contructors

    /// <summary>
    /// The walk starts with an identity transform and a placeholder root container; visiting a
    /// SizeDescriptor replaces that root.
    /// </summary>
    PageRenderVisitor(ViewState2 viewState)
    {
        this.viewState = viewState;
        this.transforms.Push(new TransformMatrix());
        this.containers.Push(new CloneableNode());
        this.imageLayout = new ImageLayoutBuilder(viewState.State(), null);
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Visit and Leave calls come in pairs, so after the walk the root container is back on top of
    /// the stack and is returned.
    /// </summary>
    internal static DrawingElement2 Render(DrawingElement2 source, ViewState2 context) {
        PageRenderVisitor visitor = new PageRenderVisitor(context);
        source.Accept(visitor);
        return visitor.CurrentContainer();
    }

    #region Visitor members
    public override void Visit(SizeDescriptor shape)
    {
        // The page descriptor becomes the new root. Anything already added to earlier containers
        // is dropped from the result, and the transform stack is left as it is.
        SizeDescriptor shapeCopy = new SizeDescriptor(shape.Size(), shape.PageIndex(), shape.IsRotated());

        this.containers.Clear();
        this.containers.Push(shapeCopy);
    }

    public override void Visit(CloneableNode shape)
    {
        this.PushContainer(shape);
    }

    public override void Leave(CloneableNode shape)
    {
        this.PopContainer();
    }

    public override void Visit(AnnotationShape shape)
    {
        // The annotation's own format is composed onto the stack. The copy's format is then
        // cleared, and the combined transform is applied to its coordinates directly, so the copy
        // ends up in page space.
        this.PushTransform(shape.Format());
        AnnotationShape shapeCopy = shape.Duplicate();
        shapeCopy.SetFormat(null);
        // The mask is transformed with the combined transform, which already includes this
        // annotation's format.
        shapeCopy.SetTarget(this.TransformMask(shapeCopy.Target()));
        shapeCopy.ApplyTransform(CurrentTransform());
        // Paint calls back into the IAnnotationSink methods below, which clamp the points of point
        // paths and Bézier segments; path figures are left as they are.
        shapeCopy.GetGeometry().Paint(this);
        // A rasterized annotation is added as a bitmap inside RenderBitmap, so the vector copy is
        // added only when rasterizing does not happen.
        if (!this.TryRasterize(shapeCopy))
            this.CurrentContainer().AddChild(shapeCopy);
        this.PopTransform();
    }

    void IAnnotationSink.Visit(PathFigure shape)
    {
    }

    void IAnnotationSink.RebuildAfterChange(PathFigure shape)
    {
    }

    void IAnnotationSink.Visit(PointPath shape)
    {
        // Each point is clamped and written back in place.
        for (Int32 i = 0; i < shape.GetPoints().Count(); ++i)
            shape.GetPoints()[i] = Clamp(shape.GetPoints()[i]);
    }

    void IAnnotationSink.Visit(BezierSegment shape)
    {
        shape.Control1(this.Clamp(shape.Control1()));
        shape.Control2(this.Clamp(shape.Control2()));
        shape.StartPoint(this.Clamp(shape.StartPoint2()));
        shape.EndPoint(this.Clamp(shape.EndPoint2()));
    }

    Boolean TryRasterize(AnnotationShape shape)
    {
        BrushTileBase graphics = shape.GetFill() as BrushTileBase;
        // Only BrushTileBase fills with a non-identity brush are rasterized; a missing fill or an
        // identity brush keeps the shape as vectors.
        if (graphics?.GetBrush() == null || graphics.GetBrush().IsIdentity())
            return false;

        if (viewState.IsActive()) {
            BoundsCalculator2 renderer = new BoundsCalculator2();
            // The shape is already transformed, so applyTransformation is false and the canvas is
            // only shifted to the measured bounds; the shape's own geometry is the mask.
            this.Rasterize(shape, renderer.Measure(shape), shape.GetGeometry().Clone(), false);
            return true;
        } else {
            this.WarnNotRasterized();
            return false;
        }
    }

    void WarnNotRasterized()
    {
        this.viewState.Handle().Log(LogLevel3.Warning, LogCategory.Rendering, "Element with complex transformation has not been rasterized. Rendering may be incorrect.");
    }

    public override void Visit(DrawingShape shape)
    {
        // An image that does not resolve is dropped.
        if (shape.Resolve(this, this.imageLayout, CurrentTransform()) == null)
            return;
        // Only shear counts here: scaling and translation are still "untransformed". With shear,
        // the image is rasterized if the view state is active; if not, a warning is logged and the
        // image is copied.
        Boolean untransformed = FloatComparer.IsZero(CurrentTransform().ShearX()) && FloatComparer.IsZero(CurrentTransform().ShearY());
        if (untransformed || !this.viewState.IsActive()) {
            if (!untransformed)
                this.WarnNotRasterized();
            this.CopyImage(shape, untransformed);
        } else {
            this.RasterizeImage(shape);
        }
    }

    void RasterizeImage(DrawingShape shape)
    {
        // The four corners of the bounds are mapped through the current transform. The resulting
        // polygon becomes the mask, and its bounding box becomes the canvas area.
        PointF[] bounds = CurrentTransform().TransformPoints(shape.Bounds());
        var mask = PathBuilder.FromPoints(bounds, false, true);
        this.Rasterize(shape, GeometryHelpers.GetBoundingBox(bounds), mask, true);
    }

    void Rasterize(DrawingElement2 shape, RectangleF canvasBounds, PathBuilder mask, Boolean applyTransformation)
    {
        var canvas = new CloneableNode();
        // The translation is appended after any cloned transform, so the canvas's top-left corner
        // lands on the bitmap origin. For bounds at (50, 20), the point (50, 20) is drawn at pixel
        // (0, 0).
        canvas.SetFormat(applyTransformation ? CurrentTransform().Clone() : new TransformMatrix());
        canvas.Format().Translate(-canvasBounds.X, -canvasBounds.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
        canvas.AddChild(shape);

        this.RenderBitmap(canvas, canvasBounds, mask);
    }

    void RenderBitmap(DrawingElement2 shape, RectangleF canvasBounds, PathBuilder mask)
    {
        Byte[] bitmapData;
        try
        {
            // The bitmap's pixel size comes from the canvas size in points.
            using (var canvas = new BitmapCanvas(UnitConverter5.PointsToPixelsInt(canvasBounds.Width), UnitConverter5.PointsToPixelsInt(canvasBounds.Height))) {
                using (var renderer = new Graphics2(canvas)) {
                    renderer.SetTextAntiAliasGridFit();
                    new NodeRenderer(this.viewState.Context()).RenderNode(shape, renderer);
                }
                using(var imageStream=new MemoryStream())
                {
                    canvas.Save(imageStream, 100);
                    bitmapData = imageStream.ToArray();
                }
            }
        } catch (Exception ex) {
            // Any failure while drawing or encoding drops the element: nothing is added to the
            // container, and a warning is logged.
            this.viewState.Handle().Log(LogLevel3.Warning, LogCategory.Rendering, "Element could not be rasterized and has been omitted: " + ex.Message);
            bitmapData = null;
        }
        if (bitmapData == null)
            return;
        // The bitmap goes back at the canvas bounds' position and size, inside a container clipped
        // by the mask.
        var bitmap = new DrawingShape(canvasBounds.Location, canvasBounds.Size, bitmapData);
        var bitmapFill = new CloneableNode();
        bitmapFill.SetTarget(mask);
        bitmapFill.AddChild(bitmap);

        CurrentContainer().AddChild(bitmapFill);
    }

    void CopyImage(DrawingShape source, Boolean untransformed)
    {
        // The position always comes from the transformed bounds. The size comes from them only
        // when there is no shear; otherwise the original bounds' size is used. Both are clamped.
        RectangleF shapeBounds = CurrentTransform().TransformBounds(source.Bounds());
        PointF shapeLocation = Clamp(shapeBounds.Location);
        SizeF shapeSize = untransformed ? shapeBounds.Size : source.Bounds().Size;
        DrawingShape shapeCopy = new DrawingShape(shapeLocation, Clamp(shapeSize), source.Data(), source.Style());
        this.CurrentContainer().AddChild(shapeCopy);
    }

    public override void Visit(StyledText source)
    {
        this.PushTransform(source.Format());
        // Text is not transformed geometrically; the copy carries the combined transform as its
        // format.
        StyledText shapeCopy = (StyledText)source.Clone();
        shapeCopy.SetFormat(CurrentTransform().Clone());
        this.CurrentContainer().AddChild(shapeCopy);
        PopTransform();
    }
    #endregion

    #endregion

    #region Private methods

    void PushTransform(TransformMatrix transform)
    {
        TransformMatrix result = CurrentTransform().Clone();
        // Prepend applies the node's own transform to points before the parent's transform. A null
        // format inherits the parent's transform unchanged.
        if (transform != null)
            result.Multiply(transform, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        this.transforms.Push(result);
    }

    void PopTransform()
    {
        this.transforms.Pop();
    }

    TransformMatrix CurrentTransform()
    {
        return this.transforms.Peek();
    }

    void PushContainer(CloneableNode source)
    {
        this.PushTransform(source.Format());
        CloneableNode shapeCopy = new CloneableNode();
        // The transform is pushed before this, so the group's mask includes the group's own
        // format.
        shapeCopy.SetTarget(this.TransformMask(source.Target()));
        this.CurrentContainer().AddChild(shapeCopy);
        this.containers.Push(shapeCopy);
    }

    void PopContainer()
    {
        // Both stacks are popped together, matching the two pushes in PushContainer.
        this.containers.Pop();
        this.transforms.Pop();
    }

    PathBuilder TransformMask(PathBuilder mask)
    {
        if (mask == null)
            return null;
        PathBuilder shapeCopy = mask.Clone();
        shapeCopy.Transform(CurrentTransform());
        return shapeCopy;
    }

    static SizeF Clamp(SizeF source)
    {
        return new SizeF(Clamp(source.Width), Clamp(source.Height));
    }

    static PointF Clamp(PointF source)
    {
        return new PointF(Clamp(source.X), Clamp(source.Y));
    }

    /// <summary>
    /// Values outside the Int16 range are pinned to its ends: 40000 becomes 32767 and -40000
    /// becomes -32768. NaN fails both comparisons and is returned as it is.
    /// </summary>
    static Single Clamp(Single value)
    {
        if (value > (float)Int16.MaxValue)
            return Int16.MaxValue;
        if (value < (float)Int16.MinValue)
            return Int16.MinValue;
        return value;
    }

    #endregion

    #region Fields

    readonly ViewState2 viewState;
    readonly ImageLayoutBuilder imageLayout;
    readonly Stack<ElementBase> containers = new Stack<ElementBase>();
    readonly Stack<TransformMatrix> transforms = new Stack<TransformMatrix>();

    ElementBase CurrentContainer()
    {
        return this.containers.Peek();
    }
    #endregion
}
