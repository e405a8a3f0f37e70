/// <summary>
/// Holds an ordered list of MetadataEntry name/value pairs, read back by index. Every add goes
/// through InnerList, so CollectionBase's On-insert hooks are skipped, and AddRange and MergeFrom
/// both append another table's entries after the existing ones.
/// </summary>
internal sealed class MetadataTable : System.Collections.CollectionBase {
    internal void AddEntry(string name, string value) {
        MetadataEntry entry = new MetadataEntry(name, value);
        InnerList.Add(entry);
    }

    internal void AddRange(MetadataTable other) {
        InnerList.AddRange(other);
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public MetadataEntry this[int index] {
        get {
            return (MetadataEntry)InnerList[index];
        }
    }

    public void MergeFrom(MetadataTable other) {
        InnerList.AddRange(other);
    }
}
