/// <summary>
/// Reads a graphics state from an Ai document and later applies it to a canvas. WriteDocument pops
/// one name off the document and resolves it through the converter to a style. It keeps that style,
/// its soft mask and a background color taken from the backdrop, and parses any soft-mask data into
/// the shared binder stack and writer list. WriteLayer then sets miter limit, flatness and blend
/// mode from the stored style and, when a soft mask exists, renders a separate page to a bitmap and
/// draws it. WriteDocument must run first, because WriteLayer reads graphicsStyle without a null
/// check.
/// </summary>
internal sealed class AiLayerRenderer2 : IAiDocumentWriter {
    
    private TextRunStyle graphicsStyle;
    
    private BinarySource softMask;
    
    private AwpCollection binderStack = new AwpCollection();
    
    private ItemListNotifier layerWriters = new ItemListNotifier();
    
    /// <summary>
    /// Used as the bitmap background in WriteLayer; it keeps this initial value unless the graphics
    /// state has a backdrop.
    /// </summary>
    private int backgroundColor = 16777215;
    
    public AiLayerRenderer2() {
    }
    
    public void WriteDocument(AiDocument document, AiDocumentContext context, string name, Aspose.PSD.FileFormats.Ai.AiFormatVersion version, ValueConverter converter) {
        // Exactly one binder is taken, and its name selects the entry that the converter resolves.
        IRendererBinder[] binders = document.PopRange(1);
        this.graphicsStyle = converter.Invoke(((ElementName)binders[0]).GetName(), AiCommand.ExtGState) as TextRunStyle;
        GStateData stateData = this.graphicsStyle.GetFontFace();
        if (stateData != null) {
            this.softMask = stateData.GetSoftMask();
            double[] backdrop = stateData.GetBackdrop();
            if (backdrop != null) {
                this.backgroundColor = ColorConverter3.ConvertColor(null, backdrop);
            }
            if (this.softMask != null) {
                // The mask bytes are wrapped in a memory stream, and the container is disposed in
                // the finally block even when parsing throws.
                Aspose.PSD.StreamContainer container = new Aspose.PSD.StreamContainer(new System.IO.MemoryStream(this.softMask.GetData()), true);
                try {
                    AiStreamParser parser = new AiStreamParser(this.binderStack, this.layerWriters, null, version, new LookupForwarder.ResolveCallback(this.softMask.GetLookup().Invoke));
                    parser.ParseStream(container);
                }
                finally {
                    container.Dispose();
                }
            }
        }
    }
    
    public void WriteStyle(IAttributeSetter setter) {
    }
    
    public void WriteLayer(CanvasContext canvas, IGraphicsState state) 
    {
        // The blend mode name is matched to GarmenixBlendMode ignoring case, and an unknown name
        // throws.
        Aspose.Rendering.GarmenixBlendMode blendMode = (Aspose.Rendering.GarmenixBlendMode)System.Enum.Parse(typeof(Aspose.Rendering.GarmenixBlendMode), this.graphicsStyle.GetFontName(), true);
        float horizontalScale = this.graphicsStyle.GetHorizontalScale();
        canvas.SetMiterLimit(horizontalScale);
        float verticalScale = this.graphicsStyle.GetVerticalScale();
        canvas.SetFlatness(verticalScale);
        canvas.SetBlendMode(blendMode);
        // A second page at the canvas page size is built only when there is a soft mask; it is
        // rendered to a bitmap on the background color and drawn onto the canvas.
        if (this.softMask != null) {
            int width = canvas.GetPageSize().Width;
            int height = canvas.GetPageSize().Height;
            Aspose.Rendering.GarmenixPage page = new Aspose.Rendering.GarmenixPage((float)width, (float)height);
            CanvasContext pageContext = new CanvasContext(page);
            this.layerWriters.Clear();
            IAiDocumentWriter writer;
            while ((writer = this.layerWriters.Pop()) != null) {
                writer.WriteLayer(pageContext, state);
            }
            Aspose.Rendering.GarmenixCanvas renderCanvas = pageContext.GetRenderCanvas();
            ((Aspose.Rendering.GarmenixCompositeNode)page).AddChild(renderCanvas);
            Aspose.PSD.Color background = Aspose.PSD.Color.FromArgb(this.backgroundColor);
            System.Drawing.Bitmap bitmap = PageRenderer.RenderPage(page, background);
            canvas.DrawBitmap(bitmap);
        }
    }
}
