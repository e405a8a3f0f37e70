/// <summary>
/// Keeps the ResourceRegistry given at construction and declares a delegate that resolves a name
/// and ResolveArgs to an object.
/// </summary>
internal sealed class CallbackHost
{
    private ResourceRegistry registry;
    public CallbackHost(ResourceRegistry ptr)
    {
        this.registry = ptr;
    }
    
    public delegate object ValueResolver(string name, ResolveArgs args);
}
