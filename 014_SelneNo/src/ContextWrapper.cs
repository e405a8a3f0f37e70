/// <summary>
/// Pairs a value with its own CacheStore, which is created with the wrapper and returned by
/// GetStore; the private constructor leaves Create as the only way to build one.
/// </summary>
internal sealed class ContextWrapper : ValueNodeBase
{
    private readonly CacheStore store = new CacheStore();

    private ContextWrapper(ValueBase value)
        : base(value)
    {
    }

    internal static ContextWrapper Create(ValueBase value)
    {
        return new ContextWrapper(value);
    }

    public CacheStore GetStore()
    {
        return this.store;
    }
}
