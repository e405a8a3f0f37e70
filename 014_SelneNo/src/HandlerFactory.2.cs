/// <summary>
/// Page source that returns a new CadHandler on every GetPage call.
/// </summary>
[Label]
internal sealed class HandlerFactory : IPageSource
{
    public HandlerFactory()
    {
    }

    public CadEntity8 GetPage()
    {
        return new CadHandler();
    }
}
