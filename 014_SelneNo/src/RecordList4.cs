/*
 * Block read from a BitReader4. After the base constructor reads its part, a 32-bit count is read,
 * then that many ObjectReference entries in order. A separate copy of the list is kept as the
 * sorted items, starting in read order.
 */
using System.Collections.Generic;

/// <summary>
/// A block that holds a list of object references.
/// </summary>
internal sealed class RecordList4 : FlaggedBlock
{
    public uint ItemCount;
    public List<ObjectReference> Items;
    private List<ObjectReference> sortedItems;

    public RecordList4(BitReader4 reader) : base(reader, BlockKind.ReferenceList)
    {
        ItemCount = (uint)reader.ReadBits(32);
        Items = new List<ObjectReference>();
        // Counting from 1 to ItemCount inclusive runs exactly ItemCount times. A count of 0 gives
        // an empty list.
        for (int i = 1; i <= ItemCount; i++)
        {
            Items.Add(new ObjectReference(reader));
        }

        // A copy, so reordering the sorted list leaves Items in read order. Nothing is sorted
        // here.
        SetSortedItems(new List<ObjectReference>(Items));
    }

    public string Describe9()
    {
        // The formatted text uses the inherited type field and the item count.
        return string.Format(StringTable.GetString(1523032496), type, ItemCount);
    }

    public List<ObjectReference> GetSortedItems()
    {
        return sortedItems;
    }

    public void SetSortedItems(List<ObjectReference> value)
    {
        sortedItems = value;
    }
}
