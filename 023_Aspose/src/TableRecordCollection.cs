/// <summary>
/// Typed list of IndexEntry items over CollectionBase. The indexer casts stored objects back to
/// IndexEntry, and Add appends to the end.
/// </summary>
internal sealed class TableRecordCollection : System.Collections.CollectionBase {
    public TableRecordCollection() {
    }
    public IndexEntry this[int index] {
        get {
            return (IndexEntry)List[index];
        }
        set {
            List[index] = value;
        }
    }
    public void Add(IndexEntry entry) {
        List.Add(entry);
    }
}
