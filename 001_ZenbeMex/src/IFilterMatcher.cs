/// <summary>
/// Tests one nfv item and returns true when it matches.
/// </summary>
internal interface IFilterMatcher
{
    bool Matches(nfv item);
}
