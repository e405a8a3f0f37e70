/// <summary>
/// DefaultedDictionary specialised to int keys; it adds no members of its own.
/// </summary>
internal sealed class IntKeyedTable<T> : DefaultedDictionary<int, T>
{
}
