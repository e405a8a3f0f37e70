/// <summary>
/// Collects typed byte blocks in insertion order and snapshots them into a ChunkList. Null data is
/// rejected, and Build copies the list, so later additions do not change the array already passed
/// to a ChunkList.
/// </summary>
internal sealed class PermissionListBuilder {
    private readonly System.Collections.Generic.List<LengthPrefixedBlock> blocks = new System.Collections.Generic.List<LengthPrefixedBlock>();
    public PermissionListBuilder() {
    }
    public void AddPermission(HeaderedBuffer.BlockType kind, byte[] data) {
        if (data == null) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077968917), StringTable2.Lookup(-2077969397));
        }
        blocks.Add(new HeaderedBuffer(kind, data));
    }
    public ChunkList Build() {
        return new ChunkList(blocks.ToArray());
    }
}
