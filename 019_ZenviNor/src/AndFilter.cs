/// <summary>
/// Matches a value only when both inner predicates match it.
/// </summary>
internal sealed class AndFilter<T0>
    : IPredicate<T0> {
    private readonly IPredicate<T0> _handle;

    private readonly IPredicate<T0> _handle2;

    /// <param name="handle">The first predicate.</param>
    /// <param name="handle2">The second predicate.</param>
    public AndFilter(IPredicate<T0> handle, IPredicate<T0> handle2) {
        _handle = handle;
        _handle2 = handle2;
    }

    /// <summary>
    /// Determines whether both predicates match the value.
    /// </summary>
    /// <param name="key">The value.</param>
    public bool Matches(T0 key) {
        // The second predicate runs only when the first one matches.
        var hAtrHandle = _handle.Matches(key);
        return hAtrHandle && _handle2.Matches(key);
    }
}
