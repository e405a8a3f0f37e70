/// <summary>
/// Delegate that performs an action on two typed arguments and returns no result.
/// </summary>
internal delegate void PairAction<T1, T2>(T1 arg1, T2 arg2);
