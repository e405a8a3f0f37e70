/*
 * Holds a list of 16-bit values and a 16-bit header that ReadBody reads starting at position egco,
 * plus a flags word that is only set and read through its accessors. Until ReadBody runs, the list
 * is empty.
 */
using System.Collections.Generic;

internal sealed class IndexedBuffer2 : NamedBlock
{
    private List<ushort> items;

    private ushort header;

    private uint flags;

    internal IndexedBuffer2(long offset, string name) : base(offset, name)
    {
        items = new List<ushort>();
    }

    public ushort GetCount()
    {
        return (ushort)items.Count;
    }

    public ushort this[int index]
    {
        get { return items[index]; }
    }

    public ushort[] ToArray()
    {
        return items.ToArray();
    }

    internal uint GetFlags()
    {
        return flags;
    }

    internal void SetFlags(uint value)
    {
        flags = value;
    }

    internal override void ReadBody(BinaryStreamReader3 reader)
    {
        reader.SetPosition(egco);
        header = reader.ReadUInt16();
        items = DwfRecordBase.ReadShortList(reader);
    }
}
