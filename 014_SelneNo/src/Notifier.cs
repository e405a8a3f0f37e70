/// <summary>
/// Delegate that receives a single value of type T and returns nothing.
/// </summary>
internal delegate void Notifier<T>(T value);
