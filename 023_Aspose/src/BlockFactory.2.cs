/// <summary>
/// Decodes each entry code by wrapping it in a new IndexedBlock.
/// </summary>
internal sealed class BlockFactory : IEntryDecoder {
    public BlockFactory() {
    }

    public IfdEntry Decode(ushort d) {
        return new IndexedBlock(d);
    }
}
