/// <summary>
/// Delegate with no parameters and no result, invoked only for its side effect.
/// </summary>
internal delegate void CompletionCallback();
