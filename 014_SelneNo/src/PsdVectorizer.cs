/// <summary>
/// Walks a vector node tree and forwards each visit to a renderer that writes into a PSD image. The
/// constructor checks its arguments, then picks the renderer from the composition mode and gives it
/// the same layer collection. Vectorize resizes the image to the configured page size and, when the
/// root is a page, pushes a page-to-image scale onto the layer collection. It then visits the tree
/// and flushes the renderer. The Begin, End and DrawGlyphs overrides call the base visitor before
/// the renderer, while segment, item and shape draws go only to the renderer.
/// </summary>
internal sealed class PsdVectorizer : RenderVisitor {
    private readonly PsdImage2 image;
    private readonly SelneNo.ImageOptions.PsdOptions options;
    private readonly LayerCollection layers;
    private readonly IRenderer renderer;

    public PsdVectorizer(PsdImage2 image, SelneNo.ImageOptions.PsdOptions options) {
        if (image == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1523032604));
        }

        if (options == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1523032577));
        }

        // An undefined mode value fails here, before any field is assigned.
        if (!System.Enum.IsDefined(typeof(SelneNo.FileFormats.Psd.VectorDataCompositionMode), options.VectorizationOptions.VectorDataCompositionMode)) {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1523032586));
        }

        this.image = image;
        this.options = options;
        // The collection is created before the renderer because CreateRenderer passes this same
        // instance to it. Transforms pushed in Vectorize are therefore visible to the renderer.
        layers = new LayerCollection();
        ILayoutBuilder builder = CreateLayoutBuilder();
        renderer = CreateRenderer(builder, this.image, options.VectorizationOptions);
    }

    public PsdImage2 GetSource() {
        return image;
    }

    public void Vectorize(Aspose.Rendering.GarmenixNode node) {
        if (node == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1523032810));
        }

        // The page size is a float but Resize takes ints, so a fractional size is truncated: 100.6
        // by 50 gives a 100 by 50 image.
        if ((SelneNo.SizeF)image.Size != options.VectorRasterizationOptions.PageSize) {
            image.Resize((int)options.VectorRasterizationOptions.PageSize.Width, (int)options.VectorRasterizationOptions.PageSize.Height);
        }

        Aspose.Rendering.GarmenixPage page = node as Aspose.Rendering.GarmenixPage;
        Transform2D transform;
        if (page != null) {
            // With a 1000-pixel-wide image and a 500-unit-wide page, scaleX is 2, so page
            // coordinates are doubled.
            float scaleX = image.Width / page.GetWidth();
            float scaleY = image.Height / page.GetHeight();
            transform = new Transform2D();
            transform.Scale(scaleX, scaleY);
            // The transform is pushed before the visit so that everything rendered from the page
            // passes through it.
            layers.PushTransform(transform);
        }

        node.Visit(this);
        // Flush runs once, after the whole tree has been visited, not once per page.
        renderer.Flush();
    }

    public override void BeginPage(Aspose.Rendering.GarmenixPage page) {
        base.BeginPage(page);
        renderer.BeginPage(page);
    }

    public override void EndPage(Aspose.Rendering.GarmenixPage page) {
        base.EndPage(page);
        renderer.EndPage(page);
    }

    public override void BeginCanvas(Aspose.Rendering.GarmenixCanvas canvas) {
        base.BeginCanvas(canvas);
        renderer.BeginCanvas(canvas);
    }

    public override void EndCanvas(Aspose.Rendering.GarmenixCanvas canvas) {
        base.EndCanvas(canvas);
        renderer.EndCanvas(canvas);
    }

    public override void BeginPath(Aspose.Rendering.GarmenixPath path) {
        base.BeginPath(path);
        renderer.BeginPath(path);
    }

    public override void EndPath(Aspose.Rendering.GarmenixPath path) {
        base.EndPath(path);
        renderer.EndPath(path);
    }

    public override void BeginFigure(Aspose.Rendering.GarmenixPathFigure figure) {
        base.BeginFigure(figure);
        renderer.BeginFigure(figure);
    }

    public override void EndFigure(Aspose.Rendering.GarmenixPathFigure figure) {
        base.EndFigure(figure);
        renderer.EndFigure(figure);
    }

    public override void DrawGlyphs(Aspose.Rendering.GarmenixGlyphs glyphs) {
        base.DrawGlyphs(glyphs);
        renderer.DrawGlyphs(glyphs);
    }

    public override void DrawSegment(Aspose.Rendering.GarmenixPolyLineSegment segment) {
        renderer.DrawSegment(segment);
    }

    public override void DrawItem(BezierNode item) {
        renderer.DrawItem(item);
    }

    public override void DrawShape(RasterImageNode shape) {
        renderer.DrawShape(shape);
    }

    private IRenderer CreateRenderer(ILayoutBuilder builder, PsdImage2 target, SelneNo.ImageOptions.PsdVectorizationOptions vectorizationOptions) {
        switch (vectorizationOptions.VectorDataCompositionMode) {
            case SelneNo.FileFormats.Psd.VectorDataCompositionMode.SingleSmartObject:
                return new PathStackRenderer(target, builder, layers);

            case SelneNo.FileFormats.Psd.VectorDataCompositionMode.SeparateLayers:
                return new MetafileRenderer(target, builder, layers);

            default:
                // Reached only for a defined mode that has no case here, because the constructor
                // has already rejected undefined values.
                throw new System.ArgumentOutOfRangeException(StringTable.GetString(1523032799), vectorizationOptions, null);
        }
    }

    private ILayoutBuilder CreateLayoutBuilder() {
        // Each vectorizer creates its own layout builder, which is passed only to the renderer.
        return new ColorImageFactory();
    }
}
