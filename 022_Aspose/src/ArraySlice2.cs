/// Stores the region of an array of type T.
internal abstract class ArraySlice2<T>
{
    public readonly long start; public readonly long count;

    public abstract T[] ToArray();
    public abstract object AsObject();
    public abstract ArraySlice2<T> Skip(long value);
    public abstract ArraySlice2<T> Take(long value);

    /// <summary>
    /// Stores the region of an array.
    /// </summary>
    /// <param name="start">The start index of the specified region.</param>
    /// <param name="count">The length of the specified region.</param>
    protected ArraySlice2(long start, long count)
    {
        this.start = start;
        this.count = count;
    }

    public bool IsWhole()
    {
        return this.start == 0L && this.count == this.ToArray().Length;
    }
}
