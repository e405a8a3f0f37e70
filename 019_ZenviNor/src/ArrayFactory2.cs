/// <summary>
/// Measure hands back the count unchanged, and CreateArray allocates a default-filled array of that
/// length.
/// </summary>
internal sealed class ArrayFactory2 : IGenericFactory {
    public long Measure<T>(long count) { return count; }

    public T[] CreateArray<T>(long length) { return new T[length]; }
}
