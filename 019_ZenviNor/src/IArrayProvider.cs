/// <summary>
/// Supplies arrays of T for a requested count and exposes a Release step on the provider.
/// </summary>
internal interface IArrayProvider<T>
{
    T[] ReadArray(int count);

    void Release();
}
