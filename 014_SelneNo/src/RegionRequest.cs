/// <summary>
/// An IBufferFilter holding a NibbleRecord, an offset and a count, all fixed at construction.
/// </summary>
internal sealed class RegionRequest : IBufferFilter {
    private readonly NibbleRecord record;
    private readonly int offset;
    private readonly int count;
    public RegionRequest(NibbleRecord record, int offset, int count) {
        this.record = record;
        this.offset = offset;
        this.count = count;
    }
}
