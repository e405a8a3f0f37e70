/*
 * A process-wide holder for a primary engine and a style source. Both start as ResourceHolder and
 * DefaultFactory4 defaults, created once by the static constructor.
 */
using ZenviNor.FileFormats.Cad;

internal sealed class ServiceLocator2
{
    private static ServiceLocator2 instance;

    private IPrimaryEngine primaryEngine;

    private IStyleSource secondaryEngine;

    static ServiceLocator2()
    {
        instance = new ServiceLocator2();
    }

    private ServiceLocator2()
    {
        primaryEngine = new ResourceHolder();
        secondaryEngine = new DefaultFactory4();
    }

    public static ServiceLocator2 GetInstance()
    {
        return instance;
    }

    public IPrimaryEngine GetPrimaryEngine()
    {
        return primaryEngine;
    }

    /// <summary>
    /// Replaces the engine for every later caller of GetInstance.
    /// </summary>
    public void SetPrimaryEngine(IPrimaryEngine engine)
    {
        primaryEngine = engine;
    }

    public IStyleSource GetSecondaryEngine()
    {
        return secondaryEngine;
    }

    /// <summary>
    /// Replaces the style source for every later caller of GetInstance.
    /// </summary>
    public void SetSecondaryEngine(IStyleSource engine)
    {
        secondaryEngine = engine;
    }
}
