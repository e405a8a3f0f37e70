/// <summary>
/// Gives each attribute type its own static cache that looks up attribute instances by key object.
/// </summary>
internal static class AttributeCache<T> where T : System.Attribute
{
    private static readonly CopyOnWriteCache<object, T> cache;

    public static T Get(object key)
    {
        return cache.Get(key);
    }
}
