/// <summary>
/// Delegate mapping one argument of type T to a TResult.
/// </summary>
internal delegate TResult Mapper<T, TResult>(T arg);
