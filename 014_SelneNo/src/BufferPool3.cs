using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A pool of arrays, using per size stack lists. Performs primitive
/// type [] arrays allocations.
/// Provides limits allowing you fine tuning allocations versus pre-allocated memory
/// footprints.
/// At canCacheMemoryThreshold,
/// rather than "old" items are getting cleared in the cache, the new items are never cached
/// until some of the old are taken from the pool again
/// </summary>
/// <typeparam name="T0"></typeparam>
internal sealed class BufferPool3<T0>
{
    /// <summary>
    /// Default element value; a fill equal to it is done by clearing the array
    /// </summary>
    private readonly T0 defaultElementValue;
    private readonly Dictionary<int, Stack<T0[]>> allocationPool = new Dictionary<int, Stack<T0[]>>();

    /// <summary>
    /// Defines how many elements in total all pool items could contain before returned
    /// arrays are no longer cached
    /// </summary>
    private readonly int canCacheMemoryThreshold = 500000000;

    /// <summary>
    /// A count of elements, not bytes. It is volatile, but the checks and updates in Return and
    /// TakeCached are not atomic, so the pool is not made thread-safe by this.
    /// </summary>
    private volatile int cachedMemory; // number of elements cached

    /// <summary>
    /// defines how many items of particular allocation size can get stored in pool 
    /// </summary>
    private readonly int maximumItemsPerSize = 16;

    /// <summary>
    /// Creates pool within specified limits
    /// </summary>
    /// <param name="maximumItemsPerSize">Defines how many items of particular allocation size can get stored in pool</param>
    /// <param name="canCacheMemoryThreshold"> Defines how many elements in total all pool items could contain before returned arrays are no longer cached</param>
    public BufferPool3(int canCacheMemoryThreshold = int.MaxValue, int maximumItemsPerSize = int.MaxValue)
    {
        this.canCacheMemoryThreshold = canCacheMemoryThreshold;
        this.maximumItemsPerSize = maximumItemsPerSize;
    }

    public T0[] Rent(int desiredSize, T0 fill)
    {
        return Rent(desiredSize, true, fill);
    }

    /// <summary>
    /// Array.Clear is used when the fill equals the default element value, since a clear is cheaper
    /// than a loop.
    /// </summary>
    private static void FillArray(T0[] policyBasedSizeArray, T0 fill, T0 defaultValue)
    {
        if (EqualityComparer<T0>.Default.Equals(fill, defaultValue))
            Array.Clear(policyBasedSizeArray, 0, policyBasedSizeArray.Length);
        else
            for (int i = 0; i < policyBasedSizeArray.Length; i++)
                policyBasedSizeArray[i] = fill;
    }

    /// <summary>
    /// Allocates new or reuses pre-allocated original array by its size. The result array may not be completely clean.
    /// </summary>
    /// <param name="desiredSize">Size of the array to allocate</param>
    /// <returns>Returns an array of size maximum of desiredSize</returns>
    public T0[] Rent(int desiredSize)
    {
        return Rent(desiredSize, false, default(T0));
    }

    /// <summary>
    /// Takes from the stack for this exact size only. The early check skips the lookup when fewer
    /// elements are cached in total than are requested.
    /// </summary>
    private T0[] TakeCached(int desiredSize)
    {
        if (cachedMemory < desiredSize)
            return null;

        Stack<T0[]> sizedStacks;
        if (allocationPool.TryGetValue(desiredSize, out sizedStacks))
        {
            if (sizedStacks.Count > 0)
            {
                T0[] result = sizedStacks.Pop();
                cachedMemory -= result.Length;
                return result;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns an array to the pool so that it can be reused by a later allocation of the same size.
    /// The array is not cached when the memory threshold or the per size limit is reached.
    /// </summary>
    /// <param name="arrayToReturn"></param>
    public void Return(T0[] arrayToReturn)
    {
        if (arrayToReturn == null || arrayToReturn.Length == 0)
            return;

        // Once the total would exceed the threshold, the array is dropped and not cached. Existing
        // entries are never evicted to make room.
        if (cachedMemory + arrayToReturn.Length > canCacheMemoryThreshold)
            return;

        Dictionary<int, Stack<T0[]>> items = allocationPool;
        Stack<T0[]> itemsStack;
        if (!items.TryGetValue(arrayToReturn.Length, out itemsStack))
        {
            // The initial capacity is capped at 16, even when the per-size limit is larger.
            itemsStack = new Stack<T0[]>(Math.Min(16, maximumItemsPerSize));
            itemsStack.Push(arrayToReturn);
            items.Add(arrayToReturn.Length, itemsStack);
            cachedMemory += arrayToReturn.Length;
        }
        else
        {
            // Arrays beyond the per-size limit are silently dropped and left to the garbage
            // collector.
            if (itemsStack.Count < maximumItemsPerSize)
            {
                itemsStack.Push(arrayToReturn);
                cachedMemory += arrayToReturn.Length;
            }
        }
    }

    /// <summary>
    /// Could be helpful tracking down the cache memory limit over time in your application
    /// </summary>
    public long PooledLength()
    {
        return cachedMemory;
    }

    /// <summary>
    /// Removes all empty per size stacks, allows you tune up cache footprint without giving back cached array items
    /// </summary>
    public void TrimEmptyBuckets()
    {
        List<int> itemsToRemove = new List<int>(allocationPool.Count);

        foreach (KeyValuePair<int,Stack<T0[]>> item in allocationPool)
        {
            if (item.Value.Count == 0)
                itemsToRemove.Add(item.Key);
        }

        foreach (int itemToRemove in itemsToRemove)
        {
            allocationPool.Remove(itemToRemove);
        }
    }

    /// <summary>
    /// Immediately frees all cached memory
    /// </summary>
    public void Clear()
    {
        allocationPool.Clear();
        cachedMemory = 0;
    }

    /// <summary>
    /// Allocates new or reuses pre-allocated array by desiredSize
    /// </summary>
    /// <param name="desiredSize">Size of the desired array</param>
    /// <param name="doFill">Applies fills to the array</param>
    /// <param name="fill">Fill value</param>
    /// <returns>Returns an array of size maximum of desiredSize</returns>
    private T0[] Rent(int desiredSize, bool doFill, T0 fill)
    {
        // A zero or negative size yields a fresh empty array, never a pooled one.
        if (desiredSize <= 0)
            return new T0[0];

        T0[] allocated = TakeCached(desiredSize);
        if (allocated == null)
            allocated = new T0[desiredSize];
        // Without a fill, a reused array keeps the contents it had when it was returned.
        if (doFill)
            FillArray(allocated, fill, defaultElementValue);

        return allocated;
    }
}
