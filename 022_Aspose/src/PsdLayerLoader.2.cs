/*
 * Gathers one layer's data from a parsed resource. The constructor computes values through a ggq
 * helper and stores them through overloaded Set calls. It loads raw data only when the resource
 * has a particular child. Document objects are parsed from that raw data on demand into an
 * ItemListNotifier, and GetDocumentObjects returns them through PopRange.
 */
using System.IO;
using System.Text;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Ai;

internal sealed class PsdLayerLoader
{
    private PendingEntry _resource;
    private NamedChildren _children;
    private ResourceRegistry _registry;
    private Rectangle _layerBounds;
    private Rectangle _maskBounds;
    private Rectangle _clipBounds;
    private Rectangle _blendBounds;
    private Rectangle _bounds;
    private int _layerCount;
    private System.DateTime _modifiedDate;
    private ResourceLoader _rawData;
    private LookupTable _layerInfo;
    private LookupForwarder _loadContext;
    private ItemListNotifier _aiObjects = new ItemListNotifier();

    public PsdLayerLoader(PendingEntry psdRes, ResourceRegistry resLoadHelper, ChannelInfo4[] setOfLayers)
    {
        _resource = psdRes;
        // Null when the parsed object is not NamedChildren.
        _children = _resource.GetParsedObject() as NamedChildren;
        _registry = resLoadHelper;

        ggq nppCopy = new ggq(_resource, _children, _registry);
        // Set is overloaded by parameter type, so the static return type of each ggq call decides
        // which field it writes.
        this.Set(nppCopy.akrl());
        this.Set(nppCopy.auze());

        // The raster source must be stored before LoadRawData, which passes GetRasterSource() into
        // the ResourceLoader.
        PdfResourceResolver artboard = nppCopy.akrl(setOfLayers);
        this.Set(new LookupForwarder(artboard));
        this.LoadRawData(setOfLayers);

        // Reads GetBounds(), so _bounds must already have been written by an earlier Set. The
        // mask, clip and blend bounds below all take _layerBounds as their second argument, so
        // this line must come first.
        _layerBounds = nppCopy.akrl(StringTable.DecodeString(2109505457), this.GetBounds(), true);
        _maskBounds = nppCopy.akrl(StringTable.DecodeString(2109505443), _layerBounds, true);
        _clipBounds = nppCopy.akrl(StringTable.DecodeString(2109505490), _layerBounds, true);
        _blendBounds = nppCopy.akrl(StringTable.DecodeString(2109505500), _layerBounds, true);
        this.Set(nppCopy.auzf());
        this.Set(nppCopy.auzg());
    }

    public Rectangle GetBounds()
    {
        return _bounds;
    }
    private void Set(Rectangle value)
    {
        _bounds = value;
    }
    public Rectangle GetClipBounds()
    {
        return _clipBounds;
    }
    private void SetClipBounds(Rectangle value)
    {
        _clipBounds = value;
    }
    public Rectangle GetBlendBounds()
    {
        return _blendBounds;
    }
    private void SetBlendBounds(Rectangle value)
    {
        _blendBounds = value;
    }
    public Rectangle GetLayerBounds()
    {
        return _layerBounds;
    }
    private void SetLayerBounds(Rectangle value)
    {
        _layerBounds = value;
    }
    public Rectangle GetMaskBounds()
    {
        return _maskBounds;
    }
    private void SetMaskBounds(Rectangle value)
    {
        _maskBounds = value;
    }

    public int GetLayerCount()
    {
        return _layerCount;
    }
    private void Set(int value)
    {
        _layerCount = value;
    }

    public System.DateTime GetModifiedDate()
    {
        return _modifiedDate;
    }
    private void Set(System.DateTime value)
    {
        _modifiedDate = value;
    }

    public ResourceLoader GetRawData()
    {
        return _rawData;
    }
    private void Set(ResourceLoader value)
    {
        _rawData = value;
    }

    public LookupTable GetLayerInfo()
    {
        return _layerInfo;
    }
    private void Set(LookupTable value)
    {
        _layerInfo = value;
    }

    internal ItemListNotifier GetResourceDictionary()
    {
        return _aiObjects;
    }
    private void Set(ItemListNotifier value)
    {
        _aiObjects = value;
    }

    internal LookupForwarder GetRasterSource()
    {
        return _loadContext;
    }
    private void Set(LookupForwarder value)
    {
        _loadContext = value;
    }

    internal string GetLayerName()
    {
        var cmykColor = string.Empty;
        // Each lookup step can fail, and any missing entry, property or resource leaves the result
        // as the empty string.
        if (this.GetLayerInfo() != null)
        {
            LayerMetadataReader privateData = this.GetLayerInfo().GetEntry(StringTable.DecodeString(2109505481));
            if (privateData != null)
            {
                IndexPairKey aiPrivateData1 = privateData.GetProperty(StringTable.DecodeString(2109505535)) as IndexPairKey;
                if (aiPrivateData1 != null)
                {
                    PendingEntry aiPrivateRes = _registry.Resolve(aiPrivateData1.ToKey());
                    if (aiPrivateRes != null)
                    {
                        // The resolved object is cast directly, so one that is not a GlyphTable
                        // throws InvalidCastException; its bytes are decoded as ASCII.
                        var rowData = Encoding.ASCII.GetString(((GlyphTable)aiPrivateRes.GetParsedObject()).ascq());
                        cmykColor = rowData;
                    }
                }
            }
        }
        return cmykColor;
    }

    internal IAiDocumentWriter[] GetDocumentObjects(int artboardIndex, AiFormatVersion outAiFormatVersion)
    {
        // Objects already held are returned through PopRange without reparsing.
        if (_aiObjects.GetCount() > 0)
        {
            return _aiObjects.PopRange(_aiObjects.GetCount());
        }

        AwpCollection cache = new AwpCollection();
        // Requires raw data, which exists only when LoadRawData found its child during
        // construction. The stream is disposed in the finally block even when parsing throws.
        StreamContainer stream = new StreamContainer(new MemoryStream(this.GetRawData().GetRawBytes()), true);
        try
        {
            stream.Position = 0;
            // The parser is given _aiObjects and a callback bound to the raster source's Invoke
            // method.
            AiStreamParser aiFileChunk = new AiStreamParser(cache, _aiObjects, null, outAiFormatVersion, new LookupForwarder.ResolveCallback(this.GetRasterSource().Invoke));
            aiFileChunk.ParseStream(stream);
        }
        finally
        {
            stream.Dispose();
        }

        _aiObjects.Clear();
        return _aiObjects.PopRange(_aiObjects.GetCount());
    }

    private void LoadRawData(ChannelInfo4[] setOfLayers)
    {
        // Without that child _rawData stays null.
        if (_children.ContainsName(StringTable.DecodeString(2109505516)))
        {
            IndexPairKey aiPrivateData2 = _children.GetChild(StringTable.DecodeString(2109505516)) as IndexPairKey;
            PendingEntry aiPrivateRes = _registry.Resolve(aiPrivateData2.ToKey());
            this.Set(new ResourceLoader(aiPrivateRes, this.GetRasterSource(), _registry, setOfLayers));
        }
    }
}
