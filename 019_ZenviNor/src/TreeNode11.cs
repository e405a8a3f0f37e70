internal sealed class TreeNode11
{
    private TreeNode11 parent;
    
    private int depth;
    
    private int index;
    
    private uint id;
    
    public TreeNode11 GetParent()
    {
        TreeNode11 a = parent;
        return a;
    }
    
    public void SetParent(TreeNode11 a)
    {
        parent = a;
    }
    
    public int GetDepth()
    {
        int a = depth;
        return a;
    }
    
    public void SetDepth(int a)
    {
        depth = a;
    }
    
    public int GetIndex()
    {
        int a = index;
        return a;
    }
    
    public void SetIndex(int a)
    {
        index = a;
    }
    
    public uint GetId()
    {
        uint a = id;
        return a;
    }
    
    public void SetId(uint a)
    {
        id = a;
    }
}
