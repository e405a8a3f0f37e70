/*
 * Matches nodes that have a pending revision. When a scope is set, only the scope node and nodes
 * for which fgzg(scope) is true can match. The parameterless Matches always returns false.
 */
using ZenbeMex;

internal sealed class ScopedNodeFilter : NodeMatcher
{
    internal override bool MatchesNode(Node node)
    {
        if (GetScope() != null && GetScope() != node
            && !node.fgzg(GetScope()))
        {
            return false;
        }

        return RevisionResolver.HasPendingRevision(node);
    }

    internal override bool Matches()
    {
        return false;
    }

    internal Node GetScope()
    {
        return scope;
    }
    internal void SetScope(Node node)
    {
        scope = node;
    }

    private Node scope;
}
