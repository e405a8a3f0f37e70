/// <summary>
/// Control holding a StatusCode fixed at construction, exposed through GetContext.
/// </summary>
internal sealed class ScopeHolder : Control
{
    private readonly StatusCode mContext;

    public ScopeHolder(StatusCode context)
    {
        mContext = context;
    }

    public StatusCode GetContext()
    {
        return mContext;
    }
}
