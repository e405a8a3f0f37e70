/// <summary>
/// Single-argument function delegate; the result type parameter comes before the input type.
/// </summary>
delegate TResult Projector<TResult, TInput>(TInput input);
