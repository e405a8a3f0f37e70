/*
 * Renders drawing elements into a PSD image as the visitor walks them. Page begin and end add the
 * image to and remove it from a registry, which AddClip later uses to find the layer that receives
 * fills. Path and clip elements push and pop states on the ClipPathBuilder, whose stack of
 * transforms is applied to buffered fill geometry when a clip closes and to pictures when they are
 * placed. Brushes, polylines and curves go to the ShapeFillConverter, text goes to a TextRenderer
 * that shares the same clip builder, and each picture is resampled into a new layer.
 */
using System;
using System.Drawing.Drawing2D;
using SelneNo;

internal class ImageRecordHandler : ElementVisitor, IDrawingCommands
{
    private readonly PsdImage image;
    private readonly IRegistry layerRegistry;
    private readonly ShapeFillConverter fillConverter;
    private readonly ClipPathBuilder clipBuilder;
    private readonly TextRenderer textRenderer;

    public ImageRecordHandler(PsdImage image, IRegistry layerRegistry, ClipPathBuilder clipBuilder)
    {
        this.image = image;
        this.layerRegistry = layerRegistry;
        this.fillConverter = new ShapeFillConverter();
        this.clipBuilder = clipBuilder;
        this.textRenderer = new TextRenderer(this.clipBuilder);
    }

    protected PsdImage GetRenderContext()
    {
        return this.image;
    }

    protected ClipPathBuilder GetTransformStack()
    {
        return this.clipBuilder;
    }

    protected ShapeFillConverter GetPathBuffer()
    {
        return this.fillConverter;
    }

    /// <summary>
    /// The image must be registered here before AddClip can look up its layer.
    /// </summary>
    public override void BeginPage(PaperSettings settings)
    {
        base.BeginPage(settings);
        this.layerRegistry.Add(this.image);
    }

    public override void EndPage(PaperSettings settings)
    {
        base.EndPage(settings);
        this.layerRegistry.Remove(this.image);
    }

    /// <summary>
    /// The state is pushed before the hook so that subclasses see it on the stack.
    /// </summary>
    public override void AddPath(ShapeGroup2 group)
    {
        base.AddPath(group);
        this.clipBuilder.PushState((IClipState)group);
        this.OnPrepareRecord(group);
    }

    public override void RemovePath(ShapeGroup2 group)
    {
        base.RemovePath(group);
        this.clipBuilder.PopState(group);
        this.OnFinishRecord(group);
    }

    /// <summary>
    /// The clip state is pushed first so its transform is on the stack when RemoveClip transforms
    /// the buffered paths.
    /// </summary>
    public override void AddClip(CompositeShape clip)
    {
        this.clipBuilder.PushState((IClipState)clip);
        this.OnPrepareRecord(clip);
        PsdLayer layer = this.layerRegistry.Find(this.image);
        this.GetPathBuffer().SetContext(layer);
        this.GetPathBuffer().AddClip(clip);
    }

    /// <summary>
    /// Buffered paths are transformed and committed while the clip's own state is still on the
    /// stack; the state is popped only afterwards.
    /// </summary>
    public override void RemoveClip(CompositeShape clip)
    {
        this.GetPathBuffer().RemoveClip(clip);
        this.GetPathBuffer().TransformPaths(this.GetTransformStack().GetStateStack());
        this.GetPathBuffer().Commit();
        this.GetTransformStack().PopState(clip);
        this.OnFinishRecord(clip);
    }

    /// <summary>
    /// Brush, operation and filter elements are only buffered here and take effect when RemoveClip
    /// commits them.
    /// </summary>
    public override void AddBrush(ClosedShape shape)
    {
        this.GetPathBuffer().AddBrush(shape);
    }

    public override void RemoveBrush(ClosedShape shape)
    {
        this.GetPathBuffer().RemoveBrush(shape);
    }

    public override void ApplyOperation(PolylineShape shape)
    {
        this.GetPathBuffer().ApplyOperation(shape);
    }

    public override void ApplyFilter(BezierCurve2 curve)
    {
        this.GetPathBuffer().ApplyFilter(curve);
    }

    public override void ApplyState(TextShape2 text)
    {
        this.OnPrepareRecord(text);
        this.textRenderer.DrawText(this.image, text);
        this.OnFinishRecord(text);
    }

    /// <summary>
    /// If drawing fails for any reason, the exception is swallowed and a blank clone of the picture
    /// is drawn instead; an exception from that retry propagates.
    /// </summary>
    public override void ApplyStyle(PictureShape picture)
    {
        try
        {
            this.DrawPicture(picture);
        }
        catch
        {
            this.DrawPicture(PictureShape.CloneBlank(picture));
        }
    }

