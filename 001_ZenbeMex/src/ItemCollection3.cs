/// <summary>
/// Keeps list entries in insertion order under 1-based positions: adding one returns the new count,
/// and a position maps back to its entry, clamped to the last one, or to null when empty.
/// </summary>
internal sealed class ItemCollection3 : IReverseMap {
    private readonly System.Collections.Generic.List<ListEntry> items =
       new System.Collections.Generic.List<ListEntry>();
    public ItemCollection3() {
    }

    ListEntry IReverseMap.Resolve(int index) {
        if (items.Count == 0) {
            return null;
        }

        // Zero or negative positions are not clamped and make the list indexer throw; e.g. with 3
        // items, 5 resolves to the third.
        return items[(index > items.Count ? items.Count : index) - 1];
    }

    int IReverseMap.Resolve(ListEntry item) {
        items.Add(item);
        return items.Count;
    }

    internal void ApplyToItems(RecordWriter writer, int level) {
        foreach (ListEntry item in items) {
            // Every entry gets the same level before it is written.
            item.Level = (uint)level;
            item.WriteTo(writer);
        }
    }
}
