/// <summary>
/// Callback that takes five values of independent generic types and returns nothing.
/// </summary>
internal delegate void QuintupleHandler<T1, T2, T3, T4, T5>(T1 first, T2 second, T3 third, T4 fourth, T5 fifth);
