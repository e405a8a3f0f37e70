/*
 * Reads a list of child records of type T from an offset table. After seeking to the base field
 * size, it reads a ushort list and creates one T per entry, reading each at size plus that offset;
 * for example, size 100 and offset 8 read a child at 108.
 */
using System.Collections.Generic;

internal sealed class RecordList<T> : RecordBase where T : RecordBase2, new()
{
    private List<T> items;
    internal RecordList(long value) : base(value)
    {
        this.items = new List<T>();
    }

    public int GetCount()
    {
        return items.Count;
    }

    public T this[int index]
    {
        get
        {
            return items[index];
        }
    }

    public T[] GetItems()
    {
        return items.ToArray();
    }

    internal override void ReadBody(BigEndianReader5 reader)
    {
        reader.Seek(size);
        List<ushort> offsets = RecordBase.ReadUShortList(reader);
        for (int index = 0; index < offsets.Count; index++)
        {
            T gpos = new T();
            gpos.ReadRecord(size + offsets[index], reader);
            items.Add(gpos);
        }
    }
}
