/// <summary>
/// Adds no members; its constructor just passes an IEntryStore to the base.
/// </summary>
internal sealed class ChunkHeader : IEntryStore {
    internal ChunkHeader(IEntryStore d) : base(d) {
    }
}
