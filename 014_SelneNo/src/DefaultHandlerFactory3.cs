/// <summary>
/// GetPage returns a new MultiLeaderEntity on every call, never a shared instance.
/// </summary>
[Label]
internal sealed class DefaultHandlerFactory3 : IPageProvider
{
    public DefaultHandlerFactory3()
    {
    }

    public CadEntity5 GetPage()
    {
        return new MultiLeaderEntity();
    }
}
