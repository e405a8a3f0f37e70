/*
 * Defines a plain mutable entry record and a chunk subclass that parses a record body into three
 * lists of item references and a list of slot pairs. ReadBody first moves the record position to
 * civ + 2, obtains three ushort id lists, reads a slot count and that many slot pairs, then turns
 * each id into an ItemRef. Callers should use the list accessors and slot methods only after
 * ReadBody has filled them.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Each property is a same-named overload pair: the no-argument form returns the field and the
/// one-argument form replaces it, with no validation, so nulls or negative lengths are stored as
/// given.
/// </summary>
internal sealed class EntryInfo
{
    private long startOffset;
    private long byteLength;
    private decimal price;

    private string title;
    private string label;
    private string path;
    private bool isVisible;

    public EntryInfo()
    {
    }

    public long StartOffset()
    {
        return startOffset;
    }

    public void StartOffset(long value)
    {
        startOffset = value;
    }

    public long ByteLength()
    {
        return byteLength;
    }

    public void ByteLength(long value)
    {
        byteLength = value;
    }

    public decimal Price()
    {
        return price;
    }

    public void Price(decimal value)
    {
        price = value;
    }

    public string Title()
    {
        return this.title;
    }

    public void Title(string value)
    {
        this.title = value;
    }

    public string Label()
    {
        return this.label;
    }

    public void Label(string value)
    {
        this.label = value;
    }

    public string Path()
    {
        return path;
    }

    public void Path(string value)
    {
        this.path = value;
    }

    public bool IsVisible()
    {
        return this.isVisible;
    }

    public void IsVisible(bool value)
    {
        this.isVisible = value;
    }
}

internal class Section : Chunk
{
    protected List<ItemRef> firstRefs = new List<ItemRef>();
    protected List<ItemRef> secondRefs = new List<ItemRef>();
    protected List<ItemRef> thirdRefs = new List<ItemRef>();
    /// <summary>
    /// Only ReadBody fills this list, in read order; GetSlot throws for an index outside 0 to
    /// SlotCount() - 1, and ToSlotArray returns a new array, so editing it leaves the list
    /// unchanged.
    /// </summary>
    protected List<SlotPair> slots = new List<SlotPair>();

    internal Section(long id, int length)
        : base(id, length)
    {
    }

    public List<ItemRef> FirstRefs()
    {
        return firstRefs;
    }

    public List<ItemRef> SecondRefs()
    {
        return secondRefs;
    }

    public List<ItemRef> ThirdRefs()
    {
        return thirdRefs;
    }

    public int SlotCount()
    {
        return this.slots.Count;
    }

    public SlotPair GetSlot(int index)
    {
        return this.slots[index];
    }

    public SlotPair[] ToSlotArray()
    {
        return this.slots.ToArray();
    }

    internal override string GetName()
    {
        return ResourceStrings.GetString(-1405641307);
    }

    internal override void ReadBody(RecordWriter6 record)
    {
        if (record.d() != (long)(civ + 2))
        {
            // If a record is padded, we need to set position to the end of the record.
            record.d(civ + 2);
        }

        int index;
        // The second list is obtained before the first, so swapping these calls would change which
        // id set each list holds.
        List<ushort> secondIds = BlockBase.d(record);
        List<ushort> firstIds = BlockBase.d(record);
        List<ushort> thirdIds = BlockBase.d(record);
        ushort slotCount = record.jpb();
        // A count of 65535 is rejected with the section name in the message; a count of 0 leaves
        // slots empty.
        if (slotCount == ushort.MaxValue)
        {
            throw new MalformedDataException(String.Format(ResourceStrings.GetString(-1405641270), this.GetName()));
        }

        for (index = 0; index < slotCount; index++)
        {
            // C# evaluates arguments left to right, so the first value read becomes the first
            // constructor argument.
            this.slots.Add(new SlotPair(record.jpb(), record.jpb()));
        }

        ListItem.d(this.slots, firstIds.Count);
        foreach (ushort firstId in firstIds)
        {
            // Each reference pairs civ with the id, so civ 10 and id 3 give ItemRef(10, 3).
            this.FirstRefs().Add(BlockBase.d(new ItemRef((long)civ, (long)firstId), record));
        }

        foreach (ushort secondId in secondIds)
        {
            this.SecondRefs().Add(BlockBase.d(new ItemRef((long)civ, (long)secondId), record));
        }

        foreach (ushort thirdId in thirdIds)
        {
            this.ThirdRefs().Add(BlockBase.d(new ItemRef((long)civ, (long)thirdId), record));
        }
    }
}
