/*
 * Deserializes a list of codec items tagged by a fixed class GUID. ReadData skips 16 bytes, reads
 * a 32-bit count, then reads that many item records in sequence.
 */
using System;
using System.Collections.Generic;

internal sealed class ItemCollection2 : SerializableBase
{
    public static readonly Guid ClassGuid = new Guid("86D15240-311D-11D0-A3A4-00A0C90348F6");
    private uint count = 0u;

    private CodecItem[] items = null;

    public override Guid ClassId()
    {
        return ClassGuid;
    }

    public uint GetCount()
    {
        return count;
    }
    private void SetCount(uint value)
    {
        count = value;
    }

    public CodecItem[] GetItems()
    {
        return items;
    }
    private void SetItems(CodecItem[] value)
    {
        items = value;
    }

    protected override void ReadData(BinaryStreamReader reader)
    {
        reader.SeekRelative(16L);
        SetCount(reader.ReadUInt32());
        uint itemCount = GetCount();
        List<CodecItem> list = new List<CodecItem>();
        // A count of zero gives an empty array. Before ReadData runs, GetItems returns null.
        for (uint i = 0; i < itemCount; i++)
        {
            list.Add(CodecItem.FromRecord(reader));
        }
        SetItems(list.ToArray());
    }
}
