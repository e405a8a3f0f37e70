/*
 * Reads a record body as a list of unsigned 16-bit values. ReadBody seeks the reader to size and
 * then replaces the list with RecordBase.ReadUShortList's result.
 */
using System.Collections.Generic;

internal sealed class GlyphIndexTable : RecordBase
{
    private List<ushort> indices = new List<ushort>();

    internal GlyphIndexTable(long @from, long to) : base(@from, to)
    {
    }

    public int GetIndexCount()
    {
        return this.indices.Count;
    }

    public ushort[] ToIndexArray()
    {
        return this.indices.ToArray();
    }

    internal override void ReadBody(BigEndianReader5 reader)
    {
        reader.Seek(size);
        this.indices = RecordBase.ReadUShortList(reader);
    }
}
