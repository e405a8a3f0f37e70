/*
 * Reads one section header from a binary stream. The fields are filled in declaration order,
 * nested records parse themselves from the same reader, and the struct returns a copy of itself.
 */
using System.IO;

internal struct SectionHeader
{
    public uint identifier;
    public int length;
    public UriReference header;
    public ushort flags;
    public SizeRecord data;
    public TableHeader extra;

    public SectionHeader Read(BinaryReader reader)
    {
        this.identifier = reader.ReadUInt32();
        this.length = reader.ReadInt32();
        this.header = new UriReference().Read(reader);
        this.flags = reader.ReadUInt16();
        this.data = new SizeRecord().Read(reader);
        this.extra = new TableHeader().Read(reader);
        return this;
    }
}
