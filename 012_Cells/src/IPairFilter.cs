/// <summary>
/// Predicate over LookupPair values.
/// </summary>
internal interface IPairFilter
{
    bool Matches(LookupPair pair);
}
