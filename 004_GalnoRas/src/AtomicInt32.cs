/*
 * Holds one 32-bit integer in a nullable field and offers reads, writes, comparisons, formatting
 * and read-modify-write operations on it, with every read and write of that field going through
 * ResourceResolver.Resolve. Plain reads and writes take no lock, and the volatile pair adds full
 * memory barriers. Increment, Decrement, Add, Exchange and CompareExchange hold a lock on
 * SyncLockHolder.SyncRoot for the whole read, compute and store. Because this is a struct, each
 * copy carries its own value.
 */
using System;
using System.Threading;

internal struct AtomicInt32
{
    // Nullable private backing
    private Int32? storedValue;

    public AtomicInt32(string value)
    {
        storedValue = ResourceResolver.Resolve(value);
    }

    public int Value()
    {
        return ResourceResolver.Resolve(storedValue);
    }

    public void Value(int value)
    {
        storedValue = ResourceResolver.Resolve(value);
    }

    // Volatile getter
    public int VolatileRead()
    {
        // The barrier comes after the read so that later memory operations cannot be moved ahead
        // of it.
        int current = ResourceResolver.Resolve(storedValue);
        Thread.MemoryBarrier();
        return current;
    }

    // Volatile setter
    public void VolatileWrite(int value)
    {
        // The barrier comes before the write so that earlier memory operations cannot be moved
        // after it, and anything written first is visible once the new value is.
        Thread.MemoryBarrier();
        storedValue = ResourceResolver.Resolve(value);
    }

    public void Reset()
    {
        storedValue = ResourceResolver.Resolve(0);
    }

    public int HashValue()
    {
        return ResourceResolver.Resolve(storedValue).GetHashCode();
    }

    public bool EqualsValue(int other)
    {
        return ResourceResolver.Resolve(storedValue).Equals(other);
    }

    public bool EqualsObject(object other)
    {
        // int.Equals(object) is true only for a boxed int with the same value, so a boxed long 5
        // compared with a stored 5 gives false.
        return ResourceResolver.Resolve(storedValue).Equals(other);
    }

    public int CompareToValue(int other)
    {
        return ResourceResolver.Resolve(storedValue).CompareTo(other);
    }

    public int CompareToObject(object other)
    {
        // int.CompareTo(object) returns 1 for null and throws ArgumentException for anything that
        // is not a boxed int.
        return ResourceResolver.Resolve(storedValue).CompareTo(other);
    }

    public TypeCode GetTypeCode()
    {
        return TypeCode.Int32;
    }

    public string ToStringValue()
    {
        return ResourceResolver.Resolve(storedValue).ToString();
    }

    public string FormatValue(string format)
    {
        return ResourceResolver.Resolve(storedValue).ToString(format);
    }

    public string FormatValue(IFormatProvider provider)
    {
        return ResourceResolver.Resolve(storedValue).ToString(provider);
    }

    public string FormatValue(string format, IFormatProvider provider)
    {
        return ResourceResolver.Resolve(storedValue).ToString(format, provider);
    }

    public int Load()
    {
        return VolatileRead();
    }

    public void Store(int value)
    {
        VolatileWrite(value);
    }

    public int Increment()
    {
        // Reading, adding and storing under one lock means two concurrent increments from 7 return
        // 8 and 9, not 8 twice, as long as no unlocked writer runs at the same time.
        lock (SyncLockHolder.SyncRoot)
        {
            int result = ResourceResolver.Resolve(storedValue) + 1;
            storedValue = ResourceResolver.Resolve(result);
            return result;
        }
    }

    public int Decrement()
    {
        lock (SyncLockHolder.SyncRoot)
        {
            int result = ResourceResolver.Resolve(storedValue) - 1;
            storedValue = ResourceResolver.Resolve(result);
            return result;
        }
    }

    public int Add(int amount)
    {
        lock (SyncLockHolder.SyncRoot)
        {
            int result = ResourceResolver.Resolve(storedValue) + amount;
            storedValue = ResourceResolver.Resolve(result);
            return result;
        }
    }

    public int Exchange(int value)
    {
        lock (SyncLockHolder.SyncRoot)
        {
            int previous = ResourceResolver.Resolve(storedValue);
            storedValue = ResourceResolver.Resolve(value);
            return previous;
        }
    }

    /// <summary>
    /// Returns the value seen before the attempt, so the swap happened only when that value equals
    /// comparand. With 3 stored, CompareExchange(5, 3) stores 5 and returns 3, while
    /// CompareExchange(5, 4) stores nothing and also returns 3.
    /// </summary>
    public int CompareExchange(int value, int comparand)
    {
        lock (SyncLockHolder.SyncRoot)
        {
            int previous = ResourceResolver.Resolve(storedValue);
            if (previous == comparand)
            {
                storedValue = ResourceResolver.Resolve(value);
            }
            return previous;
        }
    }
}
