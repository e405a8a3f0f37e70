/// <summary>
/// Parameterless delegate that returns a value of type T.
/// </summary>
internal delegate T Provider<T>();
