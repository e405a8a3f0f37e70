/// <summary>
/// Generic function that converts one TInput value into a TResult.
/// </summary>
internal delegate TResult ValueConverter2<TInput, TResult>(TInput input);
