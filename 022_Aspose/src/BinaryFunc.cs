/// <summary>
/// Delegate type for a function that takes two typed arguments and returns a typed result.
/// </summary>
internal delegate TResult BinaryFunc<T1, T2, TResult>(T1 arg1, T2 arg2);
