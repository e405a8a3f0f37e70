/// <summary>
/// Delegate that extracts a key of type TKey from an item; ISortable.SortBy takes it.
/// </summary>
internal delegate TKey KeySelector<T, TKey>(T item);
