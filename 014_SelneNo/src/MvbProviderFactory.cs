/// <summary>
/// Page source whose GetPage returns a fresh TextEntity on each call.
/// </summary>
[Label]
internal sealed class MvbProviderFactory : IPageSource
{
    public CadEntity8 GetPage()
    {
        return new TextEntity();
    }
}
