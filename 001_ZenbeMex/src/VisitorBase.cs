/// <summary>
/// Binder base that leaves Bind to subclasses; BindWithResult returns null for every payload.
/// </summary>
internal abstract class VisitorBase : IBinder
{
    public abstract void Bind(IResourceProvider2 provider);

    protected VisitorBase()
    {
    }

    public IResultProvider BindWithResult(KeyPayload payload)
    {
        return null;
    }
}
