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
        int a = index;
        return a;
    }
    
    public void SetIndex(int a)
    {
        index = a;
    }
    
    public ComponentBlock GetHandler()
    {
        ComponentBlock a = handler;
        return a;
    }
    
    public void SetHandler(ComponentBlock a)
    {
        handler = a;
    }
}
