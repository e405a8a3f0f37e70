/// <summary>
/// Mutable holder for a parsed codestream's layout: main header start and end offsets, total
/// codestream size, the marker descriptors with their count and largest segment length, and the
/// tile count with per-tile stream info. Counts and arrays are stored in separate fields and set
/// independently, so NumberMarkers and NumTiles are not derived from the array lengths.
/// </summary>
internal sealed class CodestreamHeader
{
    private long mainHeadStart;
    private long mainHeadEnd;
    private long codeStreamSize;
    private int numberMarkers;
    private ChunkDescriptor[] markers;
    private int maxMarkerSegmentLength;
    private int numTiles;
    private TileStreamInfo[] tileIndex;

    public long MainHeadStart {
        get { return this.mainHeadStart; }
        set { this.mainHeadStart = value; }
    }
    public long MainHeadEnd {
        get { return this.mainHeadEnd; }
        set { this.mainHeadEnd = value; }
    }
    public long CodeStreamSize {
        get { return this.codeStreamSize; }
        set { this.codeStreamSize = value; }
    }
    public int NumberMarkers {
        get { return this.numberMarkers; }
        set { this.numberMarkers = value; }
    }
    public ChunkDescriptor[] Markers {
        get { return this.markers; }
        set { this.markers = value; }
    }
    public int MaxMarkSize {
        get { return this.maxMarkerSegmentLength; }
        set { this.maxMarkerSegmentLength = value; }
    }
    public int NumTiles {
        get { return this.numTiles; }
        set { this.numTiles = value; }
    }
    public TileStreamInfo[] TileIndexes {
        get { return this.tileIndex; }
        set { this.tileIndex = value; }
    }
}
