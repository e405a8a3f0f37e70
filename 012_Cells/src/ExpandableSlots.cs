/*
 * Lazily creates IntegerValue objects at integer positions in a growable array, so repeated
 * GetOrCreate calls for an index return the same instance.
 */
using System;
using System.Runtime.ConstrainedExecution;
internal sealed class ExpandableSlots
{
    internal IntegerValue[] Buckets;
    internal ExpandableSlots()
    {
        Buckets = new IntegerValue[16];
    }
    internal IntegerValue GetOrCreate(int index)
    {
        EnsureCapacity(index + 1);
        if (Buckets[index] == null)
        {
            Buckets[index] = new IntegerValue(index);
        }
        return Buckets[index];
    }
    public void EnsureCapacity(int capacity)
    {
        if (capacity > Buckets.Length)
        {
            // Growth is fourfold while that stays within 4096. Otherwise, or when four times is
            // still too small, the needed capacity is rounded up to a multiple of 32: capacity
            // 5000 with length 4096 gives 5024.
            int newLength = Buckets.Length << 2;
            if (newLength > 4096 || newLength < capacity)
            {
                newLength = capacity + 31 >> 5 << 5;
            }
            IntegerValue[] old = Buckets;
            Buckets = new IntegerValue[newLength];
            Array.Copy(old, 0, Buckets, 0, old.Length);
        }
    }
}
