/// <summary>
/// Delegate that transforms a T argument into a TResult.
/// </summary>
internal delegate TResult Transformer<T, TResult>(T arg);
