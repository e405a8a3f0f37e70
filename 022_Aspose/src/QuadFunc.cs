/// <summary>
/// Delegate that computes a result from four typed arguments.
/// </summary>
internal delegate TResult QuadFunc<T1, T2, T3, T4, TResult>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);
