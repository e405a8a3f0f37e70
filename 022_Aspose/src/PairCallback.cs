/// <summary>
/// Callback delegate with two typed arguments, the same shape as PairAction.
/// </summary>
internal delegate void PairCallback<T1, T2>(T1 arg1, T2 arg2);
