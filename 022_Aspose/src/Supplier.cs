/// <summary>
/// Parameterless delegate that returns a T, the same shape as Provider and ValueFactory.
/// </summary>
internal delegate T Supplier<T>();
