/// <summary>
/// Handles a request identified only by a single MatchKind value.
/// </summary>
internal interface IRequestHandler
{
  void Handle(MatchKind p0);
}
