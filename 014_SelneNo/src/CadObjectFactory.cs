/// <summary>
/// Returns a new Layout as the page on every GetPage call.
/// </summary>
[Label]
internal sealed class CadObjectFactory : IPageSource
{
    public CadObjectFactory()
    {
    }

    public CadEntity8 GetPage()
    {
        return new Layout();
    }
}
