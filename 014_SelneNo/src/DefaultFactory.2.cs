/// <summary>
/// Page source whose GetPage returns a new LightListEntity on every call.
/// </summary>
[Label]
internal sealed class DefaultFactory : IPageSource
{
    public DefaultFactory()
    {
    }

    public CadEntity8 GetPage()
    {
        return new LightListEntity();
    }
}