    /// <summary>
    /// Empty virtual hooks that subclasses may override around each record.
    /// </summary>
    public virtual void Reset()
    {
    }

    protected virtual void OnPrepareRecord(IClipState state)
    {
    }

    protected virtual void OnFinishRecord(IClipState state)
    {
    }

    /// <summary>
    /// Loads the picture into a new layer. All stacked transforms except the last are composed and
    /// applied by resampling the pixels. The last transform is applied only as a scale resize, and
    /// the picture is then written at its transformed position.
    /// </summary>
    private void DrawPicture(PictureShape picture)
    {
        using (RasterImage source = (RasterImage)Image.Load(picture.Stream))
        {
            PsdLayer layer = this.GetRenderContext().AddNewLayer();
            TransformMatrix transform = new TransformMatrix();
            // Expects at least one state on the stack; with none, indexing the last element throws
            // IndexOutOfRangeException.
            TransformMatrix[] transforms = this.clipBuilder.GetStateStack().ToArray();
            for (int i = 0; i < transforms.Length - 1; i++)
            {
                transform.Multiply(transforms[i], MatrixOrder.Append);
            }

            AffineMatrix2 affine = new AffineMatrix2();
            affine.SetCoefficients(new double[] { transform.M11, transform.M12, transform.M21, transform.M22, transform.M31, transform.M32 });
            // Resampling happens only for a non-identity composite; the source is resized to the
            // loader's output bounds and refilled with the resampled pixels.
            if (affine.HasTransform())
            {
                TransformedPixelLoader loader = new TransformedPixelLoader(affine.GetCoefficients(), source.Width, source.Height);
                PartialPixelLoader2 partialLoader = new PartialPixelLoader2(source, loader);
                TileProcessor.Process(source.Bounds, partialLoader, null);
                source.Resize(loader.GetOutputBounds().Width, loader.GetOutputBounds().Height, ResizeType.None);
                source.SaveArgb32Pixels(loader.GetOutputBounds(), loader.GetPixels());
            }

            TransformMatrix last = transforms[transforms.Length - 1];
            if (!last.IsIdentity())
            {
                // Only the scale terms are used, for example a 200x100 image with M11 = 1.5 and
                // M22 = 0.5 becomes 300x50.
                source.Resize((int)(source.Width * last.M11), (int)(source.Height * last.M22));
            }

            transform.Multiply(last, MatrixOrder.Append);
            System.Drawing.RectangleF destination = transform.TransformRect(picture.Bounds);
            // The layer must reach the destination offset plus the image size, for example a
            // 300x50 image at (40, 10) needs 340x60.
            int requiredWidth = source.Bounds.Width + (int)destination.X;
            int requiredHeight = source.Bounds.Height + (int)destination.Y;
            if (layer.Bounds.Width < requiredWidth || layer.Bounds.Height < requiredHeight)
            {
                layer.Resize(Math.Max(layer.Width, requiredWidth), Math.Max(layer.Bounds.Height, requiredHeight));
            }

            SelneNo.Rectangle target = source.Bounds;
            // The image is placed at the top-left of the bounding box of the transformed picture
            // corners.
            SelneNo.Rectangle offset = this.GetTransformedBounds(picture, transform);
            target.Offset(offset.X, offset.Y);
            layer.SaveArgb32Pixels(target, source.LoadArgb32Pixels(source.Bounds));
        }
    }

    /// <summary>
    /// All four corners are transformed. The rectangle spans their truncated minimum and maximum.
    /// </summary>
    private SelneNo.Rectangle GetTransformedBounds(PictureShape picture, TransformMatrix transform)
    {
        System.Drawing.RectangleF bounds = picture.Bounds;
        System.Drawing.PointF[] corners = new System.Drawing.PointF[4];
        corners[0] = bounds.Location;
        corners[1] = new System.Drawing.PointF(bounds.X + bounds.Width, bounds.Y);
        corners[2] = new System.Drawing.PointF(bounds.X, bounds.Y + bounds.Height);
        corners[3] = new System.Drawing.PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height);
        transform.TransformPoints(corners);

        // The extreme start values let the first corner set all four bounds; each cast truncates
        // toward zero, so 2.7 becomes 2 and -0.5 becomes 0.
        int minX = int.MaxValue;
        int minY = int.MaxValue;
        int maxX = int.MinValue;
        int maxY = int.MinValue;
        for (int i = 0; i < corners.Length; i++)
        {
            minX = Math.Min(minX, (int)corners[i].X);
            minY = Math.Min(minY, (int)corners[i].Y);
            maxX = Math.Max(maxX, (int)corners[i].X);
            maxY = Math.Max(maxY, (int)corners[i].Y);
        }

        return new SelneNo.Rectangle(minX, minY, maxX - minX, maxY - minY);
    }
}
