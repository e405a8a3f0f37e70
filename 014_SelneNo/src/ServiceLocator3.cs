/// <summary>
/// Holds one FlagHolder created once per process; every GetService call returns that same instance.
/// </summary>
internal static class ServiceLocator3
{
    private static IFlagged service;

    static ServiceLocator3()
    {
        service = new FlagHolder();
    }

    public static IFlagged GetService()
    {
        return service;
    }
}
