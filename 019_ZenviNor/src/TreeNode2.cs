internal sealed class TreeNode2
{
    /// <summary>
    /// Gets the start of the range.
    /// </summary>
    public uint GetRangeStart()
    {
        return this.rangeStart;
    }

    /// <summary>
    /// Sets the start of the range.
    /// </summary>
    /// <param name="value">
    /// The new start value.
    /// </param>
    public void SetRangeStart(uint value)
    {
        this.rangeStart = value;
    }

    /// <summary>
    /// Gets the end of the range.
    /// </summary>
    public uint GetRangeEnd()
    {
        return this.rangeEnd;
    }

    /// <summary>
    /// Sets the end of the range.
    /// </summary>
    /// <param name="value">
    /// The new end value.
    /// </param>
    public void SetRangeEnd(uint value)
    {
        this.rangeEnd = value;
    }

    /// <summary>
    /// Gets the left child node.
    /// </summary>
    public TreeNode2 GetLeftChild()
    {
        return this.leftChild;
    }

    /// <summary>
    /// Sets the left child node.
    /// </summary>
    /// <param name="value">
    /// The left child instance.
    /// </param>
    public void SetLeftChild(TreeNode2 value)
    {
        this.leftChild = value;
    }

    /// <summary>
    /// Gets the right child node.
    /// </summary>
    public TreeNode2 GetRightChild()
    {
        return this.rightChild;
    }

    /// <summary>
    /// Sets the right child node.
    /// </summary>
    /// <param name="value">
    /// The right child instance.
    /// </param>
    public void SetRightChild(TreeNode2 value)
    {
        this.rightChild = value;
    }

    public TreeNode2(uint value, uint offset, TreeNode2 major, TreeNode2 minor)
    {
        this.SetRangeStart(value);
        this.SetRangeEnd(offset);
        this.SetLeftChild(major);
        this.SetRightChild(minor);
    }

    public TreeNode2(uint value, uint offset)
    {
        this.SetRangeStart(value);
        this.SetRangeEnd(offset);
    }

    private uint rangeStart;
    private uint rangeEnd;
    private TreeNode2 leftChild;
    private TreeNode2 rightChild;
}
