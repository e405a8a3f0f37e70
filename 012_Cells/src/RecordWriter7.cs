/*
 * Builds the payload of record kind 27: a two-byte entry count followed by six bytes per entry, in
 * EntryComparer order.
 */
using System;
using System.Collections;

internal sealed class RecordWriter7 : PayloadRecord
{
    internal RecordWriter7()
    {
        SetKind(27);
    }
    internal void WriteEntries(RangeCollection names)
    {
        int i;
        int count = names.Count;
        SetSize((short)(2 + 6 * count));
        payload = new byte[GetSize()];
        Array.Copy(BitConverter.GetBytes(count), 0, payload, 0, 2);
        // SortedList.Add throws on a key the comparer finds equal. Entry i fills bytes 6i+2 to
        // 6i+7 with the first two bytes of abwe, abwc and abwd.
        SortedList list = new SortedList(new EntryComparer());
        for (i = 0; i < count; i++)
        {
            Entry entry = names[i];
            list.Add(entry, entry);
        }
        i = 0;
        foreach (Entry entry in list.Values)
        {
            Array.Copy(BitConverter.GetBytes((ushort)(entry.abwe())), 0, payload, 6 * i + 2, 2);
            Array.Copy(BitConverter.GetBytes(entry.abwc()), 0, payload, 6 * i + 4, 2);
            Array.Copy(BitConverter.GetBytes(entry.abwd()), 0, payload, 6 * i + 6, 2);
            i++;
        }
    }
}
