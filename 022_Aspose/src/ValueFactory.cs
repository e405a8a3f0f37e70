/// <summary>
/// Parameterless delegate that produces a value of type T.
/// </summary>
internal delegate T ValueFactory<T>();
