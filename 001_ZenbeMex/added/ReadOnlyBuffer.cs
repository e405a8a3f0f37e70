/// <summary>
/// A read-only view of a run of array elements.
/// </summary>
internal struct ReadOnlyBuffer<T>
{
    private readonly T[] array;
    private readonly int start;
    private readonly int length;

    internal ReadOnlyBuffer(T[] array, int start, int length)
    {
        this.array = array;
        this.start = start;
        this.length = length;
    }

    public static implicit operator ReadOnlyBuffer<T>(T[] array)
    {
        return new ReadOnlyBuffer<T>(array, 0, array == null ? 0 : array.Length);
    }

    internal T this[int index]
    {
        get { return array[start + index]; }
    }

    internal int GetLength()
    {
        return length;
    }

    internal bool IsEmpty()
    {
        return length == 0;
    }

    internal ReadOnlyBuffer<T> Slice(int offset)
    {
        return new ReadOnlyBuffer<T>(array, start + offset, length - offset);
    }

    internal T[] ToArray()
    {
        T[] copy = new T[length];
        if (length > 0)
            System.Array.Copy(array, start, copy, 0, length);
        return copy;
    }

    /// <summary>
    /// For a buffer of chars, the text they make; otherwise the type's name.
    /// </summary>
    public override string ToString()
    {
        char[] chars = array as char[];
        return chars != null ? new string(chars, start, length) : GetType().ToString();
    }
}

/// <summary>
/// A writable view of a run of array elements.
/// </summary>
internal struct ArraySlice<T>
{
    private readonly T[] array;
    private readonly int start;
    private readonly int length;

    internal ArraySlice(T[] array, int start, int length)
    {
        this.array = array;
        this.start = start;
        this.length = length;
    }

    internal T this[int index]
    {
        get { return array[start + index]; }
        set { array[start + index] = value; }
    }

    /// <summary>
    /// The number of elements.
    /// </summary>
    internal int GetLength()
    {
        return length;
    }

    /// <summary>
    /// A copy of the elements.
    /// </summary>
    internal T[] ToArray()
    {
        T[] copy = new T[length];
        if (length > 0)
            System.Array.Copy(array, start, copy, 0, length);
        return copy;
    }
}
