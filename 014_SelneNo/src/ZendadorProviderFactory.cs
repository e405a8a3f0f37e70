/// <summary>
/// Page provider whose GetPage returns a new ZendadorProvider on each call.
/// </summary>
[Label]
internal sealed class ZendadorProviderFactory : IPageProvider
{
    public CadEntity5 GetPage()
    {
        return new ZendadorProvider();
    }
}
