internal sealed class TreeNode2 : ShapeStateBase
{
    private int mIndex;
    private TreeNode2 mParent;
    /// <summary>
    /// A new node starts with height 1.
    /// </summary>
    private int mHeight = 1;

    private TreeNode2() { }

    /// <summary>
    /// Gets the height.
    /// </summary>
    public override int Height
    {
        get
        {
            return this.mHeight;
        }
    }

    /// <summary>
    /// Sets the height.
    /// </summary>
    protected override void SetHeight(int value)
    {
        this.mHeight = value;
    }

    public int GetIndex()
    {
        return this.mIndex;
    }

    protected void SetIndex(int value)
    {
        this.mIndex = value;
    }

    /// <summary>
    /// True only when the first index is 1 and the second 0. GetIndexes must return at least two
    /// entries.
    /// </summary>
    public bool HasValidFlags()
    {
        return this.GetIndexes()[0] == 1 && this.GetIndexes()[1] == 0;
    }

    public TreeNode2 GetParent()
    {
        return this.mParent;
    }

    protected void SetParent(TreeNode2 node)
    {
        this.mParent = node;
    }
}
