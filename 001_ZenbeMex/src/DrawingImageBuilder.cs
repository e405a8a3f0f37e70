/*
 * Builds the drawable for a picture-bearing shape. RenderShape pushes the container's frame onto
 * the input's transform stack and builds the shape's effect group. It then makes one image node:
 * an embedded document, a metafile picture or a filled contour, with clamped texture fills turned
 * into tiled pictures. That node is placed after the fill-only copies that SplitOutlines moves to
 * the front. For a picture fill, scale and rotation are set to identity while the group is built,
 * and a group of more than one node is rasterised into a single bitmap. RenderNode multiplies the
 * stack matrix into groups that have one inner group, which is the shape that WrapPicture and
 * RasterizeGroup produce.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.IO;

internal sealed class DrawingImageBuilder : LayoutRenderer, IBuilder
{
    private readonly ShapeContainer container;

    public DrawingImageBuilder(ShapeContainer container) : base(container)
    {
        this.container = container;

        // fill and geometry are inherited fields. RenderShape and IsDetachableShape read fill to
        // test for a picture fill.
        this.fill = container.Image();
        this.geometry = container.Shape();
    }

    public Drawable RenderShape(BuildInput input)
    {
        TransformBuilder transform;
        ShapeGroup group;
        ShapeOptions options;
        Drawable image;
        // The logger is null when the input has no context, so every warning below checks it
        // first.
        ILogSink logger = input.GetContext() != null ? input.GetContext().GetLogger() : null;
        // This push is paired with the pop in finally, so the stack stays balanced even when
        // rendering throws and the empty fallback group is returned.
        input.GetTransformStack().Push(container.Frame);
        try
        {
            transform = input.GetTransformStack().GetCurrent();

            bool resetScale = FillUtil.IsPictureFill(fill, null);
            int insertIndex;
            double scaleX = 1d;
            double scaleY = 1d;
            double rotation = 0d;
            // For a picture fill, the current scale and rotation are saved and set to identity so
            // the group is built unscaled. They are put back before ApplyTransforms runs.
            if (resetScale)
            {
                scaleX = transform.GetScaleX();
                scaleY = transform.GetScaleY();
                rotation = transform.GetRotation();
                transform.SetScaleX(1d);
                transform.SetScaleY(1d);
                transform.SetRotation(0d);
            }

            options = this.CreateRenderContext(input);
            options.SetEmpty(true);
            group = this.ApplyContextEffects(container.Run(), options);

            image = this.CreateImage(options, logger);
            // Only a DrawingShape that IsDetachableShape accepts is passed on. ConvertTextureFill
            // replaces it only when it has a clamped texture fill.
            if (this.IsDetachableShape(image))
                image = this.ConvertTextureFill(options, (DrawingShape)image);

            // A value of -1 means there is no image, so RasterizeGroup skips the shrink step.
            insertIndex = -1;
            if (image != null)
            {
                // SplitOutlines returns how many fill copies it put at the front, so the image
                // goes right after them. For example, with two children where only the first has a
                // fill, one copy is kept, the method returns 1, and the image is inserted at index
                // 1.
                insertIndex = SplitOutlines(group);
                group.Insert(insertIndex, image);
            }

            // Rasterising only happens when the group holds more than the image alone.
            if (resetScale && group.Count() > 1)
                RasterizeGroup(group, insertIndex, input);

            if (resetScale)
            {
                transform.SetScaleX(scaleX);
                transform.SetScaleY(scaleY);
                transform.SetRotation(rotation);
            }

            this.ApplyTransforms(input.GetTransformStack(), group);
            return NodeLayoutProcessor.Process(container.Table(), (DrawingBuilder)group, input.GetContext(), this.RenderShape((EscherShapeBase)container, group, options), container.Brush().GetFillColor(), container.IsTransparentFill, false);
        }
        catch (Exception ex)
        {
            if (logger != null)
                logger.Emit(LogLevel.Warning, LogCategory.ShapeCouldNotBeRendered, string.Format(StringTable2.Lookup(-2076759459), ex.Message));
            // On any failure a warning is logged and an empty group is returned. The finally block
            // still pops the frame.
            return new ShapeGroup(null);
        }
        finally
        {
            input.GetTransformStack().Pop();
        }
    }

    private static void RasterizeGroup(ShapeGroup group, int startIndex, BuildInput input)
    {
        int index;
        DrawingShape shape;
        // Starting at startIndex, every DrawingShape gets a 0.99 scale appended after its existing
        // transform. A matrix is created first if the shape has none.
        if (startIndex >= 0)
        {
            for (index = startIndex; index < group.Count(); index++)
            {
                if (group[index] is DrawingShape)
                {
                    shape = (DrawingShape)group[index];
                    if (shape.Transform() == null)
                        shape.Transform(new TransformMatrix());
                    shape.Transform().Scale(0.99f, 0.99f, MatrixOrder.Append);
                }
            }
        }

        // The group is rendered at 96 dpi on a transparent background. The bitmap's pixel size is
        // then converted to points to size the picture.
        byte[] bytes = ImageRenderer.RenderToBytes(group, 96f, ColorValue2.Transparent, (ContextOptions2)12700, (IChainable)input.GetContext().RenderOptions.GetChain(), RectangleF.Empty);
        ImageInfo2 info = ImageCodecHelper.LoadFromBytes(bytes);
        SizeF size = new SizeF((float)UnitConverter.ToPoints(info.GetWidth()), (float)UnitConverter.ToPoints(info.GetHeight()));
        Border3 picture = new Border3(new PointF(0f, 0f), size, bytes);

        ShapeGroup inner = new ShapeGroup(null);
        inner.Add(picture);
        ShapeGroup outer = new ShapeGroup(null);
        outer.Add(inner);

        // Afterwards the group holds exactly one ShapeGroup child (outer, then inner, then the
        // picture), which is the form RenderNode acts on.
        group.Clear();
        group.Add(outer);
    }

    /// <summary>
    /// Returns true only for a DrawingShape that is not a picture fill with a non-empty path. Of
    /// those, it returns true when the container's table is missing or empty, or when the run's
    /// name matches the looked-up name, ignoring case.
    /// </summary>
    private bool IsDetachableShape(Drawable node)
    {
        DrawingShape shape = node as DrawingShape;
        if (shape == null)
            return false;

        if (FillUtil.IsPictureFill(fill, null) && !PathUtil.IsEmpty(shape.Path()))
            return false;

        if (container.Table() == null || container.Table().GetCount() == 0)
            return true;

        if (string.Equals(container.Run().GetName(), StringTable2.Lookup(-2076717074), StringComparison.OrdinalIgnoreCase))
            return true;

        return false;
    }

    /// <summary>
    /// Each DrawingShape is cloned. The clone's Paint is cleared and the original's Paint is set to
    /// an empty source. Originals that are then invisible are removed, and clones that are still
    /// visible are put at the front in their original order.
    /// </summary>
    private static int SplitOutlines(ShapeGroup group)
    {
        DrawingShape shape;
        int index;
        List<DrawingShape> fills = new List<DrawingShape>();
        DrawingShape copy;
        List<DrawingShape> emptyShapes = new List<DrawingShape>();

        for (index = 0; index < group.Count(); index++)
        {
            shape = group[index] as DrawingShape;
            if (shape != null)
            {
                copy = shape.Clone();
                copy.Paint((NodeWriter2)null);
                shape.Paint(FillSource2.CreateEmpty());

                if (IsInvisible(shape))
                    emptyShapes.Add(shape);

                if (!IsInvisible(copy))
                    fills.Add(copy);
            }
        }

        foreach (DrawingShape empty in emptyShapes)
            group.RemoveAt(group.IndexOf(empty));

        group.InsertRange(0, fills);
        return fills.Count;
    }

    /// <summary>
    /// A shape counts as visible if it has a non-empty Fill, or if both Fill and Paint are set and
    /// the Paint's fill is non-empty.
    /// </summary>
    private static bool IsInvisible(DrawingShape shape)
    {
        bool noStroke = shape.Paint() == null || shape.Fill() == null || shape.Paint().GetFill().IsEmpty();
        return (shape.Fill() == null || shape.Fill().IsEmpty()) & noStroke;
    }

    /// <summary>
    /// Acts only on a group whose single child is a ShapeGroup. The group's clip path is mapped
    /// through the stack, and the stack matrix is appended to the inner group's transform, creating
    /// one if it is missing.
    /// </summary>
    protected override void RenderNode(Drawable node, TransformStack stack)
    {
        if (!(node is ShapeGroup))
            return;

        ShapeGroup group = (ShapeGroup)node;
        if (group.Count() != 1 || !(group[0] is ShapeGroup))
            return;

        if (group.ClipPath() != null)
            this.ApplyMatrixTo(group.ClipPath(), stack);

        ShapeGroup inner = (ShapeGroup)group[0];
        if (inner.Transform() == null)
            inner.Transform(new TransformMatrix());

        inner.Transform().Multiply(this.GetTransformMatrix(stack, true), MatrixOrder.Append);
    }

    private Drawable CreateImage(ShapeOptions options, ILogSink logger)
    {
        // The extension is looked up only when the image data reports extensions. Otherwise it is
        // null and the switch below decides the result.
        Extension extension = this.container.GetOwner().GetImageData().HasExtensions() ? this.container.GetOwner().GetImageData().GetExtensions()[StringTable2.Lookup(-2076759393)] : null;

        if (extension != null)
        {
            try
            {
                return this.RenderEmbeddedDocument(extension, options);
            }
            catch (Exception ex)
            {
                // If the embedded document fails to render, a warning is logged and the code falls
                // through to the format-based path.
                if (logger != null)
                    logger.Emit(LogLevel.Warning, LogCategory.ArtifactCouldNotBeRendered, string.Format(
                        StringTable2.Lookup(-2076759382),
                        ex.Message));
            }
        }

        ImageFormat3 format = this.container.GetOwner().GetImageData().GetImageType();
        switch (format)
        {
            // EMF and GraphicsMetafile data become a picture built from the raw bytes. Every other
            // format becomes a filled contour.
            case ImageFormat3.Emf:
            case ImageFormat3.GraphicsMetafile:
                byte[] bytes = this.container.GetOwner().GetImageData().GetImageBytes();
                return CreateMetafileImage(options, bytes);
            default:
                return CreateFilledShape(options);
        }
    }

    private ShapeGroup RenderEmbeddedDocument(Extension extension, ShapeOptions options)
    {
        ZenbeMex.Document document = extension.GetImageData().GetParentNode().GetDocument();
        byte[] data = extension.GetImageData().GetImageBytes();

        // The target box is the frame's size placed at the origin, so the content and its clip use
        // local coordinates.
        RectangleF bounds = new RectangleF(new PointF(0, 0), container.Frame.GetBounds().Size);

        ImageExportJob job;
        // The memory stream is disposed once Open and CreateJob have returned.
        using (MemoryStream stream = new MemoryStream(data))
            job = EmbeddedDocumentReader.Open(stream, document).CreateJob(new Dimensions3(bounds.Width, bounds.Height), null);

        ShapeGroup content = (ShapeGroup)job.GetDocument();
        new ScalingVisitor().ScaleByRatio(content, (ContextOptions2)1, (ContextOptions2)12700);

        SizeF pageSize = UnitConverter.ToPointsSize(job.GetPageSize());

        // The page is cropped and then mapped onto the frame box. The clip set below hides
        // anything that falls outside it.
        TransformMatrix matrix = TransformMatrix.MapRect(this.GetCrop().Crop(new RectangleF(0, 0, pageSize.Width, pageSize.Height)), bounds);
        content.Transform(matrix);

        ShapeGroup result = new ShapeGroup(null);
        result.ClipPath(PathData.FromRect(bounds));
        result.Add(content);
        result.Isolated(true);

        this.ApplyEffects(options, result);

        return result;
    }

    private void ApplyEffects(ShapeOptions options, ShapeGroup group)
    {
        ICollection<BinaryWriterBase> filters = EffectBuilder.CreateFilters(this.container.GetOwner().GetImageData().GetEffects(), options.GetContext());

        FilterRunner.Run(group, filters);
    }

    private Drawable CreateMetafileImage(ShapeOptions options, byte[] data)
    {
        RectangleF bounds = container.Frame.GetBounds();
        // The picture has the frame's size at the origin, uses the shared crop, and is clipped to
        // its own bounds.
        Border3 picture = new Border3(new PointF(0f, 0f), bounds.Size, data, this.GetCrop());
        EffectBuilder.ApplyTo(picture, container.GetOwner().GetImageData().GetEffects(), options.GetContext());
        return WrapPicture(picture, null, PathData.FromRect(picture.GetBounds()));
    }

    /// <summary>
    /// The transform goes on the inner group and the clip on the outer group. A null transform or
    /// clip is stored as is.
    /// </summary>
    private static ShapeGroup WrapPicture(Border3 picture, TransformMatrix transform, PathData clip)
    {
        ShapeGroup group = new ShapeGroup(null);
        group.Add(picture);
        group.Transform(transform);

        ShapeGroup result = new ShapeGroup(null);
        result.ClipPath(clip);
        result.Add(group);
        return result;
    }

    private DrawingShape CreateFilledShape(ShapeOptions options)
    {
        RenderContext6 context = options.GetContext();
        DrawingShape shape = ShapeVisitorHost.BuildContour(container.Run(), options);
        if (shape == null)
            return null;

        // The owner's ApplyRotation flag is forced on only while CreateFill runs. The finally
        // block restores it even if CreateFill throws.
        bool applyRotation = container.GetOwner().GetApplyRotation();
        try
        {
            container.GetOwner().SetApplyRotation(true);

            shape.Paint(container.GetOwner().CreateFill(context));
        }
        finally
        {
            container.GetOwner().SetApplyRotation(applyRotation);
        }

        return shape;
    }

    private Drawable ConvertTextureFill(ShapeOptions options, DrawingShape shape)
    {
        // Only Texture fills with Clamp wrapping are converted. Any other shape is returned
        // unchanged.
        if (shape.Fill() == null || shape.Fill().GetKind() != ShapeKind2.Texture)
            return shape;

        BrushTarget brush = (BrushTarget)shape.Fill();

        if (brush.GetWrapMode() != WrapMode.Clamp)
            return shape;

        RectangleF bounds = options.GetContext().GetBounds();

        Border3 picture = new Border3(
            new PointF(0, 0),
            bounds.Size,
            brush.GetImageBytes(),
            GetCrop());
        picture.SetTiled(true);

        // The shape's own paint is cleared because the tiled picture now draws the fill.
        shape.Paint((FillSource2)null);
        // When the run name matches the same looked-up name as in IsDetachableShape, the picture
        // is not clipped to the shape's path.
        PathData clip = container.Run().GetName() == StringTable2.Lookup(-2076717074) ? null : shape.Path();

        TransformMatrix transform = this.GetFillTransform(options.GetContext(), brush);
        return WrapPicture(picture, transform, clip);
    }

    private TransformMatrix GetFillTransform(RenderContext6 context, BrushTarget brush)
    {
        // Returns null for an identity or missing brush transform, or when the owner's setting
        // turns image fill off.
        if (TransformMatrix.IsNullOrIdentity(brush.GetTransform()))
            return null;

        // Use image fill only if customer asks us to do so.
        if (!container.GetOwner().GetSettings().UseImageFill())
            return null;

        TransformMatrix transform = brush.GetTransform().Clone();
        TransformMatrix rotation;
        RectangleF bounds = context.GetBounds();
        RectangleF viewport;
        TransformMatrix mapping;

        // When the owner applies rotation, the inverse rotation about the centre of the bounds is
        // appended to cancel it.
        if (container.GetOwner().GetApplyRotation())
        {
            PointF center = new PointF(bounds.Width / 2, bounds.Height / 2);
            rotation = TransformFactory.CreateRotation(context, center);
            rotation = rotation.Invert();
            transform.Multiply(rotation, MatrixOrder.Append);
        }

        // The normalized bounds are then mapped onto the owner's viewport and appended last.
        RectangleF normalized = UnitConverter.Normalize(bounds);
        viewport = container.GetOwner().GetViewport();
        mapping = TransformMatrix.MapRect(normalized, viewport);

        transform.Multiply(mapping, MatrixOrder.Append);
        return transform;
    }

    private CropRectangle GetCrop()
    {
        // The cast throws if the container's node is not a ZenbeMex.Drawing.Shape.
        return ((ZenbeMex.Drawing.Shape)this.container.GetNode()).ImageData.GetCropRectangle();
    }
}
