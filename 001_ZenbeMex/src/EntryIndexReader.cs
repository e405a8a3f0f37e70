/*
 * Looks up stored items by key through an index. The index node's properties supply an entry count
 * and a base offset. Update reads that many key/offset integer pairs from the storage reader into
 * fMap, and ReadAt seeks to the base plus the mapped offset and reads one item. The constructor
 * must set fEntries before calling GetStart and Update, because both read it. A missing property
 * or an unknown key throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Reads entries through an offset index.
/// </summary>
internal sealed class EntryIndexReader
{
    private readonly Collection2 fEntries;
    private readonly StreamReader4 fStorage;
    private readonly long fStart;
    private readonly Dictionary<long, long> fMap = new Dictionary<long, long>();

    internal EntryIndexReader(DocumentStream stream, StreamReader4 storage)
    {
        var part = stream.GetIndexNode();
        fEntries = part.GetProperties();
        fStorage = storage;
        fStorage.Seek(part);
        fStart = GetStart();
        Update();
    }

    private long GetCurrent()
    {
        if (fEntries.GetItems().ContainsKey(StringTable.Get(1247024457)))
            return (fEntries.GetItems()[StringTable.Get(1247024457)] as IntegerObject).GetValue();

        throw new InvalidOperationException(string.Format(StringTable.Get(1246904409), StringTable.Get(1247024457)));
    }

    private long GetStart()
    {
        if (fEntries.GetItems().ContainsKey(StringTable.Get(1247195400)))
        {
            var prop = fEntries.GetItems()[StringTable.Get(1247195400)] as IntegerObject;
            if (prop != null)
                return prop.GetValue();
        }
        throw new InvalidOperationException(string.Format(StringTable.Get(1246904409), StringTable.Get(1247195400)));
    }

    internal ByteItem ReadAt(long defaultKey)
    {
        if (fMap.ContainsKey(defaultKey))
        {
            var value = fMap[defaultKey];
            // Stored offsets are relative to fStart: a stored 120 with a start of 4000 seeks to
            // 4120.
            fStorage.Seek(value + fStart);
            return fStorage.ReadItem(true);
        }
        throw new InvalidOperationException(string.Format(StringTable.Get(1246904348), defaultKey));
    }

    private void Update()
    {
        fStorage.Seek(0L);
        var count = GetCurrent();
        for (var i = 0; i < count; ++i)
        {
            // Each iteration reads a second item only when the first is an IntegerObject, and a
            // pair whose second item is not an integer is dropped; a repeated key keeps the last
            // offset read for it.
            var oldKey = fStorage.ReadItem(true) as IntegerObject;
            if (oldKey != null)
            {
                var newKey = fStorage.ReadItem(true) as IntegerObject;
                if (newKey != null)
                    fMap[oldKey.GetValue()] = newKey.GetValue();
            }
        }
    }
}
