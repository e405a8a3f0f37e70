/// <summary>
/// Tree node whose depth is taken from its parent's GetDepth, and whose clone is a fresh instance
/// filled through CopyTo.
/// </summary>
internal sealed class CloneableTreeNode : TreeNodeBase {
    internal CloneableTreeNode() : base(9245) {
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override int Depth() {
        // A node with no parent is a root and reports depth 0.
        if (GetParent() == null) {
            return 0;
        }
        return GetParent().GetDepth();
    }
    internal override TreeNode Clone() {
        TreeNode clone = new CloneableTreeNode();
        CopyTo(clone);
        return clone;
    }
}
