/// <summary>
/// Delegate that performs an action on three typed arguments and returns nothing.
/// </summary>
internal delegate void TripleAction<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);
