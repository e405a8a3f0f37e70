/// <summary>
/// Writes its index followed by a bracketed PDF array of entries kept by integer key. Keys that
/// have no entry are written as null.
/// </summary>
internal sealed class RangeSet : IndexedNode {
    private readonly SortedValueList<ContentHandler> entries = new SortedValueList<ContentHandler>();
    public RangeSet(int index) : base(index) {
    }
    public void SetEntry(int key, ContentHandler entry) {
        entries[key] = entry;
    }
    public override void Visit(PdfWriter writer) {
        writer.WriteToken(NumberFormatter.Format(GetIndex()));
        writer.Write("[");
        if (entries.Count() > 0) {
            // The loop runs from key 0 to the key at the last position, which fills any gaps. For
            // keys 0 and 2 it writes entry 0, null, then entry 2, separated by spaces. With no
            // entries the output is "[]".
            for (int last = entries.KeyAt(entries.Count() - 1), i = 0; i <= last; i++) {
                if (entries.HasKey(i)) {
                    writer.Write(entries[i].ToPdfString());
                } else {
                    writer.Write("null");
                }
                if (i != last) {
                    writer.WriteSpace();
                }
            }
        }
        writer.Write("]");
    }
}
