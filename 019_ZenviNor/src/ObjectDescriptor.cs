/// <summary>
/// Base for named descriptors that share a resource context. The name is fixed at construction, and
/// GetSize, GetOptions, GetFactory, GetPalette and GetContext only forward to the context's
/// getters. The formatter stays null until a subclass calls InitializeFormatter, which asks the
/// factory to resolve the key against the options.
/// </summary>
internal abstract class ObjectDescriptor
{
    private readonly ResourceContext context;

    private string name;

    private ParameterBag formatter;

    public ObjectDescriptor(ResourceContext resourceContext, string value)
    {
        context = resourceContext;
        SetName(value);
    }

    public long GetSize()
    {
        return context.GetTimestamp();
    }

    public string GetName()
    {
        return name;
    }

    private void SetName(string value)
    {
        name = value;
    }

    public TreeNode7 GetOptions()
    {
        return context.GetConfig();
    }

    public SceneGraphBuilder GetFactory()
    {
        return context.GetEventSink();
    }

    public ObjectLists GetPalette()
    {
        return context.GetContextStore();
    }

    public XmpItemHolder GetContext()
    {
        return context.GetStateStore();
    }

    public ParameterBag GetFormatter()
    {
        return formatter;
    }

    private void SetFormatter(ParameterBag value)
    {
        formatter = value;
    }

    protected void InitializeFormatter(string key)
    {
        SetFormatter(GetFactory().ResolveNode(key, GetOptions()));
    }
}
