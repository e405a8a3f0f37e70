/// <summary>
/// Holds one path holder, stored by set_Context and returned as is by GetPathHolder.
/// </summary>
internal sealed class ContextHolder2 : IPathProvider
{
    private IPathHolder pathHolder;
    public IPathHolder GetPathHolder()
    {
        return this.pathHolder;
    }
    public void set_Context(IPathHolder value)
    {
        this.pathHolder = value;
    }
}
