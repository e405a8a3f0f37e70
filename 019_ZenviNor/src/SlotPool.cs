/// <summary>
/// Fixed array of equally sized ByteBuffer8 slots, all allocated in the constructor and filled in
/// order by Add. Once every slot is used, further messages are not stored. After each Add the full
/// flag reflects only whether that message was uncompressed, not the slot count. GetSlot returns
/// null at or beyond capacity.
/// </summary>
internal sealed class SlotPool
{
    private readonly ByteBuffer8[] slots;

    private int count;

    private bool full;

    internal SlotPool(int bufferSize, int slotCount)
    {
        SetFull(false);
        slots = new ByteBuffer8[slotCount];
        for (int i = 0; i < slotCount; i++)
        {
            slots[i] = new ByteBuffer8(bufferSize);
        }
    }

    internal int GetCapacity()
    {
        return (slots.Length);
    }

    internal bool IsFull()
    {
        return (full);
    }

    private void SetFull(bool value)
    {
        full = value;
    }

    internal void Add(ProtocolMessage message)
    {
        if (count < slots.Length)
        {
            slots[count].CopyFrom(message);
            count++;
        }
        SetFull(!message.IsCompressed());
    }

    internal ByteBuffer8 GetSlot(int index)
    {
        if (index >= GetCapacity())
        {
            return (null);
        }
        return (slots[index]);
    }
}
