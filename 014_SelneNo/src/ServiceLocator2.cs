/// <summary>
/// Process-wide singleton created when the type initializes. Each of the five cache fields stays
/// null until its getter is first called; after that the getter returns the same object. Every
/// caller going through GetInstance therefore shares one set of caches.
/// </summary>
internal sealed class ServiceLocator2
{
    private JviCache jviCache;

    private FwmCache fwmCache;

    private AafCache aafCache;

    private HjiCache hjiCache;

    private EtCache etCache;

    private static ServiceLocator2 instance = new ServiceLocator2();

    public static ServiceLocator2 GetInstance()
    {
        return instance;
    }

    public JviCache GetJviCache()
    {
        if (this.jviCache == null)
        {
            this.jviCache = new JviCache();
        }

        return this.jviCache;
    }

    public FwmCache GetFwmCache()
    {
        if (this.fwmCache == null)
        {
            this.fwmCache = new FwmCache();
        }

        return this.fwmCache;
    }

    public AafCache GetAafCache()
    {
        if (this.aafCache == null)
        {
            this.aafCache = new AafCache();
        }

        return this.aafCache;
    }

    public HjiCache GetHjiCache()
    {
        if (this.hjiCache == null)
        {
            this.hjiCache = new HjiCache();
        }

        return this.hjiCache;
    }

    public EtCache GetEtCache()
    {
        if (this.etCache == null)
        {
            this.etCache = new EtCache();
        }

        return this.etCache;
    }
}
