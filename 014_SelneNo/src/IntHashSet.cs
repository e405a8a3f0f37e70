/*
 * A fixed table of 2^bitCount ints, indexed by a multiplicative hash that keeps the top bitCount
 * bits of the 32-bit product; bitCount 4 gives 16 slots and shift 28. Each slot holds one value,
 * so Add overwrites a colliding value and Contains checks a single slot; empty slots hold 0, so
 * Contains(0) is true on a fresh table.
 */
using System;

internal sealed class IntHashSet
{
    private readonly int bitCount;
    private readonly int shift;
    private int[] slots;

    public IntHashSet(int bitCount)
    {
        // With bitCount 0 no table is allocated and slots stays null.
        if (bitCount == 0)
        {
            return;
        }

        int size = 1 << bitCount;
        slots = new int[size];
        shift = 32 - bitCount;
        this.bitCount = bitCount;
    }

    public void Reset()
    {
        slots = null;
    }

    public bool Contains(int value)
    {
        long index = (uint)(506832829 * value) >> shift;
        return slots[index] == value;
    }

    public void CopyFrom(IntHashSet other)
    {
        Array.Copy(other.slots, slots, 1 << bitCount);
    }

    public long ComputeIndex(int value)
    {
        return (uint)(506832829 * value) >> shift;
    }

    public void Add(int value)
    {
        long index = (uint)(506832829 * value) >> shift;
        slots[index] = value;
    }

    public int GetSlot(long index)
    {
        return slots[index];
    }

    public void SetSlot(long index, int value)
    {
        slots[index] = value;
    }
}
