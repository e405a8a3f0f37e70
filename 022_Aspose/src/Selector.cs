/// <summary>
/// Delegate mapping a T argument to a TResult; as in Builder, the result type parameter comes
/// first.
/// </summary>
internal delegate TResult Selector<TResult, T>(T arg);
