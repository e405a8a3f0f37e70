/*
 * Holds a list of unsigned 16-bit values read from a record body. ReadBody seeks to the record's
 * data offset and replaces the list, and GetCount and ToArray expose the result.
 */
using System.Collections.Generic;

internal sealed class BlockBase : RecordBase
{
    private List<ushort> values = new List<ushort>();

    internal BlockBase(long position, long length)
        : base(position, length)
    {
    }

    public int GetCount()
    {
        return this.values.Count;
    }

    public ushort[] ToArray()
    {
        return this.values.ToArray();
    }

    internal override void ReadBody(BigEndianReader2 reader)
    {
        reader.SetPosition((long)this.DataOffset);
        this.values = RecordBase.ReadUShortList(reader);
    }
}
