/// <summary>
/// Write creates a new index node, gives it the buffer length as its index, runs the base write,
/// and then writes the node. WriteFields reads that node, so Write must run first on this instance.
/// </summary>
internal sealed class SizedBlockWriter : NamedObjectBase {
    private IndexedNode3 indexNode;
    public override void Write(OffsetTableWriter writer) {
        indexNode = new IndexedNode3(GetContext());
        indexNode.SetIndex((int)GetBuffer().Length);
        base.Write(writer);
        indexNode.Write(writer);
    }
    internal override void WriteFields(OffsetTableWriter writer) {
        writer.WriteEntry(ResourceStrings2.GetString(-922786478), indexNode.FormatIndex());
    }
    internal override string GetName() {
        return ResourceStrings2.GetString(-922786525);
    }
}
