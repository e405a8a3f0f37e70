/// <summary>
/// Validation rule that accepts a node only when its owner is an element and no element sibling,
/// earlier or later, has the same GetName6 value.
/// </summary>
internal sealed class CircularReferenceRule : NamedDicomElementBase {
    public CircularReferenceRule() : base(StringTable.GetString(1522944485)) {
    }

    public override bool IsValidNode(IScopedConfig a, string b) {
        if (a.GetOwner() == null || a.GetOwner().GetParent() != NodeKind2.Element) {
            return false;
        }
        // The search walks backwards through GetPrevious, then follows the GetLast chain from the
        // node itself. Non-element siblings are skipped, and the first element with an equal name
        // rejects the node.
        var sibling = a.GetPrevious();
        while (sibling != null) {
            if (sibling.GetParent() == NodeKind2.Element && ((IScopedConfig)sibling).GetName6() == a.GetName6()) {
                return false;
            }
            sibling = sibling.GetPrevious();
        }
        sibling = a.GetLast();
        while (sibling != null) {
            if (sibling.GetParent() == NodeKind2.Element && ((IScopedConfig)sibling).GetName6() == a.GetName6()) {
                return false;
            }
            sibling = sibling.GetLast();
        }
        return true;
    }
}
