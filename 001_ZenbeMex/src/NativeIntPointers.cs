/// <summary>
/// Pairs four raw int pointers with int counters; the struct neither allocates nor frees the memory
/// those pointers reach.
/// </summary>
internal unsafe struct NativeIntPointers
{
    public int Count;
    public int* Values;
    public int Length;
    public int* Offsets;
    public int Size;
    public int* Indices;
    public int Capacity;
    public int* Buffer;
    public int Used;
    public int Version;
    public int Flags;
    public int Checksum;
}
