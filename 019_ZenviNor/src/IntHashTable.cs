/// <summary>
/// A single-slot integer set. A value's slot is the top bits bits of its product with a fixed
/// multiplier. Insert overwrites whatever held that slot, so Contains reports only the last value
/// stored there.
/// </summary>
internal sealed class IntHashTable
{
    private readonly int bits;

    private readonly int shift;

    private int[] table;

    public IntHashTable(int bits)
    {
        if (bits == 0)
        {
            return;
        }
        // Example: bits 4 gives 16 slots and a shift of 28. With bits 0, no table is allocated.
        int size = 1 << bits;
        table = new int[size];
        shift = 32 - bits;
        this.bits = bits;
    }

    public void Clear()
    {
        if (table != null)
        {
            System.Array.Clear(table, 0, table.Length);
        }
    }

    public bool Contains(int value)
    {
        long slot = (uint)(506832829 * value) >> shift;
        return table[slot] == value;
    }

    public void CopyFrom(IntHashTable other)
    {
        System.Array.Copy(other.table, table, 1 << bits);
    }

    public long HashSlot(int value)
    {
        return (long)((uint)(506832829 * value) >> shift);
    }

    public void Insert(int value)
    {
        long slot = (uint)(506832829 * value) >> shift;
        table[slot] = value;
    }

    public int GetAt(long slot)
    {
        return table[slot];
    }
}
