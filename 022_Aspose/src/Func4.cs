/// <summary>
/// Generic function that takes four arguments of independent types and returns a TResult.
/// </summary>
internal delegate TResult Func4<T1, T2, T3, T4, TResult>(T1 first, T2 second, T3 third, T4 fourth);
