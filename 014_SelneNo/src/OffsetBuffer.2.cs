/// <summary>
/// Fixed array of length * stride + 6 items read through a shifted index: offset 3 allows indices
/// from -3, while centered uses half the size, so length 2, stride 3 gives size 12 and indices -6
/// to 5.
/// </summary>
internal sealed class OffsetBuffer<T>
{
    private readonly int offset;
    private readonly T[] items;
    public OffsetBuffer(int length, int stride = 3, bool centered = false)
    {
        int size = length * stride + 6;
        if (centered)
        {
            this.offset = size / 2;
        }
        else
        {
            this.offset = 3;
        }
        this.items = new T[size];
    }
    public T this[int index]
    {
        get
        {
            return this.items[index + this.offset];
        }
        set
        {
            this.items[index + this.offset] = value;
        }
    }
}
