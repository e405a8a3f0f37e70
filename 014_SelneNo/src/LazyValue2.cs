/*
 * Computes a value once, on first request, and caches it. The created flag, not a null test, makes
 * a null or default result stay cached too.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal abstract class LazyValue2<T> : StreamSegment2
{
    private bool created;

    private T value;

    protected abstract T CreateValue();

    public T GetValue()
    {
        T current = value;
        if (created)
        {
            return current;
        }
        current = CreateValue();
        created = true;
        T result;
        value = (result = current);
        return result;
    }
}
