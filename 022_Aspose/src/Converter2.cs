/// <summary>
/// Generic one-argument function that maps an input of one type to an output.
/// </summary>
internal delegate TOutput Converter2<TInput, TOutput>(TInput input);
