/// <summary>
/// Holds a set of related objects. The constructor creates a fresh instance of every part except
/// the document and the file name, which stay null until their setters run. The getters return
/// those same instances, so every caller that fetches a part shares and mutates it.
/// </summary>
internal sealed class RenderContext2
{
    private DecoderState9 settings;
    private EncoderSettings2 document;
    private IntBox metadata;
    private SegmentInfo layerMap;
    private SegmentInfo rootLayer;
    private ColorLookupTable2 canvas;
    private ByteTranslationTable resources;
    private SegmentInfo overlayLayer;
    private PaletteDecoder viewport;
    private string fileName;

    internal RenderContext2(bool flag)
    {
        this.settings = new DecoderState9();
        // GetDocument returns null until SetDocument is called.
        this.document = null;
        this.metadata = new IntBox();
        this.layerMap = new SegmentInfo();
        // rootLayer and overlayLayer are built with a reference back to this context, while
        // layerMap is built without one.
        this.rootLayer = new SegmentInfo(this);
        this.canvas = new ColorLookupTable2();
        this.resources = new ByteTranslationTable();
        this.overlayLayer = new SegmentInfo(this);
        this.viewport = new PaletteDecoder();
    }

    public DecoderState9 GetSettings()
    {
        return settings;
    }

    public EncoderSettings2 GetDocument()
    {
        return document;
    }

    internal void SetDocument(EncoderSettings2 value)
    {
        document = value;
    }

    public IntBox GetMetadata()
    {
        return metadata;
    }

    internal SegmentInfo GetLayerMap()
    {
        return layerMap;
    }

    public SegmentInfo GetRootLayer()
    {
        return rootLayer;
    }

    internal void SetRootLayer(SegmentInfo value)
    {
        // Replacing a part does not change references that callers already got from the getter;
        // they keep the old instance.
        rootLayer = value;
    }

    internal void SetOverlayLayer(SegmentInfo value)
    {
        overlayLayer = value;
    }

    internal void SetViewport(PaletteDecoder value)
    {
        viewport = value;
    }

    public ColorLookupTable2 GetCanvas()
    {
        return canvas;
    }

    public ByteTranslationTable GetResources()
    {
        return resources;
    }

    public SegmentInfo GetOverlayLayer()
    {
        return overlayLayer;
    }

    public PaletteDecoder GetViewport()
    {
        return viewport;
    }

    internal string GetFileName()
    {
        return fileName;
    }

    internal void SetFileName(string value)
    {
        fileName = value;
    }
}
