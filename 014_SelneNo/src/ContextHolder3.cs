/// <summary>
/// Keeps the fwl instance given at construction and returns it on request.
/// </summary>
internal sealed class ContextHolder3
{
    private readonly fwl context;

    public ContextHolder3(fwl context)
    {
        this.context = context;
    }

    public fwl GetContext()
    {
        return context;
    }
}
