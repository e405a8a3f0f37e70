internal sealed partial class SharedArraySegment<T0> : ArrayBase<T0>
{
    /// <summary>
    /// Looks up the pool entry at BufferIndex and calls Remove on the pool's entries with it before
    /// returning its data.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override T0[] GetArray()
    {
        CacheEntry<T0> entry = this.ArrayStore.Pool.Entries[this.BufferIndex];
        this.ArrayStore.Pool.Entries.Remove(entry, this.BufferIndex);
        return entry.GetData();
    }

    public override ArraySlice3<T0> Slice(
      long bytesToSkip)
    {
        // Example: offset 0 and count 100 with bytesToSkip 30 give a segment over the same buffer
        // with offset 30 and count 70.
        return new SharedArraySegment<T0>(this.ArrayStore, this.BufferIndex, this.Offset + bytesToSkip, this.Count - bytesToSkip);
    }

    public override ArraySlice3<T0> Resize(
      long maxBytesToRead)
    {
        // Keeps the offset and sets the count to maxBytesToRead without comparing it with the
        // current count.
        return new SharedArraySegment<T0>(this.ArrayStore, this.BufferIndex, this.Offset, maxBytesToRead);
    }
}
