/// <summary>
/// Generic source that fetches items in batches of count and can reset.
/// </summary>
internal interface IItemSource<T>
{
    T[] Fetch(int count);
    void Reset();
}
