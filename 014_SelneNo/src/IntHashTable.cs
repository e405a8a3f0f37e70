/*
 * Fixed-size table of int values with one slot per hash and no collision chain. Add overwrites
 * whatever the slot held, and Contains only checks whether the slot holds exactly that value.
 * There are 2^bits slots.
 */
using System;

internal sealed class IntHashTable
{
    private readonly int bits;

    private readonly int shift;

    private int[] slots;

    public IntHashTable(int bits)
    {
        // With bits zero no array is allocated, and Clear then does nothing.
        if (bits == 0)
        {
            return;
        }
        int size =
            1 <<
                bits;
        slots =
            new int[size];
        shift =
            32 -
                bits;
        this.bits = bits;
    }

    public void Clear()
    {
        if (slots != null)
        {
            System.Array.Clear(slots, 0, slots.Length);
        }
    }

    public bool Contains(int value)
    {
        // The multiply wraps in int arithmetic, and the unsigned shift keeps the top bits, giving
        // an index in [0, 2^bits). For example, bits 4 gives shift 28, and value 1 maps to
        // 506832829 >>> 28 = 1.
        long index =
            (uint
            )(506832829 *
                value >>>
                    shift);
        return
            slots[index] == value;
    }

    public void CopyFrom(IntHashTable other)
    {
        // Copies 2^bits slots, so the other table must have at least that many.
        System.Array.Copy(
            (System.Array
            )other.slots,
            (System.Array
            )slots,
            1 <<
                bits
        );
    }

    public long ComputeIndex(int value)
    {
        return (uint)(506832829 *
                value >>>
                    shift);
    }

    public void Add(int value)
    {
        long index =
            (uint
            )(506832829 *
                value >>>
                    shift);
        slots[index] = value;
    }

    public int GetSlot(long index)
    {
        return
            slots[index];
    }

    public void SetSlot(
        long index,
        int value)
    {
        slots[index] = value;
    }
}
