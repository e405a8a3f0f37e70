/// <summary>
/// Delegate mapping one argument of type T to a TResult; the result type parameter is listed first.
/// </summary>
internal delegate TResult Builder<TResult, T>(T arg);
