/// <summary>
/// Abstract CipherBase4 that also carries a PolicyContext, given at construction and returned by
/// GetContext.
/// </summary>
internal abstract class ContextBase4 : CipherBase4
{
    private readonly PolicyContext context;

    internal ContextBase4(bool flag, PolicyContext context)
        : base(flag)
    {
        this.context = context;
    }

    public PolicyContext GetContext()
    {
        return context;
    }
}
