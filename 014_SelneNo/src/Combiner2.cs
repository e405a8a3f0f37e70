/// <summary>
/// Delegate that takes two values of possibly different types and returns a result of a third type,
/// so one method can merge a pair into a new value.
/// </summary>
internal delegate TResult Combiner2<T1, T2, TResult>(T1 first, T2 second);
