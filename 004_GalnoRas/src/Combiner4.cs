/// <summary>
/// Generic delegate that combines four contravariant inputs into one covariant result.
/// </summary>
internal delegate TResult Combiner4<in T1, in T2, in T3, in T4, out TResult>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);
