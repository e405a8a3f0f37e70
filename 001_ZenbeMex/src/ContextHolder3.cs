/// <summary>
/// Keeps the cjp instance given to its constructor in a read-only field.
/// </summary>
internal sealed class ContextHolder3
{
    public ContextHolder3(cjp context)
    {
        this.context = context;
    }
    private readonly cjp context;
}
