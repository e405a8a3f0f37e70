/// <summary>
/// Parameterless delegate that produces a value of type T each time it is called.
/// </summary>
internal delegate T ValueFactory<T>();
