/// <summary>
/// Process-wide singleton created by its static field that holds default policy, renderer and
/// reader services. Policy and renderer can be replaced through setters, while reader is fixed at
/// construction. The empty static constructor stops the type being marked beforefieldinit.
/// </summary>
internal sealed class ServiceLocator
{
    private static readonly ServiceLocator instance = new ServiceLocator();

    private IProvider policy;

    private DitherFactoryBase renderer;

    private readonly IMetadataProvider reader;

    static ServiceLocator()
    {
    }

    private ServiceLocator()
    {
        policy = new ContextProvider();
        renderer = new DitherFactory();
        reader = new EntityFactory7();
    }

    public static ServiceLocator Instance()
    {
        return instance;
    }

    public IProvider GetPolicy()
    {
        return policy;
    }

    public void SetPolicy(IProvider value)
    {
        policy = value;
    }

    public DitherFactoryBase GetRenderer()
    {
        return renderer;
    }

    public void SetRenderer(DitherFactoryBase value)
    {
        renderer = value;
    }

    public IMetadataProvider GetReader()
    {
        return reader;
    }
}
