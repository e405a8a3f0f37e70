/// <summary>
/// Three-argument callback delegate with the same shape as TripleAction.
/// </summary>
internal delegate void TripleCallback<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);
