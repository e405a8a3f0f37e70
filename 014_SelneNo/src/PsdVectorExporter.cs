/*
 * Exports a scene tree into a PSD image by visiting its nodes. Each page, path, clip, brush and
 * state event is forwarded to a drawing-commands object chosen by the vectorization mode. The
 * constructor checks its arguments and builds that object around a shared clip-path builder.
 * Accept sizes the image to the page, sets the page scale, starts the visit and resets the
 * commands afterwards.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Psd;
using SelneNo.ImageOptions;

internal sealed class PsdVectorExporter : ElementVisitor
{
    private readonly PsdImage image;
    private readonly PsdOptions options;
    private readonly ClipPathBuilder clipBuilder;
    private readonly IDrawingCommands drawingCommands;

    public PsdVectorExporter(PsdImage image, PsdOptions options)
    {
        if (image == null)
        {
            throw new ArgumentNullException("image");
        }

        if (options == null)
        {
            throw new ArgumentNullException("options");
        }

        // A mode value outside the enum is rejected before anything is built. A defined value
        // without a case in CreateDrawingCommands still throws there.
        if (!Enum.IsDefined(typeof(VectorDataCompositionMode),
                options.VectorizationOptions.VectorDataCompositionMode))
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312671996));
        }

        this.image = image;
        this.options = options;
        this.clipBuilder = new ClipPathBuilder();
        IRegistry registry = this.CreateRegistry();
        this.drawingCommands = this.CreateDrawingCommands(registry, this.image, options.VectorizationOptions);
    }

    public PsdImage GetImage()
    {
        return this.image;
    }

    public void Accept(SceneNode editableImage)
    {
        if (editableImage == null)
        {
            throw new ArgumentNullException("image");
        }

        // The image is resized to the page size whenever they differ, and the scale below is then
        // computed from the resized image.
        if ((SizeF) this.image.Size != this.options.VectorRasterizationOptions.PageSize)
        {
            SizeF pageSize = this.options.VectorRasterizationOptions.PageSize;
            this.image.Resize((int) pageSize.Width, (int) pageSize.Height);
        }

        // For a page node, a scale from page units to image pixels is pushed onto the shared clip
        // builder. For example, an 800-pixel-wide image and a 400-unit page give an X scale of 2.
        PaperSettings paper = editableImage as PaperSettings;
        if (paper != null)
        {
            float deltaWidth = this.image.Width / paper.GetWidth();
            float deltaHeight = this.image.Height / paper.GetHeight();
            var transform = new TransformMatrix();
            transform.Scale(deltaWidth, deltaHeight);
            this.clipBuilder.PushTransform(transform);
        }

        editableImage.Accept(this);
        // Reset runs only after the whole tree has been visited.
        this.drawingCommands.Reset();
    }

    public override void AddPage(PaperSettings layer)
    {
        base.AddPage(layer);
        this.drawingCommands.AddPage(layer);
    }

    public override void RemovePage(PaperSettings layer)
    {
        base.RemovePage(layer);
        this.drawingCommands.RemovePage(layer);
    }

    public override void AddPath(ShapeGroup2 group)
    {
        base.AddPath(group);
        this.drawingCommands.AddPath(group);
    }

    public override void RemovePath(ShapeGroup2 group)
    {
        base.RemovePath(group);
        this.drawingCommands.RemovePath(group);
    }


    public override void AddClip(CompositeShape filter)
    {
        base.AddClip(filter);
        this.drawingCommands.AddClip(filter);
    }

    public override void RemoveClip(CompositeShape filter)
    {
        base.RemoveClip(filter);
        this.drawingCommands.RemoveClip(filter);
    }


    public override void AddBrush(ClosedShape mask)
    {
        base.AddBrush(mask);
        this.drawingCommands.AddBrush(mask);
    }

    public override void RemoveBrush(ClosedShape mask)
    {
        base.RemoveBrush(mask);
        this.drawingCommands.RemoveBrush(mask);
    }

    public override void ApplyState(TextShape2 stencilMask)
    {
        base.ApplyState(stencilMask);
        this.drawingCommands.ApplyState(stencilMask);
    }

    /// <summary>
    /// This override and the next two forward to the drawing commands without calling the base
    /// implementation.
    /// </summary>
    public override void ApplyOperation(PolylineShape clippingMask)
    {
        this.drawingCommands.ApplyOperation(clippingMask);
    }

    public override void ApplyFilter(BezierCurve2 clippingPath)
    {
        this.drawingCommands.ApplyFilter(clippingPath);
    }

    public override void ApplyStyle(PictureShape knockout)
    {
        this.drawingCommands.ApplyStyle(knockout);
    }

    private IDrawingCommands
        CreateDrawingCommands(IRegistry image, PsdImage vectorDrawing, PsdVectorizationOptions vectorizationOptions)
    {
        // Flatten and SeparateLayers choose different command implementations, and both receive
        // the same clip builder that Accept pushes transforms onto.
        switch (vectorizationOptions.VectorDataCompositionMode)
        {
            case VectorDataCompositionMode.Flatten:
                return new ScopedVisitor(vectorDrawing, image, this.clipBuilder);
            case VectorDataCompositionMode.SeparateLayers:
                return new ImageRecordHandler(vectorDrawing, image, this.clipBuilder);
            default:
                throw new ArgumentOutOfRangeException(nameof(vectorizationOptions), vectorizationOptions, null);
        }
    }

    private IRegistry CreateRegistry()
    {
        return new SurfaceFactoryBase();
    }
}
