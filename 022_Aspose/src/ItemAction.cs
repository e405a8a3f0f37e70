/// <summary>
/// Delegate that performs an action on one item of type T.
/// </summary>
internal delegate void ItemAction<T>(T item);
