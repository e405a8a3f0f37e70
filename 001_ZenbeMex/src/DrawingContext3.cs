/// <summary>
/// Holds entry, resource, part and pending-item collections; only the pending item list is exposed,
/// and callers get the shared list itself.
/// </summary>
internal sealed class DrawingContext3 {
    private readonly EntryCollection entries;
    private readonly NamedResourceMap resources;
    private readonly System.Collections.Generic.HashSet<ContentPart> parts;
    private readonly System.Collections.Generic.List<PendingDrawingItem> pendingItems;
    internal System.Collections.Generic.List<PendingDrawingItem> GetPendingItems() {
        return pendingItems;
    }
}
