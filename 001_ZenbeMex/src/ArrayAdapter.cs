/// <summary>
/// Wraps a Filter and returns its elements as an array through cubg(); the IStream constructor
/// casts its argument to Filter.
/// </summary>
internal sealed class ArrayAdapter<T0>
{
    readonly Filter<T0> filter;

    public ArrayAdapter(IStream<T0> filter)
    {
        this.filter = (Filter<T0>)filter;
    }

    public ArrayAdapter(Filter<T0> filter)
    {
        this.filter = filter;
    }

    public T0[] ToArray()
    {
        return filter.cubg();
    }
}
