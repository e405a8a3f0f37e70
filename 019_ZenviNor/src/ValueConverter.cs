/// <summary>
/// One-argument converter delegate; the result type parameter is listed before the input type.
/// </summary>
delegate TResult ValueConverter<TResult, TInput>(TInput input);
