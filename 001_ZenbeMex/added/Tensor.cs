/// <summary>
/// A dense array of values with a shape; the flat data is kept in row-major order, the last axis
/// fastest.
/// </summary>
internal sealed class Tensor<T> where T : struct
{
    private readonly int[] shape;
    private T[] data;

    internal Tensor(params int[] shape)
    {
        this.shape = (int[])shape.Clone();
        int size = 1;
        foreach (int extent in shape)
            size *= extent;
        data = new T[size];
    }

    internal T this[int a, int b, int c, int d]
    {
        get { return data[Offset(a, b, c, d)]; }
        set { data[Offset(a, b, c, d)] = value; }
    }

    private int Offset(int a, int b, int c, int d)
    {
        return ((a * shape[1] + b) * shape[2] + c) * shape[3] + d;
    }

    internal int[] GetShape()
    {
        return shape;
    }

    internal T GetValue(int a, int b, int c, int d)
    {
        return this[a, b, c, d];
    }

    /// <summary>
    /// The flat data; with copy set the caller gets its own array.
    /// </summary>
    internal T[] GetData(bool copy)
    {
        return copy ? (T[])data.Clone() : data;
    }

    internal T[] ToArray(bool copy)
    {
        return GetData(copy);
    }

    internal void SetData(T[] values)
    {
        data = values;
    }
}
