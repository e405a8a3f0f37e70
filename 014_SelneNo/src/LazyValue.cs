/// <summary>
/// Represents the lazy initialization wrapper.
/// </summary>
/// <typeparam name="T">The wrapped value type.</typeparam>
internal sealed class LazyValue<T>
{
    private ValueFactory2<T> factory;

    private T value;

    private bool isCreated;

    public LazyValue(ValueFactory2<T> factory)
    {
        this.factory = factory;
    }

    /// <summary>
    /// Gets the value of the current <see cref="LazyValue{T}"/>.
    /// </summary>
    /// <value>
    /// The value of the current <see cref="LazyValue{T}"/>.
    /// </value>
    public T GetValue()
    {
        // If the factory throws, isCreated stays false and the next call runs it again. A null or
        // default result still counts as created.
        if (!isCreated)
        {
            value = factory();
            isCreated = true;
        }

        return value;
    }
}
