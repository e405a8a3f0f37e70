/// <summary>
/// Binary tree node holding an unsigned start/end pair and left/right child links, all accessed
/// through plain getters and setters. The four-argument constructor maps nodeIndex, edgeIndex, prev
/// and next to start, end, left and right. The two-argument constructor leaves both children null,
/// and the parameterless one also leaves start and end at zero.
/// </summary>
internal sealed class TreeNode
{
    private uint start;

    private uint end;

    private TreeNode leftChild;

    private TreeNode rightChild;

    public TreeNode()
    {
    }

    public TreeNode(uint nodeIndex, uint edgeIndex, TreeNode prev, TreeNode next)
    {
        SetStart(nodeIndex);
        SetEnd(edgeIndex);
        SetLeftChild(prev);
        SetRightChild(next);
    }

    public TreeNode(uint nodeIndex, uint edgeIndex)
    {
        SetStart(nodeIndex);
        SetEnd(edgeIndex);
    }

    public uint GetStart()
    {
        return start;
    }

    public void SetStart(uint value)
    {
        start = value;
    }

    public uint GetEnd()
    {
        return end;
    }

    public void SetEnd(uint value)
    {
        end = value;
    }

    public TreeNode GetLeftChild()
    {
        return leftChild;
    }

    public void SetLeftChild(TreeNode value)
    {
        leftChild = value;
    }

    public TreeNode GetRightChild()
    {
        return rightChild;
    }

    public void SetRightChild(TreeNode value)
    {
        rightChild = value;
    }
}
