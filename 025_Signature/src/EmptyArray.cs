/// <summary>
/// Shares one zero-length array per element type, so callers need not allocate new empty arrays.
/// </summary>
internal static class EmptyArray<T>
{
    public static readonly T[] Empty = new T[0];
}
