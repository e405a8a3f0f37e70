/// <summary>
/// Decoder-state node holding an index, a parent link and a stride that starts at 1. IsSentinel is
/// true when the first two entries of GetIndices() are 1 and 0. The setters are protected and the
/// constructor is private.
/// </summary>
internal sealed class TreeNode4 : DecoderState7
{
    private int index;
    private TreeNode4 parent;
    private int stride = 1;

    private TreeNode4()
    {
    }

    public override int GetStride()
    {
        return stride;
    }

    protected override void SetStride(int value)
    {
        stride = value;
    }

    public int GetIndex()
    {
        return index;
    }

    protected void SetIndex(int value)
    {
        index = value;
    }

    public bool IsSentinel()
    {
        return GetIndices()[0] == 1 && GetIndices()[1] == 0;
    }

    public TreeNode4 GetParent()
    {
        return parent;
    }

    protected void SetParent(TreeNode4 value)
    {
        parent = value;
    }
}
