/// <summary>
/// Builds the value with CreateValue on the first GetValue and caches it; a null result is built
/// again on each call.
/// </summary>
internal abstract class LazyHolder<T> where T : class
{
    private T cachedValue;

    protected abstract T CreateValue();

    protected LazyHolder()
    { }

    public T GetValue()
    {
        return cachedValue ?? (cachedValue = CreateValue());
    }
}
