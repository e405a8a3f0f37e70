/// <summary>
/// Mutable holder for a typed item array, a compressed flag, and a 64-bit offset and length; the
/// setters store values as given with no checks, and the array is kept by reference.
/// </summary>
internal sealed class ChunkBuffer<T0>
{
    private T0[] items;
    private bool isCompressed;
    private long offset;
    private long length;

    public T0[] Items
    {
        get => this.items;
        set => this.items = value;
    }
    public bool IsCompressed
    {
        get => this.isCompressed;
        set => this.isCompressed = value;
    }
    public long Offset
    {
        get => this.offset;
        set => this.offset = value;
    }
    public long Length
    {
        get => this.length;
        set => this.length = value;
    }
}
