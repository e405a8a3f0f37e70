/// <summary>
/// Serialized container for one list of ResourceChunk entries, created empty for each instance.
/// </summary>
[Configuration((FormatKind)1)]
internal sealed class EntryCollectionHolder {
    [Serialized]
    internal System.Collections.Generic.List<ResourceChunk> Entries = new System.Collections.Generic.List<ResourceChunk>();

    public EntryCollectionHolder()
    {
    }
}
