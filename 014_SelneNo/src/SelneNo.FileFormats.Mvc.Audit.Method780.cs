/// <summary>
/// Matches a node by testing a sibling count against a LinearExpression. Matches rejects a node
/// whose owner is missing or not of element kind. Otherwise it counts 1 plus the qualifying
/// siblings: element-kind nodes, all of them when ignoreType is set, otherwise only those with the
/// same GetName6. The ignoreUniqueId flag chooses the chain to walk: the GetPrevious chain through
/// CountNextSiblings, otherwise the GetLast chain through CountPreviousSiblings.
/// </summary>
internal abstract class SiblingPositionMatcher : NamedDicomElementBase {
    private LinearExpression expression;
    private bool ignoreUniqueId;
    private bool ignoreType;
    protected SiblingPositionMatcher(LinearExpression sp, string key, bool ignoreUniqueId, bool ignoreType) : base(key) {
        expression = sp;
        this.ignoreUniqueId = ignoreUniqueId;
        this.ignoreType = ignoreType;
    }
    protected LinearExpression GetExpected() {
        return expression;
    }
    public override string GetName() {
        // Builds the name from two string table pieces around the title and the expression's own
        // format.
        return StringTable.GetString(1522931419) + GetTitle() + expression.Format() + StringTable.GetString(1522931795);
    }
    protected int CountSiblings(IScopedConfig node) {
        if (ignoreUniqueId) {
            return CountNextSiblings(node);
        }
        return CountPreviousSiblings(node);
    }
    internal int CountNextSiblings(IScopedConfig node) {
        string name = node.GetName6();
        // The count starts at 1 for the node itself, e.g. two earlier same-name element siblings
        // give 3.
        int count = 1;
        for (IConfigNode sibling = node.GetPrevious(); sibling != null; sibling = sibling.GetPrevious()) {
            if (sibling.GetParent() == NodeKind2.Element) {
                if (ignoreType) {
                    count++;
                } else if (((IScopedConfig)sibling).GetName6() == name) {
                    count++;
                }
            }
        }
        return count;
    }
    internal int CountPreviousSiblings(IScopedConfig node) {
        int count = 1;
        string name = node.GetName6();
        for (IConfigNode sibling = node.GetLast(); sibling != null; sibling = sibling.GetLast()) {
            if (sibling.GetParent() == NodeKind2.Element) {
                if (ignoreType) {
                    count++;
                } else if (((IScopedConfig)sibling).GetName6() == name) {
                    count++;
                }
            }
        }
        return count;
    }
    public override bool Matches(IScopedConfig n, string i) {
        if (n.GetOwner() == null || n.GetOwner().GetParent() != NodeKind2.Element) {
            return false;
        }
        return GetExpected().Matches(CountSiblings(n));
    }
}
