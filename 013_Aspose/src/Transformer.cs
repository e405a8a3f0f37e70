/// <summary>
/// Generic function that takes four arguments and returns a TResult.
/// </summary>
internal delegate TResult Transformer<T1, T2, T3, T4, TResult>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);
