/// <summary>
/// Computes ArrayUtils2.GetElementSize for T once per closed type and keeps it in Id.
/// </summary>
internal static class TypeIdCache<T>
{
    public static readonly int Id;

    static TypeIdCache()
    {
        TypeIdCache<T>.Id = ArrayUtils2.GetElementSize(typeof(T));
    }
}
