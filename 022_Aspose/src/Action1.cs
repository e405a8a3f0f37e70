/// <summary>
/// Generic callback that takes a single value of type T and returns nothing.
/// </summary>
internal delegate void Action1<T>(T value);
