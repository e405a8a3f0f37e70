/*
 * A fixed-size, direct-mapped cache of data pointers keyed by int. Callers compute a slot with
 * Hash and pass both key and slot to TryGet or Set. There is no probing, so Set overwrites
 * whatever held the slot, and TryGet hits only when the stored key matches.
 */
using System.Runtime.CompilerServices;

internal sealed class HashCache
{
    private readonly ScanEntry[] entries;
    private readonly int mask;
    private readonly int entrySize;

    internal HashCache(int capacity, int entrySize)
    {
        // Capacity is doubled and rounded up to a power of two so Hash can mask: capacity 100
        // gives 256 slots and mask 255. The mask comes from the array actually allocated, which
        // may be smaller.
        var size = NextPowerOfTwo(capacity * 2);
        entries = AllocateEntries(size);
        mask = entries.Length - 1;
        this.entrySize = entrySize;
    }

    private static ScanEntry[] AllocateEntries(int size)
    {
        // On OutOfMemoryException the size is halved and retried. The smallest size tried is 4,
        // and a starting size of 2 or less throws at once.
        for (; size > 2; size /= 2)
        {
            try
            {
                var allocated = new ScanEntry[size];
                return allocated;
            }
            catch (System.OutOfMemoryException)
            {
            }
        }

        throw new System.OutOfMemoryException(StringDecoder.DecodeString(312528544));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int Hash(int value)
    {
        // Unsigned shifts and odd multipliers mix high bits into the low bits the mask keeps.
        var mixed = (value ^ (value >>> 16)) * -2048144789;
        var scrambled = (mixed ^ (mixed >>> 13)) * -1028477387;
        var result = scrambled ^ (scrambled >>> 16);
        return result & mask;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal unsafe bool TryGet(int key, int index, byte* destination)
    {
        ref var entry = ref entries[index];
        if (entry.Used == 1)
            if (entry.Key == key)
            {
                *destination = *entry.Data;
                destination[1] = entry.Data[1];
                destination[2] = entry.Data[2];
                // Three bytes are always copied; the fourth and fifth are copied only when
                // entrySize exceeds 3 or 4.
                if (entrySize > 3)
                    destination[3] = entry.Data[3];
                if (entrySize > 4)
                    destination[4] = entry.Data[4];
                return true;
            }

        return false;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal unsafe void Set(int key, int index, byte* data)
    {
        ref var entry = ref entries[index];
        entry.Key = key;
        // Only the pointer is stored, so the bytes behind it must stay valid while the entry can
        // be read.
        entry.Data = data;
        entry.Used = 1;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int NextPowerOfTwo(int value)
    {
        value -= 1;
        value |= value >> 1;
        value |= value >> 2;
        value |= value >> 4;
        value |= value >> 8;
        value |= value >> 16;
        return value + 1;
    }
}
