/// <summary>
/// Predicate contract that decides whether a given System.Type is accepted.
/// </summary>
internal interface ITypeFilter
{
  bool Accepts(System.Type type);
}
