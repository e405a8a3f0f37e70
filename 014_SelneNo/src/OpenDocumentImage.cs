/// <summary>
/// Presents one page of an OpenDocument source as a vector image and loads the page's object
/// records on demand. CacheData fills the records from the loader by page index, and ResetCache
/// clears them. IsCached reports whether records are present, so a reset makes the next CacheData
/// load again.
/// </summary>
[Configuration(FormatKind.Serializable)]
internal abstract class OpenDocumentImage : SelneNo.VectorImage, IPageRenderable
{
    [Serialized]
    private int pageIndex;
    [Serialized]
    private OdDocumentLoader document;
    [Serialized]
    private SelneNo.FileFormats.OpenDocument.OdObject[] records;
    /// <summary>
    /// Parameterless constructor marked for the serializer; document and pageIndex then come from
    /// serialised state.
    /// </summary>
    [DefaultConstructor]
    private protected OpenDocumentImage()
    {
    }
    /// <summary>
    /// Takes the page size from the document before handing the image to docf.
    /// </summary>
    public OpenDocumentImage(OdDocumentLoader document, int pageIndex, SelneNo.FileFormats.OpenDocument.OdImage image)
    {
        this.document = document;
        this.pageIndex = pageIndex;
        this.dpiz = this.document.PageWidth;
        this.dpja = this.document.PageHeight;
        this.docf(image);
    }
    internal OdDocumentLoader GetDocument()
    {
        return this.document;
    }
    internal void SetDocument(OdDocumentLoader value)
    {
        this.document = value;
    }
    public override bool IsCached
    {
        get
        {
            return this.records != null;
        }
    }
    public SelneNo.FileFormats.OpenDocument.OdObject[] Records
    {
        get
        {
            // Calls docc before returning the field, which is null until CacheData has loaded it.
            this.docc(NullStubs.NullText());
            return this.records;
        }
    }
    public override void CacheData()
    {
        if (this.IsCached)
        {
            return;
        }
        // Loads under the container's stream sync root, so page loads through the shared stream do
        // not overlap.
        lock (this.Container.DataStreamContainer.SyncRoot)
        {
            this.records = this.document.LoadObjectAt(this.pageIndex);
        }
    }
    public override SelneNo.ImageOptionsBase GetDefaultOptions(object[] args)
    {
        if (this.Container == null)
        {
            // Throws with a message instead of dereferencing the null Container.
            throw new System.NullReferenceException(StringTable.GetString(1522913996));
        }
        return this.Container.GetDefaultOptions(args);
    }
    internal override void ResetCache(System.Guid id)
    {
        this.records = null;
    }
    internal override Aspose.Rendering.GarmenixPage RenderPage(SelneNo.ImageOptionsBase options, ExportMode mode, SelneNo.Rectangle bounds)
    {
        Aspose.Rendering.GarmenixPage garmenixPage = new OdPageRasterizer(this, mode).CreatePage(options, bounds, new Aspose.Rendering.GarmenixCanvas());
        Aspose.Rendering.GarmenixCanvas garmenixCanvas = this.dpjf();
        // The canvas from dpjf is passed to the page only when qov() returns a positive value.
        if (garmenixCanvas.qov() > 0)
        {
            garmenixPage.qoz(garmenixCanvas);
        }
        return garmenixPage;
    }
}
