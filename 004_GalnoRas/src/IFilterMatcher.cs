/// <summary>
/// Predicate over a DocumentNode2, returning true when the node matches.
/// </summary>
internal interface IFilterMatcher
{
  bool Matches(DocumentNode2 p0);
}
