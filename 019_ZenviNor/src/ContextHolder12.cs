/// <summary>
/// Holds one ItemCollection8, which starts as a freshly constructed collection and can be replaced
/// through SetContext.
/// </summary>
internal sealed class ContextHolder12
{
    private ItemCollection8 context;

    public ContextHolder12()
    {
        SetContext(new ItemCollection8());
    }

    public ItemCollection8 GetContext()
    {
        ItemCollection8 localVar00 = this.context;
        return localVar00;
    }

    public void SetContext(ItemCollection8 localVar00)
    {
        this.context = localVar00;
    }
}
