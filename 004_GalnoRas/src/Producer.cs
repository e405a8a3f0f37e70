/// <summary>
/// Parameterless delegate that produces a covariant result.
/// </summary>
internal delegate TResult Producer<out TResult>();
