/// <summary>
/// Generic delegate that maps two contravariant inputs to one covariant result.
/// </summary>
internal delegate TResult BinaryMapper<in T1, in T2, out TResult>(T1 arg1, T2 arg2);
