/// <summary>
/// Generic function that combines two inputs, possibly of different types, into one result.
/// </summary>
internal delegate TResult BinaryConverter<TFirst, TSecond, TResult>(TFirst first, TSecond second);
