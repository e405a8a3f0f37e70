/// <summary>
/// Maps an input of one type to a result of another; the result type comes first in the type
/// parameters.
/// </summary>
internal delegate TResult Transformer<TResult, TInput>(TInput input);
