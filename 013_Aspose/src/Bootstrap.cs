/// <summary>
/// Delegates initialization to a single call of Maintenance.d.
/// </summary>
internal static class Bootstrap
{
    public static void Initialize()
    {
        Maintenance.d();
    }
}
