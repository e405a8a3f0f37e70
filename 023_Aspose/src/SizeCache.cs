/// <summary>
/// Computes ArrayHelpers.GetElementSize once for each closed generic type T.
/// </summary>
internal static class SizeCache<T>
{
    public static readonly int ElementSize;

    static SizeCache()
    {
        ElementSize = ArrayHelpers.GetElementSize(typeof(T));
    }
}
