/// <summary>
/// Holds one buffer description: a DataAccessor plus the offset, element kind, element count and
/// stride, stored exactly as given.
/// </summary>
internal sealed class BufferInfo
{
    public DataAccessor Accessor;

    public int Offset;

    public ArrayElementType Kind;

    public int Count;

    public int Stride;

    public BufferInfo(DataAccessor accessor, int offset, ArrayElementType kind, int count, int stride)
    {
        Accessor = accessor;
        Offset = offset;
        Kind = kind;
        Count = count;
        Stride = stride;
    }
}
