/// <summary>
/// Reads a record header at a given position: the kind, the link flags and the index list, then a
/// tag only when the flags say one is present (65535 otherwise). It then hands the indices and the
/// reader to the subclass's ReadBody.
/// </summary>
internal abstract class RecordBase
{
    public uint GetOffset() { return offset; }
    public ushort GetKind() { return kind; }
    public LinkFlags GetLink() { return link; }
    public ushort GetTag() { return tag; }
    public System.Collections.Generic.List<Command> GetItems() { return items; }

    internal abstract void ReadBody(System.Collections.Generic.List<ushort> indices, DataReader reader);

    internal void ReadHeader(long position, DataReader reader)
    {
        // The position is stored truncated to 32 bits, and the reader seeks to that value.
        offset = (uint)position;
        reader.Seek((long)offset);
        kind = reader.ReadUInt16();
        link = new LinkFlags(reader.ReadUInt16());
        System.Collections.Generic.List<ushort> indices = IndexReader.ReadIndices(reader);
        tag = link.HasTag() ? reader.ReadUInt16() : (ushort)65535;
        ReadBody(indices, reader);
    }

    protected uint offset = 0u;
    protected ushort kind = 0;
    protected LinkFlags link = null;
    protected ushort tag = 0;
    protected System.Collections.Generic.List<Command> items = new System.Collections.Generic.List<Command>();

    internal static T ReadRecord<T>(T record, DataReader reader) where T : Command
    {
        // Records whose IndexReader count is zero are refused before any read.
        if (((IndexReader)record).GetCount() == 0u)
        {
            throw new ProcessingException2(ResourceCache.Lookup(596737387));
        }
        record.Read(reader);
        return record;
    }
}
