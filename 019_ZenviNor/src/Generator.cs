/// <summary>
/// Delegate that produces a value for a given integer index.
/// </summary>
internal delegate T0 Generator<T0>(int index);
