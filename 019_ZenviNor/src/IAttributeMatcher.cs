/// <summary>
/// Predicate contract that decides whether an IAttributeSource is a match.
/// </summary>
internal interface IAttributeMatcher
{
    bool Matches(IAttributeSource source);
}
