/*
 * Reads a record whose base header is parsed as a dref box. It then reads a 32-bit count and that
 * many TypedLabel entries, in stream order. The pending list starts as a separate copy of Items,
 * so adding to or removing from one list doesn't change the other.
 */
using System.Collections.Generic;

internal sealed class ListRecord : FlaggedRecord
{
    public uint ItemCount;
    public List<TypedLabel> Items;

    private List<TypedLabel> pendingItems;

    public ListRecord(BitStreamReader reader) 
        : base(reader, BoxType.dref)
    {
        ItemCount = (uint)reader.ReadBits(32);
        Items = new List<TypedLabel>();

        // Runs ItemCount times. A count of zero reads no entries and leaves both lists empty.
        for (var i = 1; i <= ItemCount; i++)
        {
            Items.Add(new TypedLabel(reader));
        }

        SetPendingItems(new List<TypedLabel>(Items));
    }

    public string Describe7()
    {
        return $"{BoxType}{StringDecoder.DecodeString(312671510)}{ItemCount}";
    }

    public List<TypedLabel> GetPendingItems()
    {
        return pendingItems;
    }

    public void SetPendingItems(List<TypedLabel> value)
    {
        pendingItems = value;
    }
}
