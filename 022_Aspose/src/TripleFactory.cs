/// <summary>
/// Delegate that produces a result from three typed arguments.
/// </summary>
internal delegate TResult TripleFactory<T1, T2, T3, TResult>(T1 arg1, T2 arg2, T3 arg3);
