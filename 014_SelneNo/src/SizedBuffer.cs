/// <summary>
/// Pairs a width, a height and a data array that cannot be reassigned. The array is stored as
/// given, neither copied nor checked against width times height.
/// </summary>
internal sealed class SizedBuffer<T>
{
    readonly int width;
    readonly int height;
    readonly T[] data;

    public SizedBuffer(int width, int height, T[] data)
    {
        this.width = width;
        this.height = height;
        this.data = data;
    }

    public int GetWidth()
    {
        return width;
    }

    public int GetHeight()
    {
        return height;
    }

    public T[] GetData()
    {
        return data;
    }
}
