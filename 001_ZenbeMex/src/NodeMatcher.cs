/// <summary>
/// Predicate over document nodes.
/// </summary>
internal abstract class NodeMatcher
{
    internal abstract bool MatchesNode(ZenbeMex.Node node);

    internal abstract bool Matches();

    protected NodeMatcher()
    {
    }
}
