/// <summary>
/// Process-wide holder, created once, that gives access to three default providers. The first and
/// second can be replaced through setters, which affects every caller of GetInstance; the third is
/// fixed at construction.
/// </summary>
internal sealed class ServiceLocator
{
    static ServiceLocator()
    {
        // The static constructor runs before first use, and nothing else assigns instance, so
        // GetInstance never returns null.
        ServiceLocator.instance = new ServiceLocator();
    }

    private ServiceLocator()
    {
        this.firstProvider = new StoreProvider();
        this.secondProvider = new DefaultFactory4();
        this.thirdProvider = new ElementFactory5();
    }

    private static ServiceLocator instance;
    private gae firstProvider;
    private IPathProvider secondProvider;
    private readonly IDocumentBuilder thirdProvider;

    public static ServiceLocator GetInstance()
    {
        return ServiceLocator.instance;
    }

    public gae GetFirstProvider()
    {
        var self = this;
        return self.firstProvider;
    }

    public void SetFirstProvider(gae provider)
    {
        this.firstProvider = provider;
    }

    public IPathProvider GetSecondProvider()
    {
        var self = this;
        return self.secondProvider;
    }

    public void SetSecondProvider(IPathProvider provider)
    {
        this.secondProvider = provider;
    }

    public IDocumentBuilder GetThirdProvider()
    {
        var self = this;
        return self.thirdProvider;
    }
}
