/// <summary>
/// Sets up a block writer for one processing call and hands it to RenderDispatcher. Process reads a
/// block info and an int table from the session and, when the block info supplies an index, adjusts
/// the table. It then passes the buffer, the region argument, the table, the mapper and a second
/// block-info value to BlockWriter2. The region given to the constructor, not the one given to
/// Process, goes to the dispatcher.
/// </summary>
internal sealed class PageWriter : IProcessor {
    private readonly IRegionMapper regionMapper;
    private readonly Session session;
    private readonly ImageRegion region;
    private DecodeOptions decodeOptions;
    public PageWriter(ImageRegion region, Session session, IRegionMapper regionMapper) {
        this.region = region;
        this.session = session;
        this.regionMapper = regionMapper;
    }
    public void Process(ImageRegion region, byte[] buffer, Extent source, Extent target) {
        Session session = this.session;
        BlockInfo blockInfo = session.lnr();
        int index;
        int[] table = session.d().w0iFd();
        BlockWriter2 writer;
        System.Nullable<int> value = blockInfo.noz();
        if (value.HasValue) {
            index = value.GetValueOrDefault();
            // An in-range index has its entry cleared. Any other index grows the local table to
            // GeometryMath.NextPowerOfTwo(index + 1). The writer receives this local array.
            if (index >= 0 && index < table.Length) {
                table[index] = 0;
            } else {
                System.Array.Resize<int>(ref table, GeometryMath.NextPowerOfTwo(index + 1));
            }
        }
        writer = new BlockWriter2(buffer, region, table, this.regionMapper, session.lnr().nbd());
        RenderDispatcher.d(this.region, (CoverageBase)writer, session.lnt());
    }
}
