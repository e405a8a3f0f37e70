/*
 * Caches values under one int key built from a byte array and optional bounds, stored in a sorted
 * value list. The hash of each array is computed once and kept in dataHashes, which GetKey reuses
 * on every lookup.
 */
using System.Collections.Generic;

internal sealed class HashedCache<T0>
{
    /// <summary>
    /// The default comparer matches byte[] keys by reference, so only the same array instance
    /// reuses a stored hash.
    /// </summary>
    private readonly Dictionary<byte[], int> dataHashes = new Dictionary<byte[], int>();

    private readonly SortedValueList<T0> values = new SortedValueList<T0>();

    public T0 Get(byte[] data, RelativeBounds bounds)
    {
        return this.values[this.GetKey(data, bounds)];
    }

    public T0 GetByIndex(int index)
    {
        return this.values.ValueAt(index);
    }

    public void Set(byte[] data, RelativeBounds bounds, T0 value)
    {
        this.values[this.GetKey(data, bounds)] = value;
    }

    public bool Contains(byte[] data, RelativeBounds bounds)
    {
        return this.values.HasKey(this.GetKey(data, bounds));
    }

    private int GetKey(byte[] data, RelativeBounds bounds)
    {
        return CombineHash(this.GetDataHash(data), bounds);
    }

    private int GetDataHash(byte[] data)
    {
        if (this.dataHashes.ContainsKey(data))
        {
            return this.dataHashes[data];
        }

        int hash = HashedCache<T0>.ComputeDataHash(data);
        this.dataHashes[data] = hash;
        return hash;
    }

    private static int ComputeDataHash(byte[] data)
    {
        return DataTransforms.WrapBytes(data).GetHashCode();
    }

    private static int CombineHash(int dataHash, RelativeBounds bounds)
    {
        // Bounds count only when present and having a positive offset. For a data hash of 2 and
        // null bounds, the key is 2 * 397 ^ 0 = 794.
        int boundsHash = bounds != null && bounds.HasPositiveOffset() ? bounds.GetHashCode() : 0;
        return dataHash * 397 ^ boundsHash;
    }

    public int Count()
    {
        return this.values.Count();
    }
}
