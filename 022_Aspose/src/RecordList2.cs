/*
 * Reads a list of records of type T. At the list's offset it reads relative offsets, then creates
 * one T per entry and reads it at the list offset plus that value. Calling ReadRecords again
 * appends to the list rather than replacing it.
 */
using System;
using System.Collections.Generic;

internal sealed class RecordList2<T> : RecordBase where T : RecordBase2, new()
{

    internal RecordList2(long offset) : base(offset)
    {
        this.items = new List<T>();
    }

    public int GetCount()
    {
        return this.items.Count;
    }

    public T this[int index]
    {
        get
        {
            return this.items[index];
        }
    }

    public T[] ToArray()
    {
        return this.items.ToArray();
    }

    internal override void ReadRecords(BigEndianReader2 reader)
    {
        reader.SetPosition((long)base.Offset);
        List<ushort> list = RecordBase.ReadOffsets(reader);
        for (int i = 0; i < list.Count; i++)
        {
            T item = Activator.CreateInstance<T>();
            item.Read((long)(base.Offset + list[i]), reader);
            this.items.Add(item);
        }
    }

    private List<T> items;
}
