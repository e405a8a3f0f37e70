/// <summary>
/// Delegate that combines a first and a second value into one result.
/// </summary>
internal delegate TResult Combiner2<TFirst, TSecond, TResult>(TFirst first, TSecond second);
