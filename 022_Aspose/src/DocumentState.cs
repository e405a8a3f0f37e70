/// <summary>
/// Bundles the per-document state: raw bytes, a source name, tile width and height, a resolution
/// value, a scale factor and several helper objects. The constructor creates every helper object,
/// so none of these properties starts out null. It also loads TransformMatrix with the six values
/// 1, 0, 0, 1, 0, 0 and passes BoundsVector a zero-filled array of four doubles through its nkn
/// call.
/// </summary>
internal sealed class DocumentState
{
    public DocumentState()
    {
        CanvasInfo = new StringList();
        LayerInfo = new ExportOptions2();
        ColorProfile = new CodeStringMap();
        TransformMatrix = new SampleBuffer();
        BoundsVector = new aoa();
        PaletteData = new dck();
        MaskData = new bzd();
        MetadataBlock = new gnb();
        TransformMatrix.SetValues(new double[] { 1d, 0d, 0d, 1d, 0d, 0d });
        BoundsVector.nkn(new double[4]);
    }

    public byte[] RawData { get; set; }

    public StringList CanvasInfo { get; set; }

    public ExportOptions2 LayerInfo { get; set; }

    public string SourceName { get; set; }

    internal CodeStringMap ColorProfile { get; set; }

    public int TileWidth { get; set; }

    public int TileHeight { get; set; }

    public SampleBuffer TransformMatrix { get; set; }

    public aoa BoundsVector { get; set; }

    public int ResolutionDpi { get; set; }

    public dck PaletteData { get; set; }

    public double ScaleFactor { get; set; }

    public bzd MaskData { get; set; }

    public gnb MetadataBlock { get; set; }
}
