/// <summary>
/// Holds links to a parent and a next sibling plus a list of positioned children; the setters only
/// assign fields and never update the linked node's own links.
/// </summary>
internal sealed class TreeNode2 {
    private TreeNode2 parent;
    private TreeNode2 nextSibling;
    private readonly System.Collections.Generic.List<PositionedMathNode> children = new System.Collections.Generic.List<PositionedMathNode>();
    public TreeNode2() {
    }
    /// <summary>
    /// Returns the list itself, not a copy, so callers change the children in place.
    /// </summary>
    public System.Collections.Generic.IList<PositionedMathNode> GetChildren() {
        return children;
    }
    public TreeNode2 GetParent() {
        return parent;
    }
    public void SetParent(TreeNode2 node) {
        parent = node;
    }
    public TreeNode2 GetNextSibling() {
        return nextSibling;
    }
    public void SetNextSibling(TreeNode2 node) {
        nextSibling = node;
    }
}
