/// <summary>
/// Delegate that combines three arguments of any types into a result of a fourth type.
/// </summary>
internal delegate T3 Combiner<T0, T1, T2, T3>(T0 arg, T1 arg2, T2 arg3);
