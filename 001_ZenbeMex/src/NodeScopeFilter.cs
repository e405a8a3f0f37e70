/// <summary>
/// Filters nodes by type and, optionally, by scope. NodeTypeChecker.cdlp must approve each node.
/// While a scope node is set, the node must also be that scope node itself or one for which
/// fhga(scope) is true.
/// </summary>
internal sealed class NodeScopeFilter : FieldFilterBase {
    public NodeScopeFilter() {
    }

    private ZenbeMex.Node scopeNode;

    internal override bool IsMatch(ZenbeMex.Node node) {
        if (ScopeNode() != null && ScopeNode() != node && !node.fhga(ScopeNode())) {
            return false;
        }
        return NodeTypeChecker.cdlp(node);
    }

    /// <summary>
    /// The parameterless overload never matches.
    /// </summary>
    internal override bool IsMatch() {
        return false;
    }

    internal ZenbeMex.Node ScopeNode() {
        return scopeNode;
    }

    internal void SetScopeNode(ZenbeMex.Node node) {
        scopeNode = node;
    }
}
