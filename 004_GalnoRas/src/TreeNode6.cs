/// <summary>
/// A mutable tree node holding a parent link, child list, depth, index, mark flag and an arbitrary
/// tag. AddChild is the only member that ties nodes together.
/// </summary>
internal sealed class TreeNode6 {
    [IndexAttribute]
    private TreeNode6 parent;

    private int index;

    private int depth;

    private bool marked;

    private object tag;

    private readonly System.Collections.Generic.List<TreeNode6> children = new System.Collections.Generic.List<TreeNode6>();

    public TreeNode6() {
    }

    /// <summary>
    /// Only the child's parent and depth are set, depth being one more than this node's current
    /// depth. The child's own descendants keep their stored depths, and its index is left
    /// unchanged.
    /// </summary>
    public void AddChild(TreeNode6 child) {
        child.SetParent(this);
        child.SetDepth(GetDepth() + 1);
        GetChildren().Add(child);
    }

    public TreeNode6 GetParent() {
        return parent;
    }

    public void SetParent(TreeNode6 value) {
        parent = value;
    }

    public int GetIndex() {
        return index;
    }

    public void SetIndex(int value) {
        index = value;
    }

    public int GetDepth() {
        return depth;
    }

    public void SetDepth(int value) {
        depth = value;
    }

    public System.Collections.Generic.List<TreeNode6> GetChildren() {
        return children;
    }

    public bool IsMarked() {
        return marked;
    }

    public void SetMarked(bool value) {
        marked = value;
    }

    public object GetTag() {
        return tag;
    }

    public void SetTag(object value) {
        tag = value;
    }
}
