/*
 * Spreads incoming protocol messages over a fixed set of slot pools, filling one pool until it
 * reports full and then moving to the next. It also remembers the latest message, so its payload
 * can be copied out and HasData can report whether anything arrived.
 */
using System;

internal sealed class SegmentBuffer
{
    private readonly SlotPool[] slots;
    private int current;
    private ProtocolMessage data;
    private int capacity;
    private int offset;

    internal SegmentBuffer(int offset, int count, int capacity)
    {
        this.SetCapacity(capacity);
        this.SetOffset(offset);
        this.slots = new SlotPool[count];
        for (var i = 0; i < count; i++)
        {
            this.slots[i] = new SlotPool(offset, capacity);
        }
    }

    internal int GetCapacity()
    {
        return this.capacity;
    }

    private void SetCapacity(int value)
    {
        capacity = value;
    }

    internal int GetOffset()
    {
        return this.offset;
    }

    private void SetOffset(int value)
    {
        offset = value;
    }

    internal int GetSegmentCount()
    {
        return this.slots.Length;
    }

    internal void AddData(ProtocolMessage nextData)
    {
        // The latest message is recorded even after every slot is full; from then on, later
        // messages are kept only here.
        this.data = nextData;
        if (this.current > this.slots.Length - 1)
        {
            return;
        }

        this.slots[this.current].Add(nextData);
        if (this.slots[this.current].IsFull())
        {
            this.current++;
        }
    }

    /// <summary>
    /// Gets the copy of the byte data stream.
    /// </summary>
    internal byte[] GetDataCopy()
    {
        // Throws NullReferenceException before any AddData call, since data is still null.
        var copy = new byte[this.data.GetPayload().Length];
        Array.Copy(this.data.GetPayload(), copy, this.data.GetPayload().Length);
        return copy;
    }

    internal SlotPool GetSegment(int index)
    {
        // An index past the end returns null, while a negative index still throws from the array.
        if (index >= this.GetSegmentCount())
        {
            return null;
        }

        return this.slots[index];
    }

    public bool HasData()
    {
        return this.data != null;
    }
}
