/// <summary>
/// Creates a TResult from one TArg; the result type parameter is listed first.
/// </summary>
internal delegate TResult Factory<TResult, TArg>(TArg arg);
