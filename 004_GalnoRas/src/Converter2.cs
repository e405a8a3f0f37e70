/// <summary>
/// Generic delegate that converts a single contravariant input into a covariant result.
/// </summary>
internal delegate TResult Converter2<in T1, out TResult>(T1 arg1);
