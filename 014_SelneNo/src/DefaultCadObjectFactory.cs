/// <summary>
/// Supplies a new CadProxyEntity on every GetPage call.
/// </summary>
[Label]
internal sealed class DefaultCadObjectFactory : IPageProvider
{
    public DefaultCadObjectFactory()
    {
    }

    public CadEntity5 GetPage()
    {
        return new CadProxyEntity();
    }
}
