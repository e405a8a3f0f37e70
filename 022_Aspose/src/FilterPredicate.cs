/// <summary>
/// Predicate over two long values and a name string that returns a boolean match.
/// </summary>
internal delegate bool FilterPredicate(long first, long second, string name);
