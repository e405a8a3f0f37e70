/// <summary>
/// Generic single-method predicate in which Matches reports whether a given T0 meets the
/// implementer's criterion.
/// </summary>
internal interface IFilter<T0>
{
    bool Matches(T0 other);
}
