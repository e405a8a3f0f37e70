/// <summary>
/// Pairs an integer index with a ComponentBlock handler. The constructor installs a fresh
/// ComponentBlock, so the handler starts non-null and the index starts at zero.
/// </summary>
internal sealed class HandlerSlot
{
    private int index;
    
    private ComponentBlock handler;
    
    public HandlerSlot()
    {
        SetHandler(new ComponentBlock());
    }
    
    public int GetIndex()
    {
        return index;
    }
    
    public void SetIndex(int a)
    {
        index = a;
    }
    
    public ComponentBlock GetHandler()
    {
        return handler;
    }
    
    public void SetHandler(ComponentBlock a)
    {
        handler = a;
    }
}
