/*
 * Direct-mapped cache from int keys to pointers to three to five color bytes. Callers get a slot
 * index from Hash and pass the key and that index to TryGet or Store. A slot holds one entry, so
 * Store replaces whatever was already there.
 */
using System.Runtime.CompilerServices;
internal sealed class ColorCache {
    private readonly PQ[] slots;
    private readonly int mask;
    private readonly int channels;
    internal ColorCache(int capacity, int channels) {
        // For example, capacity 100 asks for 200 slots, which rounds up to 256. If that allocation
        // fails, AllocateSlots halves the size and tries again, and a size of 2 or less throws.
        int h = NextPowerOfTwo(capacity * 2);
        slots = AllocateSlots(h);
        this.mask = slots.Length - 1;
        this.channels = channels;
    }
    private static PQ[] AllocateSlots(int size) {
        while (size > 2) {
            try {
                return new PQ[size];
            } catch (System.OutOfMemoryException) {
                size /= 2;
            }
        }
        throw new System.OutOfMemoryException(ResourceCache.Lookup(596720375));
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int Hash(int key) {
        // Two multiply and xor-shift rounds spread the key's bits before the mask keeps the low
        // ones as the slot index.
        int h = (key ^ (int)((uint)key >> 16)) * (int)(- 2048144789); int br = (h ^ (int)((uint)h >> 13)) * (int)(- 1028477387);
        return (br ^ (int)((uint)br >> 16)) & this.mask;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal unsafe bool TryGet(int key, int index, byte* destination) {
        ref PQ h = ref slots[index];
        // c == 1 marks a filled slot, so an empty slot never matches key 0.
        if (h.c == 1 && h.d == key) {
            *destination = *h.v;
            destination[1] = h.v[1];
            destination[2] = h.v[2];
            if (this.channels > 3) {
                destination[3] = h.v[3];
            }
            if (this.channels > 4) {
                destination[4] = h.v[4];
            }
            return true;
        }
        return false;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal unsafe void Store(int key, int index, byte* color) {
        ref PQ h = ref slots[index];
        h.d = key;
        // Only the pointer is stored, so the bytes must stay valid for as long as the entry can be
        // read.
        h.v = color;
        h.c = 1;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int NextPowerOfTwo(int value) {
        // For example, 6 minus 1 gives 5, the ors give 7, and adding 1 gives 8. An exact power
        // such as 8 stays 8.
        value--;
        value |= (int)((uint)value >> 1);
        value |= (int)((uint)value >> 2);
        value |= (int)((uint)value >> 4);
        value |= (int)((uint)value >> 8);
        value |= (int)((uint)value >> 16);
        return value + 1;
    }
}
