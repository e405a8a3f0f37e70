/// <summary>
/// A mutable tree node holding a parent link, a depth, an index and an unsigned id, each with a
/// getter and setter. The setters store values as given and do not check them against one another.
/// </summary>
internal sealed class TreeNode11
{
    private TreeNode11 parent;
    
    private int depth;
    
    private int index;
    
    private uint id;
    
    public TreeNode11 GetParent()
    {
        return parent;
    }
    
    public void SetParent(TreeNode11 a)
    {
        parent = a;
    }
    
    public int GetDepth()
    {
        return depth;
    }
    
    public void SetDepth(int a)
    {
        depth = a;
    }
    
    public int GetIndex()
    {
        return index;
    }
    
    public void SetIndex(int a)
    {
        index = a;
    }
    
    public uint GetId()
    {
        return id;
    }
    
    public void SetId(uint a)
    {
        id = a;
    }
}
