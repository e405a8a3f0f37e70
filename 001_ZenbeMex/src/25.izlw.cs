/// <summary>
/// Single predicate that decides whether a Candidate2 value passes.
/// </summary>
internal interface IAccessFilter
{
    bool Accepts(Candidate2 noteType);
}
