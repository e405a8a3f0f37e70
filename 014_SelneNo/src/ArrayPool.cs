/*
 * Keeps returned arrays in stacks keyed by length, so Rent can reuse an array of exactly the
 * requested length instead of allocating one. currentSize is the total element count of all pooled
 * arrays. Return adds a buffer's length to it, a reuse subtracts it, and Clear resets it to zero.
 * Return drops a buffer that would push that total past maxSize or fill its length's stack past
 * maxStackSize.
 */
using System;
using System.Collections.Generic;

internal sealed class ArrayPool<T>
{
    private const int BuffersStackSize = 16;

    private readonly Dictionary<int, Stack<T[]>> buffers;
    private readonly T padding;
    private readonly int maxSize;
    private readonly int maxStackSize;
    /// <summary>
    /// Counts elements, not arrays. For example, pooled arrays of lengths 8, 8 and 32 give 48,
    /// which GetPooledCount reports.
    /// </summary>
    private volatile int currentSize;

    public ArrayPool(int maxSize = int.MaxValue, int maxStackSize = int.MaxValue)
    {
        this.maxSize = maxSize;
        this.maxStackSize = maxStackSize;
        buffers = new Dictionary<int, Stack<T[]>>();
    }

    public T[] Rent(int size, T padding)
    {
        return Rent(size, true, padding);
    }
    
    private static void Pad(T[] buffer, T padding)
    {
            Array.Fill(buffer, padding);
    }

    public T[] Rent(int size)
    {
        return Rent(size, false, default);
    }

    private T[] TryGet(int size)
    {
        // A reusable buffer has Length equal to size, so a total below size means no match can
        // exist and the lookup is skipped.
        if (currentSize < size)
        {
            return null;
        }

        if (buffers.TryGetValue(size, out var stack) && stack.Count > 0)
        {
            var buffer = stack.Pop();
            currentSize -= buffer.Length;
            return buffer;
        }

        return null;
    }

    public void Return(T[] buffer)
    {
        // Null and zero-length arrays are not pooled. Example: with maxSize 100 and 90 elements
        // pooled, a 20-element buffer is dropped because 110 > 100.
        if (buffer is not { Length: not 0 } || currentSize + buffer.Length > maxSize)
        {
            return;
        }

        var set = buffers;

        if (!set.TryGetValue(buffer.Length, out var stack))
        {
            stack = new Stack<T[]>(Math.Min(BuffersStackSize, maxStackSize));
            stack.Push(buffer);
            set.Add(buffer.Length, stack);
        }
        else if (stack.Count < maxStackSize)
        {
            stack.Push(buffer);
        }
        else
        {
            return;
        }

        currentSize += buffer.Length;
    }
    
    public long GetPooledCount()
    {
        return currentSize;
    }

    public void TrimEmptyBuckets()
    {
        // Keys are collected first and removed in a second pass, so the dictionary is not changed
        // while it is being enumerated.
        var emptyKeys = new List<int>(buffers.Count);

        foreach (var pair in buffers)
        {
            if (pair.Value.Count != 0)
            {
                continue;
            }

            emptyKeys.Add(pair.Key);
        }

        foreach (var key in emptyKeys)
        {
            buffers.Remove(key);
        }
    }

    public void Clear()
    {
        buffers.Clear();
        currentSize = 0;
    }

    private T[] Rent(int size, bool pad, T padding)
    {
        // Non-positive sizes get the shared empty array, which Return then ignores because its
        // length is zero.
        if (size <= 0)
        {
            return Array.Empty<T>();
        }

        // A reused array keeps whatever its last user wrote, unless the padding overload refills
        // every element. A new array starts with default values.
        var buffer = TryGet(size) ?? new T[size];

        if (pad)
        {
            Pad(buffer, padding);
        }

        return buffer;
    }
}
