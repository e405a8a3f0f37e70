/// <summary>
/// Generic contract that returns arrays of T for a requested count and can be Reset.
/// </summary>
internal interface IItemSource<T>
{
    T[] GetItems(int count);
    void Reset();
}
