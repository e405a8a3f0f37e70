/// <summary>
/// Holds full Slot records followed by bare 16-bit side bearings, read and written in that order.
/// The constructor reads slotCount records, capped at totalCount, and then totalCount - slotCount
/// Int16 values. GetSlot answers indices past the records by pairing the matching side bearing with
/// the last record's advance width.
/// </summary>
internal sealed class HybridSlots : ByteSerializer2
{
    internal Slot GetSlot(int index)
    {
        if (index < items.Length)
        {
            return items[index];
        }
        // Example: with 3 records and 5 in total, index 4 uses sideBearings[1] with items[2]'s
        // advance width.
        Slot lastSlot = items[items.Length - 1];
        short sideBearing = sideBearings[index - items.Length];
        return new Slot(lastSlot.AdvanceWidth, sideBearing);
    }

    internal override void WriteTo(RecordWriter5 writer)
    {
        foreach (Slot slot in items)
        {
            slot.WriteTo(writer);
        }
        foreach (short sideBearing in sideBearings)
        {
            writer.WriteInt16(sideBearing);
        }
    }

    internal HybridSlots(EndianBinaryReader reader, int slotCount, int totalCount)
    {
        if (slotCount > totalCount)
        {
            slotCount = totalCount;
        }
        items = new Slot[slotCount];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = new Slot(reader);
        }
        int num = totalCount - slotCount;
        sideBearings = new short[num];
        for (int j = 0; j < sideBearings.Length; j++)
        {
            sideBearings[j] = (short)reader.ReadInt16();
        }
    }

    internal Slot[] items;

    internal short[] sideBearings;
}
