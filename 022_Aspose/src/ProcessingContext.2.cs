/*
 * Collects the decoded parts of one codestream, each in its own typed field. Most parts are also
 * indexed in itemsByKey under a key taken from a static method of the part's type. Every setter
 * except SetQuantSetup and SetSourceName writes the field and its dictionary entry together, so
 * lookups by key and by getter track the same assignments. Instances come only from CreateContext
 * or CloneContext because the constructor is private. CloneContext shares almost every part with
 * the source but gives the clone wrapper objects for the resolution and component data.
 */
using System.Collections.Generic;

internal sealed class ProcessingContext
{
    private TileContext primaryTile;
    private ImageHeader headerInfo;
    private ColorSpace3 colorSpaceInfo;
    private ColumnSet quantSetup;
    private ImageMetadataState markerData;
    private NameTable progressionInfo;
    private CodingStyle codingSetup;
    private LzwCodec resolutionData;
    private GlyphOffsetTable componentData;
    private ResourceBlockStore precinctData;
    private RangeStatistics roiData;
    private PairTable2 quantData;
    private GlyphNameTable bandOrientation;
    private PairAdjustmentTable subbandData;
    private GlyphTexture codeBlockData;
    private ShortDataBlock packetHeader;
    private CompressedTable mqState;
    private CompressedDataBlock tagTreeState;
    private FontWriter tileGridData;
    private ImageGeometry geometryData;
    private ChannelMap channelData;
    private VersionedDataBlock profileData;
    private string sourceName;
    /// <summary>
    /// SortedDictionary iterates in key order and its indexer replaces an existing entry, so
    /// setting the same part twice, or two types sharing a key, leaves only the last object
    /// registered.
    /// </summary>
    internal SortedDictionary<string, LazyBlock> itemsByKey = new SortedDictionary<string, LazyBlock>();
    /// <summary>
    /// Segments are kept in the order added and may repeat; nothing indexes them by key.
    /// </summary>
    private List<NamedBlock> segments = new List<NamedBlock>();

    private ProcessingContext()
    {
    }

    internal TileContext GetPrimaryTile()
    {
        return primaryTile;
    }

    internal void SetPrimaryTile(TileContext a)
    {
        primaryTile = a;
        itemsByKey[TileContext.GetRegistryKey()] = (LazyBlock)a;
    }

    internal ImageHeader GetHeaderInfo()
    {
        return headerInfo;
    }

    internal void SetHeaderInfo(ImageHeader a)
    {
        headerInfo = a;
        itemsByKey[ImageHeader.GetRegistryKey()] = (LazyBlock)a;
    }

    internal ColorSpace3 GetColorSpaceInfo()
    {
        return colorSpaceInfo;
    }

    internal void SetColorSpaceInfo(ColorSpace3 a)
    {
        colorSpaceInfo = a;
        itemsByKey[ColorSpace3.GetRegistryKey()] = (LazyBlock)a;
    }

    /// <summary>
    /// Besides CloneContext this is the only way to get an instance, and it starts with all parts
    /// null and empty collections.
    /// </summary>
    internal static ProcessingContext CreateContext()
    {
        return new ProcessingContext();
    }

    internal ColumnSet GetQuantSetup()
    {
        return quantSetup;
    }

    internal void SetQuantSetup(ColumnSet a)
    {
        // Unlike the other part setters this one only writes the field, so the quant setup never
        // appears in itemsByKey and is not carried over by CloneContext.
        quantSetup = a;
    }

    public ImageMetadataState GetMarkerData()
    {
        return markerData;
    }

    internal void SetMarkerData(ImageMetadataState a)
    {
        markerData = a;
        itemsByKey[ImageMetadataState.GetRegistryKey()] = (LazyBlock)a;
    }

    public NameTable GetProgressionInfo()
    {
        return progressionInfo;
    }

    internal void SetProgressionInfo(NameTable a)
    {
        progressionInfo = a;
        itemsByKey[NameTable.GetRegistryKey()] = (LazyBlock)a;
    }

    public CodingStyle GetCodingSetup()
    {
        return codingSetup;
    }

    internal void SetCodingSetup(CodingStyle a)
    {
        codingSetup = a;
        itemsByKey[CodingStyle.GetRegistryKey()] = (LazyBlock)a;
    }

    public GlyphOffsetTable GetComponentData()
    {
        return componentData;
    }

    internal void SetComponentData(GlyphOffsetTable a)
    {
        componentData = a;
        itemsByKey[GlyphOffsetTable.GetTableName()] = (LazyBlock)a;
    }

    public LzwCodec GetResolutionData()
    {
        return resolutionData;
    }

    internal void SetResolutionData(LzwCodec a)
    {
        resolutionData = a;
        itemsByKey[LzwCodec.GetRegistryKey()] = (LazyBlock)a;
    }

    public ResourceBlockStore GetPrecinctData()
    {
        return precinctData;
    }

    internal void SetPrecinctData(ResourceBlockStore a)
    {
        precinctData = a;
        itemsByKey[ResourceBlockStore.GetDefaultName()] = (LazyBlock)a;
    }

    public RangeStatistics GetRoiData()
    {
        return roiData;
    }

    internal void SetRoiData(RangeStatistics a)
    {
        roiData = a;
        itemsByKey[RangeStatistics.GetDisplayName()] = (LazyBlock)a;
    }

    public PairTable2 GetQuantData()
    {
        return quantData;
    }

