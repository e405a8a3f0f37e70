/// <summary>
/// Abstract base holding one ILineSpacing value that anyone can read and only subclasses can set.
/// </summary>
internal abstract class ContextBase : ComponentBase2
{
    protected ContextBase()
    {
    }

    public ILineSpacing GetContext()
    {
        return this.context;
    }

    protected void SetContext(ILineSpacing value)
    {
        this.context = value;
    }

    private ILineSpacing context;
}
