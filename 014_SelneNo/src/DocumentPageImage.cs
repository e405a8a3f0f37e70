/*
 * Vector image for a single page read through an OdContentLoader, taking its width and height from
 * the loader. The page's objects are loaded on demand in CacheData under the stream container's
 * lock and dropped by ResetRecords. Rasterization builds a shape tree with OdRasterizationHandler
 * and appends the base transform when it has children.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
abstract class DocumentPageImage : VectorImage, IRenderable
{
    [JsonProperty]
    private int pageNumber;

    [JsonProperty]
    private OdContentLoader parser;

    [JsonProperty]
    private OdObject[] records;

    public DocumentPageImage(OdContentLoader parser, int pageNumber, OdImage odImage): base()
    {
        this.parser = parser;
        this.pageNumber = pageNumber;
        // The page size is fixed at construction from the loader's page dimensions.
        contentWidth = this.parser.PageWidth;
        contentHeight = this.parser.PageHeight;
        cwev(odImage);
    }

    internal OdContentLoader GetParser()
    {
        return parser;
    }

    internal void SetParser(OdContentLoader value)
    {
        parser = value;
    }

    public override bool IsCached => records != null;

    public OdObject[] Records
    {
        get
        {
            cwes(NullStubs.GetNullText());
            return this.records;
        }
    }

    public override void CacheData()
    {
        if (!this.IsCached)
        {
            // Loading reads from the shared stream container, so it is serialized on that
            // container's SyncRoot.
            lock (Container.DataStreamContainer.SyncRoot)
            {
                records=parser.GetPageObjects(pageNumber);
            }
        }
    }

    public override ImageOptionsBase GetDefaultOptions(object[] args)
    {
        if(this.Container==null)
            throw new NullReferenceException(StringDecoder.DecodeString(312511748));
        
        return this.Container.GetDefaultOptions(args);
    }

    internal override void ResetRecords(Guid guid)
    {
        // Clearing makes IsCached false, so the next CacheData loads again; the guid argument is
        // not used.
        records = null;
    }

    internal override PaperSettings __n41ceabed610c213b673676fc(ImageOptionsBase options, RasterMode container, Rectangle bounds)
    {
        var openDocumentObjects = new OdRasterizationHandler(this, container).RasterizeImage(options, bounds, new ShapeGroup2());

        var pathDataList = GetBaseTransform();
        // An empty transform group is not attached.
        if (pathDataList.ChildCount() > 0)
        {
            openDocumentObjects.AddChild(pathDataList);
        }

        return openDocumentObjects;
    }
}
