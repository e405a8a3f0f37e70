/// <summary>
/// Generic delegate that maps three contravariant inputs to one covariant result.
/// </summary>
internal delegate TResult TernaryMapper<in T1, in T2, in T3, out TResult>(T1 arg1, T2 arg2, T3 arg3);