    internal void SetQuantData(PairTable2 a)
    {
        quantData = a;
        itemsByKey[PairTable2.GetTableTag()] = (LazyBlock)a;
    }

    public GlyphNameTable GetBandOrientation()
    {
        return bandOrientation;
    }

    internal void SetBandOrientation(GlyphNameTable a)
    {
        bandOrientation = a;
        itemsByKey[GlyphNameTable.GetTableTag()] = (LazyBlock)a;
    }

    internal PairAdjustmentTable GetSubbandData()
    {
        return subbandData;
    }

    internal void SetSubbandData(PairAdjustmentTable a)
    {
        subbandData = a;
        itemsByKey[PairAdjustmentTable.GetTableName()] = (LazyBlock)a;
    }

    public GlyphTexture GetCodeBlockData()
    {
        return codeBlockData;
    }

    internal void SetCodeBlockData(GlyphTexture a)
    {
        codeBlockData = a;
        itemsByKey[GlyphTexture.GetClassName()] = (LazyBlock)a;
    }

    public ShortDataBlock GetPacketHeader()
    {
        return packetHeader;
    }

    internal void SetPacketHeader(ShortDataBlock a)
    {
        packetHeader = a;
        itemsByKey[ShortDataBlock.DefaultName()] = (LazyBlock)a;
    }

    public CompressedTable GetMqState()
    {
        return mqState;
    }

    internal void SetMqState(CompressedTable a)
    {
        mqState = a;
        itemsByKey[CompressedTable.TableTag()] = (LazyBlock)a;
    }

    public CompressedDataBlock GetTagTreeState()
    {
        return tagTreeState;
    }

    internal void SetTagTreeState(CompressedDataBlock a)
    {
        tagTreeState = a;
        itemsByKey[CompressedDataBlock.GetFormatName()] = (LazyBlock)a;
    }

    public FontWriter GetTileGridData()
    {
        return tileGridData;
    }

    internal void SetTileGridData(FontWriter a)
    {
        tileGridData = a;
        itemsByKey[FontWriter.GetRegistryKey()] = (LazyBlock)a;
    }

    public ImageGeometry GetGeometryData()
    {
        return geometryData;
    }

    internal void SetGeometryData(ImageGeometry a)
    {
        geometryData = a;
        itemsByKey[ImageGeometry.GetRegistryKey()] = (LazyBlock)a;
    }

    public ChannelMap GetChannelData()
    {
        return channelData;
    }

    internal void SetChannelData(ChannelMap a)
    {
        channelData = a;
        itemsByKey[ChannelMap.GetRegistryKey()] = (LazyBlock)a;
    }

    public VersionedDataBlock GetProfileData()
    {
        return profileData;
    }

    public void SetProfileData(VersionedDataBlock a)
    {
        profileData = a;
        itemsByKey[VersionedDataBlock.GetDescription()] = (LazyBlock)a;
    }

    internal NamedBlock[] GetSegments()
    {
        // Returns a new array on each call, so callers can't add or reorder segments, though the
        // segment objects themselves are shared.
        return segments.ToArray();
    }

    internal void AddSegment(NamedBlock a)
    {
        segments.Add(a);
    }

    internal string GetSourceName()
    {
        return sourceName;
    }

    internal void SetSourceName(string a)
    {
        // The source name is likewise field-only and is not copied by CloneContext.
        sourceName = a;
    }

    internal static ProcessingContext CloneContext(ProcessingContext a)
    {
        ProcessingContext b = new ProcessingContext();
        // Most parts are copied by reference straight into the fields, bypassing the setters, so
        // the clone's dictionary gets these entries only from the merge loop below.
        b.markerData = a.markerData;
        b.progressionInfo = a.progressionInfo;
        b.codingSetup = a.codingSetup;
        // These two go through the setters with new wrappers around the source's objects, so they
        // are the only entries the clone registers itself.
        b.SetResolutionData((LzwCodec)new SelectiveCopier(a.GetResolutionData()));
        b.SetComponentData((GlyphOffsetTable)new ObjectPool(a.GetComponentData()));
        b.precinctData = a.precinctData;
        b.roiData = a.roiData;
        b.quantData = a.quantData;
        b.bandOrientation = a.bandOrientation;
        b.subbandData = a.subbandData;
        b.codeBlockData = a.codeBlockData;
        b.packetHeader = a.packetHeader;
        b.mqState = a.mqState;
        b.tagTreeState = a.tagTreeState;
        b.tileGridData = a.tileGridData;
        b.colorSpaceInfo = a.colorSpaceInfo;
        b.headerInfo = a.headerInfo;
        b.primaryTile = a.primaryTile;
        b.geometryData = a.geometryData;
        // quantSetup, profileData, sourceName and segments are not copied, so the clone starts
        // with them null or empty. The source's profile entry still arrives in itemsByKey through
        // the merge.
        b.channelData = a.channelData;
        // Copies the source's entries into the clone's own dictionary, keeping the two wrapper
        // entries registered by the setters above.
        foreach (KeyValuePair<string, LazyBlock> e in a.itemsByKey)
        {
            // The ContainsKey check keeps the wrapper entries from being replaced by the source's
            // original resolution and component objects. Every other source entry, including ones
            // not tied to any field, is copied as is.
            if (!b.itemsByKey.ContainsKey(e.Key))
            {
                b.itemsByKey[e.Key] = e.Value;
            }
        }
        return b;
    }
}
